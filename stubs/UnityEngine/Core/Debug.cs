// Stand-in for the Unity engine: Debug, the engine log, written to standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        /// <summary>
        /// The context is ignored here; Unity uses it to ping the object.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        internal static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            // Plain logs get no stack trace here, unlike Unity.
            Application.RaiseLog(text, type == LogType.Exception ? message.ToString() : "", type);
        }
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }
}
