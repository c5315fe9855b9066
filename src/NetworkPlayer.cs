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
    }
}
