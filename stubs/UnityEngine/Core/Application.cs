// Stand-in for the Unity engine: Application. The platform and the data folder are settings of this machine:
// TOWN_PLATFORM (a RuntimePlatform name, Android by default) and TOWN_DATA_PATH.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Platform and data folder come from machine settings or from setters, unlike Unity, where
    /// both are read-only. Quit only sends OnApplicationQuit once and raises a flag, and RaiseLog
    /// feeds both standard output and logMessageReceived.
    /// </summary>
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        private static RuntimePlatform? platformOverride;
        private static string dataPathOverride;

        public static event LogCallback logMessageReceived;

        /// <summary>Writes the engine log to standard output; the host and tests may turn it off.</summary>
        public static bool LogToConsole = true;

        /// <summary>The URLs opened with OpenURL, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static string productName { get; set; } = "Town";
        public static string identifier { get; set; } = "com.drraterex.town";
        public static string version { get; set; } = "1.0";
        public static ApplicationInstallMode installMode { get { return ApplicationInstallMode.Store; } }

        public static RuntimePlatform platform
        {
            get
            {
                if (platformOverride.HasValue) return platformOverride.Value;
                RuntimePlatform p;
                string setting = Environment.GetEnvironmentVariable("TOWN_PLATFORM");
                return Enum.TryParse(setting, out p) ? p : RuntimePlatform.Android;
            }
            set { platformOverride = value; }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = dataPathOverride ?? Environment.GetEnvironmentVariable("TOWN_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Town");
                }
                Directory.CreateDirectory(path);
                return path;
            }
            set { dataPathOverride = value; }
        }

        public static void Quit()
        {
            if (Engine.QuitRequested) return;
            Engine.SendApplicationMessage("OnApplicationQuit");
            Engine.QuitRequested = true;
        }

        /// <summary>The device language: the setting TOWN_LANGUAGE (a SystemLanguage name), English by default.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage language;
                string setting = Environment.GetEnvironmentVariable("TOWN_LANGUAGE");
                return Enum.TryParse(setting, out language) ? language : SystemLanguage.English;
            }
        }

        /// <summary>
        /// The address is only logged and recorded in OpenedUrls; nothing is opened, unlike Unity,
        /// which hands it to the system browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
            OpenedUrls.Add(url);
        }

        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback callback)
        {
            return false;
        }

        internal static void ResetSettings()
        {
            platformOverride = null;
            OpenedUrls.Clear();
        }

        internal static void RaiseLog(string text, string stackTrace, LogType type)
        {
            if (LogToConsole)
            {
                Console.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
            }
            logMessageReceived?.Invoke(text, stackTrace, type);
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public enum ApplicationInstallMode
    {
        Unknown,
        Store,
        DeveloperBuild,
        Adhoc,
        Enterprise,
        Editor
    }
}
