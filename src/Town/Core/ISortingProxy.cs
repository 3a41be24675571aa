/*
 * Adds a single call that sets both a sorting layer value and a sorting order.
 */
namespace DRATEREX.Town.Core
{
    public interface ISortingProxy : ZenvoRix.IDPRaycastReceiverSortingProxy
    {
        void SetSortingLayerValueAndOrder(int sortingLayerValue, int sortingOrder);
    }
}
