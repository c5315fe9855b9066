using System;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Threading;
using GameServer;
using UnityEngine;

/// <summary>
/// Starts the server stand-in in-process and points the game at it; runs frames while answers come.
/// </summary>
public static class TestServer
{
    public static PlayerServer Start(string seedJson)
    {
        PlayerServer server = new PlayerServer(0, seedJson);
        NetworkWrapper.ServerAddress = server.Url;
        return server;
    }

    public static void RunUntil(Func<bool> done, int maxFrames = 500)
    {
        for (int i = 0; i < maxFrames && !done(); i++)
        {
            Thread.Sleep(10);
            Engine.Step(1f / 30);
        }
    }

    // The player's document as the server holds it now.
    public static JsonNode Player(PlayerServer server, string name = "Bob")
    {
        return JsonNode.Parse(new HttpClient().GetStringAsync(server.Url + "players/" + name).Result);
    }
}
