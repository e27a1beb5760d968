// Progress and shop: missions, shop, boosts, daily rewards, delete saves, through the
// start's scene and commands; a returning player's saves are written to the prefs file first.
using System;
using System.IO;
using System.Linq;
using OnePF;
using Xunit;

public class ProgressTests {
    // A start on a prefs file holding these ints (a player past the tutorial, today's gift taken).
    static string Start(params (string key, int value)[] prefs) {
        DateTime d = DateTime.Now;
        // GroupBy keeps each key's first position, and Last takes the later value, so a caller's
        // pair overrides a default: for example, ("Tutorial_Completed", 0) replaces the 1.
        var all = new[] { ("Tutorial_Completed", 1), ("last_reward_day", d.Day), ("last_reward_month", d.Month),
            ("last_reward_year", d.Year), ("last_reward_stage", 0) }.Concat(prefs)
            .GroupBy(p => p.Item1).Select(g => g.Last());
        // The path is set before starting with keepPrefs: true, so Play.Start loads this written
        // file instead of creating a new one.
        Play.PrefsPath = Path.Combine(Path.GetTempPath(), "runner-progress-" + Guid.NewGuid().ToString("N") + ".prefs");
        // Each line holds the mark "i", the key and the value, separated by tabs.
        File.WriteAllText(Play.PrefsPath, string.Concat(all.Select(p => "i\t" + p.Item1 + "\t" + p.Item2 + "\n")));
        Play.Start(keepPrefs: true);
        // The 5 s covers the boot, and the screen is returned so callers can look for the gift
        // window.
        return Play.Do("run 5", "show");
    }

    static (string, int)[] LastReward(int daysAgo, int stage) {
        // AddDays handles month and year boundaries: one day before the 1st gives the last day of
        // the month before.
        DateTime d = DateTime.Now.AddDays(-daysAgo);
        return new[] { ("last_reward_day", d.Day), ("last_reward_month", d.Month), ("last_reward_year", d.Year), ("last_reward_stage", stage) };
    }

    /// <summary>
    /// Opens the skip window for the task and shows it, then buys the skip and shows the result;
    /// both screens are returned joined.
    /// </summary>
    static string Skip(int task) => Play.Do("press UIManager SkipTask " + task, "run 1", "show", "press UIManager SkipTaskWindowBuy", "run 2", "show");

    /// <summary>
    /// Starts a run and closes the missions window; `after` sets how long it runs before the screen
    /// is shown.
    /// </summary>
    static string ToRun(string after = "run 3") => Play.Do("press MainMenuController Play", "run 1", "press UIManager HideMissionsOnStart", after, "show");

    [Fact]
    public void MissionsSkipTapAndLevelUpAfterDeath() {
        Start(("MoneyCount", 20));
        Assert.Contains("Task3: Taps: 0 / 30", Play.Do("press MainMenuController Play", "run 1", "show"));
        // The skip costs 5 coins and completes Task1 outright at 300 / 300; [\s\S]* spans the
        // lines between.
        Assert.Matches(@"SKIP THIS TASK FOR 5 COINS\?[\s\S]*Task1: Meters: 300 / 300", Skip(1));
        Skip(2);
        Play.Do("press UIManager HideMissionsOnStart", "run 4", "press UIManager CloseBoostsWindow", "run 2");
        // 32 taps exceed the target of 30, so the task unlocks and shows the real count.
        Assert.Contains("Unlocked! Taps: 32 of 30", Play.Do(Enumerable.Repeat("tap", 32).Append("show").ToArray()));
        Assert.Contains("Level: 2", Play.Do("run 60", "show"));
        // Hiding the missions after the run opens the level-up window, which pays 3 coins.
        Assert.Matches(@"LevelUpWindow\s+Title: LEVEL UP!\s+Coins: 3", Play.Do("press UIManager HideMissions", "run 2", "show"));
        int money = Logic.main._money;
        Play.Do("press UIManager AfterLevelUP", "run 1");
        Assert.Equal(money + 3, SPlayerPrefs.GetInt("MoneyCount"));
        // The saved level is 1 while the screen shows "Level: 2".
        Assert.Equal(1, SPlayerPrefs.GetInt("Current_Level"));
    }

