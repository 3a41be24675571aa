/*
 * Steps through every value of the purchase and initialization error enums and shows each English
 * message in a popup labelled with its code, so the popup text can be checked. Start must run
 * before any Show method, because it fills the arrays and sets up Popup with the Unity displayer
 * and translator.
 */
#region
using JetBrains.Annotations;
using UnityEngine;

#endregion

namespace DRATEREX.IAP {
    public class PopupLocalizationTester : MonoBehaviour {
        private Base.IAPBasePurchaseError[] _iapBasePurchaseErrors;

        private Base.InitializeIAPBaseError[] _initializeIAPBaseError;

        /// <summary>
        /// Index of the next error to show; it wraps to zero after the last one.
        /// </summary>
        private int _currentIntializationError;

        private int _currentPurchaseError;

        private void Start() {
            _iapBasePurchaseErrors =
                (Base.IAPBasePurchaseError[]) System.Enum.GetValues(typeof(Base.IAPBasePurchaseError));
            _initializeIAPBaseError =
                (Base.InitializeIAPBaseError[]) System.Enum.GetValues(typeof(Base.InitializeIAPBaseError));
            Overlay.Popup.SetUp(new Overlay.Unity.PopupDisplayer(), new Overlay.Unity.UnityTranslator());
        }

        /// <summary>
        /// Marked for JetBrains analysis as used, since no code here calls it.
        /// </summary>
        [UsedImplicitly]
        public void ShowNextPurchaseError() {
            int code;
            var text = Overlay.ErrorMessages.GetEnglishMessage(_iapBasePurchaseErrors[_currentPurchaseError],
                out code);
            // The second argument joins a prefix with the returned code, so code 3 gives
            // "Purch_3".
            Overlay.Popup.Display(text, "Purch_" + code, null);
            _currentPurchaseError++;
            if (_currentPurchaseError == _iapBasePurchaseErrors.Length) _currentPurchaseError = 0;
        }

        [UsedImplicitly]
        public void ShowNextInitializationError() {
            int code;
            var text = Overlay.ErrorMessages.GetEnglishMessage(_initializeIAPBaseError[_currentIntializationError],
                out code);
            Overlay.Popup.Display(text, "Init_" + code, null);
            _currentIntializationError++;
            if (_currentIntializationError == _initializeIAPBaseError.Length) _currentIntializationError = 0;
        }

        [UsedImplicitly]
        public void ShowInternetConnectionError() {
            // Shows a fixed English message with null for both other arguments.
            Overlay.Popup.Display(
                "We had an issue connecting to the internet, " +
                "please check your connection and try again.",
                null, null);
        }
    }
}
