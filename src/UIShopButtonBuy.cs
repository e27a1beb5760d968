/*
 * Shows whether a shop product is already owned. ShopManager is asked for targetProductId on Start
 * and on every OnEnable. The button is disabled and relabelled with the sold text when the product
 * is owned, and shows the buy text otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class UIShopButtonBuy : MonoBehaviour 
{
    [SerializeField]
    private Text buttonText;

    [SerializeField]
    private GameObject coinsSpriteObject;

    [SerializeField]
    private string targetProductId = string.Empty;

    [SerializeField]
    private string productBuyText = "BUY";
    [SerializeField]
    private string productSoldText = "SOLD";

    private Button button;
    
    void Start()
    {
        RefreshStatus();
    }

    void OnEnable()
    {
        RefreshStatus();
    }

    private void RefreshStatus()
    {
        // OnEnable can run before Start, so the Button is fetched lazily on first use.
        // RequireComponent guarantees that the Button exists.
        if (button == null)
        {
            button = GetComponent<Button>();
        }

        bool isPurchased = ShopManager.main.IsProductPurchased(targetProductId);

        //buy button state
        button.interactable = !isPurchased;

        if (isPurchased)
        {
            coinsSpriteObject.SetActive(false);
            buttonText.text = productSoldText;

            // Once the coin icon is hidden, the text's anchored x is set to 0.
            RectTransform textTransform = buttonText.GetComponent<RectTransform>();
            Vector3 newValue = textTransform.anchoredPosition;
            newValue.x = 0;
            textTransform.anchoredPosition = newValue;
        }
        else
        {
            // This branch changes only the text and does not reactivate the coin icon.
            buttonText.text = productBuyText;
        }
    }
}