    [Fact]
    public void SkipShortfallAndThreeSkipsLevelUpOnceAnd5000mReward() {
        Start(("MoneyCount", 17));
        Play.Do("press MainMenuController ShowMissionWindow", "run 1");
        // 17 coins pay for three 5-coin skips and leave 2.
        Skip(1);
        Skip(2);
        string third = Skip(3);
        // Skipping all three tasks raises the level right away.
        Assert.Contains("Level: 2", third);
        Assert.Matches(@"LevelUpWindow\s+Title: LEVEL UP!\s+Coins: 3", Play.Do("press UIManager HideMissionsOnStart", "run 2", "show"));
        Play.Do("press UIManager AfterLevelUP", "run 1");
        // 2 left after the skips, plus 3 from the level-up, gives 5.
        Assert.Equal(2 + 3, SPlayerPrefs.GetInt("MoneyCount"));
        // Too few coins: the not-enough-coins window with the shortfall, no skip window.
        Start(("MoneyCount", 3));
        string shortfall = Play.Do("press MainMenuController ShowMissionWindow", "run 1", "press UIManager SkipTask 1", "run 1", "show");
        // 3 coins against a 5-coin skip leaves a shortfall of 2.
        Assert.Contains("Text: not enough 2 coins!", shortfall);
        Assert.DoesNotContain("SKIP THIS TASK", shortfall);

        // The first run past 5000 m pays 50 coins once (the distance is put just short of it).
        Start(("MoneyCount", 0));
        ToRun();
        Play.Do("press UIManager CloseBoostsWindow", "run 1");
        // Setting the distance just under 5000 means the next 3 s cross it; the money only has to
        // reach 50, since coins picked up on the way may add more.
        Logic.main._distance = 4999;
        Play.Do("run 3");
        Assert.True(Logic.main._money >= 50);
        Assert.Equal(1, SPlayerPrefs.GetInt("task5000m"));
    }

    [Fact]
    public void ShopSkinsPagingAndChoiceSaved() {
        Start(("MoneyCount", 1000));
        Play.Do("press UIManager ShowShopWindow mainMenu", "run 2", "press ShopManager SetActiveSkins");
        // Two NextSkin presses from the skins page reach Skin2, priced at 300.
        Assert.Matches(@"Skin2\s+Name: Furer\s+Buy: BUY 300", Play.Do("press ShopManager NextSkin", "press ShopManager NextSkin", "show"));
        // 1000 − 300 = 700.
        Assert.Matches(@"Used: USED[\s\S]*Coins: 700", Play.Do("press ShopManager BuySkin 2", "run 1", "show"));
        // Ammon needs level 4 and 20 cherries: at level 1 nothing changes.
        string ammon = Play.Do("press ShopManager PreviousSkin", "press ShopManager BuySkin 1", "run 1", "show");
        Assert.Matches(@"Buy: LEVEL 4 AND 20 CHERRIES[\s\S]*Coins: 700", ammon);
        // Two PreviousSkin presses back from Ammon reach Funny, so the paging wraps around.
        Assert.Contains("Name: Funny", Play.Do("press ShopManager PreviousSkin", "press ShopManager PreviousSkin", "show"));
        Play.Do("press ShopManager BuySkin 601", "press ShopManager ChooseSkin 2", "run 1");
        // BuySkin 601 took another 300: 700 − 300 = 400.
        Assert.Equal(400, SPlayerPrefs.GetInt("MoneyCount"));
        // A new start on the same prefs checks that the purchase and the choice were saved.
        Play.Start(keepPrefs: true);
        Play.Do("run 5", "press UIManager ShowShopWindow mainMenu", "run 2", "press ShopManager SetActiveSkins");
        Assert.Matches(@"Skin2\s+Name: Furer\s+Used: USED", Play.Do("press ShopManager NextSkin", "press ShopManager NextSkin", "show"));
        Assert.Matches(@"Skin6\s+Name: Space\s+Use: USE", Play.Do("press ShopManager NextSkin", "press ShopManager NextSkin", "press ShopManager NextSkin",
            "press ShopManager NextSkin", "show"));
    }

