// Stand-in for Unity IAP's codeless IAPButton (UnityEngine.Purchasing): a buy button for one
// product. A tap buys it through the same billing as the rest of the stand-in: answered unpaid
// (onPurchaseFailed) unless a test has set TestStore.AnswerPaid (onPurchaseComplete).
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Unlike Unity's IAPButton, each tap builds its own store for this one product, and the events
    /// are plain listener lists, not UnityEvents set in the inspector.
    /// </summary>
    public class IAPButton : MonoBehaviour
    {
        public class OnPurchaseCompletedEvent
        {
            private readonly List<Action<Product>> listeners = new List<Action<Product>>();

            public void AddListener(Action<Product> call)
            {
                listeners.Add(call);
            }

            public void Invoke(Product product)
            {
                foreach (Action<Product> call in listeners.ToArray()) call(product);
            }
        }

        public class OnPurchaseFailedEvent
        {
            private readonly List<Action<Product, PurchaseFailureReason>> listeners = new List<Action<Product, PurchaseFailureReason>>();

            public void AddListener(Action<Product, PurchaseFailureReason> call)
            {
                listeners.Add(call);
            }

            public void Invoke(Product product, PurchaseFailureReason reason)
            {
                foreach (Action<Product, PurchaseFailureReason> call in listeners.ToArray()) call(product, reason);
            }
        }

        public string productId;
        [NonSerialized] public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        [NonSerialized] public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        /// <summary>The button's tap.</summary>
        public void PurchaseProduct()
        {
            Product product = new Product(productId);
            new StoreController(new Listener(this), new ProductCollection(new[] { product })).InitiatePurchase(product);
        }

        private class Listener : IStoreListener
        {
            private readonly IAPButton button;

            public Listener(IAPButton button)
            {
                this.button = button;
            }

            public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
            {
            }

            public void OnInitializeFailed(InitializationFailureReason error)
            {
            }

            public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
            {
                button.onPurchaseComplete.Invoke(args.purchasedProduct);
                // Always Complete, while Unity's button returns Pending when it is set not to
                // consume the purchase.
                return PurchaseProcessingResult.Complete;
            }

            public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
            {
                button.onPurchaseFailed.Invoke(product, failureReason);
            }
        }
    }
}
