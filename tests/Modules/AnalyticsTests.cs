// J6: events logged through DPAnalytics reach the Flurry plugin stand-in with their parameters; the
// session tracker reports a session end with its length; Sensors Data starts only for country CN; with test
// mode off neither logs in debug.
using System.Collections.Generic;
using DRATEREX.Analytics;
using Backend;
using DRATEREX.Analytics.Core;
using DRATEREX.Base;
using DRATEREX.Base.ModulesDataServicers;
using DRATEREX.Updater;
using UnityEngine;
using Xunit;

namespace TownTests.Modules
{
    [Collection("Engine")]
    public class AnalyticsTests
    {
        [Fact]
        public void EventsReachFlurryAndSessionEndIsReported()
        {
            Engine.Reset();
            using (new World())
            {
                Application.platform = RuntimePlatform.Android;
                DPAnalytics.Instance.Flurry.Initialize();
                Prime31.FlurryAnalytics.Reset();

                // An event with parameters, sent by the project's own code (the updater's tap).
                DPUpdaterAlertController.OnAlertClosed("1", new DPUpdaterData());
                Prime31.FlurryAnalytics.LoggedEvent logged = Assert.Single(Prime31.FlurryAnalytics.Events);
                Assert.Equal("UpdatePopup_Tap", logged.name);
                Assert.Equal("Cancel", logged.parameters["Button"]);

                // A session of two minutes ends when the app goes to the background.
                List<float> durations = new List<float>();
                DPAnalyticsSessionTracker tracker = new GameObject("Tracker").AddComponent<DPAnalyticsSessionTracker>();
                tracker.Initialize();
                tracker.OnSessionInterrupted += durations.Add;
                Engine.RunFor(120f);
                Engine.SendApplicationMessage("OnApplicationPause", true);
                float minutes = Assert.Single(durations);
                Assert.InRange(minutes, 1.9f, 2.1f);
            }
        }

        [Fact]
        public void SensorsDataStartsOnlyForCountryCN()
        {
            Engine.Reset();
            using (new World())
            {
                Application.platform = RuntimePlatform.Android;
                SensorsAnalytics.SensorsDataAPI.Reset();
                DPAnalytics analytics = new DPAnalytics();
                analytics.LoadAndInitializeModule();

                // The backend stand-in's data says US: Sensors Data stays off.
                DPModulesDataServices.ParseAndSendToModules(BackendServer.BuildAnswer("bundle-identifier=com.drraterex.town"));
                Assert.Equal(DPBaseCountryCode.US, DPBase.Instance.RuntimeCoreData.gameInformationData.countryCode);
                Assert.False(SensorsAnalytics.SensorsDataAPI.IsStarted);

                DPModulesDataServices.ParseAndSendToModules("{\"gameData\":{\"countryCode\":\"CN\"}}");
                Assert.True(SensorsAnalytics.SensorsDataAPI.IsStarted);
                Assert.Contains("\"AppName\":\"town\"", SensorsAnalytics.SensorsDataAPI.SuperProperties);
            }
        }

        /// <summary>With test mode off, Flurry's logging and Sensors Data's debug project stay off.</summary>
        [Fact]
        public void DebugFlagsFollowTestModeOff()
        {
            Engine.Reset();
            using (new World())
            {
                Application.platform = RuntimePlatform.Android;
                SensorsAnalytics.SensorsDataAPI.Reset();
                Prime31.FlurryAnalytics.Reset();
                DPAnalytics analytics = new DPAnalytics();
                analytics.LoadAndInitializeModule();
                DPModulesDataServices.ParseAndSendToModules("{\"gameData\":{\"countryCode\":\"CN\"}}");

                Assert.False(DRATEREX.Base.TestMode.DPBaseTestMode.Instance.IsEnabled);
                Assert.True(Prime31.FlurryAnalytics.IsSessionStarted);
                Assert.False(Prime31.FlurryAnalytics.IsLogEnabled);
                Assert.True(SensorsAnalytics.SensorsDataAPI.IsStarted);
                Assert.False(SensorsAnalytics.SensorsDataAPI.IsDebugMode);
            }
        }
    }
}
