/*
 * Connects the shared store interface to a native Huawei payment plugin that is called through
 * AndroidJavaClass. Setup creates a GameObject whose HuaweiIAP component's events drive the rest,
 * then starts the plugin with a JSON config and the product IDs. On init success the cached
 * purchase flags are merged in first. Each local item that the SDK also lists is then rebuilt with
 * the SDK price and purchase state. Purchase remembers one pending item, which the payment
 * callbacks report and then clear, while restore and reset do nothing here.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DRATEREX.Base;
using DRATEREX.Base.Data;
using DRATEREX.IAP.Base.Huawei;
using UnityEngine;

namespace DRATEREX.IAP.Base
{
    public class IAPStoreHuawei : IStore
    {
        public event Action OnSetupSucceeded;
        public event Action<InitializeIAPBaseError> OnSetupFailed;
        
        /// <summary>
        /// The restore and reset events only log on add or remove. Their handlers are never stored,
        /// so they are never raised.
        /// </summary>
        public event Action<List<IAPVendorData>> OnRestoringSucceeded
        {
            add
            {
                ShowNotImplementedMessage(nameof(OnRestoringSucceeded));
            }
            
            remove
            {
                ShowNotImplementedMessage(nameof(OnRestoringSucceeded));
            }
        }
        
        public event Action<RestoreIAPBaseError> OnRestoringFailed
        {
            add
            {
                ShowNotImplementedMessage(nameof(OnRestoringFailed));
            }
            
            remove
            {
                ShowNotImplementedMessage(nameof(OnRestoringFailed));
            }
        }
        
        public event Action OnReadyToResetPurchases
        {
            add
            {
                ShowNotImplementedMessage(nameof(OnReadyToResetPurchases));
            }
            
            remove
            {
                ShowNotImplementedMessage(nameof(OnReadyToResetPurchases));
            }
        }
        
        public event Action<IAPVendorData> OnPurchasingSucceeded;
        public event Action<IAPVendorData, IAPBasePurchaseError> OnPurchasingFailed;

        private const string HuaweiUnityIAPJavaClassName = "com.zenletix.huawei.iap.HuaweiUnityIAP";
        private const string HuaweiUnityIAP_Initialize_MethodName = "Initialize";
        private const string HuaweiUnityIAP_Pay_MethodName = "Pay";

        /// <summary>
        /// Each ID is followed by this separator, so the joined list ends with a trailing
        /// separator.
        /// </summary>
        private const string ProductIDSeparator = "-";

        private AndroidJavaClass _huaweiUnityIAPJavaClass;
        private HuaweiIAPItemDatabase HuaweiIAPItemDatabase;
        
        /// <summary>
        /// Setup keeps the caller's list itself, and the init callback replaces entries in it by
        /// index.
        /// </summary>
        private List<IAPVendorData> _items;
        /// <summary>
        /// The item awaiting a payment result. Purchase sets it, and either payment callback clears
        /// it after reporting it.
        /// </summary>
        private IAPVendorData _currentIAPVendorData = null;

        private void CreateHuaweiIAPGameObject()
        {
            var gameObject = new GameObject(nameof(HuaweiIAP));
            var huaweiIAP = gameObject.AddComponent<HuaweiIAP>();
            huaweiIAP.Initialize();
            huaweiIAP.OnSDKInitializeSuccess += HuaweiIAP_OnSDKInitializeSuccess;
            huaweiIAP.OnSDKInitializeFailed += HuaweiIAP_OnSDKInitializeFailed;
            huaweiIAP.OnPaymentSuccess += HuaweiIAP_OnPaymentSuccess;
            huaweiIAP.OnPaymentFailed += HuaweiIAP_OnPaymentFailed;
        }

        private void InitializeJavaPlugin()
        {
            // For example, IDs "a" and "b" give "a-b-", and an empty list gives an empty string.
            string[] ids = _items.Select(x => x.ID).ToArray();
            string idsConcat = string.Empty;
            foreach (string id in ids)
                idsConcat += id + ProductIDSeparator;
            
            _huaweiUnityIAPJavaClass = new AndroidJavaClass(HuaweiUnityIAPJavaClassName);
            _huaweiUnityIAPJavaClass.CallStatic(HuaweiUnityIAP_Initialize_MethodName, GetHuaweiIAPConfigJSON(), idsConcat);
        }

        public void Setup(List<IAPVendorData> itemsSold)
        {
            _items = itemsSold;

            try
            {
                // The GameObject is created before the plugin starts, so the callback handlers are
                // attached before initialization begins.
                CreateHuaweiIAPGameObject();
                InitializeJavaPlugin();
            }
            catch (Exception e)
            {
                // An exception from either step is logged with its stack trace only and reported
                // as an Unknown setup failure.
                Log("Error setting up Huawei store:\n" + e.StackTrace);
                OnSetupFailed?.Invoke(InitializeIAPBaseError.Unknown);
            }
        }

        public bool CanPurchase(IAPVendorData itemData)
        {
            // Return true if the item has not yet been bought
            return !itemData.IsBought;
        }

        public List<IAPVendorData> GetBoughtProducts()
        {
            // Filters on the IsBought flag, which SynchronizeWithCache and the init callback set.
            List<IAPVendorData> output = _items.Where(x => x.IsBought).ToList();
            return output;
        }

        public List<IAPVendorData> GetProducts()
        {
            return _items;
        }

        public void Purchase(IAPVendorData itemData)
        {
            // We want to store the IAPVendorData item up here so we know where to return to when the purchase has been verified
            SetCurrentVendorData(itemData);

            // The outcome comes back later through HuaweiIAP_OnPaymentSuccess or
            // HuaweiIAP_OnPaymentFailed, which report the item stored above.
            _huaweiUnityIAPJavaClass.CallStatic(HuaweiUnityIAP_Pay_MethodName, itemData.ID);
        }

        private void HuaweiIAP_OnSDKInitializeSuccess(string huaweiIAPItemsDatabaseJSON)
        {
            // The cache merge must run first. The loop below copies only the bought flag from the
            // local item, so cached purchases that the SDK does not list as purchased would
            // otherwise be lost.
            SynchronizeWithCache();
            
            // We want to cross match the Huawei database with our own local item list.
            HuaweiIAPItemDatabase =
                JsonUtility.FromJson<HuaweiIAPItemDatabase>(huaweiIAPItemsDatabaseJSON);

            foreach (var item in HuaweiIAPItemDatabase.IAPItems)
            {
                Log("Got Huawei Item: " + item.PrintItemInfo());
                
                // SDK items with no local match are skipped, and local items that the SDK does not
                // list keep their current state.
                var foundItem = _items.FirstOrDefault(x => x.ID == item.ID);
                if (foundItem != null)
                {
                    int index = _items.IndexOf(foundItem);
                    // The new item takes the SDK price and the local name, type and ID. The
                    // receipt is copied only when the SDK reports the item as purchased.
                    var newItem = new IAPVendorData(foundItem.ItemName, item.Price, foundItem.GetProductType(), foundItem.ID);
                    if(item.IsPurchased)
                    {
                        newItem.SetItemBought(true);
                        newItem.SetReceipt(item.Receipt);
                    }
                    else if(foundItem.IsBought)
                    {
                        Log("Setting item: " + item.ID + " as bought because it was marked as bought in the cached data.");
                        newItem.SetItemBought(true);
                    }
                    
                    // Replacing by index keeps the item in its position in the list.
                    _items[index] = newItem;
                }
            }
            
            Log("Setup Success");
            
            OnSetupSucceeded?.Invoke();
        }

        private void HuaweiIAP_OnSDKInitializeFailed(string message)
        {
            Log("SetupFailed Message:\n" + message);
            
            OnSetupFailed?.Invoke(InitializeIAPBaseError.Unknown);
        }

        private void HuaweiIAP_OnPaymentSuccess(string message)
        {
            Log("Purchase Success:\n" + message);

            OnPurchasingSucceeded?.Invoke(_currentIAPVendorData);

            SetCurrentVendorData(null);
        }

        private void HuaweiIAP_OnPaymentFailed(string message)
        {
            Log("PurchaseFailed Message:\n" + message);
            OnPurchasingFailed?.Invoke(_currentIAPVendorData, IAPBasePurchaseError.Unknown);

            SetCurrentVendorData(null);
        }
        
        private string GetHuaweiIAPConfigJSON()
        {
            DPBaseData dpBaseData = new DPBaseData();
            // Only the four key fields come from runtime data, and the other config fields keep
            // their class defaults.
            IAPInformationData iapInformationData = dpBaseData.GetRuntimeCoreData().iapInformationData;
            
            HuaweiIAPConfig iapConfig = new HuaweiIAPConfig()
            {
                AppID = iapInformationData.huaweiAppID,
                CPID = iapInformationData.huaweiCPID,
                PrivatePaymentKey = iapInformationData.huaweiPrivatePaymentKey,
                PublicPaymentKey = iapInformationData.huaweiPublicPaymentKey
            };
            
            string output = JsonUtility.ToJson(iapConfig);
            
            // The logged copy carries only AppID and CPID, so the payment keys are left out of
            // this log line.
            Log("Using Huawei IAP Config:\n" + JsonUtility.ToJson(new HuaweiIAPConfig() { AppID = iapConfig.AppID, CPID = iapConfig.CPID }));

            return output;
        }

       /// <summary>
       /// Reads the saved item database and only ever sets bought flags to true. It never clears
       /// one.
       /// </summary>
       private void SynchronizeWithCache()
        {
            StorageAction storageAction = new StorageAction(new StorageIO());

            // If there is no cache, then leave.
            if (!storageAction.HasCache())
                return;

            IAPItemDatabase savedIapItemDatabase = storageAction.LoadFromDisk();

            var cachedVendorDatas = savedIapItemDatabase.GetItems();

            foreach(var cachedVendorData in cachedVendorDatas)
            {
                // Cached entries that are not bought, or whose ID is not in the local list, are
                // ignored.
                if(cachedVendorData.IsBought)
                {
                    var foundItem = _items.FirstOrDefault(item => item.ID == cachedVendorData.ID);
                    if(foundItem != null)
                    {
                        int indexOfProduct = _items.IndexOf(_items.FirstOrDefault(item => item.ID == cachedVendorData.ID));
                        if (indexOfProduct >= 0)
                        {
                            _items[indexOfProduct].SetItemBought(true);
                        }
                    }
                }
            }

            
        }

        private void Log(string message)
        {
            // Prefixes each message with the full type name of this store.
            IAPBaseLogger.Log(this.GetType() + ": " + message);
        }

        private void SetCurrentVendorData(IAPVendorData vendorData)
        {
            _currentIAPVendorData = vendorData;
        }

        private void ShowNotImplementedMessage(string funcName)
        {
            Log(funcName + " not implemented for Huawei.");
        }

        /// <summary>
        /// Left empty, so the Huawei store neither restores nor resets purchases.
        /// </summary>
        public void RestorePurchases()
        {
        }

        public void ResetPurchases()
        {
        }
    }
}
