// Stand-in for the OpenIAB billing plugin: billing is supported but nothing is ever paid; only a
// test's own call to CompletePurchaseForTest adds a purchase. Events fire before each call returns.
namespace OnePF {
    public class OpenIAB {
        public const int UnpaidErrorCode = -1005;

        // Kept for the process, like the store's record of what was bought: made on first use, so a
        // new start (which gives the game's statics, this one too, their first values) has none.
        static Inventory inventory;

        static Inventory Store {
            get { return inventory ?? (inventory = new Inventory()); }
        }

        public static void init(Options options) {
            OpenIABEventManager.FireBillingSupported();
        }

        public static void queryInventory() {
            OpenIABEventManager.FireQueryInventorySucceeded(Store);
        }

        public static void purchaseProduct(string sku, string payload = "") {
            OpenIABEventManager.FirePurchaseFailed(UnpaidErrorCode, "unpaid");
        }

        public static void restoreTransactions() {
            foreach (Purchase purchase in Store.GetAllPurchases()) {
                OpenIABEventManager.FireTransactionRestored(purchase.Sku);
            }
            OpenIABEventManager.FireRestoreSucceeded();
        }

        // For tests only: the store reports the sku as bought.
        public static void CompletePurchaseForTest(string sku) {
            Purchase purchase = new Purchase(sku, "");
            Store.Add(purchase);
            OpenIABEventManager.FirePurchaseSucceeded(purchase);
        }
    }
}
