using UnityEngine;

/// <summary>
/// A piece left on the macro map by a raid, for the player to collect.
/// </summary>
public class PillagingPieceMacro : MonoBehaviour
{
    // While set, pieces cannot be collected.
    public static bool LockCollecting;
}
