using System;
using JetBrains.Annotations;
using UnityEngine;

namespace DRATEREX.IAP.Base.Huawei
{
    /// <summary>
    /// Receives the Huawei SDK callbacks by method name and re-raises them as C# events. The native
    /// side finds it by the GameObject name and the method names set in HuaweiIAPConfig, so it must
    /// stay alive across scenes.
    /// </summary>
    public class HuaweiIAP : MonoBehaviour
    {
        public void Initialize()
        {
            DontDestroyOnLoad(gameObject);
        }

        #region Callback From Native SDK
        /// <summary>
        /// The native SDK calls these methods by name, so renaming any of them breaks the callback
        /// names set in HuaweiIAPConfig.
        /// </summary>
        [UsedImplicitly]
        void HWLog(string message)
        {
            IAPBaseLogger.Log(GetType().Name + ": " + message);
        }

        /// <summary>
        /// The message is the JSON of the SDK's item list (HuaweiIAPItemDatabase).
        /// </summary>
        [UsedImplicitly]
        void HWSDKInitializeSuccess(string message)
        {
            SendEvent(OnSDKInitializeSuccess, message);
        }

        [UsedImplicitly]
        void HWSDKInitializeFailed(string message)
        {
            SendEvent(OnSDKInitializeFailed, message);
        }

        [UsedImplicitly]
        void HWPaymentSuccess(string message)
        {
            SendEvent(OnPaymentSuccess, message);
        }

        [UsedImplicitly]
        void HWPaymentFailed(string message)
        {
            SendEvent(OnPaymentFailed, message);
        }

        /// <summary>
        /// A callback that arrives before anyone subscribes is dropped instead of throwing.
        /// </summary>
        private static void SendEvent(Action<string> action, string message)
        {
            action?.Invoke(message);
        }
        #endregion

        #region Events
        public event Action<string> OnSDKInitializeSuccess;
        public event Action<string> OnSDKInitializeFailed;
        public event Action<string> OnPaymentSuccess;
        public event Action<string> OnPaymentFailed;
        #endregion
    }
}
