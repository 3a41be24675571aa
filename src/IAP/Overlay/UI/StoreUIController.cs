/*
 * Drives the store screen. At construction it wires the UI buttons and the purchase lock. It
 * receives backend data from the cache, a download or IAP setup, and rebuilds the item list for
 * the current access point. Data goes through UIItemDataFetcher into pooled UI items. Images then
 * load in the foreground when the store is or will be on screen, and in the background otherwise.
 * SynchronizeUI then hides and greys out items. A buy click stores the item and opens the lock,
 * and the lock reports back through the Do...Unlocking methods. Flags limit the no-internet popup
 * to one per store opening.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATEREX.IAP.Analytics;
using DRATEREX.IAP.Base;
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay.UI
{
    public class StoreUIController : IIAPLockListener
    {
        #region Public Members

        public Action OnShopClosed;
        public Action OnRestoringItems;
        public Action OnResetPurchases;
        /// <summary>
        /// Receives the clicked item's ID only after the lock reports success.
        /// </summary>
        public Action<string> OnBuyingItem;

        #endregion
        
        // ------------------------------------------------------------
        #region Private Members
        
        private readonly IStoreUI _ui;
        private readonly IImageLoaderFlow _imageLoaderFlow;
        private readonly IAPLock _iapLock;
        /// <summary>
        /// IDs that SynchronizeUI hides; UpdateUI replaces the whole list.
        /// </summary>
        private List<string> _itemsToHide;
        /// <summary>
        /// Null until the first data arrives. Open rebuilds only when this is set, and both
        /// analytics methods dereference it.
        /// </summary>
        private IAPBackendData _iapBackendData;
        /// <summary>
        /// Once cached data exists, a failed connection shows only the indicator and no popup.
        /// </summary>
        private bool _alreadyGotDataFromCache;
        /// <summary>
        /// Cleared in Close, so each opening of the store can show at most one no-internet popup.
        /// </summary>
        private bool _didShowNoInternetPopup;
        /// <summary>
        /// Access point used when data arrives before any Open call.
        /// </summary>
        private string _accessPointID = "Start";
        /// <summary>
        /// Item waiting for the lock result; set by Purchase and cleared when unlocking fails.
        /// </summary>
        private IUIItem _itemClicked;
        /// <summary>
        /// The list SynchronizeUI walks; FetchDataAndUpdateUI assigns it.
        /// </summary>
        private List<BackendItemData> _sortedBackendDatas;

        public StoreUIController(IStoreUI ui, IImageLoaderFlow imageLoaderFlow, IAPLock iapLock)
        {
            _ui = ui;
            
            _ui.Initialize();
            _ui.CloseButton.Click = Close;
            _ui.RestoreButton.Click = Restore;
            _ui.ResetPurchasesButton.Click = ResetPurchases;

            _iapLock = iapLock;
            // Gives the lock the view and registers this controller to receive its success and
            // failure callbacks.
            _iapLock.UIView = _ui;
            _iapLock.IAPLockListener = this;

            _imageLoaderFlow = imageLoaderFlow;
            
            _itemsToHide = new List<string>();

            // Only DoBackendDataDownloaded hides this animation; cached data or setup data leaves
            // it running.
            _ui.ShowLoadingAnimation();
        }

        #endregion

        // <==============================================================>
        // <==============================================================>

        #region  Display Indicators

        public void HideRestoreButton()
        {
            _ui.HideRestoreButton();
        }

        public void ShowResetPurchasesButton()
        {
            _ui.ShowResetPurchasesButton();
        }
        
        #endregion

        // <==============================================================>
        // <==============================================================>
        /// <summary>
        /// Called when IAP data is taken from cache (Instant local retrieval)
        /// </summary>
        public void DoCachedBackendDataLoaded(IAPBackendData data)
        {
            _alreadyGotDataFromCache = true;
            TransferData(data);
        }

        #region Backend Data
        /// <summary>
        /// Upon failure to download, add failure indicator so users can attempt to refresh
        /// </summary>
        public void DoCannotConnectBackendServer()
        {
            ShowNoInternetIndicator();
            // For example, if cached data was loaded earlier, only the indicator appears.
            if (!_alreadyGotDataFromCache && !_didShowNoInternetPopup && _ui.OnScreen)
            {
                Logger.Log("Could not connect to backend. Display popup.");
                Popup.Display(ErrorMessages.InternetConnectionError);
                _didShowNoInternetPopup = true;
            }
        }

        /// <summary>
        /// Called when IAP data is downloaded
        /// </summary>
        public void DoBackendDataDownloaded(IAPBackendData data)
        {
            HideNoInternetIndicator();
            _ui.HideLoadingAnimation();
            TransferData(data);
        }

        public void TransferData(IAPBackendData data)
        {
            Logger.Log("Transfer Data to UI.");
            _iapBackendData = data;
            
            FetchDataAndUpdateUI(_accessPointID);
        }

        private void FetchDataAndUpdateUI(string accessPoint, bool willBeOnScreen = false)
        {
            // Refills the pool and returns the items for this access point, sorted by placement.
            _sortedBackendDatas = UIItemDataFetcher.FetchData(_iapBackendData, _ui, accessPoint, Purchase, PlayVideo);

            if(willBeOnScreen || _ui.OnScreen)
            {
                _imageLoaderFlow.LoadFromDiskAndWebImagesFor(GetPool_UIItemsInUse());
                // With no matching items, the full backend list is used. The pool then has no item
                // in use, so GetUIItem returns null and SynchronizeUI skips each entry.
                if(_sortedBackendDatas.Count == 0)
                    _sortedBackendDatas = _iapBackendData.BackendItemDatas.ToList();
                
                SynchronizeUI();
            }
            else
            {
                // While off screen, only web images are loaded, in the background.
                _imageLoaderFlow.LoadInBackgroundWebImagesFor(GetPool_UIItemsInUse());
            }
        }

        private IEnumerable<IUIItem> GetPool_UIItemsInUse()
        {
            return _ui.StoreItemsPool.InUse();
        }
        #endregion

        #region Indicators
        private void ShowNoInternetIndicator()
        {
            _ui.ShowNoInternetIndicator();
        }
        
        private void HideNoInternetIndicator()
        {
            _ui.HideNoInternetIndicator();
        }

        #endregion

        #region Button functions
        private void PlayVideo(IUIItem itemSize, string videoPath)
        {
            LogPlayVideoAnalyticEvent(itemSize);
            _ui.PlayVideo(videoPath);
        }
        

        #endregion

        #region Purchase

        public void Purchase(IUIItem item)
        {
            Logger.Log("Clicked on Buy Button for item : " + item.ID);
            // The tap is logged before the owned check, so taps on owned items are counted too.
            LogPurchaseAnalyticEvent(item);
            
            // Greyed-out items are already owned, so the lock is not opened for them.
            if(item.GreyedOut)
            {
                Logger.Log("Item " + item.ID + " already bought");
                return;
            }
            
            _itemClicked = item;
            // The result comes back through DoOnUnlockingSucceeded or DoOnUnlockingFailed.
            _iapLock.OpenLock();
        }

        public void DoOnUnlockingSucceeded()
        {
            OnBuyingItem?.Invoke(_itemClicked.ID);
        }

        public void DoSucceedPurchaseItem(List<IAPVendorData> updatedVendorData)
        {
            // Writes the updated vendor prices into the cached backend data.
            DataSynchronizer.SynchronizeDataWithCachedPrice(updatedVendorData, _iapBackendData);
        }
        #endregion

        #region DPIAP callback

        public void UpdateUI(List<string> itemIDsToHide)
        {
            _itemsToHide = itemIDsToHide;
            SynchronizeUI();
        }

        void SynchronizeUI()
        {
            foreach (var itemData in _sortedBackendDatas)
            {
                var itemUI = GetUIItem(itemData.ID);

                if(itemUI != null)
                {
                    // A hidden item is still greyed out if bought. It stays hidden until FetchData
                    // shows the pooled items again.
                    if(_itemsToHide.Contains(itemUI.ID))
                        itemUI.Hide();

                    var itemAlreadyBought = itemData.IsBought;
                    itemUI.GreyedOut = itemAlreadyBought;

                    if(itemAlreadyBought)
                        _ui.HandleBoughtItem(itemUI);
                }
            }
        }

        public static void DoPurchaseFailed(IAPBasePurchaseError error)
        {
            var popupMessage = ErrorMessages.GetEnglishMessage(error, out var errorCode);
            // For example, an error whose integer value is 3 becomes "Purch_3". A -1 passes null,
            // and the message is shown without substitution.
            Popup.Display(popupMessage, errorCode == -1 ? null : ErrorMessages.PurchaseErrorPrefix + errorCode);
        }

        public void DoOnUnlockingFailed()
        {
            _itemClicked = null;
        }
        #endregion

        #region Open / Close
        public void Open(string accessPoint)
        {
            Logger.Log("Store opened at access point " + accessPoint);
            
            _accessPointID = accessPoint;
            // Before the first data arrives this only shows the view. TransferData later rebuilds
            // using the access point saved here.
            if(_iapBackendData != null)
                FetchDataAndUpdateUI(accessPoint, true);

            _ui.Show();

            IAPAnalytics.Log_Enter(accessPoint);
        }
        
        public void Close()
        {
            // The lock is forced closed before the view hides, so no unlock is left pending.
            _iapLock.ForceClose();
            
            _ui.Hide();
            // Lets the no-internet popup appear again on the next opening.
            _didShowNoInternetPopup = false;
            // Images are released on close; Open loads them again through FetchDataAndUpdateUI.
            _imageLoaderFlow.UnloadImages();
            OnShopClosed?.Invoke();
        }
        
        private void Restore()
        {
            OnRestoringItems?.Invoke();
        }

        private void ResetPurchases()
        {
            var popupText = "The app will now close and purchases will reset in the next session.";
            // The reset event is raised only through the callback given to the popup, not at the
            // moment the button is clicked.
            Popup.DisplayUnlocalizedMessage(popupText, ()=>
            {
                OnResetPurchases?.Invoke();
            });
        }

        public static void DoRestoreFailed()
        {
            Popup.Display(ErrorMessages.GeneralErrorMessage);
        }
        #endregion

        #region Getter
        IUIItem GetUIItem(string itemID)
        {
            // Matches by ID among pulled items only, and returns null when none match.
            var uiItem = _ui.StoreItemsPool.InUse().FirstOrDefault(item => item.ID == itemID);
            return uiItem;
        }

        public void DoIAPBaseSetupSucceed(IAPBackendData data)
        {
            TransferData(data);
            HideNoInternetIndicator();
        }

        public void DoIAPBaseSetupFailed(InitializeIAPBaseError error)
        {
            // When off screen, or after a popup was already shown, this returns before the
            // indicator is shown, unlike DoCannotConnectBackendServer.
            if(!_ui.OnScreen || _didShowNoInternetPopup)
                return;
            
            var popupMessage = ErrorMessages.GetEnglishMessage(error, out var errorCode);
            Popup.Display(popupMessage, errorCode == -1 ? null : ErrorMessages.InitializationErrorPrefix + errorCode);
            _didShowNoInternetPopup = true;
            ShowNoInternetIndicator();
        }

        #endregion

        #region Analytic functions

        private void LogPlayVideoAnalyticEvent(IUIItem item)
        {
            // The item and its access point config are dereferenced without checks, so the item
            // must exist in the backend data with a config for the current access point.
            var iapDataItem = _iapBackendData.GetItem(item.ID);
            var accessPointConfig = iapDataItem.GetAccessPointConfig(_accessPointID);
            IAPAnalytics.Log_BigVideoTap(item.ID, accessPointConfig.Placement);
        }

        private void LogPurchaseAnalyticEvent(IUIItem item)
        {
            var iapDataItem = _iapBackendData.GetItem(item.ID);
            var accessPointConfig = iapDataItem.GetAccessPointConfig(_accessPointID);
            IAPAnalytics.Log_BigBuyTap(item.ID, accessPointConfig.Placement);
        }

        #endregion
    }
}
