/*
 * Static front for IAP analytics that turns each user action or purchase outcome into a named
 * event with string parameters and hands it to the logger passed to Initialize. Initialize must
 * run before any Log_ call, or the logger property throws. Five of the seven events also carry the
 * current ABTestingID as text, so it should be set before logging; the promoted-tap and Localytics
 * purchase-status events leave it out. The promoted-tap event goes to both logging paths.
 */
using DRATEREX.IAP.Base;
using DRATEREX.IAP.Overlay.Data;
using System.Collections.Generic;

namespace DRATEREX.IAP.Analytics {
    public static class IAPAnalytics {
        /// <summary>
        /// Callers write this and each logging call reads it, so a change affects only events
        /// logged after it.
        /// </summary>
        public static ABTesting ABTestingID;
        /// <summary>
        /// Null until Initialize runs; every Initialize call replaces it.
        /// </summary>
        private static IAnalyticEventLogger _analyticEventLogger;

        public static void Initialize(IAnalyticEventLogger eventLogger) {
            _analyticEventLogger = eventLogger;
        }

        /// <summary>
        /// Every Log_ method goes through this getter, so if Initialize was never called the first
        /// event throws instead of being dropped.
        /// </summary>
        private static IAnalyticEventLogger AnalyticEventLogger {
            get {
                if (_analyticEventLogger == null) {
                    throw new System.Exception($"You need to initialize IAPAnalytics with an eventLogger.");
                }
                return _analyticEventLogger;
            }
        }

        public static void Log_Enter(string accessID) {
            AnalyticEventLogger.LogEvent(AnalyticEvents.EnterEvent, new Dictionary<string, string>() {
                { AnalyticEvents.AccessIDParam, accessID },
                { AnalyticEvents.ABTestingParam, ABTestingID.ToString()}
            });
        }

        /// <summary>
        /// productPosition is sent as the tile ID in decimal text; for example 2 becomes "2".
        /// </summary>
        public static void Log_BigBuyTap(string productID, int productPosition) {
            AnalyticEventLogger.LogEvent(AnalyticEvents.BigBuyTapEvent, new Dictionary<string, string>() {
                { AnalyticEvents.ProductIDParam, productID },
                { AnalyticEvents.TileIDParam, productPosition.ToString() },
                { AnalyticEvents.ABTestingParam, ABTestingID.ToString()}
            });
        }

        public static void Log_IOSPromotedTap(string productID) {
            var parameters = new Dictionary<string, string> {
                {AnalyticEvents.ProductIDParam, productID}
            };

            // The same dictionary instance is passed to both loggers.
            AnalyticEventLogger.LogEvent(AnalyticEvents.IOSPromotedTap, parameters);
            AnalyticEventLogger.LogEventLocalytics(AnalyticEvents.IOSPromotedTap, parameters);
        }

        public static void Log_BigVideoTap(string productID, int productPosition) {
            AnalyticEventLogger.LogEvent(AnalyticEvents.BigVideoTapEvent, new Dictionary<string, string>() {
                { AnalyticEvents.ProductIDParam, productID },
                { AnalyticEvents.TileIDParam, productPosition.ToString() },
                { AnalyticEvents.ABTestingParam, ABTestingID.ToString()}
            });
        }

        public static void Log_PurchaseScreenShown() {
            AnalyticEventLogger.LogEvent(AnalyticEvents.PurchaseScreenShownEvent, new Dictionary<string, string>() {
                { AnalyticEvents.ABTestingParam, ABTestingID.ToString()}
            });
        }

        /// <summary>
        /// error is read only when successed is false; a failure logged without an error reports
        /// "NONE".
        /// </summary>
        public static void Log_PurchaseResult(bool successed, IAPBasePurchaseError error = IAPBasePurchaseError.None) {
            AnalyticEventLogger.LogEvent(AnalyticEvents.PurchaseResultEvent, new Dictionary<string, string>() {
                {
                    AnalyticEvents.PurchaseStatusParam,
                    successed ? AnalyticEvents.SuccessValue : AnalyticEvents.ConvertToFlurryValue(error)
                },
                { AnalyticEvents.ABTestingParam, ABTestingID.ToString() }
            });
        }

        /// <summary>
        /// Sends only the item and "SUCCESS" or "FAIL", with no error detail and no A/B value.
        /// </summary>
        public static void Log_LocalyticsPurchaseStatus(string itemId, bool successed) {
            AnalyticEventLogger.LogEventLocalytics(AnalyticEvents.LocalyticsPurchaseStatus, new Dictionary<string, string> {
                {AnalyticEvents.LocalyticsItemId, itemId},
                {AnalyticEvents.LocalyticsStatus, successed ? AnalyticEvents.LocalyticsStatusSuccess : AnalyticEvents.LocalyticsStatusFail}
            });
        }
    }
}
