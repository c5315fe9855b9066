using System.Collections.Generic;
using System;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// A player as the server sends it. The local player (GameTools.Player) also holds its daily
/// quests.
/// </summary>
public class NetworkPlayer
{
    public string Name;
    public int ColorID;
    public Color Color;
    // The version of the game the player last played with.
    public string GameVersion;
    public int Money;
    public int HardCurrency;
    public int Level;
    public int Xp;
    // One flag per tooltip, from the "tooltips" bit set.
    public List<bool> ToolTipsNeeded;
    // The server's clock when the player was received, and Time.realtimeSinceStartup then.
    public DateTime ServerTime;
    public float TimeGetServerTime;
    public DailyQuestManager DailyQuestManager;
    // The highest difficulty owned by area id; difficulty 0 is the territory itself.
    public Dictionary<int, int> Territories = new Dictionary<int, int>();
    // The results of the raids on the player since the last visit: "area count tile…" each.
    public List<string> Destructions = new List<string>();
    // The units owned by item index, and the items on the map's tiles by area index and tile.
    public JSONNode InventoryNode;
    public JSONNode MapItems;

    public NetworkPlayer(JSONNode node)
    {
        Name = node["name"].Value;
        ColorID = node["player_color"].AsInt;
        Color = ColorTool.GetColorFromIndex(ColorID);
        GameVersion = node["game_version"].Value;
        Money = node["money"].AsInt;
        HardCurrency = node["hard_currency"].AsInt;
        Level = node["level"].AsInt;
        Xp = node["xp"].AsInt;
        ToolTipsNeeded = GameTools.GetListFromConcatID(node["tooltips"].AsInt, 2);
        ServerTime = node["server_time"] == null ? DateTime.MinValue : GameTools.ParseDate(node["server_time"].Value);
        TimeGetServerTime = Time.realtimeSinceStartup;
        InventoryNode = node["inventory"];
        MapItems = node["map_items"];
        for (int i = 0; i < node["destructions"].Count; i++)
        {
            Destructions.Add(node["destructions"][i].Value);
        }
        if (node["territories"].ChildrenDict != null)
        {
            foreach (KeyValuePair<string, JSONNode> territory in node["territories"].ChildrenDict)
            {
                Territories[int.Parse(territory.Key)] = territory.Value.AsInt;
            }
        }
    }

    public int GetTeritoryCount()
    {
        return Territories.Count;
    }

    public bool OwnTerritoryDifficulty(int areaId, int difficulty)
    {
        int owned;
        return Territories.TryGetValue(areaId, out owned) && difficulty <= owned;
    }
}
