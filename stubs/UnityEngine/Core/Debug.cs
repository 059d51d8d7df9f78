// Stand-in for Unity's Debug (headless player): log lines to stderr, thread-safe.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static readonly object gate = new object();

        static void Write(string level, object message, Object context)
        {
            string text = message == null ? "Null" : message.ToString();
            if (!(context is null)) text += " (" + context.name + ")";
            lock (gate) Console.Error.WriteLine(level + text);
        }

        public static void Log(object message) { Write("", message, null); }
        public static void LogWarning(object message) { Write("Warning: ", message, null); }
        public static void LogError(object message) { Write("Error: ", message, null); }
        public static void LogException(Exception exception) { Write("Error: ", exception, null); }
        public static void Break() { }
    }
}
