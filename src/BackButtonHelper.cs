using UnityEngine;

/// <summary>
/// The device's back button, which the engine reports as the Escape key.
/// </summary>
public static class BackButtonHelper
{
    private static int s_consumedFrame = -1;

    /// <summary>
    /// Whether the back button went down this frame; consume keeps the press from the callers
    /// after this one in the same frame.
    /// </summary>
    public static bool IsBackDown(bool consume)
    {
        if (!Input.GetKeyDown(KeyCode.Escape) || s_consumedFrame == Time.frameCount)
        {
            return false;
        }
        if (consume)
        {
            s_consumedFrame = Time.frameCount;
        }
        return true;
    }
}
