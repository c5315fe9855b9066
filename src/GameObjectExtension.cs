using UnityEngine;

/// <summary>
/// Helpers on game objects.
/// </summary>
public static class GameObjectExtension
{
    /// <summary>
    /// A copy of the prefab at that Resources path, at the position and rotation.
    /// </summary>
    public static GameObject Instantiate(string path, Vector3 position, Quaternion rotation)
    {
        return (GameObject)Object.Instantiate(Resources.Load(path), position, rotation);
    }
}
