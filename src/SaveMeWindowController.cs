/*
 * Runs the revive window shown when a run ends. While it is open, a coroutine counts down waitTime
 * and shrinks the progress bar. Through onBtnPay the player can revive by paying coins, watching a
 * video, installing a game or logging into Facebook. A revive stops the countdown, closes the
 * window and resumes animation. If time runs out instead, the coroutine records the best distance,
 * updates restart counters and calls PlayDirector's Death, then lets ShowNextWindow choose the
 * follow-up screen. Awake must run before anything else, because it caches the bar's and the price
 * text's starting transforms.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class SaveMeWindowController : MonoBehaviour
{
	public static SaveMeWindowController main 				 = null;
	public UIWindow win;
	public TextMesh coinPrice;
	public Transform progressBar;
	/// <summary>
	/// Seconds the countdown lasts; the Settings panel reads this and steps it by 0.5.
	/// </summary>
	public float waitTime 									 = 2f;
	float progressWidth;
	Vector3 progressScale;
	public string[] urls;
	float stdProgressWidth;
	Vector3 stdProgressScale;
	Vector3 coinPriceLocalPosition;
    public GameObject inviteFriendsLabel;
    public GameObject clickOnAdsLabel;
    public GameObject installGameLabel;
    public GameObject loginLabel;
    public bool canInviteFriends;
    public bool canClickOnAds;
    public bool canInstallGame;
    Rect bannerRect;
    bool bannerClicked;
    bool installGameClicked;
    bool inviteFriendsClicked;
    public GameObject teleportProgress;
    public GameObject teleportProgressHero;
    public float maxTeleportProgressScale;
    public GameObject skipLabel;
    public float textOffsetX = 1f;

    // Прерывание таймера из вне
    public bool timerFreezed;

	/// <summary>
	/// Set by each expired countdown when the run beat the stored best distance; ShowNextWindow
	/// reads it to choose the score list.
	/// </summary>
	public static bool newRecord;

    /// <summary>
    /// Together with windowClosed, a one-frame request from SkipSavaMe or CloseButton; WaitForTime
    /// clears both every frame, so a request made while the timer is frozen is dropped.
    /// </summary>
    public bool saveMeSkipped;

    bool windowClosed;
	
	FacebookManager FBManager;

    /// <summary>
    /// Reset on every OnEnable, so the trial character offer appears at most once per opening of
    /// this window.
    /// </summary>
    bool trialCharacterOfferWasShowed;
	
	void InitStartData() 
	{
        progressScale = stdProgressScale;
		progressWidth = stdProgressWidth;
	}
	
	/// <summary>
	/// strType is parsed as an integer, so a non-numeric string throws. Codes 4, 3, 6 and 7 start
	/// an action or do nothing; every other code, including 0 for coins, takes the revive path.
	/// </summary>
	public void onBtnPay(string strType)
	{
		int iType = int.Parse(strType);
		switch (iType) 
		{
        case 4: //show video
            AbstractSingleton<AnalyticsTracker, AnalyticsTracker>.Instance.ShowVideoAdClicked(AnalyticsTracker.GamePlaceTypes.SaveMe);

            if (AdsManager.IsVideoAdsAvailable)
            {
                // The video's completion callback re-enters with code 2, the free revive for
                // watching an ad.
                AdsManager.Instance.ShowVideoAd(delegate
                {
                    onBtnPay("2");
                });
            }
            break;
        case 3:
            // Freezing keeps the countdown from expiring while the store page is open;
            // OnApplicationPause unfreezes it when the app resumes.
            timerFreezed = true;
            installGameClicked = true;
            int idx = Random.Range(0, urls.Length-1);
            Application.OpenURL(urls[idx]);
            break;
		case 6:
			break;
        case 7:
            // A successful login re-enters through SuccessfulLogin with code 8; a failed login
            // does nothing, so the countdown keeps running.
            FBManager.Login(SuccessfulLogin, FailedLogin);
			break;
		default:
            if (iType == 1)
            {
                canInviteFriends = false;
                AbstractSingleton<AnalyticsTracker, AnalyticsTracker>.Instance.SaveMeSuccess(AnalyticsTracker.SaveMeSuccessTypes.FriendsInvite);
            }
            else if (iType == 2)
            {
                canClickOnAds = false;
                AbstractSingleton<AnalyticsTracker, AnalyticsTracker>.Instance.SaveMeSuccess(AnalyticsTracker.SaveMeSuccessTypes.VideoAd);
            }
            else if (iType == 5)
            {
                canInstallGame = false;
                AbstractSingleton<AnalyticsTracker, AnalyticsTracker>.Instance.SaveMeSuccess(AnalyticsTracker.SaveMeSuccessTypes.MoreGames);
            }
            else if(iType == 8)
            {
                SPlayerPrefs.SetInt("facebook_loggined", 1);
                SPlayerPrefs.Save();
                AbstractSingleton<AnalyticsTracker, AnalyticsTracker>.Instance.SaveMeSuccess(AnalyticsTracker.SaveMeSuccessTypes.FacebookLogin);
            }

            UIManager.instant.IsMoreGamesPauseVisible = false;

			Debug.Log ("Need Save money after BUYBACK");
			// Positive codes that reach here always close the window; code 0 closes it only when
			// money covers deathPrice. Example: with 50 coins and deathPrice 100, code 0 leaves
			// the window open but still calls onLifePay(true).
			if(Game.instance.logic._money >= Game.instance.logic.deathPrice || iType > 0)
			{
				// Stopping coroutines ends WaitForTime, so its end-of-run steps don't happen for
				// this death.
				StopAllCoroutines();
				InitStartData();
				win.Deactive(false);
				Vector3 v = progressBar.transform.localScale;
				v.x = stdProgressWidth;
				progressBar.localScale = v;
				
				progressBar.localScale = stdProgressScale;
				Game.instance.animationController.StartAll();
			}
			
			if (iType > 0)
			{
				Game.instance.logic.onLifePay(false);
			}
			else {
                Game.instance.logic.onLifePay(true);
            }

            if (AdsManager.Instance != null) { AdsManager.Instance.HideBanner(); }

			break;
		}
	}

    private void SuccessfulLogin()
    {
        onBtnPay("8");
    }

    private void FailedLogin()
    {

    }

    private void SuccessfulInviteFriends()
    {
    }

	public void setPrice(int price) {
        // The offset is applied only for prices 128 through 1023, from the text's own place, so
        // repeated calls don't add up.
        coinPrice.transform.localPosition = coinPriceLocalPosition;
        if (price < 16384)
        {
            if (price < 1024)
            {
                if (price >= 128)
                {
                    Vector3 v = coinPrice.transform.position;
                    v.x += textOffsetX;
                    coinPrice.transform.position = v;
                }
            }
        }
        coinPrice.text = price + string.Empty;
    }
	
	public void StartWaiting() {
		StartCoroutine(WaitForTime());
	}
	
	/// <summary>
	/// Caches the bar's scale and the price text's local position before anything changes them;
	/// InitStartData, Reset and setPrice restore from these values.
	/// </summary>
	void Awake() {
		main = this;
		stdProgressWidth = progressBar.localScale.x;
		stdProgressScale = progressBar.localScale;
		coinPriceLocalPosition = coinPrice.transform.localPosition;

        canInviteFriends = false;
        if (AdsManager.IsVideoAdsAvailable) { canClickOnAds = true; }
        else { canClickOnAds = false; }
        canInstallGame = false;
        installGameClicked = false;
        inviteFriendsClicked = false;
        bannerClicked = false;

        bannerRect = new Rect((Screen.width / 2) - (480 / 2), 0, 480, 80);

        timerFreezed = false;
		
		FBManager = FacebookManager.Instance;

		InitStartData();
	}
	
	/// <summary>
	/// Stops any countdown and shows the bar again, but doesn't restart the timer; OnEnable or
	/// StartWaiting must do that.
	/// </summary>
	public void Reset() {
		StopAllCoroutines();
		InitStartData();
        progressBar.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Write-only: sets the bar's x scale to the value itself and keeps y and z, so 1 is full and 0
	/// empty.
	/// </summary>
	float _progress {
		set {
			this.progressScale = progressBar.localScale;
            this.progressScale.x = value;
            this.progressBar.localScale = this.progressScale;

		}
	}
	
	void OnDisable() {
		progressScale = progressBar.localScale;
		progressWidth = progressBar.localScale.x;
        if (skipLabel != null)
        {
            skipLabel.SetActive(false);
        }
	}
	
	void OnEnable() {
		if (AdsManager.Instance != null) { AdsManager.Instance.ShowBanner(); }
        trialCharacterOfferWasShowed = false;
        int s = Random.Range(0, 3);
        if (canClickOnAds) { s = 1; }
        if(SPlayerPrefs.GetInt("restart_count", 0)==0)
            s = -1;
        StartCoroutine(WaitForTime());
        
        timerFreezed = false;

        // Example: currentSegment 2 with segmentsCount 3 gives 2 / 4 = 0.5, so the bar is half of
        // maxTeleportProgressScale and the hero marker sits at x = -250 + 228.5 = -21.5.
        float progress = (float)TeleportLabel.instance.currentSegment / (float)(TeleportLabel.instance.segmentsCount + 1);
        teleportProgress.transform.localScale = new Vector3(progress * maxTeleportProgressScale, teleportProgress.transform.localScale.y, teleportProgress.transform.localScale.z);
        teleportProgressHero.transform.position = new Vector3(-250 + progress * 457, teleportProgressHero.transform.position.y, teleportProgressHero.transform.position.z);

        int n = 0;
        if (n == 3 || n == 4)
        {
            gameObject.GetComponent<Assets.CommonB.UI.Anchor>().SetPosition(new Vector2(0, 155));
        }
        else if (n == 2)
        {
            gameObject.GetComponent<Assets.CommonB.UI.Anchor>().SetPosition(new Vector2(0, 100));
        }
        else if (n == 1)
        {
            gameObject.GetComponent<Assets.CommonB.UI.Anchor>().SetPosition(new Vector2(0, 65));
        }
        else
        {
            gameObject.GetComponent<Assets.CommonB.UI.Anchor>().SetPosition(new Vector2(0, 0));
        }

        skipLabel.SetActive(true);

        UIManager.instant.IsMoreGamesPauseVisible = false;
        AbstractSingleton<AnalyticsTracker, AnalyticsTracker>.Instance.SaveMeShow();
	}

    public void CloseButton()
    {
        windowClosed = true;
    }

    public void SkipSavaMe()
    {
        saveMeSkipped = true;
    }
	
	/// <summary>
	/// Example: with waitTime 2, the bar's x scale is 0.75 after half a second. Escape, CloseButton
	/// or SkipSavaMe ends the count at once unless timerFreezed is set.
	/// </summary>
	IEnumerator WaitForTime() {
		float remainTime = waitTime;
		while(remainTime > 0f) {
			if(Input.GetKeyDown(KeyCode.Escape) || (windowClosed || saveMeSkipped))
			{
                if (!timerFreezed)
                {
                    remainTime = 0.0f;
                }
			}

            windowClosed = false;
            saveMeSkipped = false;

			_progress = remainTime / waitTime;
            if (!timerFreezed)
            {
                // While frozen, remainTime stays unchanged, but the loop still yields every frame.
                remainTime -= Time.deltaTime;
            }
			yield return null;
		}

        UIManager.instant.IsMoreGamesPauseVisible = true;
		newRecord = false;
		if(Logic._bestDistance < Game.instance.logic._distance)
			newRecord = true;

        Logic._bestDistance = Game.instance.logic._distance > Logic._bestDistance ? Game.instance.logic._distance : Logic._bestDistance;
        LeaderBoardManager.Instance.SendRankOf((int)Logic._bestDistance);
		
        if (Logic._bestDistance > 1000)
        {
            SaveManager.SaveBestDistance((int)Logic._bestDistance);
        }

		UIManager.instant.dead = true;
        AdsManager.Instance.HideBanner();
        int restartCount = SPlayerPrefs.GetInt("restart_count", 0);
        // The count stops advancing here at 3, 10 and 20. Only the rate-us branch of
        // ShowNextWindow moves it past those values, so it waits at each one until that window is
        // shown.
        if (restartCount != 3 && restartCount != 10 && restartCount != 20)
        {
            restartCount++;
            SPlayerPrefs.SetInt("restart_count", restartCount);
        }
        int globalResturtsCount = SPlayerPrefs.GetInt("restart_count_global", 0);
        SPlayerPrefs.SetInt("restart_count_global", globalResturtsCount + 1);

        // This uses the value from before the increment, so the interstitial follows the 1st, 6th,
        // 11th and later expired countdowns.
        if (globalResturtsCount % 5 == 0)
        {
            AdsManager.Instance.ShowInterstitialAd();
        }

		PlayDirector.main.Death();

        // ShowNextWindow returns true when it restarted the game; in that case the character isn't
        // thrown.
        if (!ShowNextWindow())
        {
            Game.instance.TrialCharacterUsed();
            Game.instance.character.GetComponent<Character>().ThrowCharacter();
        }
        gameObject.SetActive(false);

        yield break;
	}

    /// <summary>
    /// Picks the first case that applies: missions when something was completed, the trial offer
    /// once per opening, the cherry and lighter window, the score list on a new record past level
    /// 0, then rate-us, the lose window, the shop, or a full restart. Returns true only on restart.
    /// </summary>
    public bool ShowNextWindow()
    {
        bool restart = false;
        int restartCount = SPlayerPrefs.GetInt("restart_count", 0);

        if (LevelWindow.somethingCompleded)
        {
            UIManager.instant.ShowMissions(1);
        }
        else if (!trialCharacterOfferWasShowed && Game.instance.OfferTrialCharacter())
        {
            trialCharacterOfferWasShowed = true;
            UIManager.instant.ShowTrialCharacterWindow();
        }
        else if (Logic.main.cherryCollected || Logic.main.lighterCollected)
        {
            UIManager.instant.ShowCherryAndLighterCongratulationWindow();
        }
        else
        {
            if (newRecord && Achivments.main.currentLevel != 0)
            {
                // NEW RECORD!
                UIManager.instant.TapOnScoreList();
            }
            else
            {
                bool showRate = restartCount == 3 || restartCount == 10 || restartCount == 20;

                if (showRate)
                {
                    // With no stored time, the null default keeps showRate true, and an unparsable
                    // time also keeps it true after logging. Otherwise at least 20 hours must have
                    // passed since the stored time.
                    string lastTimeRatedUs = PlayerPrefs.GetString("RateUSLastTime", null);

					if (lastTimeRatedUs != null) {
						System.DateTime lastTimeRatedUsDateTime;
						if(System.DateTime.TryParse(lastTimeRatedUs, out lastTimeRatedUsDateTime))
						{
							 showRate = (System.DateTime.Now - lastTimeRatedUsDateTime).TotalHours >= 20;	
						}
						else
						{
							Debug.Log("Can't parse last RateUsDate: " + lastTimeRatedUs);
						}
					}
                }

                // When the offer was shown during this opening, the trial isn't marked used here.
                if (!trialCharacterOfferWasShowed)
                {
                    Game.instance.TrialCharacterUsed();
                }


                if (showRate)
                {
                    // Moving the count on to 4, 11 or 21 lets WaitForTime advance it again.
                    restartCount++;
                    SPlayerPrefs.SetInt("restart_count", restartCount);

                    UIManager.instant.ShowRateUsWindow();
                }
                else if (Achivments.main.currentLevel != 0)
                {
                    UIManager.instant.ShowLoseWindow();
                }
                else if (!UIManager.instant.TryShowShopAtRunEnds())
                {
                    restart = true;
                    Game.instance.RestartAll(string.Empty);
                }
            }
        }
        return restart;
    }
	
	void OnApplicationPause(bool pauseStatus) {
		// Back from the install page: the frozen countdown goes on.
		if (!pauseStatus && installGameClicked) {
			installGameClicked = false;
			timerFreezed = false;
		}
	}
}
