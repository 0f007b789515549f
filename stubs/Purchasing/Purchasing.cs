// Stand-in for Unity IAP (UnityEngine.Purchasing): no store, no network.
// UnityPurchasing.Initialize answers OnInitialized at once with a controller holding the products
// given (each priced 0.99 USD). InitiatePurchase ANSWERS UNPAID: it calls
// listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled).
// Test seam: StandinStore.ApproveNextPurchase() makes the next InitiatePurchase (only that one)
// approve instead: it calls listener.ProcessPurchase(new PurchaseEventArgs(product)) with
// product.receipt a Google Play style Unity IAP receipt:
//   {"Store":"GooglePlay","TransactionID":"<guid>","Payload":"{\"json\":\"{\\\"orderId\\\":..,
//   \\\"productId\\\":..,\\\"purchaseToken\\\":..}\",\"signature\":\"standin\"}"}
// Nothing else approves. Engine reset (Standin.Hooks.Resetting) drops a pending approval.
// Records (Debug.Log): "IAP initialized: <n> products", "IAP purchase cancelled: <id>",
// "IAP purchase approved: <id>".
using System;
using System.Collections.Generic;
using System.Linq;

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
        UserCancelled
    }

    /// <summary>The stand-in store never fails to initialise.</summary>
    public enum InitializationFailureReason
    {
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            // The type argument is dropped, while Unity IAP's ProductDefinition keeps it as its
            // type property.
            this.id = id;
        }

        public string id { get; private set; }
    }

    public class ProductMetadata
    {
        public string isoCurrencyCode = "USD";
        public decimal localizedPrice = 0.99m;
    }

    public class Product
    {
        public Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata();
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        /// <summary>
        /// Always true in this stub, while in Unity IAP it follows the store's answer for the
        /// product.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        public ProductCollection(Product[] products)
        {
            all = products;
        }

        public Product[] all { get; private set; }

        public Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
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
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IAmazonExtensions : IStoreExtension
    {
        string amazonUserId { get; }
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            // The modules passed in are ignored, while in Unity IAP they set up the stores the
            // builder targets.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProducts(IEnumerable<ProductDefinition> products)
        {
            this.products.AddRange(products);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandinStore store = new StandinStore(listener, builder.products.Select(d => new Product(d)).ToArray());
            Debug.Log("IAP initialized: " + store.products.all.Length + " products");
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>The stand-in store: controller and extension provider in one.</summary>
    public class StandinStore : IStoreController, IExtensionProvider, IAmazonExtensions
    {
        private static bool _approveNext;
        private static int _orderCount;

        static StandinStore()
        {
            Standin.Hooks.Resetting += () => _approveNext = false;
        }

        /// <summary>Test seam: the next InitiatePurchase (only that one) is approved and paid.</summary>
        public static void ApproveNextPurchase()
        {
            _approveNext = true;
        }

        private readonly IStoreListener _listener;

        internal StandinStore(IStoreListener listener, Product[] products)
        {
            _listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; private set; }

        public string amazonUserId { get { return string.Empty; } }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T extension ? extension : default(T);
        }

        public void InitiatePurchase(Product product)
        {
            if (!_approveNext)
            {
                Debug.Log("IAP purchase cancelled: " + product.definition.id);
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                return;
            }
            _approveNext = false;
            _orderCount++;
            string json = "{\"orderId\":\"GPA.standin-" + _orderCount + "\",\"productId\":\"" + Escape(product.definition.id)
                + "\",\"purchaseToken\":\"" + Guid.NewGuid().ToString("N") + "\"}";
            string payload = "{\"json\":\"" + Escape(json) + "\",\"signature\":\"standin\"}";
            product.receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"" + Guid.NewGuid() + "\",\"Payload\":\"" + Escape(payload) + "\"}";
            Debug.Log("IAP purchase approved: " + product.definition.id);
            // The PurchaseProcessingResult that ProcessPurchase returns is ignored here, while in
            // Unity IAP returning Pending leaves the transaction open until it is confirmed.
            _listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        private static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }
    }
}
