/*
 * Wraps OpenIAB billing in static state. Init attaches handlers to eleven billing events once and
 * starts the plugin; the billing-supported handler then queries the inventory, and a successful
 * query stores it for GetPrice and IsProductPurchased. BuyProduct keeps a single callback and
 * starts the purchase, and the success handler runs that callback and sets the shop's purchase
 * flag. Until an inventory query succeeds, price lookups return null and purchase checks return
 * false. The GooglePlayInAppManager component has no behaviour.
 */
using UnityEngine;
using OnePF;
public class GooglePlayInAppManager : MonoBehaviour {

}

public class PurchasesManager: MonoBehaviour
{

    
    public delegate void PurchasesAction();
    /// <summary>
    /// Holds a single callback: each BuyProduct call overwrites it, and it stays set after it runs.
    /// </summary>
    static PurchasesAction purchases_action = null;
    public static string GetPrice(string sku)
    {
        // Returns null both before Init and before an inventory query has succeeded, so callers
        // must handle a missing price.
        if(Initialized)
        {
            
            if (_inventory != null)
            {
               SkuDetails sk= _inventory.GetSkuDetails(sku);
                Debug.Log(sk.ToString());
               return sk.Price;      
            }
            else
            return null;
        }
        return null;
    }
    public static void BuyProduct(string sku, PurchasesAction action)
    {
        Debug.Log("Buy product:"+sku);
        purchases_action = action;
        // The result arrives later through OnPurchaseSucceded or OnPurchaseFailed, and only the
        // success path runs the stored action.
        OpenIAB.purchaseProduct(sku);
    }
  
    public static bool IsProductPurchased(string sku)
    {
        // Answers from the cached inventory, so the result reflects the last successful query
        // rather than a fresh check with the store.
        if (_inventory != null)
            return _inventory.HasPurchase(sku);
        else
            return false;
    }

    static Inventory _inventory;
    
    static bool Restored = false;
    /// <summary>
    /// Set by Init; it makes repeated Init calls return early and lets RestorePurchases go ahead.
    /// </summary>
    static bool Initialized = false;


	public static void RestorePurchases()
	{
        // A restore is requested only after Init has run; before that, the call does nothing.
        if(!Restored)
        {
            if(Initialized)
            {
                Debug.Log("Restore purcase");
                OpenIAB.restoreTransactions();
            }
        }
	}

	public static void Init()
	{
        if (Initialized)
            return;
        // The flag is set before the handlers are attached, so a second Init call cannot attach
        // them twice.
        Initialized = true;
        OpenIABEventManager.billingSupportedEvent += OnBillingSupported;
        OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupported;
        OpenIABEventManager.queryInventorySucceededEvent += OnQueryInventorySucceeded;
        OpenIABEventManager.queryInventoryFailedEvent += OnQueryInventoryFailed;
        OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceded;
        OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailed;
        OpenIABEventManager.consumePurchaseSucceededEvent += OnConsumePurchaseSucceeded;
        OpenIABEventManager.consumePurchaseFailedEvent += OnConsumePurchaseFailed;
        OpenIABEventManager.transactionRestoredEvent += OnTransactionRestored;
        OpenIABEventManager.restoreSucceededEvent += OnRestoreSucceeded;
        OpenIABEventManager.restoreFailedEvent += OnRestoreFailed;
        // The plugin starts only after every handler is attached, so the billing-supported event
        // that triggers the inventory query has a listener.
        OpenIAB.init(new Options());
	}
	
	private bool VerifyDeveloperPayload( string developerPayload)
	{
		return true;
	}

    #region IAB Events

    static void OnBillingSupported()
    {
        Debug.Log("Billing is supported");
        // The inventory query is chained from here, so cached prices and purchases exist only when
        // billing is supported.
        OpenIAB.queryInventory();
      
    }

    static void OnBillingNotSupported(string error)
    {
        Debug.Log("Billing not supported: " + error);
    }

    static void OnQueryInventorySucceeded(Inventory inventory)
    {
        Debug.Log("Query inventory succeeded: " + inventory);
        if(inventory!=null)
        {
            
            _inventory = inventory;
           // A purchase of any product sets the shop flag; this handler never clears it.
           if(_inventory.GetAllPurchases().Count>0)
           {
               ShopManager.HasSomeInAppPurchaseDone = true;
           }
        }
    }

    static void OnQueryInventoryFailed(string error)
    {
        Debug.Log("Query inventory failed: " + error);
    }

    static void OnPurchaseSucceded(Purchase purchase)
    {
        Debug.Log("Purchase succeded: " + purchase.Sku + "; Payload: " + purchase.DeveloperPayload);
        if(purchases_action!=null)
        {
            // Runs the callback from the most recent BuyProduct call, then sets the shop flag.
            purchases_action();
        }
        ShopManager.HasSomeInAppPurchaseDone = true;
    }

    static void OnPurchaseFailed(int errorCode, string error)
    {
        Debug.Log("Purchase failed: " + error);
    }

    static void OnConsumePurchaseSucceeded(Purchase purchase)
    {
        Debug.Log("Consume purchase succeded: " + purchase);
    }

    static void OnConsumePurchaseFailed(string error)
    {
        Debug.Log("Consume purchase failed: " + error);
    }

    public static void OnTransactionRestored(string sku)
    {
        Debug.Log("Transaction restored: " + sku);
    }

    static void OnRestoreSucceeded()
    {
        Debug.Log("Transactions restored successfully");
    }

    static void OnRestoreFailed(string error)
    {
        Debug.Log("Transaction restore failed: " + error);
    }

    #endregion
}
