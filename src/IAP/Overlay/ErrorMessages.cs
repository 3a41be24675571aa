/*
 * Maps initialization and purchase error enums to English popup text. For some cases the method
 * also reports the enum's integer value through the out parameter and returns a template holding
 * an XXX placeholder. Callers put the Init_ or Purch_ prefix in front of that value, and
 * Popup.Display substitutes the result into the translated template. A code of -1 means no code is
 * shown. Enum values without a case throw ArgumentOutOfRangeException.
 */
using System;
using DRATEREX.IAP.Base;

namespace DRATEREX.IAP.Overlay
{
    public static class ErrorMessages
    {
        public const string InternetConnectionError = "We had an issue connecting to the internet, please check your connection and try again.";
        public const string GeneralErrorMessage = "An error has occurred. Please try again later, or contact us if the issue persists.";
        /// <summary>
        /// These prefixes are joined to the numeric code by the caller to tell initialization codes
        /// from purchase codes. For example, a value of 5 is shown as Init_5 or Purch_5.
        /// </summary>
        public const string InitializationErrorPrefix = "Init_";
        public const string PurchaseErrorPrefix = "Purch_";

        public static string GetEnglishMessage(InitializeIAPBaseError error, out int errorCode)
        {
            // -1 is the "no code" sentinel, and callers test for it before building a prefixed
            // code. Every case that does not overwrite it returns plain text with no placeholder.
            errorCode = -1;
            switch (error)
            {
                case InitializeIAPBaseError.Unknown:
                case InitializeIAPBaseError.NoInternet:
                case InitializeIAPBaseError.NoIAPItems:
                case InitializeIAPBaseError.AppUnknown:
                    return InternetConnectionError;
                case InitializeIAPBaseError.None:
                case InitializeIAPBaseError.IAPDisabledOnDevice:
                    // The code is the enum's underlying integer, so reordering or renumbering
                    // InitializeIAPBaseError changes the codes users report.
                    errorCode = (int) error;
                    return "Error code: [XXX]. Please try again later or contact us with this code.";
                default:
                    throw new ArgumentOutOfRangeException(nameof(error), error, null);
            }
        }

        public static string GetEnglishMessage(IAPBasePurchaseError error, out int errorCode)
        {
            errorCode = -1;
            switch (error)
            {
                case IAPBasePurchaseError.StoreNotSetup:
                    return InternetConnectionError;
                case IAPBasePurchaseError.DuplicateTransaction:
                    return "You already own this item, and it will be unlocked.";
                case IAPBasePurchaseError.ItemUnavailable:
                    return "This item is not currently available.";
                case IAPBasePurchaseError.ExistingPurchasePending:
                    return "This purchase could not be completed.";
                case IAPBasePurchaseError.UserCancelled:
                    return "Purchase has been cancelled.";
                case IAPBasePurchaseError.Unknown:
                    return GeneralErrorMessage;
                case IAPBasePurchaseError.IAPUnavailable:
                    return "Your purchase could not be completed because there are restrictions enabled on making purchases on your device. You can check this in \"Settings”->”General”->”Restrictions” on your device.";
                case IAPBasePurchaseError.None:
                case IAPBasePurchaseError.SignatureInvalid:
                case IAPBasePurchaseError.PaymentDeclined:
                    // PaymentDeclined, SignatureInvalid and None share one template, and the user
                    // can tell them apart only by the numeric code filled in here.
                    errorCode = (int) error;
                    return "Error code: [XXX]. Please try again later or contact us with this code.";
                default:
                    throw new ArgumentOutOfRangeException(nameof(error), error, null);
            }
        }
    }
}
