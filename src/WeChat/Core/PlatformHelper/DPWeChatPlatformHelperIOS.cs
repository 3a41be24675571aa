/*
 * iOS bridge whose setup hooks and actions do nothing.
 */
namespace DRATEREX.WeChat.Core.PlatformHelper
{
    public class DPWeChatPlatformHelperIOS : DPWeChatPlatformHelper
    {
        protected override void InitializeWeChatAppIDAndCallBackGameObject(string callBackGameObject)
        {
            
        }

        protected override void InitializeWeChatSubscriptionCallBack(string weChatSubscriptionOnConfirmCallBack, string weChatSubscriptionOnCancelCallBack)
        {
            
        }

        protected override void RegisterAppToWeChat()
        {
            
        }

        public override bool IsWeChatInstalled()
        {
            // Returning false sends TryOpenWeChatSubscriptionPage in the manager into its
            // not-installed branch, so on iPhone the not-installed event fires instead of a
            // subscription request.
            return false;
        }

        public override void OpenWeChat()
        {
            
        }

        public override void OpenWeChatSubscription(int scene)
        {
            
        }
    }
}
