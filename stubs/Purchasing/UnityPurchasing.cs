// Stand-in for the Unity IAP store (UnityEngine.Purchasing): a billing stand-in that answers unpaid unless a test approved purchases.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    // Never reported: the stand-in store always initializes.
    public enum InitializationFailureReason
    {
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

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    /// <summary>Store-specific ids of one product, filled as { { id, storeName }, ... }.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        // store name -> id on that store
        private readonly Dictionary<string, string> ids = new Dictionary<string, string>();

        public void Add(string id, string store)
        {
            ids[store] = id;
        }

        internal string ForStore(string store, string fallback)
        {
            string id;
            return ids.TryGetValue(store, out id) ? id : fallback;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return ids.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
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
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            return AddProduct(id, type, null);
        }

        /// <summary>The store-specific id is the one given for this device's store (Apple on iPhone/Mac, else Google Play), or the id itself.</summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string store = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer
                ? AppleAppStore.Name
                : GooglePlay.Name;
            string storeSpecificId = storeIDs == null ? id : storeIDs.ForStore(store, id);
            products.Add(new ProductDefinition(id, storeSpecificId, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Answers at once with OnInitialized: every configured product, on sale.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<Product> products = new List<Product>();
            foreach (ProductDefinition definition in builder.products)
            {
                products.Add(new Product(definition));
            }
            StandInStore store = new StandInStore(listener, new ProductCollection(products));
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>The store's controller and extensions. Purchases answer at once.</summary>
    internal class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal static bool approvePurchases;

        static StandInStore()
        {
            Host.WorldReset += () => approvePurchases = false;
        }

        private readonly IStoreListener listener;

        public StandInStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; private set; }

        /// <summary>Unpaid (OnPurchaseFailed, PaymentDeclined) unless the test approved purchases; then ProcessPurchase with a valid receipt.</summary>
        public void InitiatePurchase(Product product)
        {
            if (!approvePurchases)
            {
                Debug.Log("Store stand-in: purchase of " + product.definition.id + " not paid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            product.receipt = StandInReceipts.Issue(product.definition.id);
            Debug.Log("Store stand-in: purchase of " + product.definition.id + " approved");
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T ? (T)(object)this : default(T);
        }

        /// <summary>Nothing to restore: reports success and no purchases.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            if (callback != null)
            {
                callback(true);
            }
        }
    }
}

namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>Test hook: while true, every store purchase is paid and ends in ProcessPurchase with a valid receipt;
        /// while false (the default, and after a world reset) purchases end in OnPurchaseFailed.</summary>
        public static void ApprovePurchases(bool approve)
        {
            StandInStore.approvePurchases = approve;
        }
    }
}
