using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The macro map's areas, and their saving.
/// </summary>
public class MacroLevelCommon : MonoBehaviour
{
    public static MacroLevelCommon Instance;

    // The player's areas on the map.
    public List<AreaBehavior> Areas = new List<AreaBehavior>();

    void Awake()
    {
        Instance = this;
    }

    public void SaveLevel()
    {
        SaveLevel(false, null);
    }

    /// <summary>
    /// The map's areas become the player's territories (a new one owned up to the difficulty it
    /// shows), which reach the server with the player's money and, when items is set, the items
    /// on each area's tiles (by area index, then tile index).
    /// </summary>
    public void SaveLevel(bool items, Action<HttpServiceJSONCall.ConnectionState, JSONNode> callback)
    {
        NetworkPlayer player = GameTools.Player;
        foreach (AreaBehavior area in Areas)
        {
            if (!player.Territories.ContainsKey(area.AreaId))
            {
                player.Territories[area.AreaId] = area.SubId;
            }
        }
        string json = "\"territories\": {" + string.Join(", ", player.Territories.Select(pair => "\"" + pair.Key + "\": " + pair.Value)) + "}";
        json += ", \"money\": " + player.Money + ", \"hard_currency\": " + player.HardCurrency;
        if (items)
        {
            json += ", \"map_items\": {" + string.Join(", ", Areas.Select((area, index) => "\"" + index + "\": {" + string.Join(", ", area.GetComponentsInChildren<TileMacro>(true)
                .Where(tile => tile.GetTileItem() != null)
                .Select(tile => "\"" + tile.Index + "\": " + tile.GetTileItem().GetComponent<MacroDropableItem>().ItemInfos.Index)) + "}")) + "}";
        }
        NetworkWrapper.Instance.UpdatePlayer("", "{" + json + "}", callback);
    }

    /// <summary>
    /// Puts a new item of that index (its prefab under Macro3/Items/) on the area's tile.
    /// </summary>
    public GameObject AddItemToTile(AreaBehavior area, int itemIndex, int tileIndex)
    {
        TileMacro tile = area.GetTileMacro(tileIndex);
        GameObject item = GameObjectExtension.Instantiate("Macro3/Items/" + itemIndex, tile.transform.position, Quaternion.identity);
        item.SetParentNGUI(tile.gameObject);
        item.transform.localPosition = item.GetComponent<MacroDropableItem>().ItemInfos.PositionOffset;
        item.GetComponent<MacroDropableItem>().SetDepth();
        return item;
    }
}
