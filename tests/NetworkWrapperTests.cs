/*
 * Checks a player request against the test server. The answer reaches its callback only while
 * frames run, on the test's own thread, with the seeded player's JSON. An unknown name or a
 * stopped server gives the error status and logs nothing.
 */
using System.Threading;
using GameServer;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class NetworkWrapperTests
{
    /// <summary>
    /// Filled in by Received; null until the callback has run.
    /// </summary>
    private HttpServiceJSONCall.ConnectionState m_state;
    private JSONNode m_node;
    private int m_thread;

    private void Received(HttpServiceJSONCall.ConnectionState state, JSONNode node)
    {
        m_state = state;
        m_node = node;
        m_thread = Thread.CurrentThread.ManagedThreadId;
    }

    [Fact]
    public void GetPlayerHandsTheSeededPlayerToTheCallbackOnTheFrameLoop()
    {
        Engine.Reset();
        using (TestServer.Start("{\"Bob\": {\"name\": \"Bob\", \"player_color\": 3}}"))
        {
            NetworkWrapper.Instance.GetPlayer("Bob", Received);
            // Waiting without running frames must not deliver the answer, even though the reply
            // has had time to arrive.
            Thread.Sleep(300);
            Assert.Null(m_state);

            TestServer.RunUntil(() => m_state != null);

            Assert.Equal(HttpServiceJSONCall.ConnectionStateStatus.Success, m_state.Status);
            Assert.Equal("Bob", m_node["name"].Value);
            Assert.Equal("3", m_node["player_color"].Value);
            // The callback runs on the thread that runs the frames, not on a network thread.
            Assert.Equal(Thread.CurrentThread.ManagedThreadId, m_thread);
        }
    }

    [Fact]
    public void AnUnknownPlayerOrAServerThatIsNotRunningGiveTheErrorStatus()
    {
        Engine.Reset();
        PlayerServer server = TestServer.Start("{}");
        NetworkWrapper.Instance.GetPlayer("Nobody", Received);
        TestServer.RunUntil(() => m_state != null);
        Assert.Equal(HttpServiceJSONCall.ConnectionStateStatus.Error, m_state.Status);

        // With the server stopped, the next request cannot connect and must still end in the error
        // status.
        server.Dispose();
        // Cleared so RunUntil waits for the second answer instead of seeing the first.
        m_state = null;
        NetworkWrapper.Instance.GetPlayer("Nobody", Received);
        TestServer.RunUntil(() => m_state != null);

        Assert.Equal(HttpServiceJSONCall.ConnectionStateStatus.Error, m_state.Status);
        Assert.Empty(UnityEngine.Debug.Lines);
    }
}
