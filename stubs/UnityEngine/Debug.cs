// Stand-in for Unity's UnityEngine.Debug (prints to the console with the level).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Writes to standard output with a text prefix, where Unity logs a typed entry.
        /// </summary>
        static void Write(string level, object message) => Console.Out.WriteLine(level + (message?.ToString() ?? "Null"));
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("[Warning] ", message);
        public static void LogError(object message) => Write("[Error] ", message);
        public static void LogException(Exception exception) => Write("[Exception] ", exception);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
    }
}
