/*
 * Replaces the attached Text component's string with its localized version. The current text is
 * used as the English lookup key, and the result arrives through a promise from a translator that
 * is created lazily.
 */
using DRATEREX.IAP.Promises;
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class LanguageSnippet : MonoBehaviour
    {
        private ITranslator _translator;

        public void LocalizeText()
        {
            // The translator is per instance, so each snippet keeps its own loading state.
            if (_translator == null)
            {
                _translator = new UnityTranslator();
            }

            var text = GetComponent<Text>();
            _translator.GetLocalizedText(text.text).Then(localizedText =>
            {
                var localized = localizedText;
                text.text = localized;

                return localized;
            });
        }
    }
}
