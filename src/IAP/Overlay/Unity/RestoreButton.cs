/*
 * Restore button that localizes its child label's text when it wakes.
 */
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class RestoreButton : UnityButton
    {
        private void Awake()
        {
            GetComponentInChildren<LanguageSnippet>().LocalizeText();
        }
    }
}
