/// <summary>
/// The game's own log class in the global namespace; hands messages to the engine log.
/// </summary>
public static class Debug
{
    public static void LogError(object message)
    {
        UnityEngine.Debug.LogError(message);
    }
}
