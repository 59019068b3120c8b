// Stand-in for Unity IAP (UnityEngine.Purchasing.IAPButton): no store here, so every purchase fails with PurchasingUnavailable.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public class IAPButton : MonoBehaviour
    {
        [Serializable]
        public class OnPurchaseCompletedEvent : UnityEvent<Product> { }

        [Serializable]
        public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }

        // Only a test may set this: then a purchase answers paid. Nothing in the game or host sets it.
        public static bool TestAnswerPaid;
        static int transactions;

        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        void Start()
        {
            var button = GetComponent<Button>();
            if (button != null)
                button.onClick.AddListener(PurchaseProduct);
        }

        Product MakeProduct()
        {
            return new Product(new ProductDefinition(productId), new ProductMetadata("-", "USD", 0m));
        }

        public void PurchaseProduct()
        {
            var product = MakeProduct();
            if (TestAnswerPaid)
            {
                product.transactionID = "test-" + (++transactions);
                Debug.Log("[IAP] " + productId + " paid (test answer)");
                onPurchaseComplete.Invoke(product);
                return;
            }
            Debug.Log("[IAP] " + productId + " failed: " + PurchaseFailureReason.PurchasingUnavailable);
            onPurchaseFailed.Invoke(product, PurchaseFailureReason.PurchasingUnavailable);
        }
    }
}
