/*
 * Picks the platform bridge for the running device and sits between it and DPWeChat. The bridge's
 * authorize and cancel events become a log line plus an analytics event, and only the
 * authorization is forwarded, with its open ID. The subscription request is guarded by an install
 * check that raises OnWeChatNotInstalled when it fails. Initialize must run before any other
 * member, since every call goes through the helper it creates.
 */
using System;
using DRATEREX.WeChat.Analytics;
using UnityEngine;

namespace DRATEREX.WeChat.Core.PlatformHelper
{
    public class DPWeChatPlatformHelperManager
    {
        private static readonly string CLASS_NAME = typeof(DPWeChatPlatformHelperManager).Name;

        /// <summary>
        /// Scene value passed to every subscription request made through this class.
        /// </summary>
        private const int DefaultWeChatScene = 0;

        public event Action<string> OnUserAuthorizedSubscription;
        public event Action OnWeChatNotInstalled;

        private DPWeChatPlatformHelper _platformHelper;

        public void Initialize()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                _platformHelper = new DPWeChatPlatformHelperAndroid();
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                _platformHelper = new DPWeChatPlatformHelperIOS();
            }
            else
            {
                // Every other runtime, including the Unity editor and desktop builds, gets the
                // editor helper.
                _platformHelper = new DPWeChatPlatformHelperEditor();
            }

            _platformHelper.Initialize();

            _platformHelper.OnUserAuthorizedSubscription += PlatformHelper_OnUserAuthorizedSubscription;
            _platformHelper.OnUserCancelSubscriptionAuthorization += PlatformHelper_OnUserCancelSubscriptionAuthorization;
        }

        private bool IsWeChatInstalled()
        {
            return _platformHelper.IsWeChatInstalled();
        }

        public void OpenWeChat()
        {
            _platformHelper.OpenWeChat();
        }

        private void OpenWeChatSubscription()
        {
            _platformHelper.OpenWeChatSubscription(DefaultWeChatScene);
        }

        private void PlatformHelper_OnUserAuthorizedSubscription(string openID)
        {
            DPWeChatLogger.Log(CLASS_NAME, "WeChat Subscription Confirm --> OpenID: " + openID);
            DPWeChatAnalyticsHelper.SendUserAuthorizeSubscriptionEvent();
            
            OnUserAuthorizedSubscription?.Invoke(openID);
        }

        /// <summary>
        /// Cancellation is logged and reported to analytics but raises no event here, so DPWeChat
        /// is not told about it.
        /// </summary>
        private void PlatformHelper_OnUserCancelSubscriptionAuthorization()
        {
            DPWeChatLogger.Log(CLASS_NAME, "WeChat Subscription Cancel");
            DPWeChatAnalyticsHelper.SendUserDenySubscriptionEvent();
        }

        public void TryOpenWeChatSubscriptionPage()
        {
            if (IsWeChatInstalled())
            {
                OpenWeChatSubscription();
            }
            else
            {
                DPWeChatLogger.Log(CLASS_NAME, "WeChat not installed");
                
                OnWeChatNotInstalled?.Invoke();
            }
        }
    }
}
