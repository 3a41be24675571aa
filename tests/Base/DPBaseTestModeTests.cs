/*
 * Tests of test mode, runtime settings and language. The flag and tier are set, then Engine.Reset
 * stands in for a restart that reads prefs from disk again. The new singleton must show the saved
 * state and pick the matching backend URL. Turning test mode off and restarting again brings the
 * tier back to Production as well. The second test reads a known and an unknown runtime setting
 * and an English module string.
 */
using DRATEREX.Base.Core;
using DRATEREX.Base.Language;
using DRATEREX.Base.TestMode;
using DRATEREX.Deploy.Runtime;
using UnityEngine;
using Xunit;

namespace Tests.Base
{
    /// <summary>J3: test mode and its tier survive a restart and pick the backend; runtime settings and language.</summary>
    [Collection("Engine")]
    public class DPBaseTestModeTests
    {
        [Fact]
        public void TestModeAndTierAreKeptAcrossARestart()
        {
            BaseTestSupport.ResetWorld();
            var testMode = DPBaseTestMode.Instance;
            Assert.False(testMode.IsEnabled);
            Assert.Equal(DPBaseTestModeTierType.Production, testMode.TierType);
            // In production the data URL points at the production host, and it changes only
            // through the tier.
            Assert.StartsWith("https://api.example/?", DPBaseDataFetcherUrlManager.GetUrl());

            bool? toggled = null;
            testMode.OnTestModeToggled += isEnabled => toggled = isEnabled;
            testMode.SetIsEnabled(true);
            testMode.SetTierType(DPBaseTestModeTierType.Staging);
            // The toggle event reports the new value, true here.
            Assert.True(toggled);

            Engine.Reset(); // restart: the world is emptied and prefs are read again from disk

            var restarted = DPBaseTestMode.Instance;
            // Reset discards the singleton, so equal values on the new instance must come from
            // saved prefs.
            Assert.NotSame(testMode, restarted);
            Assert.True(restarted.IsEnabled);
            Assert.Equal(DPBaseTestModeTierType.Staging, restarted.TierType);
            // The staging tier switches the data URL to the staging host.
            Assert.StartsWith("https://staging-api.example/?", DPBaseDataFetcherUrlManager.GetUrl());

            restarted.SetIsEnabled(false);
            Engine.Reset();
            Assert.False(DPBaseTestMode.Instance.IsEnabled);
            // The tier reads as Production again once test mode is off, though it was last set to
            // Staging.
            Assert.Equal(DPBaseTestModeTierType.Production, DPBaseTestMode.Instance.TierType);
        }

        [Fact]
        public void RuntimeSettingsAndLanguageAreRead()
        {
            BaseTestSupport.ResetWorld();
            var settings = new RuntimeSettingsLoader();

            string platform;
            Assert.True(settings.GetValue("Platform", out platform));
            Assert.Equal("Google", platform);
            string missing;
            Assert.False(settings.GetValue("NoSuchSetting", out missing));
            // An unknown setting gives false and sets the out value to an empty string, not null.
            Assert.Equal(string.Empty, missing);

            Assert.Equal("en", DPBaseLanguageManager.Instance.Language);
            Assert.Equal("Buy", DPBaseLanguageManager.Instance.GetModuleLocalizedText("DPIAP", "Buy", false));
        }
    }
}
