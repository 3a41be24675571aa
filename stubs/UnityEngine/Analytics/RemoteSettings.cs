// Stand-in for the Unity engine: RemoteSettings (the engine's remote configuration service). Nothing is
// fetched from outside: the values are those set here by the host or a test, and every other key answers
// the caller's default, as for a player whose device never reached the service.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        /// <summary>Sets a remote value, as the service would deliver it (for the host and tests).</summary>
        public static void SetValue(string key, object value)
        {
            values[key] = System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>Forgets every remote value.</summary>
        public static void Clear()
        {
            values.Clear();
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static string GetString(string key, string defaultValue)
        {
            string v;
            return values.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static int GetInt(string key, int defaultValue)
        {
            string v;
            int result;
            return values.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            string v;
            bool result;
            return values.TryGetValue(key, out v) && bool.TryParse(v, out result) ? result : defaultValue;
        }
    }
}
