// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that initialises at once and answers every purchase unpaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Only Consumable is defined, unlike Unity IAP, which also has NonConsumable and Subscription.
    /// </summary>
    public enum ProductType
    {
        Consumable
    }

    /// <summary>
    /// Only Complete is defined, with no Pending as in Unity IAP, so a listener here cannot leave a
    /// purchase unfinished.
    /// </summary>
    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable
    }

    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        PaymentDeclined
    }

    public interface IPurchasingModule
    {
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(string productId);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// The product type is dropped: ProductDefinition here holds only the id, unlike Unity
        /// IAP's, which also keeps the type.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.Add(new ProductDefinition(id));
            return this;
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; }
    }

    /// <summary>
    /// Only the price and currency code are kept, unlike Unity IAP's ProductMetadata, which also
    /// carries the localized price string, title and description.
    /// </summary>
    public class ProductMetadata
    {
        internal ProductMetadata(decimal localizedPrice, string isoCurrencyCode)
        {
            this.localizedPrice = localizedPrice;
            this.isoCurrencyCode = isoCurrencyCode;
        }

        public decimal localizedPrice { get; }

        public string isoCurrencyCode { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }

        public ProductDefinition definition { get; }

        public ProductMetadata metadata { get; }
    }

    public class ProductCollection
    {
        private readonly Product[] products;

        internal ProductCollection(Product[] products)
        {
            this.products = products;
        }

        /// <summary>Null when the store holds no product with that id.</summary>
        public Product WithID(string id)
        {
            return Array.Find(products, p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public static class UnityPurchasing
    {
        /// <summary>Initialises at once: the listener gets a controller holding the products added to the builder.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.definitions.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            List<Product> products = new List<Product>();
            foreach (ProductDefinition definition in builder.definitions)
            {
                products.Add(new Product(definition, StandInStore.Listing(definition.id)));
            }
            Debug.Log("[IAP] Initialized with " + products.Count + " products");
            listener.OnInitialized(new StoreController(listener, new ProductCollection(products.ToArray())), new ExtensionProvider());
        }

        private sealed class ExtensionProvider : IExtensionProvider
        {
        }

        private sealed class StoreController : IStoreController
        {
            private readonly IStoreListener listener;

            public StoreController(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; }

            /// <summary>Answers at once: declined, unless a test paid for this purchase.</summary>
            public void InitiatePurchase(string productId)
            {
                bool paid = StandInStore.TakePayment();
                Product product = products.WithID(productId);
                if (product == null)
                {
                    Debug.Log("[IAP] Purchase " + productId + ": ProductUnavailable");
                    listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                }
                else if (paid)
                {
                    Debug.Log("[IAP] Purchase " + productId + ": paid");
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    Debug.Log("[IAP] Purchase " + productId + ": PaymentDeclined");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }
        }
    }

    /// <summary>Stand-in only: the store listing's prices and the payment a test makes (internal: only tests/ may set them).</summary>
    public static class StandInStore
    {
        private static readonly Dictionary<string, ProductMetadata> prices = new Dictionary<string, ProductMetadata>();

        private static bool payNext;

        static StandInStore()
        {
            EngineLoop.Resetting += () =>
            {
                prices.Clear();
                payNext = false;
            };
        }

        /// <summary>Lists a product's price; stores initialised afterwards show it.</summary>
        internal static void SetPrice(string productId, decimal price, string isoCurrencyCode)
        {
            prices[productId] = new ProductMetadata(price, isoCurrencyCode);
        }

        /// <summary>Makes the next purchase (only that one) succeed.</summary>
        internal static void PayNextPurchase()
        {
            payNext = true;
        }

        internal static ProductMetadata Listing(string productId)
        {
            return prices.TryGetValue(productId, out ProductMetadata metadata) ? metadata : new ProductMetadata(0.99m, "USD");
        }

        internal static bool TakePayment()
        {
            bool paid = payNext;
            payNext = false;
            return paid;
        }
    }
}
