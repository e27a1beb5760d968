/*
 * Holds the player's stock of three start boosts (red boots, blue boots, shield) and which of them
 * are active for the current run. Stock counts are loaded from SPlayerPrefs in Start and written
 * back after each change. The used flags live only in memory and are cleared by ResetUsingItems.
 * Boosts are identified by the strings "red_boots", "blue_boots" and "shield", and changes refresh
 * the UIManager boosts window. SpawnFlyObjects launches a flying effect for each boost marked
 * used.
 */
using UnityEngine;

public class BoostsController : MonoBehaviour
{
    public static BoostsController instance;
    public int redBootsCount;
    public int blueBootsCount;
    public int shieldsCount;
    /// <summary>
    /// Per-run flags: UseItem refuses a second use of the same boost while its flag is set, and
    /// FreeBoost only picks boosts whose flag is clear.
    /// </summary>
    public bool redBootsUsed;
    public bool blueBootsUsed;
    public bool shieldUsed;
    public bool notEnoughtMoneyWindowOpened;

    public GameObject redBootsFly;
    public GameObject blueBootsFly;
    public GameObject shieldFly;

    void Awake()
    {
        instance = this;
        notEnoughtMoneyWindowOpened = false;
    }

    void Start()
    {
        redBootsCount = SPlayerPrefs.GetInt("red_boots_count", 0);
        blueBootsCount = SPlayerPrefs.GetInt("blue_boots_count", 0);
        shieldsCount = SPlayerPrefs.GetInt("shields_count", 0);
        redBootsUsed = false;
        blueBootsUsed = false;
        shieldUsed = false;
    }

    void Update()
    {

    }

    /// <summary>
    /// A purchase costs 5 coins and consumes the boost at once. AddItem raises the stock and
    /// UseItem lowers it again, so the saved count ends unchanged while the used flag is set. With
    /// fewer than 5 coins nothing is bought; the not-enough-money window flag is raised and the
    /// deny sound plays.
    /// </summary>
    public void BuyItem(string type)
    {
        if (Logic.main._money >= 5)
        {
            Logic.main._money -= 5;
            SaveManager.SaveCurrentMoneyCount(Logic.main._money);

            AddItem(type);
            UseItem(type);
            SoundManager.main.PlayBuyBoost();
        }
        else
        {
            string title = "Not enought coins";
            string message = "You need " + (10 - Logic.main._money) + " coins, do you want to buy 140?";
            string p = "Buy";
            string n = "Cancel";
            notEnoughtMoneyWindowOpened = true;
            SoundManager.main.PlayBuyDeny();
        }
    }

    /// <summary>
    /// Choosing YES requests the store product with id "140"; either answer clears the window flag.
    /// </summary>
    private void onNotEnoughtMoneyDialogClose(AndroidDialogResult result)
    {
        switch (result)
        {
            case AndroidDialogResult.YES:
				ShopManager.main.BuyProduct("140");
                break;
            case AndroidDialogResult.NO:
                break;
        }
        notEnoughtMoneyWindowOpened = false;
    }

    public void AddItem(string type)
    {
        if (type == "red_boots")
        {
            redBootsCount++;
            SPlayerPrefs.SetInt("red_boots_count", redBootsCount);
        }
        if (type == "blue_boots")
        {
            blueBootsCount++;
            SPlayerPrefs.SetInt("blue_boots_count", blueBootsCount);
        }
        if (type == "shield")
        {
            shieldsCount++;
            SPlayerPrefs.SetInt("shields_count", shieldsCount);
        }
        // Saved once after whichever branch matched; an unrecognised type still saves and
        // refreshes without changing any count.
        SPlayerPrefs.Save();

        UIManager.instant.UpdateBoostsWindow();
    }

