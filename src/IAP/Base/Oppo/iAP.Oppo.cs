/*
 * Receives string messages from a native Oppo SDK and re-raises each one as a C# event of the same
 * kind. OppoIAPConfig holds a game object name and method names that match this class and its
 * receiver methods by name. Initialize must run so the receiver survives scene loads. Each
 * receiver method hands its message to SendEvent, which drops it when nothing is subscribed.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using UnityEngine;

namespace DRATEREX.IAP.Base.Oppo
{
    public class OppoIAP : MonoBehaviour
    {
        /// <summary>
        /// Keeping the object across scene loads lets later callbacks still reach this receiver
        /// after the scene that created it unloads.
        /// </summary>
        public void Initialize()
        {
            DontDestroyOnLoad(gameObject);
        }

        #region Callback From Native SDK
        /// <summary>
        /// Prefixes native log text with this class's runtime type name before passing it to the
        /// shared IAP base logger.
        /// </summary>
        [UsedImplicitly]
        void Log(string message)
        {
            IAPBaseLogger.Log(GetType().Name + ": " + message);
        }

        [UsedImplicitly]
        void OppoSDKInitializeFailed(string message)
        {
            SendEvent(OnSDKInitializeFailed, message);
        }

        [UsedImplicitly]
        void OppoSDKInitializeSuccess(string message)
        {
            SendEvent(OnSDKInitializeSuccess, message);
        }

        [UsedImplicitly]
        void OppoPaymentSuccess(string message)
        {
            SendEvent(OnPaymentSuccess, message);
        }

        [UsedImplicitly]
        void OppoPaymentFailed(string message)
        {
            SendEvent(OnPaymentFailed, message);
        }

        [UsedImplicitly]
        void OppoQuit(string message)
        {
            SendEvent(OnQuit, message);
        }

        /// <summary>
        /// The null-conditional call makes a callback that arrives with no subscriber a silent
        /// no-op rather than an exception.
        /// </summary>
        private static void SendEvent(Action<string> action, string message)
        {
            action?.Invoke(message);
        }
        #endregion

        #region Events
        public event Action<string> OnSDKInitializeFailed;
        public event Action<string> OnSDKInitializeSuccess;
        public event Action<string> OnPaymentSuccess;
        public event Action<string> OnPaymentFailed;
        public event Action<string> OnQuit;
        #endregion
    }

    [Serializable]
    public class OppoIAPConfig
    {
        [SuppressMessage("ReSharper", "NotAccessedField.Global")]
        public string AppKey;
        [SuppressMessage("ReSharper", "NotAccessedField.Global")]
        public string AppSecret;
        /// <summary>
        /// Defaults to the class name, OppoIAP, so the receiving game object must carry that exact
        /// name.
        /// </summary>
        public string UnityGameObjectName = typeof(OppoIAP).Name;
        public string InitializeSuccessCallbackMethodName = "OppoSDKInitializeSuccess";
        public string InitializeFailedCallbackMethodName = "OppoSDKInitializeFailed";
        public string PaymentSuccessCallbackMethodName = "OppoPaymentSuccess";
        public string PaymentFailedCallbackMethodName = "OppoPaymentFailed";
        public string LogMethodName = "Log";
    }
}
