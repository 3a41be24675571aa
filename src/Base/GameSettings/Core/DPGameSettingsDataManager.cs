using UnityEngine;

namespace DRATEREX.Base.GameSettings.Core
{
    public class DPGameSettingsDataManager
    {
        #region Private const vars

        /// <summary>
        /// Every load and save goes through this one key, so renaming it makes earlier saved
        /// settings unreadable and loading falls back to defaults.
        /// </summary>
        private const string settingsKey = "settings";

        #endregion

        #region Constructors

        public DPGameSettingsDataManager() { }

        #endregion

        #region Public functions

        /// <summary>
        /// Loads from playerpref the locally saved settings. Returns defaults if no saved data
        /// </summary>
        public static DPGameSettingsData LoadLocalSavedSettings()
        {
            string jsonData;

            // if there is any player prefs data
            if (PlayerPrefs.HasKey(settingsKey))
            {
                jsonData = PlayerPrefs.GetString(settingsKey);  // get the json data

                // Fields missing from the saved JSON keep the values a new DPGameSettingsData
                // starts with.
                return JsonUtility.FromJson<DPGameSettingsData>(jsonData);
            }
            else    // else set the defaults
            {
                DPGameSettingsData data = new DPGameSettingsData();

                // Only the custom toggle gets a default here; the other fields keep the ones a new
                // object starts with.
                data.customEnabled = DPGameSettingsController.CustomToggleDefaultState;

                return data;
            }
        }

        /// <summary>
        /// Saves the local data to player prefs
        /// </summary>
        public static void SaveGameSettings(object savedSettings)
        {
            PlayerPrefs.SetString(settingsKey, JsonUtility.ToJson(savedSettings));
            // Writes to disk at once, so a crash or forced quit right after saving does not lose
            // the change.
            PlayerPrefs.Save();
        }

        #endregion
    }
}
