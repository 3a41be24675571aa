/*
 * Coordinates in-app purchasing: it loads a cached item database from disk, runs store setup, and
 * then exposes purchase, restore and reset operations. The constructor creates the storage and
 * setup actions and loads the cached database, or an empty one if there is no cache. Setup reports
 * back through events. On success, the item list is replaced with the store's products and saved
 * to disk. The purchase, restore and reset actions are then created and listeners are notified.
 * Purchase, Restore and ResetPurchases use actions that exist only after setup has succeeded, so
 * those calls must come after OnSetupWasSuccessful.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATEREX.Deploy.Platforms;
using UnityEngine;

namespace DRATEREX.IAP.Base
{
    public class IAPBase
    {
        public event Action<List<IAPVendorData>> OnSetupWasSuccessful;
        public event Action<InitializeIAPBaseError> OnSetupWasUnsuccessful;
        public event Action<List<IAPVendorData>> OnRestoreSucceeded;
        public event Action OnRestoreFailed;
        public event Action<IAPVendorData> OnPurchaseSucceed;
        public event Action<IAPVendorData, IAPBasePurchaseError> OnPurchaseFailed;

        private readonly SetupAction _setupAction;
        private readonly StorageAction _storageAction;
        private readonly IStore _store;

        /// <summary>
        /// These three actions stay null until OnSetupSucceeded creates them.
        /// </summary>
        private PurchaseAction _purchaseAction;
        private RestoreAction _restoreAction;
        private ResetPurchasesAction _resetPurchasesAction;

        private IAPItemDatabase _itemDatabase;
        /// <summary>
        /// Assigned from the setup success callback, whereas _store is read from the setup action
        /// once, in the constructor.
        /// </summary>
        private IStore _selectedStore;

        public IAPBase(IPlatform platform)
        {
            _storageAction = new StorageAction(new StorageIO());
            _setupAction = new SetupAction(platform);
            _store = _setupAction.Store;
            PrepareItemDatabase();
        }

        #region Public Methods
        /// <summary>
        /// The database loads from cache first, so the item getters can return persisted data
        /// before Setup has run.
        /// </summary>
        private void PrepareItemDatabase()
        {
            _itemDatabase = _storageAction.HasCache() ? _storageAction.LoadFromDisk() : new IAPItemDatabase();
        }

        /// <summary>
        /// GetItems returns a copy, so callers can change the returned list without affecting the
        /// database; a null database gives an empty list.
        /// </summary>
        public List<IAPVendorData> GetMostUpdatedItemData()
        {
            var items = new List<IAPVendorData>();

            if (_itemDatabase != null)
            {
                items = _itemDatabase.GetItems();
            }

            return items;
        }

        public List<string> GetHiddenItemIDs()
        {
            var ids = _itemDatabase == null ? new List<string>() : _itemDatabase.GetHiddenItemIDs();
            return ids;
        }

        /// <summary>
        /// Handlers are subscribed before Setup is called so that a result raised synchronously is
        /// still caught. Both handlers unsubscribe on either outcome, so calling Setup again does
        /// not stack duplicate subscriptions.
        /// </summary>
        public void Setup(IAPItemDatabase itemDatabase)
        {
            _setupAction.OnFailed += OnSetupFailed;
            _setupAction.OnSucceeded += OnSetupSucceeded;
            _setupAction.Setup(itemDatabase);
        }

        private void OnSetupFailed(InitializeIAPBaseError initializeError)
        {
            _setupAction.OnFailed -= OnSetupFailed;
            _setupAction.OnSucceeded -= OnSetupSucceeded;
            OnSetupWasUnsuccessful?.Invoke(initializeError);
        }

        /// <summary>
        /// Order matters here: sync, save, build the actions, then notify. Subscribers to
        /// OnSetupWasSuccessful can therefore purchase or restore immediately and see the saved
        /// product list.
        /// </summary>
        private void OnSetupSucceeded(IStore selectedStore)
        {
            _setupAction.OnFailed -= OnSetupFailed;
            _setupAction.OnSucceeded -= OnSetupSucceeded;

            _selectedStore = selectedStore;
            // This replaces the cached item list wholesale with the list the selected store
            // returns.
            SynchronizeVendorData();
            _storageAction.StoreToDisk(_itemDatabase);

            SetupPurchaseAction();
            SetupRestoreAction();
            SetupResetPurchasesAction();

            OnSetupWasSuccessful?.Invoke(_itemDatabase.GetItems());
        }

        private void SynchronizeVendorData()
        {
            var iapData = _selectedStore.GetProducts();
            _itemDatabase.UpdateIAPVendorDataList(iapData);
        }

        private void SetupPurchaseAction()
        {
            _purchaseAction = new PurchaseAction(_selectedStore, _itemDatabase);
            _purchaseAction.OnFailed += OnPurchasingFailed;
            _purchaseAction.OnSucceeded += OnPurchasingSucceeded;
        }

        private void SetupRestoreAction()
        {
            _restoreAction = new RestoreAction(_selectedStore);
            _restoreAction.OnFailed += OnRestoringFailed;
            _restoreAction.OnSucceeded += OnRestoringSucceeded;
        }

        private void SetupResetPurchasesAction()
        {
            _resetPurchasesAction = new ResetPurchasesAction(_selectedStore);
            _resetPurchasesAction.OnReadyToResetPurchases += OnReadyToResetPurchases;
        }

        /// <summary>
        /// Returns whatever error value the purchase action gives. Calling this before setup
        /// succeeds dereferences a null _purchaseAction.
        /// </summary>
        public IAPBasePurchaseError Purchase(string itemID)
        {
            return _purchaseAction.Purchase(itemID);
        }

        private void OnPurchasingFailed(IAPVendorData itemData, IAPBasePurchaseError purchaseError)
        {
            OnPurchaseFailed?.Invoke(itemData, purchaseError);
        }

        /// <summary>
        /// Saves after notifying. PurchaseAction holds this same database, so any change it made is
        /// written to disk.
        /// </summary>
        private void OnPurchasingSucceeded(IAPVendorData itemData)
        {
            OnPurchaseSucceed?.Invoke(itemData);
            _storageAction.StoreToDisk(_itemDatabase);
        }

        public void Restore()
        {
            _restoreAction.Restore();
        }

        public void ResetPurchases()
        {
            _resetPurchasesAction.ResetPurchases();
        }

        private void OnRestoringFailed(RestoreIAPBaseError restoreError)
        {
            IAPBaseLogger.Log("Restoring of item failed: " + restoreError);
            OnRestoreFailed?.Invoke();
        }

        private void OnRestoringSucceeded(List<IAPVendorData> boughtItems)
        {
            IAPBaseLogger.Log("Restoring of items succeeded");
            OnRestoreSucceeded?.Invoke(boughtItems);
        }

        /// <summary>
        /// Clears hidden IDs, persists the database, then quits the application; the save has to
        /// finish before Quit is called.
        /// </summary>
        private void OnReadyToResetPurchases()
        {
            SaveUpdatedHiddenItemIDs(new List<string>());
            _storageAction.StoreToDisk(_itemDatabase);
            Application.Quit();
        }

        /// <summary>
        /// Searches a copy of the items. An unknown ID is logged and returns false, the same result
        /// as an item that is not bought.
        /// </summary>
        public bool IsPurchased(string itemID)
        {
            var isBought = false;

            var item = GetMostUpdatedItemData().FirstOrDefault(x => x.ID == itemID);

            if (item != null)
            {
                isBought = item.IsBought;
            }
            else
            {
                IAPBaseLogger.Log("The item " + itemID + " does not seem to be an existing item.");
            }

            return isBought;
        }

        /// <summary>
        /// Keeps the caller's list by reference and writes nothing to disk. The change persists
        /// only at the next StoreToDisk call, which happens after a purchase succeeds, after setup,
        /// or during a reset.
        /// </summary>
        public void SaveUpdatedHiddenItemIDs(List<string> ids)
        {
            _itemDatabase.UpdateHiddenItemIDsList(ids);
        }
        #endregion
    }
}
