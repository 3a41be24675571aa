// Stand-in for the Unity engine: RemoteSettings (the engine's remote configuration service). Nothing is
// fetched from outside: the keys are read, as the service would deliver them, from the data file
// remoteSettings.json beside the backend stand-in's data (stubs/Backend/data), or from the file the setting
// TOWN_REMOTE_SETTINGS names. A key the file does not hold answers the caller's default.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        private static Dictionary<string, object> values;

        /// <summary>The data file: the setting TOWN_REMOTE_SETTINGS, or remoteSettings.json in the backend stand-in's data folder.</summary>
        public static string DataFile
        {
            get
            {
                string setting = System.Environment.GetEnvironmentVariable("TOWN_REMOTE_SETTINGS");
                return string.IsNullOrEmpty(setting) ? Path.Combine(Backend.BackendServer.DataFolder ?? Backend.BackendServer.FindDataFolder(), "remoteSettings.json") : setting;
            }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(DataFile)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(DataFile))
                        : new Dictionary<string, object>();
                }
                return values;
            }
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v != null ? System.Convert.ToString(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static int GetInt(string key, int defaultValue)
        {
            int result;
            return int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            bool result;
            return bool.TryParse(GetString(key, null), out result) ? result : defaultValue;
        }
    }
}
