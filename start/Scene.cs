// The host's part: what Unity's scene file would hold. Build makes, in code, the scene's objects:
// the game object with its managers, the world (parallax, ground with spawn points, the runner),
// the UI (menu, HUD, every window with the texts its scripts set), the music, the splash and the
// prefabs the scripts instantiate, with every inspector reference those scripts read set (private
// [SerializeField] ones too) and art as blank placeholders. Objects are made in the order their
// Awake must run (the engine runs Awake in creation order after Build). Load sets the host up the
// way a fresh start of the player would and loads the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Assets.CommonB.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's whole scene in code and sets up a fresh start. Load restores the host and the
/// game's statics, sets URLs and the seed, then registers Build as the scene builder. Build fills
/// the shared fields below section by section, and later sections read what earlier ones made,
/// either through those fields or through Find. Its order of sections is therefore part of its
/// contract.
/// </summary>
public static class Scene {
    // Lane heights (world y) of the runner, the spawn points and the portal (Teleport.Update).
    public const float BottomLane = 130f, TopLane = 430f;
    // The runner's x; obstacles that pass x -520 count as avoided (EnemyCollider).
    public const float RunnerX = -400f;
    // Names of the shop's skins, by ShopManager's index.
    static readonly string[] SkinNames = { "Default", "Ammon", "Furer", "Groovy", "Speedy", "Sigmund", "Space", "Funny" };

    // The scene's buttons: what each one's click is wired to, COMPONENT.METHOD and the argument it
    // passes, if any (its onClick in the scene file); `press` calls nothing else. "*" is the text
    // typed into the name field.
    public static readonly string[] Buttons = {
        // main menu, missions, settings
        "MainMenuController.Play", "MainMenuController.ShowMissionWindow", "MainMenuController.HideMissionWindow",
        "UIManager.TapMissions", "UIManager.HideMissions", "UIManager.HideMissionsOnStart", "UIManager.SkipTask 1", "UIManager.SkipTask 2",
        "UIManager.SkipTask 3", "UIManager.SkipTaskWindowBuy", "UIManager.CloseSkipTask", "UIManager.CloseEnoutMoneyWindow",
        "UIManager.OpenShopFromEnoughMoney", "UIManager.SoundButtonTap", "UIManager.SfxButtonTap", "GuiController.showSettings",
        "Settings.onLeft", "Settings.onRight", "SettingsElement.onPlus", "SettingsElement.onMinus", "SaveManager.DeleteSaves", "MoreGames.Clicked",
        "Settings.onApply", "UIManager.MainMenuScroll", "CamerasAnimator.AnimatePlayButton", "GuiController.showMissionWindow", "UIManager.HideMission",
        "UIManager.OpenSite http://127.0.0.1/facebook", "UIManager.OpenSite http://127.0.0.1/google", "UIManager.OpenSite http://127.0.0.1/twitter",
        "UIManager.OpenSite http://127.0.0.1/quatedor", "UIManager.TapSkinInfo 0", "UIManager.TapSkinInfo 1", "UIManager.TapSkinInfo 2", "UIManager.TapSkinInfo 3",
        "UIManager.TapSkinInfo 4", "UIManager.TapSkinInfo 5", "UIManager.TapSkinInfo 6", "UIManager.TapSkinInfo 7",
        // the day's gift
        "DailyRewards.OpenGift", "DailyRewards.Claim", "DailyRewards.Share", "DailyRewards.CloseCongWindow",
        // a run: tutorial, boosts, pause, save-me, run end
        "UIManager.TapSkipTutorial", "UIManager.CloseBoostsWindow", "BoostsController.BuyItem red_boots", "BoostsController.BuyItem blue_boots",
        "BoostsController.BuyItem shield", "BoostsController.UseItem red_boots", "BoostsController.UseItem blue_boots", "BoostsController.UseItem shield",
        "BoostsController.FreeBoost", "UIManager.OnPause", "UIManager.UnPause", "Game.RestartAll pauseMenu", "Game.RestartAll runEndMenu",
        "UIManager.LoadMainMenu", "SaveMeWindowController.onBtnPay 0", "SaveMeWindowController.onBtnPay 3", "SaveMeWindowController.onBtnPay 4",
        "SaveMeWindowController.onBtnPay 7", "SaveMeWindowController.SkipSavaMe", "SaveMeWindowController.CloseButton", "AdsManager.ShowAdFromRestart", "AdsManager.ShowAdFromRestart2",
        "UIManager.HideNetworckWindow", "GuiController.showReviveWindow", "GuiController.showRankingWindow", "UIManager.ShowInviteFriendsWindow",
        "UIManager.AfterLevelUP", "UIManager.HideRateUsWindow", "UIManager.GoToStoreFromRateUs", "UIManager.CloseTrialCharacterWindow",
        "UIManager.UnlockTrialCharacter", "UIManager.NextBuyFullVersionScreen", "UIManager.CloseBuyFulleVersion",
        "UIManager.HideCherryAndLighterCongratulationWindow", "UIManager.GoToStoreFromCherryAndLighterWindow", "ShareItButton.ShareScreen I found a cherry",
        "ShareItManager.ShareImage", "UIManager.HideAfterAdWindow", "UIManager.HideAfterAdWindowOther", "UIManager.CloseInviteFriendsWindow",
        "UIManager.InviteFriendsWindowLogin",
        // shop
        "UIManager.ShowShopWindow mainMenu", "UIManager.ShowShopWindow pauseMenu", "UIManager.ShowShopWindow runEndMenu", "UIManager.ShowShopWindowFromSaveMe",
        "UIManager.HideShopWindow", "AdsManager.ShowAdFromShop", "AdsManager.ShowAdFromMainMenu",
        "ShopManager.SetActiveSkins", "ShopManager.SetActiveUpgrades", "ShopManager.NextSkin", "ShopManager.PreviousSkin", "ShopManager.BuySkin 1",
        "ShopManager.BuySkin 2", "ShopManager.BuySkin 3", "ShopManager.BuySkin 4", "ShopManager.BuySkin 5", "ShopManager.BuySkin 601",
        "ShopManager.BuySkin 602", "ShopManager.BuySkin 7", "ShopManager.BuySkin 8", "ShopManager.ChooseSkin 0", "ShopManager.ChooseSkin 1",
        "ShopManager.ChooseSkin 2", "ShopManager.ChooseSkin 3", "ShopManager.ChooseSkin 4", "ShopManager.ChooseSkin 5", "ShopManager.ChooseSkin 6",
        "ShopManager.ChooseSkin 7", "ShopManager.BuyUpgrade red_boots", "ShopManager.BuyUpgrade blue_boots", "ShopManager.BuyUpgrade coins",
        "ShopManager.BuyUpgrade shield", "ShopManager.BuyProduct 140", "ShopManager.BuyProduct 800", "ShopManager.BuyProduct 1700",
        "ShopManager.BuyProduct 4500", "ShopManager.BuyStarterPackForCoins", "ShopManager.BuyFullVersion", "ShopManager.BuyCoinPackClicked 140",
        "ShopManager.BuyCoinPackClicked 800", "ShopManager.BuyCoinPackClicked 1700", "ShopManager.BuyCoinPackClicked 4500", "ShopManager.BuyUpgradeClicked red_boots",
        "ShopManager.BuyUpgradeClicked blue_boots", "ShopManager.BuyUpgradeClicked coins", "ShopManager.BuyUpgradeClicked shield",
        // ranking
        "UIManager.TapOnScoreList", "UIManager.HideScoreList", "RankingWindowNew.OnLocalTabClick", "RankingWindowNew.OnGlobalTabClick", "RankingWindowNew.OnFriendsTabClick",
        "RankingWindowNew.NextPage", "RankingWindowNew.PreviousPage", "RankingWindowNew.GoToTop", "RankingWindowNew.GoToMe", "RankingWindowNew.Login",
        "RankingWindowNew.Logout", "ActivateInput.OnBtnClick", "InputField.set_text *",
        // the buttons' click sounds
        "SoundManager.PlayClick", "SoundManager.PlayOkButton", "SoundManager.PlayMarketTabClick", "SoundManager.PlaySaveMeClick", "SoundManager.PlayWindowCrossClick" };

    // Parts shared between the sections of Build (reset by each Build).
    static GameObject game, uiRoot, hud, menu, world, boostsWindow, rewardCoin;
    /// <summary>
    /// Prefab roots keyed by object name; Prefab adds them, and later sections look them up by that
    /// name (prefabs["Portal"], prefabs["Runner" + skin]). A second root with the same name would
    /// replace the first entry.
    /// </summary>
    static Dictionary<string, GameObject> prefabs;

    // A new start: the engine emptied, the game's statics as a new process has them, the prefs,
    // server and seed set, and the scene loaded (SceneManager.LoadScene rebuilds it with Build).
    public static void Load(string prefsPath, string serverUrl, int seed) {
        // The engine is emptied before anything else is set, so the builder and prefs path
        // assigned below are not cleared by it.
        EngineHost.Reset();
        // Statics are restored before the URLs are written below; otherwise restoring the snapshot
        // would put Logic.countryLookupUrl and both ServerUrl statics back to their initial
        // values.
        ResetStatics(typeof(Logic).Assembly);
        EngineHost.PrefsPath = prefsPath;
        string url = (serverUrl ?? "http://127.0.0.1:5080").TrimEnd('/');
        Logic.countryLookupUrl = url + "/json";
        ParseUser.ServerUrl = url;
        Infinario.Infinario.ServerUrl = url;
        // Seeded before the scene loads, so every draw from UnityEngine.Random during Awake, Start
        // and the frames after follows from this seed.
        UnityEngine.Random.InitState(seed);
        // Build is handed over rather than called here, so the engine, not Load, decides when the
        // objects are made.
        EngineHost.SceneBuilder = Build;
        EngineHost.LoadScene();
    }

