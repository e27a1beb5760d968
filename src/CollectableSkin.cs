/*
 * Slides in a progress card for a collected skin item, choosing its layout from the static type
 * set before the object is enabled. Type 0 is cherries, 1 is lighters, and 2 is a special bonus
 * whose sprite and kind also come from static fields. Enabling fills the count text and starts
 * Slide, which deactivates the object when done, so each enable replays the card. A completed
 * special set triggers a coin reward and resets its count.
 */
using System.Collections;

using Assets.CommonB.UI;

using UnityEngine;

public class CollectableSkin : MonoBehaviour
{
    public static Bonus.BonusType specialBonusType = Bonus.BonusType.UNKNOWN;

    public static CollectableSkin instance;

    /// <summary>
    /// Fetched in OnEnable; Slide moves the card by changing this anchor's indent.
    /// </summary>
    Anchor anchor;

    /*0 - cherry
     1 - lighter
     2 - special*/
    public static int type = 0;

    public static Sprite specialSprite;

    public GameObject cherryImage;
    public GameObject lighterImage;
    public GameObject cherrySkin;
    public GameObject lightersSkin;
    public TextMesh cherryText;
    public TextMesh lightersText;
    public TextMesh specialText;
    public SpriteRenderer specialImage;
    public GameObject skipText;

    [SerializeField]
    private Transform flyingCoinPrefab;
    [SerializeField]
    private Transform coinFlyTarget;
    [SerializeField]
    private AnimationCurve coinAlphaAnimationCurve;
    [SerializeField]
    private AnimationCurve coinScaleAnimationCurve;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start ()
    {

    }

    // Update is called once per frame
    void Update ()
    {

    }

    void OnEnable()
    {
        if (type == 0)
        {
            cherryImage.SetActive(true);
            lighterImage.SetActive(false);
            specialImage.gameObject.SetActive(false);
            cherrySkin.SetActive(true);
            lightersSkin.SetActive(false);
            cherryText.gameObject.SetActive(true);
            lightersText.gameObject.SetActive(false);
            specialText.gameObject.SetActive(false);

            // Cherry and lighter cards use a fixed maximum of 20, e.g. "13/20".
            cherryText.text = ShopManager.main.cherriesNumber.ToString() + "/20";
        }
        else if (type == 1)
        {
            cherryImage.SetActive(false);
            lighterImage.SetActive(true);
            specialImage.gameObject.SetActive(false);
            cherrySkin.SetActive(false);
            lightersSkin.SetActive(true);
            cherryText.gameObject.SetActive(false);
            lightersText.gameObject.SetActive(true);
            specialText.gameObject.SetActive(false);

            lightersText.text = ShopManager.main.lightersNumber.ToString() + "/20";
        }
        else if(type == 2) //special
        {
            specialImage.sprite = specialSprite;
            cherryImage.SetActive(false);
            lighterImage.SetActive(false);
            specialImage.gameObject.SetActive(true);
            cherrySkin.SetActive(false);
            lightersSkin.SetActive(false);
            cherryText.gameObject.SetActive(false);
            lightersText.gameObject.SetActive(false);
            specialText.gameObject.SetActive(true);

            int curVal = ShopManager.main.GetSpecialBonusCount(specialBonusType);
            int maxVal = ShopManager.main.GetSpecialBonusMaxCount(specialBonusType);
            specialText.text = string.Format("{0}/{1}", curVal, maxVal);

            // When the set is complete, FlyingCoin.TakeCoinReward is called with 5 toward
            // coinFlyTarget and ShopManager resets this bonus type, so later pickups start a new
            // set.
            if (curVal >= maxVal)
            {
                FlyingCoin.TakeCoinReward(5, transform, coinFlyTarget, flyingCoinPrefab, coinAlphaAnimationCurve, coinScaleAnimationCurve, Vector3.zero, Vector3.zero, 0f, true);
                ShopManager.main.ResetSpecialBonus(specialBonusType);
            }
        }

        anchor = gameObject.GetComponent<Anchor> ();
		// The card starts off to the right at x = 220; Slide overwrites y with 150 on its first
		// step.
		anchor.indent = new Vector2 (220, -150);
		StartCoroutine (Slide ());
    }

    IEnumerator Slide()
    {
        skipText.SetActive(false);
        // At 800 units per second the 310-unit trip from 220 to -90 takes about 0.39 s; x is then
        // snapped exactly to -90 before the 3 s hold.
        while (anchor.indent.x > -90)
        {
            anchor.indent = new Vector2(anchor.indent.x - Time.deltaTime * 800, 150);
            yield return null;
        }
        anchor.indent = new Vector2(-90, 150);

        yield return new WaitForSeconds(3);

        while (anchor.indent.x < 220)
        {
            anchor.indent = new Vector2(anchor.indent.x + Time.deltaTime * 800, 150);
            yield return null;
        }
        // Re-shows the skip text hidden at the start and hides the card until the next OnEnable.
        skipText.SetActive(true);
        gameObject.SetActive(false);
    }
}
