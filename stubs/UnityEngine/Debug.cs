// Stand-in for UnityEngine.Debug (Unity engine): one line per message on stdout.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Write("[Log] ", message);

        public static void LogWarning(object message) => Write("[Warning] ", message);

        public static void LogError(object message) => Write("[Error] ", message);

        private static void Write(string level, object message)
        {
            Console.WriteLine(level + (message == null ? "Null" : message.ToString()));
        }
    }
}
