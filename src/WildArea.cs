using UnityEngine;

/// <summary>
/// A place on the macro map that no area holds yet; it has a Center child.
/// </summary>
public class WildArea : MonoBehaviour
{
    public int AreaId;
    // The lock the territory choice puts on it, made once.
    public GameObject LockTerritoryObj;
}
