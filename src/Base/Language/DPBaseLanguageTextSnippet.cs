using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.Base.Language
{
    /// <summary>
    /// Puts a text of a module, in the current language, on the Text beside it. The English text
    /// is the serialized one, or else the Text's own text at start.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public abstract class DPBaseLanguageTextSnippet : MonoBehaviour
    {
        [SerializeField] private string englishText;

        private Text textComponent;

        /// <summary>
        /// Key of the module whose texts this snippet reads.
        /// </summary>
        protected abstract string GetModuleKey();

        private void Start()
        {
            textComponent = GetComponent<Text>();
            if (string.IsNullOrEmpty(englishText) && textComponent != null)
            {
                englishText = textComponent.text;
            }

            DPBaseLanguageManager.Instance.LoadModuleLanguage(GetModuleKey(), ApplyText);
        }

        private void ApplyText()
        {
            if (textComponent != null)
            {
                textComponent.text = DPBaseLanguageManager.Instance.GetModuleLocalizedText(GetModuleKey(), englishText, false);
            }
        }
    }
}
