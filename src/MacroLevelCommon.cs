using System.Collections.Generic;
using System.Linq;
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

    /// <summary>
    /// The map's areas become the player's territories (a new one owned up to the difficulty it
    /// shows), which reach the server with the player's money.
    /// </summary>
    public void SaveLevel()
    {
        NetworkPlayer player = GameTools.Player;
        foreach (AreaBehavior area in Areas)
        {
            if (!player.Territories.ContainsKey(area.AreaId))
            {
                player.Territories[area.AreaId] = area.SubId;
            }
        }
        string territories = string.Join(", ", player.Territories.Select(pair => "\"" + pair.Key + "\": " + pair.Value));
        NetworkWrapper.Instance.UpdatePlayer("", "{\"territories\": {" + territories + "}, \"money\": " + player.Money + ", \"hard_currency\": " + player.HardCurrency + "}", null);
    }
}
