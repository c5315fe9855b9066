using UnityEngine;

/// <summary>
/// Marks an object (a shell) with the macro map tile it comes from.
/// </summary>
public class MacroItemInformation : MonoBehaviour
{
    public int MacroTileIndex;
}
