/*
 * Receives the IAP listener callbacks and writes each event to the Unity console. IAPSample
 * installs it as IAP.Listener, so setup, store toggling, restores and purchases each show up as
 * log lines.
 */
using System.Collections.Generic;

namespace DRATEREX.IAP
{
    public class IAPListenerSample : IIAPListener
    {
        public void DoSetupCompleted()
        {
            UnityEngine.Debug.Log("IIAPListener Setup completed");
        }

        public void DoToggleStoreUI(bool isOpen)
        {
            UnityEngine.Debug.Log("IIAPListener Store Toggler : " + isOpen);
        }

        public void DoItemsRestored(List<string> IDs)
        {
            string log = "IIAPListener Items Restored:\n";
            // Puts one ID on each line so a restore gives a single log entry; a null list throws
            // here.
            IDs.ForEach(a => log += a + "\n");
            UnityEngine.Debug.Log(log);
        }

        public void DoItemBought(string ID)
        {
            UnityEngine.Debug.Log("IIAPListener Item Bought : " + ID);
        }
    }
}
