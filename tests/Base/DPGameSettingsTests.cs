/*
 * Tests of game settings persistence. On a fresh data folder the loaded settings hold the
 * defaults. Changes made through the controller are saved at once, so they survive Engine.Reset,
 * which stands in for a restart.
 */
using DRATEREX.Base.GameSettings;
using DRATEREX.Base.GameSettings.Core;
using UnityEngine;
using Xunit;

namespace Tests.Base
{
    /// <summary>J3: game settings start at their defaults, are saved on change and loaded after a restart.</summary>
    [Collection("Engine")]
    public class DPGameSettingsTests
    {
        [Fact]
        public void SettingsAreSavedAndLoaded()
        {
            BaseTestSupport.ResetWorld();
            DPGameSettingsData defaults = DPGameSettingsDataManager.LoadLocalSavedSettings();
            Assert.True(defaults.sfxEnabled);
            Assert.True(defaults.musicEnabled);
            // The custom toggle has its own default constant, unlike sound effects and music,
            // which both start enabled.
            Assert.Equal(DPGameSettingsController.CustomToggleDefaultState, defaults.customEnabled);

            var controller = new GameObject("Settings").AddComponent<DPGameSettingsController>();
            controller.SetEnabled(DPGameSettingsModuleType.MUSIC, false);
            // No save call follows: SetEnabled itself must persist, or the values loaded after the
            // reset would still be the defaults.
            controller.SetEnabled(DPGameSettingsModuleType.CUSTOM, true);

            Engine.Reset();

            DPGameSettingsData loaded = DPGameSettingsDataManager.LoadLocalSavedSettings();
            Assert.True(loaded.sfxEnabled);
            Assert.False(loaded.musicEnabled);
            // Sound effects were not touched and stay at their default, true.
            Assert.True(loaded.customEnabled);
        }
    }
}
