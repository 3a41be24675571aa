/*
 * Groups the starter and store views in one immutable object so they can be passed together.
 */
namespace DRATEREX.IAP.Overlay.UI
{
    public class IAPViews
    {
        public readonly IStarterUI StarterUI;
        public readonly IStoreUI StoreUI;

        public IAPViews(IStarterUI starterUI, IStoreUI storeUI)
        {
            StarterUI = starterUI;
            StoreUI = storeUI;
        }
    }
}
