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
        TweenScale tween = TweenScale.Begin(go, 0.3f, scale);
        tween.animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.7f, 1.15f), new Keyframe(1, 1));
    }
}
