// Stand-in for the OpenIAB plugin's event manager: the static events, fired by the OpenIAB stand-in.
using System;

namespace OnePF {
    public static class OpenIABEventManager {
#pragma warning disable 67 // the stand-in never fires these (it never fails them, nor consumes)
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<string> restoreFailedEvent;
        public static event Action<Purchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;
#pragma warning restore 67
        public static event Action billingSupportedEvent;
        public static event Action<Inventory> queryInventorySucceededEvent;
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;
        public static event Action<string> transactionRestoredEvent;
        public static event Action restoreSucceededEvent;

        internal static void FireBillingSupported() {
            if (billingSupportedEvent != null) billingSupportedEvent();
        }

        internal static void FireQueryInventorySucceeded(Inventory inventory) {
            if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(inventory);
        }

        internal static void FirePurchaseSucceeded(Purchase purchase) {
            if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
        }

        internal static void FirePurchaseFailed(int code, string error) {
            if (purchaseFailedEvent != null) purchaseFailedEvent(code, error);
        }

        internal static void FireTransactionRestored(string sku) {
            if (transactionRestoredEvent != null) transactionRestoredEvent(sku);
        }

        internal static void FireRestoreSucceeded() {
            if (restoreSucceededEvent != null) restoreSucceededEvent();
        }
    }
}
