// Stand-in for Unity's in-app purchasing (UnityEngine.Purchasing and its .Extension and .Security
// namespaces): a store that knows the configured products and answers unpaid. Initialize reaches the
// listener on the next frame; InitiatePurchase ends in the listener's OnPurchaseFailed. Only a test's
// own call to UnityPurchasing.ApproveForTest makes a purchase go through (ProcessPurchase).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IStoreExtension { }
}

namespace UnityEngine.Purchasing.Security
{
    /// <summary>Receipt validation; the game names the namespace and validates no receipt.</summary>
    public class CrossPlatformValidator { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }
    public enum PurchaseProcessingResult { Complete, Pending }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class IDs : IEnumerable
    {
        readonly List<(string id, string store)> ids = new List<(string, string)>();
        public void Add(string id, params string[] stores) { foreach (string s in stores) ids.Add((id, s)); }
        public IEnumerator GetEnumerator() => ids.GetEnumerator();
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public bool availableToPurchase { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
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
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();
        public static ConfigurationBuilder Instance(StandardPurchasingModule first) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // The storeIDs argument is ignored and storeSpecificId is always the product id here,
            // while Unity's builder uses the IDs to give a product its own identifier on each
            // store.
            products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id, type = type }, availableToPurchase = true });
            return this;
        }
    }

    /// <summary>The store: it takes no payment, so every purchase it is asked for fails.</summary>
    class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal IStoreListener listener;
        public ProductCollection products { get; internal set; }
        public void InitiatePurchase(string productId)
        {
            Product p = products.WithID(productId);
            Engine.nextFrame.Add(() => listener.OnPurchaseFailed(p, p == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined));
        }
        public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;
        /// <summary>
        /// Restoring always reports false one frame later, while on Apple devices Unity asks the
        /// App Store and can report true.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) => Engine.nextFrame.Add(() => callback(false));
    }

    public static class UnityPurchasing
    {
        static Store store;
        internal static void Reset() => store = null;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var s = new Store { listener = listener, products = builder.products };
            store = s;
            Engine.nextFrame.Add(() => listener.OnInitialized(s, s));
        }

        /// <summary>For tests only: the store approves a purchase of this product, and the listener processes it.</summary>
        public static PurchaseProcessingResult ApproveForTest(string productId) =>
            store.listener.ProcessPurchase(new PurchaseEventArgs(store.products.WithID(productId)));
    }

    /// <summary>The listener of Unity's IAP buttons: it keeps what it is told.</summary>
    public class IAPListener : MonoBehaviour
    {
        /// <summary>
        /// This returns Complete and raises nothing, and a failure is only logged, while Unity's
        /// IAPListener passes purchases and failures on to its onPurchaseComplete and
        /// onPurchaseFailed handlers and can answer Pending.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) => PurchaseProcessingResult.Complete;
        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) =>
            Debug.Log("IAPListener OnPurchaseFailed " + product?.definition.id + " " + reason);
    }
}
