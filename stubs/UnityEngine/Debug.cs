// Stands in for UnityEngine.Debug: log lines go to EngineHost.Output and to Application's log callback.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Write(message?.ToString() ?? "Null", LogType.Log);
        public static void LogWarning(object message) => Write(message?.ToString() ?? "Null", LogType.Warning);
        public static void LogError(object message) => Write(message?.ToString() ?? "Null", LogType.Error);
        public static void LogException(Exception exception) => Write(exception.ToString(), LogType.Exception);

        static void Write(string message, LogType type)
        {
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "WARNING: " : "ERROR: ";
            EngineHost.Output(prefix + message);
            // Plain Log lines get an empty stack trace here, while Unity passes one by default.
            Application.s_logCallback?.Invoke(message, type == LogType.Log ? "" : Environment.StackTrace, type);
        }
    }
}