    [Fact]
    public void UpgradesFirstFreeThenPricesFiveAtMost() {
        Start(("MoneyCount", 10000));
        Play.Do("press UIManager ShowShopWindow mainMenu", "run 2", "press ShopManager SetActiveUpgrades", "run 1");
        // The first upgrade level is free.
        Assert.Contains("Coins / Price: free", Play.Do("show"));
        int[] prices = Play.Get<ShopManager>().coinsPrices;
        Assert.Contains("Coins / Price: " + prices[1], Play.Do("press ShopManager BuyUpgrade coins", "run 1", "show"));
        // The free level left the coins untouched.
        Assert.Equal(10000, SPlayerPrefs.GetInt("MoneyCount"));
        // Of these five presses, four buy levels 2 to 5 at prices[1] to prices[4], and the fifth
        // finds the upgrade at max and changes nothing.
        for (int i = 0; i < 5; i++) {
            Play.Do("press ShopManager BuyUpgrade coins", "run 1");
        }
        Assert.Contains("Coins / Price: max", Play.Do("show"));
        Assert.Equal(5, SPlayerPrefs.GetInt("upgrade_coins"));
        Assert.Equal(10000 - prices.Skip(1).Take(4).Sum(), SPlayerPrefs.GetInt("MoneyCount"));
    }

    [Fact]
    public void StarterPackOnceAndCoinPacksOnlyWhenPaid() {
        Start(("MoneyCount", 1200));
        Play.Do("press UIManager ShowShopWindow mainMenu", "run 2");
        string sold = Play.Do("press ShopManager BuyStarterPackForCoins", "run 1", "show");
        Assert.Contains("StarterPackSold: SOLD", sold);
        // The starter pack costs 500 coins: 1200 − 500 = 700.
        Assert.Equal(700, SPlayerPrefs.GetInt("MoneyCount"));
        // A second purchase is refused, and the coins stay at 700.
        Play.Do("press ShopManager BuyStarterPackForCoins", "run 1");
        Assert.Equal(700, SPlayerPrefs.GetInt("MoneyCount"));
        Assert.Equal(4, SPlayerPrefs.GetInt("ChoosenSkinIndex"));

        // Coin packs go to the billing stand-in: unpaid, no coins; a completed purchase pays.
        Start(("MoneyCount", 100));
        // 100 coins are too few for the starter pack, and BuyProduct only asks for payment, so the
        // money stays at 100.
        Play.Do("press UIManager ShowShopWindow mainMenu", "run 2", "press ShopManager BuyStarterPackForCoins", "press ShopManager BuyProduct 140", "run 1");
        Assert.Equal(100, Logic.main._money);
        OpenIAB.CompletePurchaseForTest(Flags.IN_APP_140_COINS);
        // The completed purchase pays 140: 100 + 140 = 240.
        Assert.Equal(240, SPlayerPrefs.GetInt("MoneyCount"));
        Play.Start(keepPrefs: true);
        // The purchase is completed right after a restart, before the 5 s boot runs.
        OpenIAB.CompletePurchaseForTest(Flags.IN_APP_SPECIAL_OFFER);
        Assert.Contains("SpecialOffer / Text: SOLD", Play.Do("run 5", "press UIManager ShowShopWindow mainMenu", "run 2", "show"));
        // The special offer is marked sold but adds no coins.
        Assert.Equal(240, Logic.main._money);
    }

