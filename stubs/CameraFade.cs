// Stand-in for the camera fade plug-in: a full-screen colour whose alpha runs over frames; nothing
// is drawn, the host reads Alpha.
using System;
using UnityEngine;

public class CameraFade : MonoBehaviour
{
    public enum AnimationType
    {
        Fade
    }

    private static CameraFade s_instance;

    private Color m_color;
    private float m_fromAlpha;
    private float m_toAlpha;
    private float m_startTime;
    private float m_duration;
    private Action m_onDone;
    private bool m_running;

    /// <summary>
    /// How much of the screen the fade colour covers now, from 0 to 1.
    /// </summary>
    public static float Alpha
    {
        get { return s_instance == null ? 0 : s_instance.m_color.a; }
    }

    /// <summary>
    /// Fades from the colour to clear (fade in) or from clear to the colour, after the delay.
    /// </summary>
    public static void StartAlphaFade(Color color, bool isFadeIn, float duration, float delay, Action onDone)
    {
        if (s_instance == null)
        {
            GameObject go = new GameObject("CameraFade");
            DontDestroyOnLoad(go);
            s_instance = go.AddComponent<CameraFade>();
        }
        s_instance.m_color = color;
        s_instance.m_fromAlpha = isFadeIn ? 1 : 0;
        s_instance.m_toAlpha = isFadeIn ? 0 : 1;
        s_instance.m_color.a = s_instance.m_fromAlpha;
        s_instance.m_startTime = Time.time + delay;
        s_instance.m_duration = duration;
        s_instance.m_onDone = onDone;
        s_instance.m_running = true;
    }

    /// <summary>
    /// A transition: the screen fades to black over half a second.
    /// </summary>
    public static void ShowFade(AnimationType type)
    {
        StartAlphaFade(Color.black, false, 0.5f, 0, null);
    }

    void Update()
    {
        if (!m_running || Time.time < m_startTime)
        {
            return;
        }
        float progress = m_duration <= 0 ? 1 : Math.Min(1, (Time.time - m_startTime) / m_duration);
        m_color.a = m_fromAlpha + (m_toAlpha - m_fromAlpha) * progress;
        if (progress >= 1)
        {
            m_running = false;
            if (m_onDone != null)
            {
                m_onDone();
            }
        }
    }
}
