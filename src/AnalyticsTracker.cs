/*
 * Turns gameplay and UI actions into named analytics events. Each public method builds an
 * AnalyticsAgent.EventInfo with a fixed event name and attaches string parameters through chained
 * Add calls. It then hands the event to Track, which forwards it to AnalyticsManager.Instance.
 * Enum arguments are sent by their member names through ToString, so renaming an enum member
 * changes the reported value. Two methods work out the place parameter themselves by checking
 * which UI windows are active; the rest take it from the caller.
 */
using System;
using UnityEngine;


public class AnalyticsTracker : AbstractSingleton<AnalyticsTracker, AnalyticsTracker>
{
    public enum MoreGamesTypes
    {
        Unknown,
        BlitzBlotz,
        DropHunt,
        GunSpell_1,
        GunSpell_2
    }
    /// <summary>
    /// Sent as the place parameter; MoreGamesClicked and StarterPackClicked choose a value
    /// themselves, while the other events receive it from the caller.
    /// </summary>
    public enum GamePlaceTypes
    {
        Unknown,
        MainMenu,
        Pause,
        SaveMe,
        RunStart,
        RunEnd,
        ShopWindow,
        RankWindow,
        Game
    }
    public enum StarterPackButtonTypes
    {
        Unknown,
        Next,
        BuyForCoins,
        BuyForInApp
    }
    public enum ShopItemTypes
    {
        Unknown,
        CoinPack,
        Skin,
        Upgrade,
        Lifes,
        Special,
        Other
    }
    public enum SaveMeSuccessTypes
    {
        Unknown,
        Coins,
        VideoAd,
        MoreGames,
        FacebookLogin,
        FriendsInvite
    }
    public enum SocialButtonTypes
    {
        Unknown,
        Facebook,
        GooglePlus,
        Twitter,
        Quatedor
    }
    public enum StartBoostTypes
    {
        Unknown,
        StartBoots,
        EndBoots,
        Shield,
        FreeBoost
    }


    /// <summary>
    /// Every public event method here ends in this call, so routing or filtering of all these
    /// events can be changed in this one place.
    /// </summary>
    private void Track(AnalyticsAgent.EventInfo eventInfo)
    {
        AnalyticsManager.Instance.TrackEvent(eventInfo);
    }

    /// <summary>
    /// A missing MainMenuController counts as the menu not being active rather than raising an
    /// error.
    /// </summary>
    private bool IsMainMenuActive()
    {
        return ((MainMenuController.main != null) &&
            MainMenuController.main.gameObject.activeSelf);
    }
    /// <summary>
    /// A null shopWindow reference reads as closed; only activeSelf is checked, so an active window
    /// under an inactive parent still counts as open.
    /// </summary>
    private bool IsShopOpened()
    {
        return ((UIManager.instant.shopWindow != null) &&
            UIManager.instant.shopWindow.activeSelf);
    }
    private bool IsPauseMenuActive()
    {
        return ((UIManager.instant.pauseWindow != null) &&
            UIManager.instant.pauseWindow.activeSelf);
    }


    #region Events
    public void MoreGamesClicked(MoreGamesTypes moreGamesType)
    {
        bool isMainMenu = this.IsMainMenuActive();
        bool isPauseMenu = this.IsPauseMenuActive();
        GamePlaceTypes gamePlaceType = GamePlaceTypes.Unknown;

        // The main menu wins over pause when both are active. When neither is active, the click is
        // attributed to the end-of-run screen, so any other screen also reports RunEnd.
        if (isMainMenu)
        {
            gamePlaceType = GamePlaceTypes.MainMenu;
        }
        else if (isPauseMenu)
        {
            gamePlaceType = GamePlaceTypes.Pause;
        }
        else
        {
            gamePlaceType = GamePlaceTypes.RunEnd;
        }

        this.Track(new AnalyticsAgent.EventInfo("more_games_clicked")
            .Add("game", moreGamesType.ToString())
            .Add("place", gamePlaceType.ToString()));
    }

    public void RestartClicked(GamePlaceTypes gamePlaceType)
    {
        this.Track(new AnalyticsAgent.EventInfo("restart_clicked")
            .Add("place", gamePlaceType.ToString()));
    }

    public void TutorialCompleted()
    {
        this.Track(new AnalyticsAgent.EventInfo("tutorial_completed"));
    }

    public void LevelCompleted(int levelNumber)
    {
        this.Track(new AnalyticsAgent.EventInfo("level_completed")
            .Add("level", levelNumber.ToString()));
    }

