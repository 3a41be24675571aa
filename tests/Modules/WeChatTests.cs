// J8: the WeChat follow popup shows from the backend section, a tap goes through the parents lock, and
// the platform helper is asked for the subscription (the stand-in device has no WeChat, so the module's
// "not installed" popup answers). Then the user authorizes the one-time subscription: the module registers
// it with the backend stand-in, reads the follow state and reports the game reward. From the host's start scene
// the same runs on taps, and a follower gets the reward's popup.
using System.IO;
using Backend;
using DRATEREX.Base;
using DRATEREX.Base.Caching;
using DRATEREX.Base.EventAggregator;
using DRATEREX.Updater;
using DRATEREX.WeChat;
using DRATEREX.WeChat.Core.Popup;
using DRATEREX.WeChat.Core.Utils;
using Tests.Base;
using TownHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TownTests.Modules
{
    [Collection("Engine")]
    public class WeChatTests
    {
        [Fact]
        public void PopupGoesThroughParentsLockToSubscription()
        {
            Engine.Reset();
            using (new World())
            {
                Application.platform = RuntimePlatform.Android;
                ModulePrefabs.RegisterParentsLock();
                PlayerPrefs.DeleteKey("DPWeChatDataCache");
                PlayerPrefs.DeleteKey("DPWeChatUserDataCache");
                PlayerPrefs.DeleteKey("DPWeChatPopupShowCount");
                DPBase.Instance.RuntimeCoreData.weChatInformationData.weChatAppID = "wx-test";
                DPBase.Instance.RuntimeCoreData.weChatInformationData.weChatTemplateID = "template-1";
                DPBase.Instance.RuntimeCoreData.baseInformationData.killParentsLock = false;
                new DPUpdaterProxy().LoadAndInitializeModule();

                // The popup image is already in the cache, so no download is needed.
                DPBaseCacher.Instance.WriteToCache("DPWeChat", "popup.png", new byte[] { 1, 2, 3 });
                DPWeChat weChat = new DPWeChat();
                weChat.LoadAndInitializeModule();
                Assert.Equal("wx-test", AndroidStandIns.WeChatHelper.AppId);

                int shown = 0;
                DPWeChat.OnWeChatPopupShown += () => shown++;
                DPBaseEventAggregator.GetEvent<OnWeChatReceiveDataEvent>().Publish(
                    "{\"rewardParameters\":[],\"popupImageURL\":\"http://127.0.0.1/wechat/popup.png\",\"maxShowPopupTimes\":1," +
                    "\"userBackendURL\":\"http://127.0.0.1/wechat/user\",\"h5Url\":\"http://127.0.0.1/h5\"}");
                Engine.RunFor(0.5f);
                weChat.AnimateInWeChatPopup();
                Engine.RunFor(1f);
                Assert.Equal(1, shown);
                Assert.True(weChat.IsModuleOnScreen());

                // Tap the image: the parents lock asks first.
                DPWeChatPopup popup = Object.FindObjectOfType<DPWeChatPopup>();
                ((Button)popup.Get("btn_PopupRawImage")).Press();
                Assert.True(DPParentsLock.DPParentsLockManager.IsActiveAndVisible);
                ParentsLockDriver.PassParentsLock();
                Engine.RunFor(1f);

                // The helper was asked whether WeChat is there; it is not, so the module says so.
                Assert.Contains("IsWeChatInstalled", AndroidStandIns.WeChatHelper.Calls);
                DPWeChatCustomPopupUI notice = Object.FindObjectOfType<DPWeChatCustomPopupUI>();
                Assert.NotNull(notice);
                Assert.Equal("您的设备未安装微信", notice.txt_Message.text);
            }
        }

        [Fact]
        public void AuthorizedUserIsRegisteredAndFollowStateReportsTheReward()
        {
            Engine.Reset();
            using (new World())
            {
                Application.platform = RuntimePlatform.Android;
                ModulePrefabs.RegisterParentsLock();
                BackendServer.Start();
                BackendServer.ClearWeChatUsers();
                PlayerPrefs.DeleteKey("DPWeChatDataCache");
                PlayerPrefs.DeleteKey("DPWeChatUserDataCache");
                PlayerPrefs.DeleteKey("DPWeChatPopupShowCount");
                DPBase.Instance.RuntimeCoreData.weChatInformationData.weChatAppID = "wx-test";
                DPBase.Instance.RuntimeCoreData.weChatInformationData.weChatTemplateID = "template-1";
                DPBase.Instance.RuntimeCoreData.baseInformationData.killParentsLock = false;
                DRATEREX.Analytics.DPAnalytics.Instance.Flurry.Initialize();
                Prime31.FlurryAnalytics.Reset();
                new DPUpdaterProxy().LoadAndInitializeModule();
                DPWeChat weChat = new DPWeChat();
                weChat.LoadAndInitializeModule();
                bool? following = null;
                string gameParameters = null;
                DPWeChat.OnUserAndGameDataUpdated += (f, p) => { following = f; gameParameters = p; };

                // The backend's WeChat section; the popup image comes from the backend stand-in.
                DPBaseEventAggregator.GetEvent<OnWeChatReceiveDataEvent>().Publish(
                    File.ReadAllText(Path.Combine(BackendServer.DataFolder, "wechatData.json")));
                Assert.Contains(Prime31.FlurryAnalytics.Events, e => e.name == "WX_ActiveRewardTypes");
                weChat.AnimateInWeChatPopup();
                Assert.True(BaseTestSupport.RunUntil(() => weChat.IsModuleOnScreen()), "the popup did not show");
                Engine.RunFor(1f);

                // Through the parents lock to the helper; the notice that WeChat is missing is closed.
                ((Button)Object.FindObjectOfType<DPWeChatPopup>().Get("btn_PopupRawImage")).Press();
                ParentsLockDriver.PassParentsLock();
                Engine.RunFor(1f);
                Object.FindObjectOfType<DPWeChatCustomPopupUI>().OneButtonPopupButtonTapped();
                Engine.RunFor(1f);

                // The user already follows the account in WeChat and authorizes the subscription.
                BackendServer.SetWeChatFollowing("o-user-1", true);
                AndroidStandIns.WeChatHelper.TestUserConfirms("o-user-1");
                Assert.True(BaseTestSupport.RunUntil(() => following != null), "no follow state arrived");

                BackendServer.WeChatUser user = BackendServer.GetWeChatUser("o-user-1");
                Assert.True(user.Subscribed);
                Assert.Equal("template-1", user.TemplateId);
                Assert.Equal("https://api.example/wechat/h5", user.H5Url);
                Assert.True(following);
                Assert.Equal("town", gameParameters);
                Assert.True(weChat.IsUserFollowing());
                Assert.Contains(Prime31.FlurryAnalytics.Events, e => e.name == "WX_UserFollowed");

                // The module then offers to open WeChat; OK opens it.
                DPWeChatCustomPopupUI offer = Object.FindObjectOfType<DPWeChatCustomPopupUI>();
                Assert.Equal("Follow us on WeChat for a gift.", offer.txt_Message.text);
                offer.TwoButtonPopupButtonTapped(true);
                Assert.Contains("OpenWeChat", AndroidStandIns.WeChatHelper.Calls);

                // Authorized again, the offer comes again; Cancel closes it, and the module is off screen.
                Engine.RunFor(1f);
                AndroidStandIns.WeChatHelper.TestUserConfirms("o-user-1");
                Assert.True(BaseTestSupport.RunUntil(() => weChat.IsModuleOnScreen()), "the offer did not come again");
                Engine.RunFor(1f);
                Object.FindObjectOfType<DPWeChatCustomPopupUI>().TwoButtonPopupButtonTapped(false);
                Assert.False(weChat.IsModuleOnScreen());
            }
        }

        /// <summary>
        /// The host's start scene on a device with WeChat (the TOWN_WECHAT setting): the first popup of the launch
        /// shows; taps on its image and the parents lock's digits open the subscription in WeChat; the user (the host's
        /// `wechat` line) follows and authorizes; the backend registers them, and the game shows the reward's popup.
        /// </summary>
        [Fact]
        public void StartSceneShowsThePopupAndAFollowerGetsTheRewardsPopup()
        {
            BackendServer.Start();
            BackendServer.ClearWeChatUsers();
            AndroidStandIns.WeChatHelper.Installed = true;
            try
            {
                using (TownStartWorld town = new TownStartWorld())
                {
                    OpenTheLockFromTheLaunchPopup(town);
                    TapTheLockAnswer();
                    Assert.Contains("WeChatOneTimeSubscriptionMsg", AndroidStandIns.WeChatHelper.Calls);

                    BackendServer.SetWeChatFollowing("o-user-2", true);
                    AndroidStandIns.WeChatHelper.TestUserConfirms("o-user-2");
                    DPWeChatCustomPopupUI reward = null;
                    Assert.True(BaseTestSupport.RunUntil(() => (reward = Object.FindObjectOfType<DPWeChatCustomPopupUI>()) != null));
                    Assert.True(BackendServer.GetWeChatUser("o-user-2").Subscribed);
                    Assert.Equal("Thank you! Your gift is unlocked.", reward.txt_Message.text);
                    Engine.RunFor(1f);
                    TownTestKit.Tap(ModulePrefabs.WeChatOKPoint);
                    Engine.RunFor(1f);
                    Assert.False(DPWeChat.Instance.IsModuleOnScreen());
                }
            }
            finally
            {
                AndroidStandIns.WeChatHelper.Installed = false;
            }
        }

        /// <summary>
        /// Taps meant for the launch's popup and the parents lock over the start scene neither skip the intro nor
        /// press the play button; once the lock is passed, a tap skips the intro and the play button plays.
        /// </summary>
        [Fact]
        public void StartScenePlayButtonWaitsForThePopupAndTheParentsLock()
        {
            BackendServer.Start();
            AndroidStandIns.WeChatHelper.Installed = true;
            try
            {
                using (TownStartWorld town = new TownStartWorld())
                {
                    OpenTheLockFromTheLaunchPopup(town);
                    TownTestKit.Tap(Camera.main, TownHost.Town.TownScenes.PlayButtonPosition);
                    Engine.RunFor(1f);
                    Assert.False(town.World.Logged("StartSceneManager: play"));

                    TapTheLockAnswer();
                    Assert.False(DPParentsLock.DPParentsLockManager.IsActiveAndVisible);
                    Assert.True(TownStartWorld.SkipIntroAndPlay());
                }
            }
            finally
            {
                AndroidStandIns.WeChatHelper.Installed = false;
            }
        }

        /// <summary>
        /// Loads the host's start scene on the launch's first popup, runs, in real time as the host does, until it shows,
        /// and taps its image: the parents lock asks.
        /// </summary>
        private static void OpenTheLockFromTheLaunchPopup(TownStartWorld town)
        {
            DRATEREX.Town.Core.LinkerGameGlobalManager.IsFirstWeChatPopUp = true;
            // The store's overlay (its EventSystem turns taps into clicks) is set up afresh.
            TownTests.IAP.IAPTestKit.ForgetStartedModule();
            UnityEngine.SceneManagement.SceneManager.LoadScene(TownHost.Town.TownScenes.Start);
            // The popup comes once its image is downloaded, while the intro plays.
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            while (!(DPWeChat.Instance != null && DPWeChat.Instance.IsModuleOnScreen()) && clock.Elapsed.TotalSeconds < 10)
            {
                Engine.Frame();
                System.Threading.Thread.Sleep((int)(Engine.FrameStep * 1000));
            }
            Assert.True(DPWeChat.Instance.IsModuleOnScreen(), string.Join("\n", town.World.Log));
            Engine.RunFor(1f);
            TownTestKit.Tap(ModulePrefabs.WeChatImagePoint);
            Assert.True(DPParentsLock.DPParentsLockManager.IsActiveAndVisible);
        }

        /// <summary>Taps the parents lock's answer on its digits' screen points.</summary>
        private static void TapTheLockAnswer()
        {
            foreach (int digit in ParentsLockDriver.ParentsLockAnswer(ParentsLockDriver.FindParentsLock()))
            {
                TownTestKit.Tap(TownHost.IAPOverlayScene.DigitPoint(digit));
            }
            Engine.RunFor(1f);
        }
    }
}
