// Stand-in for Unity's UnityEngine.Application and RuntimePlatform (headless engine for .NET; not Unity's code).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        WebGLPlayer = 17
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static volatile bool s_QuitRequested;
        private static LogCallback s_LogHandlers;

        public static event LogCallback logMessageReceived
        {
            add { lock (typeof(Application)) { s_LogHandlers += value; } }
            remove { lock (typeof(Application)) { s_LogHandlers -= value; } }
        }

        private const string companyName = "bribevex";
        private const string productName = "shell";
        /// <summary>
        /// The identifier and version are fixed strings here, while Unity reads them from the
        /// build's player settings.
        /// </summary>
        public static string identifier { get { return "com.bribevex.shell"; } }
        public static string version { get { return "1.0.0"; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return false; } }
        public static int targetFrameRate { get; set; } = -1;

        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows())
                {
                    return RuntimePlatform.WindowsPlayer;
                }
                return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
            }
        }

        public static string persistentDataPath
        {
            get
            {
                // A non-empty PERSISTENT_DATA_PATH environment variable overrides the folder here;
                // Unity reads no such variable.
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    if (string.IsNullOrEmpty(local))
                    {
                        local = Path.GetTempPath();
                    }
                    path = Path.Combine(local, "unity3d", companyName, productName);
                }
                Directory.CreateDirectory(path);
                return path.Replace('\\', '/');
            }
        }

        public static string dataPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, productName + "_Data").Replace('\\', '/'); }
        }

        public static string streamingAssetsPath
        {
            get { return dataPath + "/StreamingAssets"; }
        }

        public static string temporaryCachePath
        {
            get
            {
                string path = Path.Combine(Path.GetTempPath(), companyName, productName);
                Directory.CreateDirectory(path);
                return path.Replace('\\', '/');
            }
        }

        public static void Quit()
        {
            s_QuitRequested = true;
            if (!EngineLoop.s_InFrame)
            {
                EngineLoop.HandleQuit();
            }
        }

        /// <summary>
        /// This only logs the address here, whereas Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            if (s_LogHandlers == null)
            {
                return;
            }
            if (EngineLoop.IsMainThread)
            {
                CallLogHandlers(s_LogHandlers, condition, stackTrace, type);
            }
            else
            {
                EngineLoop.Post(() => CallLogHandlers(s_LogHandlers, condition, stackTrace, type));
            }
        }

        private static void CallLogHandlers(LogCallback handlers, string condition, string stackTrace, LogType type)
        {
            if (handlers == null)
            {
                return;
            }
            try
            {
                handlers(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Exception in a log handler: " + e);
            }
        }
    }
}
