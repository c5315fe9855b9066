using System;
using UnityEngine;

/// <summary>
/// A sprite animation: while enabled, the UISprite on its object shows Frames in turn over
/// Duration. A looping one starts over; another stops and calls its object's OnAnimEnd.
/// </summary>
public class SpriteAnimable : MonoBehaviour
{
    public string[] Frames = new string[0];
    public float Duration = 1f;
    public bool Loop;

    private float m_startTime;

    void OnEnable()
    {
        m_startTime = Time.time;
    }

    void Update()
    {
        float progress = (Time.time - m_startTime) / Duration;
        if (Loop)
        {
            progress -= Mathf.Floor(progress);
        }
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null && Frames.Length > 0)
        {
            sprite.spriteName = Frames[Math.Min(Frames.Length - 1, (int)(progress * Frames.Length))];
        }
        if (!Loop && progress >= 1)
        {
            enabled = false;
            SendMessage("OnAnimEnd");
        }
    }
}
