/*
 * Holds the settings that the Huawei store serializes to JSON and passes to the native plugin's
 * Initialize call. The store fills only the first four fields, and the rest keep the defaults
 * below.
 */
using System;
using UnityEngine;

namespace DRATEREX.IAP.Base.Huawei
{
    [Serializable]
    public class HuaweiIAPConfig
    {
        public string CPID;
        public string AppID;
        public string PrivatePaymentKey;
        public string PublicPaymentKey;
        
        /// <summary>
        /// Matches the name the Huawei store gives the GameObject it creates.
        /// </summary>
        public string UnityGameObjectName = nameof(HuaweiIAP);
        public string MerchantName = "Example Merchant";
        public string ServiceCatalog = "X5";
        public string InitializeSuccessCallbackMethodName = "HWSDKInitializeSuccess";
        public string InitializeFailedCallbackMethodName = "HWSDKInitializeFailed";
        public string PaymentSuccessCallbackMethodName = "HWPaymentSuccess";
        public string PaymentFailedCallbackMethodName = "HWPaymentFailed";
        public string LogMethodName = "HWLog";
    }
}
