// J7: the updater raises a pending alert from the backend section; the native alert's Okay opens the
// store link and a required update quits.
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

                // The player taps Okay on the native alert, which answers by name on "DPUpdater".
                AndroidStandIns.UpdaterNativeAlert.Close(0);
                Assert.Contains("http://127.0.0.1/store/town", Application.OpenedUrls);
                Assert.True(Engine.QuitRequested);
            }
        }
    }
}
