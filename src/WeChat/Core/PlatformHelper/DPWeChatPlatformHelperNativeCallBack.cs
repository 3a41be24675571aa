/*
 * MonoBehaviour that receives native callbacks through its private methods, whose names match the
 * ones handed to the native side, and republishes them as C# events that DPWeChatPlatformHelper
 * relays.
 */
using System;

using UnityEngine;


namespace DRATEREX.WeChat.Core.PlatformHelper
{
    public class DPWeChatPlatformHelperNativeCallBack : MonoBehaviour
    {
        public event Action<string> OnUserAuthorizedSubscription;
        public event Action OnUserCancelSubscriptionAuthorization;

        public void Initialize()
        {
            // Keeps the callback object alive across scene loads.
            DontDestroyOnLoad(gameObject);
        }
        
        private void OnUserAuthorizedSubscriptionNative(string openID)
        {
            OnUserAuthorizedSubscription?.Invoke(openID);
        }

        private void OnUserCancelSubscriptionAuthorizationNative()
        {
            OnUserCancelSubscriptionAuthorization?.Invoke();
        }
    }
}
