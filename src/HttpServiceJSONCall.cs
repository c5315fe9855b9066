using System;
using System.Collections;
using System.Threading.Tasks;
using Communication.Services;
using SimpleJSON;

/// <summary>
/// One request to the game's server whose answer is JSON. Run as a coroutine, so the callback
/// comes back on the frame loop.
/// </summary>
public class HttpServiceJSONCall
{
    public enum ConnectionStateStatus
    {
        Success,
        Error
    }

    public class ConnectionState
    {
        public ConnectionStateStatus Status;
    }

    /// <summary>
    /// Sends the request (a POST when there is a body), waits for the answer over the frames, then
    /// hands the parsed answer to the callback; on a failed request the node is null.
    /// </summary>
    public static IEnumerator Send(string url, string body, Action<ConnectionState, JSONNode> callback)
    {
        Task<string> request = HttpService.Send(url, body);
        while (!request.IsCompleted)
        {
            yield return null;
        }
        ConnectionState state = new ConnectionState();
        state.Status = request.IsCompletedSuccessfully ? ConnectionStateStatus.Success : ConnectionStateStatus.Error;
        JSONNode node = state.Status == ConnectionStateStatus.Success ? JSONNode.Parse(request.Result) : null;
        if (callback != null)
        {
            callback(state, node);
        }
    }
}
