// Stand-in for the Java class com.zenletix.weChathelper.WeChatHelper: WeChat is not installed (unless the setting
// TOWN_WECHAT is "installed"); what the game asked for is recorded, and no answer comes back (a user who did
// nothing) unless a test or the host's `wechat` input line makes the user confirm or cancel the subscription.
using System.Collections.Generic;
using UnityEngine;

namespace AndroidStandIns
{
    [JavaClass("com.zenletix.weChathelper.WeChatHelper")]
    public class WeChatHelper
    {
        public static string AppId;
        public static string CallbackGameObject;
        public static string ConfirmCallback;
        public static string CancelCallback;
        public static bool Registered;
        public static bool Installed = System.Environment.GetEnvironmentVariable("TOWN_WECHAT") == "installed";

        /// <summary>Every call the game made, by method name, in order.</summary>
        public static readonly List<string> Calls = new List<string>();

        public static void InitializeWeChatAppIDAndCallBackGameObject(string appId, string callBackGameObject)
        {
            Calls.Add("InitializeWeChatAppIDAndCallBackGameObject");
            AppId = appId;
            CallbackGameObject = callBackGameObject;
        }

        public static void InitializeWeChatSubscriptionCallBack(string onConfirm, string onCancel)
        {
            Calls.Add("InitializeWeChatSubscriptionCallBack");
            ConfirmCallback = onConfirm;
            CancelCallback = onCancel;
        }

        public static void RegisterAppToWeChat()
        {
            Calls.Add("RegisterAppToWeChat");
            Registered = true;
        }

        public static bool IsWeChatInstalled()
        {
            Calls.Add("IsWeChatInstalled");
            return Installed;
        }

        public static void OpenWeChat()
        {
            Calls.Add("OpenWeChat");
        }

        public static void WeChatOneTimeSubscriptionMsg(int scene, string templateId, string reserved)
        {
            Calls.Add("WeChatOneTimeSubscriptionMsg");
        }

        /// <summary>Test hook: the user authorizes the subscription; the confirm callback gets the open id on the next frame.</summary>
        public static void TestUserConfirms(string openId)
        {
            if (CallbackGameObject != null && ConfirmCallback != null) UnityPlayer.UnitySendMessage(CallbackGameObject, ConfirmCallback, openId);
        }

        /// <summary>Test hook: the user cancels the subscription; the cancel callback runs on the next frame.</summary>
        public static void TestUserCancels()
        {
            if (CallbackGameObject != null && CancelCallback != null) UnityPlayer.UnitySendMessage(CallbackGameObject, CancelCallback, null);
        }
    }
}
