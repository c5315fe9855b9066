using UnityEngine;

/// <summary>
/// A tile of an area's map, which holds at most one defence item (a child with a
/// MacroDropableItem).
/// </summary>
public class TileMacro : MonoBehaviour
{
    public int Index;
    // The piece a raid left on the tile, if any.
    public GameObject PillagingPiece;

    public GameObject GetTileItem()
    {
        MacroDropableItem item = GetComponentInChildren<MacroDropableItem>();
        return item == null ? null : item.gameObject;
    }

    public AreaBehavior GetArea()
    {
        Transform parent = transform.parent;
        while (parent.GetComponent<AreaBehavior>() == null)
        {
            parent = parent.parent;
        }
        return parent.GetComponent<AreaBehavior>();
    }
}
