/*
 * Runs the in-game shop: skins, upgrade levels, coin packs, the starter pack, collected cherries
 * and lighters, and seasonal bonus counters, all stored through SPlayerPrefs. Init publishes the
 * instance as main and starts PurchasesManager; PostInit then caches Logic.main and rebuilds the
 * skin, upgrade, item and full-version UI from saved values, so Init must come before PostInit.
 * Coin purchases check Logic.main._money, subtract the price and save the balance through
 * SaveManager.SaveCurrentMoneyCount. Skin state lives in skinAvailable and choosenSkin and is
 * mirrored in the skinsState sprites and use/used buttons, which SetSkinAvailable and ChooseSkin
 * keep in step. Update copies the balance into coinsText every tenth frame.
 */
#pragma warning disable 0067
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class ShopManager : MonoBehaviour
{
    /// <summary>
    /// Coin price shared by BuyFullVersion and BuyStarterPackForCoins.
    /// </summary>
    public const int STARTER_PACK_COINS_COST = 500;

    /// <summary>
    /// SPlayerPrefs key for the flag that PostInit sets after the paid-version first-run unlock, so
    /// that unlock happens once.
    /// </summary>
    private const string PREFS_PAID_APP_FIRST_RUN = "pdappfirstrun";
    /// <summary>
    /// SPlayerPrefs key behind HasSomeInAppPurchaseDone; nonzero means set.
    /// </summary>
    private const string PREFS_SOME_IN_APP_DONE = "sminpdone";

    /// <summary>
    /// Cached from Logic.main in PostInit; Update reads it, so PostInit must have run before the
    /// first Update.
    /// </summary>
    Logic logic;
    /// <summary>
    /// BuySkipTask passes this value to Achivments.main.SkipTask after charging, so it must be set
    /// before the skip purchase is confirmed.
    /// </summary>
    public int skipTaskNum; // номер задания которое пропускают, если включить обычный режим выполнения заданий без пропуска
    /// <summary>
    /// Set in Init; UpdateUpgradesUI reads main.choosenSkin through it.
    /// </summary>
    public static ShopManager main;
    public Text coinsText; // количество денег в магазине	

    public GameObject[] coinsObjects; // монеты над главной монетой (в магазине)
    public GameObject[] freeObjects;
    /// <summary> Панель с всем в магазине (надпись "Аватарки 4 / 9", монетки, стрелочки и пр.). То есть то, что не прижато к боку окна магазина. </summary>
    public GameObject[] skinsObjects;
    public GameObject[] upgradeObjects; // содержимое панела улучшений (бронь, осколки и т.д)
    public GameObject[] prices; // монетки над главной монетой (в магазине)
    public bool nextStateCoins; // состояние shop = true, upgrade = false

    /// <summary>
    /// NextSkin, PreviousSkin and ShowSkinTab switch between these by index, keeping exactly one
    /// active.
    /// </summary>
    public GameObject[] skinsPanels; // панели с выбором скинов (panel 1-панель с картинками 4 первых, 2-5 остальные)
    /// <summary>
    /// SetActiveSkins hides entry 2 and SetActiveUpgrades hides entry 3, so at least four entries
    /// are needed.
    /// </summary>
    public GameObject[] underlines; // желтые полоски сверху панелей с бок. кнопками
    /// <summary>
    /// Reset to 0 by SetActiveSkins; SetActiveUpgrades leaves it as it is.
    /// </summary>
    int currentSkinPanel; // открытая в данный момент панель с выбором скинов (индексация с 0)

    public Sprite lockedSkinSprite; // спрайт замка	
    public Sprite availableSkinSprite; // скин который доступен для покупки
    public Sprite choosenSkinSprite; //спрайт выбранного скина

    /// <summary>
    /// Indexed by skin index 0 to 7, like useButtons and usedButtons, so each needs eight entries.
    /// </summary>
    public Image[] skinsState; // спрайты фоновых картинок скинов (в зоне выбора скинов)	
    /// <summary>
    /// SetSkinAvailable hides the entry for an unlocked skin other than 0.
    /// </summary>
    public GameObject[] buttons; // все кнопки
    public GameObject[] useButtons, usedButtons; // use, used
    public GameObject specialOfferBuyButton;
    public GameObject specialOfferSoldButton;

    /// <summary>
    /// Allocated with eight entries in PostInit; entry 0 is always set true there.
    /// </summary>
    bool[] skinAvailable; // доступен ли скин
    /// <summary>
    /// Saved under "ChoosenSkinIndex" and used directly as an index into the skin arrays, so it
    /// must stay within 0 to 7.
    /// </summary>
    public int choosenSkin; // индекс выбранного скина

    // Цены улучшений
    public int[] redBootsPrices;
    /// <summary>
    /// All four price arrays are indexed by the current upgrade level 0 to 4; level 5 is the
    /// maximum and is never used as an index, so five entries each are enough.
    /// </summary>
    public int[] blueBootsPrices;
    public int[] coinsPrices;
    public int[] shieldPrices;

    // Шкалы улучшений
    public GameObject[] redBootsProgress;
    /// <summary>
    /// UpdateUpgradesUI loops over redBootsProgress.Length and indexes all six bar arrays with the
    /// same counter, so they need matching lengths; the Extra arrays are also indexed by a level
    /// from 0 to 4.
    /// </summary>
    public GameObject[] redBootsProgressExtra;
    public GameObject[] blueBootsProgress;
    public GameObject[] blueBootsProgressExtra;
    public GameObject[] coinsProgress;
    public GameObject[] shieldProgress;

    // Тексты цен улучшений
    public Text redBootsPricesText;
    /// <summary>
    /// Each price text shows the next level's price, "max" at level 5, or "free" on all four until
    /// the first upgrade is bought.
    /// </summary>
    public Text blueBootsPricesText;
    public Text coinsPricesText;
    public Text shieldPricesText;


    /// <summary>
    /// Loaded from "cherries_number"; skin 1 unlocks at 20 once level 4 is reached.
    /// </summary>
    public int cherriesNumber; // количество черешен
    /// <summary>
    /// Loaded from "lighters_number"; skin 7 unlocks at 20 once level 6 is reached.
    /// </summary>
    public int lightersNumber; // количество зажигалок
    public Text cherriesText; // количество черешен
    public Text lightersText; // количество зажигалок

    /// <summary>
    /// Visible while the level is below 4 and pulsed by ScaleLevelText when skin 1 is tapped too
    /// early; funnyLevelText does the same for level 6 and skin 7.
    /// </summary>
    public GameObject ammonLevelText; // текст с надписью - "уровень 4 достигнут"
    public GameObject funnyLevelText; // текст с надписью - "уровень 6 достигнут"

    public Text invitedFriendsText; // текст с количеством приглашенных друзей

    /// <summary>
    /// Loaded from "full_version_bought" in PostInit and set by FullVersionBought;
    /// BuyStarterPackForCoins returns early while it is true.
    /// </summary>
    public bool fullVersionBought; // куплена ли полная версия (убрать рекламу и сделать не спотифай черепашек)

    /// <summary>
    /// Returns false; PostInit's first-run unlock block runs only when this is true.
    /// </summary>
    public static bool IsPaidAppVersion
    {
        get { return false; }
    }

    /// <summary>
    /// Returns Application.bundleIdentifier.
    /// </summary>
    public static string ApplicationStoreId
    {
        get { return Application.bundleIdentifier; }
    }

    public static bool HasSomeInAppPurchaseDone
    {
        get { return SPlayerPrefs.GetInt(PREFS_SOME_IN_APP_DONE, 0) != 0; }
        // Any assignment stores 1 and saves at once, so from then on the getter returns true, also
        // in later sessions.
        set
        {
            SPlayerPrefs.SetInt(PREFS_SOME_IN_APP_DONE, 1);
            SPlayerPrefs.Save();
        }
    }


    /// <summary>
    /// Must run before PostInit and before any code that reads ShopManager.main.
    /// </summary>
    public void Init()
    {
        main = this;
        PurchasesManager.Init();
    }

    /// <summary>
    /// Rebuilds shop UI state from saved values; needs Logic.main and Achivments.main to exist and
    /// main to be set by Init.
    /// </summary>
    public void PostInit()
    {
        logic = Logic.main;

        // Заполнение массива о возможности выбрать скин
        skinAvailable = new bool[8];
        // Skin 0 is the base skin and is always unlocked; this must follow the allocation of
        // skinAvailable.
        SetSkinAvailable(0);
        // Read before the unlock checks, but its sprite is set only after them (see below).
        choosenSkin = SPlayerPrefs.GetInt("ChoosenSkinIndex", 0); // выбранный скин

        // Skins 1 to 7 follow the same pattern: a stored 0 marks the skin locked with the lock
        // sprite, anything else unlocks it through SetSkinAvailable.
        if (SPlayerPrefs.GetInt("SkinAmmon", 0) == 0)
        {
            skinAvailable[1] = false;
            skinsState[1].sprite = lockedSkinSprite;
        }
        else
        {
            SetSkinAvailable(1);
        }

        if (SPlayerPrefs.GetInt("SkinFurer", 0) == 0)
        {
            skinAvailable[2] = false;
            skinsState[2].sprite = lockedSkinSprite;
        }
        else
        {
            SetSkinAvailable(2);
        }

        if (SPlayerPrefs.GetInt("SkinGroovy", 0) == 0)
        {
            skinAvailable[3] = false;
            skinsState[3].sprite = lockedSkinSprite;
        }
        else
        {
            SetSkinAvailable(3);
        }

        if (SPlayerPrefs.GetInt("SkinSpeedy", 0) == 0)
        {
            skinAvailable[4] = false;
            skinsState[4].sprite = lockedSkinSprite;
        }
        else
        {
            SetSkinAvailable(4);
        }

        if (SPlayerPrefs.GetInt("SkinSigmund", 0) == 0)
        {
            skinAvailable[5] = false;
            skinsState[5].sprite = lockedSkinSprite;
        }
        else
        {
            SetSkinAvailable(5);
        }

        if (SPlayerPrefs.GetInt("SkinSpace", 0) == 0)
        {
            skinAvailable[6] = false;
            skinsState[6].sprite = lockedSkinSprite;
        }
        else
        {
            SetSkinAvailable(6);
        }

        if (SPlayerPrefs.GetInt("SkinFunny", 0) == 0)
        {
            skinAvailable[7] = false;
            skinsState[7].sprite = lockedSkinSprite;
        }
        else
        {
            SetSkinAvailable(7);
        }

        // Must come after every SetSkinAvailable call above, because SetSkinAvailable would reset
        // the chosen skin's sprite to the available one.
        skinsState[choosenSkin].sprite = choosenSkinSprite; // устанавливаем используемый скин
        useButtons[choosenSkin].SetActive(false); // иначе при начальном старте можно нажать use на используемом скине
        usedButtons[choosenSkin].SetActive(true);

        // Skins 3, 4 and 6 are the three that FullVersionBought unlocks; owning all of them,
        // however obtained, shows the offer as sold.
        if (skinAvailable[3] && skinAvailable[4] && skinAvailable[6])
        {
            specialOfferBuyButton.SetActive(false);
            specialOfferSoldButton.SetActive(true);
        }

        // Reads main.choosenSkin to decide on the Extra bars, so it relies on Init and on
        // choosenSkin being loaded above.
        UpdateUpgradesUI(); // отображение улучшений по уровням

        // Заполнение количества черешен и зажигалок и приглашенных в друзья врагов
        cherriesNumber = SPlayerPrefs.GetInt("cherries_number", 0);
        lightersNumber = SPlayerPrefs.GetInt("lighters_number", 0);
        UpdateItemsNumbers();
        UpdateLevelsTexts();
        UpdateFriendsCount();

        // Полная версия куплена?
        if (SPlayerPrefs.GetInt("full_version_bought", 0) == 0) { fullVersionBought = false; }
        else { fullVersionBought = true; }

        // The flag is written and saved before FullVersionBought runs; setOtherSkin false unlocks
        // skins 3, 4 and 6 without changing the chosen skin.
        if (IsPaidAppVersion)
        {
            bool firstRun = SPlayerPrefs.GetInt(PREFS_PAID_APP_FIRST_RUN, 0) == 0;
            if (firstRun)
            {
                SPlayerPrefs.SetInt(PREFS_PAID_APP_FIRST_RUN, 1);
                SPlayerPrefs.Save();

                FullVersionBought(setOtherSkin: false);
            }
        }
    }

    /// <summary>
    /// Counts frames for Update; the text refreshes when the count is a multiple of 10, e.g. at
    /// frames 10, 20 and 30.
    /// </summary>
    int updateFramesSkipCounter = 0;
    void Update()
    {
        updateFramesSkipCounter++;
        if (updateFramesSkipCounter % 10 == 0)
        {
            coinsText.text = logic._money.ToString();
        }
    }

    public void RateApp()
    {
    }

    /// <summary>
    /// Determines whether this instance has non consumable item purchased by itemId specified.
    /// </summary>    
    /// <returns><c>true</c> if this instance has non consumable item purchased by itemId; otherwise, <c>false</c>.</returns>
    /// <param name="productId">Item identifier.</param>
    public bool IsProductPurchased(string productId)
    {
        return PurchasesManager.IsProductPurchased(productId);
    }

    /// <summary>
    /// Records only an analytics click for a positive count; buying goes through BuyProduct.
    /// BuyUpgradeClicked and BuyLifesClicked work the same way.
    /// </summary>
    public void BuyCoinPackClicked(int coinsCount)
    {
        if (coinsCount > 0)
            AnalyticsTracker.Instance.ShopItemClicked(AnalyticsTracker.ShopItemTypes.CoinPack, coinsCount.ToString());
    }

    public void BuyUpgradeClicked(string boost)
    {
        if (!string.IsNullOrEmpty(boost))
            AnalyticsTracker.Instance.ShopItemClicked(AnalyticsTracker.ShopItemTypes.Upgrade, boost);
    }

    public void BuyLifesClicked(int lifesCount)
    {
        if (lifesCount > 0)
            AnalyticsTracker.Instance.ShopItemClicked(AnalyticsTracker.ShopItemTypes.Lifes, lifesCount.ToString());
    }

    /// <summary>
    /// Maps the parsed amount to a store product whose success callback adds that many coins, e.g.
    /// "800" buys Flags.IN_APP_800_COINS and then runs AddCoins(800).
    /// </summary>
    public void BuyProduct(string val)
    {//sort of idiot-proof, but to avoid errors i did it like this
        int a = 0;
        // TryParse leaves a at 0 on failure, so a text that does not parse, or any amount other
        // than 140, 800, 1700 or 4500, starts no purchase.
        int.TryParse(val, out a);
        if (a == 140)
        {
            PurchasesManager.BuyProduct(Flags.IN_APP_140_COINS, () => AddCoins(140));
        }
        else
        {
            if (a == 800)
            {
                PurchasesManager.BuyProduct(Flags.IN_APP_800_COINS, () => AddCoins(800));
            }
            else
            {
                if (a == 1700)
                {
                    PurchasesManager.BuyProduct(Flags.IN_APP_1700_COINS, () => AddCoins(1700));
                }
                else
                {
                    if (a == 4500)
                    {
                        PurchasesManager.BuyProduct(Flags.IN_APP_4500_COINS, () => AddCoins(4500));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the skin widgets, hides the upgrade ones, opens panel 0 and turns on all underlines
    /// except entry 2; coinsObjects and freeObjects are left untouched.
    /// </summary>
    public void SetActiveSkins()
    {
        foreach (GameObject go in skinsObjects) { go.SetActive(true); }
        foreach (GameObject go in upgradeObjects) { go.SetActive(false); }
        foreach (GameObject go in skinsPanels) { go.SetActive(false); }
        skinsPanels[0].SetActive(true);
        currentSkinPanel = 0; // текущая панель меняется при включении Скинов и Улучшений
        foreach (GameObject go in underlines) { go.SetActive(true); }
        underlines[2].SetActive(false);
    }

    /// <summary>
    /// Hides coins, free and skin widgets, shows the upgrade widgets and turns on all underlines
    /// except entry 3.
    /// </summary>
    public void SetActiveUpgrades()
    {
        foreach (GameObject go in coinsObjects) { go.SetActive(false); }
        foreach (GameObject go in freeObjects) { go.SetActive(false); }
        foreach (GameObject go in skinsObjects) { go.SetActive(false); }
        foreach (GameObject go in upgradeObjects) { go.SetActive(true); }
        foreach (GameObject go in underlines) { go.SetActive(true); }
        underlines[3].SetActive(false);
    }

    // Покупка монет (добавление)
    public void AddCoins(int val)
    {
        // Also the success callback of BuyProduct; the new balance is saved right away.
        logic._money += val;
        SaveManager.SaveCurrentMoneyCount(logic._money);
        Debug.Log("AddCoins:" + val);
    }

    // Покупка пропуска уровня за монеты
    public void BuySkipTask(string price)
    {
        int p;
        // A price that does not parse leaves p at 0, which passes the balance check and charges
        // nothing.
        int.TryParse(price, out p); // преобразуем цену к формату int
        if (p > Logic.main._money)
        { // не хватает средств
            // Passes the shortfall, e.g. price 100 with 60 coins opens the window with 40.
            UIManager.instant.OpenEnoutMoneyWindow(p - Logic.main._money);
        }
        else
        {
            // The dialog is closed, the coins charged and saved and the UI refreshed before
            // Achivments.main.SkipTask runs.
            UIManager.instant.CloseSkipTask();

            Logic.main._money -= p;
            SaveManager.SaveCurrentMoneyCount(Logic.main._money);

            logic.UpdateUIData();
            Achivments.main.SkipTask(skipTaskNum);
        }
    }

    // Покупка скина (первый скин является базовым)
    public void BuySkin(int index)
    {
        // Indexes 1 and 7 are gated by level and collected items, 2 to 5 cost 300 coins through
        // BuySkinForCoins, 601 is the 300-coin space skin, and 602 and 8 only record an analytics
        // click.
        if (index == 1)
        {
            // Below level 4 the level text pulses; at level 4 or more with fewer than 20 cherries
            // nothing happens. The cherries are not deducted on unlock.
            if (Achivments.main.currentLevel < 4)
            { // еще не получено достижение уровень 4 - скин Аммон
                StartCoroutine(ScaleLevelText(ammonLevelText));
                AnalyticsTracker.Instance.ShopItemClicked(AnalyticsTracker.ShopItemTypes.Skin, "ammon");
            }
            else if (cherriesNumber >= 20)
            { // собрано необходимое количество черешен
                SetSkinAvailable(1);
                SPlayerPrefs.SetInt("SkinAmmon", 1);
                SPlayerPrefs.Save();
                ChooseSkin(1);
                SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("ACHIEVEMENT_ID_PLACEHOLDER");
                AnalyticsTracker.Instance.ShopItemBought(AnalyticsTracker.ShopItemTypes.Skin, "ammon");
                SoundManager.main.PlayBuySkin();
            }
        }
        else if (index == 2)
        {
            BuySkinForCoins(2, "SkinFurer");
            AnalyticsTracker.Instance.ShopItemClicked(AnalyticsTracker.ShopItemTypes.Skin, "furer");
        }
        else if (index == 3)
        {
            AnalyticsTracker.Instance.ShopItemClicked(AnalyticsTracker.ShopItemTypes.Skin, "groovy");
            BuySkinForCoins(3, "SkinGroovy");
        }
        else if (index == 4)
        {
            AnalyticsTracker.Instance.ShopItemClicked(AnalyticsTracker.ShopItemTypes.Skin, "speedy");
            BuySkinForCoins(4, "SkinSpeedy");
        }
        else if (index == 5)
        {
            AnalyticsTracker.Instance.ShopItemClicked(AnalyticsTracker.ShopItemTypes.Skin, "sigmund");
            BuySkinForCoins(5, "SkinSigmund");
        }
        else if (index == 601)
        {
            AnalyticsTracker.Instance.ShopItemClicked(AnalyticsTracker.ShopItemTypes.Skin, "space_coins");
            // Same 300-coin price as BuySkinForCoins, but this path also unlocks an achievement
            // and records the purchase in analytics.
            if (300 <= Logic.main._money)
            {
                SoundManager.main.PlayFlip(2);
                SetSkinAvailable(6);
                SPlayerPrefs.SetInt("SkinSpace", 1);
                SPlayerPrefs.Save();
                ChooseSkin(6);
                SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("ACHIEVEMENT_ID_PLACEHOLDER");
                AnalyticsTracker.Instance.ShopItemBought(AnalyticsTracker.ShopItemTypes.Skin, "space_coins");
                SoundManager.main.PlayBuySkin();
                logic._money -= 300;
                SaveManager.SaveCurrentMoneyCount(Logic.main._money);
            }
            else
            {
                Debug.LogError("Not enougth COINS");
            }
        }
        else if (index == 602)
        {
            AnalyticsTracker.Instance.ShopItemClicked(AnalyticsTracker.ShopItemTypes.Skin, "space_money");
        }
        else if (index == 7)
        {
            // Same rules as skin 1, with level 6 and 20 lighters.
            if (Achivments.main.currentLevel < 6)
            { // еще не получено достижение уровень 6 - скин Фанни
                StartCoroutine(ScaleLevelText(funnyLevelText));
                AnalyticsTracker.Instance.ShopItemClicked(AnalyticsTracker.ShopItemTypes.Skin, "funny");
            }
            else if (lightersNumber >= 20)
            { // собрано необходимое количество зажигалок
                SetSkinAvailable(7);
                SPlayerPrefs.SetInt("SkinFunny", 1);
                SPlayerPrefs.Save();
                ChooseSkin(7);

                SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("ACHIEVEMENT_ID_PLACEHOLDER");
                AnalyticsTracker.Instance.ShopItemBought(AnalyticsTracker.ShopItemTypes.Skin, "funny");
                SoundManager.main.PlayBuySkin();
            }
        }
        else if (index == 8)
        {
            AnalyticsTracker.Instance.ShopItemClicked(AnalyticsTracker.ShopItemTypes.Special, "special_offer");
        }
    }

    /// <summary>
    /// Fixed price of 300 coins; on success it unlocks, stores the prefs flag, selects the skin,
    /// charges and saves, otherwise it only logs.
    /// </summary>
    private void BuySkinForCoins(int skinIndex, string prefsKey)
    {
        if (300 <= Logic.main._money)
        {
            SoundManager.main.PlayFlip(2);
            SetSkinAvailable(skinIndex);
            SPlayerPrefs.SetInt(prefsKey, 1);
            SPlayerPrefs.Save();
            ChooseSkin(skinIndex);
            SoundManager.main.PlayBuySkin();
            Logic.main._money -= 300;
            SaveManager.SaveCurrentMoneyCount(Logic.main._money);
        }
        else
        {
            Debug.Log("Not enougth COINS");
        }
    }

    /// <summary>
    /// Does nothing for a locked skin; otherwise it turns the previous choice back to an available
    /// skin with a use button, then marks the new one as used. The index is written with
    /// SPlayerPrefs.SetInt but Save is not called here.
    /// </summary>
    public void ChooseSkin(int index)
    {
        if (skinAvailable[index])
        {
            // These three lines need choosenSkin to still hold the old index, so they must come
            // before the assignment.
            useButtons[choosenSkin].SetActive(true);
            usedButtons[choosenSkin].SetActive(false);
            skinsState[choosenSkin].sprite = availableSkinSprite;
            choosenSkin = index;
            SPlayerPrefs.SetInt("ChoosenSkinIndex", index);
            skinsState[index].sprite = choosenSkinSprite;
            useButtons[choosenSkin].SetActive(false);
            usedButtons[choosenSkin].SetActive(true);
        }
    }

    /// <summary>
    /// Only updates the UI and skinAvailable; callers store the matching prefs flag themselves.
    /// Skin 0 has no button entry to hide.
    /// </summary>
    void SetSkinAvailable(int index)
    {
        skinAvailable[index] = true;
        skinsState[index].sprite = availableSkinSprite;
        useButtons[index].SetActive(true);
        if (index != 0) { buttons[index].SetActive(false); }
    }

    #region NextSkin/PreviousSkin
    /// <summary>
    /// Wraps around: with three panels it steps 0, 1, 2, then back to 0.
    /// </summary>
    public void NextSkin() // кнопка "вперед" в панели скинов
    {
        if (currentSkinPanel != skinsPanels.Length - 1)
        {
            skinsPanels[currentSkinPanel].SetActive(false);
            currentSkinPanel++;
            skinsPanels[currentSkinPanel].SetActive(true);
        }
        else
        {
            skinsPanels[currentSkinPanel].SetActive(false);
            currentSkinPanel = 0;
            skinsPanels[currentSkinPanel].SetActive(true);
        }
    }

    /// <summary>
    /// Wraps around: from panel 0 it jumps to the last panel.
    /// </summary>
    public void PreviousSkin() // кнопка "назад" в панели скинов
    {
        if (currentSkinPanel != 0)
        {
            skinsPanels[currentSkinPanel].SetActive(false);
            currentSkinPanel--;
            skinsPanels[currentSkinPanel].SetActive(true);
        }
        else
        {
            skinsPanels[currentSkinPanel].SetActive(false);
            currentSkinPanel = skinsPanels.Length - 1;
            skinsPanels[currentSkinPanel].SetActive(true);
        }
    }
    #endregion

    /// <summary>
    /// An index outside the panel range is ignored, e.g. 2 with two panels changes nothing.
    /// </summary>
    public void ShowSkinTab(int skinIndex)
    {
        if (skinIndex >= 0 && skinIndex < skinsPanels.Length)
        {
            skinsPanels[currentSkinPanel].SetActive(false);
            currentSkinPanel = skinIndex;
            skinsPanels[currentSkinPanel].SetActive(true);
        }
    }
    // Покупка улучшений
    public void BuyUpgrade(string upgradeType)
    {
        // A type not listed below keeps price 0, so it passes the balance check and is handed to
        // UpgradesManager.Upgrade without a charge.
        int price = 0;

        switch (upgradeType)
        {
            case "blue_boots":
                // Level 5 is the maximum; lower levels pick the next price, e.g. blue boots at
                // level 2 cost blueBootsPrices[2].
                if (UpgradesManager.instance.blueBootsCurrent == 5) { return; } // максимальный уровень
                price = blueBootsPrices[UpgradesManager.instance.blueBootsCurrent];
                break;

            case "red_boots":
                if (UpgradesManager.instance.redBootsCurrent == 5) { return; }
                price = redBootsPrices[UpgradesManager.instance.redBootsCurrent];
                break;

            case "coins":
                if (UpgradesManager.instance.coinsCurrent == 5) { return; }
                price = coinsPrices[UpgradesManager.instance.coinsCurrent];
                break;

            case "shield":
                if (UpgradesManager.instance.shieldCurrent == 5) { return; }
                price = shieldPrices[UpgradesManager.instance.shieldCurrent];
                break;
        }

        // Улучшение первое за бесплатно
        if (SPlayerPrefs.GetInt("free_upgrade_bought", 0) == 0) { price = 0; }

        // Maxed upgrades have already returned, so the free first upgrade always applies to an
        // upgrade that can still level up.
        if (price <= Logic.main._money)
        {
            // A price array entry of 0 also takes this branch.
            if (price == 0)
            { // улучшение за бесплатно - это первая покупка (убираем метки о бесплатном улучшении)
                SPlayerPrefs.SetInt("free_upgrade_bought", 1);
                SPlayerPrefs.Save();
                foreach (GameObject freePanel in UIManager.instant.upgradesAttentions) { freePanel.SetActive(false); }
            }
            SoundManager.main.PlayBuyUpgrade();
            // The level is raised before the UI refresh so the bars show it; the charge uses the
            // price computed for the old level.
            UpgradesManager.instance.Upgrade(upgradeType);
            UpdateUpgradesUI();
            logic._money -= price;

            SaveManager.SaveCurrentMoneyCount(Logic.main._money);

            AnalyticsTracker.Instance.ShopItemBought(AnalyticsTracker.ShopItemTypes.Upgrade, upgradeType);
        }
        else
        {
            SoundManager.main.PlayBuyDeny();
            Debug.LogError("Not enouth COINS");
        }
    }

    /// <summary>
    /// Clears every bar, then lights the first N bars for level N, e.g. red boots at level 3 lights
    /// entries 0, 1 and 2. Price texts follow the rules noted at the text fields.
    /// </summary>
    private void UpdateUpgradesUI()
    { // отображение улучшений на графиках + отображение цен
        for (int k = 0; k < redBootsProgress.Length; k++)
        {
            redBootsProgress[k].SetActive(false);
            redBootsProgressExtra[k].SetActive(false);
            blueBootsProgress[k].SetActive(false);
            blueBootsProgressExtra[k].SetActive(false);
            coinsProgress[k].SetActive(false);
            shieldProgress[k].SetActive(false);
        }

        for (int p = 0; p < UpgradesManager.instance.redBootsCurrent; p++) {
            redBootsProgress[p].SetActive(true);
        }
        if (UpgradesManager.instance.redBootsCurrent != 5) {
            // With skin 4 or 7 chosen, the slot for the next red boots level gets the Extra mark,
            // e.g. level 2 lights redBootsProgressExtra[2]; for blue boots the skins are 4 and 1.
            if (main.choosenSkin == 4 || main.choosenSkin == 7) {
                redBootsProgressExtra[UpgradesManager.instance.redBootsCurrent].SetActive(true);
            }
        }

        for (int p = 0; p < UpgradesManager.instance.blueBootsCurrent; p++) {
            blueBootsProgress[p].SetActive(true);
        }
        if (UpgradesManager.instance.blueBootsCurrent != 5) {
            if (main.choosenSkin == 4 || main.choosenSkin == 1) {
                blueBootsProgressExtra[UpgradesManager.instance.blueBootsCurrent].SetActive(true);
            }
        }

        for (int p = 0; p < UpgradesManager.instance.coinsCurrent; p++) {
            coinsProgress[p].SetActive(true);
        }

        for (int p = 0; p < UpgradesManager.instance.shieldCurrent; p++) {
            shieldProgress[p].SetActive(true);
        }

        if (UpgradesManager.instance.redBootsCurrent == 5) {
            redBootsPricesText.text = "max";
        } else { redBootsPricesText.text = redBootsPrices[UpgradesManager.instance.redBootsCurrent].ToString(); }

        if (UpgradesManager.instance.blueBootsCurrent == 5) {
            blueBootsPricesText.text = "max";
        } else { blueBootsPricesText.text = blueBootsPrices[UpgradesManager.instance.blueBootsCurrent].ToString(); }

        if (UpgradesManager.instance.coinsCurrent == 5) {
            coinsPricesText.text = "max";
        } else { coinsPricesText.text = coinsPrices[UpgradesManager.instance.coinsCurrent].ToString(); }

        if (UpgradesManager.instance.shieldCurrent == 5) {
            shieldPricesText.text = "max";
        } else { shieldPricesText.text = shieldPrices[UpgradesManager.instance.shieldCurrent].ToString(); }

        // Первое улучшение бесплатно
        if (SPlayerPrefs.GetInt("free_upgrade_bought", 0) == 0) {
            // These run after the price and "max" texts, so "free" replaces both until the first
            // upgrade is bought.
            redBootsPricesText.text = "free";
            blueBootsPricesText.text = "free";
            coinsPricesText.text = "free";
            shieldPricesText.text = "free";
        }
    }

    // Пополнение количества уникальных предметов
    public void AddItem(string type)
    {
        // An unknown type changes no count but still saves and refreshes the texts.
        if (type == "cherry")
        {
            cherriesNumber += 1;
            SPlayerPrefs.SetInt("cherries_number", cherriesNumber);

            AnalyticsTracker.Instance.CollectBonusEachTotal(Bonus.BonusType.CHERRY.ToString(), cherriesNumber);
        }
        else if (type == "lighter")
        {
            lightersNumber += 1;
            SPlayerPrefs.SetInt("lighters_number", lightersNumber);

            AnalyticsTracker.Instance.CollectBonusEachTotal(Bonus.BonusType.LIGHTER.ToString(), lightersNumber);
        }

        SPlayerPrefs.Save();
        UpdateItemsNumbers();
    }

    /// <summary>
    /// Prefs key for the current count, e.g. CHERRY gives "CHERRY_christmas"; the total key adds
    /// "_total".
    /// </summary>
    public string GetSpecialBonusName(Bonus.BonusType bonusType)
    {
        return bonusType.ToString() + "_christmas";
    }

    public string GetSpecialBonusTotalName(Bonus.BonusType bonusType)
    {
        return GetSpecialBonusName(bonusType) + "_total";
    }

    /// <summary>
    /// Both getters return 0 when the key has never been written.
    /// </summary>
    public int GetSpecialBonusCount(Bonus.BonusType bonusType)
    {
        return SPlayerPrefs.GetInt(GetSpecialBonusName(bonusType), 0);
    }

    public int GetSpecialBonusTotalCount(Bonus.BonusType bonusType)
    {
        return SPlayerPrefs.GetInt(GetSpecialBonusTotalName(bonusType), 0);
    }

    /// <summary>
    /// Returns 5 for every bonus type.
    /// </summary>
    public int GetSpecialBonusMaxCount(Bonus.BonusType bonusType)
    {
        return 5;
    }

    /// <summary>
    /// Raises both counters by one, e.g. count 2 and total 7 become 3 and 8; no cap against
    /// GetSpecialBonusMaxCount is applied here.
    /// </summary>
    public void AddSpecialBonus(Bonus.BonusType bonusType)
    {
        string bonusName = GetSpecialBonusName(bonusType);
        string bonusTotalName = GetSpecialBonusTotalName(bonusType);

        int newCount = GetSpecialBonusCount(bonusType) + 1;
        int newTotalCount = GetSpecialBonusTotalCount(bonusType) + 1;

        SPlayerPrefs.SetInt(bonusName, newCount);
        SPlayerPrefs.SetInt(bonusTotalName, newTotalCount);
        SPlayerPrefs.Save();

        AnalyticsTracker.Instance.CollectBonusEachTotal(bonusName, newTotalCount);
    }

    /// <summary> сбросить счетчик (использован в уровне) </summary>
    public void ResetSpecialBonus(Bonus.BonusType bonusType)
    {
        // Clears only the current count; the total key keeps its value.
        SPlayerPrefs.SetInt(GetSpecialBonusName(bonusType), 0);
        SPlayerPrefs.Save();
    }

    public void UpdateItemsNumbers()
    {
        // Shows progress toward the 20 items that BuySkin requires, e.g. 7 becomes "7/20".
        cherriesText.text = cherriesNumber.ToString() + "/20";
        lightersText.text = lightersNumber.ToString() + "/20";
    }

    public void UpdateLevelsTexts()
    { // текст про разблокировку скинов за уровни (для скинов Аммона и Фанни)
        // Each text stays visible while the level is below its unlock level, 4 for skin 1 and 6
        // for skin 7.
        if (Achivments.main.currentLevel >= 4)
        {
            ammonLevelText.SetActive(false);
        }
        else
        {
            ammonLevelText.SetActive(true);
        }

        if (Achivments.main.currentLevel >= 6)
        {
            funnyLevelText.SetActive(false);
        }
        else
        {
            funnyLevelText.SetActive(true);
        }
    }

    /// <summary> Обновление количества приглашенных в друзья (подсчет количества приглашенных в друзья врагов) </summary>
    public void UpdateFriendsCount()
    {
    }

    IEnumerator ScaleLevelText(GameObject text)
    { // анимация увеличения текста о достижении уровня
        // Starts only at an x scale of exactly 1, so a tap while a pulse is running is ignored.
        if (text.transform.localScale.x != 1) { yield break; }
        // Grows by Time.deltaTime per frame, about one unit per second, to at least 1.1, then
        // shrinks back the same way.
        while (text.transform.localScale.x < 1.1f)
        {
            text.transform.localScale = new Vector3(text.transform.localScale.x + Time.deltaTime,
                text.transform.localScale.y + Time.deltaTime, 1);
            yield return null;
        }
        while (text.transform.localScale.x > 1)
        {
            text.transform.localScale = new Vector3(text.transform.localScale.x - Time.deltaTime,
                text.transform.localScale.y - Time.deltaTime, 1);
            yield return null;
        }
        // The last step can undershoot 1, so the scale is snapped back to exactly 1 for the check
        // above to pass next time.
        text.transform.localScale = new Vector3(1, 1, 1);
    }


    /// <summary>
    /// Charges STARTER_PACK_COINS_COST coins, though the click is recorded as BuyForInApp;
    /// FullVersionBought selects skin 4 only on the first purchase.
    /// </summary>
    public void BuyFullVersion()
    {
        AnalyticsTracker.Instance.StarterPackClicked(AnalyticsTracker.StarterPackButtonTypes.BuyForInApp);
        if (STARTER_PACK_COINS_COST <= Logic.main._money)
        {
            SoundManager.main.PlayFlip(2);
            FullVersionBought(setOtherSkin: true);
            SoundManager.main.PlayBuySkin();

            Logic.main._money -= STARTER_PACK_COINS_COST;

            SaveManager.SaveCurrentMoneyCount(Logic.main._money);
        }
        else
        {
            Debug.Log("Not enougth COINS");
        }
    }

    /// <summary>
    /// Returns early when already owned; with too few coins it starts the 800-coin store purchase
    /// instead.
    /// </summary>
    public void BuyStarterPackForCoins()
    {
        if (fullVersionBought)
        {
            Debug.LogWarning("Starter Pack already owned.");
            return;
        }

        AnalyticsTracker.Instance.StarterPackClicked(AnalyticsTracker.StarterPackButtonTypes.BuyForCoins);
        if (STARTER_PACK_COINS_COST <= Logic.main._money)
        {
            SoundManager.main.PlayBuyUpgrade();
            FullVersionBought(setOtherSkin: true);
            Logic.main._money -= STARTER_PACK_COINS_COST;
            SaveManager.SaveCurrentMoneyCount(Logic.main._money);
        }
        else
        {
            SoundManager.main.PlayBuyDeny();
            Debug.LogError("Not enouth COINS");
            BuyProduct("800");
        }
    }

    /// <summary>
    /// Unlocks skins 3, 4 and 6, stores their flags and the full-version flag with a single Save,
    /// and marks the special offer as sold.
    /// </summary>
    public void FullVersionBought(bool setOtherSkin = true)
    {
        // Must be read before fullVersionBought is set below, or it would always be false.
        bool firstTime = !fullVersionBought;

        SPlayerPrefs.SetInt("full_version_bought", 1);
        fullVersionBought = true;

        SetSkinAvailable(3); SPlayerPrefs.SetInt("SkinGroovy", 1);
        SetSkinAvailable(4); SPlayerPrefs.SetInt("SkinSpeedy", 1);
        SetSkinAvailable(6); SPlayerPrefs.SetInt("SkinSpace", 1);
        if (firstTime && setOtherSkin)
        {
            // Comes after SetSkinAvailable(4), since ChooseSkin ignores locked skins.
            ChooseSkin(4);
        }

        SPlayerPrefs.Save();

        specialOfferBuyButton.SetActive(false);
        specialOfferSoldButton.SetActive(true);

        // MainMenuController.main and UIManager.instant are null-checked, so this also works when
        // those screens are not loaded.
        if (MainMenuController.main != null)
        {
            MainMenuController.main.UpdateCloseAndOpenButtons();

            if (UIManager.instant != null && UIManager.instant.buyFullVersion.activeSelf)
            {
                UIManager.instant.CloseBuyFulleVersion();
            }
        }
    }
}
