/*
 * Reads string settings from a JSON text asset that is loaded through Unity Resources on the first
 * lookup and cached for later ones. Failed lookups, including a missing or unparsable asset,
 * return false with an empty value instead of throwing.
 */
using DRATEREX.Deploy.FullSerializer;
using UnityEngine;

namespace DRATEREX.Deploy.Runtime {
    public class RuntimeSettingsLoader : IRuntimeSettingsLoader {
        private const string FileName = "DPRuntimeSettings";
        /// <summary>
        /// Stays null until a load succeeds, so a failed load is tried again on the next lookup.
        /// </summary>
        private fsData _data;

        public bool GetValue(string key, out string value) {
            try {
                EnsureDataLoaded();
                // Throws when the key is absent or its value is not a string, and the catch turns
                // that into false.
                value = _data.AsDictionary[key].AsString;
            }
            catch (System.Exception) {
                // Might not exist, don't crash and fail it silently
                value = string.Empty;
                return false;
            }

            return true;
        }

        private void EnsureDataLoaded() {
            if (_data != null) return; // Already loaded

            try {
                var loadData = (TextAsset) Resources.Load(FileName);
                _data = fsJsonParser.Parse(loadData.text);
            }
            catch (System.Exception) {
                Debug.LogError("Failed loading runtime settings, ensure the file exists and is not corrupted");
                // Rethrown after logging so GetValue sees the failure and returns false.
                throw;
            }
        }
    }
}