    /// <summary>
    /// Section order matters. Prefabs come first because the HUD, the windows and Managers look
    /// them up. Cameras come before DailyRewards and Managers, which Find the FlexibleCamera and
    /// CamerasAnimator. The Game object comes before World, which writes into its
    /// LocationsController and Logic. Managers comes last because it reads world, boostsWindow and
    /// the runner prefabs.
    /// </summary>
    public static void Build() {
        // A new dictionary on each Build, so a rebuilt scene never resolves a name to a root from
        // an earlier build.
        prefabs = new Dictionary<string, GameObject>();
        Prefabs();
        Cameras();
        // One object carries the game's managers; later sections reach them through the game field
        // and GetComponent. Obj adds each listed type only if the object has none yet.
        game = Obj("Game", null, typeof(SaveManager), typeof(Game), typeof(Logic), typeof(GameInit), typeof(ShopManager),
            typeof(AdsManager), typeof(BoostsController), typeof(SoundManager), typeof(LocationsController),
            typeof(ObstaclesController), typeof(Achivments), typeof(AnimationController), typeof(PlayDirector),
            typeof(cutSceneController), typeof(FontsCacheBuilder), typeof(LocalNotificationsController));
        // Made before Ui because Hud, MainMenu and Windows set fields on these two through Find,
        // which returns the first match among the roots.
        Obj("UIManager", null, typeof(UIManager), typeof(GuiController));
        Obj("AnalyticsManager", null, typeof(AnalyticsManager));
        // Before the UI: its Start hides the UI (so the UI's own Starts wait for the reveal).
        GameObject splash = Obj("Splash", null, typeof(SplashScreenInGame));
        // World needs the game field, which it uses for LocationsController and Logic.
        World();
        // Ui sets hud, menu and boostsWindow and builds the windows that Splash and Managers wire
        // up afterwards.
        Ui();
        Music();
        Splash(splash);
        // ShareItManager is added late; no Build section sets fields on it.
        Obj("ShareIt", null, typeof(ShareItManager));
        // Managers runs last because it reads boostsWindow, world, the runner prefabs and every
        // bonus and obstacle prefab made above.
        Managers();
    }

    // ---- prefabs (assets the scripts instantiate) ----

    static void Prefabs() {
        // A plain coin sprite kept in a field: OutrunFriend, UIManager and CollectableSkin all
        // receive this same root as their flyingCoinPrefab.
        rewardCoin = Prefab(Sprite(null, "RewardCoin"));
        // The flying items are made before the bonus builder below, because its closure captures
        // them.
        GameObject flyingCoin = Prefab(Sprite(null, "FlyingCoin", typeof(FlyingCoin)));
        GameObject flyingCherry = Prefab(Sprite(null, "FlyingCherry", typeof(FlyingCherry)));
        // The lighter reuses the FlyingCherry behaviour, so it differs from the cherry only by its
        // name and sprite name.
        GameObject flyingLighter = Prefab(Sprite(null, "FlyingLighter", typeof(FlyingCherry)));
        GameObject flyingDiamond = Prefab(Sprite(null, "FlyingDiamond", typeof(FlyingDiamond)));
        GameObject flyingSpecial = Prefab(Sprite(null, "FlyingSpecial", typeof(FlyingSpecial)));
        // The three boost flights; Managers hands them to BoostsController by these names.
        foreach (string name in new[] { "StartBootsFly", "EndBootsFly", "ShieldFly" }) {
            Prefab(Sprite(null, name, typeof(FlyingBoost)));
        }

        // Bonuses: a trigger box, a sprite and the flying items they leave.
        Func<string, Bonus.BonusType, GameObject> bonus = (name, type) => {
            // Each bonus gets an 80 x 80 trigger box on a sprite root carrying the Bonus script.
            GameObject go = Box(Sprite(null, name, typeof(Bonus)), 80, 80);
            // The flyingCherry slot gets flyingSpecial for any type at or after SPECIAL_BONUS_1 in
            // the enum's order, and the cherry flight for the others. "Special3", for example,
            // passes SPECIAL_BONUS_1 + 2 and gets flyingSpecial.
            Set(go.GetComponent<Bonus>(), "type", type, "flyingCoin", flyingCoin, "flyingCherry", type >= Bonus.BonusType.SPECIAL_BONUS_1 ? flyingSpecial : flyingCherry,
                "flyingLighter", flyingLighter, "flyingDiamond", flyingDiamond);
            // Returning the registered root lets callers chain further setup, as Letter and the
            // tutorial items do.
            return Prefab(go);
        };
        bonus("Coin", Bonus.BonusType.COIN);
        bonus("Battery", Bonus.BonusType.BATTERY);
        bonus("Slow20", Bonus.BonusType.SLOW_20);
        bonus("Slow80", Bonus.BonusType.SLOW_80);
        bonus("Diamond", Bonus.BonusType.DIAMOND);
        bonus("Cherry", Bonus.BonusType.CHERRY);
        bonus("Lighter", Bonus.BonusType.LIGHTER);
        bonus("Shield", Bonus.BonusType.DEF);
        bonus("Speed", Bonus.BonusType.SPEED);
        for (int i = 1; i <= 4; i++) {
            // i from 1 to 4 gives "Special1".."Special4", with types SPECIAL_BONUS_1 plus 0..3,
            // that is the four enum values starting there.
            bonus("Special" + i, Bonus.BonusType.SPECIAL_BONUS_1 + i - 1);
        }
        // Mesh adds a child named "Letter" to the letter bonus, holding a TextMesh and the Letter
        // script. Its text is a single space, which TextOf trims to nothing, so show lists no text
        // for it.
        Mesh(bonus("Letter", Bonus.BonusType.LETTER), "Letter", " ", typeof(Letter));
        // Tutorial copies of three bonuses, flagged tutorialItem. CutSceneWindow later fetches
        // them by these names; the battery one uses BATTERY_Two_part.
        foreach (var tutorial in new[] { ("TutorialCoin", Bonus.BonusType.COIN), ("TutorialBattery", Bonus.BonusType.BATTERY_Two_part), ("TutorialSlow", Bonus.BonusType.SLOW_20) }) {
            Set(bonus(tutorial.Item1, tutorial.Item2).GetComponent<Bonus>(), "tutorialItem", true);
        }

        // Obstacles, one a location (FOREST, CAVE, CITY, CEMETERY) for each kind.
        Func<string, Type[], GameObject> obstacle = (name, comps) =>
            Prefab(Box(Sprite(null, name, comps.Concat(new[] { typeof(EnemyCollider) }).ToArray()), 90, 110));
        // Every obstacle gets EnemyCollider appended after its own components and a 90 x 110
        // trigger box; Spike has no other script.
        obstacle("Spike", new Type[0]);
        obstacle("Stalactite", new[] { typeof(Animator), typeof(Stalactite) });
        // Arguments are evaluated left to right, so the Hand prefab is registered before
        // prefabs["Hand"] is read for its Arm child. Set then turns Arm into the component type
        // the anim field asks for.
        Set(obstacle("Hand", new[] { typeof(HandObstacle) }).GetComponent<HandObstacle>(), "anim", Obj("Arm", prefabs["Hand"], typeof(Animator)));
        // An Eyes child with CemeteryEyes, made under the tombstone root the obstacle builder
        // returns.
        Sprite(obstacle("Tombstone", new Type[0]), "Eyes", typeof(CemeteryEyes));
        // A blank "saw" clip stands in for the loop sound that ObstacleLoopSound plays.
        Set(obstacle("Saw", new[] { typeof(Animator), typeof(ObstacleLoopSound) }).GetComponent<ObstacleLoopSound>(), "sound", Art<AudioClip>("saw"));
        // As with Hand, the MovingSaw prefab exists before its Blade child is made through the
        // dictionary; the blade's Transform goes into movingObjectTramsform.
        Set(obstacle("MovingSaw", new[] { typeof(MovingObstacle) }).GetComponent<MovingObstacle>(), "movingObjectTramsform", Sprite(prefabs["MovingSaw"], "Blade"), "offset", 200f, "speed", 1f);
        // The city saw's ObstacleSound gets its own blank clip and a probability of 0.3.
        Set(obstacle("CitySaw", new[] { typeof(Animator), typeof(ObstacleSound) }).GetComponent<ObstacleSound>(), "sound", Art<AudioClip>("citySaw"), "probability", 0.3f);
        obstacle("Grave", new[] { typeof(Animator) });

        // The portal: it follows the runner's lane and takes them to the next location.
        GameObject portal = Box(Obj("Portal", null, typeof(Teleport)), 120, 160);
        // Particles is a child of the portal; Teleport gets two child sprites and three sprites
        // each for ring, glow and particle textures (portalRing0..2 and so on).
        GameObject particles = Obj("Particles", portal, typeof(ParticleSystem), typeof(ParticleSystemRenderer));
        Set(portal.GetComponent<Teleport>(), "sprite1", Sprite(portal, "Ring"), "sprite2", Sprite(portal, "Glow"), "particles", particles,
            "sprites1", Arts<Sprite>("portalRing", 3), "sprites2", Arts<Sprite>("portalGlow", 3), "particleTextures", Arts<Texture2D>("portalParticle", 3));
        // TeleportLabel in the HUD receives this root as its teleportPrefab.
        Prefab(portal);

        // A stage segment: uncoloured diamond (root), then uncoloured line, coloured line, coloured diamond.
        GameObject segment = Sprite(null, "Segment");
        foreach (string part in new[] { "Line", "ColoredLine", "ColoredDiamond" }) {
            Sprite(segment, part);
        }
        // Registered as "Segment" for TeleportLabel.segment.
        Prefab(segment);

        // The popup that UIStartBoostMenu instantiates; its text child reads "Run 5000 m!".
        GameObject popup = Obj("TargetPopup", null, typeof(Animator), typeof(UITargetPopup));
        Mesh(popup, "Text", "Run 5000 m!");
        Prefab(popup);
        // One runner prefab per skin, named "Runner" + skin. Managers collects them in SkinNames
        // order, so Game.characterPrefabs[i] is ShopManager's skin i.
        foreach (string skin in SkinNames) {
            Runner(skin);
        }
        // This runs after every root has all its children and fields, including those added after
        // Prefab registered it (Arm, Blade, Eyes, Letter). Each one is made a prefab only once it
        // is complete.
        foreach (GameObject prefab in prefabs.Values) {
            EngineHost.MakePrefab(prefab);
        }
    }

