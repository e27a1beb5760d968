// The run's conductor, beside Logic on the game object: the menu state, a run's start (the runner
// drops in, the boosts window, the start), taps flipping the runner between the lanes, pause, death
// and revive, the restart, red and blue boots, the shield, the speed bonus and the trial character.
//
// Inspector fields (the start sets them):
// - logic: the Logic beside it (taken from the same object when left empty).
// - guiController: the scene's GuiController (Logic.Awake reads it already).
// - parallaxController: the ParallaxController.
// - animationController: the AnimationController.
// - boostsWindow: the boosts window, the same object as UIManager.boostsWindow (taken from there
//   when left empty).
// - cameraFlex: the camera rig; its localPosition.y is 284 in a run (UIManager.CloseBoostsWindow);
//   at another height (the menu's) it is brought down by DropCameraAfterBoosts.
// - characterPrefabs: the runner's prefab (an asset) for each skin (ShopManager's index 0..7; a
//   missing one falls back to index 0); each run gets a new runner, since one thrown after its death
//   is destroyed: tag "Character", a trigger Collider2D, a dynamic Rigidbody2D (Game holds the
//   runner on its lane; a thrown one falls under gravity), Character (its animator: the body
//   Animator, whose GameObject also holds CharTmp and whose death clip event is AddEvent("die",
//   clip seconds, "onDieAnimationEndEvent"); speedDefence: optional, shown during sprints),
//   CharacterLightController, a Shadow child; localScale.y 1 (Shadow reads 1 as the bottom lane; the
//   top lane is -1).
// - character: left empty: Game makes the runner from characterPrefabs (with no prefab the scene's
//   runner set here is kept).
// - bottomY, topY: the runner's world y on each lane (Teleport puts the portal at 130 / 430).
// - runnerX: the runner's world x in a run; it runs there from the prefab's x as a run starts.
// - dropHeight: how far above the bottom lane the runner drops in from.
// - flipSpeed, runInSpeed, cameraDropSpeed: units a second of a lane change (and the drop), of the
//   run in to runnerX, of the camera coming down.
// - boostTime, boostTimePerLevel: seconds of the speed bonus and of red and blue boots, the boots
//   plus as many per upgrade level (UpgradesManager: redBootsCurrent, blueBootsCurrent).
// Animator triggers (Character.animator): "die" (the death clip; its end event calls
// CharTmp.onDieAnimationEndEvent -> onFinallyDied) and "run" (running again after a revive).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.CommonB.UI;

public class Game : MonoBehaviour {
    public const string DIE_TRIGGER = "die";
    public const string RUN_TRIGGER = "run";

    // The camera rig's height in a run (UIManager.CloseBoostsWindow compares with it).
    const float CAMERA_REST_Y = 284f;
    // Prefs keys of the skins 1..7 as ShopManager.PostInit reads them; skin 0 is always owned.
    static readonly string[] SKIN_KEYS = { null, "SkinAmmon", "SkinFurer", "SkinGroovy", "SkinSpeedy", "SkinSigmund", "SkinSpace", "SkinFunny" };

    public static Game instance;
    public static string version = "1.0";
    // SaveManager.DeleteSaves sets it; nothing reads it.
    public static bool enableUI = true;

    public Logic logic;
    public GuiController guiController;
    public ParallaxController parallaxController;
    public AnimationController animationController;
    public GameObject boostsWindow;
    public FlexibleCamera cameraFlex;
    public GameObject[] characterPrefabs = new GameObject[0];
    public GameObject character;

    public float bottomY = 130f;
    public float topY = 430f;
    public float runnerX = -400f;
    public float dropHeight = 600f;
    public float flipSpeed = 2400f;
    public float runInSpeed = 600f;
    public float cameraDropSpeed = 1000f;
    public float boostTime = 3f;
    public float boostTimePerLevel = 1f;

    [HideInInspector]
    public GameObjectPosition position = GameObjectPosition.Bottom;
    [HideInInspector]
    public bool inMenu = true;
    [HideInInspector]
    public bool isPaused;
    // Any sprint (red boots, blue boots, the speed bonus): no hits, no slow-downs, faster distance.
    [HideInInspector]
    public bool bootsUsing;
    [HideInInspector]
    public bool startBootsUsing;
    [HideInInspector]
    public bool finalBootsUsing;
    [HideInInspector]
    public bool characterIsDied;
    // Set while the runner runs in to runnerX (MoveTo clears it on arrival).
    [HideInInspector]
    public bool autoAnimRun;

    // Read through to the prefs, so the tutorial's Finish counts at once.
    public int TutorialCompleted {
        get { return SPlayerPrefs.GetInt("Tutorial_Completed", 0); }
    }

