// Stand-in for the game's server, which is not rebuilt: an in-memory store of player documents on
// a loopback port, seeded from a JSON object whose members are the players by name.
//   GET  /players/NAME        answers the player's JSON (404 when unknown)
//   POST /players/NAME/PATH   merges the posted JSON into the member at PATH (keys separated by
//                             '/', made when missing) and answers the player
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    public sealed class PlayerServer : IDisposable
    {
        private readonly HttpListener m_listener = new HttpListener();
        private readonly JsonObject m_players;

        /// <summary>
        /// Starts serving the seeded players on the port; port 0 takes a free one.
        /// </summary>
        public PlayerServer(int port, string seedJson)
        {
            m_players = JsonNode.Parse(seedJson).AsObject();
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = "http://localhost:" + port + "/";
            m_listener.Prefixes.Add(Url);
            m_listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url { get; private set; }

        public static void Main(string[] args)
        {
            using (PlayerServer server = new PlayerServer(int.Parse(args[0]), File.ReadAllText(args[1])))
            {
                Console.WriteLine("Serving " + server.m_players.Count + " players on " + server.Url);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Dispose()
        {
            m_listener.Close();
        }

        private void Serve()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                int status = 200;
                string answer;
                try
                {
                    answer = Answer(context.Request);
                }
                catch (Exception)
                {
                    // A body that is not JSON, or a request cut off.
                    answer = null;
                    status = 400;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "{}");
                try
                {
                    context.Response.StatusCode = answer == null && status == 200 ? 404 : status;
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
                catch (Exception)
                {
                    // The client has gone, or the server was disposed meanwhile.
                }
            }
        }

        // The player's JSON after the request, or null when there is no such player.
        private string Answer(HttpListenerRequest request)
        {
            string[] path = request.Url.AbsolutePath.Trim('/').Split('/');
            if (path.Length < 2 || path[0] != "players")
            {
                return null;
            }
            lock (m_players)
            {
                JsonObject player = m_players[Uri.UnescapeDataString(path[1])] as JsonObject;
                if (player == null || request.HttpMethod != "POST")
                {
                    return player == null ? null : player.ToJsonString();
                }
                JsonNode posted;
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    posted = JsonNode.Parse(reader.ReadToEnd());
                }
                JsonObject parent = player;
                for (int i = 2; i < path.Length - 1; i++)
                {
                    parent = Member(parent, Uri.UnescapeDataString(path[i]));
                }
                string last = path.Length > 2 ? Uri.UnescapeDataString(path[path.Length - 1]) : null;
                JsonObject member = last == null ? player : parent[last] as JsonObject;
                if (posted is JsonObject && member != null)
                {
                    foreach (KeyValuePair<string, JsonNode> pair in posted.AsObject())
                    {
                        member[pair.Key] = pair.Value == null ? null : pair.Value.DeepClone();
                    }
                }
                else
                {
                    parent[last] = posted;
                }
                return player.ToJsonString();
            }
        }

        // The object member of that name, made when missing.
        private static JsonObject Member(JsonObject parent, string key)
        {
            JsonObject member = parent[key] as JsonObject;
            if (member == null)
            {
                member = new JsonObject();
                parent[key] = member;
            }
            return member;
        }
    }
}
