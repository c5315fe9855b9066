using System;
using UnityEngine;

/// <summary>
/// A kind of defence item, as the inventory counts it and as its prefab places it.
/// </summary>
[Serializable]
public class InventoryItem
{
    public int Index;
    // The units of this item standing on the map.
    public int CurrentCount;
    // Where the item stands on its tile.
    public Vector3 PositionOffset;
}
