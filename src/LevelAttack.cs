using UnityEngine;

/// <summary>
/// The attack level. The statics are set before the level loads and read once it has loaded.
/// </summary>
public class LevelAttack : MonoBehaviour
{
    public static LevelAttack Instance;

    // The attack being replayed rather than played anew.
    public static bool ReplayMode;
    // The attacked player's level is only shown, not attacked.
    public static bool ViewOnlyMode;
    public static NetworkPlayer PlayerToAttack;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The next load of the level plays a new attack on PlayerToAttack, not a replay or a view.
    /// </summary>
    public static void StartNewAttack()
    {
        ReplayMode = false;
        ViewOnlyMode = false;
    }
}
