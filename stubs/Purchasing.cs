// Stand-in for Unity IAP (UnityEngine.Purchasing), the billing service: the store answers every
// purchase unpaid (PaymentDeclined) and restores nothing. Only a test's own call to
// UnityPurchasing.AnswerNext makes the next purchase answer otherwise. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
        DuplicateTransaction
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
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

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class IDs : IEnumerable
    {
        public void Add(string id, params string[] stores)
        {
        }

        public IEnumerator GetEnumerator()
        {
            yield break;
        }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new Product { definition = new ProductDefinition { id = id } });
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id;
    }

    public class ProductMetadata
    {
        public string localizedPriceString = "0.99 USD";
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata = new ProductMetadata();
        public string transactionID;
    }

    public class ProductCollection
    {
        internal List<Product> all;

        public Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public static class UnityPurchasing
    {
        static string nextTransaction;
        static PurchaseFailureReason? nextFailure;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener, products = new ProductCollection { all = builder.products } };
            Engine.Print("store ready " + builder.products.Count + " products");
            listener.OnInitialized(store, store);
        }

        /// <summary>
        /// For tests only: the next purchase is paid with this transaction id, or fails with this
        /// reason and id.
        /// </summary>
        public static void AnswerNext(string transactionId, PurchaseFailureReason? failure = null)
        {
            nextTransaction = transactionId;
            nextFailure = failure;
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            internal IStoreListener listener;
            public ProductCollection products { get; internal set; }

            public void InitiatePurchase(string productId)
            {
                Product product = products.WithID(productId);
                string transaction = nextTransaction;
                PurchaseFailureReason? failure = nextFailure;
                nextTransaction = null;
                nextFailure = null;
                if (transaction == null)
                {
                    Engine.Print("purchase " + productId + " unpaid: PaymentDeclined");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.transactionID = transaction;
                if (failure.HasValue)
                {
                    Engine.Print("purchase " + productId + " failed: " + failure.Value);
                    listener.OnPurchaseFailed(product, failure.Value);
                    return;
                }
                Engine.Print("purchase " + productId + " paid " + transaction);
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return (T)(object)this;
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                Engine.Print("restore: nothing to restore");
                callback(true);
            }
        }
    }
}
