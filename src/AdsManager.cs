/*
 * Gives the game's screens entry points for video ads, and Init must run before Instance is used.
 * Most ShowAdFrom methods first report the click place to AnalyticsTracker, then check
 * IsVideoAdsAvailable. They pass ShowVideoAd a callback that swaps the loss and after-ad windows,
 * refreshes the revive window and shows Logic.main._money. ShowVideoAd clears
 * lastVideoAdShowHandler and opens the network window when ads are unavailable.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Ad entry points. Both availability flags always return false, so every call either returns early
/// or goes to ShowNoConnectionDialog, which opens the game's network window.
/// </summary>
public class AdsManager : MonoBehaviour {

	/// <summary>
	/// Null until Init runs, which points it at this component.
	/// </summary>
	public static AdsManager Instance { get; private set; }

	public void Init() {

		Instance = this;

		Debug.Log ("AdsManager Init  canShowAds:" + IsCanShowMandatoryAds);
	}

	public void HideBanner()
	{
	}

	public void ShowBanner()
	{
	}

	private bool isBannerShowNow;

	public void ShowInterstitialAd()
	{
    }

    /// <summary>
    /// Opens the game's network window.
    /// </summary>
    private void ShowNoConnectionDialog() {
		var title = "Error";
		var message = "The connection failed, please check your internet connection and try again.";
		UIManager.instant.ShowNetworckWindow();
	}

    /// <summary>
    /// Waits half a second counted with Time.unscaledDeltaTime, which keeps decreasing even while
    /// Time.timeScale is 0, then sets the time scale back to 1.
    /// </summary>
    private System.Collections.IEnumerator RestoreTimeScaleAfterSomeTime()
    {
        var delay = 0.5f;
        while (delay > 0)
        {
            delay -= Time.unscaledDeltaTime;
            yield return null;
        }
        Time.timeScale = 1f;
    }

    #region Video Ad callbacks

    public void ShowAdFromRestart()
    {
        AnalyticsTracker.Instance.ShowVideoAdClicked(AnalyticsTracker.GamePlaceTypes.RunEnd);

        if (IsVideoAdsAvailable == false)
        {
           
            ShowNoConnectionDialog();
            return;
        }

        ShowVideoAd(() =>
        {
            UIManager.instant.HideLoseWindow();
            UIManager.instant.ShowAfterAdWindow();
            ReviveWindowController.instance.UpdateData();
            Game.instance.guiController.setMoney(Logic.main._money);
        });
    }

    /// <summary>
    /// Unlike the other entry points, it reports no analytics click and returns silently when
    /// mandatory ads are not allowed, without opening the network window.
    /// </summary>
    public void ShowAdFromRestart2()
    {
        if (!IsCanShowMandatoryAds)
        {
            return;
        }

        if (IsVideoAdsAvailable == false)
        {
            ShowNoConnectionDialog();
            return;
        }

        ShowVideoAd(() =>
        {
            UIManager.instant.HideAfterAdWindow(false);
            UIManager.instant.ShowAfterAdWindow2();
            ReviveWindowController.instance.UpdateData();
            Game.instance.guiController.setMoney(Logic.main._money);
        });
    }

    public void ShowAdFromShop()
    {
        AnalyticsTracker.Instance.ShowVideoAdClicked(AnalyticsTracker.GamePlaceTypes.ShopWindow);

        if (IsVideoAdsAvailable == false)
        {
            ShowNoConnectionDialog();
            return;
        }

        ShowVideoAd(() => 
        {
            UIManager.instant.ShowAfterAdWindow2();
        });
    }

    public void ShowAdFromMainMenu()
    {
        AnalyticsTracker.Instance.ShowVideoAdClicked(AnalyticsTracker.GamePlaceTypes.MainMenu);

        if (IsVideoAdsAvailable == false)
        {
            ShowNoConnectionDialog();
            return;
        }

        // The after-ad window method is passed directly as the callback.
        ShowVideoAd(UIManager.instant.ShowAfterAdWindow2);
    }

    #endregion


    private System.Action lastVideoAdShowHandler;

    public static bool IsCanShowMandatoryAds
    {
        get
        {
            return false;
        }
    }

    public static bool IsVideoAdsAvailable
    {
        get
        {
            return false;
        }
    }

    public void ShowVideoAd(Action onSuccessShow = null)
    {
        // Cleared on every request, before the availability check.
        lastVideoAdShowHandler = null;

        Debug.Log("ShowVideoAd adAvailable:" + IsVideoAdsAvailable);
        if (IsVideoAdsAvailable == false)
        {
           
            ShowNoConnectionDialog();
            return;
        }
    }
}