    // ---- the scene ----

    static void Cameras() {
        // Cameras is a root of its own; DailyRewards and MainMenu later reach its CamerasAnimator
        // through Find.
        GameObject cameras = Obj("Cameras", null, typeof(Animator), typeof(CamerasAnimator));
        // The camera is a child of Cameras, at local (0, 284, -10).
        GameObject cam = At(Obj("Main Camera", cameras, typeof(Camera), typeof(FlexibleCamera)), 0, 284, -10);
        // The tag is how Unity's Camera.main finds a camera.
        cam.tag = "MainCamera";
        Camera camera = cam.GetComponent<Camera>();
        camera.orthographic = true;
        // An orthographic size of 360 shows 720 world units of height around y 284, that is y -76
        // to 644, which covers both lanes (130 and 430).
        camera.orthographicSize = 360;
    }

    static void World() {
        // Kept in world for Managers, which gives Game this object as its parallaxController.
        world = Obj("World", null, typeof(ParallaxController));
        // The ground: three fields of 2048 in a row, each holding its spawn points on the lanes
        // (the top one mirrored in y so objects hang from the ceiling).
        GameObject ground = Obj("Ground", world, typeof(FieldMover));
        GameObject[] fields = Enumerable.Range(0, 3).Select(i => {
            // Field i sits at x = i * 2047.75, so at 0, 2047.75 and 4095.5. Each field starts a
            // quarter unit before the previous one's 2048-wide end.
            GameObject field = At(Sprite(ground, "Field" + (i + 1), typeof(SpawnContainer)), i * (2048f - 0.25f), 0);
            // The top spawn point sits at y 430 in its field; the bottom one at 130.
            GameObject top = At(Obj("Top", field), 0, TopLane);
            top.transform.localScale = new Vector3(1, -1, 1);
            // SpawnContainer reads its two spawn roots from these fields; Set turns the objects
            // into whatever field type they declare.
            Set(field.GetComponent<SpawnContainer>(), "top", top, "bottom", At(Obj("Bottom", field), 0, BottomLane));
            return field;
        }).ToArray();
        // This fieldWidth of 2048 matches the spacing used to place the fields.
        Set(ground.GetComponent<FieldMover>(), "fields", fields, "fieldWidth", 2048f);
        // The layer builder returns the FieldMover itself, because Set returns its target, so
        // layers go straight into ParallaxController's arrays. Each layer sits at z 10, farther
        // from the camera than the ground.
        Func<string, float, float, float, FieldMover> layer = (name, y, speed, koeff) => {
            GameObject go = At(Obj(name, world, typeof(FieldMover)), 0, y, 10);
            GameObject[] parts = Enumerable.Range(0, 2).Select(i => At(Sprite(go, name + (i + 1)), i * (2048f - 0.25f), 0)).ToArray();
            // alpha is given as the int 200; if the field has another numeric type, Convert
            // changes it through ChangeType.
            return Set(go.GetComponent<FieldMover>(), "fields", parts, "fieldWidth", 2048f, "speed", speed, "koeff", koeff, "alpha", 200);
        };
        // The two background layers and three cloud layers are built while this call's arguments
        // are evaluated, in the order written.
        Set(world.GetComponent<ParallaxController>(), "_ground", ground,
            "_topBackgrounds", new[] { layer("Background1", 500, 0, 1.5f), layer("Background2", 560, 0, 2.5f) },
            "_clouds", new[] { layer("Clouds1", 600, 20, 0.2f), layer("Clouds2", 640, 30, 0.3f), layer("Clouds3", 680, 40, 0.4f) });

        // Each location's own scenery (LocationsController turns them on and off).
        GameObject forest = Sprite(world, "Forest");
        GameObject cave = Off(Sprite(world, "Cave"));
        GameObject city = Off(Obj("City", world, typeof(BockgroundDynamicObjects)));
        // City's dynamic objects are four window sprites; Cemetery's are three eye sprites, each
        // with CemeteryEyes.
        Set(city.GetComponent<BockgroundDynamicObjects>(), "type", BockgroundDynamicObjects.ObjectsType.WINDOWS,
            "objects", Enumerable.Range(1, 4).Select(i => Sprite(city, "Window" + i)).ToArray());
        GameObject cemetery = Off(Obj("Cemetery", world, typeof(BockgroundDynamicObjects)));
        Set(cemetery.GetComponent<BockgroundDynamicObjects>(), "type", BockgroundDynamicObjects.ObjectsType.EYES,
            "objects", Enumerable.Range(1, 3).Select(i => Sprite(cemetery, "Eyes" + i, typeof(CemeteryEyes))).ToArray());
        // Each location becomes one MultiDimensionalGameObject holding its single scenery object.
        // The array order (forest, cave, city, cemetery) is the location index.
        Set(game.GetComponent<LocationsController>(), "locationsObjects", new[] { forest, cave, city, cemetery }.Select(o => {
            LocationsController.MultiDimensionalGameObject set = new LocationsController.MultiDimensionalGameObject();
            set.locationObjects = new[] { o };
            return set;
        }).ToArray());
        // The snow emitter belongs to the world; MainMenu later sets a second emitter under the
        // menu.
        Set(game.GetComponent<Logic>(), "snowParticlesEmitter", Obj("Snow", world, typeof(ParticleSystem)));
    }

    // A runner for a skin (Game.characterPrefabs; Game makes each run's runner from it): tagged
    // "Character", a trigger box, a dynamic body (Game holds it on its lane), the body animator
    // with CharTmp, whose death clip ends with onDieAnimationEndEvent a second after "die".
    static GameObject Runner(string skin) {
        // The runner starts at x -700 (RunnerX - 300) on the bottom lane (y 130). Obj already adds
        // the BoxCollider2D and the Rigidbody2D.
        GameObject runner = At(Obj("Runner" + skin, null, typeof(Animator), typeof(Character), typeof(CharacterLightController), typeof(CharTmp),
            typeof(BoxCollider2D), typeof(Rigidbody2D)), RunnerX - 300, BottomLane);
        // A tag is matched by string, so it must read exactly "Character".
        runner.tag = "Character";
        // Box finds the collider Obj already added and only resizes it to a 70 x 110 trigger.
        Box(runner, 70, 110);
        Animator animator = runner.GetComponent<Animator>();
        animator.AddEvent(Game.DIE_TRIGGER, 1f, "onDieAnimationEndEvent");
        // Body and both hands each get their own Animator; Character receives them as its sprites
        // array.
        GameObject[] sprites = { Sprite(runner, "Body", typeof(Animator)), Sprite(runner, "back hand", typeof(Animator)), Sprite(runner, "front hand", typeof(Animator)) };
        // SpeedDefence starts off; Character gets its reference even so.
        Set(runner.GetComponent<Character>(), "animator", animator, "sprites", sprites, "speedDefence", Off(Sprite(runner, "SpeedDefence")));
        Set(runner.GetComponent<CharacterLightController>(), "lightMask", Sprite(runner, "LightMask"), "lights", new[] { Sprite(runner, "Light") });
        // The Shadow script sits on its own child, with the sprite one level below it.
        Sprite(Obj("Shadow", runner, typeof(Shadow)), "ShadowSprite");
        // The Outfit child gets its own Animator next to CharacterOutfit; no field in this file
        // points to it.
        Sprite(runner, "Outfit", typeof(CharacterOutfit), typeof(Animator));
        return Prefab(runner);
    }

    static void Ui() {
        // uiRoot is kept because windows are parented to it, and Splash finds DailyRewards and its
        // Light under it by path.
        uiRoot = Obj("UI", null);
        // A static field, so it is set again on every Build after ResetStatics has restored it.
        // The fade sprite is black with alpha 0.
        UIWindow.backFade = Tint(Sprite(uiRoot, "BackFade"), 0, 0, 0, 0).GetComponent<SpriteRenderer>();
        // Hud and MainMenu come first: Windows reads hud's Coins and menu's Missions panel, and
        // DailyRewards reads menu's MoreGames.
        Hud();
        MainMenu();
        Windows();
        DailyRewards();
    }

