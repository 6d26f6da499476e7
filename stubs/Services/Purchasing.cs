// Stand-in for the billing service (Unity IAP, UnityEngine.Purchasing): the store knows the products the game
// registers and answers every purchase as failed (unpaid). Only a test's own call to PayPurchases may make it
// pay. Nothing is charged and no store is reached.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public ProductMetadata(string localizedPriceString) { this.localizedPriceString = localizedPriceString; }

        public string localizedPriceString { get; private set; }
    }

    public class Product
    {
        public Product(string id, ProductMetadata metadata)
        {
            this.id = id;
            this.metadata = metadata;
        }

        public string id { get; private set; }
        public ProductMetadata metadata { get; private set; }
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller);
        void ProcessPurchase(Product product);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        Product GetProduct(string id);
        void InitiatePurchase(string productId);
    }

    public static class UnityPurchasing
    {
        static bool pays;

        /// <summary>Test side only: from now on the store pays (true) or declines (false) every purchase.</summary>
        public static void PayPurchases(bool pay) { pays = pay; }

        /// <summary>Connects the listener to the store with the products (id and price) the game sells.</summary>
        public static void Initialize(IStoreListener listener, IDictionary<string, string> productPrices)
        {
            // OnInitialized runs before Initialize returns; Unity IAP reports initialization
            // later, asynchronously.
            listener.OnInitialized(new Store(listener, productPrices));
        }

        class Store : IStoreController
        {
            readonly IStoreListener listener;
            readonly Dictionary<string, Product> products = new Dictionary<string, Product>();

            public Store(IStoreListener listener, IDictionary<string, string> productPrices)
            {
                this.listener = listener;
                foreach (KeyValuePair<string, string> pair in productPrices)
                    products[pair.Key] = new Product(pair.Key, new ProductMetadata(pair.Value));
            }

            public Product GetProduct(string id)
            {
                Product p;
                return products.TryGetValue(id, out p) ? p : null;
            }

            public void InitiatePurchase(string productId)
            {
                Product p = GetProduct(productId);
                Debug.Log("Store: purchase of " + productId + (pays ? " paid" : " declined"));
                // The answer comes before InitiatePurchase returns; a real store answers later.
                if (pays) listener.ProcessPurchase(p);
                else listener.OnPurchaseFailed(p, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
