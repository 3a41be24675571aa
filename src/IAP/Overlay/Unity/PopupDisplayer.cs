/*
 * Forwards message popups to DPGenericMessagePopUp; the callback is optional and defaults to null.
 */
using DPParentsLock;
using UnityEngine.Events;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class PopupDisplayer : IPopupDisplayer
    {
        public void Display(string message, string buttonText, UnityAction callback = null)
        {
            DPGenericMessagePopUp.Show(message, buttonText, callback);
        }
    }
}
