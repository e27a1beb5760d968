/*
 * Runs the game's menu and in-run window flow as a scene singleton reached through the static
 * instant field. Most transitions close one window through its UIWindow component, store the next
 * target in the shared window field and Invoke IvokeWindow half a second later. Flags such as
 * dead, saveMe and openedMissionOnStart decide where closing a window returns to. Awake must
 * attach the UIWindow components before any hide method runs. The class also persists the sound
 * and effects toggles and a run-end counter through SPlayerPrefs, drives the pre-run boosts window
 * with its timed close, and routes the back key through a fixed window priority.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
	// --------------------------------------------------------
	#region instant
	// --------------------------------------------------------
	public static UIManager instant = null;
	// --------------------------------------------------------
	#endregion


	// --------------------------------------------------------
	#region Prefs keys
	// --------------------------------------------------------
	private const string PREFS_SHOW_SHOP_AT_RUN_END_COUNTER = "shwshprunendcntr";
	// --------------------------------------------------------
	#endregion


	// --------------------------------------------------------
	#region Inspector settings
	// --------------------------------------------------------
    public GuiController guiController;

    public GameObject settingsWindow;
	public GameObject pauseWindow;
	public GameObject missionWindow;
	public GameObject missionWindowOnStart;
	public GameObject rankingWindow;
    public GameObject rateUsWindow;
	public GameObject MainGameUI;

	public GameObject sfxDisabled;
	public GameObject soundDisabled;

	public GameObject sfxDisabledPause;
	public GameObject soundDisabledPause;

	public GameObject loseWindow;
	public GameObject saveMeWindow;
	public GameObject TutorialCompletedWindow;
	public Transform flyingCoinPrefab;
	public GameObject FriendStatus;
	public TextMesh FriendStatusMeters;
	public GameObject SkipTutorialButton;
	public GameObject PauseButton;
	public GameObject altPause;

	public GameObject levelUpWindow;


	public GameObject shopWindow;
	public GameObject speedLaybel;
	public GameObject distanceLaybel;
	public GameObject coinsLabel;
	public GameObject skipTaskWindow;

	public GameObject enoutMoneyWindow;
	public TextMesh enoutMoneyText;

	public GameObject networckWindow;
	public TextMesh timerText;

	public GameObject moreGamesPause;
	public GameObject teleportFade;

    /// <summary>
    /// First screen of the buy full version window.
    /// Contains full version additional info.
    /// </summary>
    public GameObject buyFullversionScreen1;
    /// <summary>
    /// Window that shows after clicking on buyFullversionScreen1.
    /// Contains full version additional info.
    /// </summary>
    public GameObject buyFullVersionScreen2;
    /// <summary>
    /// Dark background from buy full version window
    /// </summary>
    public GameObject buyFullVersionBackground;
    public GameObject buyFullVersion;

	public GameObject afterAdWindow;
	public GameObject afterAdWindow2;
    public GameObject inviteFriendsWindow;
    public GameObject cherryAndLighterCongratulationWindow;

    /// <summary>
    /// Serialized as a UIWindow already, so Init adds no component for it; ShowTrialCharacterWindow
    /// schedules its gameObject.
    /// </summary>
    [SerializeField]
    private UIWindow useTrialCharacterWindow;

    public AnimationCurve coinScaleCurve;
	public AnimationCurve coinAlphaCurve;
	/// <summary>
	/// Kept in step by SetTeleportType, which stores the raw argument; Awake sets it to 0 without
	/// changing the sprites.
	/// </summary>
	public int teleportType = 0;

	public SpriteRenderer tp1;
	public SpriteRenderer tp2;
	
	/// <summary>
	/// Needs at least three entries, because SetTeleportType reads indices 0, 1 and 2.
	/// </summary>
	public Sprite[] teleportSprites;

	public GameObject boostsWindow;
	public GameObject tapText;
	/// <summary>
	/// Needs four entries for SetUIWithFree; index 3 is the extra slot shown only when video ads
	/// are available.
	/// </summary>
	public GameObject[] boostsLabels;
	/// <summary>
	/// The buy, use and used arrays share one index order: 0 red boots, 1 blue boots, 2 shield, as
	/// UpdateBoostsWindow reads them.
	/// </summary>
	public GameObject[] boostsBuyButtons;
	public GameObject[] boostsUseButtons;
	public GameObject[] boostsUsedButtons;
	/// <summary>
	/// Counter texts follow the same 0 red, 1 blue, 2 shield order.
	/// </summary>
	public TextMesh[] boostsCounters;

	public GameObject upgradesAttention;
	public GameObject[] shopAttentions;
	public GameObject[] upgradesAttentions;

	public GameObject collectableSkin;

	public GameObject MenuSound;
    public GameObject GameplaySound;
    public GameObject GameplaySound2;
    public GameObject ShopSound;
    /// <summary>
    /// Target of the next delayed IvokeWindow call. It is read when the invoke fires, not when it
    /// is scheduled, so a second assignment within the 0.5 s delay replaces the first and both
    /// invokes open the second window. OnPause also reads it to tell whether an after-ad window is
    /// pending.
    /// </summary>
    public GameObject window;

	/// <summary>
	/// Cached from prefs by InitSound, then flipped by SoundButtonTap and SfxButtonTap together
	/// with the stored values.
	/// </summary>
	public bool soundEnabled;
	public bool sfxEnabled;

    /// <summary>
    /// Read by the shop, missions, score list, level-up and lose routes to choose between the
    /// in-run flow and the post-death flow; Awake sets it to false.
    /// </summary>
    public bool dead = false;

    /// <summary>
    /// Cached value of the Tutorial_Completed pref, where 1 means completed; UnpauseAfterTime reads
    /// it again before each resume.
    /// </summary>
    private int tutor;

	// --------------------------------------------------------
	#endregion


	private Vector3 timerTextriginalSize = new Vector3(0f, 0f, 0f);
	/// <summary>
	/// Static, so it keeps its value across scene reloads; ShowMissions logs it.
	/// </summary>
	public static int loseCount = 0;

	/// <summary>
	/// Static guard. LoadMainMenu sets it, and it is cleared just before the scene reload, so
	/// repeated requests during the fade start only one fade loop.
	/// </summary>
	public static bool isLevelLoading = false;

	// Аниматор скроллинга списка в главном меню при изменении перспективы
	public Animator mainMenuScrollAnimator;

	// UI window scripts
	private UIWindow settingsWindowScript;
	/// <summary>
	/// Init adds each of these in Awake, and every Deactive call on them depends on that having run
	/// first.
	/// </summary>
	private UIWindow pauseWindowScript;
	private UIWindow missionWindowScript;
	/// <summary>
	/// Public, unlike its neighbours; StartGame closes the start-of-run mission window through it.
	/// </summary>
	public UIWindow missionWindowOnStartScript;
	private UIWindow rankingWindowScript;
	private UIWindow loseWindowScript;
	private UIWindow saveMeWindowScript;
	private UIWindow TutorialCompletedWindowScript;
	private UIWindow levelUpWindowScript;
	private UIWindow shopWindowScript;
	private UIWindow skipTaskWindowScript;
	private UIWindow enoutMoneyWindowScript;
	private UIWindow networckWindowScript;
	private UIWindow afterAdWindowScript;
	private UIWindow afterAdWindow2Script;
    private UIWindow inviteFriendsWnidowScript;
    private UIWindow buyFullVersionWindowScript;
    private UIWindow cherryAndLighterCongratulationWindowScript;
    /// <summary>
    /// Remembers which mission window was open when a skip-task or not-enough-money detour began,
    /// so CloseSkipTask and CloseEnoutMoneyWindow reopen the same one; HideShopWindow also checks
    /// it first.
    /// </summary>
    private bool openedMissionOnStart = false;
	private bool fromShop = false;
	/// <summary>
	/// Set when the shop is opened from the save-me window; HideShopWindow clears it when it routes
	/// back there.
	/// </summary>
	private bool saveMe = false;

	public GameObject btnSettings;

	/// <summary>
	/// Time.time of the last accepted back press; BackButton drops presses that come less than one
	/// second later.
	/// </summary>
	public float lastTimePressedBackButton = 0.0F;

    /// <summary>
    /// Filled by InviteFriendsWindowLogin and used again by SuccessfulLogin to send the invites.
    /// </summary>
    private FacebookManager FBManager;
    // --------------------------------------------------------



    #region Unity Methods
    // --------------------------------------------------------
    private void Awake()
	{
		// Assigned first so that later calls in this class made through instant already resolve to
		// this object.
		instant = this;
		dead = false;
		InitSound();
		// The in-run HUD starts hidden; UnpauseAfterTime, CloseBoostsWindow and
		// HideMissionsOnStart turn it back on.
		MainGameUI.SetActive(false);
		tutor = SPlayerPrefs.GetInt("Tutorial_Completed", 0);

		// Captured before anything rescales the timer text.
		timerTextriginalSize = timerText.transform.localScale;
		
		// Init has to run here: every hide method calls Deactive on the components it adds, and
		// those references are null until it does.
		Init();
		
		teleportType = 0;
	}
	
	private void Update()
	{
		// In Unity, Android's back key arrives as Escape. In the menu it goes to
		// MainMenuController; in a run it goes to BackButton's priority chain.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (Game.instance.inMenu)
			{
				MainMenuController.main.BackButton();
			}
			else
			{
				BackButton();
			}
		}
		else
		{
			// Attention markers are refreshed only on frames with no Escape press.
			UpdateAttentionSymbols();
		}
    }

    private void UpdateAttentionSymbols() {

        // Once the shop has been shown, its attention markers are turned off; this method never
        // turns them back on.
        if (shopWindow.activeSelf) {
            foreach (var attention in shopAttentions)
                attention.SetActive(false);
        }

        // The upgrades marker is cleared the same way once the first upgrade object is showing,
        // which requires upgradeObjects to have at least one element.
        if (ShopManager.main.upgradeObjects[0].activeSelf) {
            upgradesAttention.SetActive(false);
        }
    }


    // --------------------------------------------------------
    #endregion




    private void ScaleDownText()
	{
		if(timerText.transform.localScale.x > 0.2f){
		}
	}
	
	/// <summary>
	/// Shows a 3-2-1 countdown before resuming: three 0.5 s steps and a 0.2 s GO frame, 1.7 s in
	/// total. BackButton ignores input during it because timerText is active.
	/// </summary>
	private IEnumerator UnpauseAfterTime()
	{
		SoundManager.main.PlayStart321();
		timerText.gameObject.SetActive(true);
		timerText.text = "3";
		yield return new WaitForSeconds(0.5f);
		timerText.text = "2";
		yield return new WaitForSeconds(0.5f);
		timerText.text = "1";
		yield return new WaitForSeconds(0.5f);
		timerText.text = "GO GO GO!!!";
		yield return new WaitForSeconds(0.2f);
		// Read again from prefs so that a tutorial finished during this run decides which HUD
		// comes back.
		tutor = SPlayerPrefs.GetInt("Tutorial_Completed", 0);
		timerText.gameObject.SetActive(false);
		cutSceneController.main.EnableUI();
		// The full HUD returns only in a run after the tutorial; during the tutorial, the
		// alternate pause control is shown instead.
		if(!Game.instance.inMenu && tutor == 1){
			MainGameUI.SetActive(true);
		}
		if(tutor != 1){
			altPause.SetActive(true);
		}
		Logic.main.MakeInvulnerableOutside();
		Game.instance.UnPause();
	}
	
	/// <summary>
	/// Attaches a new UIWindow to each window object and keeps the references; the skip-task and
	/// not-enough-money windows also get fadeWindow set to true. It adds components rather than
	/// looking up existing ones, and Awake calls it once.
	/// </summary>
	private void Init()
	{
		settingsWindowScript = settingsWindow.AddComponent<UIWindow>();
		pauseWindowScript = pauseWindow.AddComponent<UIWindow>();
		missionWindowScript = missionWindow.AddComponent<UIWindow>();
		missionWindowOnStartScript = missionWindowOnStart.AddComponent<UIWindow>();
		rankingWindowScript = rankingWindow.AddComponent<UIWindow>();
		loseWindowScript = loseWindow.AddComponent<UIWindow>();
		saveMeWindowScript = saveMeWindow.AddComponent<UIWindow>();
		TutorialCompletedWindowScript = TutorialCompletedWindow.AddComponent<UIWindow>();

		
		levelUpWindowScript = levelUpWindow.AddComponent<UIWindow>();
		
		shopWindowScript = shopWindow.AddComponent<UIWindow>();
		
		skipTaskWindowScript = skipTaskWindow.AddComponent<UIWindow>();
		skipTaskWindowScript.fadeWindow = true;
		
		enoutMoneyWindowScript = enoutMoneyWindow.AddComponent<UIWindow>();
		enoutMoneyWindowScript.fadeWindow = true;
		
		networckWindowScript = networckWindow.AddComponent<UIWindow>();
		afterAdWindowScript = afterAdWindow.AddComponent<UIWindow>();
		afterAdWindow2Script = afterAdWindow2.AddComponent<UIWindow>();
		inviteFriendsWnidowScript = inviteFriendsWindow.AddComponent<UIWindow>();

        buyFullVersionWindowScript = buyFullVersion.AddComponent<UIWindow>();

        cherryAndLighterCongratulationWindowScript = cherryAndLighterCongratulationWindow.AddComponent<UIWindow>();        
    }

	/// <summary>
	/// Reports whether the pause screen's more-games object is active.
	/// </summary>
	public bool IsMoreGamesPauseVisible
    {
		get 
        {
            return moreGamesPause.activeSelf;
        }
		set 
        {}
	}
	
	/// <summary>
	/// Closes the not-enough-money window and opens the shop 0.5 s later, setting fromShop.
	/// </summary>
	public void OpenShopFromEnoughMoney()
	{
		fromShop = true;
		enoutMoneyWindowScript.Deactive(false, -555f);
		window = shopWindow;
		Invoke("IvokeWindow", 0.5f);
	}
	
	/// <summary>
	/// An open skip-task window is closed first so that only one popup shows. coins is the
	/// shortfall: 0 gives the generic text, and 2 gives "not enough 2 coins!". The text is set at
	/// once, although the window opens 0.5 s later.
	/// </summary>
	public void OpenEnoutMoneyWindow(int coins = 0)
	{
		if (this.skipTaskWindowScript.gameObject.activeInHierarchy)
        {
			this.skipTaskWindowScript.Deactive(false, -555f);
		}
		window = enoutMoneyWindow;
		Invoke("IvokeWindow", 0.5f);
		if(coins == 0){
			enoutMoneyText.text = "not enough coins!";
		}else{
			enoutMoneyText.text = "not enough " + coins.ToString() + " coins!";
		}
	}
	
	/// <summary>
	/// Returns to whichever mission window started the detour, as recorded in openedMissionOnStart.
	/// </summary>
	public void CloseEnoutMoneyWindow()
	{
		enoutMoneyWindowScript.Deactive(false, -555f);
		
		if(openedMissionOnStart)
        {
			window = missionWindowOnStart;
		}
		else
        {
			window = missionWindow;
		}
		
		Invoke("IvokeWindow", 0.5f);
	}

	/// <summary>
	/// num is the task index as text; if TryParse fails, intNum stays 0. The open mission window is
	/// closed and its kind recorded. The skip costs 5 coins here: with 3 coins, the
	/// not-enough-money window opens with a shortfall of 2; with 5 or more, the confirm window
	/// opens after 0.5 s.
	/// </summary>
	public void SkipTask(string num)
	{
		Debug.Log("Skip task num: " + num);
		int intNum = 0;
		int.TryParse(num, out intNum);
		ShopManager.main.skipTaskNum = intNum;
		if (missionWindow.activeInHierarchy)
        {
			missionWindowScript.Deactive(false, -555f);
			openedMissionOnStart = false;
		}
		else
        {
			missionWindowOnStartScript.Deactive(false, -555f);
			openedMissionOnStart = true;
		}
		// At distance 0 the start-of-run window is recorded even when the in-game mission window
		// was the one closed.
		if (Logic.main._distance == 0f)
        {
			openedMissionOnStart = true;
		}
		if (5 > Logic.main._money)
		{
			OpenEnoutMoneyWindow(5 - Logic.main._money);
		}
		else
		{
			window = skipTaskWindow;
			Invoke("IvokeWindow", 0.5f);
		}
	}

	/// <summary>
	/// Passes the same 5-coin cost to ShopManager as text, then returns to the mission window.
	/// </summary>
	public void SkipTaskWindowBuy()
	{
		ShopManager.main.BuySkipTask("5");
		CloseSkipTask();
	}
	
	public void CloseSkipTask()
	{
		skipTaskWindowScript.Deactive(false, -555f);
		if (openedMissionOnStart)
        {
			window = missionWindowOnStart;
		}
		else
        {
			window = missionWindow;
		}
		Invoke("IvokeWindow", 0.5f);
	}

	/// <summary>
	/// The speed and distance labels are toggled together by this method and ShowSpeedLaybel.
	/// </summary>
	public void HideSpeedLaybel()
	{
		speedLaybel.SetActive(false);
		distanceLaybel.SetActive(false);
	}
	
	public void ShowSpeedLaybel()
	{
		speedLaybel.SetActive(true);
		distanceLaybel.SetActive(true);
	}
	
	/// <summary>
	/// Sets saveMe so that HideShopWindow returns to the save-me window instead of the lose or
	/// pause window.
	/// </summary>
	public void ShowShopWindowFromSaveMe()
	{
		saveMe = true;
		Debug.Log("Show shop!!!!! Save me");
		saveMeWindowScript.Deactive(false, -555f);
		window = shopWindow;
		Invoke("IvokeWindow", 0.5f);
	}

    /// <summary>
    /// After death or from the pause screen, the current window is closed and the shop opens after
    /// the usual 0.5 s delay; anywhere else it is shown immediately. fromPlace only feeds
    /// analytics: "mainMenu", "pauseMenu" and "runEndMenu" are tracked, and any other value, empty
    /// included, records nothing.
    /// </summary>
    public void ShowShopWindow(string fromPlace = "")
    {
        if (dead || pauseWindow.activeSelf)
        {
			if (pauseWindow.activeSelf)
			{
			    pauseWindowScript.Deactive(false, -555f);
            }
			loseWindowScript.Deactive(false, -555f);
			window = shopWindow;
			Invoke("IvokeWindow", 0.5f);
		}
		else
		{
			shopWindow.SetActive(true);
		}

		if(!string.IsNullOrEmpty(fromPlace))
        {
			switch(fromPlace)
			{
				case "mainMenu":
					AnalyticsTracker.Instance.ShopClicked(AnalyticsTracker.GamePlaceTypes.MainMenu);
					break;

				case "pauseMenu":
					AnalyticsTracker.Instance.ShopClicked(AnalyticsTracker.GamePlaceTypes.Pause);
					break;

				case "runEndMenu":
					AnalyticsTracker.Instance.ShopClicked(AnalyticsTracker.GamePlaceTypes.RunEnd);
					break;
			}
		}
	}
	
	public void HideShopWindow()
	{
		bool isShowMissionWindow = false;
		float missonWindowZpos = -555f;
		shopWindowScript.Deactive(false, -555f);
		// The return target is chosen in priority order: start missions first, then save-me, then
		// the lose window, then the pause window. In the main menu, nothing reopens. The saveMe
		// flag is cleared once it has routed the shop back to save-me.
		if (openedMissionOnStart)
        {
			window = missionWindowOnStart;
			Invoke("IvokeWindow", 0.5f);
		}
		else if (saveMe)
        {
			saveMe = false;
			window = saveMeWindow;
			Invoke("IvokeWindow", 0.5f);
		}
		else if (dead)
        {
			// After death, the lose window reopens only while the mission window is not open.
			if (!missionWindow.activeInHierarchy)
            {
				window = loseWindow;
				Invoke("IvokeWindow", 0.5f);
			}
		}
		else if (!Game.instance.inMenu)
        {
			window = pauseWindow;
			Invoke("IvokeWindow", 0.5f);
		}
		if (missionWindow.activeInHierarchy)
        {
			isShowMissionWindow = true;
			missonWindowZpos = missionWindow.transform.position.z + 0.1f;
		}
	}
	
	public void ShowLevelUpWindow()
	{
		window = levelUpWindow;
		Invoke("IvokeWindow", 0.5f);
	}
	
	public void HidePauseButton()
	{
		PauseButton.SetActive(false);
	}
	
	public void ShowPauseButton()
	{
		PauseButton.SetActive(true);
	}

	/// <summary>
	/// Does nothing while boots are in use or while the pending window is an after-ad window.
	/// Otherwise it hides the HUD and the alternate pause control, pauses the game and shows the
	/// banner.
	/// </summary>
	public void OnPause()
	{
		if(Game.instance.bootsUsing || window == afterAdWindow || window == afterAdWindow2)
			return;
			
		if(cutSceneController.main != null)
		{
			cutSceneController.main.DisableUI();
		}

		pauseWindow.SetActive(true);
		MainGameUI.SetActive(false);
		if(altPause.activeInHierarchy){
			altPause.SetActive(false);
		}
		Game.instance.Pause();
		
		AdsManager.Instance.ShowBanner();
		instant.IsMoreGamesPauseVisible = true;
	}
	
	/// <summary>
	/// Hides the banner and closes the pause window, through its UIWindow when present and by
	/// deactivation otherwise, then starts the countdown. The game resumes only when
	/// UnpauseAfterTime finishes.
	/// </summary>
	public void UnPause()
	{
		AdsManager.Instance.HideBanner();
		instant.IsMoreGamesPauseVisible = false;
	
		if (pauseWindowScript) {
			if (pauseWindow.activeInHierarchy) {
				pauseWindowScript.Deactive(false, -555f);
			}
		} else {
			pauseWindow.SetActive (false);
		}
		StartCoroutine(UnpauseAfterTime());
	}
	
	/// <summary>
	/// Closes the pause or lose window depending on dead, clears the save-me new-record flag, and
	/// opens the ranking window after 0.5 s.
	/// </summary>
	public void TapOnScoreList()
	{
        if (!dead) {
            Debug.Log("TapOnScoreList - not dead");
            HidePauseWindow ();
        } else {
            Debug.Log("TapOnScoreList - dead");
            loseWindowScript.Deactive(false, -555f);
        }			


		SaveMeWindowController.newRecord = false;
		
		
		window = rankingWindow;
		Invoke("IvokeWindow", 0.5f);
	}
	
	/// <summary>
	/// Pays 3 coins per pending level-up (2 level-ups add 6), saves the balance and resets the
	/// count, so a repeated call adds nothing. The next step depends on state: alive at zero
	/// distance goes through HideMissionsOnStart, alive mid-run resumes through the countdown, and
	/// dead hands over to SaveMeWindowController's next window.
	/// </summary>
	public void AfterLevelUP()
	{
		ShopManager.main.UpdateLevelsTexts();
		Logic.main._money += 3 * LevelWindow.LevelUpCount;
		SaveManager.SaveCurrentMoneyCount(Logic.main._money);
		LevelWindow.LevelUpCount = 0;
		
		levelUpWindowScript.Deactive(false, -555f);
		
		if (!dead) {
			if (Logic.main._distance == 0f) {
				HideMissionsOnStart();
			} else {
				UnPause();
			}
		} else {
			SaveMeWindowController.main.ShowNextWindow();
		}
	}
	
	/// <summary>
	/// Opens the mission window at MainMenuController's in-game position. After death, it replaces
	/// the lose window. Once the tutorial-completed flag is set, a visible skip-tutorial button
	/// only closes the tutorial window and resumes, while a visible tutorial-completed window leads
	/// to the start-of-run missions; both record the tutorial origin. In every other case it
	/// replaces the pause window.
	/// </summary>
	public void TapMissions()
    {
		if (dead)
        {
            Debug.Log("TapMissions dead");
			MainGameUI.SetActive(false);
			missionWindow.transform.position = MainMenuController.main.missionWindowPositionInGameMenu;
			
				MainMenuController.misionWindowOpened = MainMenuController.MisionWindowOpened.inGameMenu;
			loseWindowScript.Deactive(false, -555f);
			window = missionWindow;
			Invoke("IvokeWindow", 0.5f);
		}
		else if(cutSceneController.main.tutorialCompletedWindow)
        {
			if(SkipTutorialButton.activeInHierarchy)
            {
                Debug.Log("TapMissions SkipTutorialButton.activeInHierarchy");
				MainMenuController.misionWindowOpened = MainMenuController.MisionWindowOpened.tutorial;
				SkipTutorialButton.SetActive(false);
				TutorialCompletedWindowScript.Deactive(false, -555f);
				UnPause();
				return;
			}
			if (TutorialCompletedWindow.activeInHierarchy)
            {
                Debug.Log("TapMissions SkipTutorialButton.activeInHierarchy else");
                MainMenuController.misionWindowOpened = MainMenuController.MisionWindowOpened.tutorial;
                SkipTutorialButton.SetActive(false);
				TutorialCompletedWindowScript.Deactive(false, -555f);
				window = missionWindowOnStart;
				Invoke("IvokeWindow", 0.5f);
				return;
			}
			else
			{
				MainGameUI.SetActive(false);
				missionWindow.transform.position = MainMenuController.main.missionWindowPositionInGameMenu;
				
					MainMenuController.misionWindowOpened = MainMenuController.MisionWindowOpened.inGameMenu;
				HidePauseWindow();
				window = missionWindow;
				Invoke("IvokeWindow", 0.5f);
			}
		}
		else
        {
			MainGameUI.SetActive(false);
			missionWindow.transform.position = MainMenuController.main.missionWindowPositionInGameMenu;
			
				MainMenuController.misionWindowOpened = MainMenuController.MisionWindowOpened.inGameMenu;
			HidePauseWindow();
			window = missionWindow;
			Invoke("IvokeWindow", 0.5f);
		}
	}
	
	public void TapSkipTutorial()
	{
        Debug.Log("cutSceneController.main.Finish Game - Tap SkipTutorial");
        cutSceneController.main.Finish();
	}
	
	public void HidePauseWindow()
	{
		pauseWindowScript.Deactive(false, -555f);
	}
	
	/// <summary>
	/// In the menu, nothing follows. In a run, a living player returns to the pause window after
	/// 0.5 s, and a dead one restarts the game at once with an empty argument.
	/// </summary>
	public void HideScoreList()
	{
		rankingWindowScript.Deactive(false, -555f);
		if (Game.instance.inMenu)
        {
		}
		else
        {
			if (!dead)
            {
				window = pauseWindow;
				Invoke("IvokeWindow", 0.5f);
			}
			if (dead)
            {
				Game.instance.RestartAll(string.Empty);
			}
		}
	}
	
	/// <summary>
	/// After the in-game mission window closes, the first matching case wins. A just-completed
	/// tutorial resumes the run with post-tutorial obstacles, pending level-ups show the level-up
	/// window, and after death the lose window, or the run-end shop, follows. A living player with
	/// none of these gets no window back.
	/// </summary>
	public void HideMissions()
	{
		missionWindowScript.Deactive(false, -555f);
		
		if(cutSceneController.main.tutorialCompletedWindow){
			// Cleared first so that the tutorial branch runs only once.
			cutSceneController.main.tutorialCompletedWindow = false;
			Debug.LogError ("Logic.main.MakeInvulnerableOutside");
			Logic.main.MakeInvulnerableOutside();
			Debug.Log ("Continue run, init new obstacles type.");
			ObstaclesController.main.SetObstaclesAfterTutorial();
			Debug.Log(MainGameUI.name);
			UnPause();
		}else if (LevelWindow.LevelUpCount > 0){
            MainMenuController.main.HideMissionWindow();
            ShowLevelUpWindow();
		}else if(dead){
            Debug.Log("Game.instance.UnPause(); 2");
            Debug.Log("Achiments");
            ShowLoseWindow();
		}
	}
	
	/// <summary>
	/// Decides what follows the start-of-run missions. Pending level-ups come first; a restart
	/// origin then resumes directly with HUD and music; death then continues the save-me chain.
	/// Otherwise misionWindowOpened selects start, in-game menu, tutorial or menu handling; because
	/// it holds one value, at most one of those four blocks runs.
	/// </summary>
	public void HideMissionsOnStart()
	{
		if(LevelWindow.LevelUpCount > 0){
			MainMenuController.main.HideMissionWindow();
			ShowLevelUpWindow();
		}else if(MainMenuController.misionWindowOpened == MainMenuController.MisionWindowOpened.restart){
			MainMenuController.main.HideMissionWindow();
			this.MainGameUI.SetActive(true);
			SoundManager.main.PauseMusic(false);
			this.ShowPauseButton();
			this.ShowSpeedLaybel();
			Game.instance.UnPause();

            Debug.Log("HideMissionsOnStart !!!!!!!!!!!!!");
		}else if(dead){
			MainGameUI.SetActive(true);
			MainMenuController.main.HideMissionWindow();
			SaveMeWindowController.main.ShowNextWindow();
            Debug.Log("HideMissionsOnStart 3 !!!!!!!!!!!!!");
		}else {
			if(MainMenuController.misionWindowOpened == MainMenuController.MisionWindowOpened.start)
            {
				Game.instance.DropAfterStart();
                Debug.Log("HideMissionsOnStart 4 !!!!!!!!!!!!!");
            }
			if(MainMenuController.misionWindowOpened == MainMenuController.MisionWindowOpened.inGameMenu)
            {
				MainMenuController.main.HideMissionWindow();
				window = pauseWindow;
				Invoke("IvokeWindow", 0.5f);
                Debug.Log("HideMissionsOnStart 5 !!!!!!!!!!!!!");
            }
			if(MainMenuController.misionWindowOpened == MainMenuController.MisionWindowOpened.tutorial)
            {
				instant.ShowPauseButton();
				MainMenuController.main.HideMissionWindow();
				UnPause();
                Debug.Log("HideMissionsOnStart 6 !!!!!!!!!!!!!");
            }
			if(MainMenuController.misionWindowOpened == MainMenuController.MisionWindowOpened.menu)
            {
				MainMenuController.main.HideMissionWindow();
                Debug.Log("HideMissionsOnStart 7 !!!!!!!!!!!!!");
            }
		}
	}
	
	public void StartGame()
	{
		missionWindowOnStartScript.Deactive(false, -555f);
	}
	
	/// <summary>
	/// Activates loseWindow immediately, bypassing the delayed IvokeWindow path.
	/// </summary>
	public void ShowSaveMeWindow()
	{
		loseWindow.SetActive(true);
	}

	/// <summary>
	/// Counts run ends in prefs and saves on every call. Counter values 3 and 5 open the shop on
	/// upgrades, and 7 and 9 open it on skins; every other value, including all values from 10 on,
	/// returns false. Example: a stored 4 becomes 5, the shop opens on upgrades, and true is
	/// returned.
	/// </summary>
	public bool TryShowShopAtRunEnds()
	{
		int counter = SPlayerPrefs.GetInt(PREFS_SHOW_SHOP_AT_RUN_END_COUNTER, 0);
		counter += 1;

		SPlayerPrefs.SetInt(PREFS_SHOW_SHOP_AT_RUN_END_COUNTER, counter);
		SPlayerPrefs.Save();

		switch(counter)
		{
			case 3:
			case 5:
				ShowShopWindow(string.Empty);
				ShopManager.main.SetActiveUpgrades();
				return true;

			case 7:
			case 9:
				ShowShopWindow(string.Empty);
				ShopManager.main.SetActiveSkins();
				return true;
				
			default:
				return false;
		}
	}
	
	/// <summary>
	/// When the run-end shop opens, the lose window and the banner are both skipped.
	/// </summary>
	public void ShowLoseWindow()
	{
		bool isShopWindowShows = TryShowShopAtRunEnds();

		if(isShopWindowShows)
			return;

		Debug.Log("ShowLoseWindow");

		window = loseWindow;
		Invoke("IvokeWindow", 0.5f);

		if(AdsManager.Instance != null)
		{
			AdsManager.Instance.ShowBanner();
		}
	}
	
	public void HideLoseWindow()
	{
		loseWindowScript.Deactive(false, -555f);
	}
	
	public void ShowAfterAdWindow()
	{
		window = afterAdWindow;
		Invoke("IvokeWindow", 0.5f);
	}
	
	/// <summary>
	/// Behaves like HideAfterAdWindow(true).
	/// </summary>
	public void HideAfterAdWindowOther()
	{
		afterAdWindowScript.Deactive(false, -555f);

			this.ShowLoseWindow();
	}
	
	/// <summary>
	/// With showLoseWindow false, it only closes the window.
	/// </summary>
	public void HideAfterAdWindow(bool showLoseWindow = true)
	{
		afterAdWindowScript.Deactive(false, -555f);

		if(showLoseWindow) {
			this.ShowLoseWindow();
		}
	}

	public void ShowAfterAdWindow2()
	{
		window = afterAdWindow2;
		Invoke("IvokeWindow", 0.5f);
	}

	/// <summary>
	/// The lose window follows only outside the menu.
	/// </summary>
	public void HideAfterAdWindow2()
	{
		afterAdWindow2Script.Deactive(false, -555f);
		if(!Game.instance.inMenu) {
			this.ShowLoseWindow();
		}
	}

    public void ShowInviteFriendsWindow()
    {
        window = inviteFriendsWindow;
        Invoke("IvokeWindow", 0.5f);
    }

    public void CloseInviteFriendsWindow()
    {
        inviteFriendsWnidowScript.Deactive(false, -555f);
        this.ShowLoseWindow();
    }

    /// <summary>
    /// Opens the skin tab and moves two skins forward from its starting position.
    /// </summary>
    public void GoToStoreFromInviteFriendsWindow()
    {
        inviteFriendsWnidowScript.Deactive(false, -555f);

        this.ShowShopWindow();
        ShopManager.main.SetActiveSkins();
        ShopManager.main.NextSkin();
        ShopManager.main.NextSkin();
    }

    /// <summary>
    /// The congratulation window's type selects the skin tab, and the type is reset to -1 once
    /// used.
    /// </summary>
    public void GoToStoreFromCherryAndLighterWindow()
    {
        cherryAndLighterCongratulationWindowScript.Deactive(false, -555f);

        this.ShowShopWindow();
        ShopManager.main.SetActiveSkins();
        ShopManager.main.ShowSkinTab(CherryAndLighterCongratulationWindow.instance.type);
        CherryAndLighterCongratulationWindow.instance.type = -1;
    }

    /// <summary>
    /// The banner is hidden on every call, including calls the loading guard rejects.
    /// </summary>
    public void LoadMainMenu()
	{
		AdsManager.Instance.HideBanner();

		Debug.Log("Load main menu");
		if(isLevelLoading)
			return;
		
		isLevelLoading = true;
		instant.IsMoreGamesPauseVisible = false;
		
		this.FadeUpMainScene();
	}
	
	/// <summary>
	/// Darkens the shared back fade. Alpha is raised to at least 0.7, then by 0.02 every 0.04 s,
	/// which is about 15 steps or 0.6 s from 0.7, and then the current scene is reloaded by index.
	/// Each step also moves the fade to z -5.
	/// </summary>
	void FadeUpMainScene()
	{
		if(UIWindow.backFade.color.a < 0.7f)
		{
			UIWindow.backFade.color = new Color(UIWindow.backFade.color.r, UIWindow.backFade.color.g, UIWindow.backFade.color.b, 0.7f);
		}
		
		if(UIWindow.backFade.color.a < 1f)
		{
			UIWindow.backFade.transform.position = new Vector3(UIWindow.backFade.transform.position.x, UIWindow.backFade.transform.position.y, -5f);
			UIWindow.backFade.color = new Color(UIWindow.backFade.color.r, UIWindow.backFade.color.g, UIWindow.backFade.color.b, UIWindow.backFade.color.a + 0.02f);
			Invoke("FadeUpMainScene", 0.04f);
		}
		else
		{
			// Cleared before loading because the static value survives the reload.
			isLevelLoading = false;
            SceneManager.LoadScene(Application.loadedLevel);
		}
    }

	/// <summary>
	/// Closes whichever of the pause and lose windows is active.
	/// </summary>
	public void HideWindowOnResetGame()
	{
		if (pauseWindow.activeInHierarchy)
        {
			this.HidePauseWindow();
		}
		if (loseWindow.activeInHierarchy)
        {
			loseWindowScript.Deactive(false, -555f);
		}
	}
	
	/// <summary>
	/// Every delayed show ends here. The window field must be set before the Invoke fires; a null
	/// window would throw here.
	/// </summary>
	private void IvokeWindow()
	{
		window.SetActive(true);
	}
	
	/// <summary>
	/// Both reads default to 1, so a missing key counts as enabled.
	/// </summary>
	private void InitSound()
	{
		if (SPlayerPrefs.GetInt("SoundEnabled", 1) == 1)
		{
			soundEnabled = true;
		}
		else
		{
			soundEnabled = false;
		}

		if (SPlayerPrefs.GetInt("SFXEnabled", 1) == 1)
		{
			sfxEnabled = true;
		}
		else
		{
			sfxEnabled = false;
		}
	}
	
	/// <summary>
	/// Toggles the stored music setting and music playback. The "disabled" overlays become opaque
	/// (alpha 1) when music is turned off and transparent when it is turned on; the pause-screen
	/// copy is the sprite on its first child.
	/// </summary>
	public void SoundButtonTap()
	{
		if (SPlayerPrefs.GetInt("SoundEnabled", 1) == 1)
		{
			SPlayerPrefs.SetInt("SoundEnabled", 0);
			SPlayerPrefs.Save();
			SoundManager.main.PauseMusic(true);
			soundDisabled.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,1f);
			soundDisabledPause.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,1f);
			soundEnabled = false;
		}
		else
		{
			SPlayerPrefs.SetInt("SoundEnabled", 1);
			SPlayerPrefs.Save();
			SoundManager.main.PauseMusic(false);
			soundDisabled.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,0f);
			soundDisabledPause.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,0f);
			soundEnabled = true;
		}
	}
	
	/// <summary>
	/// The same toggle for effects, without touching music playback.
	/// </summary>
	public void SfxButtonTap()
	{
		if (SPlayerPrefs.GetInt("SFXEnabled", 1) == 1)
		{
			sfxEnabled = false;
			SPlayerPrefs.SetInt("SFXEnabled", 0);
			SPlayerPrefs.Save();
			sfxDisabled.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,1f);
			sfxDisabledPause.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,1f);
			
		}
		else
		{
			sfxEnabled = true;
			SPlayerPrefs.SetInt("SFXEnabled", 1);
			SPlayerPrefs.Save();
			sfxDisabled.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,0f);
			sfxDisabledPause.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,0f);
		}
	}
	
	/// <summary>
	/// Does nothing while the shop is open. Otherwise it switches from the menu track to the first
	/// gameplay track and, if that track has an AudioSource, sets its volume to 1.
	/// </summary>
	public void DisableMunuMusic()
	{
		if(instant.shopWindow.activeSelf)
			return;
			
		MenuSound.SetActive(false);
		GameplaySound.SetActive(true);
		GameplaySound2.SetActive(false);
		
		if (GameplaySound.GetComponent<AudioSource>() != null) {
			GameplaySound.GetComponent<AudioSource>().volume = 1f;
		}
	}
	
	/// <summary>
	/// Type 0 pauses and opens the boosts window; any other value opens the in-game mission window
	/// directly. Both paths clear LevelWindow.somethingCompleded.
	/// </summary>
	public void ShowMissions(int type) {
		Debug.Log("Lose count: " + loseCount);
            if (type == 0) {
                Game.instance.Pause();
                ShowBoostsWindow();
            }
            else
            {
                missionWindow.transform.position = MainMenuController.main.missionWindowPositionInGameMenu;

                MainMenuController.misionWindowOpened = MainMenuController.MisionWindowOpened.inGameMenu;
                missionWindow.SetActive(true);
            }
            LevelWindow.somethingCompleded = false;
	}

	/// <summary>
	/// The skin-based flags apply only when the window was closed: skin 4 marks both boots, 7 the
	/// red boots, 1 the blue boots and 5 the shield. The window is then refreshed, and two
	/// coroutines start: the tap-text animation and the timed close.
	/// </summary>
	public void ShowBoostsWindow()
	{
		Debug.Log("ShowBoostsWindow");
		if(!boostsWindow.activeSelf)
        {
			if(ShopManager.main.choosenSkin == 4 || ShopManager.main.choosenSkin == 7)
            {
				BoostsController.instance.redBootsUsed = true;
			}
			if(ShopManager.main.choosenSkin == 4 || ShopManager.main.choosenSkin == 1)
            {
				BoostsController.instance.blueBootsUsed = true;
			}
			if(ShopManager.main.choosenSkin == 5)
            {
				BoostsController.instance.shieldUsed = true;
			}
		}

		boostsWindow.SetActive(true);
		this.UpdateBoostsWindow();

		StartCoroutine(TextScale());
		StartCoroutine(CloseBoostsWindowAfter(6f));
	}

	/// <summary>
	/// Holds the tap text at zero scale for 1 s, then grows it as sin(1.5 t) until it passes 0.9,
	/// which takes about 0.75 s. After that it pulses between 0.8 and 1.0 with a period of about
	/// 3.1 s. Both loops stop as soon as the boosts window is inactive.
	/// </summary>
	private IEnumerator TextScale() {
		tapText.transform.localScale = new Vector3(0f, 0f, 1f);
		yield return new WaitForSeconds(1f);
		float timer = 0f;
		while(boostsWindow.activeSelf && tapText.transform.localScale.x < 0.9f) {
			timer += Time.deltaTime * 1.5f;
			tapText.transform.localScale = new Vector3(Mathf.Sin(timer), Mathf.Sin(timer), 1f);
			yield return null;
		}
		timer = 0f;
		while(boostsWindow.activeSelf) {
			timer += Time.deltaTime * 2f;
			tapText.transform.localScale = new Vector3(0.9f + 0.1f * Mathf.Sin(timer),
				0.9f + 0.1f * Mathf.Sin(timer), 1f);
			yield return null;
		}
	}
	
	/// <summary>
	/// Counts time down by Time.deltaTime and closes the window when it runs out. On the first
	/// frame that any boost is marked used, 2 s are added once, so 6 s becomes 8 s. The countdown
	/// stops while BoostsController's not-enough-money window is open. If the window closes some
	/// other way, the coroutine ends without closing it again.
	/// </summary>
	public IEnumerator CloseBoostsWindowAfter(float time)
    {
		bool added = false;

		while(time > 0f)
		{
			if(BoostsController.instance.blueBootsUsed || BoostsController.instance.redBootsUsed || BoostsController.instance.shieldUsed)
			{
				if(added == false)
				{
					time += 2f;
					added = true;
				}
			}

			if(!BoostsController.instance.notEnoughtMoneyWindowOpened)
			{
				time -= Time.deltaTime;
			}

			if (!boostsWindow.activeSelf)
			{
				yield break;
			}
			yield return null;
		}

		if(boostsWindow.activeSelf)
			CloseBoostsWindow();
	}

	/// <summary>
	/// Resets the anchor indent to (0, 800) before hiding the window. If the game GUI is active,
	/// the HUD and music are restored directly; otherwise the game start continues through
	/// Game.StartGameAfterWindow. Fly objects then spawn, the camera is dropped unless its local y
	/// is already 284, and the game unpauses last.
	/// </summary>
	public void CloseBoostsWindow()
	{
		boostsWindow.GetComponent<Assets.CommonB.UI.Anchor>().indent = new Vector2 (0, 800);
		boostsWindow.SetActive(false);
		if (Game.instance.guiController.gui.activeSelf) {
			this.MainGameUI.SetActive(true);
			SoundManager.main.PauseMusic(false);
			this.ShowPauseButton();
			this.ShowSpeedLaybel();
		} else {
			Game.instance.StartGameAfterWindow ();
		}

		BoostsController.instance.SpawnFlyObjects();

		if(Game.instance.cameraFlex.transform.localPosition.y != 284f)
        {
			Game.instance.DropCameraAfterBoosts();
		}
		Game.instance.UnPause();
	}

	/// <summary>
	/// Each of the three slots shows exactly one of used, buy or use: used wins, then buy when the
	/// count is 0, otherwise use. The shield slot also shows used for skin 5. A used boost's
	/// counter shows its count plus one, so a red count of 2 while used displays 3. Ad availability
	/// then selects the three-label or four-label layout.
	/// </summary>
	public void UpdateBoostsWindow()
	{
		foreach(GameObject button in this.boostsBuyButtons)
		{
			button.SetActive(false);
		}

		foreach(GameObject button in this.boostsUseButtons)
		{
			button.SetActive(false);
		}

		foreach(GameObject button in this.boostsUsedButtons)
		{
			button.SetActive(false);
		}
		
		if(BoostsController.instance.redBootsUsed)
		{
			boostsUsedButtons[0].SetActive(true);
		}
		else if(BoostsController.instance.redBootsCount == 0)
		{
			boostsBuyButtons[0].SetActive(true);
		}
		else
		{
			boostsUseButtons[0].SetActive(true);
		}

		if(BoostsController.instance.blueBootsUsed)
		{
			boostsUsedButtons[1].SetActive(true);
		}
		else if(BoostsController.instance.blueBootsCount == 0)
		{
			boostsBuyButtons[1].SetActive(true);
		}
		else
		{
			boostsUseButtons[1].SetActive(true);
		}
		
		if(BoostsController.instance.shieldUsed || ShopManager.main.choosenSkin == 5)
		{
			boostsUsedButtons[2].SetActive(true);
		}
		else if(BoostsController.instance.shieldsCount == 0)
		{
			boostsBuyButtons[2].SetActive(true);
		}
		else
		{
			boostsUseButtons[2].SetActive(true);
		}

		if(BoostsController.instance.redBootsUsed)
		{
			boostsCounters[0].text = (BoostsController.instance.redBootsCount + 1).ToString();
		}
		else
		{
			boostsCounters[0].text = BoostsController.instance.redBootsCount.ToString();
		}

		if(BoostsController.instance.blueBootsUsed)
		{
			boostsCounters[1].text = (BoostsController.instance.blueBootsCount + 1).ToString();
		}
		else
		{
			boostsCounters[1].text = BoostsController.instance.blueBootsCount.ToString();
		}
		
		if(BoostsController.instance.shieldUsed)
		{
			boostsCounters[2].text = (BoostsController.instance.shieldsCount + 1).ToString();
		}
		else
		{
			boostsCounters[2].text = BoostsController.instance.shieldsCount.ToString();
		}

         if(AdsManager.IsVideoAdsAvailable)
         {
             SetUIWithFree();
         }
         else
         {
             SetUIWithoutFree();
         }
	}

     /// <summary>
     /// Places four labels 260 units apart, centred on x 0.
     /// </summary>
     public void SetUIWithFree()
     {
          boostsLabels[3].SetActive(true);
          boostsLabels[0].transform.localPosition = new Vector3(-390f, 40f, -12f);
          boostsLabels[1].transform.localPosition = new Vector3(-130f, 40f, -12f);
          boostsLabels[2].transform.localPosition = new Vector3(130f, 40f, -12f);
          boostsLabels[3].transform.localPosition = new Vector3(390f, 40f, -12f);
     }
     /// <summary>
     /// Places three labels 270 units apart around x 0 and hides the fourth.
     /// </summary>
     public void SetUIWithoutFree()
     {
          boostsLabels[3].SetActive(false);
          boostsLabels[0].transform.localPosition = new Vector3(-270f, 40f, -12f);
          boostsLabels[1].transform.localPosition = new Vector3(0f, 40f, -12f);
          boostsLabels[2].transform.localPosition = new Vector3(270f, 40f, -12f);
     }
    public void ShowLevelUpOnRun(){

    }


	
	public void HideMission()
    {
		missionWindowScript.Deactive(false, -555f);
	}

	/// <summary>
	/// Does nothing while the shop is open. The URL is opened before the analytics type is worked
	/// out, and a URL that matches none of the names is tracked as Unknown.
	/// </summary>
	public void OpenSite(string adres)
	{
		if(shopWindow.activeSelf)
			return;
		
		Application.OpenURL(adres);
		AnalyticsTracker.SocialButtonTypes socialButtonType = AnalyticsTracker.SocialButtonTypes.Unknown;

		// Later matches override earlier ones, so a URL containing several names is tracked as the
		// last match, with quatedor winning.
		if(adres.Contains("facebook")) 
			socialButtonType = AnalyticsTracker.SocialButtonTypes.Facebook;

		if(adres.Contains("google")) 
			socialButtonType = AnalyticsTracker.SocialButtonTypes.GooglePlus;

		if(adres.Contains("twitter")) 
			socialButtonType = AnalyticsTracker.SocialButtonTypes.Twitter;
			
		if(adres.Contains("quatedor")) 
			socialButtonType = AnalyticsTracker.SocialButtonTypes.Quatedor;
		
		AnalyticsTracker.Instance.SocialButtonClicked(socialButtonType);
	}
	
	/// <summary>
	/// Passes true and a second argument to Deactive: -2 in the menu and 0 in a run.
	/// </summary>
	public void HideNetworckWindow()
    {
		if (Game.instance.inMenu)
        {
			networckWindowScript.Deactive(true, -2f);
		}
		else
        {
			networckWindowScript.Deactive(true, 0f);
		}
	}
	
	public void ShowNetworckWindow()
	{
		networckWindow.SetActive(true);
	}

	public void ShowRateUsWindow()
    {
		rateUsWindow.SetActive(true);
	}

	/// <summary>
	/// Closing rate-us always continues to ShowLoseWindow, so it can also lead to the run-end shop.
	/// </summary>
	public void HideRateUsWindow()
	{
		rateUsWindow.SetActive (false);
		this.ShowLoseWindow ();
	}

    /// <summary>
    /// Does nothing once ShopManager reports the full version as bought; a null ShopManager does
    /// not block it. The dark background is shown only in a run.
    /// </summary>
    public void ShowBuyFullVersion()
    {
        if (ShopManager.main != null && ShopManager.main.fullVersionBought)
        {
            return;
        }
        buyFullVersion.SetActive(true);
		
		if(!Game.instance.inMenu) {
			buyFullVersionBackground.SetActive(true);
		}
    }

    public void NextBuyFullVersionScreen()
    {
        buyFullversionScreen1.SetActive(false);
        buyFullVersionScreen2.SetActive(true);

        AnalyticsTracker.Instance.StarterPackClicked(AnalyticsTracker.StarterPackButtonTypes.Next);
    }

    /// <summary>
    /// Resumes the game only in a run; the background is null-checked before it is hidden.
    /// </summary>
    public void CloseBuyFulleVersion()
    {
        buyFullVersionWindowScript.Deactive(false, -555f);

        if(Game.instance.inMenu == false) {
            Game.instance.UnPause();
        }

        if(buyFullVersionBackground != null) {
            buyFullVersionBackground.SetActive(false);
        }
    }

    /// <summary>
    /// HideRateUsWindow runs first, so the lose-window flow starts before the store page opens; the
    /// two prefs counters are then set to 100 and saved.
    /// </summary>
    public void GoToStoreFromRateUs()
    {
        this.HideRateUsWindow();
        MainMenuController.ShowGamePageInStore();

        SPlayerPrefs.SetInt("loaded_main_menu_count", 100);
        SPlayerPrefs.SetInt("restart_count", 100);
        SPlayerPrefs.Save();
    }

    /// <summary>
    /// indexS counts NextSkin steps from the start of the skin tab, so "3" advances three times.
    /// int.Parse throws FormatException on non-numeric text, and 0 or a negative value advances
    /// nothing.
    /// </summary>
    public void TapSkinInfo(string indexS)
    {
        int index = int.Parse(indexS);
        ShowShopWindow ();
        ShopManager.main.SetActiveSkins ();
        for (int i = 0; i < index; i++) {
            ShopManager.main.NextSkin ();
        }
    }

    public void ShowTrialCharacterWindow() {
        window = useTrialCharacterWindow.gameObject;
        Invoke("IvokeWindow", 0.5f);
    }

    /// <summary>
    /// Both closing paths continue the save-me chain; UnlockTrialCharacter first unlocks through
    /// Game.
    /// </summary>
    public void CloseTrialCharacterWindow() {
        useTrialCharacterWindow.Deactive(false, -555f);
        SaveMeWindowController.main.ShowNextWindow(); ;
    }

    public void UnlockTrialCharacter() {
        Game.instance.UnlockTrialCharacter();
        useTrialCharacterWindow.Deactive(false, -555f);
        SaveMeWindowController.main.ShowNextWindow(); ;
    }

    public void ShowCherryAndLighterCongratulationWindow() {
        window = cherryAndLighterCongratulationWindow.gameObject;
        Invoke("IvokeWindow", 0.5f);
    }

    public void HideCherryAndLighterCongratulationWindow() {
        cherryAndLighterCongratulationWindowScript.Deactive(false, -555f);
        SaveMeWindowController.main.ShowNextWindow();

    }

	/// <summary>
	/// Handles back in priority order and acts on at most one window. Presses within 1 s of the
	/// last accepted one are dropped, and nothing happens during the resume countdown. An open
	/// save-me window swallows the press. With no listed window open, an open pause window resumes
	/// the game; otherwise it pauses only once Game reports the tutorial completed.
	/// </summary>
	public void BackButton()
	{
		if(Time.time - lastTimePressedBackButton < 1.0F)
		{
            return;
        }

        // The timestamp is updated before the window checks, so even a swallowed press restarts
        // the one-second window.
        lastTimePressedBackButton = Time.time;

		if (this.timerText.gameObject.activeSelf)
        {
			return;
		}
		if (afterAdWindow.activeSelf)
        {
			this.HideAfterAdWindow(true);
			return;
		}
		if (afterAdWindow2.activeSelf)
        {
			this.HideAfterAdWindow2();
			return;
		}
		if (boostsWindow.activeSelf)
        {
			this.CloseBoostsWindow();
			return;
		}
		if (rateUsWindow.activeSelf)
        {
			this.HideRateUsWindow();
			return;
		}
		if (shopWindow.activeSelf)
		{
			this.HideShopWindow();
            return;
		}
		if (rankingWindow.activeSelf)
		{
			this.HideScoreList();
			return;
		}
		if (missionWindowOnStart.activeSelf)
		{
			this.HideMissionsOnStart();
			return;
		}
        if (levelUpWindow.activeSelf)
        {
            AfterLevelUP();
            return;
        }
		if (loseWindow.activeSelf)
		{
            // From the lose window, back reloads the scene through LoadMainMenu.
            this.LoadMainMenu();
			return;
		}
        if (cherryAndLighterCongratulationWindow.activeSelf) {
            this.HideCherryAndLighterCongratulationWindow();
            return;
        }
		if (saveMeWindow.activeSelf)
		{
			return;
		}
		if (TutorialCompletedWindow.activeSelf)
		{
			this.TapMissions();
			return;
		}
		if (inviteFriendsWindow.activeSelf)
		{
			this.CloseInviteFriendsWindow();
			return;
		}
		if (pauseWindow.activeSelf)
		{
			this.UnPause();
		}
        else if(Game.instance.TutorialCompleted == 1)
        {
            this.OnPause();
        }
	}

	
	/// <summary>
	/// Values 0 and 1 select their own sprite, and any other value, negative ones included, selects
	/// sprite 2, while teleportType stores the raw value: type 5 shows sprite 2 and stores 5. Both
	/// teleport renderers always get the same sprite.
	/// </summary>
	public void SetTeleportType(int type)
	{
		if(type == 0)
		{
			tp1.sprite = teleportSprites[0];
			tp2.sprite = teleportSprites[0];
		}
		else if(type == 1)
		{
			tp1.sprite = teleportSprites[1];
			tp2.sprite = teleportSprites[1];
		}
		else
		{
			tp1.sprite = teleportSprites[2];
			tp2.sprite = teleportSprites[2];
		}
		
		teleportType = type;
	}
	
	public void MainMenuScroll()
	{
		mainMenuScrollAnimator.SetTrigger ("scroll");
	}

    /// <summary>
    /// Starts a chain: after login, SuccessfulLogin stores the logged-in flag and sends invites,
    /// and SuccessfulInvite then opens the skin shop. No failure callback is passed.
    /// </summary>
    public void InviteFriendsWindowLogin()
    {
        this.FBManager = FacebookManager.Instance;

        this.FBManager.Login(this.SuccessfulLogin, null);
    }

    private void SuccessfulLogin()
    {
        SPlayerPrefs.SetInt("facebook_loggined", 1);
        SPlayerPrefs.Save();

        this.FBManager.InviteFriends(this.SuccessfulInvite, string.Empty);
    }

    private void SuccessfulInvite()
    {
        this.GoToStoreFromInviteFriendsWindow();
    }
    
	public void OnDestroy()
    {
	}
    
}
