/*
 * Text label view. Initialize caches the Text component and localizes it when a LanguageSnippet is
 * attached. Assigning LabelData pushes its text, and an opaque version of its color, onto that
 * component.
 */
using UnityEngine;
using UnityEngine.UI;
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Overlay.UI;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class UnityLabel : MonoBehaviour, IUILabel
    {
        private Text _text;
        /// <summary>
        /// Starts as a default object, so the getter has something to return before the first
        /// assignment.
        /// </summary>
        private LabelData _labelData = new LabelData();

        /// <summary>
        /// The setter requires Initialize to have run, because it writes through the cached _text.
        /// </summary>
        public LabelData LabelData
        {
            get { return _labelData; }
            set
            {
                _labelData = value;
                // Assigning data replaces whatever text the component currently shows with
                // LabelData.Text.
                _text.text = _labelData.Text;
                _text.color = _labelData.TextColor.ConvertToOpaqueColor32();
            }
        }

        public void Initialize()
        {
            _text = GetComponent<Text>();
            var languageSnippet = GetComponent<LanguageSnippet>();
            if (languageSnippet != null)
            {
                languageSnippet.LocalizeText();
            }
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