    bool runPending;
    bool logicStarted;
    int sprints;
    float speedBeforeSprint;
    int offeredSkin = -1;
    int trialSkin = -1;
    int ownSkin;
    float sessionSeconds;

    void Awake() {
        instance = this;
        if (logic == null) {
            logic = GetComponent<Logic>();
        }
    }

    void Start() {
        if (boostsWindow == null) {
            boostsWindow = UIManager.instant.boostsWindow;
        }
        if (character == null) {
            SpawnCharacter(SPlayerPrefs.GetInt("ChoosenSkinIndex", 0));
        }
        ApplyScale();
        // No darkness over the menu; Logic lights the mask when a run starts.
        character.GetComponent<CharacterLightController>().SetActiveMask(false);
    }

    void Update() {
        sessionSeconds += Time.unscaledDeltaTime;
        if (character == null) {
            return;
        }
        // A revive (SaveMeWindowController -> Logic.onLifePay) starts Logic again.
        if (characterIsDied && Logic.isGameStarted) {
            Revived();
        }
        if (Input.GetMouseButtonDown(0) && !inMenu && !isPaused && !characterIsDied && Logic.isGameStarted) {
            Flip();
        }
        HoldRunner();
    }

    void OnApplicationPause(bool paused) {
        if (paused) {
            AnalyticsTracker.Instance.MinutesSession(sessionSeconds / 60f);
            sessionSeconds = 0f;
        }
    }

    float LaneY() {
        return position == GameObjectPosition.Top ? topY : bottomY;
    }

    // Upside down on the top lane.
    void ApplyScale() {
        Vector3 s = character.transform.localScale;
        float y = Mathf.Abs(s.y);
        character.transform.localScale = new Vector3(s.x, position == GameObjectPosition.Top ? -y : y, s.z);
    }

    // Keeps the runner on its lane (moving there after a flip or the drop) against the physics'
    // gravity; once thrown after its death (Character.ThrowCharacter takes its collider) it falls.
    void HoldRunner() {
        if (characterIsDied && character.GetComponent<Collider2D>() == null) {
            return;
        }
        Transform t = character.transform;
        Vector3 p = t.position;
        t.position = new Vector3(p.x, Mathf.MoveTowards(p.y, LaneY(), flipSpeed * Time.deltaTime), p.z);
        Rigidbody2D body = character.GetComponent<Rigidbody2D>();
        if (body != null) {
            body.velocity = Vector2.zero;
        }
    }

    void Flip() {
        position = position == GameObjectPosition.Bottom ? GameObjectPosition.Top : GameObjectPosition.Bottom;
        ApplyScale();
        logic.tapsCount++;
        if (Achivments.main) {
            Achivments.main.taps++;
        }
        SoundManager.main.PlayFlip(1);
    }

    void SpawnCharacter(int skin) {
        if (characterPrefabs == null || characterPrefabs.Length == 0) {
            return;
        }
        GameObject prefab = skin >= 0 && skin < characterPrefabs.Length && characterPrefabs[skin] != null ? characterPrefabs[skin] : characterPrefabs[0];
        if (character != null) {
            Destroy(character);
        }
        character = Instantiate(prefab);
        logic.SetCharacter(character.GetComponent<Character>());
    }

    Animator CharacterAnimator() {
        Character c = character.GetComponent<Character>();
        return c != null ? c.animator : null;
    }

    public void Pause() {
        isPaused = true;
        logic.pause(true);
        animationController.PauseAll();
    }

    public void UnPause() {
        isPaused = false;
        guiController.UnPause();
        if (inMenu || characterIsDied) {
            return;
        }
        logic.pause(false);
        animationController.UnpauseAll();
        SoundManager.main.PauseMusic(false);
        if (runPending) {
            BeginRun();
        }
    }

    // The Play of the menu (through the start mission window, or at once for the tutorial).
    public void DropAfterStart() {
        inMenu = false;
        UIManager.instant.StartGame();
        UIManager.instant.DisableMunuMusic();
        PrepareRun();
        StartCoroutine(Drop());
    }

