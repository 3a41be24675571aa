/*
 * Static popup front end whose SetUp must be called before either display method, because both use
 * the stored displayer and the translator. Display first translates the message key and the button
 * label "OK" together, then replaces XXX in the translated message with the error code.
 */
using System.Collections.Generic;
using System.Linq;
using DRATEREX.IAP.Promises;
using UnityEngine.Events;

namespace DRATEREX.IAP.Overlay
{
    public static class Popup
    {
        #region Private Members

        private static IPopupDisplayer _popupDisplayer;
        private static ITranslator _translator;

        #endregion

        // ------------------------------------------------------------

        #region Public Functions

        public static void SetUp(IPopupDisplayer popupDisplayer, ITranslator translator)
        {
            _popupDisplayer = popupDisplayer;
            _translator = translator;
        }

        public static void Display(string message, string error = null, UnityAction callback = null)
        {
            Logger.Log("Display popup message : " + message);
            if(error != null)
                Logger.Log("...and error : " + error);
            // The array order sets the result indexes: index 0 is the message and index 1 is the
            // button label.
            Promise<string>.All(new IPromise<string>[] { _translator.GetLocalizedText(message), _translator.GetLocalizedText("OK") })
                .Then(translations =>
                {
                    // Reuses the result if it is already a list, so ElementAt does not enumerate
                    // it again.
                    var translationsList = translations as IList<string> ?? translations.ToList();
                    // For example, error "Purch_3" turns "Error code: [XXX]..." into "Error code:
                    // [Purch_3]...". This works only if the translation keeps the XXX token.
                    var errorMessage = error != null ? 
                        translationsList.ElementAt(0).Replace("XXX", error) : 
                        translationsList.ElementAt(0);
                    _popupDisplayer.Display(errorMessage, 
                        translationsList.ElementAt(1), callback);
                });
        }

        public static void DisplayUnlocalizedMessage(string message, UnityAction callback = null)
        {
            // Skips the translator completely, and the button label is the literal "OK".
            _popupDisplayer.Display(message, "OK", callback);
        }

        #endregion
    }
}
