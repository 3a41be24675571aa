/*
 * A Unity IAP store that differs from its base only by targeting the Amazon Appstore.
 */
using UnityEngine.Purchasing;

namespace DRATEREX.IAP.Base
{
    public class IAPStoreAmazon : IAPStoreUnity
    {
        protected override void SetPurchasingModule()
        {
            _purchasingModule = StandardPurchasingModule.Instance(AppStore.AmazonAppStore);
        }
    }
}