    // A new run's runner drops in and runs in; hits do not count until the run begins.
    void PrepareRun() {
        runPending = true;
        logicStarted = false;
        Logic.indexCutScen = 0;
        SpawnCharacter(ShopManager.main.choosenSkin);
        position = GameObjectPosition.Bottom;
        ApplyScale();
        Vector3 p = character.transform.position;
        character.transform.position = new Vector3(p.x, bottomY + dropHeight, p.z);
        MoveTo runIn = character.AddComponent<MoveTo>();
        runIn.character = true;
        runIn.x = true;
        runIn.position = new Vector3(runnerX, 0f, 0f);
        runIn.speed = runInSpeed;
        autoAnimRun = true;

        SoundManager.main.PlayStartGame();
        // Both sit in the HUD, which wakes with the first run (their Start does the same then).
        if (OutrunFriend.main != null) {
            OutrunFriend.main.SetFriend();
        }
        if (TeleportLabel.instance != null) {
            TeleportLabel.instance.Reset();
        }
        // The tutorial sets its own objects (cutSceneController).
        if (TutorialCompleted == 1) {
            ObstaclesController.main.difficult = 0;
            ObstaclesController.main.InitStartObstacles();
        }
    }

    // After the landing: the boosts window (paused; closing it starts the run), or in the tutorial
    // the run at once.
    IEnumerator Drop() {
        while (autoAnimRun || character.transform.position.y != LaneY()) {
            yield return null;
        }
        if (TutorialCompleted == 1) {
            UIManager.instant.ShowMissions(0);
        } else {
            StartGameAfterWindow();
            if (cameraFlex.transform.localPosition.y != CAMERA_REST_Y) {
                DropCameraAfterBoosts();
            }
            UnPause();
        }
    }

    // The boosts window closes with the HUD not shown (the first run, or the tutorial's drop ended).
    public void StartGameAfterWindow() {
        UIManager ui = UIManager.instant;
        guiController.gui.SetActive(true);
        if (TutorialCompleted == 1) {
            ui.MainGameUI.SetActive(true);
            ui.ShowPauseButton();
        } else {
            ui.altPause.SetActive(true);
        }
        ui.ShowSpeedLaybel();
        guiController.Reset();
        StartLogic();
    }

    // Once a run: Logic's run (speed, distance, the ground filled by PlayDirector).
    void StartLogic() {
        if (!logicStarted) {
            logicStarted = true;
            logic.startGame();
        }
    }

    public void DropCameraAfterBoosts() {
        StartCoroutine(DropCamera());
    }

    IEnumerator DropCamera() {
        Transform t = cameraFlex.transform;
        while (t.localPosition.y != CAMERA_REST_Y) {
            Vector3 p = t.localPosition;
            t.localPosition = new Vector3(p.x, Mathf.MoveTowards(p.y, CAMERA_REST_Y, cameraDropSpeed * Time.deltaTime), p.z);
            yield return null;
        }
    }

    // The run proper begins (the first UnPause after the boosts window, or the tutorial's drop):
    // hits count from now on and the boosts taken for the run start.
    void BeginRun() {
        runPending = false;
        StartLogic();
        Logic.indexCutScen = 1;
        // Sigmund (skin 5) comes with his own shield, taken by his first hit.
        Logic.sigmundDefence = ShopManager.main.choosenSkin == 5;
        if (BoostsController.instance.redBootsUsed) {
            StartCoroutine(StartBoots());
        }
    }

    IEnumerator StartBoots() {
        startBootsUsing = true;
        yield return Sprint(boostTime + boostTimePerLevel * UpgradesManager.instance.redBootsCurrent);
        startBootsUsing = false;
    }

    // Blue boots: Logic.onEnemyCollide saves the runner with them instead of a death.
    public void EndBoots() {
        StartCoroutine(FinalBoots());
    }

    IEnumerator FinalBoots() {
        finalBootsUsing = true;
        yield return Sprint(boostTime + boostTimePerLevel * UpgradesManager.instance.blueBootsCurrent);
        finalBootsUsing = false;
    }

    // The SPEED bonus (Logic starts it on itself).
    public IEnumerator SpeedBonus() {
        yield return Sprint(boostTime);
    }

    // At top speed for the given seconds of unpaused time (Logic holds the speed while bootsUsing);
    // sprints may overlap: the last to end gives the speed back.
    IEnumerator Sprint(float seconds) {
        if (sprints++ == 0) {
            speedBeforeSprint = logic._currentSpeed;
            bootsUsing = true;
            ShowSpeedDefence(true);
        }
        logic._currentSpeed = Mathf.Max(speedBeforeSprint, logic.maxSpeed);
        while (seconds > 0f) {
            if (!isPaused) {
                seconds -= Time.deltaTime;
            }
            yield return null;
        }
        if (--sprints == 0) {
            bootsUsing = false;
            ShowSpeedDefence(false);
            logic._currentSpeed = speedBeforeSprint;
        }
    }

    void ShowSpeedDefence(bool show) {
        Character c = character.GetComponent<Character>();
        if (c != null && c.speedDefence != null) {
            c.speedDefence.enabled = show;
        }
    }

