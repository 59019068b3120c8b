// Stand-in for the Unity engine: Debug logging, printed through a hook the host or a test can replace.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static Action<string> Output = Console.WriteLine;

        static void Write(string prefix, object message) => Output?.Invoke(prefix + (message == null ? "Null" : message.ToString()));

        public static void Log(object message) => Write("", message);

        public static void Log(object message, Object context) => Write("", message);

        public static void LogWarning(object message) => Write("Warning: ", message);

        public static void LogError(object message) => Write("Error: ", message);

        public static void LogException(Exception exception) => Write("Exception: ", exception);

        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
    }
}
