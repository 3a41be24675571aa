// J7: the updater raises a pending alert from the backend section and shows it as the native popup with the
// section's texts (one button here); its Okay opens the store link and a required update quits.
using DRATEREX.Base.EventAggregator;
using DRATEREX.Updater;
using UnityEngine;
using Xunit;

namespace TownTests.Modules
{
    [Collection("Engine")]
    public class UpdaterTests
    {
        [Fact]
        public void PendingAlertOpensStoreAndQuitsWhenRequired()
        {
            Engine.Reset();
            using (new World())
            {
                new DPUpdaterProxy().LoadAndInitializeModule();
                Assert.True(DPUpdater.IsInitialized);
                int pending = 0;
                DPUpdater.Instance.OnAlertPending += () => pending++;

                DPBaseEventAggregator.GetEvent<OnUpdaterReceiveDataEvent>().Publish(
                    "{\"title\":\"Update\",\"message\":\"A new version\",\"buttonOkay\":\"OK\",\"buttonCancel\":\"Later\"," +
                    "\"hasTwoButtons\":false,\"isRequired\":true,\"appStoreUrl\":\"http://127.0.0.1/store/town\"}");
                Assert.Equal(1, pending);
                Assert.True(DPUpdater.Instance.IsAlertPending);

                DPUpdater.Instance.ShowAlert();
                Assert.False(DPUpdater.Instance.IsAlertPending);
                var dialog = AndroidStandIns.UnityToAndroidBridge.Shown[AndroidStandIns.UnityToAndroidBridge.Shown.Count - 1];
                Assert.Equal("Update|A new version|OK|", dialog.Title + "|" + dialog.Message + "|" + dialog.Yes + "|" + dialog.No);

                // The player taps Okay on the native alert (as the host's `popup 0` line).
                AndroidStandIns.UnityToAndroidBridge.TestPressButton(0);
                Engine.Frame();
                Assert.Contains("http://127.0.0.1/store/town", Application.OpenedUrls);
                Assert.True(Engine.QuitRequested);
            }
        }
    }
}
