/*
 * Sells game products through Unity IAP, registering every id from both tables as a consumable.
 * The store starts lazily: Purchase and GetProductMetadata call Init, but Initialize is
 * asynchronous, so storeController stays null until the listener's OnInitialized sets it. Until
 * then a purchase answers RESULT_NOT_READY at once, and a price lookup returns null. A started
 * purchase keeps its order and id as the single pending request. The listener's ProcessPurchase or
 * OnPurchaseFailed hands the result to ReportResult, which answers that order only when the ids
 * match.
 */
using System.Collections.Generic;
using Publish;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Services
{
    /// <summary>
    /// In-app purchases over Unity IAP. The store starts on first use; a purchase reports to its
    /// IAPOrder: 0 when paid, 1 when failed or cancelled, 2 when the store is not ready.
    /// </summary>
    public static class InappPurchaseManager
    {
        #region Fields

        public const int RESULT_SUCCESS = 0;
        public const int RESULT_FAILED = 1;
        public const int RESULT_NOT_READY = 2;

        /// <summary>
        /// Game product keys mapped to store ids. This is the only table GetProductMetadata
        /// searches, so a sale pack's key gets no metadata from it.
        /// </summary>
        private static readonly Dictionary<string, string> productIds = new Dictionary<string, string>
        {
            { "PACKGOLD1", "com.pelvetro.stickmanrevenge.coinpack1" },
            { "PACKGOLD2", "com.pelvetro.stickmanrevenge.coinpack2" },
            { "PACKGOLD3", "com.pelvetro.stickmanrevenge.coinpack3" },
            { "PACKGOLD4", "com.pelvetro.stickmanrevenge.coinpack4" },
            { "PACKGOLD5", "com.pelvetro.stickmanrevenge.coinpack5" },
            { "PACKGOLD6", "com.pelvetro.stickmanrevenge.coinpack6" },
            { "PACKGOLD7", "com.pelvetro.stickmanrevenge.coinpack7" },
            { "PACKSTAMINA1", "com.pelvetro.stickmanrevenge.staminapack1" },
            { "PACKSTAMINA2", "com.pelvetro.stickmanrevenge.staminapack2" },
            { "PACKSTAMINA3", "com.pelvetro.stickmanrevenge.staminapack3" },
            { "CHARACTER3", "com.pelvetro.stickmanrevenge.hero3" },
            { "CHARACTER4", "com.pelvetro.stickmanrevenge.hero4" },
            { "CHARACTER5", "com.pelvetro.stickmanrevenge.hero5" },
            { "CHARACTER7", "com.pelvetro.stickmanrevenge.hero7" },
            { "CHARACTER8", "com.pelvetro.stickmanrevenge.hero8" },
            { "CHARACTER9", "com.pelvetro.stickmanrevenge.hero9" }
        };

        /// <summary>
        /// Sale packs, bought through the SaleOffType overload of BuyItem and registered in Init
        /// next to productIds.
        /// </summary>
        private static readonly Dictionary<SaleOffType, string> saleOffProductIds = new Dictionary<SaleOffType, string>
        {
            { SaleOffType.HERO2, "com.pelvetro.stickmanrevenge.salepack1" },
            { SaleOffType.HERO3, "com.pelvetro.stickmanrevenge.salepack2" },
            { SaleOffType.HERO4, "com.pelvetro.stickmanrevenge.salepack3" },
            { SaleOffType.HERO5, "com.pelvetro.stickmanrevenge.salepack4" },
            { SaleOffType.HERO6, "com.pelvetro.stickmanrevenge.salepack5" },
            { SaleOffType.GOLD, "com.pelvetro.stickmanrevenge.salepack6" },
            { SaleOffType.STAMINA, "com.pelvetro.stickmanrevenge.salepack7" }
        };

        /// <summary>
        /// True from Init until the listener reports success or failure, so a second call meanwhile
        /// does not start another Initialize.
        /// </summary>
        private static bool isInitializing = false;
        /// <summary>
        /// Null means the store is not ready. Purchase and GetProductMetadata test only this field,
        /// not isInitializing.
        /// </summary>
        private static IStoreController storeController;

        /// <summary>
        /// At most one request waits for a store callback; these two fields are set together in
        /// Purchase and cleared together in ReportResult.
        /// </summary>
        private static IAPOrder pendingOrder;
        private static string pendingProductId;

        #endregion

        #region API

        public static void BuyItem(string productKey, IAPOrder order)
        {
            // The dictionary indexer throws KeyNotFoundException for an unknown key before
            // Purchase or Init runs.
            Purchase(productIds[productKey], order);
        }

        public static void BuyItem(SaleOffType saleOffType, IAPOrder order)
        {
            // Same as the key overload, but reads the sale-pack table.
            Purchase(saleOffProductIds[saleOffType], order);
        }

        /// <summary>
        /// The store's price of the product; null until the store has started.
        /// </summary>
        public static ProductMetadata GetProductMetadata(string productKey)
        {
            // Starting the store here means the first price lookup on a fresh run returns null,
            // and a later one can succeed.
            Init();
            string productId;
            if (storeController == null || !productIds.TryGetValue(productKey, out productId))
            {
                return null;
            }
            // WithID can give null for an id the store did not load, so the next line guards
            // against it.
            Product product = storeController.products.WithID(productId);
            return product != null ? product.metadata : null;
        }

        #endregion

        #region Store

        private static void Init()
        {
            // Covers both a store already started and one still starting. After OnInitializeFailed
            // clears the flag, the next call tries again.
            if (isInitializing || storeController != null)
            {
                return;
            }
            isInitializing = true;

            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var productId in productIds.Values)
            {
                builder.AddProduct(productId, ProductType.Consumable);
            }
            foreach (var productId in saleOffProductIds.Values)
            {
                builder.AddProduct(productId, ProductType.Consumable);
            }
            // Initialize returns before the store is ready, so the Purchase call that triggered it
            // still sees a null storeController.
            UnityPurchasing.Initialize(new StoreListener(), builder);
        }

        /// <summary>
        /// A new purchase replaces the one still waiting for its result.
        /// </summary>
        private static void Purchase(string productId, IAPOrder order)
        {
            Init();
            if (storeController == null)
            {
                // Example: the first BuyItem("PACKGOLD1", order) of a run starts Init and then
                // answers 2 right away. The order is not kept and gets no later callback.
                order.ReceiveResult(RESULT_NOT_READY);
                return;
            }
            // Set before InitiatePurchase, because the store's callback for this id needs these
            // values to match.
            pendingOrder = order;
            pendingProductId = productId;
            storeController.InitiatePurchase(productId);
        }

        private static void ReportResult(string productId, int resultCode)
        {
            // A callback for any other id, or with nothing pending, changes nothing. Example: buy
            // PACKGOLD1, then PACKGOLD2; a late PACKGOLD1 result is dropped, and the PACKGOLD2
            // order keeps waiting.
            if (pendingOrder != null && pendingProductId == productId)
            {
                // The pending fields are cleared before ReceiveResult, so a handler that starts
                // another purchase keeps its new pending request.
                var order = pendingOrder;
                pendingOrder = null;
                pendingProductId = null;
                order.ReceiveResult(resultCode);
            }
        }

        private class StoreListener : IStoreListener
        {
            public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
            {
                // From here on, storeController is non-null, and Purchase and GetProductMetadata
                // use the store.
                storeController = controller;
                isInitializing = false;
            }

            public void OnInitializeFailed(InitializationFailureReason error)
            {
                // The next use tries again.
                isInitializing = false;
                Debug.LogError("IAP initialization failed: " + error);
            }

            public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
            {
                // Reports success only if this id is the pending one. Returning Complete finishes
                // the transaction either way.
                ReportResult(args.purchasedProduct.definition.id, RESULT_SUCCESS);
                return PurchaseProcessingResult.Complete;
            }

            public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
            {
                // The store may give no product, e.g. for an id it does not list.
                Debug.Log("Purchase failed: " + failureReason);
                // Falling back to pendingProductId makes the id match, so the waiting order still
                // gets RESULT_FAILED.
                ReportResult(product != null ? product.definition.id : pendingProductId, RESULT_FAILED);
            }
        }

        #endregion
    }
}