    // The HUD of a run (GuiController.gui, UIManager.MainGameUI).
    static void Hud() {
        // Kept in hud, so CollectableSkinPanel can find its Coins label later.
        hud = Obj("HUD", uiRoot);
        GameObject speed = Mesh(hud, "Speed", "0");
        GameObject distance = Label(hud, "Distance", "0 m");
        GameObject coins = Mesh(hud, "Coins", "0");
        // Set returns the GuiController, which is reused below for TaskComplidet. batteryLevels
        // are six sprites named battery0..battery5.
        GuiController gui = Set(Find<GuiController>(), "gui", hud, "speed", speed, "speedAdditional", Mesh(hud, "SpeedUnits", "     Km/h"),
            "distance", distance, "money", coins,
            "battery", Sprite(hud, "Battery"), "batteryLevels", Arts<Sprite>("battery", 6));
        // The pause button has no script; press calls UIManager.OnPause directly.
        GameObject pause = Obj("PauseButton", hud);
        GameObject friend = Obj("FriendStatus", hud, typeof(Animator), typeof(OutrunFriend));
        GameObject friendMeters = Mesh(friend, "Meters", "...");
        // OutrunFriend's coin fades from alpha 1 to 0 and scales from 1 to 0.6 over curve time
        // 0..1.
        Set(friend.GetComponent<OutrunFriend>(), "flyingCoinPrefab", rewardCoin, "coinFlyTarget", coins, "coinAlphaAnimationCurve", Curve(1, 0),
            "coinScaleAnimationCurve", Curve(1, 0.6f), "window", friend, "textMesh", friendMeters, "picture", Sprite(friend, "Picture"), "defaultPicture", Art<Sprite>("friend"));
        GameObject bonuses = Obj("Bonuses", hud, typeof(BonusesUI));
        // Three bonus slots, with sprites for the shield and both boots.
        Set(bonuses.GetComponent<BonusesUI>(), "bonusesObjects", Enumerable.Range(1, 3).Select(i => Sprite(bonuses, "Bonus" + i)).ToArray(),
            "shield", Art<Sprite>("shield"), "redBoots", Art<Sprite>("redBoots"), "blueBoots", Art<Sprite>("blueBoots"));
        GameObject stage = Obj("StageLabel", hud, typeof(TeleportLabel));
        GameObject portalIcon = Sprite(stage, "PortalIcon");
        // TeleportLabel receives the Segment and Portal prefabs, four number sprites and three
        // portal sprites.
        Set(stage.GetComponent<TeleportLabel>(), "segment", prefabs["Segment"], "finalLine", Sprite(stage, "FinalLine"), "firstSegment", new[] { Sprite(stage, "First") },
            "teleport", portalIcon, "numberSpriteRenderer", Sprite(stage, "Number"), "numberSprites", Arts<Sprite>("number", 4),
            "teleportSprites", Arts<Sprite>("portal", 3), "teleportPrefab", prefabs["Portal"]);
        GameObject word = Obj("word", hud, typeof(Word));
        // One sprite per letter of "LIGHT", five in all, each named after its letter and carrying
        // LetterAnimation.
        Set(word.GetComponent<Word>(), "letters", "LIGHT".Select(c => Sprite(word, c.ToString(), typeof(LetterAnimation))).ToArray());
        GameObject taskDone = Off(Obj("TaskCompleted", hud));
        // The task-done banner starts off; its text child is empty until a script sets it.
        Set(gui, "TaskComplidet", taskDone, "TaskComplidetText", Mesh(taskDone, "Meters", ""));
        // The unlocked text starts off and empty.
        Set(game.GetComponent<Achivments>(), "gameOutputText", Off(Mesh(hud, "Unlocked", "")));
        // AltPauseButton sits under uiRoot, not under the HUD, and starts off. tp1 is the stage
        // label's PortalType sprite.
        Set(Find<UIManager>(), "MainGameUI", hud, "PauseButton", pause, "speedLaybel", speed, "distanceLaybel", distance, "coinsLabel", coins,
            "FriendStatus", friend, "FriendStatusMeters", friendMeters, "altPause", Off(Obj("AltPauseButton", uiRoot)), "tp1", Sprite(stage, "PortalType"));
    }

    static void MainMenu() {
        // Turned on by DailyRewards once the day's gift is settled (or at once before the tutorial).
        menu = Off(Obj("MainMenu", uiRoot, typeof(MainMenuController), typeof(Animator)));
        // The menu's missions panel (a LevelWindow in Achivments.windows): level, tasks, the best
        // distance and the coins, whose label GuiController keeps too (moneyCopy).
        Set(Find<GuiController>(), "moneyCopy", MissionWindow("Missions", menu).transform.Find("Coins"));
        // The play button plays its click through its own AudioSource, which PlaySfx receives as
        // sourceObject.
        GameObject play = Obj("PlayButton", menu, typeof(Animator), typeof(AudioSource), typeof(PlaySfx));
        Set(play.GetComponent<PlaySfx>(), "clip", Art<AudioClip>("click"), "sourceObject", play);
        // CamerasAnimator gets the play button's Animator; Set picks that component from the
        // object.
        Set(Find<CamerasAnimator>(), "playButtonAnimator", play);
        // The missions button has no field pointing to it; EnableOnTutorialComplete acts on it on
        // its own.
        Obj("MissionsButton", menu, typeof(EnableOnTutorialComplete));
        // Each toggle's first child is its Off mark; UIManager below receives those children as
        // sfxDisabled and soundDisabled.
        GameObject music = SoundToggle("musicButton", menu), sfx = SoundToggle("sfxButton", menu);
        GameObject shopButton = Obj("ShopButton", menu);
        GameObject moreGames = Obj("MoreGames", menu, typeof(MoreGames));
        // Type 0 and no fade are the menu's variant; the pause window's copy uses type 1 with a
        // fade.
        MoreGamesOn(moreGames, 0, null);
        GameObject skins = Obj("SkinInfo", menu, typeof(SkinInfo));
        // One sprite per skin in SkinNames order, so SkinInfo's index i is skin i.
        Set(skins.GetComponent<SkinInfo>(), "skinsObjects", SkinNames.Select(n => Sprite(skins, n)).ToArray());
        // The full-version button and badge are plain objects with no script; press reaches them
        // only through the wired methods.
        Set(menu.GetComponent<MainMenuController>(), "missionWindowPositionInGameMenu", new Vector3(0, 284, -20),
            "closeButtons", new[] { Obj("FullVersionButton", menu) }, "openButtons", new[] { Obj("FullVersionBadge", menu) });
        Set(game.GetComponent<Logic>(), "snowParticlesEmitterMainMenu", Obj("MenuSnow", menu, typeof(ParticleSystem)));
        // GetChild(0) is the Off sprite, because SoundToggle makes it as the toggle's first child.
        Set(Find<UIManager>(), "sfxDisabled", sfx.transform.GetChild(0), "soundDisabled", music.transform.GetChild(0), "mainMenuScrollAnimator", menu,
            "upgradesAttention", Sprite(shopButton, "UpgradesAttention"), "shopAttentions", new[] { Sprite(shopButton, "Attention") });
        // GuiController.MainMenu is the same object UIManager uses as mainMenuScrollAnimator.
        Set(Find<GuiController>(), "MainMenu", menu);
    }

    // A music or sfx button whose "Off" mark SoundOffEffect shows while the sound is off.
    static GameObject SoundToggle(string name, GameObject parent) {
        // Only the Off mark is made, so it is child 0, which MainMenu relies on.
        GameObject go = Obj(name, parent, typeof(SoundOffEffect));
        Set(go.GetComponent<SoundOffEffect>(), "offEffect", Sprite(go, "Off"));
        return go;
    }

    static void MoreGamesOn(GameObject go, int type, GameObject fade) {
        // The panel and icon are made as children; there are two icons (game0, game1) and two
        // urls, and the platform url lists are empty arrays.
        Set(go.GetComponent<MoreGames>(), "type", type, "mainObject", Obj("Panel", go), "iconObject", Sprite(go, "Icon"), "fade", fade,
            "icons", Arts<Sprite>("game", 2), "urls", new[] { "http://127.0.0.1/game1", "http://127.0.0.1/game2" },
            "androidUrls", new string[0], "iosUrls", new string[0]);
    }

