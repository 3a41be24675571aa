// J10: the cross-promotion controllers fill their data from the backend sections and show, hide and
// animate their panels; the start scene drives both where the build enables the icon panel.
using Backend;
using DRATEREX.Base.EventAggregator;
using DRATEREX.CrossPromotion;
using DRATEREX.CrossPromotion3;
using DRATEREX.CrossPromotion3.Core.Panel;
using TownHost.Town;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace TownTests.Modules
{
    [Collection("Engine")]
    public class CrossPromotionTests
    {
        [Fact]
        public void DataFromBackendAndPanelsShownAndHidden()
        {
            Engine.Reset();
            using (World world = new World())
            {
                new DPCrossPromotionProxy().LoadAndInitializeModule();
                new DPCrossPromotion3Proxy().LoadAndInitializeModule();

                DPBaseEventAggregator.GetEvent<OnCPReceiveDataEvent>().Publish(
                    "{\"newsModule\":{\"newsPageURL\":\"http://127.0.0.1/news\",\"buttonText\":\"Read\"}," +
                    "\"rateApp\":{\"title\":\"Rate us\",\"description\":\"Tell us\",\"buttonText\":\"Rate\",\"buttonUrl\":\"http://127.0.0.1/rate\"}," +
                    "\"categories\":[{\"categoryId\":2,\"products\":[{\"gameId\":7,\"title\":\"Farm\",\"buttonUrl\":\"http://127.0.0.1/farm\",\"promoBar\":true}]}]}");
                CPController cp = CPController.Instance;
                Assert.True(world.Logged("Cross-promotion data received: 1 categories."));

                DPBaseEventAggregator.GetEvent<OnCP3ReceiveDataEvent>().Publish(
                    "{\"icons\":[{\"bundleID\":\"com.other.farm\",\"featureType\":\"New\"}," +
                    "{\"bundleID\":\"" + Application.identifier + "\",\"featureType\":\"New\"}]}");
                // The game's own icon is left out.
                Assert.True(world.Logged("Cross-promotion 3 data received: 1 icons to show."));

                CPController.ShowCrossPromotionInstant();
                CP3Controller.AnimateInInstantly();
                Assert.Equal(CrossPromotionStatus.Show, CPController.Status);
                Assert.Equal(CP3PanelIconState.Showing, CP3Controller.PanelState);

                CPController.AnimateCrossPromotionOut();
                CP3Controller.AnimateOut();
                Engine.RunFor(1f);
                Assert.Equal(CrossPromotionStatus.Hide, CPController.Status);
                Assert.Equal(CP3PanelIconState.Hidden, CP3Controller.PanelState);

                CPController.AnimateCrossPromotionIn();
                Engine.RunFor(1f);
                Assert.Equal(CrossPromotionStatus.Show, CPController.Status);
                Assert.Equal(Vector3.one, cp.transform.localScale);
                CPController.HideCrossPromotionInstant();
                Assert.Equal(CrossPromotionStatus.Hide, CPController.Status);
            }
        }

        /// <summary>
        /// The host's start scene, in a build that enables the icon panel: both panels come in with the play button and go
        /// out when it is pressed; the backend's section is read (the log counts its category).
        /// </summary>
        [Fact]
        public void StartSceneDrivesBothPanelsWithThePlayButton()
        {
            BackendServer.Start();
            using (TownStartWorld town = new TownStartWorld())
            {
                SceneManager.LoadScene(TownScenes.Start);
                Engine.Frame();
                Engine.Frame();
                TownTestKit.Tap(new Vector2(960f, 540f));
                Engine.RunFor(1f);
                Assert.Equal(CrossPromotionStatus.Show, CPController.Status);
                Assert.Equal(CP3PanelIconState.Showing, CP3Controller.PanelState);
                Assert.True(Engine.RunUntil(() => town.World.Logged("Cross-promotion data received: 1 categories."), 10f));

                TownTestKit.Tap(Camera.main, TownScenes.PlayButtonPosition);
                Engine.RunFor(1f);
                Assert.Equal(CrossPromotionStatus.Hide, CPController.Status);
                Assert.Equal(CP3PanelIconState.Hidden, CP3Controller.PanelState);
            }
        }
    }
}