    /// <summary>
    /// The float is formatted with the current culture, so a value such as 2.5 may be sent as "2,5"
    /// on some devices.
    /// </summary>
    public void MinutesSession(float minutesCount)
    {
        this.Track(new AnalyticsAgent.EventInfo("minutes_session").Add(
            "minutes", minutesCount.ToString()));
    }

    public void LocationReached(LocationsController.LocationType locationType)
    {
        this.Track(new AnalyticsAgent.EventInfo("location_reached")
            .Add("location", locationType.ToString()));
    }

    public void ShopClicked(GamePlaceTypes gamePlaceType)
    {
        this.Track(new AnalyticsAgent.EventInfo("shop_clicked")
            .Add("place", gamePlaceType.ToString()));
    }

    /// <summary>
    /// itemName is sent exactly as given, under the same type and name keys that ShopItemBought
    /// uses.
    /// </summary>
    public void ShopItemClicked(ShopItemTypes itemType, string itemName)
    {
        this.Track(new AnalyticsAgent.EventInfo("shop_item_clicked")
            .Add("type", itemType.ToString())
            .Add("name", itemName));
    }

    public void ShopItemBought(ShopItemTypes itemType, string itemName)
    {
        this.Track(new AnalyticsAgent.EventInfo("shop_item_bought")
                .Add("type", itemType.ToString())
                .Add("name", itemName));
    }

    public void StarterPackClicked(StarterPackButtonTypes buttonType)
    {
        bool isMainMenu = this.IsMainMenuActive();
        bool isShop = this.IsShopOpened();
        GamePlaceTypes gamePlaceType = GamePlaceTypes.Unknown;

        // The shop takes precedence over the main menu when both are active, and with neither
        // active the click is reported as Game. For example, menu open and shop open gives
        // ShopWindow.
        if (!isMainMenu && !isShop)
        {
            gamePlaceType = GamePlaceTypes.Game;
        }
        else if (isShop)
        {
            gamePlaceType = GamePlaceTypes.ShopWindow;
        }
        else if (isMainMenu)
        {
            gamePlaceType = GamePlaceTypes.MainMenu;
        }

        this.Track(new AnalyticsAgent.EventInfo("starter_pack_clicked")
            .Add("place", gamePlaceType.ToString())
            .Add("button", buttonType.ToString()));
    }

    public void ShowVideoAdClicked(GamePlaceTypes gamePlaceType)
    {
        this.Track(new AnalyticsAgent.EventInfo("video_ad_show_clicked")
            .Add("place", gamePlaceType.ToString()));
    }

    /// <summary>
    /// totalCount is a total supplied by the caller; this method does not accumulate anything
    /// itself.
    /// </summary>
    public void CollectBonusEachTotal(
        string bonusName, int totalCount)
    {
        this.Track(new AnalyticsAgent.EventInfo("collect_bonus_each_total")
            .Add("bonus", bonusName)
            .Add("count", totalCount.ToString()));
    }

    public void SaveMeShow()
    {
        this.Track(new AnalyticsAgent.EventInfo("save_me_show"));
    }

    public void SaveMeSuccess(SaveMeSuccessTypes successType)
    { 
        this.Track(new AnalyticsAgent.EventInfo("save_me_success")
            .Add("type", successType.ToString()));
    }

    public void LoginFacebookClicked(GamePlaceTypes gamePlaceType)
    {
        this.Track(new AnalyticsAgent.EventInfo("login_fb_clicked")
            .Add("place", gamePlaceType.ToString()));
    }

    public void InviteFriendsClicked(GamePlaceTypes gamePlaceType)
    {
        this.Track(new AnalyticsAgent.EventInfo("invite_fb_clicked")
            .Add("place", gamePlaceType.ToString()));
    }

    public void SocialButtonClicked(SocialButtonTypes socialType)
    {
        this.Track(new AnalyticsAgent.EventInfo("social_button_clicked")
            .Add("social", socialType.ToString()));
    }

    public void StartBoostClicked(StartBoostTypes boostType)
    {
        this.Track(new AnalyticsAgent.EventInfo("start_boost_clicked")
            .Add("boost", boostType.ToString()));
    }

    /// <summary>
    /// The event name carries the distance, e.g. 500 becomes "run_500m", so each distance is a
    /// separate event. Zero or negative counts send nothing.
    /// </summary>
    public void RunMetersN(int metersCount)
    {
        if (metersCount > 0)
        {
            this.Track(new AnalyticsAgent.EventInfo(
                String.Format("run_{0}m", metersCount)));
        }
    }
    #endregion
}