    static void Windows() {
        // The two managers are found once and reused for the windows' wiring below.
        UIManager ui = Find<UIManager>();
        GuiController gui = Find<GuiController>();

        // Settings: the tuning panel, a page per group, rows named after the values they edit.
        GameObject settings = Obj("Settings", uiRoot, typeof(Settings));
        // Each row is a TextMesh named after the value it edits; its SettingsElement's valueField
        // points at the row itself.
        Func<string, string[], GameObject> page = (name, rows) => {
            GameObject p = Obj(name, settings);
            foreach (string row in rows) {
                GameObject r = Mesh(p, row, "", typeof(SettingsElement));
                Set(r.GetComponent<SettingsElement>(), "valueField", r);
            }
            return p;
        };
        // Ten pages. Settings takes them by index just below, so this order fixes which page
        // becomes charSpeed, battery and the rest.
        GameObject[] pages = {
            page("Speed", new[] { "start", "max", "delta" }), page("Battery", new[] { "delta" }), page("Gravity", new[] { "value" }),
            page("Bonus", new[] { "battery", "coin", "slow20", "slow80" }), page("Weights", new[] { "battery", "coin", "slow20", "slow80", "spike", "saw" }),
            page("LObjects", new[] { "min", "max" }), page("Parallax1", new[] { "top1", "top2" }),
            page("Parallax2", new[] { "bottom1", "bottom2", "bottom3", "bottom1k", "bottom2k", "bottom3k" }),
            page("LightMask", new[] { "scaleXmax", "scaleXmin", "scaleYmax", "scaleYmin", "minLevel", "maxLevel" }),
            page("Misc", new[] { "maxAnimSpeed", "invulnerTime", "saveTime" }) };
        // The same pages also go in as the windows array, in this order.
        Set(settings.GetComponent<Settings>(), "charSpeed", pages[0], "battery", pages[1], "gravity", pages[2], "bonuses", pages[3], "levelWeights", pages[4],
            "levelObjects", pages[5], "parallax1", pages[6], "parallax2", pages[7], "lightMask", pages[8], "misc", pages[9], "windows", pages);

        // Pause has its own pair of sound toggles; UIManager receives them as sfxDisabledPause and
        // soundDisabledPause.
        GameObject pause = Window("PauseWindow", "PAUSE");
        GameObject musicPause = SoundToggle("musicButtonPause", pause), sfxPause = SoundToggle("sfxButtonPause", pause);
        GameObject pauseCoins = Mesh(pause, "Coins", "0", typeof(MoneyLaybel));
        // MoneyLaybel's text field points at its own object, which carries the TextMesh.
        Set(pauseCoins.GetComponent<MoneyLaybel>(), "text", pauseCoins);
        GameObject moreGamesPause = Obj("MoreGamesPause", pause, typeof(MoreGames));
        // The pause copy of MoreGames has type 1 and a fade sprite.
        MoreGamesOn(moreGamesPause, 1, Sprite(pause, "MoreGamesFade"));

        GameObject mission = MissionWindow("MissionWindow");
        GameObject missionOnStart = MissionWindow("MissionWindowOnStart");
        // Achivments drives three LevelWindows: the two windows and the menu's Missions panel,
        // found by name under menu.
        Set(game.GetComponent<Achivments>(), "windows", new[] { mission, missionOnStart, menu.transform.Find("Missions").gameObject });

        // SaveMeWindow also sets UIManager.tp2 before the large Set below, which leaves that field
        // alone.
        GameObject saveMe = SaveMeWindow(ui);
        GameObject lose = Window("LoseWindow", "GAME OVER", typeof(ReviveWindowController));
        // The lose window's texts are tk2dTextMesh objects with no text set here; show lists them
        // only once a script fills them.
        Set(lose.GetComponent<ReviveWindowController>(), "currentDistanceTK", Obj("Distance", lose, typeof(tk2dTextMesh)),
            "bestDictanceTK", Obj("Best", lose, typeof(tk2dTextMesh)), "coinsStatusTK", Obj("Coins", lose, typeof(tk2dTextMesh)));

        GameObject levelUp = Window("LevelUpWindow", "LEVEL UP!", typeof(LevelUpWindow));
        // LevelUpWindow writes its coins text into this empty TextMesh.
        Set(levelUp.GetComponent<LevelUpWindow>(), "text", Mesh(levelUp, "Coins", ""));

        GameObject enoughMoney = Window("NotEnoughCoinsWindow", "NOT ENOUGH COINS");
        GameObject buyFull = Window("BuyFullVersion", null);
        GameObject tutorialDone = Window("TutorialCompletedWindow", "TUTORIAL COMPLETED!");
        // The trial window gets a UIWindow script; Window also gives it a title.
        GameObject trial = Window("TrialCharacterWindow", "TRY A NEW CHARACTER FOR ONE RUN?", typeof(UIWindow));
        GameObject congratulation = CongratulationWindow();
        // BoostsWindow sets several UIManager fields itself, before the Set below.
        GameObject boosts = BoostsWindow(ui);
        GameObject cutScene = CutSceneWindow();

        // RankingWindow and ShopWindow are built while these arguments are evaluated.
        // SkipTutorialButton is looked up by name in the tutorial window built just above.
        // btnSettings is a new object under menu.
        Set(ui, "guiController", gui, "settingsWindow", settings, "pauseWindow", pause, "missionWindow", mission, "missionWindowOnStart", missionOnStart,
            "rankingWindow", RankingWindow(), "rateUsWindow", Window("RateUsWindow", "ENJOYING THE GAME? RATE US!"), "sfxDisabledPause", sfxPause, "soundDisabledPause", musicPause,
            "loseWindow", lose, "saveMeWindow", saveMe, "TutorialCompletedWindow", tutorialDone, "flyingCoinPrefab", rewardCoin,
            "SkipTutorialButton", cutScene.transform.Find("SkipTutorial"), "levelUpWindow", levelUp, "shopWindow", ShopWindow(ui),
            "skipTaskWindow", Window("SkipTaskWindow", "SKIP THIS TASK FOR 5 COINS?"), "enoutMoneyWindow", enoughMoney, "enoutMoneyText", Mesh(enoughMoney, "Text", ""),
            "networckWindow", Window("NetworkWindow", "NO CONNECTION"), "timerText", Off(Mesh(uiRoot, "Countdown", "")), "moreGamesPause", moreGamesPause,
            "teleportFade", Off(Sprite(uiRoot, "TeleportFade")), "buyFullversionScreen1", Mesh(buyFull, "Screen1", "FULL VERSION: ALL FOUR LOCATIONS"),
            "buyFullVersionScreen2", Off(Mesh(buyFull, "Screen2", "STARTER PACK: THREE SKINS FOR 500 COINS")),
            "buyFullVersionBackground", Off(Sprite(uiRoot, "BuyFullVersionBackground")), "buyFullVersion", buyFull,
            "afterAdWindow", Window("AfterAdWindow", "THANKS FOR WATCHING"), "afterAdWindow2", Window("AfterAdWindow2", "THANKS FOR WATCHING"),
            "inviteFriendsWindow", Window("InviteFriendsWindow", "INVITE FRIENDS"), "cherryAndLighterCongratulationWindow", congratulation,
            "useTrialCharacterWindow", trial, "coinScaleCurve", Curve(1, 0.6f), "coinAlphaCurve", Curve(1, 0),
            "teleportSprites", Arts<Sprite>("teleportType", 3), "boostsWindow", boosts, "collectableSkin", CollectableSkinPanel(),
            "btnSettings", Obj("SettingsButton", menu));
        // GuiController's RankingWindow is read from ui.rankingWindow, which the previous Set has
        // just assigned, so these two Sets must stay in this order.
        Set(gui, "settingsWindow", settings, "pauseWindow", pause, "SaveMeWindow", saveMe, "ReviveWindow", lose, "MissionWindow", mission,
            "RankingWindow", ui.rankingWindow, "CutSeneWindow", cutScene, "dieFade", Sprite(uiRoot, "DieFade"));
    }

    // A window: off, with its title (when it has one) and its scripts.
    static GameObject Window(string name, string title, params Type[] comps) {
        // Every window starts off, under uiRoot, carrying the scripts passed in.
        GameObject w = Off(Obj(name, uiRoot, comps));
        // BuyFullVersion and TutorialWindow pass no title, so they get no Title child.
        if (title != null) {
            Mesh(w, "Title", title);
        }
        return w;
    }

    // The missions (LevelWindow; a window, or a panel on panelOf): level, best, coins, the three
    // tasks with their skip (SKIP) and done marks, and the progress bar of 11 cells.
    static GameObject MissionWindow(string name, GameObject panelOf = null) {
        // With a panelOf the result is an active child of that object with no Title; otherwise it
        // is a switched-off window titled MISSIONS.
        GameObject w = panelOf == null ? Window(name, "MISSIONS", typeof(LevelWindow)) : Obj(name, panelOf, typeof(LevelWindow));
        List<object> fields = new List<object> { "currentLv", Mesh(w, "Level", "1"), "nextLv", Mesh(w, "NextLevel", "2"),
            "currentDistance", Mesh(w, "Best", "0m"), "coinsStatus", Mesh(w, "Coins", "0"), "fadeBack", Sprite(w, "Fade") };
        // For i = 1..3 the names become textOutput_1, button_1 and so on. A name with no matching
        // field is reported by Set on the error stream and skipped.
        for (int i = 1; i <= 3; i++) {
            // Each task button is a 300 x 60 trigger box; the skip text shows, while the done text
            // and check mark start off.
            fields.AddRange(new object[] { "textOutput_" + i, Mesh(w, "Task" + i, ""), "button_" + i, Box(Obj("TaskButton" + i, w), 300, 60),
                "enabledButton_" + i, Mesh(w, "Skip" + i, "SKIP"), "doneButton_" + i, Off(Mesh(w, "Done" + i, "DONE")), "completedChekBox_" + i, Off(Sprite(w, "Check" + i)) });
        }
        GameObject progress = Obj("Progress", w);
        // Eleven progress cells, all off; LevelWindow gets only their parent.
        for (int i = 1; i <= 11; i++) {
            Off(Sprite(progress, "Cell" + i));
        }
        fields.AddRange(new object[] { "progressParent", progress });
        // The list becomes the name, value pairs that Set expects.
        Set(w.GetComponent<LevelWindow>(), fields.ToArray());
        return w;
    }

    static GameObject SaveMeWindow(UIManager ui) {
        // Besides its controller, the window carries Anchor and UIWindow.
        GameObject w = Window("SaveMeWindow", "SAVE ME", typeof(SaveMeWindowController), typeof(Anchor), typeof(UIWindow));
        GameObject skip = Mesh(w, "Skip", "SKIP", typeof(UISaveMeButtonSkip));
        // The skip label points back at the window; Set picks its SaveMeWindowController.
        Set(skip.GetComponent<UISaveMeButtonSkip>(), "saveMeWindowController", w);
        // The four offer labels start off. The urls are the same two as MoreGames'. The remaining
        // numbers are inspector values taken as they are.
        Set(w.GetComponent<SaveMeWindowController>(), "win", w, "coinPrice", Mesh(w, "Price", "1"), "progressBar", Sprite(w, "Bar"), "waitTime", 2f,
            "urls", new[] { "http://127.0.0.1/game1", "http://127.0.0.1/game2" }, "inviteFriendsLabel", Off(Obj("InviteFriendsLabel", w)),
            "clickOnAdsLabel", Off(Obj("VideoLabel", w)), "installGameLabel", Off(Obj("InstallGameLabel", w)), "loginLabel", Off(Obj("LoginLabel", w)),
            "teleportProgress", Sprite(w, "StageProgress"), "teleportProgressHero", Sprite(w, "StageProgressHero"), "maxTeleportProgressScale", 4.57f, "skipLabel", skip);
        // tp2 is the window's PortalType sprite, the counterpart of the HUD's tp1.
        Set(ui, "tp2", Sprite(w, "PortalType"));
        return w;
    }

