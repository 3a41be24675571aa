/*
 * Localizes the child label's text as soon as the indicator wakes.
 */
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class NoInternetIndicator : MonoBehaviour
    {
        private void Awake()
        {
            GetComponentInChildren<LanguageSnippet>().LocalizeText();
        }
    }
}
