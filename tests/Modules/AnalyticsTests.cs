// J6: events logged through DPAnalytics reach the Flurry plugin stand-in with their parameters; the
// session tracker reports a session end with its length.
using System.Collections.Generic;
using DRATEREX.Analytics;
using DRATEREX.Analytics.Core;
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
    }
}