    static GameObject RankingWindow() {
        GameObject w = Window("RankingWindow", "RANKING", typeof(RankingWindowNew));
        GameObject items = Obj("Items", w);
        // Each row carries a Mask, so show hides the row while the mask is enabled, and four text
        // labels. The Avatar is an Image, and the "YOU" mark starts off.
        Func<GameObject, string, GameObject> row = (parent, name) => {
            GameObject r = Obj(name, parent, typeof(Mask), typeof(UserObject));
            foreach (string part in new[] { "Place", "Name", "Meters", "Country" }) {
                Label(r, part, "");
            }
            Obj("Avatar", r, typeof(Image));
            Off(Label(r, "Me", "YOU"));
            return r;
        };
        GameObject noFriends = Off(Label(w, "NotLoggedIn", "LOG IN WITH FACEBOOK TO SEE YOUR FRIENDS"));
        // The name input starts off under Rename. ActivateInput writes to the Name label of the
        // player's own row, which is why that row is made before this Set.
        GameObject rename = Obj("Rename", w, typeof(ActivateInput));
        GameObject self = row(w, "MyRow");
        Set(rename.GetComponent<ActivateInput>(), "input", Off(Obj("NameInput", rename, typeof(InputField))), "text", self.transform.Find("Name"));
        // LeaderBoardManager.PAGE_SIZE rows, named Row1 and up, all under Items.
        Set(w.GetComponent<RankingWindowNew>(), "_items", Enumerable.Range(1, LeaderBoardManager.PAGE_SIZE).Select(i => row(items, "Row" + i)).ToArray(), "selfUserItem", self,
            "globalsActiveText", Off(Mesh(w, "GlobalTab", "GLOBAL")), "friendsActiveText", Off(Mesh(w, "FriendsTab", "FRIENDS")), "localsActiveText", Off(Mesh(w, "LocalTab", "LOCAL")),
            "arrowLeft", Off(Mesh(w, "ArrowLeft", "<")), "arrowRight", Off(Mesh(w, "ArrowRight", ">")), "itemsHolder", items, "whenNotLoggedFriends", new[] { noFriends },
            "FBManager", FacebookManager.Instance, "loading", Off(Mesh(w, "Loading", "LOADING...")), "defaultAvatar", Art<Sprite>("avatar"),
            "loginButton", Obj("LoginButton", w), "logoutButton", Off(Obj("LogoutButton", w)));
        return w;
    }

    // The shop: coin packs and the starter pack, the skins (a page a skin) and the upgrades.
    static GameObject ShopWindow(UIManager ui) {
        GameObject w = Window("ShopWindow", "SHOP", typeof(ShopWindow));
        GameObject coinsTab = Obj("CoinPacks", w);
        // The four coin packs are shown as texts such as "140 COINS".
        foreach (string pack in new[] { "140", "800", "1700", "4500" }) {
            Mesh(coinsTab, "Pack" + pack, pack + " COINS");
        }
        // The in-app products' buttons turn SOLD once bought (UIShopButtonBuy).
        foreach (var product in new[] { ("SpecialOffer", Flags.IN_APP_SPECIAL_OFFER), ("FullVersion", Flags.IN_APP_FULL_VERSION) }) {
            // Both product buttons carry a UI Button; UIShopButtonBuy gets their label, coin
            // sprite and product flag.
            GameObject button = Obj(product.Item1, coinsTab, typeof(Button), typeof(UIShopButtonBuy));
            Set(button.GetComponent<UIShopButtonBuy>(), "buttonText", Label(button, "Text", "BUY"), "coinsSpriteObject", Sprite(button, "Coin"), "targetProductId", product.Item2);
        }
        GameObject skinsTab = Obj("Skins", w);
        // One panel per skin, named Skin0..Skin7. Only the first starts on.
        GameObject[] panels = SkinNames.Select((n, i) => {
            GameObject p = Obj("Skin" + i, skinsTab);
            Mesh(p, "Name", n);
            return i == 0 ? p : Off(p);
        }).ToArray();
        // The Buy text depends on the index: 0 is empty, 1 and 7 name their level and item
        // conditions, and the rest read "BUY 300". Skin 3, for example, gets "BUY 300".
        List<object> fields = new List<object> { "coinsText", Label(w, "Coins", "0"), "coinsObjects", new[] { coinsTab }, "freeObjects", new[] { Mesh(w, "FreeCoins", "FREE COINS") },
            "skinsObjects", new[] { skinsTab }, "skinsPanels", panels, "underlines", Enumerable.Range(1, 4).Select(i => Sprite(w, "Underline" + i)).ToArray(),
            "lockedSkinSprite", Art<Sprite>("locked"), "availableSkinSprite", Art<Sprite>("available"), "choosenSkinSprite", Art<Sprite>("chosen"),
            "skinsState", panels.Select(p => Obj("State", p, typeof(Image))).ToArray(),
            "buttons", panels.Select((p, i) => Mesh(p, "Buy", i == 1 ? "LEVEL 4 AND 20 CHERRIES" : i == 7 ? "LEVEL 6 AND 20 LIGHTERS" : i == 0 ? "" : "BUY 300")).ToArray(),
            "useButtons", panels.Select(p => Off(Mesh(p, "Use", "USE"))).ToArray(), "usedButtons", panels.Select(p => Off(Mesh(p, "Used", "USED"))).ToArray(),
            "specialOfferBuyButton", Mesh(coinsTab, "StarterPack", "STARTER PACK 500"), "specialOfferSoldButton", Off(Mesh(coinsTab, "StarterPackSold", "SOLD")),
            "cherriesText", Label(panels[1], "Cherries", "0/20"), "lightersText", Label(panels[7], "Lighters", "0/20"),
            "ammonLevelText", Label(panels[1], "LevelNeeded", "REACH LEVEL 4"), "funnyLevelText", Label(panels[7], "LevelNeeded", "REACH LEVEL 6"),
            "invitedFriendsText", Label(w, "InvitedFriends", "") };
        // The upgrades tab starts off, and skins and coins stay on.
        GameObject upgradesTab = Off(Obj("Upgrades", w));
        // ShopManager reads the upgrade prices from these inspector arrays; src holds no values, so these are placeholders.
        int[] prices = { 100, 200, 400, 800, 1600 };
        // Each tuple gives the upgrade id, the ShopManager field prefix and the object name.
        foreach (var up in new[] { ("red_boots", "redBoots", "RedBoots"), ("blue_boots", "blueBoots", "BlueBoots"), ("coins", "coins", "Coins"), ("shield", "shield", "Shield") }) {
            GameObject u = Obj(up.Item3, upgradesTab);
            // The four upgrades share one prices array: Convert returns an int[] unchanged, so all
            // four fields hold the same array object.
            fields.AddRange(new object[] { up.Item2 + "Prices", prices, up.Item2 + "PricesText", Label(u, "Price", ""),
                up.Item2 + "Progress", Enumerable.Range(1, UpgradesManager.MAX_LEVEL).Select(i => Off(Sprite(u, "Level" + i))).ToArray() });
            // Only red_boots and blue_boots get the extra progress row.
            if (up.Item1.EndsWith("boots")) {
                fields.AddRange(new object[] { up.Item2 + "ProgressExtra", Enumerable.Range(1, UpgradesManager.MAX_LEVEL).Select(i => Off(Sprite(u, "Extra" + i))).ToArray() });
            }
        }
        fields.AddRange(new object[] { "upgradeObjects", new[] { upgradesTab } });
        // All shop fields go onto the ShopManager on the game object, not onto the ShopWindow
        // script.
        Set(game.GetComponent<ShopManager>(), fields.ToArray());
        // FreeMark sits on the upgrades tab, so it is shown only while that tab is.
        Set(ui, "upgradesAttentions", new[] { Sprite(upgradesTab, "FreeMark") });
        return w;
    }

    static GameObject CongratulationWindow() {
        GameObject w = Window("CherryAndLighterWindow", "CONGRATULATIONS!", typeof(CherryAndLighterCongratulationWindow));
        GameObject cherry = Sprite(w, "CherryCharacter"), lighter = Sprite(w, "LighterCharacter");
        // Each count text is a child of its character sprite; the unlock button has no script.
        Set(w.GetComponent<CherryAndLighterCongratulationWindow>(), "cherryCharacter", cherry, "lighterCharacter", lighter,
            "cherryText", Mesh(cherry, "Count", ""), "lighterText", Mesh(lighter, "Count", ""),
            "shareButton", Obj("ShareButton", w, typeof(ShareItButton)), "unlockButton", Obj("UnlockButton", w));
        return w;
    }

    // The boosts window at run start: a slot for red boots, blue boots, the shield and the free one
    // (its text only); the first three each with its count and its buy / use / used button.
    static GameObject BoostsWindow(UIManager ui) {
        // Kept in boostsWindow for Managers, which gives it to Game.
        boostsWindow = Window("BoostsWindow", "BOOSTS", typeof(UIStartBoostMenu), typeof(Anchor));
        Set(boostsWindow.GetComponent<UIStartBoostMenu>(), "targetPopupPrefab", prefabs["TargetPopup"]);
        // Four slots; slot 3, FreeBoost, gets only its text.
        string[] names = { "RedBoots", "BlueBoots", "Shield", "FreeBoost" };
        GameObject[] slots = names.Select(n => Obj(n, boostsWindow)).ToArray();
        Mesh(slots[3], "Text", "FREE BOOST FOR A VIDEO");
        // Take(3) leaves out the free boost, so the buy, use, used and count arrays have three
        // entries each, indexed like the first three slots.
        Set(ui, "tapText", Mesh(boostsWindow, "Tap", "TAP TO START"), "boostsLabels", slots,
            "boostsBuyButtons", slots.Take(3).Select(s => Off(Mesh(s, "Buy", "BUY 5"))).ToArray(),
            "boostsUseButtons", slots.Take(3).Select(s => Off(Mesh(s, "Use", "USE"))).ToArray(),
            "boostsUsedButtons", slots.Take(3).Select(s => Off(Mesh(s, "Used", "USED"))).ToArray(),
            "boostsCounters", slots.Take(3).Select(s => Mesh(s, "Count", "0")).ToArray());
        return boostsWindow;
    }

