// Stand-in for the in-app billing service: a store that knows its own price list and answers every
// purchase unpaid unless a test's own call sets payResult. No store is reached.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class ProductMetadata
    {
        public string localizedPriceString;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
    }

    public class ProductCollection
    {
        internal List<Product> all = new List<Product>();

        public Product WithID(string id) => all.Find(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class ConfigurationBuilder
    {
        internal List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance() => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>The stand-in store's own price list, by product id.</summary>
        public static Dictionary<string, string> prices = new Dictionary<string, string>();
        /// <summary>Set only by a test's own call: purchases are then paid.</summary>
        public static bool payResult;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store { listener = listener };
            foreach (ProductDefinition d in builder.products)
            {
                prices.TryGetValue(d.id, out string price);
                store.products.all.Add(new Product { definition = d, metadata = new ProductMetadata { localizedPriceString = price } });
            }
            listener.OnInitialized(store);
        }

        class Store : IStoreController
        {
            public IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();

            public void InitiatePurchase(string productId)
            {
                Product p = products.WithID(productId);
                if (payResult)
                {
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = p });
                }
                else
                {
                    listener.OnPurchaseFailed(p, PurchaseFailureReason.PaymentDeclined);
                }
            }
        }
    }
}
