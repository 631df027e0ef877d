// Stand-in for Unity's UnityEngine.Debug (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each line goes to the console (unless the host turns EngineHost.EchoLog off), to
    /// Application.logMessageReceivedThreaded, and to the lines EngineHost.TakeLog returns.
    /// Errors and exceptions are marked "[Error] " and "[Exception] ".
    /// </summary>
    public static class Debug
    {
        private static readonly List<string> lines = new List<string>();

        public static void Log(object message)
        {
            Write(LogType.Log, Text(message), "");
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, Text(message), Environment.StackTrace);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(LogType.Log, string.Format(format, args), "");
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write(LogType.Error, string.Format(format, args), Environment.StackTrace);
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        internal static void Write(LogType type, string message, string stackTrace)
        {
            // Unity's stack traces end with a newline.
            stackTrace = stackTrace.Length > 0 ? stackTrace + "\n" : stackTrace;
            string line = type == LogType.Log ? message : "[" + type + "] " + message;
            lock (lines)
            {
                lines.Add(line);
            }
            if (EngineHost.EchoLog)
            {
                Console.WriteLine(line);
                if (type == LogType.Exception)
                {
                    Console.Error.Write(stackTrace);
                }
            }
            Application.RaiseLog(message, stackTrace, type);
        }

        internal static List<string> Take()
        {
            lock (lines)
            {
                var taken = new List<string>(lines);
                lines.Clear();
                return taken;
            }
        }
    }
}
