using UnityEngine;

/// <summary>
/// Helpers on game objects.
/// </summary>
public static class GameObjectExtension
{
    /// <summary>
    /// A copy of the prefab at that Resources path, at the position and rotation; null when there
    /// is no such prefab.
    /// </summary>
    public static GameObject Instantiate(string path, Vector3 position, Quaternion rotation)
    {
        Object prefab = Resources.Load(path);
        return prefab == null ? null : (GameObject)Object.Instantiate(prefab, position, rotation);
    }

    // Every widget under the object fades to the alpha (inactive ones too when asked).
    public static void TweenAlphaInChildren(this GameObject go, float duration, float alpha, bool includeInactive)
    {
        foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>(includeInactive))
        {
            TweenAlpha.Begin(widget.gameObject, duration, alpha);
        }
    }

    public static void SetParentNGUI(this GameObject go, GameObject parent)
    {
        GenericTool.SetParentNGUI(go, parent);
    }

    public static void TweenScaleBump(this GameObject go, Vector3 scale, float duration, float overshoot, float undershoot)
    {
        GenericTool.TweenScaleBump(go, scale, duration, overshoot, undershoot);
    }
}
