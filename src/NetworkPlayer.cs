using SimpleJSON;
using UnityEngine;

/// <summary>
/// A player as the server sends it.
/// </summary>
public class NetworkPlayer
{
    public string Name;
    public int ColorID;
    public Color Color;
    // The version of the game the player last played with.
    public string GameVersion;

    public NetworkPlayer(JSONNode node)
    {
        Name = node["name"].Value;
        ColorID = node["player_color"].AsInt;
        Color = ColorTool.GetColorFromIndex(ColorID);
        GameVersion = node["game_version"].Value;
    }
}
