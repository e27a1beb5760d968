// Stand-in for the OpenIAB plugin's data types: Inventory (the purchases a test completed; no sku
// has details), SkuDetails, Purchase and Options.
using System.Collections.Generic;

namespace OnePF {
    public class Inventory {
        readonly Dictionary<string, Purchase> purchases = new Dictionary<string, Purchase>();

        public SkuDetails GetSkuDetails(string sku) {
            return null;
        }

        public bool HasPurchase(string sku) {
            return sku != null && purchases.ContainsKey(sku);
        }

        public List<Purchase> GetAllPurchases() {
            return new List<Purchase>(purchases.Values);
        }

        internal void Add(Purchase purchase) {
            purchases[purchase.Sku] = purchase;
        }
    }

    public class SkuDetails {
        public string Price { get; }
    }

    public class Purchase {
        public string Sku { get; private set; }
        public string DeveloperPayload { get; private set; }

        public Purchase(string sku, string developerPayload) {
            Sku = sku;
            DeveloperPayload = developerPayload;
        }
    }

    public class Options {
    }
}
