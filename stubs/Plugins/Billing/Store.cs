// Stand-in for the app store's in-app billing: no payment can be made here, so every purchase comes back
// "not purchased", unless a test's own code sets PurchaseSucceeds.
using System;

namespace Billing
{
    public static class Store
    {
        // Only tests set this: the store then completes every purchase.
        public static bool PurchaseSucceeds { get; set; }

        // Asks for the product; the answer (product id, purchased) comes back through onResult.
        public static void Buy(string productId, Action<string, bool> onResult)
        {
            bool purchased = PurchaseSucceeds && !string.IsNullOrEmpty(productId);
            UnityEngine.Debug.Log("Store: " + productId + (purchased ? " purchased" : " not purchased"));
            if (onResult != null)
                onResult(productId, purchased);
        }
    }
}
