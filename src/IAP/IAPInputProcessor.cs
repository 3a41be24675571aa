/*
 * Connects the in-app purchase store backend to the shop screens and to the host listener.
 * DoUILoaded builds the starter-button controller and the store controller. Show requests made
 * before then are stored in flags and replayed once the UI, cached backend data or store setup
 * arrives. A purchase from the store UI or from outside it goes through PurchaseItem; the
 * connector's success or failure events then update the store UI, the hidden-item list, analytics
 * and the listener. Restore and reset-purchase requests from the UI go the same way to the
 * connector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATEREX.Base.TestMode;
using DRATEREX.Deploy.Platforms;
using DRATEREX.IAP.Analytics;
using DRATEREX.IAP.Base;
using DRATEREX.IAP.Overlay;
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Overlay.UI;
using UnityEngine;
using Logger = DRATEREX.IAP.Logger;

namespace DRATEREX.IAP
{
    public class IAPInputProcessor : IFlowClient
    {
        private readonly IDPBaseProxy _moduleProxy;
        private readonly IIAPBaseConnector _iapBaseConnector;
        private readonly IPlatformProvider _platformProvider;
        private ShopEntranceUIController _shopEntranceUIController;
        private StoreUIController _storeUIController;
        /// <summary>
        /// Pending-display flags set when a show is requested before DoUILoaded has created the
        /// controllers; DisplayUI_If_WasRequested_BeforeLoaded reads them and the show methods
        /// clear them once the UI is actually shown.
        /// </summary>
        private bool _showStarterUiOnLoad;
        private bool _showStoreUiOnLoad;
        private string _accessPointOnLoad;
        /// <summary>
        /// Set by PurchaseItem and cleared on the next success or failure, so a success event that
        /// follows no request from this class (such as a store-initiated one) skips the success
        /// analytics.
        /// </summary>
        private bool _purchaseTriggeredByUser;
        private readonly IIAPListener _listener;
        /// <summary>
        /// Remembers whether the current store opening came from the starter button, so closing the
        /// store can bring the starter button back.
        /// </summary>
        private bool _fromStarterButton;

        public IAPInputProcessor(IPlatformProvider platformProvider, IIAPBaseConnector iapBaseConnector,
            IIAPListener listener, IDPBaseProxy moduleProxy)
        {
            _iapBaseConnector = iapBaseConnector;
            // Subscribes in the constructor so that restore and purchase results from the
            // connector reach this object for its whole lifetime, not only after the UI loads.
            ListenToBaseConnectorEvents();
            _platformProvider = platformProvider;
            _listener = listener;
            _moduleProxy = moduleProxy;
        }

        public IDPBaseProxy DPBaseProxy
        {
            get { return _moduleProxy; }
        }


        public bool HasPurchasedItem(string itemID)
        {
            return _iapBaseConnector.HasPurchasedItem(itemID);
        }

        private void ListenToBaseConnectorEvents()
        {
            _iapBaseConnector.OnRestoreSucceeded += IAPBaseConnector_OnRestoreSucceeded;
            _iapBaseConnector.OnRestoreFailed += IAPBaseConnector_OnRestoreFailed;
            _iapBaseConnector.OnPurchaseSucceed += IAPBaseConnector_OnPurchaseSucceed;
            _iapBaseConnector.OnPurchaseFailed += IAPBaseConnector_OnPurchaseFailed;
        }

        /// <summary>
        /// Creates both controllers. The backend and setup callbacks below use them without null
        /// checks, so they expect this method to have run first.
        /// </summary>
        public void DoUILoaded(IAPViews views)
        {
            _shopEntranceUIController = new ShopEntranceUIController(views.StarterUI, OpenShop,
                _platformProvider.ScreenInfo);
            var imageLoaderFlow = new ImageLoaderFlow(
                new ItemImageLoader(_platformProvider.SpriteLoader, _platformProvider.Scheduler),
                _platformProvider.Scheduler);
            var iapLock = new IAPLock(_platformProvider.ParentLocker);
            _storeUIController = new StoreUIController(views.StoreUI,
                imageLoaderFlow, iapLock)
            {
                OnBuyingItem = StoreUIController_OnBuyingItem,
                OnRestoringItems = StoreUIController_OnRestoringItems,
                OnResetPurchases = StoreUIController_OnResetPurchases
            };

            // The restore button is kept only for the iOS platform type; on every other platform
            // it is hidden.
            if (!SupportRestoreButton(_platformProvider.Platform))
                _storeUIController.HideRestoreButton();
            // The reset-purchases button appears only in play mode, on the Google platform, with
            // test mode enabled.
            if (SupportResetPurchasesButton(_platformProvider.Platform))
                _storeUIController.ShowResetPurchasesButton();

            // Replays any starter or store show that was requested before the controllers existed.
            DisplayUI_If_WasRequested_BeforeLoaded();
        }


        public void DoModuleInitialized(ABTesting currentABTesting)
        {
            try
            {
                _moduleProxy.SetABTesting(currentABTesting);
                _moduleProxy.SetBackendVersionRequested();
                _moduleProxy.DoModuleInitialized();
            }
            catch (System.Exception e)
            {
                Logger.Log("Exception occured when initializing the module " + e.Message + "\n" + e.StackTrace);
                // Rethrows with a bare throw after logging, so the caller still sees the original
                // exception and stack trace.
                throw;
            }
        }

        /// <summary>
        /// Called after UI load, cached data load and store setup, so a pending request is shown at
        /// the first of these points where the controllers exist.
        /// </summary>
        private void DisplayUI_If_WasRequested_BeforeLoaded()
        {
            if (_showStarterUiOnLoad)
                ShowStarterUI();
            if (_showStoreUiOnLoad)
                ShowStoreUI(_accessPointOnLoad);
        }

        private void OpenShop()
        {
            HideStarterUI();

            // Passes true so that closing the store shows the starter button again.
            ShowStoreUI("Start", true);
        }

        private void StoreUIController_OnShopClosed()
        {
            // Detaches itself before doing anything else, so a second close notification does not
            // repeat the work; ShowStoreUI attaches the handler again each time it opens the
            // store.
            _storeUIController.OnShopClosed = null;

            if (_fromStarterButton)
                ShowStarterUI();

            HideStoreUI();
        }

        public void ShowStarterUI()
        {
            if (_shopEntranceUIController != null)
            {
                _showStarterUiOnLoad = false;
                _shopEntranceUIController.ShowUI();
            }
            else
                _showStarterUiOnLoad = true;
        }

        public void HideStarterUI()
        {
            if (_shopEntranceUIController != null)
                _shopEntranceUIController.HideUI();
            _showStarterUiOnLoad = false;
        }

        public void ShowStoreUI(string accessPoint, bool fromStarterButton = false)
        {
            _fromStarterButton = fromStarterButton;

            if (_storeUIController != null)
            {
                // When the screen is busy, the request is dropped rather than stored, and a
                // pending store flag stays as it was.
                if (_moduleProxy.IsScreenBusy())
                    return;

                _moduleProxy.SetModuleOnScreen(true);

                _storeUIController.OnShopClosed = StoreUIController_OnShopClosed;
                _storeUIController.Open(accessPoint);
                _listener.DoToggleStoreUI(true);
                _showStoreUiOnLoad = false;
            }
            else
            {
                // Only the most recent access point is kept; a later request before load
                // overwrites an earlier one.
                _showStoreUiOnLoad = true;
                _accessPointOnLoad = accessPoint;
            }
        }

        public void HideStoreUI()
        {
            if (_storeUIController != null)
            {
                _moduleProxy.SetModuleOnScreen(false);
                _storeUIController.Close();
                _listener.DoToggleStoreUI(false);
            }
            else
                _showStoreUiOnLoad = false;
        }


        public void DoCachedBackendDataLoaded(IAPBackendData data)
        {
            // Records the A/B testing type for analytics before the controllers receive the data.
            IAPAnalytics.ABTestingID = data.GetABTestingType();
            _shopEntranceUIController.DoBackendDataLoaded(data);
            _storeUIController.DoCachedBackendDataLoaded(data);
            // Gives the store the merged hidden-item list, so items that are purchased or listed
            // as unavailable are hidden on the first display.
            _storeUIController.UpdateUI(UpdateHiddenItemsList());
            DisplayUI_If_WasRequested_BeforeLoaded();
        }

        public void DoCannotConnectBackendServer()
        {
            _storeUIController.DoCannotConnectBackendServer();
        }

        public void DoBackendDataDownloaded(IAPBackendData data)
        {
            IAPAnalytics.ABTestingID = data.GetABTestingType();
            _shopEntranceUIController.DoBackendDataLoaded(data);
            _storeUIController.DoBackendDataDownloaded(data);
        }

        public void DoIAPBaseSetupSucceeded(IAPBackendData data)
        {
            Logger.Log(GetType().Name + " IAPBaseSetupSucceeded");
            _storeUIController.DoIAPBaseSetupSucceed(data);

            _listener.DoSetupCompleted();

            DisplayUI_If_WasRequested_BeforeLoaded();
        }

        public void DoIAPBaseSetupFailed(InitializeIAPBaseError error)
        {
            Logger.Log(GetType().Name + " DoIAPBaseSetupFailed");
            _storeUIController.DoIAPBaseSetupFailed(error);
        }


        /// <summary>
        /// UI purchases and external purchases both go through PurchaseItem, so they share the same
        /// analytics and failure handling.
        /// </summary>
        private void StoreUIController_OnBuyingItem(string id)
        {
            PurchaseItem(id);
        }

        public void PurchaseItemOutsideOfUI(string id)
        {
            PurchaseItem(id);
        }

        private void PurchaseItem(string id)
        {
            Logger.Log("Requested purchase of : " + id);

            // Set before the request, so a success event arriving during the request is counted as
            // user-triggered.
            _purchaseTriggeredByUser = true;

            IAPBasePurchaseError result = RequestPurchase(id);

            // An immediate error is handled here as a failure. Otherwise the final result comes
            // later through the connector events, and only the purchase-screen analytics event is
            // logged now.
            if (result != IAPBasePurchaseError.None)
                PurchaseFailed(id, result);
            else
                IAPAnalytics.Log_PurchaseScreenShown();
        }

        private IAPBasePurchaseError RequestPurchase(string id)
        {
            // When the store is not set up, the connector is never called and StoreNotSetup is
            // returned, which PurchaseItem then reports as a failure.
            var result = !_iapBaseConnector.IsSetup
                ? IAPBasePurchaseError.StoreNotSetup
                : _iapBaseConnector.PurchaseItem(id);
            return result;
        }

        private void IAPBaseConnector_OnPurchaseSucceed(string itemPurchasedID)
        {
            Logger.Log("Purchase of " + itemPurchasedID + " succeed");

            if (_purchaseTriggeredByUser)
            {
                IAPAnalytics.Log_PurchaseResult(true, IAPBasePurchaseError.None);
                IAPAnalytics.Log_LocalyticsPurchaseStatus(itemPurchasedID, true);
                _purchaseTriggeredByUser = false;
            }

            // Refreshes the store with the connector's latest item data first, then recomputes the
            // hidden list. That list updates the UI and is saved back to the connector after the
            // listener learns of the purchase.
            _storeUIController.DoSucceedPurchaseItem(_iapBaseConnector.GetMostUpdatedItemData());
            List<string> hiddenItemIDs = UpdateHiddenItemsList();
            _storeUIController.UpdateUI(hiddenItemIDs);

            _listener.DoItemBought(itemPurchasedID);
            _iapBaseConnector.SaveUpdatedHiddenItems(hiddenItemIDs);
        }

        private void IAPBaseConnector_OnPurchaseFailed(string itemPurchasedID, IAPBasePurchaseError purchaseError)
        {
            PurchaseFailed(itemPurchasedID, purchaseError);
        }

        private void PurchaseFailed(string itemPurchasedID, IAPBasePurchaseError purchaseError)
        {
            Logger.Log("Purchase failed with error : " + purchaseError);

            // Failures are logged to analytics whether or not the user triggered the purchase.
            IAPAnalytics.Log_PurchaseResult(false, purchaseError);
            IAPAnalytics.Log_LocalyticsPurchaseStatus(itemPurchasedID, false);
            StoreUIController.DoPurchaseFailed(purchaseError);
            _purchaseTriggeredByUser = false;
        }

        /// <summary>
        /// Starts from the connector's hidden IDs, or an empty list when it returns null, and
        /// appends each ID from DataSynchronizer's unavailable list that the list does not already
        /// contain. For example, hidden {a} and unavailable {a, b} give {a, b}.
        /// </summary>
        private List<string> UpdateHiddenItemsList()
        {
            var unavailableItems = DataSynchronizer.UnavailableItemsList;
            var currentUnavailableItemsList = _iapBaseConnector.GetHiddenItemIDs() ?? new List<string>();
            currentUnavailableItemsList.AddRange(
                unavailableItems.Where(x => !currentUnavailableItemsList.Contains(x)));
            return currentUnavailableItemsList;
        }

        private void StoreUIController_OnRestoringItems()
        {
            Logger.Log("Requested Restore items");

            // When the store is not set up, the restore request fails at once in the UI instead of
            // going to the connector.
            if (_iapBaseConnector.IsSetup)
                _iapBaseConnector.Restore();
            else
                StoreUIController.DoRestoreFailed();
        }

        private void StoreUIController_OnResetPurchases()
        {
            Logger.Log("Requested to reset purchases");

            _iapBaseConnector.ResetPurchases();
        }

        private void IAPBaseConnector_OnRestoreSucceeded(List<string> items)
        {
            _listener.DoItemsRestored(items);
        }

        private void IAPBaseConnector_OnRestoreFailed()
        {
            StoreUIController.DoRestoreFailed();
        }

        private static bool SupportRestoreButton(IPlatform platform)
        {
            // Compares exact runtime types, so a subclass of IOS would not count.
            return platform.GetType() == typeof (IOS);
        }


        private static bool SupportResetPurchasesButton(IPlatform platform)
        {
            return Application.isPlaying && platform.GetType() == typeof (Google) &&
                   DPBaseTestMode.Instance.IsEnabled;
        }
    }
}
