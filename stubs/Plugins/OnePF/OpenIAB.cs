// Stand-in for the OpenIAB billing plugin: billing is supported but nothing is ever paid; only a
// test's own call to CompletePurchaseForTest adds a purchase. Events fire before each call returns.
namespace OnePF {
    public class OpenIAB {
        public const int UnpaidErrorCode = -1005;

        // Kept for the process, like the store's record of what was bought.
        static readonly Inventory inventory = new Inventory();

        public static void init(Options options) {
            OpenIABEventManager.FireBillingSupported();
        }

        public static void queryInventory() {
            OpenIABEventManager.FireQueryInventorySucceeded(inventory);
        }

        public static void purchaseProduct(string sku, string payload = "") {
            OpenIABEventManager.FirePurchaseFailed(UnpaidErrorCode, "unpaid");
        }

        public static void restoreTransactions() {
            foreach (Purchase purchase in inventory.GetAllPurchases()) {
                OpenIABEventManager.FireTransactionRestored(purchase.Sku);
            }
            OpenIABEventManager.FireRestoreSucceeded();
        }

        public static void consumeProduct(Purchase purchase) {
            if (purchase != null && inventory.HasPurchase(purchase.Sku)) {
                inventory.Remove(purchase.Sku);
                OpenIABEventManager.FireConsumePurchaseSucceeded(purchase);
            } else {
                OpenIABEventManager.FireConsumePurchaseFailed("not owned");
            }
        }

        // For tests only: the store reports the sku as bought.
        public static void CompletePurchaseForTest(string sku) {
            Purchase purchase = new Purchase(sku, "");
            inventory.Add(purchase);
            OpenIABEventManager.FirePurchaseSucceeded(purchase);
        }
    }
}
