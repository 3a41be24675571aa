using System;
using UnityEngine;

namespace DRATEREX.Base.GameSettings.Core
{
    /// <summary>
    /// Holds the game settings while the game runs: loads them once, changes one toggle at a time
    /// and saves after every change.
    /// </summary>
    public class DPGameSettingsController : MonoBehaviour
    {
        #region Static

        /// <summary>
        /// The state the custom toggle has before the player ever changed it.
        /// </summary>
        public static bool CustomToggleDefaultState { get; set; }

        #endregion

        #region Private vars

        private DPGameSettingsData settings;

        #endregion

        #region Events

        /// <summary>
        /// Raised after a toggle changed and was saved.
        /// </summary>
        public event Action<DPGameSettingsModuleType, bool> OnSettingChanged;

        #endregion

        #region Properties

        public DPGameSettingsData Settings
        {
            get
            {
                if (settings == null)
                {
                    settings = DPGameSettingsDataManager.LoadLocalSavedSettings();
                }
                return settings;
            }
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Changes one toggle and saves the settings at once.
        /// </summary>
        public void SetEnabled(DPGameSettingsModuleType moduleType, bool isEnabled)
        {
            switch (moduleType)
            {
                case DPGameSettingsModuleType.SFX:
                    Settings.sfxEnabled = isEnabled;
                    break;
                case DPGameSettingsModuleType.MUSIC:
                    Settings.musicEnabled = isEnabled;
                    break;
                case DPGameSettingsModuleType.CUSTOM:
                    Settings.customEnabled = isEnabled;
                    break;
                default:
                    return;
            }

            DPGameSettingsDataManager.SaveGameSettings(Settings);

            if (OnSettingChanged != null)
            {
                OnSettingChanged(moduleType, isEnabled);
            }
        }

        #endregion

        #region Unity callbacks

        private void Awake()
        {
            settings = DPGameSettingsDataManager.LoadLocalSavedSettings();
        }

        #endregion
    }
}
