// Stand-in for Unity's UnityEngine.Debug and LogType: logs to the console and to Application.logMessageReceived (headless engine for .NET; not Unity's code).
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        private static readonly object s_Lock = new object();

        /// <summary>
        /// This is fixed at false here; Unity returns true in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message)
        {
            Write(LogType.Log, message, null);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message, null);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message, null);
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
        }

        private static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            if (stackTrace == null)
            {
                // Plain Log messages get no stack trace here; Unity by default passes one for them
                // too.
                stackTrace = type == LogType.Log ? "" : Environment.StackTrace;
            }
            lock (s_Lock)
            {
                if (type == LogType.Log)
                {
                    Console.Out.WriteLine(text);
                }
                else if (type == LogType.Exception)
                {
                    Console.Error.WriteLine("[" + type + "] " + text + Environment.NewLine + stackTrace);
                }
                else
                {
                    Console.Error.WriteLine("[" + type + "] " + text);
                }
            }
            Application.RaiseLog(text, stackTrace, type);
        }
    }
}