    [Fact]
    public void BoostsBuyUseCountsAndSkinBoost() {
        Start(("MoneyCount", 7), ("red_boots_count", 1));
        Assert.Matches(@"RedBoots\s+Use: USE\s+Count: 1", ToRun());
        // The shield costs 5, and buying it leaves 2 coins, too few for blue boots at 5.
        string used = Play.Do("press BoostsController UseItem red_boots", "press BoostsController BuyItem shield",
            "press BoostsController BuyItem blue_boots", "show");
        Assert.Matches(@"RedBoots\s+Used: USED\s+Count: 1", used);
        Assert.Matches(@"Shield\s+Used: USED\s+Count: 1", used);
        Assert.Matches(@"BlueBoots\s+Buy: BUY 5\s+Count: 0", used);
        Assert.Equal(2, SPlayerPrefs.GetInt("MoneyCount"));
        // Using the red boots takes them from the saved count, while the screen still shows 1.
        Assert.Equal(0, SPlayerPrefs.GetInt("red_boots_count"));
        // Without withServer, Play.Start points the game at port 1 on loopback, so the free boost
        // finds no connection.
        Assert.Contains("NetworkWindow / Title: NO CONNECTION", Play.Do("press BoostsController FreeBoost", "run 1", "show"));

        // Sigmund brings the shield: it counts as used without a purchase.
        Start(("SkinSigmund", 1), ("ChoosenSkinIndex", 5));
        // ChoosenSkinIndex 5 with SkinSigmund owned selects that skin.
        Assert.Matches(@"Shield\s+Used: USED", ToRun());
    }

    [Fact]
    public void DailyRewardNextDayPaysTheNextGift() {
        Assert.Contains("TAP A GIFT!", Start(LastReward(1, 0)));
        string claimed = Play.Do("press DailyRewards OpenGift", "run 1", "press DailyRewards Claim", "run 3", "show");
        // The second gift, at stage 0 the day before, pays 5 coins.
        Assert.Contains("Text: you recieved 5 coins", claimed);
        // The coin line must end right after 5, so a value like 50 does not match.
        Assert.Matches(@"Coins: 5(\n|$)", claimed);
        Assert.Equal(1, SPlayerPrefs.GetInt("last_reward_stage"));
    }

    [Fact]
    public void DailyRewardOncePerDayResetAfterMissedDayNotInTutorial() {
        // Taken today: straight to the menu.
        Assert.DoesNotContain("TAP A GIFT!", Start());
        // A missed day: back to the first gift (3 coins) whatever the streak was.
        Start(LastReward(2, 5));
        // The streak at stage 5 is dropped, and the first gift pays 3 coins.
        Play.Do("press DailyRewards OpenGift", "run 1", "press DailyRewards Claim", "run 3");
        Assert.Equal(3, SPlayerPrefs.GetInt("MoneyCount"));
        Assert.Equal(0, SPlayerPrefs.GetInt("last_reward_stage"));
        // Before the tutorial is done: no gift.
        Assert.DoesNotContain("TAP A GIFT!", Start(LastReward(1, 0).Append(("Tutorial_Completed", 0)).ToArray()));
    }

    [Fact]
    public void DeleteSavesClearsProgressAndReloads() {
        Start(("MoneyCount", 500), ("Current_Level", 3), ("Achivments_Taps", 20), ("upgrade_shield", 2));
        string after = Play.Do("press SaveManager DeleteSaves", "run 2", "show");
        // After the reload, the menu shows level 1 and 0 coins.
        Assert.Matches(@"Level: 1\s[\s\S]*Coins: 0(\n|$)", after);
        Assert.Equal(0, SPlayerPrefs.GetInt("Current_Level") + SPlayerPrefs.GetInt("MoneyCount") + SPlayerPrefs.GetInt("Tutorial_Completed")
            + SPlayerPrefs.GetInt("Achivments_Taps"));
        // The level and achievement values in memory are reset as well as the saved ones.
        Assert.Equal(0, UpgradesManager.instance.shieldCurrent + Achivments.main.currentLevel);
    }
}
