// Stand-in for Unity IAP (UnityEngine.Purchasing): products, their definitions, metadata and the reasons and results
// a store reports.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable = 0,
        NonConsumable = 1,
        Subscription = 2
    }

    public enum AppStore
    {
        NotSpecified = 0,
        GooglePlay = 1,
        AmazonAppStore = 2,
        UDP = 3,
        MacAppStore = 4,
        AppleAppStore = 5,
        WinRT = 6,
        fake = 7
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable = 0,
        ExistingPurchasePending = 1,
        ProductUnavailable = 2,
        SignatureInvalid = 3,
        UserCancelled = 4,
        PaymentDeclined = 5,
        DuplicateTransaction = 6,
        Unknown = 7
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable = 0,
        NoProductsAvailable = 1,
        AppNotKnown = 2
    }

    public enum PurchaseProcessingResult
    {
        Complete = 0,
        Pending = 1
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type) : this(id, storeSpecificId, type, true)
        {
        }

        public ProductDefinition(string id, string storeSpecificId, ProductType type, bool enabled)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId ?? id;
            this.type = type;
            this.enabled = enabled;
        }

        public ProductDefinition(string id, ProductType type) : this(id, null, type)
        {
        }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
        public bool enabled { get; private set; }

        public override bool Equals(object obj)
        {
            ProductDefinition other = obj as ProductDefinition;
            return other != null && other.id == id;
        }

        public override int GetHashCode()
        {
            return id == null ? 0 : id.GetHashCode();
        }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
            localizedDescription = description;
            isoCurrencyCode = currencyCode;
            this.localizedPrice = localizedPrice;
        }

        public ProductMetadata()
        {
        }

        public string localizedPriceString { get; internal set; }
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }

        public bool hasReceipt
        {
            get { return !string.IsNullOrEmpty(receipt); }
        }
    }

    public class ProductCollection
    {
        private readonly Product[] products;

        internal ProductCollection(IEnumerable<Product> products)
        {
            this.products = products.ToArray();
        }

        public Product[] all
        {
            get { return (Product[])products.Clone(); }
        }

        public Product WithID(string id)
        {
            return products.FirstOrDefault(p => p.definition.id == id);
        }

        public Product WithStoreSpecificID(string id)
        {
            return products.FirstOrDefault(p => p.definition.storeSpecificId == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
        /// <summary>
        /// Only the purchase by id is declared here. Unity IAP's controller also declares
        /// ConfirmPendingPurchase, which finishes purchases answered with Pending.
        /// </summary>
        T GetExtension<T>() where T : Extension.IStoreExtension;
    }

    public interface IAppleExtensions : Extension.IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
        void ContinuePromotionalPurchases();
    }

    /// <summary>
    /// Declares no members here, unlike Unity IAP's Google Play extensions.
    /// </summary>
    public interface IGooglePlayStoreExtensions : Extension.IStoreExtension
    {
    }

    public interface IAppleConfiguration : Extension.IStoreConfiguration
    {
        void SetApplePromotionalPurchaseInterceptorCallback(Action<Product> callback);
    }

    public interface IGooglePlayConfiguration : Extension.IStoreConfiguration
    {
        void SetPublicKey(string key);
    }
}

namespace UnityEngine.Purchasing.Extension
{
    public interface IStoreExtension
    {
    }

    public interface IStoreConfiguration
    {
    }

    public interface IPurchasingModule
    {
    }

    /// <summary>
    /// Empty here. Unity IAP's module is abstract with a Configure method that registers stores.
    /// </summary>
    public abstract class AbstractPurchasingModule : IPurchasingModule
    {
    }
}
