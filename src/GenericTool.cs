using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers for the UI's objects.
/// </summary>
public static class GenericTool
{
    /// <summary>
    /// The object grows from nothing to the scale, a little past it, then settles.
    /// </summary>
    public static void TweenScaleBumpIn(GameObject go, Vector3 scale)
    {
        go.transform.localScale = Vector3.zero;
        TweenScaleBump(go, scale, 0.3f, 1.15f, 1f);
    }

    /// <summary>
    /// Puts the object under the UI parent at the parent's own scale, where NGUI wants it.
    /// </summary>
    public static void SetParentNGUI(GameObject go, GameObject parent)
    {
        go.transform.parent = parent.transform;
        go.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// The object's scale goes to the scale over the duration, passing overshoot then undershoot
    /// times the way there.
    /// </summary>
    public static void TweenScaleBump(GameObject go, Vector3 scale, float duration, float overshoot, float undershoot)
    {
        TweenScale tween = TweenScale.Begin(go, duration, scale);
        tween.animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, overshoot), new Keyframe(0.8f, undershoot), new Keyframe(1, 1));
    }

    /// <summary>
    /// One bounce over the duration: the object's scale goes from high down to low and back.
    /// </summary>
    public static void TweenBumpBounce(GameObject go, float duration, float high, float low, bool ignoreTimeScale)
    {
        TweenScale tween = TweenScale.Begin(go, duration, Vector3.one);
        tween.from = Vector3.zero;
        tween.animationCurve = new AnimationCurve(new Keyframe(0, high), new Keyframe(0.5f, low), new Keyframe(1, high));
        tween.ignoreTimeScale = ignoreTimeScale;
    }

    public static float GetDistanceWithoutYSq(Vector3 a, Vector3 b)
    {
        float x = a.x - b.x;
        float z = a.z - b.z;
        return x * x + z * z;
    }

    // The components under the root, inactive ones too.
    public static List<T> GetComponentsInChildren<T>(Transform root)
    {
        return new List<T>(root.GetComponentsInChildren<T>(true));
    }
}
