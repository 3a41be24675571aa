// Stand-in for Unity IAP (UnityEngine.Purchasing): the billing store answers as a device where nobody pays.
// Initialization succeeds a frame later with the configured products, none owned; every purchase fails a frame
// later (PaymentDeclined), restore restores nothing. Only a test's own call to
// StandardPurchasingModule.TestMarkPaid(productId) makes the next purchase of that product go through.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule : AbstractPurchasingModule
    {
        private static readonly object gate = new object();
        private static readonly HashSet<string> paidOnce = new HashSet<string>();
        private static readonly HashSet<string> owned = new HashSet<string>();
        private static StandardPurchasingModule instance;

        private StandardPurchasingModule(AppStore store)
        {
            appStore = store;
        }

        public AppStore appStore { get; private set; }

        public static StandardPurchasingModule Instance()
        {
            return Instance(AppStore.NotSpecified);
        }

        public static StandardPurchasingModule Instance(AppStore androidStore)
        {
            if (instance == null || instance.appStore != androidStore) instance = new StandardPurchasingModule(androidStore);
            return instance;
        }

        /// <summary>
        /// Test hook, the only way a purchase goes through: the next purchase of this product succeeds (the listener's
        /// ProcessPurchase gets the product with a receipt). Nothing else marks a product paid.
        /// </summary>
        public static void TestMarkPaid(string productId)
        {
            lock (gate)
            {
                paidOnce.Add(productId);
            }
        }

        /// <summary>Test hook: forgets the marks of TestMarkPaid and every purchase made so far.</summary>
        public static void TestReset()
        {
            lock (gate)
            {
                paidOnce.Clear();
                owned.Clear();
            }
            UnityPurchasing.Forget();
        }

        /// <summary>The reason an unpaid purchase fails with (PaymentDeclined unless a test picks another failure).</summary>
        public static PurchaseFailureReason UnpaidFailureReason { get; set; } = PurchaseFailureReason.PaymentDeclined;

        internal static bool TakePaidMark(string productId)
        {
            lock (gate)
            {
                return paidOnce.Remove(productId);
            }
        }

        internal static void RecordOwned(string productId)
        {
            lock (gate)
            {
                owned.Add(productId);
            }
        }

        internal static bool IsOwned(string productId)
        {
            lock (gate)
            {
                return owned.Contains(productId);
            }
        }

        internal static void ClearOwned()
        {
            lock (gate)
            {
                owned.Clear();
            }
        }
    }

    public class ConfigurationBuilder
    {
        private readonly HashSet<ProductDefinition> m_Products = new HashSet<ProductDefinition>();
        private readonly StoreConfiguration configuration = new StoreConfiguration();

        private ConfigurationBuilder(IPurchasingModule module)
        {
            this.module = module;
        }

        internal IPurchasingModule module { get; private set; }

        public HashSet<ProductDefinition> products
        {
            get { return m_Products; }
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            // Only the first module is kept and the rest are ignored here, unlike Unity IAP, which
            // uses every module passed; Initialize reads the store from that first module only
            // when it is a StandardPurchasingModule.
            return new ConfigurationBuilder(first);
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            ProductDefinition d = new ProductDefinition(id, id, type);
            m_Products.Remove(d);
            m_Products.Add(d);
            return this;
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            if (configuration is T t) return t;
            throw new ArgumentException("No binding for configuration type " + typeof(T));
        }
    }

    /// <summary>The configurations src asks the builder for (Google public key, Apple promotional purchases).</summary>
    internal sealed class StoreConfiguration : IGooglePlayConfiguration, IAppleConfiguration
    {
        public string publicKey;
        public Action<Product> promotionalPurchaseCallback;

        public void SetPublicKey(string key)
        {
            publicKey = key;
        }

        public void SetApplePromotionalPurchaseInterceptorCallback(Action<Product> callback)
        {
            promotionalPurchaseCallback = callback;
        }
    }

    public static class UnityPurchasing
    {
        private static readonly List<Action> queued = new List<Action>();

        /// <summary>Initializes the store a frame later: OnInitialized with the configured products (none owned but the ones a test paid for), or OnInitializeFailed when there are none.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (listener == null) throw new ArgumentNullException("listener");
            if (builder == null) throw new ArgumentNullException("builder");
            ProductDefinition[] definitions = builder.products.Where(d => d.enabled).ToArray();
            AppStore store = builder.module is StandardPurchasingModule spm ? spm.appStore : AppStore.NotSpecified;
            NextFrame(() =>
            {
                if (definitions.Length == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                StoreController controller = new StoreController(listener, store, definitions);
                listener.OnInitialized(controller, controller);
            });
        }

        /// <summary>Forgets the purchases the store remembers.</summary>
        public static void ClearTransactionLog()
        {
            StandardPurchasingModule.ClearOwned();
        }

        internal static void Forget()
        {
            lock (queued)
            {
                queued.Clear();
            }
        }

        /// <summary>Runs an answer of the store at the start of the next frame, on the main thread.</summary>
        internal static void NextFrame(Action action)
        {
            lock (queued)
            {
                queued.Add(action);
            }
            Engine.OnFrameStart -= RunQueued;
            Engine.OnFrameStart += RunQueued;
        }

        private static void RunQueued()
        {
            Action[] list;
            lock (queued)
            {
                list = queued.ToArray();
                queued.Clear();
            }
            foreach (Action a in list)
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    /// <summary>The store as the listener sees it after initialization.</summary>
    internal sealed class StoreController : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayStoreExtensions
    {
        private readonly IStoreListener listener;
        private readonly AppStore store;
        private readonly ProductCollection collection;
        private Product inFlight;

        internal StoreController(IStoreListener listener, AppStore store, IEnumerable<ProductDefinition> definitions)
        {
            this.listener = listener;
            this.store = store;
            collection = new ProductCollection(definitions.Select(d =>
            {
                // Each product gets fixed metadata here (empty title and description, price 0 in
                // USD), where Unity IAP fills it from what the store reports.
                Product p = new Product(d, new ProductMetadata("", d.id, "", "USD", 0m));
                if (d.type != ProductType.Consumable && StandardPurchasingModule.IsOwned(d.id)) p.receipt = Receipt(p, Guid.NewGuid().ToString("N"));
                return p;
            }));
        }

        public ProductCollection products
        {
            get { return collection; }
        }

        public void InitiatePurchase(string productId, string payload)
        {
            Purchase(collection.WithID(productId) ?? collection.WithStoreSpecificID(productId));
        }

        public void InitiatePurchase(string productId)
        {
            InitiatePurchase(productId, string.Empty);
        }

        private void Purchase(Product product)
        {
            if (product == null)
            {
                UnityPurchasing.NextFrame(() => listener.OnPurchaseFailed(new Product(new ProductDefinition("", ProductType.Consumable), new ProductMetadata()), PurchaseFailureReason.ProductUnavailable));
                return;
            }
            if (inFlight != null)
            {
                UnityPurchasing.NextFrame(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending));
                return;
            }
            inFlight = product;
            UnityPurchasing.NextFrame(() =>
            {
                if (!StandardPurchasingModule.TakePaidMark(product.definition.id) && !StandardPurchasingModule.TakePaidMark(product.definition.storeSpecificId))
                {
                    inFlight = null;
                    listener.OnPurchaseFailed(product, StandardPurchasingModule.UnpaidFailureReason);
                    return;
                }
                string transaction = Guid.NewGuid().ToString("N");
                product.transactionID = transaction;
                product.receipt = Receipt(product, transaction);
                StandardPurchasingModule.RecordOwned(product.definition.id);
                PurchaseProcessingResult result = listener.ProcessPurchase(new PurchaseEventArgs(product));
                if (result == PurchaseProcessingResult.Complete) inFlight = null;
            });
        }

        private string Receipt(Product product, string transaction)
        {
            return "{\"Store\":\"" + store + "\",\"TransactionID\":\"" + transaction + "\",\"Payload\":\"" + product.definition.storeSpecificId + "\"}";
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            if (this is T t) return t;
            throw new ArgumentException("No binding for type " + typeof(T));
        }

        /// <summary>Restores nothing: the store knows of no earlier purchase; reports completion a frame later.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            UnityPurchasing.NextFrame(() =>
            {
                if (callback != null) callback(true);
            });
        }

        /// <summary>
        /// Does nothing here, where Unity IAP goes on with the promotional purchases it held back.
        /// </summary>
        public void ContinuePromotionalPurchases()
        {
        }
    }
}