    public void UseItem(string type)
    {
        if (type == "red_boots")
        {
            // A repeat use returns before saving and refreshing, so each boost's stock is
            // decremented at most once per run.
            if (redBootsUsed)
                return;
            redBootsCount--;
            redBootsUsed = true;
            SPlayerPrefs.SetInt("red_boots_count", redBootsCount);
            AnalyticsTracker.Instance.StartBoostClicked(
                AnalyticsTracker.StartBoostTypes.StartBoots);
        }
        if (type == "blue_boots")
        {
            if (blueBootsUsed)
                return;
            blueBootsCount--;
            blueBootsUsed = true;
            SPlayerPrefs.SetInt("blue_boots_count", blueBootsCount);
            AnalyticsTracker.Instance.StartBoostClicked(
                AnalyticsTracker.StartBoostTypes.EndBoots);
        }
        if (type == "shield")
        {
            if (shieldUsed)
                return;
            shieldsCount--;
            shieldUsed = true;
            SPlayerPrefs.SetInt("shields_count", shieldsCount);
            AnalyticsTracker.Instance.StartBoostClicked(
                AnalyticsTracker.StartBoostTypes.Shield);
        }
        SPlayerPrefs.Save();

        UIManager.instant.UpdateBoostsWindow();
    }

    public void FreeBoost()
    {
        AnalyticsTracker.Instance.ShowVideoAdClicked(
            AnalyticsTracker.GamePlaceTypes.RunStart);
        // Rewards are granted only inside the callback passed to ShowVideoAd. A random boost not
        // yet used this run is added and used, which reports both its own boost event from UseItem
        // and a FreeBoost event. With all three already used, nothing is granted.
        AdsManager.Instance.ShowVideoAd(() =>
        {
            UIManager.instant.SetUIWithoutFree();

            var itemTypes = new System.Collections.Generic.List<string>();
            if (!redBootsUsed)
                itemTypes.Add("red_boots");
            if (!blueBootsUsed)
                itemTypes.Add("blue_boots");
            if (!shieldUsed)
                itemTypes.Add("shield");

            if (itemTypes.Count > 0)
            {
                // The int overload of Random.Range excludes its upper bound, so any index from 0
                // to Count - 1 can be chosen.
                var curItemTypeInd = UnityEngine.Random.Range(
                    0,
                    itemTypes.Count);
                if ((0 <= curItemTypeInd) &&
                    (curItemTypeInd < itemTypes.Count))
                {
                    var randomItemType = itemTypes[curItemTypeInd];
                    this.AddItem(randomItemType);
                    this.UseItem(randomItemType);
                    AnalyticsTracker.Instance.StartBoostClicked(
                        AnalyticsTracker.StartBoostTypes.FreeBoost);
                }
            }
        });
    }

    public void ResetUsingItems()
    {
        redBootsUsed = false;
        blueBootsUsed = false;
        shieldUsed = false;
    }

    /// <summary>
    /// Each effect is first placed 25 units above its label by parenting it there. It is then
    /// unparented, with Unity keeping its world position, and lifted 2100 units. Labels 0, 1 and 2
    /// belong to red boots, blue boots and shield.
    /// </summary>
    public void SpawnFlyObjects()
    {
        GameObject curFlyObj;
        if (redBootsUsed)
        {
            curFlyObj = (GameObject)Instantiate(redBootsFly);
            curFlyObj.transform.parent =
                UIManager.instant.boostsLabels[0].transform;
            curFlyObj.transform.localPosition = new Vector3(0, 25, -10);
            curFlyObj.transform.parent = null;
            curFlyObj.transform.localPosition += Vector3.up * 2100f;
        }
        if (blueBootsUsed)
        {
            curFlyObj = (GameObject)Instantiate(blueBootsFly);
            curFlyObj.transform.parent =
                UIManager.instant.boostsLabels[1].transform;
            curFlyObj.transform.localPosition = new Vector3(0, 25, -10);
            curFlyObj.transform.parent = null;
            curFlyObj.transform.localPosition += Vector3.up * 2100f;
        }
        if (shieldUsed)
        {
            curFlyObj = (GameObject)Instantiate(shieldFly);
            curFlyObj.transform.parent =
                UIManager.instant.boostsLabels[2].transform;
            curFlyObj.transform.localPosition = new Vector3(0, 25, -10);
            curFlyObj.transform.parent = null;
            curFlyObj.transform.localPosition += Vector3.up * 2100f;
        }
    }
}
