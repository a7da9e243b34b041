// Stand-in for Unity IAP (UnityEngine.Purchasing). There is no store: it initialises with the
// builder's products and answers every purchase unpaid (OnPurchaseFailed, PaymentDeclined).
// Only a test's own call to FakeStore.ApproveNextPurchase() lets one purchase through.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum PurchaseProcessingResult { Complete }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }
    public interface IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

    public class ProductDefinition
    {
        public readonly string id, storeSpecificId;
        public readonly ProductType type;
        public ProductDefinition(string id, ProductType type) { this.id = storeSpecificId = id; this.type = type; }
    }
    public class ProductMetadata
    {
        /// <summary>No store to ask: every product shows the same placeholder price.</summary>
        public readonly string localizedPriceString = "$0.99";
    }
    public class Product
    {
        public readonly ProductDefinition definition;
        public readonly ProductMetadata metadata = new ProductMetadata();
        public bool availableToPurchase => true;
        public Product(ProductDefinition definition) { this.definition = definition; }
    }
    public class ProductCollection
    {
        readonly List<Product> all = new List<Product>();
        internal ProductCollection(IEnumerable<Product> products) { all.AddRange(products); }
        public Product WithID(string id) => all.Find(p => p.definition.id == id);
    }
    public class PurchaseEventArgs
    {
        public readonly Product purchasedProduct;
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }
    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
        public void AddProduct(string id, ProductType type) => products.Add(new Product(new ProductDefinition(id, type)));
    }
    public static class UnityPurchasing
    {
        /// <summary>The store comes up at once with the builder's products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new FakeStore(listener, builder.products);
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>The store behind the controller: every purchase comes back unpaid.</summary>
    public class FakeStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        static bool approveNext;
        readonly IStoreListener listener;
        public ProductCollection products { get; }
        internal FakeStore(IStoreListener listener, IEnumerable<Product> list) { this.listener = listener; products = new ProductCollection(list); approveNext = false; }

        /// <summary>For tests only: the next InitiatePurchase is paid (ProcessPurchase) instead of declined. Nothing in the game or host calls it.</summary>
        public static void ApproveNextPurchase() => approveNext = true;

        public void InitiatePurchase(Product product)
        {
            if (approveNext) { approveNext = false; listener.ProcessPurchase(new PurchaseEventArgs(product)); }
            else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }
        public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;
        /// <summary>Nothing to restore.</summary>
        public void RestoreTransactions(Action<bool> callback) => callback(false);
    }
}