    // The tutorial's texts, hand and skip button (GuiController.CutSeneWindow).
    static GameObject CutSceneWindow() {
        // No title: the tutorial's texts come from the steps below.
        GameObject w = Window("TutorialWindow", null);
        string[] steps = { "TAP TO FLIP", "FLIP TO PASS THE OBSTACLE", "COLLECT THE COINS", "TAKE THE BATTERY", "TAKE THE SLOW ITEM" };
        // The five step texts are Step1..Step5 in order. The three items are the tutorial bonus
        // prefabs made in Prefabs.
        Set(game.GetComponent<cutSceneController>(), "skipTutorial", Mesh(w, "SkipTutorial", "SKIP TUTORIAL"), "hand", Sprite(w, "Hand", typeof(TutorialHand)),
            "texts", steps.Select((s, i) => Mesh(w, "Step" + (i + 1), s)).ToArray(), "coinItem", prefabs["TutorialCoin"],
            "batteryItem", prefabs["TutorialBattery"], "slowItem", prefabs["TutorialSlow"]);
        return w;
    }

    // The panel that slides in when a cherry, a lighter or a special is taken.
    static GameObject CollectableSkinPanel() {
        // The panel starts off and carries Anchor beside CollectableSkin.
        GameObject w = Off(Obj("CollectablePanel", uiRoot, typeof(CollectableSkin), typeof(Anchor)));
        // Its coin flies to the HUD's Coins label, found by name, so Hud must have run first.
        Set(w.GetComponent<CollectableSkin>(), "cherryImage", Sprite(w, "Cherry"), "lighterImage", Sprite(w, "Lighter"),
            "cherrySkin", Sprite(w, "CherrySkin"), "lightersSkin", Sprite(w, "LighterSkin"), "cherryText", Mesh(w, "Cherries", ""),
            "lightersText", Mesh(w, "Lighters", ""), "specialText", Mesh(w, "Specials", ""), "specialImage", Sprite(w, "Special"),
            "skipText", Obj("Skip", w), "flyingCoinPrefab", rewardCoin, "coinFlyTarget", hud.transform.Find("Coins"),
            "coinAlphaAnimationCurve", Curve(1, 0), "coinScaleAnimationCurve", Curve(1, 0.6f));
        return w;
    }

    // The day's gift: four islands (glow at child 1, day number at child 4), four gifts (the
    // reward's sprite at child 0) and the congratulation (sprite, text).
    static void DailyRewards() {
        GameObject w = Obj("DailyRewards", uiRoot, typeof(DailyRewards));
        // Children are made in the order Rock, Glow, Grass, Stone, then the Day text, which gives
        // Glow index 1 and Day index 4.
        GameObject[] islands = Enumerable.Range(1, 4).Select(i => {
            GameObject island = Obj("Island" + i, w);
            foreach (string part in new[] { "Rock", "Glow", "Grass", "Stone" }) {
                Sprite(island, part);
            }
            Mesh(island, "Day", i.ToString());
            return island;
        }).ToArray();
        // The gift is added after Day, as child 5 of its island; its Reward sprite is its child 0.
        GameObject[] gifts = islands.Select((island, i) => {
            GameObject gift = Obj("Gift", island, typeof(Animator));
            Sprite(gift, "Reward");
            return gift;
        }).ToArray();
        // The congratulation starts off, holding a Reward sprite (child 0) and an empty text
        // (child 1).
        GameObject congratulation = Off(Obj("Congratulation", w));
        Sprite(congratulation, "Reward");
        Mesh(congratulation, "Text", "");
        // The claim button grows in once a gift is open (DailyRewards.Update scales it).
        GameObject claim = Mesh(w, "Claim", "CLAIM", typeof(Animator));
        // With a zero scale, Shown rejects the claim button, so show leaves it out until it is
        // scaled up.
        claim.transform.localScale = Vector3.zero;
        GameObject light = Sprite(w, "Light");
        // Seven blank reward sprites (reward0..6) and seven texts, from "3 coins" to "25 coins",
        // share one index. The fade is a black sprite with alpha 0.
        Set(w.GetComponent<DailyRewards>(), "cameraFlex", Find<FlexibleCamera>(), "islands", islands, "giftObjects", gifts,
            "rewardsImages", Arts<Sprite>("reward", 7), "rewardsTexts", new[] { 3, 5, 7, 10, 15, 20, 25 }.Select(n => n + " coins").ToArray(),
            "tapTitle", Mesh(w, "TapTitle", "TAP A GIFT!"), "light", light, "tapCatcher", Obj("TapCatcher", w), "claimButton", claim,
            "congratulationsWindow", congratulation, "fade", Tint(Sprite(uiRoot, "RewardsFade"), 0, 0, 0, 0), "moreGames", menu.transform.Find("MoreGames"),
            "mainMenu", menu, "camerasAnimator", Find<CamerasAnimator>());
    }

    // The music: menu, two gameplay tracks and the shop's, following the sound toggle.
    static void Music() {
        // The music root itself stays active; each track's own active flag decides whether it
        // plays.
        GameObject music = Obj("Music", null);
        Func<string, bool, GameObject> track = (name, on) => {
            // Each track loops its blank clip named after the track; playOnMouseDown is off.
            GameObject t = Obj(name, music, typeof(PlayAudioClip));
            Set(t.GetComponent<PlayAudioClip>(), "clip", Art<AudioClip>(name), "loop", true, "sound", true, "playOnMouseDown", false);
            // Only MenuMusic starts active; the three others start off.
            t.SetActive(on);
            return t;
        };
        // UIManager gets all four tracks, including the three inactive ones.
        Set(Find<UIManager>(), "MenuSound", track("MenuMusic", true), "GameplaySound", track("GameplayMusic", false),
            "GameplaySound2", track("GameplayMusic2", false), "ShopSound", track("ShopMusic", false));
    }

    // The splash: two logos over the hidden UI; shown once a process.
    static void Splash(GameObject splash) {
        GameObject logos = Obj("Logos", splash);
        // The second logo carries a "(logo)" text child, so show has something to list while the
        // splash is up.
        GameObject logo2 = Obj("Logo", logos, typeof(RawImage));
        Mesh(logo2, "Text", "(logo)");
        // Most references are found by name or path under uiRoot and menu, so Ui must have built
        // them first. The timing values are given as they are.
        Set(splash.GetComponent<SplashScreenInGame>(), "sprite1", Obj("Logo0", logos, typeof(RawImage)), "sprite2", logo2, "spritesRoot", logos,
            "UI", uiRoot, "loader", Off(Obj("Loader", splash)), "dailyRewards", uiRoot.transform.Find("DailyRewards"), "mainMenu", menu,
            "light", uiRoot.transform.Find("DailyRewards/Light"), "moreGames", menu.transform.Find("MoreGames"),
            "fadeSpeed", 0.02f, "scaledMaxSize", 1.2f, "scaleTime", 0.3f, "delayBeforeFadeUp", 0.3f, "delayBeforeScaleUp", 0.3f, "delayBeforeFadeDown", 0.3f);
    }

    // The game object's managers: references to the world, the UI and the prefabs.
    static void Managers() {
        // Managers works only by reference, so it creates no new scene objects.
        GuiController gui = Find<GuiController>();
        // characterPrefabs follows SkinNames order. Game takes the lane heights and the runner's x
        // from the constants at the top.
        Set(game.GetComponent<Game>(), "logic", game, "guiController", gui, "parallaxController", world, "animationController", game,
            "boostsWindow", boostsWindow, "cameraFlex", Find<FlexibleCamera>(), "characterPrefabs", SkinNames.Select(n => prefabs["Runner" + n]).ToArray(),
            "bottomY", BottomLane, "topY", TopLane, "runnerX", RunnerX);
        // playDirector is the game object itself; Set picks its PlayDirector.
        Set(game.GetComponent<Logic>(), "playDirector", game);
        Set(game.GetComponent<GameInit>(), "shopManager", game, "adsManager", game);
        Set(game.GetComponent<BoostsController>(), "redBootsFly", prefabs["StartBootsFly"], "blueBootsFly", prefabs["EndBootsFly"], "shieldFly", prefabs["ShieldFly"]);
        // Both obstacle arrays keep location order: FOREST, CAVE, CITY, CEMETERY.
        Set(game.GetComponent<PlayDirector>(), "battery", prefabs["Battery"], "coin", prefabs["Coin"], "slow20", prefabs["Slow20"], "slow80", prefabs["Slow80"],
            "spikes", new[] { "Spike", "Stalactite", "Hand", "Tombstone" }.Select(n => prefabs[n]).ToArray(),
            "saws", new[] { "Saw", "MovingSaw", "CitySaw", "Grave" }.Select(n => prefabs[n]).ToArray(),
            "diamond", prefabs["Diamond"], "letter", prefabs["Letter"], "cherry", prefabs["Cherry"], "lighter", prefabs["Lighter"],
            "shield", prefabs["Shield"], "speed", prefabs["Speed"], "specials", Enumerable.Range(1, 4).Select(i => prefabs["Special" + i]).ToArray());
        // A single prebuild entry with a blank font named "font".
        FontsCacheBuilder.PrebuildFontInfo font = new FontsCacheBuilder.PrebuildFontInfo();
        font.font = Art<Font>("font");
        Set(game.GetComponent<FontsCacheBuilder>(), "prebuildFonts", new[] { font });
        // Runs last, so only sound and sprite fields still null after all the wiring above get
        // blank placeholders.
        Fill(game.GetComponent<SoundManager>());
    }

