// Stand-in for Unity IAP (UnityEngine.Purchasing) as PurchaseHandler calls it, written for this
// build. No store is rebuilt: initialising always succeeds with a controller holding the products
// given, and every purchase the game starts fails as unpaid (PaymentDeclined).
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        Unknown
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    /// <summary>A product's store-specific ids; with no real store behind it, the stand-in needs none of them.</summary>
    public class IDs
    {
        public void Add(string id, params string[] stores)
        {
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; private set; }

        public bool hasReceipt
        {
            get { return !string.IsNullOrEmpty(receipt); }
        }

        public string receipt { get; internal set; }

        public string transactionID { get; internal set; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule s_instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return s_instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        /// <summary>
        /// Both modules are ignored here, while Unity IAP uses them to choose the store the
        /// products are set up for.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // The type and the store ids are dropped, unlike Unity IAP, whose product definitions
            // keep them.
            m_products.RemoveAll(p => p.id == id);
            m_products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);

        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    internal sealed class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal readonly IStoreListener m_listener;
        private readonly Dictionary<string, Product> m_products = new Dictionary<string, Product>();

        public StandInStore(IStoreListener listener, IEnumerable<ProductDefinition> products)
        {
            m_listener = listener;
            foreach (ProductDefinition d in products)
            {
                m_products[d.id] = new Product(d);
            }
        }

        public void InitiatePurchase(string productId)
        {
            Product product;
            if (!m_products.TryGetValue(productId, out product))
            {
                m_listener.OnPurchaseFailed(new Product(new ProductDefinition(productId)), PurchaseFailureReason.ProductUnavailable);
                return;
            }
            // The decline is fixed and no store is asked, so ProcessPurchase is never called,
            // unlike Unity IAP after a paid purchase.
            m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        /// <summary>No store holds purchases open here, so there is nothing to finish.</summary>
        public void ConfirmPendingPurchase(Product product)
        {
        }

        /// <summary>Nothing was ever bought, so a restore completes with nothing to restore.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            if (callback != null)
            {
                callback(true);
            }
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }
    }

    public static class UnityPurchasing
    {
        private static StandInStore s_store;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            s_store = new StandInStore(listener, builder.m_products);
            // This is called at once inside Initialize, whereas Unity IAP calls back later, once
            // the store has answered.
            listener.OnInitialized(s_store, s_store);
        }
    }
}
