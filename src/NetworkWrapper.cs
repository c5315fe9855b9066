using System;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The game's link to its server. A singleton kept across level loads, which also hosts the
/// coroutines of static code.
/// </summary>
public class NetworkWrapper : MonoBehaviour
{
    // The server's address; by default the server runs on this machine.
    public static string ServerAddress = "http://localhost:8080/";

    private static NetworkWrapper s_instance;

    public static NetworkWrapper Instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject go = new GameObject("NetworkWrapper");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<NetworkWrapper>();
            }
            return s_instance;
        }
    }

    public void GetPlayer(string name, Action<HttpServiceJSONCall.ConnectionState, JSONNode> callback)
    {
        StartCoroutine(HttpServiceJSONCall.Send(ServerAddress + "players/" + Uri.EscapeDataString(name), null, callback));
    }

    /// <summary>
    /// Saves a daily quest's progress and state in the logged-in player's daily_quests.
    /// </summary>
    public void UpdateDailyQuest(string id, int value, int state, Action<HttpServiceJSONCall.ConnectionState, JSONNode> callback)
    {
        UpdatePlayer("daily_quests/" + Uri.EscapeDataString(id), "{\"variable_count\": " + value + ", \"state_id\": " + state + "}", callback);
    }

    public void UpdatePlayerXP(int level, int xp)
    {
        UpdatePlayer("", "{\"level\": " + level + ", \"xp\": " + xp + "}", null);
    }

    // The units owned by item index.
    public void UpdatePlayerInventory(JSONNode inventory, Action<HttpServiceJSONCall.ConnectionState, JSONNode> callback)
    {
        UpdatePlayer("inventory", inventory.ToString(), callback);
    }

    /// <summary>
    /// Merges the JSON into the logged-in player's member at the path ("" for the player itself).
    /// </summary>
    public void UpdatePlayer(string path, string json, Action<HttpServiceJSONCall.ConnectionState, JSONNode> callback)
    {
        string address = ServerAddress + "players/" + Uri.EscapeDataString(GameTools.GetPlayerPseudo());
        StartCoroutine(HttpServiceJSONCall.Send(path == "" ? address : address + "/" + path, json, callback));
    }
}
