// Stand-in for the NGUI kit's tweens: in Update a tween runs from its start to its end over
// duration along animationCurve, then stops; with a duration of 0 it applies at once.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    public float duration = 1f;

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

    void Update()
    {
        float progress = duration <= 0 ? 1 : Mathf.Clamp01((Time.time - m_startTime) / duration);
        Sample(animationCurve.Evaluate(progress));
        if (progress >= 1)
        {
            enabled = false;
        }
    }
}
