// Stand-in for the NGUI kit's tweens: in Update a tween runs from its start to its end over
// duration along animationCurve, then stops unless its style loops; with a duration of 0 it
// applies at once.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop
    }

    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    public float duration = 1f;
    public Style style = Style.Once;
    // Time is not scaled here, so this changes nothing.
    public bool ignoreTimeScale;

    private float m_startTime;

    protected abstract void Sample(float factor);

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null)
        {
            tween = go.AddComponent<T>();
        }
        tween.duration = duration;
        tween.m_startTime = Time.time;
        tween.enabled = duration > 0;
        return tween;
    }

    // Applies the end at once when the duration is 0.
    protected T Finish<T>() where T : UITweener
    {
        if (duration <= 0)
        {
            Sample(1);
        }
        return (T)this;
    }

    // Back to the start.
    public void Reset()
    {
        m_startTime = Time.time;
        Sample(animationCurve.Evaluate(0));
    }

    // Runs again from the start (the game only plays forward).
    public void Play(bool forward)
    {
        m_startTime = Time.time;
        enabled = true;
    }

    void OnEnable()
    {
        m_startTime = Time.time;
    }

    void Update()
    {
        float progress = duration <= 0 ? 1 : (Time.time - m_startTime) / duration;
        if (style == Style.Loop)
        {
            progress -= Mathf.Floor(progress);
        }
        else if (progress >= 1)
        {
            progress = 1;
            enabled = false;
        }
        Sample(animationCurve.Evaluate(progress));
    }
}
