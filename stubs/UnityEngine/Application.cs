// Stand-in for Unity's UnityEngine.Application, SystemInfo and their enums (engine not available here).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Raised for every Debug line, on the thread that logs it.</summary>
        public static event LogCallback logMessageReceivedThreaded;

        [ThreadStatic]
        private static bool inCallback;

        /// <summary>From the setting UNITY_PERSISTENT_DATA_PATH, else ./PersistentData; made if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string setting = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                string path = Path.GetFullPath(string.IsNullOrEmpty(setting) ? "PersistentData" : setting);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static string version
        {
            get { return "1.0"; }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        /// <summary>The game ends at the end of this frame: PlayerPrefs are written and every object is destroyed.</summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineCore.quitRequested = true;
        }

        // A handler that logs does not raise the event again, as in Unity.
        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handlers = logMessageReceivedThreaded;
            if (handlers == null || inCallback)
            {
                return;
            }
            inCallback = true;
            try
            {
                handlers(condition, stackTrace, type);
            }
            finally
            {
                inCallback = false;
            }
        }

        internal static void Clear()
        {
            logMessageReceivedThreaded = null;
            targetFrameRate = -1;
        }
    }

    public static class SystemInfo
    {
        /// <summary>Stable for one persistent data folder: a hash of its path.</summary>
        public static string deviceUniqueIdentifier
        {
            get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Application.persistentDataPath))).ToLowerInvariant(); }
        }
    }

    public enum LogType
    {
        Error = 0,
        Log = 3,
        Exception = 4
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        Unknown = 42
    }
}
