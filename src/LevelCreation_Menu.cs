using UnityEngine;

/// <summary>
/// The macro map's menu, with the stock panel: one label per item index shows the units in stock.
/// </summary>
public class LevelCreation_Menu : MonoBehaviour
{
    public static LevelCreation_Menu Instance;

    public UILabel[] ItemCounts;

    void Awake()
    {
        Instance = this;
    }

    // Refreshes the item's label, or every item's when item is null.
    public void UpdateInventoryCount(Inventory inventory, InventoryItem item)
    {
        foreach (InventoryItem shown in inventory.Items)
        {
            if (item == null || shown == item)
            {
                ItemCounts[shown.Index].text = inventory.inventoryTotalCount[shown].ToString();
            }
        }
    }
}
