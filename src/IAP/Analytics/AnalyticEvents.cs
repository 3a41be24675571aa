/*
 * Event names, parameter keys and fixed values shared by the IAP analytics calls, plus the mapping
 * from purchase error codes to the status strings sent when a purchase fails. The
 * Localytics-prefixed values are used only for the Localytics purchase-status event. The rest go
 * to the main event log, and the promoted-tap name is sent to both.
 */
using System;
using DRATEREX.IAP.Base;

namespace DRATEREX.IAP.Analytics {
    public static class AnalyticEvents {
        public const string ABTestingParam = "ABTesting";
        public const string EnterEvent = "IAP_Enter";
        public const string AccessIDParam = "AccessID";

        public const string BigBuyTapEvent = "IAP_BigBuyTap";
        public const string BigVideoTapEvent = "IAP_BigVideoTap";

        public const string IOSPromotedTap = "IAP_PromotedTap";


        public const string ProductIDParam = "ProductID";
        public const string TileIDParam = "TileID";


        public const string PurchaseScreenShownEvent = "IAP_PurchaseScreenShown";
        public const string PurchaseResultEvent = "IAP_PurchaseResult";
        public const string PurchaseStatusParam = "Purchase";
        /// <summary>
        /// Sent as the status when a purchase succeeds; a failure sends a label from
        /// ConvertToFlurryValue instead.
        /// </summary>
        public const string SuccessValue = "SUCCESS";


        /// <summary>
        /// Keys for the Localytics purchase-status event; its status is the success or fail string
        /// chosen from a boolean.
        /// </summary>
        public const string LocalyticsPurchaseStatus = "IAP Purchase Status";
        public const string LocalyticsItemId = "Item Id";
        public const string LocalyticsStatus = "Status";
        public const string LocalyticsStatusSuccess = "SUCCESS";
        public const string LocalyticsStatusFail = "FAIL";

        /// <summary>
        /// Maps each error to a fixed upper-case label; for example DuplicateTransaction gives
        /// "ALREADY BOUGHT" and ExistingPurchasePending gives "CURRENTLY BUYING". A value without a
        /// case, including an out-of-range cast, throws ArgumentOutOfRangeException, so a new error
        /// member needs a case here before it can be logged.
        /// </summary>
        public static string ConvertToFlurryValue(IAPBasePurchaseError error) {
            switch (error) {
                case IAPBasePurchaseError.None:
                    return "NONE";
                case IAPBasePurchaseError.Unknown:
                    return "UNKNOWN";
                case IAPBasePurchaseError.IAPUnavailable:
                    return "IAP UNAVAILABLE";
                case IAPBasePurchaseError.ExistingPurchasePending:
                    return "CURRENTLY BUYING";
                case IAPBasePurchaseError.ItemUnavailable:
                    return "ITEM UNAVAILABLE";
                case IAPBasePurchaseError.SignatureInvalid:
                    return "SIGNATURE INVALID";
                case IAPBasePurchaseError.UserCancelled:
                    return "USER CANCELLED";
                case IAPBasePurchaseError.PaymentDeclined:
                    return "PAYMENT DECLINED";
                case IAPBasePurchaseError.DuplicateTransaction:
                    return "ALREADY BOUGHT";
                case IAPBasePurchaseError.StoreNotSetup:
                    return "STORE NOT SETUP";
                default:
                    throw new ArgumentOutOfRangeException("error", error, null);
            }
        }
    }
}
