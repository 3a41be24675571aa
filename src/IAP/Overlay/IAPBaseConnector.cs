/*
 * Wraps one IAPBase created for the current build platform and turns its callbacks into a
 * promise-based setup and ID-based events. The constructor subscribes to the purchase and restore
 * callbacks for the object's whole life and re-raises them with item IDs instead of vendor data
 * objects. The setup callbacks are subscribed only for the length of one Setup attempt. Repeated
 * Setup calls share one promise while a setup is pending or has succeeded. The remaining public
 * methods forward directly to IAPBase.
 */
namespace DRATEREX.IAP.Overlay
{
    using Base;
    using Deploy.Runtime;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class IAPBaseConnector : IIAPBaseConnector
    {
        private readonly IAPBase _iapBase;
        /// <summary>
        /// Shared promise for the current setup attempt. It is replaced only when no attempt has
        /// been made yet or the previous one failed.
        /// </summary>
        private Promises.Promise<List<IAPVendorData>> _setupIAPBaseConnectorPromise;
        private bool _isBeingSetup;

        public bool IsSetup { get; private set; }

        public IAPBaseConnector()
        {
            _iapBase = new IAPBase(GetPlatform());
            ListenToIAPBaseEvents();
        }

        public event Action<List<string>> OnRestoreSucceeded;
        public event Action OnRestoreFailed;
        public event Action<string> OnPurchaseSucceed;
        public event Action<string, IAPBasePurchaseError> OnPurchaseFailed;

        private void ListenToIAPBaseEvents()
        {
            _iapBase.OnRestoreSucceeded += IAPBase_OnRestoreSucceeded;
            _iapBase.OnRestoreFailed += IAPBase_OnRestoreFailed;
            _iapBase.OnPurchaseSucceed += IAPBase_OnPurchaseSucceed;
            _iapBase.OnPurchaseFailed += IAPBase_OnPurchaseFailed;
        }

        public List<IAPVendorData> GetMostUpdatedItemData()
        {
            return _iapBase.GetMostUpdatedItemData();
        }

        /// <summary>
        /// Returns the stored promise when setup has already succeeded or is still running, so the
        /// backend data passed on those calls is ignored. After a failure both flags are false, so
        /// the next call converts the data again and starts a fresh attempt with a new promise.
        /// </summary>
        public Promises.Promise<List<IAPVendorData>> Setup(Data.IAPBackendData iapData)
        {
            if (IsSetup || _isBeingSetup)
            {
                return _setupIAPBaseConnectorPromise;
            }

            _setupIAPBaseConnectorPromise = new Promises.Promise<List<IAPVendorData>>();

            var iapItemDatas = DataSynchronizer.ConvertBackendDataToVendorData(iapData);
            var itemDatabase = GetItemDatabase(iapItemDatas);

            // Subscribed for each attempt and removed by whichever handler fires, so a retry does
            // not stack duplicate handlers.
            _iapBase.OnSetupWasSuccessful += HandleOnSetupWasSuccessful;
            _iapBase.OnSetupWasUnsuccessful += HandleOnSetupWasUnsuccessful;

            // Set before IAPBase.Setup, so a setup that completes synchronously clears it again.
            _isBeingSetup = true;

            _iapBase.Setup(itemDatabase);

            return _setupIAPBaseConnectorPromise;
        }

        private void HandleOnSetupWasSuccessful(List<IAPVendorData> boughtItems)
        {
            _iapBase.OnSetupWasSuccessful -= HandleOnSetupWasSuccessful;
            _iapBase.OnSetupWasUnsuccessful -= HandleOnSetupWasUnsuccessful;

            IsSetup = true;
            _isBeingSetup = false;

            _setupIAPBaseConnectorPromise.Resolve(boughtItems);
        }

        /// <summary>
        /// Leaves IsSetup false and wraps the IAPBase error in a SetupFailedException as the
        /// rejection reason.
        /// </summary>
        private void HandleOnSetupWasUnsuccessful(InitializeIAPBaseError initializeError)
        {
            _iapBase.OnSetupWasSuccessful -= HandleOnSetupWasSuccessful;
            _iapBase.OnSetupWasUnsuccessful -= HandleOnSetupWasUnsuccessful;

            _isBeingSetup = false;

            _setupIAPBaseConnectorPromise.Reject(new SetupFailedException(initializeError));
        }

        private static Deploy.Platforms.IPlatform GetPlatform()
        {
            return BuildChecker.GetPlatform();
        }

        private static IAPItemDatabase GetItemDatabase(IAPVendorData[] iapItemDatas)
        {
            var itemDatabase = new IAPItemDatabase();
            for (var i = 0; i < iapItemDatas.Length; i++)
            {
                itemDatabase.AddItem(iapItemDatas[i]);
            }
            return itemDatabase;
        }

        public IAPBasePurchaseError PurchaseItem(string itemID)
        {
            return _iapBase.Purchase(itemID);
        }

        private void IAPBase_OnPurchaseSucceed(IAPVendorData iapItemData)
        {
            // Subscribers receive only the item ID. The null check skips the call when nobody is
            // listening.
            if (OnPurchaseSucceed != null)
            {
                OnPurchaseSucceed.Invoke(iapItemData.ID);
            }
        }

        private void IAPBase_OnPurchaseFailed(IAPVendorData iapItemData, IAPBasePurchaseError purchaseError)
        {
            if (OnPurchaseFailed != null)
            {
                OnPurchaseFailed.Invoke(iapItemData.ID, purchaseError);
            }
        }

        public void Restore()
        {
            _iapBase.Restore();
        }

        public void ResetPurchases()
        {
            _iapBase.ResetPurchases();
        }

        private void IAPBase_OnRestoreSucceeded(List<IAPVendorData> restoredItems)
        {
            if (OnRestoreSucceeded != null)
            {
                // Builds the list of restored IDs in the same order as the vendor data, and only
                // when a listener exists.
                var items = new List<string>();
                restoredItems.ForEach(delegate(IAPVendorData data)
                {
                    items.Add(data.ID);
                });

                OnRestoreSucceeded.Invoke(items);
            }
        }

        private void IAPBase_OnRestoreFailed()
        {
            if (OnRestoreFailed != null)
            {
                OnRestoreFailed.Invoke();
            }
        }

        public bool HasPurchasedItem(string itemID)
        {
            return _iapBase.IsPurchased(itemID);
        }

        /// <summary>
        /// True when running in the Unity editor or when the build platform is one particular
        /// platform type; every other platform returns false.
        /// </summary>
        public bool CurrentPlatformUsesBackendPrices()
        {
            var platform = GetPlatform();
            var usesBackendPrice = Application.isEditor || platform is Deploy.Platforms.Oppo;
            return usesBackendPrice;
        }

        public List<string> GetHiddenItemIDs()
        {
            return _iapBase.GetHiddenItemIDs();
        }

        public void SaveUpdatedHiddenItems(List<string> updatedHiddenItems)
        {
            _iapBase.SaveUpdatedHiddenItemIDs(updatedHiddenItems);
        }
    }
}
