/*
 * Runs one play session of a side-scrolling runner. Each physics step it adds distance, adjusts
 * speed, drains the battery and applies the outcomes of collisions and pickups. Awake registers
 * the static `instance` and `main` references, loads the saved money and country, and starts
 * FirstParseLogin, which looks up the country if it is missing and then signs up or logs in a
 * ParseUser whose ids are kept through SaveManager. reset sets `isGameStarted`, which FixedUpdate
 * needs before it does any work; `pause(true)` and a fatal hit in onEnemyCollide clear it again.
 * onLifePay revives through `reset(false)`, which keeps the distance, and during the seasonal
 * window a coroutine switches the snow emitters on and off.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using System;
using UnityHTTP;

public class Logic : MonoBehaviour {
    /// <summary>
    /// Key counting runs started while the special event is on; IsCanShowChristmasSpecials needs a
    /// count above the limit below, so with a limit of 3 the specials show from the fourth run on.
    /// </summary>
    private const string PREFS_SPECIAL_EVENT_RUNS_COUNT = "christmasRunsCount";
    private const int CHRISTMAS_RUNS_COUNT_FOR_UNLOCK_SPECIALS = 3;

    /// <summary>
    /// Stored in PlayerPrefs, not SPlayerPrefs; it reads as 1 until OnLocationChanged writes 0 on
    /// reaching a location other than CITY or FOREST.
    /// </summary>
    private const string PREFS_SPEED_INDULGENCE_FLAG = "CheckSpeedK";
    /// <summary>
    /// Scales only the parallax scroll speed, not `_currentSpeed`: at a speed of 200 the scene
    /// scrolls at 160.
    /// </summary>
    private const float SPEED_INDULGENCE_K = 0.8f;
    /// <summary>
    /// Used both as the distance a fatal hit must reach to count toward the slowdown and as a speed
    /// band edge in FixedUpdate.
    /// </summary>
    private const float DISTANCE_TO_ACTIVATE_SPEED_INDULGENCE = 150.0f;
    /// <summary>
    /// Compared with `==` in onEnemyCollide, so the slowdown switches on at exactly the second
    /// counted death.
    /// </summary>
    private const int LOOSES_NUMBER_FOR_SPEED_INDULGENCE = 2;

    private static Logic instance;

    /// <summary>
    /// The event window is worked out on the first read and cached in these statics; it is not
    /// re-checked while the process lives.
    /// </summary>
    private static bool specialEventFlagInited = false;
    private static bool specialEventFlag = false;

    public static bool IsSpecialEventEnabled {
        get {
            if (!specialEventFlagInited) {
                specialEventFlagInited = true;

                DateTime nowTime = DateTime.Now;

                // In January the window started in the previous year's December.
                DateTime dec9thhTime = new DateTime(nowTime.Month == 1 ? nowTime.Year - 1 : nowTime.Year, 12, 9);
                // The window ends in the January after its start year, so a December read and a
                // January read describe the same window.
                DateTime jan26thTime = new DateTime(dec9thhTime.Year + 1, 1, 26);

                // Both comparisons are strict, so the exact start and end instants fall outside
                // the window.
                specialEventFlag = (nowTime > dec9thhTime && nowTime < jan26thTime);
            }

            return specialEventFlag;
        }
    }

    /// <summary>
    /// Set true by reset and cleared by Awake, by pause(true) and by a fatal hit; FixedUpdate
    /// returns at once while it is false.
    /// </summary>
    public static bool isGameStarted {
        get;private set;
    }

    public float startSpeed = 100.0f;
    public float maxSpeed = 300.0f;
    public float speedIncreasePerSec = 8.0f;
    public float batteryDegradationPerSec = 2.0f;
    /// <summary>
    /// Static, so a shield picked up from a DEF bonus absorbs the next unprotected hit and is then
    /// cleared.
    /// </summary>
    public static bool hasDefence = false;
    public static bool sigmundDefence = false;
    public float batteryLevel = 100.0f;
    public float maxAnimationSpeedAtRun = 3.0f;
    public float invulnerableTime = 3.0f;
    public static int GRAVITY = 2000;
    /// <summary>
    /// Queried only when no country was saved; the reply is read as JSON for a countryCode field.
    /// </summary>
    public static string countryLookupUrl = "http://ip-api.com/json";
    public static float _bestDistance;
	/// <summary>
	/// Latch for the distance milestones: it is cleared when a milestone fires and set again in the
	/// band after it, so each milestone fires once per pass.
	/// </summary>
	private bool distanceTask = true; 
    /// <summary>
    /// onEnemyCollide handles a hit only when this equals 1; any other value makes the hit count as
    /// a cut scene and be ignored.
    /// </summary>
    public static int indexCutScen;

    public float _currentSpeed;
    /// <summary>
    /// -1 means no slow-down is running; any other value is the target speed that SlowDown steps
    /// toward, and it stops the normal speed growth.
    /// </summary>
    private int speedVal = -1;
    /// <summary>
    /// Handle of the coroutine from Game.SpeedBonus, kept so that reset can stop it.
    /// </summary>
    private Coroutine speedBonus;

    /// <summary>
    /// Copy of the persisted indulgence flag; once false for this instance, no deaths are counted
    /// and location changes leave the slowdown alone.
    /// </summary>
    private bool checkSpeedIndulgence = false;
    private bool speedIndulgenceActive = false;
    /// <summary>
    /// Counts fatal hits past the distance threshold; OnLocationChanged sets it back to 0 on
    /// entering CITY or FOREST.
    /// </summary>
    private int loosesDuringOneLocationAndOneRun = 0;

    public int bonus_coin = 10;

    public int bonus_slow20 = 20;
    public int bonus_slow30 = 30;
    public int bonus_slow40 = 40;
    public int bonus_slow50 = 50;
    public int bonus_slow60 = 60;
    public int bonus_slow70 = 70;
    public int bonus_slow80 = 80;
    public int bonus_slow90 = 90;

    public int bonus_battery = 60;

    public int bonus_battery_one = 30;
    public int bonus_battery_two = 60;

    public float _distance = 0.0f;
    public int _money = 0;
    public string country;
    Game game;
    CharacterLightController _characterLightController;
    Character _character;
    [HideInInspector]
    public int deathPrice = 1;
    public PlayDirector playDirector;
    public bool isInvulnerable = false;
    public bool cutScene = false;

    public bool _pause = false;

    public static Logic main;


    public int coinsCount = 0;
    public int batteryCount = 0;
    public int metersLengh = 0;
    public int distanceLenght = 0;
    public int obstaclesCount = 0;
    public int tapsCount = 0;
    public bool cherryCollected = false;
    public bool lighterCollected = false;

    #region Special Event
    /// <summary>
    /// For New Year Special event only
    /// </summary>
    [SerializeField]
    ParticleSystem snowParticlesEmitter;
    [SerializeField]
    ParticleSystem snowParticlesEmitterMainMenu;
    #endregion  Special Event

    /// <summary>
    /// Counts FixedUpdate calls so that UpdateUIData pushes values to the GUI on every seventh call
    /// only.
    /// </summary>
    int updateFramesSkipCounter = 0;

    /// <summary>
    /// Clears distance, run money and the static avoided-enemy counter; speed, battery and the run
    /// flag are left as they are.
    /// </summary>
    public void ResetData()
    {
        _distance = 0.0f;
        _money = 0;
        EnemyCollider.avoidedEnemy = 0;
    }

    /// <summary>
    /// Both static references are set first so that OnLocationChanged and other callers can reach
    /// this object; `game` must be fetched before the saved money is shown through its GUI
    /// controller.
    /// </summary>
    void Awake() {
        instance = this;
        main = this;

        isGameStarted = false;

        game = gameObject.GetComponent<Game>();
        _money = SaveManager.GetMoneyCount();
        game.guiController.setMoney(_money);
        country = SaveManager.Instance.Country;

        // Defaults to 1, so the slowdown check is on until the flag has been cleared once.
        checkSpeedIndulgence = (PlayerPrefs.GetInt(PREFS_SPEED_INDULGENCE_FLAG, 1) == 1);

        // Started by name; the login callback restarts it by the same name when a stored ObjectId
        // fails.
        StartCoroutine("FirstParseLogin");
    }

    /// <summary>
    /// Resolves the country, then either creates a server user or logs in the stored one; both
    /// paths report through callbacks and save SPlayerPrefs at the end, whatever the outcome.
    /// </summary>
    IEnumerator FirstParseLogin()
    {
        Debug.Log("FirstParseLogin");

        if (string.IsNullOrEmpty(country))
        {
            WWW w = new WWW(countryLookupUrl);
            Debug.Log("Wait www");
            // Waits for the country request to finish before its text is read.
            yield return w;
            // An empty or non-JSON reply, or one without a countryCode, leaves the country unknown;
            // the sign-up or login goes on without it.
            var _reply = Json.Deserialize(w.text) as System.Collections.IDictionary;
            // The country code is lowercased before it is stored.
            var _country = _reply != null && _reply["countryCode"] != null ? _reply["countryCode"].ToString().ToLower() : null;
            if (!string.IsNullOrEmpty(_country))
            {
                Debug.Log("U r from " + _country);
                country = _country;
                SaveManager.Instance.Country = country;
            }
        }

        var username = SaveManager.Instance.TempUsername;

        Debug.Log("This.country = " + country + " username = " + username);

        // An empty saved ObjectId means no server user exists yet, so a new one is signed up under
        // a random non-negative number used as its username.
        if (string.IsNullOrEmpty(SaveManager.Instance.ObjectId))
        {
            var platformName = "Unknown";
            var buildVersion = Game.version;
            var pu = new ParseUser();
            username = new System.Random().Next().ToString();
            pu.Username = username;
            Debug.Log("tempUsername is null or empty new user name: " + username);
            pu["name"] = username;
            pu["score"] = SaveManager.GetBestDistance();
            pu["country"] = country;
            pu["fbLogged"] = false;
            pu["platform"] = platformName;
            pu["buildVersion"] = buildVersion;
            Debug.Log("SignUpAsync");
            // On success, the reply's "name" field becomes the ObjectId on both the user and
            // SaveManager, and the user becomes CurrentUser and pushes its data.
            pu.SignUpAsync((result) =>
            {
                if (result.response == null)
                {
                    Debug.Log("Error in FPL when signUp response is null");
                }
                else
                {
                    var ht = (Hashtable)JSON.JsonDecode(result.response.Text);
                    if (ht == null || !ht.ContainsKey("name"))
                    {
                        Debug.Log("Error in FPL when signUp response.Text: " + result.response.Text);
                        Debug.Log("error in fpl, username: " + pu.Username);
                    }
                    else
                    {
                        Debug.Log("signupped " + result.response.Text);
                        pu.ObjectId = ht["name"].ToString();
                        SaveManager.Instance.TempUsername = pu.Username;
                        SaveManager.Instance.Name = username;
                        SaveManager.Instance.ObjectId = ht["name"].ToString();
                        ParseUser.CurrentUser = pu;
                        pu.UpdateData();
                    }
                }
                SaveManager.Instance.SaveSPlayerPrefs();
                Debug.Log("FirstLogin DONE");
            });
        }
        else
        {
            Debug.Log("temp user id is: " + username + "  temp user local name is: " + SaveManager.Instance.Name + "  ObjectID: " + SaveManager.Instance.ObjectId);
            // The fallback name is used only for logging and for TempUsername after a successful
            // login.
            if (string.IsNullOrEmpty(username))
                username = new System.Random().Next().ToString();
            ParseUser.LogInAsync(SaveManager.Instance.ObjectId, (result) =>
            {
                if (result.response == null)
                {
                    Debug.Log("Error in FPL when signUp response is null");
                }
                else
                {
                    var hts = (Hashtable)JSON.JsonDecode(result.response.Text);
                    // An empty reply, or one whose text contains "error", drops the stored
                    // ObjectId and restarts the coroutine, which then takes the sign-up branch;
                    // the country lookup is skipped if a country is already known.
                    if (hts == null || hts.Count == 0 || result.response.Text.Contains("error"))
                    {
                        Debug.Log("Error in FPL when signIN response.Text: " + result.response.Text);
                        Debug.Log("error in fpl, username: " + username);
                        SaveManager.Instance.ObjectId = string.Empty;
                        StartCoroutine("FirstParseLogin");
                    }
                    else
                    {
                        Debug.Log("Signed in " + result.response.Text);
                        SaveManager.Instance.TempUsername = username;
                        // The login reply is a table keyed by the ObjectId, holding the user's
                        // fields.
                        var ht = hts[SaveManager.Instance.ObjectId] as Hashtable;
                        // The server score is raised to the local best when lower: a server score
                        // of 120 against a local best of 300 becomes 300 before CurrentUser is
                        // built.
                        if ((int)ht["score"] < SaveManager.GetBestDistance())
                        {
                            ht["score"] = SaveManager.GetBestDistance();
                        }
                        ParseUser.CurrentUser = new ParseUser(ht);
                        SaveManager.Instance.Name = ParseUser.CurrentUser["name"].ToString();
                    }
                }
                SaveManager.Instance.SaveSPlayerPrefs();
                Debug.Log("FirstLogin DONE ");
            });

        }
    }

    /// <summary>
    /// True once the event run counter, raised in startGame, is above the unlock limit.
    /// </summary>
    public bool IsCanShowChristmasSpecials
    {
        get {

            int christmasRunsCount = SPlayerPrefs.GetInt(PREFS_SPECIAL_EVENT_RUNS_COUNT, 0);
            return christmasRunsCount > CHRISTMAS_RUNS_COUNT_FOR_UNLOCK_SPECIALS;
        }
    }

    /// <summary>
    /// Runs once per frame while the event is on; since the flag is cached, the loop keeps going
    /// for as long as its host runs it.
    /// </summary>
    IEnumerator RefreshSpecialEventState()
    {
        while (IsSpecialEventEnabled) {
            // Waits frame by frame until both emitters are assigned.
            if (snowParticlesEmitterMainMenu == null || snowParticlesEmitter == null) {
                yield return null;
                continue;
            }

            // With the main menu shown, or with no menu controller, only the menu snow is shown.
            if (MainMenuController.main == null || MainMenuController.main.gameObject.activeSelf) {
                if (!snowParticlesEmitterMainMenu.gameObject.activeSelf) {
                    snowParticlesEmitterMainMenu.gameObject.SetActive(true);
                }

                if (snowParticlesEmitter.gameObject.activeSelf) {
                    snowParticlesEmitter.gameObject.SetActive(false);
                }
                
            } else {
                if (snowParticlesEmitterMainMenu.gameObject.activeSelf) {
                    snowParticlesEmitterMainMenu.gameObject.SetActive(false);
                }

                // In a run, snow shows only in the CITY location and only after enough event runs.
                if (LocationsController.instance.currentLocation != LocationsController.LocationType.CITY || !IsCanShowChristmasSpecials) {
                    if (snowParticlesEmitter.gameObject.activeSelf) {
                        snowParticlesEmitter.gameObject.SetActive(false);
                    }
                } else {
                    if (!snowParticlesEmitter.gameObject.activeSelf) {
                        snowParticlesEmitter.gameObject.SetActive(true);
                    }
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Outside the event both emitters are hidden once; during it the refresh loop is started on
    /// GlobalCoroutiner.
    /// </summary>
    void Start () {
        if (!IsSpecialEventEnabled) {
            if (snowParticlesEmitter != null) {
                snowParticlesEmitter.gameObject.SetActive(false);
            }

            if (snowParticlesEmitterMainMenu != null) {
                snowParticlesEmitterMainMenu.gameObject.SetActive(false);
            }
        } else {
            GlobalCoroutiner.Instance.StartCoroutine(RefreshSpecialEventState());
        }

        _bestDistance = SaveManager.GetBestDistance();


        // Keeps the larger of SaveManager's best distance and "storage_score" and writes it back:
        // a best of 250 with a stored 400 gives 400.
        if (SPlayerPrefs.GetInt("storage_score", 0) > _bestDistance) {
            
            _bestDistance = SPlayerPrefs.GetInt("storage_score", 0);
            SaveManager.Instance.Score = (int)_bestDistance;
        }
        // The resolved best distance is sent to the leaderboard on each Start.
        LeaderBoardManager.Instance.SendRankOf((int)_bestDistance);
    }
    
    /// <summary>
    /// Starts a fresh run: `reset(true)` clears the distance and refills the play director, and
    /// during the event the persisted run counter goes up by one.
    /// </summary>
    public void startGame() {
        _currentSpeed = startSpeed;
        game.parallaxController.SetMoveSpeed(_currentSpeed);
        reset(true);

        if (IsSpecialEventEnabled) {
            int christmasRunsCount = SPlayerPrefs.GetInt(PREFS_SPECIAL_EVENT_RUNS_COUNT, 0);
            christmasRunsCount ++;
            SPlayerPrefs.SetInt(PREFS_SPECIAL_EVENT_RUNS_COUNT, christmasRunsCount);
            SPlayerPrefs.Save();
        }
    }
    
    /// <summary>
    /// `isGameStarted` is the inverse of the pause flag; on resume the parallax speed is restored
    /// by the next FixedUpdate.
    /// </summary>
    public void pause(bool value) {
        isGameStarted = !value;

        _pause = value;
        
        if (value) {
            game.parallaxController.SetMoveSpeed(0);
        }
    }

    /// <summary>
    /// Static, so location code can call it without a reference; it does nothing before Awake has
    /// set `instance`.
    /// </summary>
    public static void OnLocationChanged(LocationsController.LocationType locationType) {
        if (instance != null) {
            instance.game.OnLocationChanged(locationType);

            if (instance.checkSpeedIndulgence) {
                // Reaching any location other than CITY or FOREST turns the slowdown check off and
                // saves 0, so later sessions skip it; entering CITY or FOREST only resets the
                // death count and the active slowdown.
                if (locationType != LocationsController.LocationType.CITY && locationType != LocationsController.LocationType.FOREST) {
                    PlayerPrefs.SetInt(PREFS_SPEED_INDULGENCE_FLAG, 0);
                    instance.speedIndulgenceActive = false;
                    instance.checkSpeedIndulgence = false;
                } else {
                    instance.speedIndulgenceActive = false;
                    instance.loosesDuringOneLocationAndOneRun = 0;
                }
            }
        }
    }

    void FixedUpdate() {
        if (!isGameStarted) {
            return;
        }

        

        // Distance grows only while the boosts window exists and is hidden, by speed × step ×
        // 0.09, or × 0.2 with boots: at speed 100 and a 0.02 s step that is 0.18 or 0.4 per step.
        if (Game.instance.boostsWindow != null && !Game.instance.boostsWindow.activeSelf) {
            if (!Game.instance.bootsUsing) {
                _distance += (Time.fixedDeltaTime * _currentSpeed)*0.09f;
            } else {
                _distance += (Time.fixedDeltaTime * _currentSpeed)*0.2f;
            }
        }

        distanceLenght = (int)_distance; 

        // Each milestone window is two units wide, so a step of under two units lands in it once;
        // the GUI task and the achievement fire together.
        if (_distance >= 500 & _distance < 502) {
            if (distanceTask) {
                Game.instance.guiController.TaskFly(_distance);
				distanceTask = false;    
				SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("ACHIEVEMENT_ID_500_METERS");
            }
        }
        // Arms the latch again between milestones so that the next one can fire.
        if (_distance > 510 & _distance < 990) {
			
                distanceTask = true;
            
        }
		
		
		if (_distance >= 1000 & _distance < 1002) {
			if (distanceTask) {
				Game.instance.guiController.TaskFly(_distance);
				distanceTask = false;    
				SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById("ACHIEVEMENT_ID_1000_METERS");

			}
		}
		if (_distance > 1010 & _distance < 1490) {
			
			distanceTask = true;
			
		}
		
		// Given once, as long as Achivments reports the task done: five flying coins start 0.1 s
		// apart, and only the first carries the 50-coin reward.
		if(_distance >= 5000 && !Achivments.IsCompleteMetersTask5000())
		{
			Achivments.CompleteMetersTask5000();
			AnalyticsTracker.Instance.RunMetersN(5000);

			for(int i = 0; i < 5; ++i)
			{
				FlyingCoin.TakeCoinReward(i == 0 ? 50 : 0,
				                          UIManager.instant.distanceLaybel.transform,
				                          UIManager.instant.coinsLabel.transform,
				                          UIManager.instant.flyingCoinPrefab,
				                          UIManager.instant.coinAlphaCurve,
				                          UIManager.instant.coinScaleCurve,
				                          new Vector3(0, -300),
				                          new Vector3( 0, -500),
				                          i * 0.1f,
				                          i == 0);
			}
		}

        // Base growth per step is speedIncreasePerSec × fixedDeltaTime.
        float dv = Time.fixedDeltaTime * speedIncreasePerSec;
        float delta = 0;

        // A running slow-down stops growth, except below 80, where growth goes on even during a
        // slow-down.
        if (speedVal != -1) {
            dv = 0;
        }

        if (dv == 0 && _currentSpeed < 80) {
            dv = Time.fixedDeltaTime * speedIncreasePerSec;
        }

        // Growth shrinks by speed band and is capped at maxSpeed: with dv 0.16 (8 × 0.02), speed
        // 50 gains 0.8 per step, 170 gains 0.12 and 250 gains 0.08.
        if (_currentSpeed < 60) {
            delta = Math.Min(maxSpeed, _currentSpeed + dv * 5.0f);
        } else if (_currentSpeed < 100) {
            delta = Math.Min(maxSpeed, _currentSpeed + dv * 3.0f);
        } else if (_currentSpeed < 125) {
            delta = Math.Min(maxSpeed, _currentSpeed + dv * 2.0f);
        } else if (_currentSpeed < Logic.DISTANCE_TO_ACTIVATE_SPEED_INDULGENCE) {
            delta = Math.Min (maxSpeed, _currentSpeed + dv);
        } else if (_currentSpeed < 195) {
            delta = Math.Min(maxSpeed, _currentSpeed + dv*0.75f);
        } else {
            delta = Math.Min(maxSpeed, _currentSpeed + dv*0.5f);
        }

		// Until the tutorial is completed the speed is held at or below 80.
		if (Game.instance.TutorialCompleted != 1 && (delta > 80.0f)) {
			delta = 80;
		}
        // While boots are in use or the boosts window is open, the computed speed is dropped and
        // `_currentSpeed` holds.
        if (!Game.instance.bootsUsing && !Game.instance.boostsWindow.activeSelf)
        {
            _currentSpeed = delta;
        }
        // The indulgence factor is applied only here, so distance and the GUI speed still use the
        // full speed.
        game.parallaxController.SetMoveSpeed (speedIndulgenceActive ? _currentSpeed * SPEED_INDULGENCE_K : _currentSpeed);

        UpdateUIData ();

        // Run animation speed scales linearly with speed: at 150 of a 300 maximum and a 3.0 cap it
        // plays at 1.5.
        _character.chengeRunAnimationSpeed(Mathf.Lerp(0.0f, maxAnimationSpeedAtRun, _currentSpeed / maxSpeed));

        // Battery drains only after the tutorial, when not paused, with no light update running,
        // with a skin other than 6 and the window hidden; it is floored at 0.
        if (Game.instance.TutorialCompleted == 1 && !_pause && !CharacterLightController.instance.lightUpdate && ShopManager.main.choosenSkin != 6 && !Game.instance.boostsWindow.activeSelf) {
            batteryLevel = Math.Max(0.0f, batteryLevel - Time.fixedDeltaTime * batteryDegradationPerSec);
        }
        
        // Fetched here as well in case FixedUpdate runs before reset has set it.
        if (_characterLightController == null) {
            _characterLightController = game.character.GetComponent<CharacterLightController>();
        }
        
        _characterLightController.setLightLevel(batteryLevel);
    }

    /// <summary>
    /// Pushes speed, distance, money and battery to the GUI on every seventh call, giving the GUI
    /// fewer updates.
    /// </summary>
    public void UpdateUIData () {
        updateFramesSkipCounter ++;

        if (updateFramesSkipCounter % 7 == 0) {
            Game.instance.guiController.setSpeed((int)_currentSpeed);
            
            game.guiController.setDistance ((int)_distance);
            game.guiController.setMoney (_money);
            game.guiController.setBatteryLevel ((int)batteryLevel);
        }
    }

    /// <summary>
    /// Boots ignore hits; otherwise the first protection that applies, in the order below, absorbs
    /// the hit, and only with none left does the run end.
    /// </summary>
    public void onEnemyCollide() {
        if (Game.instance.bootsUsing) {
            return;
        }

        cutScene = indexCutScen == 1 ? false : true;
        if (!cutScene) {
            // During the tutorial a hit only starts a period of invulnerability.
            if (Game.instance.TutorialCompleted == 0) {
                MakeInvulnerableOutside ();
            }
            else if (isInvulnerable) {
                BreakInvulnerable();
            }else if (hasDefence) {
                SoundManager.main.PlayClonDeath();
                hasDefence = false;
            }else if (sigmundDefence) {
                sigmundDefence = false;
                BoostsController.instance.shieldUsed = false;
                MakeInvulnerableOutside ();
            } else if (BoostsController.instance.blueBootsUsed) {
                SoundManager.main.PlayLose();
                BoostsController.instance.blueBootsUsed = false;
                Game.instance.EndBoots ();
            } else {
                // Fatal hits after the distance threshold are counted; the second one in a
                // location turns on the scroll slowdown.
                if (checkSpeedIndulgence && _distance >= Logic.DISTANCE_TO_ACTIVATE_SPEED_INDULGENCE) {
                    loosesDuringOneLocationAndOneRun ++;

                    if (loosesDuringOneLocationAndOneRun == Logic.LOOSES_NUMBER_FOR_SPEED_INDULGENCE) {
                        speedIndulgenceActive = true;
                    }
                }

                SoundManager.main.PauseMusic(true);
                SaveManager.SaveCurrentMoneyCount(_money);
                isGameStarted = false;
                game.parallaxController.SetMoveSpeed(0);
                Game.instance.animationController.StopAll();
                _characterLightController.stop();
                Debug.Log("Going to die with distance = " + _distance);
                // The server score is updated only when the run beats the score SaveManager holds.
                if (SaveManager.Instance.Score < _distance) {
                    SaveManager.Instance.Score = (int)_distance;
                    SaveNewScore((int)_distance );
                }
                game.die();
            }
        }
    }

    /// <summary>
    /// Writes the score to the current server user and pushes it; does nothing when no user is
    /// logged in.
    /// </summary>
    void SaveNewScore (int score) {
        if ( ParseUser.CurrentUser == null ) {
            return;
        }

        ParseUser.CurrentUser["score"] = score;
        ParseUser.CurrentUser.UpdateData();
    }

    public void SetCharacter(Character character) {
        this._character = character;
    }

    public void MakeInvulnerableOutside() {
        MakeInvulnerable (invulnerableTime);
    }

    /// <summary>
    /// The end of invulnerability is scheduled by method name through Invoke.
    /// </summary>
    void MakeInvulnerable(float time) {
        isInvulnerable = true;
        this.Invoke ("BreakInvulnerable", time);
    }

    void BreakInvulnerable() {
        isInvulnerable = false;
    }

    /// <summary>
    /// Starts or resumes a run: it sets the run flag, gets the character components, resets speed
    /// and battery to full, and starts the light controller.
    /// </summary>
    public void reset(bool changeContent) {
        isGameStarted = true;

        _character = game.character.GetComponent<Character>();
        _characterLightController = game.character.GetComponent<CharacterLightController>();
        _characterLightController.start();

        _currentSpeed = startSpeed;
        batteryLevel = 100.0f;

        // Revives pass false, which keeps the distance covered and the current level content.
        if (changeContent) {
            _distance = 0.0f;
            playDirector.Reset();
            playDirector.initialFilling();
        }
        isInvulnerable = false;

        // Stops the speed bonus each time a run starts or a revive happens; a pending
        // FirstParseLogin goes on.
        if (speedBonus != null) {
            StopCoroutine (speedBonus);
        }
    }

    /// <summary>
    /// Lowers speed by 5 every 0.1 s until it is at or below `speedVal`, then sets it back to -1:
    /// from 150 with a target of 120 that is six steps, about half a second.
    /// </summary>
    void SlowDown() {
        if (_currentSpeed > speedVal) {
            _currentSpeed -= 5;
            this.Invoke ("SlowDown", 0.1f);
        }else{
            speedVal = -1;
        }
    }

    public void onBonusCollide(Bonus bonus)	{ 
        if (!Game.instance.bootsUsing) {
            if (bonus.type == Bonus.BonusType.SLOW_20) {
                SoundManager.main.PlaySlow();
                // Every slow bonus sets a target of current speed minus the bonus amount, with a
                // floor of 20: at speed 35, SLOW_20 targets 20, not 15.
                speedVal = Math.Max(20, (int)_currentSpeed - bonus_slow20);
                SlowDown();
            } else if (bonus.type == Bonus.BonusType.SLOW_30) {
                SoundManager.main.PlaySlow();
                speedVal = Math.Max(20, (int)_currentSpeed - bonus_slow30);
                SlowDown();
            } else if (bonus.type == Bonus.BonusType.SLOW_40) {
                SoundManager.main.PlaySlow();
                speedVal = Math.Max(20, (int)_currentSpeed - bonus_slow40);
                SlowDown();
            } else if (bonus.type == Bonus.BonusType.SLOW_50) {
                SoundManager.main.PlaySlow();
                speedVal = Math.Max(20, (int)_currentSpeed - bonus_slow50);
                SlowDown();
            } else if (bonus.type == Bonus.BonusType.SLOW_60) {
                SoundManager.main.PlaySlow();
                speedVal = Math.Max(20, (int)_currentSpeed - bonus_slow60);
                SlowDown();
            } else if (bonus.type == Bonus.BonusType.SLOW_70) {
                SoundManager.main.PlaySlow();
                speedVal = Math.Max(20, (int)_currentSpeed - bonus_slow70);
                SlowDown();
            } else if (bonus.type == Bonus.BonusType.SLOW_80) {
                SoundManager.main.PlaySlow();
                speedVal = Math.Max(20, (int)_currentSpeed - bonus_slow80);
                SlowDown();
            }
        }

        // Coins raise both the run money and the run coin count, and the achievement tally when
        // Achivments exists.
        if (bonus.type == Bonus.BonusType.COIN) {
            SoundManager.main.PlayCoin();
            _money += bonus_coin;
            coinsCount += bonus_coin;
            game.guiController.setMoney (_money);
            

            if (Achivments.main) {
               Achivments.main.coins += bonus_coin;
            }
        } else if (bonus.type == Bonus.BonusType.BATTERY) {
            CharacterLightController.instance.FadeUpOnBonus(100);
            SoundManager.main.PlayBattery();
            batteryCount ++;
            if (Achivments.main) {
                Achivments.main.battary += 1;
            }

        } else if (bonus.type == Bonus.BonusType.BATTERY_One_part) {
            // Partial batteries fade toward the current level plus the bonus, capped at 100: a
            // level of 85 with 30 fades to 100.
            CharacterLightController.instance.FadeUpOnBonus((int)Math.Min(100.0, batteryLevel + bonus_battery_one));
            SoundManager.main.PlayBattery();
            batteryCount ++;
            if (Achivments.main) {
                Achivments.main.battary += 1;
            }
            

        } else if (bonus.type == Bonus.BonusType.BATTERY_Two_part) {
            CharacterLightController.instance.FadeUpOnBonus((int)Math.Min(100.0, batteryLevel + bonus_battery_two));
            SoundManager.main.PlayBattery();
            batteryCount ++;
            if (Achivments.main) {
                Achivments.main.battary += 1;
            }

        } else if (bonus.type == Bonus.BonusType.DEF) {
            if (!Game.instance.finalBootsUsing) {
                SoundManager.main.PlayClon();
                hasDefence = true;
            }
        } else if (bonus.type == Bonus.BonusType.LETTER) {
            SoundManager.main.PlayLetter();
            // The letter collected is the first character of the TextMesh on the bonus's first
            // child.
            GameObject.Find("word").GetComponent<Word>().CollectedLetter((bonus.gameObject.transform.GetChild(0)).GetComponent<TextMesh>().text[0]);
        } else if (bonus.type == Bonus.BonusType.CHERRY) {
            SoundManager.main.PlayCherry();
            ShopManager.main.AddItem("cherry");
            cherryCollected = true;
        } else if (bonus.type == Bonus.BonusType.LIGHTER) {
            SoundManager.main.PlayLighter();
            ShopManager.main.AddItem("lighter");
            lighterCollected = true;
        } else if (bonus.type == Bonus.BonusType.SPEED) {
            // The coroutine handle is kept so that reset can stop it.
            speedBonus = StartCoroutine(Game.instance.SpeedBonus());
        } else if (bonus.type == Bonus.BonusType.DIAMOND) {
            TeleportLabel.instance.NextSegment();

            SoundManager.main.PlayDiamond();
        } else if (bonus.type == Bonus.BonusType.SPECIAL_BONUS_1 || 
                   bonus.type == Bonus.BonusType.SPECIAL_BONUS_2 || 
                   bonus.type == Bonus.BonusType.SPECIAL_BONUS_3 || 
                   bonus.type == Bonus.BonusType.SPECIAL_BONUS_4  ) {
            SoundManager.main.PlaySpecialBonus(bonus.type);
            ShopManager.main.AddSpecialBonus(bonus.type);
        }
    }

    /// <summary>
    /// A finished word adds one coin to money, the coin count and the achievement tally.
    /// </summary>
    public void WordCollected() {
        _money ++;
        coinsCount ++;
        game.guiController.setMoney(_money);
        
        if (Achivments.main) {
            Achivments.main.coins ++;
        }
    }

    public bool buyBackNow = false;
    /// <summary>
    /// Sets the revive price used by onLifePay.
    /// </summary>
    public void SetBuyBackPrive(int price)
    {
        deathPrice = price;
    }

    /// <summary>
    /// With true, the revive costs `deathPrice` coins and returns with no effect if money is short;
    /// the price then doubles, so 1, 2, 4. With false the revive is free; both paths revive through
    /// reset(false) and grant invulnerability.
    /// </summary>
    public void onLifePay(bool increaseDeathPrice = false)
    {
        if (increaseDeathPrice)
        {
            if (_money < deathPrice)
            {
                return;
            }
            UIManager.instant.ShowPauseButton();
            SoundManager.main.PauseMusic(false);
            Debug.Log("Try bayback");
            UIManager.instant.ShowSpeedLaybel();
            _money -= deathPrice;
            SaveManager.SaveCurrentMoneyCount(_money);
            deathPrice = deathPrice * 2;
            reset(false);
            buyBackNow = true;
            // `buyBackNow` stays true for one second after a revive.
            this.Invoke("ResetBuyBeck", 1.0f);
            this.MakeInvulnerableOutside();
            AnalyticsTracker.Instance.SaveMeSuccess(AnalyticsTracker.SaveMeSuccessTypes.Coins);
        }
        else
        {
            UIManager.instant.ShowPauseButton();
            SoundManager.main.PauseMusic(false);
            Debug.Log("Try bayback");
            UIManager.instant.ShowSpeedLaybel();
            reset(false);
            buyBackNow = true;
            this.Invoke("ResetBuyBeck", 1.0f);
            this.MakeInvulnerableOutside();
        }
    }

    /// <summary>
    /// Unfreezes the save-me timer whatever the answer; YES starts the purchase of product "140".
    /// </summary>
    private void onNotEnoughtMoneyDialogClose(AndroidDialogResult result) {
        SaveMeWindowController.main.timerFreezed = false;
        switch (result) {
            case AndroidDialogResult.YES:
                ShopManager.main.BuyProduct("140");
                break;
            case AndroidDialogResult.NO:
                break;
        }
    }



    private void ResetBuyBeck ()
    {
        buyBackNow = false;
    }
}
