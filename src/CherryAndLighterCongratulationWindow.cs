/*
 * Shows the congratulation window for the collectable just picked up, with a lighter taking
 * precedence over a cherry, and displays its count out of 20. Below 20 the share button is
 * offered; at 20 or more the unlock button is offered. Both collected flags are cleared on every
 * enable, so the next showing falls back to cherry unless a lighter is collected again.
 */
using UnityEngine;

public class CherryAndLighterCongratulationWindow : MonoBehaviour
{
    public static CherryAndLighterCongratulationWindow instance;

    public int type;

    public GameObject cherryCharacter;
    public GameObject lighterCharacter;
    public TextMesh cherryText;
    public TextMesh lighterText;

    public GameObject shareButton;
    public GameObject unlockButton;

    // Use this for initialization
    void Awake ()
    {
        instance = this;
    }

    void Start ()
    {

    }

    void Update ()
    {

    }

    void OnEnable()
    {
        int val = 0;
        int valMax = 20;
        if (Logic.main.lighterCollected)
        {
            // Only 7 and 1 are assigned here; any value other than 1 selects the lighter layout.
            type = 7;
        }
        else
        {
            type = 1;
        }

        if (type == 1)
        {
            cherryCharacter.SetActive(true);
            lighterCharacter.SetActive(false);
            val = ShopManager.main.cherriesNumber;
            cherryText.text = string.Format("{0}/{1}", val, valMax); 
        }
        else
        {
            cherryCharacter.SetActive(false);
            lighterCharacter.SetActive(true);
            val = ShopManager.main.lightersNumber;
            lighterText.text = string.Format("{0}/{1}", val, valMax);
        }

        if (val < valMax)
        {
            shareButton.SetActive(true);
            unlockButton.SetActive(false);
        }
        else
        {
            shareButton.SetActive(false);
            unlockButton.SetActive(true);
        }

        Logic.main.cherryCollected = false;
        Logic.main.lighterCollected = false;
    }
}
