using UnityEngine;

/// <summary>
/// The menu's task bar.
/// </summary>
public class MenuDisableOtherTask : MonoBehaviour
{
    // The money won outside a level, for the menu to show.
    public static int PieceDrop;
}
