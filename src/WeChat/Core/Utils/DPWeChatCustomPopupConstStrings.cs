/*
 * Holds two fixed Chinese strings for a custom popup: a message and its OK button text.
 */
namespace DRATEREX.WeChat.Core.Utils
{
    public static class DPWeChatCustomPopupConstStrings
    {
        public const string WeChatNotInstalled = "您的设备未安装微信";
        public const string WeChatNotInstalledOKText = "知道了";
    }
}
