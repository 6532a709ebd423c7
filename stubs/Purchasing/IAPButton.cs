// Stand-in for UnityEngine.Purchasing.IAPButton: a purchase button whose store answers unpaid; only a test's CompleteNextPurchase lets one purchase complete.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// A click on the button's Button asks the store for productId. The store answers at the start
    /// of the next frame: onPurchaseFailed with PurchasingUnavailable (there is no store to pay),
    /// unless a test called <see cref="CompleteNextPurchase"/> first, in which case that one
    /// purchase completes through onPurchaseComplete with a receipt.
    /// </summary>
    public class IAPButton : MonoBehaviour
    {
        [Serializable]
        public class OnPurchaseCompletedEvent : UnityEvent<Product>
        {
        }

        [Serializable]
        public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason>
        {
        }

        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        private static bool completeNextPurchase;
        private static int transactionCount;
        private static List<Action> pendingAnswers = new List<Action>();

        static IAPButton()
        {
            Engine.FrameStarted += AnswerPurchases;
            Engine.Resetting += () =>
            {
                completeNextPurchase = false;
                transactionCount = 0;
                pendingAnswers.Clear();
                IAPButtonStoreManager.Instance.Clear();
            };
        }

        void Start()
        {
            Button button = GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(PurchaseProduct);
            }
        }

        public void PurchaseProduct()
        {
            Product product = IAPButtonStoreManager.Instance.GetProduct(productId);
            bool complete = completeNextPurchase;
            completeNextPurchase = false;

            pendingAnswers.Add(() =>
            {
                if (this == null)
                {
                    return;
                }

                if (complete)
                {
                    transactionCount++;
                    product.transactionID = "transaction-" + transactionCount;
                    product.receipt = "receipt-" + transactionCount;
                    onPurchaseComplete.Invoke(product);
                }
                else
                {
                    onPurchaseFailed.Invoke(product, PurchaseFailureReason.PurchasingUnavailable);
                }
            });
        }

        /// <summary>Test-facing: the next purchase click completes (paid) instead of failing.</summary>
        public static void CompleteNextPurchase()
        {
            completeNextPurchase = true;
        }

        private static void AnswerPurchases()
        {
            if (pendingAnswers.Count == 0)
            {
                return;
            }

            List<Action> answers = pendingAnswers;
            pendingAnswers = new List<Action>();
            foreach (Action answer in answers)
            {
                try
                {
                    answer();
                }
                catch (Exception e)
                {
                    // As in the engine: the game's error is logged and the other answers still arrive.
                    Engine.Report(e);
                }
            }
        }

        /// <summary>The store's product list; every id asked for gets one product, not available to purchase.</summary>
        public class IAPButtonStoreManager
        {
            public static IAPButtonStoreManager Instance { get; } = new IAPButtonStoreManager();

            private readonly Dictionary<string, Product> products = new Dictionary<string, Product>();

            public Product GetProduct(string productId)
            {
                if (productId == null)
                {
                    return null;
                }

                Product product;
                if (!products.TryGetValue(productId, out product))
                {
                    product = new Product(productId);
                    products[productId] = product;
                }
                return product;
            }

            internal void Clear()
            {
                products.Clear();
            }
        }
    }
}