    // ---- helpers ----

    static GameObject Obj(string name, GameObject parent, params Type[] comps) {
        // SetParent with worldPositionStays false keeps the new object's local position and scale
        // as given.
        GameObject go = new GameObject(name);
        if (parent != null) {
            go.transform.SetParent(parent.transform, false);
        }
        foreach (Type t in comps) {
            // GetComponent also finds a subclass, so a listed type is not added again when the
            // object already has it or a subclass of it.
            if (go.GetComponent(t) == null) {
                go.AddComponent(t);
            }
        }
        return go;
    }

    /// <summary>
    /// Returns the object so calls can nest, as in Off(Sprite(...)).
    /// </summary>
    static GameObject Off(GameObject go) {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// localPosition, so x and y are relative to the parent: a Top at (0, 430) sits 430 above its
    /// field.
    /// </summary>
    static GameObject At(GameObject go, float x, float y, float z = 0) {
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    // An object with a blank sprite.
    static GameObject Sprite(GameObject parent, string name, params Type[] comps) {
        // The SpriteRenderer comes first, ahead of any other listed components.
        GameObject go = Obj(name, parent, new[] { typeof(SpriteRenderer) }.Concat(comps).ToArray());
        // The blank sprite is named after the object.
        go.GetComponent<SpriteRenderer>().sprite = Art<Sprite>(name);
        return go;
    }

    static GameObject Tint(GameObject go, float r, float g, float b, float a) {
        // Only the colour changes; the sprite stays blank.
        go.GetComponent<SpriteRenderer>().color = new Color(r, g, b, a);
        return go;
    }

    // An object with a TextMesh (the game's usual text).
    static GameObject Mesh(GameObject parent, string name, string text, params Type[] comps) {
        // A MeshRenderer goes beside the TextMesh; TextOf checks that it is enabled.
        GameObject go = Obj(name, parent, new[] { typeof(MeshRenderer), typeof(TextMesh) }.Concat(comps).ToArray());
        go.GetComponent<TextMesh>().text = text;
        return go;
    }

    // An object with a UI Text.
    static GameObject Label(GameObject parent, string name, string text) {
        // A RectTransform and a UI Text; the text gets a blank font asset.
        GameObject go = Obj(name, parent, typeof(RectTransform), typeof(Text));
        go.GetComponent<Text>().text = text;
        go.GetComponent<Text>().font = Art<Font>("font");
        return go;
    }

    // A trigger box of w x h on the object.
    static GameObject Box(GameObject go, float w, float h) {
        // Reuses a collider already on the object, such as the runner's, and adds one otherwise.
        BoxCollider2D box = go.GetComponent<BoxCollider2D>() ?? go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        // Every box is a trigger.
        box.isTrigger = true;
        return go;
    }

    // A prefab's root; Prefabs makes them assets once they are complete.
    static GameObject Prefab(GameObject go) {
        // Keyed by the object's name, so a later root with the same name replaces an earlier one.
        prefabs[go.name] = go;
        return go;
    }

    static T Find<T>() where T : Component {
        foreach (GameObject root in EngineHost.Roots) {
            // The true argument includes inactive objects, which is needed because most windows
            // and the menu are built switched off.
            T c = root.GetComponentInChildren<T>(true);
            if (c != null) {
                return c;
            }
        }
        // Returns null if no root holds a T.
        return null;
    }

    static AnimationCurve Curve(float from, float to) {
        // A straight line from value from at time 0 to value to at time 1; Curve(1, 0.6f) reads
        // 0.8 at time 0.5.
        return AnimationCurve.Linear(0, from, 1, to);
    }

    // A blank placeholder for art (sprite, texture, sound, font ...).
    static T Art<T>(string name) where T : UnityEngine.Object {
        // CreateInstance with nonPublic true also works for types whose parameterless constructor
        // is not public.
        T art = (T)Activator.CreateInstance(typeof(T), true);
        art.name = name;
        return art;
    }

    static T[] Arts<T>(string name, int n) where T : UnityEngine.Object {
        // Names run name0 .. name(n-1); Arts<Sprite>("portal", 3) gives portal0, portal1 and
        // portal2.
        return Enumerable.Range(0, n).Select(i => Art<T>(name + i)).ToArray();
    }

    // Blank art for every art field (sound, sprite ...) left empty.
    static void Fill(Component c) {
        foreach (FieldInfo f in Fields(c.GetType())) {
            // Only fields typed exactly AudioClip or Sprite that are still null get a value;
            // arrays and other art types are left alone.
            if ((f.FieldType == typeof(AudioClip) || f.FieldType == typeof(Sprite)) && f.GetValue(c) == null) {
                f.SetValue(c, Activator.CreateInstance(f.FieldType, true));
                ((UnityEngine.Object)f.GetValue(c)).name = f.Name;
            }
        }
    }

    static IEnumerable<FieldInfo> Fields(Type type) {
        // Walks up the type chain and stops before MonoBehaviour, so engine base fields are never
        // listed, while private fields of the game's own base classes are.
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
            // DeclaredOnly on each level lists each field once, at the class that declares it.
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                yield return f;
            }
        }
    }

    // Sets the target's inspector fields (public or private): name, value, name, value ... A
    // GameObject given for a component field stands for its component of that type (and a
    // component for its GameObject); arrays and lists are converted element by element.
    static T Set<T>(T target, params object[] pairs) {
        // Pairs are read two at a time; a trailing name with no value is ignored.
        for (int i = 0; i + 1 < pairs.Length; i += 2) {
            // The cast sits outside the try, so a name that is not a string throws out of Set.
            string name = (string)pairs[i];
            // The search starts at the concrete type, so a derived class's field wins over a base
            // field with the same name.
            FieldInfo field = Fields(target.GetType()).FirstOrDefault(f => f.Name == name);
            if (field == null) {
                Console.Error.WriteLine("scene: " + target.GetType().Name + " has no field " + name);
                // An unknown name is reported on the error stream and the other pairs still apply.
                continue;
            }
            try {
                // A failing conversion is reported and leaves that field as it was.
                field.SetValue(target, Convert(pairs[i + 1], field.FieldType));
            } catch (Exception e) {
                Console.Error.WriteLine("scene: " + target.GetType().Name + "." + name + ": " + e.Message);
            }
        }
        // Returning the target lets callers keep it, as Hud does with the GuiController.
        return target;
    }

    static object Convert(object value, Type type) {
        // Null and values that already fit pass through unchanged; an int[] for an int[] field is
        // the same array object.
        if (value == null || type.IsInstanceOfType(value)) {
            return value;
        }
        // A GameObject stands for itself, and a component stands for its GameObject.
        GameObject go = value as GameObject ?? (value as Component)?.gameObject;
        if (type == typeof(GameObject) && go != null) {
            return go;
        }
        // For a component field, the object's component of that exact field type; if it has none,
        // the exception below is caught and reported by Set.
        if (typeof(Component).IsAssignableFrom(type) && go != null) {
            Component c = go.GetComponent(type);
            if (c == null) {
                throw new ArgumentException(go.name + " has no " + type.Name);
            }
            return c;
        }
        // Strings are IEnumerable too, so they are excluded here and go on to ChangeType.
        if (value is IEnumerable items && !(value is string)) {
            // The element type is the array's element or the first generic argument; any other
            // collection type falls through to ChangeType.
            Type element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
            if (element != null) {
                // Each element converts recursively, so a GameObject[] becomes, for example, a
                // SpriteRenderer[].
                List<object> converted = items.Cast<object>().Select(x => Convert(x, element)).ToList();
                if (type.IsArray) {
                    // A new array of the field's element type, since the source array's element
                    // type may differ.
                    Array array = Array.CreateInstance(element, converted.Count);
                    for (int i = 0; i < converted.Count; i++) {
                        array.SetValue(converted[i], i);
                    }
                    return array;
                }
                // A list field is built with its parameterless constructor and filled in order.
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object x in converted) {
                    list.Add(x);
                }
                return list;
            }
        }
        // Last case: numeric and other convertible values, such as an int into a float field;
        // anything else throws, and Set reports it.
        return System.Convert.ChangeType(value, type);
    }

    // The game's static fields as a new process has them: the first load notes their values after
    // the static initializers ran, later loads put those values back.
    static Dictionary<FieldInfo, object> initialStatics;

    static void ResetStatics(Assembly assembly) {
        // Later Loads write each noted value back and take no new snapshot.
        if (initialStatics != null) {
            foreach (KeyValuePair<FieldInfo, object> f in initialStatics) {
                f.Key.SetValue(null, f.Value);
            }
            return;
        }
        initialStatics = new Dictionary<FieldInfo, object>();
        foreach (Type type in assembly.GetTypes()) {
            // Open generic types and compiler-made helper types are skipped, so their statics are
            // never noted or restored.
            if (type.IsGenericTypeDefinition || type.IsDefined(typeof(CompilerGeneratedAttribute), false)) {
                continue;
            }
            // Forces the static constructor to run first, so the value noted is the initialized
            // one even for a type the game has not touched yet.
            RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                // Constants and readonly fields are left out; only fields that can be reassigned
                // are noted.
                if (!f.IsLiteral && !f.IsInitOnly) {
                    // The value is kept as it is; for a reference type that is the object itself,
                    // so restoring puts that same object back.
                    initialStatics[f] = f.GetValue(null);
                }
            }
        }
    }
}
