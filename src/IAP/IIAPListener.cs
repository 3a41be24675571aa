/*
 * Callbacks the game implements for setup, store visibility, purchases and restores.
 */
using System.Collections.Generic;

namespace DRATEREX.IAP
{
    public interface IIAPListener
    {
        void DoSetupCompleted();
        void DoToggleStoreUI(bool isOpen);
        void DoItemBought(string id);
        void DoItemsRestored(List<string> ids);
    }
}
