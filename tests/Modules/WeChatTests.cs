// J8: the WeChat follow popup shows from the backend section, a tap goes through the parents lock, and
// the platform helper is asked for the subscription (the stand-in device has no WeChat, so the module's
// "not installed" popup answers).
using DRATEREX.Base;
using DRATEREX.Base.Caching;
using DRATEREX.Base.EventAggregator;
using DRATEREX.Updater;
using DRATEREX.WeChat;
using DRATEREX.WeChat.Core.Popup;
using DRATEREX.WeChat.Core.Utils;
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
    }
}
