using System.Collections.Generic;
using System.Linq;
using SimpleJSON;

/// <summary>
/// The player's defence items: the units owned of each, and the units placed on the map.
/// </summary>
public class Inventory
{
    public List<InventoryItem> Items = new List<InventoryItem>();
    public Dictionary<InventoryItem, int> inventoryTotalCount = new Dictionary<InventoryItem, int>();
    public Dictionary<InventoryItem, int> usedItem = new Dictionary<InventoryItem, int>();

    // The node gives the units owned by item index; none are placed yet.
    public Inventory(JSONNode node)
    {
        foreach (KeyValuePair<string, JSONNode> pair in node.ChildrenDict ?? new Dictionary<string, JSONNode>())
        {
            InventoryItem item = new InventoryItem();
            item.Index = int.Parse(pair.Key);
            Items.Add(item);
            inventoryTotalCount[item] = pair.Value.AsInt;
            usedItem[item] = 0;
        }
    }

    public InventoryItem GetItemInfos(int index)
    {
        return Items.Find(item => item.Index == index);
    }

    // The units owned by item index, as the constructor reads them.
    public JSONNode ToNode()
    {
        return JSONNode.Parse("{" + string.Join(", ", Items.Select(item => "\"" + item.Index + "\": " + inventoryTotalCount[item])) + "}");
    }
}
