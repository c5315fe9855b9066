namespace UnityEngine
{
    /// <summary>
    /// The game's log front: hands each message to the engine log.
    /// </summary>
    public static class Logger
    {
        public static void LogError(string message, LogLevel level = LogLevel.Error, string category = "NONE")
        {
            Debug.LogError(message);
        }

        public static void LogWarning(string message, LogLevel level = LogLevel.Warning, string category = "NONE")
        {
            Debug.LogWarning(message);
        }
    }
}
