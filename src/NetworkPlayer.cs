using SimpleJSON;

/// <summary>
/// A player as the server sends it.
/// </summary>
public class NetworkPlayer
{
    public string Name;

    public NetworkPlayer(JSONNode node)
    {
        Name = node["name"].Value;
    }
}
