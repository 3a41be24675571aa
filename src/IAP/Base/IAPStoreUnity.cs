/*
 * Runs the shared store interface on the Unity IAP library. Setup registers each product ID and
 * type with a ConfigurationBuilder and starts UnityPurchasing, which later calls back
 * OnInitialized or OnInitializeFailed; these become OnSetupSucceeded or OnSetupFailed. Product
 * queries, CanPurchase and Purchase all use the controller set in OnInitialized, so they must not
 * run before it. Purchase results come back through ProcessPurchase and OnPurchaseFailed, which
 * build new IAPVendorData from the store's product data and raise the purchasing events. In the
 * editor, configured prices and a local cache of bought items stand in for store data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing.Security;
using Object = System.Object;

namespace DRATEREX.IAP.Base
{
    public class IAPStoreUnity : IStore, IStoreListener
    {
        #region Variables

        /// <summary>
        /// Null until OnInitialized runs; every method that reads products dereferences it.
        /// </summary>
        private IStoreController   _controller;
        protected IExtensionProvider   _extensions;

        /// <summary>
        /// The list passed to Setup, kept for building the config and for editor price lookups.
        /// </summary>
        protected List<IAPVendorData>  _initialVendorDatas;

        protected StandardPurchasingModule _purchasingModule;
        protected ConfigurationBuilder _builder;
        protected CrossPlatformValidator   _validator;

        #endregion

        #region Events

        public event Action   OnSetupSucceeded;
        public event Action<List<IAPVendorData>>   OnRestoringSucceeded;
        public event Action   OnReadyToResetPurchases;

        public event Action<RestoreIAPBaseError>   OnRestoringFailed;
        public event Action<InitializeIAPBaseError>    OnSetupFailed;

        public event Action<IAPVendorData> OnPurchasingSucceeded;
        public event Action<IAPVendorData, IAPBasePurchaseError>   OnPurchasingFailed;

        #endregion

        #region Public

        /// <summary>
        /// Setup the store, should send an OnSetupSucceeded event or an OnSetupFailed event depending on the result.
        /// </summary>
        /// <param name="itemsSold">List of items sold.</param>
        public virtual void Setup(List<IAPVendorData> itemsSold)
        {
            // Steps run in order: keep the items, pick the module, build the config from that
            // module, let derived classes add products, then start initialization with this object
            // as listener.
            _initialVendorDatas = itemsSold;

            SetPurchasingModule ();

            _builder = ConfigurationBuilder.Instance(_purchasingModule);

            ConfigureBuilder();

            UnityPurchasing.Initialize(this, _builder);
        }

        /// <summary>
        /// Derived classes can opt to call one of the StandardPurchase modules, We'll call this by default.
        /// </summary>
        protected virtual void SetPurchasingModule ()
        {
            _purchasingModule = StandardPurchasingModule.Instance();
        }

        /// <summary>
        /// For derived classes if they would like to implement their own setup
        /// </summary>
        protected virtual void ConfigureBuilder ()
        {
            AddItemsToBuilder();
        }

        protected void AddItemsToBuilder ()
        {
            // Registers each item's ID with its product type; the store only knows about products
            // added here.
            for (int i = 0; i < _initialVendorDatas.Count; i++) {
                IAPVendorData iapVendorData = _initialVendorDatas [i];
                _builder.AddProduct(iapVendorData.ID,   iapVendorData.GetProductType());
            }
        }

        /// <summary>
        /// Fetch the items from the store as a list of IAPVendorData, this could be called at any time.
        /// </summary>
        public List<IAPVendorData> GetProducts ()
        {
            List<IAPVendorData> products = new List<IAPVendorData>();
            // Builds fresh IAPVendorData from the controller's products rather than returning the
            // Setup list, so localized titles and prices come from the store.
            foreach (Product p in _controller.products.all) {
                ProductMetadata metadata = p.metadata;
                ProductDefinition definition = p.definition;

                IAPVendorData data = new IAPVendorData(metadata.localizedTitle,
                    GetProductPriceString(p),
                    definition.type,
                    definition.storeSpecificId);

                // A product counts as bought only if it has a receipt (or a cached purchase in the
                // editor) and ValidateReceipt accepts it; the && skips validation when there is no
                // receipt.
                bool p_hasPassedValidation = CheckForReceipt(p) && ValidateReceipt(definition.storeSpecificId, p.receipt);
                data.SetItemBought(p_hasPassedValidation);
                
                // Products that are not bought get an empty receipt, even if the store holds one
                // that failed validation.
                data.SetReceipt(!p_hasPassedValidation ? String.Empty : p.receipt);

                IAPBaseLogger.Log(data.ItemName + " with ID " + data.ID 
                    + " has receipt = " + p.hasReceipt 
                    + " passed validation = " + p_hasPassedValidation
                    + " purchased status = "+ data.IsBought
                    + " Price " + data.ItemPrice);

                products.Add(data);
            }
            
            return products;
        }

        /// <summary>
        /// In the editor, a non-empty configured ItemPrice with the same store-specific ID replaces
        /// the store's string; for example, a configured "0.99" is shown instead of the editor's
        /// price text.
        /// </summary>
        private string GetProductPriceString (Product product)
        {
            string result = product.metadata.localizedPriceString;
            if (Application.isEditor) {
                var matchingIAPVendorDataOrNULL = _initialVendorDatas.FirstOrDefault(x => x.ID == product.definition.storeSpecificId);
                if (matchingIAPVendorDataOrNULL != null) {
                    if (matchingIAPVendorDataOrNULL.ItemPrice != String.Empty) {
                        result = matchingIAPVendorDataOrNULL.ItemPrice;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The base version accepts every receipt; derived stores override it to check receipts,
        /// for example with _validator.
        /// </summary>
        protected virtual bool ValidateReceipt (string productID, string receipt)
        {
            return true;
        }

        /// <summary>
        /// Fetch the bought items from the store as a list of IAPVendorData, this could be called at any time.
        /// </summary>
        public List<IAPVendorData> GetBoughtProducts ()
        {
            List<IAPVendorData> products = new List<IAPVendorData>();
            // Unlike GetProducts, this uses only hasReceipt, with no validation or editor cache
            // check, and leaves the new items' bought flag unset.
            foreach (Product p in _controller.products.all) {
                if (p.hasReceipt) {
                    ProductMetadata metadata = p.metadata;
                    ProductDefinition definition = p.definition;

                    IAPVendorData data = new IAPVendorData(metadata.localizedTitle,
                        metadata.localizedPriceString,
                        definition.type,
                        definition.storeSpecificId);
                    products.Add(data);
                }
            }
            
            return products;
        }

        /// <summary>
        /// Check whether an item can be purchased.
        /// </summary>
        public bool CanPurchase (IAPVendorData itemData)
        {
            // Only products registered in AddItemsToBuilder can be found here.
            Product product = _controller.products.WithID(itemData.ID);

            return product.availableToPurchase;
        }

        /// <summary>
        /// Attempt to purchase an item, should send callbacks to IAPManager notifiying of OnPurchaseSucceeded or OnPurchaseFailed
        /// </summary>
        public void Purchase (IAPVendorData itemData)
        {
            // The result comes back later through ProcessPurchase or OnPurchaseFailed, not from
            // this call.
            _controller.InitiatePurchase(itemData.ID);
        }

        /// <summary>
        /// Reset the purchases on the device, with a fresh state.
        /// </summary>
        public virtual void ResetPurchases ()
        {
            // The base version only tells listeners they may reset.
            OnReadyToResetPurchases?.Invoke();
        }

        /// <summary>
        /// Notify the system when we want to restore purchases.
        /// </summary>
        public virtual void RestorePurchases ()
        {
            // Derived stores that support restore override this and report through
            // SendOnRestoringSucceeded or SendOnRestoringFailed.
            SendOnRestoringFailed(RestoreIAPBaseError.NotImplemented);
        }

        protected void SendOnRestoringFailed (RestoreIAPBaseError error)
        {
            OnRestoringFailed?.Invoke(error);
        }

        protected void SendOnRestoringSucceeded (List<IAPVendorData> boughtProducts)
        {
            OnRestoringSucceeded?.Invoke(boughtProducts);
        }

        #endregion

        #region Events

        public virtual void OnInitialized (IStoreController controller,IExtensionProvider extensions)
        {
            IAPBaseLogger.Log (this.GetType().Name + " Initialize complete.");
            // Both references must be stored before OnSetupSucceeded, since listeners may query
            // products at once.
            _controller = controller;
            _extensions = extensions;

            OnSetupSucceeded?.Invoke();
        }

        private bool CheckForReceipt (Product product)
        {
            var productHasReceipt = product.hasReceipt;
            // In the editor, a bought entry in the local cache counts as a receipt; the match uses
            // definition.id, not storeSpecificId.
            if (Application.isEditor) {
                StorageAction storage = new StorageAction(new StorageIO ());
                if (storage.HasCache()) {
                    // check if matching cachedItem is bought
                    IAPItemDatabase itemDB = storage.LoadFromDisk ();
                    var cachedItems = itemDB.GetItems ();
                    foreach (var cachedItem in cachedItems) {
                        if (cachedItem.ID == product.definition.id && cachedItem.IsBought) {
                            productHasReceipt = true;
                            break;
                        }
                    }
                }
            }
            return productHasReceipt;
        }

        public void OnInitializeFailed (InitializationFailureReason error)
        {
            InitializeIAPBaseError dp_initError = ConvertUnityInitErrorToDPIAPError(error);
            OnSetupFailed?.Invoke(dp_initError);
        }

        /// <summary>
        /// Any reason not listed maps to Unknown instead of throwing.
        /// </summary>
        private InitializeIAPBaseError ConvertUnityInitErrorToDPIAPError (InitializationFailureReason error)
        {
            switch (error) {
                case InitializationFailureReason.AppNotKnown:
                    return InitializeIAPBaseError.AppUnknown;
                case InitializationFailureReason.NoProductsAvailable:
                    return InitializeIAPBaseError.NoIAPItems;
                case InitializationFailureReason.PurchasingUnavailable:
                    return InitializeIAPBaseError.IAPDisabledOnDevice;
                default:
                    return InitializeIAPBaseError.Unknown;
            }            
        }


        public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs purchaseInfo)
        {
            IAPBaseLogger.Log("Processing Purchase for " + purchaseInfo.purchasedProduct.definition.id);
            Product product = purchaseInfo.purchasedProduct;
            ProductMetadata metadata = product.metadata;
            ProductDefinition definition  = product.definition;

            IAPVendorData item = new IAPVendorData(metadata.localizedTitle,
                metadata.localizedPriceString,
                definition.type,
                definition.storeSpecificId);

            // Copies the receipt so listeners can store or check it.
            item.SetReceipt(product.receipt);

            OnPurchasingSucceeded?.Invoke(item);

            // Complete tells Unity IAP the purchase is finished, so it is not delivered again.
            return PurchaseProcessingResult.Complete;
        }


        public void OnPurchaseFailed (Product product, PurchaseFailureReason error)
        {
            ProductMetadata metadata = product.metadata;
            ProductDefinition definition  = product.definition;

            // The failed item is built from store data, not taken from the caller's IAPVendorData.
            IAPVendorData item = new IAPVendorData(metadata.localizedTitle,
                metadata.localizedPriceString,
                definition.type,
                definition.storeSpecificId);
            IAPBasePurchaseError dp_purchaseError = ConvertUnityPurchaseErrorToDPIAPError(error);
            OnPurchasingFailed?.Invoke(item, dp_purchaseError);
        }

        private IAPBasePurchaseError ConvertUnityPurchaseErrorToDPIAPError (PurchaseFailureReason error)
        {
            switch (error) {
                case PurchaseFailureReason.ExistingPurchasePending:
                    return IAPBasePurchaseError.ExistingPurchasePending;
                case PurchaseFailureReason.PaymentDeclined:
                    return IAPBasePurchaseError.PaymentDeclined;
                case PurchaseFailureReason.ProductUnavailable:
                    return IAPBasePurchaseError.ItemUnavailable;
                case PurchaseFailureReason.PurchasingUnavailable:
                    return IAPBasePurchaseError.IAPUnavailable;
                case PurchaseFailureReason.SignatureInvalid:
                    return IAPBasePurchaseError.SignatureInvalid;
                case PurchaseFailureReason.UserCancelled:
                    return IAPBasePurchaseError.UserCancelled;
                case PurchaseFailureReason.DuplicateTransaction:
                    return IAPBasePurchaseError.DuplicateTransaction;
                case PurchaseFailureReason.Unknown:
                    return IAPBasePurchaseError.Unknown;
                // Unlike the init mapping, an unlisted failure reason throws here.
                default:
                    throw new ArgumentOutOfRangeException("error", error, null);
            }            
        }

        #endregion
    }
}
