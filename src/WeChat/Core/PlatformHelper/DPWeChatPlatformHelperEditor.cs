/*
 * Bridge used on runtimes other than Android and iPhone: it reports WeChat as installed, logs
 * instead of launching, and leaves the native setup hooks empty.
 */
namespace DRATEREX.WeChat.Core.PlatformHelper
{
    public class DPWeChatPlatformHelperEditor : DPWeChatPlatformHelper
    {
        public override bool IsWeChatInstalled()
        {
            return true;
        }

        public override void OpenWeChat()
        {
            DPWeChatLogger.Log(GetType().Name, "Open WeChat");
        }

        public override void OpenWeChatSubscription(int scene)
        {
            DPWeChatLogger.Log(GetType().Name, "DPWeChatSubscription");
            
            // Raises the authorized event at once with a fixed open ID, so the manager's confirm
            // path and the data request run without any native callback.
            SendOnUserAuthorizedSubscriptionEvent("1234");
        }

        protected override void InitializeWeChatAppIDAndCallBackGameObject(string callBackGameObject)
        {   
        }

        protected override void InitializeWeChatSubscriptionCallBack(string weChatSubscriptionOnConfirmCallBack, string weChatSubscriptionOnCancelCallBack)
        {   
        }

        protected override void RegisterAppToWeChat()
        {   
        }
    }
}
