using UnityEngine;

/// <summary>
/// Runs a level's start-up.
/// </summary>
public class SceneManager : MonoBehaviour
{
    // Set before a level loads, so its start-up runs even on a reload of the same level.
    public static bool ForcedAwake;
}
