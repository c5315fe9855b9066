/*
 * Severity levels that the Logger methods take with each message.
 */
namespace UnityEngine
{
    public enum LogLevel
    {
        Error,
        Warning
    }
}
