using UnityEngine;

namespace DRATEREX.Base.GameSettings
{
    /// <summary>
    /// Constant file of DRATEREX Game Settings ui panels
    /// </summary>
    public class CPSettingsUIPanels
    {
        /// <summary>
        /// Panel identifiers compared as plain strings, so they must match the names used where
        /// panels are looked up.
        /// </summary>
        public const string SFXUIPanel = "sfx";
        public const string MusicUIPanel = "music";
        public const string ResetGameUIPanel = "resetgame";
        public const string CustomUIPanel = "custom";
    }
}
