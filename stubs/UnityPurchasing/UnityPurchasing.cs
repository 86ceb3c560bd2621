// Stand-in for UnityEngine.Purchasing.UnityPurchasing (Unity IAP): a store that answers unpaid, at the prices of its console.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        /// <summary>Tests only: purchases succeed (receipt set, ProcessPurchase called) instead of PaymentDeclined.</summary>
        public static bool TestPurchasesSucceed;

        /// <summary>The store console's prices by product id, for metadata.localizedPrice (0 when absent).</summary>
        public static readonly Dictionary<string, decimal> Prices = new Dictionary<string, decimal>();

        /// <summary>Answers synchronously: OnInitialized (or OnInitializeFailed when there are no products) before returning.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            Product[] products = builder.products.Select(d =>
            {
                decimal price;
                Prices.TryGetValue(d.id, out price);
                ProductMetadata metadata = new ProductMetadata
                {
                    localizedPrice = price,
                    isoCurrencyCode = "USD"
                };
                return new Product(d, metadata);
            }).ToArray();
            StandInStore store = new StandInStore(listener, new ProductCollection(products));
            listener.OnInitialized(store, store);
        }

        private class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener listener;

            public StandInStore(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(string productId)
            {
                InitiatePurchase(products.WithID(productId));
            }

            public void InitiatePurchase(Product product)
            {
                if (product == null || Array.IndexOf(products.all, product) < 0)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                }
                else if (!TestPurchasesSucceed)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
                else
                {
                    product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + Guid.NewGuid().ToString("N")
                        + "\",\"Payload\":\"" + product.definition.storeSpecificId + "\"}";
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return this is T extension ? extension : default(T);
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                callback?.Invoke(true);
            }

            public void SetStorePromotionOrder(List<Product> products)
            {
            }

            public void SetStorePromotionVisibility(Product product, AppleStorePromotionVisibility visibility)
            {
            }
        }
    }
}
