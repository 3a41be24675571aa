/*
 * Runs Unity IAP against the Apple App Store, adding receipt checks, restore and a parents-lock
 * gate for promoted purchases. ConfigureBuilder registers the promotional interceptor before the
 * base configuration runs. OnInitialized keeps the Apple extension so a promoted purchase can be
 * resumed once the lock is passed. Restore results are turned into the shared success or failure
 * events.
 */
using System.Collections.Generic;
using System.Linq;
using DRATEREX.IAP.Analytics;
using DPParentsLock;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace DRATEREX.IAP.Base
{
    public class IAPStoreiOS: IAPStoreUnity
    {
        private IPurchaseReceipt[] _receipts;  
        private IAppleExtensions _appleExtensions;
        
        public override void Setup(List<IAPVendorData> itemsSold)
        {
            // Setup validation for our cross platform receipt.  
            _validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
            
            base.Setup(itemsSold);
        }

        protected override void SetPurchasingModule()
        {
            _purchasingModule = StandardPurchasingModule.Instance(AppStore.AppleAppStore);
        }

        protected override void ConfigureBuilder()
        {
            // Pass in our callback that is called when the item
            // purchsed from the Apple App Store.
            _builder.Configure<IAppleConfiguration>().SetApplePromotionalPurchaseInterceptorCallback(OnPromotionalPurchase);
            
            base.ConfigureBuilder();
        }
        
        public override void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Kept so OnParentsLockPassed can continue the intercepted purchase.
            _appleExtensions = extensions.GetExtension<IAppleExtensions>();

            base.OnInitialized(controller, extensions);
        }

        private void GetReceipts(string initialReceipt)
        {
            _receipts = _validator.Validate(initialReceipt);
        }

        protected override bool ValidateReceipt(string productID, string receipt)
        {
            bool hasID = false;
            
            try
            {
                // Only the first call parses a receipt. Later calls match against that cached
                // result even if a different receipt is passed.
                if (_receipts == null)
                {
                    GetReceipts(receipt);
                }

                // True when any parsed receipt has the requested product ID. An
                // IAPSecurityException from parsing is logged and gives false.
                var first = _receipts.FirstOrDefault(x => x.productID == productID);
                
                hasID = first != null;
            }
            catch (IAPSecurityException reason)
            {
                IAPBaseLogger.Log("Invalid receipt: " + reason);
            }

            return hasID;
        }

        public override void RestorePurchases()
        {
            // Restore goes through the Apple extension, and its callback reports whether the
            // restore completed.
            var appleExtensions = _extensions.GetExtension<IAppleExtensions>();
            appleExtensions.RestoreTransactions(OnRestoringUpdating);
        }

        private void OnRestoringUpdating(bool complete)
        {
            // A completed restore reports the currently bought products, and anything else is an
            // Unknown failure.
            if (complete)
            {
                SendOnRestoringSucceeded(GetBoughtProducts());
            }
            else
            {
                SendOnRestoringFailed(RestoreIAPBaseError.Unknown);
            }
        }

        // Show the familiar parents lock and guard our item from
        // being purchased when the purchase is promoted to the user.
        private void OnPromotionalPurchase(Product item)
        {
            IAPBaseLogger.Log("Attempted promotional purchase: " + item.definition.id);
            
            IAPAnalytics.Log_IOSPromotedTap(item.definition.id);
            
            var dic = new Dictionary<string, object>()
            {
                { "product", item }
            };
            
            // The promoted purchase stays on hold until OnParentsLockPassed runs.
            DPParentsLockManager.Show(OnParentsLockPassed, false, false, dic);
        }

        private void OnParentsLockPassed(bool passed, Dictionary<string, object> dic)
        {
            if (passed)
            {
                IAPBaseLogger.Log("Parents lock passed, continuing promotional purchase.");
                IAPAnalytics.Log_PurchaseScreenShown();
                
                DPParentsLockManager.ForceClose(true);

                // Resumes the promoted purchases held by the interceptor. If the lock fails,
                // nothing here resumes them.
                _appleExtensions.ContinuePromotionalPurchases();
            }
            else
            {
                IAPBaseLogger.Log("Parents lock failed for promotional purchase.");
            }
        }
    }
}
