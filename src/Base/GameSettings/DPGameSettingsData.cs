namespace DRATEREX.Base.GameSettings
{
    using System;

    /// <summary>
    /// The player's settings, saved as JSON by DPGameSettingsDataManager. Sound and music start on;
    /// the custom toggle starts at DPGameSettingsController.CustomToggleDefaultState.
    /// </summary>
    [Serializable]
    public class DPGameSettingsData
    {
        public bool sfxEnabled = true;
        public bool musicEnabled = true;
        public bool customEnabled;
    }
}
