// Stand-in for UnityEngine.Debug (engine not available here): the console, written to stderr prefixed by kind; errors and exceptions are also kept for the host and tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        // "Error: ..." / "Exception: Type: message" lines since the last EngineLoop.Reset() (the last 1000).
        public static readonly List<string> Errors = new List<string>();

        public static void Log(object message) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogWarning(object message, Object context) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); Keep("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { LogException(exception, null); }

        // Like Unity's console: type, message, then the top stack frames.
        public static void LogException(Exception exception, Object context)
        {
            string where = (object)context != null ? " (on '" + context.name + "')" : "";
            string head = exception.GetType().Name + ": " + exception.Message;
            Console.Error.WriteLine("[Exception] " + head + where);
            int shown = 0;
            foreach (string raw in (exception.StackTrace ?? "").Split('\n'))
            {
                string f = raw.Trim();
                if (f.Length == 0 || f.Contains("System.Reflection.") || f.Contains("InvokeStub_") || f.Contains("UnityEngine.EngineLoop.")) continue;
                Console.Error.WriteLine("    " + f);
                if (++shown == 5) break;
            }
            Keep("Exception: " + head);
        }

        static void Write(string kind, object message) { Console.Error.WriteLine("[" + kind + "] " + (message ?? "Null")); }

        static void Keep(string line)
        {
            if (Errors.Count >= 1000) Errors.RemoveAt(0);
            Errors.Add(line);
        }

        internal static void Reset() { Errors.Clear(); }
    }
}
