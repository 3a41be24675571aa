/*
 * Holds the cache key names for WeChat data, WeChat user data and the popup show count.
 */
namespace DRATEREX.WeChat.Core.Data
{
    public static class DPWeChatDataKeys
    {
        public const string WeChatData_Cache_Key = "DPWeChatDataCache";
        public const string WeChatUserData_Cache_Key = "DPWeChatUserDataCache";
        public const string WeChat_Popup_Show_Count = "DPWeChatPopupShowCount";
    }
}
