// Stand-in for Unity IAP (UnityEngine.Purchasing and UnityEngine.Purchasing.Security) and its
// generated key classes GooglePlayTangle and AppleTangle, which hold no key here. The store
// answers every purchase unpaid (OnPurchaseFailed). The validator reads a receipt's product and
// state; it has no key, so it checks no signature.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { PaymentDeclined }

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

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase = true;
        public string receipt;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id } });
            return this;
        }
    }

    /// <summary>The billing service's stand-in: it knows the products and takes no payment.</summary>
    public class Store : IStoreController, IExtensionProvider
    {
        protected readonly IStoreListener listener;
        public Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }
        public ProductCollection products { get; }
        /// <summary>
        /// Every purchase fails here as declined, and ProcessPurchase is never called; Unity IAP
        /// calls ProcessPurchase when the store completes a payment.
        /// </summary>
        public virtual void InitiatePurchase(Product product) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); }
        public T GetExtension<T>() where T : IStoreExtension { return default(T); }
    }

    public static class UnityPurchasing
    {
        /// <summary>Makes the store that Initialize connects to.</summary>
        public static Func<IStoreListener, ProductCollection, Store> storeFactory = (listener, products) => new Store(listener, products);

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = storeFactory(listener, builder.products);
            // OnInitialized runs at once, within Initialize, and OnInitializeFailed never runs;
            // Unity IAP reports either one later, asynchronously.
            listener.OnInitialized(store, store);
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public enum GooglePurchaseState { Purchased }

    public interface IPurchaseReceipt
    {
        string productID { get; }
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string productID { get; internal set; }
        public GooglePurchaseState purchaseState { get; internal set; }
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public class CrossPlatformValidator
    {
        /// <summary>
        /// The keys and bundle id are ignored. Validate below reads productId and purchaseState
        /// from the top level of the string it is given. Unity's validator parses the Unity IAP
        /// receipt wrapper, checks its signature with these keys, and throws IAPSecurityException
        /// when the signature does not match.
        /// </summary>
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        /// <summary>Reads {"productId":…,"purchaseState":…}; a missing or unreadable receipt throws.</summary>
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            try
            {
                JsonElement json = JsonDocument.Parse(unityIAPReceipt).RootElement;
                return new IPurchaseReceipt[] { new GooglePlayReceipt {
                    productID = json.GetProperty("productId").GetString(),
                    purchaseState = (GooglePurchaseState)json.GetProperty("purchaseState").GetInt32() } };
            }
            catch (Exception e) when (e is JsonException || e is ArgumentNullException || e is KeyNotFoundException || e is InvalidOperationException)
            {
                throw new IAPSecurityException("unreadable receipt");
            }
        }
    }

    /// <summary>Generated key class; this stand-in holds no key.</summary>
    public static class GooglePlayTangle
    {
        public static byte[] Data() { return new byte[0]; }
    }

    /// <summary>Generated key class; this stand-in holds no key.</summary>
    public static class AppleTangle
    {
        public static byte[] Data() { return new byte[0]; }
    }
}