    // Logic.onEnemyCollide has stopped the run (animators frozen, coins and best saved).
    public void die() {
        characterIsDied = true;
        UIManager.instant.HidePauseButton();
        UIManager.instant.HideSpeedLaybel();
        guiController.setDieText();
        Animator animator = CharacterAnimator();
        if (animator != null) {
            // Frozen by AnimationController.StopAll; the death clip plays (a revive's StartAll
            // gives the run's speed back).
            animator.speed = 1f;
            animator.SetTrigger(DIE_TRIGGER);
        }
        if (Achivments.main) {
            Achivments.main.ChekTask();
        }
    }

    // The death clip's end (CharTmp): the save-me window.
    public void onFinallyDied() {
        if (!characterIsDied || guiController.SaveMeWindow.activeSelf) {
            return;
        }
        guiController.SaveMeWindow.GetComponent<SaveMeWindowController>().Reset();
        guiController.showSaveMe();
    }

    void Revived() {
        characterIsDied = false;
        Animator animator = CharacterAnimator();
        if (animator != null) {
            animator.ResetTrigger(DIE_TRIGGER);
            animator.SetTrigger(RUN_TRIGGER);
        }
        guiController.Reset();
    }

    // Nothing of Game's own depends on the location: LocationsController switches the objects, the
    // portal's look and the music, Teleport the content and speed, Logic the speed indulgence.
    public void OnLocationChanged(LocationsController.LocationType locationType) {
    }

    // A new run from a run's end or the pause window: held still while the runner drops in, then
    // the boosts window; from: "pauseMenu" or "runEndMenu" for the analytics (empty: not tracked).
    public void RestartAll(string from) {
        if (from == "pauseMenu") {
            AnalyticsTracker.Instance.RestartClicked(AnalyticsTracker.GamePlaceTypes.Pause);
        } else if (from == "runEndMenu") {
            AnalyticsTracker.Instance.RestartClicked(AnalyticsTracker.GamePlaceTypes.RunEnd);
        }

        bool wasDead = characterIsDied;
        StopAllCoroutines();
        sprints = 0;
        bootsUsing = false;
        startBootsUsing = false;
        finalBootsUsing = false;
        characterIsDied = false;
        Logic.hasDefence = false;
        Logic.sigmundDefence = false;
        BoostsController.instance.ResetUsingItems();

        UIManager ui = UIManager.instant;
        ui.HideWindowOnResetGame();
        ui.dead = false;
        ui.MainGameUI.SetActive(false);
        ui.HidePauseButton();
        ui.HideSpeedLaybel();
        guiController.Reset();

        // A run starts in the first location with no portal on the way.
        foreach (Teleport portal in FindObjectsOfType<Teleport>()) {
            Destroy(portal.gameObject);
        }
        if (LocationsController.instance.currentLocation != LocationsController.LocationType.FOREST) {
            LocationsController.instance.SetLocation(LocationsController.LocationType.FOREST);
        }

        // ResetData also zeroes the coins the player owns.
        int money = logic._money;
        logic.ResetData();
        logic._money = money;
        logic.SetBuyBackPrive(1);
        logic.coinsCount = 0;
        logic.batteryCount = 0;
        logic.tapsCount = 0;

        logic.playDirector.Reset();
        if (wasDead) {
            animationController.StartAll();
        }
        PrepareRun();
        Pause();
        StartCoroutine(Drop());
    }

    // A run end offers a skin still locked, while no trial is on.
    public bool OfferTrialCharacter() {
        if (trialSkin >= 0) {
            return false;
        }
        List<int> locked = new List<int>();
        for (int i = 1; i < SKIN_KEYS.Length; i++) {
            if (SPlayerPrefs.GetInt(SKIN_KEYS[i], 0) == 0) {
                locked.Add(i);
            }
        }
        if (locked.Count == 0) {
            return false;
        }
        offeredSkin = locked[Random.Range(0, locked.Count)];
        return true;
    }

    // The offered skin runs the next run (not saved; ShopManager.ChooseSkin refuses locked ones).
    public void UnlockTrialCharacter() {
        if (offeredSkin < 0 || trialSkin >= 0) {
            return;
        }
        ownSkin = ShopManager.main.choosenSkin;
        trialSkin = offeredSkin;
        offeredSkin = -1;
        ShopManager.main.choosenSkin = trialSkin;
    }

    // The trial run is over: the player's own skin again (unless another was chosen meanwhile).
    public void TrialCharacterUsed() {
        if (trialSkin < 0) {
            return;
        }
        if (ShopManager.main.choosenSkin == trialSkin) {
            ShopManager.main.choosenSkin = ownSkin;
        }
        trialSkin = -1;
    }
}
