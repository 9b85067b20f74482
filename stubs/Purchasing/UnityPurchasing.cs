// Stand-in for Unity IAP (UnityEngine.Purchasing): billing. Initialize calls back OnInitialized
// with the products the game configured. Every purchase is answered unpaid through the listener's
// OnPurchaseFailed, and a restore finds nothing bought; no start, setting, date or key changes
// that. Only a test may set TestStore.AnswerPaid, and then a purchase goes to ProcessPurchase.
// Callbacks come at once, inside the call. Calls and answers are printed.
using System;

namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
        // The stand-in's initialization never fails.
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    /// <summary>
    /// What the game implements to hear from the store.
    /// </summary>
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);

        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Debug.Log("Purchasing: Initialize with " + builder.Products.Count + " products");
            StoreController store = new StoreController(listener, new ProductCollection(builder.Products.ToArray()));
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>
    /// For tests only: when true, the store answers each purchase as paid. False (unpaid) unless a
    /// test sets it; a test that sets it sets it back.
    /// </summary>
    internal static class TestStore
    {
        public static bool AnswerPaid;
    }

    /// <summary>
    /// The store after initialization: the controller and its extensions.
    /// </summary>
    internal class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener listener;

        public StoreController(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            if (TestStore.AnswerPaid)
            {
                Debug.Log("Purchasing: " + product.definition.id + " paid (test)");
                PurchaseProcessingResult result = listener.ProcessPurchase(new PurchaseEventArgs(product));
                Debug.Log("Purchasing: " + product.definition.id + " processed: " + result);
            }
            else
            {
                Debug.Log("Purchasing: " + product.definition.id + " not paid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        public T GetExtension<T>()
        {
            return (T)(object)this;
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("Purchasing: RestoreTransactions: nothing was bought");
            callback(false);
        }
    }
}
