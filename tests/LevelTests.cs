// The level: PlayDirector's filling, the bonuses, the word, the portal and locations, the
// tutorial, the trial character and the special event; and the rules they rest on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The tests share static game state such as PlayDirector's weights and counts, Logic.main and the
/// prefs file, so they depend on Play.cs turning off test parallelization and on each one calling
/// Play.Start first.
/// </summary>
public class LevelTests {
    // The first start: the tutorial run skipped; through the completion window and the missions
    // back into the run, now with the full level.
    static void AfterTutorial() {
        // The default start uses a new prefs file with no tutorial record, so pressing Play leads
        // into the tutorial run.
        Play.Start();
        // The steps go in screen order: 5 s for the boot, Play, 3 s into the tutorial, skip, then
        // the missions window, which HideMissionsOnStart closes before the last 2 s of running.
        Play.Do("run 5", "press MainMenuController Play", "run 3", "press UIManager TapSkipTutorial", "press UIManager TapMissions",
            "run 1", "press UIManager HideMissionsOnStart", "run 2");
    }

    // Nothing spawned from now on (as the Settings panel can set) and nothing ahead.
    static void EmptyLevel() {
        // The chained assignment sets all three to zero, so no new field gets objects and no rare
        // item is rolled.
        PlayDirector.MIN_OBJECTS = PlayDirector.MAX_OBJECTS = PlayDirector.main.rareChance = 0;
        // Clears the fields already filled ahead, so the only items the runner meets are those
        // placed with Put.
        PlayDirector.main.CleanContainersForTeleport();
    }

    // Puts an item on the runner's lane ahead and runs until it is reached.
    static string Take(GameObject prefab, float seconds = 1.5f) {
        Game g = Game.instance;
        // The second argument is true when the runner is on the top lane, so the item lands on the
        // runner's own lane, 400 units ahead of the character's x.
        PlayDirector.main.Put(prefab, g.position == GameObjectPosition.Top, g.character.transform.position.x + 400f);
        // The returned screen shows the counters right after the pickup, for callers that check
        // the display.
        return Play.Do("run " + seconds, "show");
    }

    static Logic L { get { return Logic.main; } }

    static List<Transform> Spawned(GameObject field) {
        SpawnContainer sc = field.GetComponent<SpawnContainer>();
        // Only direct children are listed, top container first, then bottom; SpawnContainer must
        // be on the field, or the call fails.
        return sc.top.transform.Cast<Transform>().Concat(sc.bottom.transform.Cast<Transform>()).ToList();
    }

    [Fact]
    public void TutorialStepsHoldSpeedAt80AndItsCompletionLeadsToTheMissions() {
        Play.Start();
        string screen = Play.Do("run 5", "press MainMenuController Play", "run 7", "show");
        Assert.Contains("Step1: TAP TO FLIP", screen);
        Assert.Contains("SKIP TUTORIAL", screen);
        Assert.Contains("Step3: COLLECT THE COINS", Play.Do("tap", "run 7", "show"));
        Assert.Contains("Step4: TAKE THE BATTERY", Play.Do("tap", "run 4", "show"));
        screen = Play.Do("tap", "run 4", "show");
        Assert.Contains("Step5: TAKE THE SLOW ITEM", screen);
        Assert.Contains("Speed: 80", screen);
        Assert.Contains("TUTORIAL COMPLETED!", Play.Do("tap", "run 6", "show"));
        // Completing the tutorial is saved at once, before the missions window is opened.
        Assert.Equal(1, SPlayerPrefs.GetInt("Tutorial_Completed"));
        Assert.Equal(33, PlayDirector.W_SPIKE);
        Assert.Contains("MISSIONS", Play.Do("press UIManager TapMissions", "run 1", "show"));
        // The pattern accepts 81–89, 90–99 and 100–199, so the run must speed up past the
        // tutorial's 80 once the missions are hidden.
        Assert.Matches("Speed: (8[1-9]|9[0-9]|1[0-9][0-9])", Play.Do("press UIManager HideMissionsOnStart", "run 4", "show"));
    }

    [Fact]
    public void FieldsAreFilledByTheWeightsAndAvoidedObstaclesAreCounted() {
        AfterTutorial();
        // A spike on the other lane passes by: avoided.
        PlayDirector.main.Put(PlayDirector.main.Spike(), Game.instance.position == GameObjectPosition.Bottom, 0f);
        Play.Do("run 2");
        Assert.Equal(1, EnemyCollider.avoidedEnemy);
        FieldMover ground = ParallaxController.main._ground;
        List<int> counts = new List<int>();
        int batteries = 0, slows = 0;
        // The handler counts the objects of each field as the ground swaps it in.
        ground.onSwap += f => {
            List<Transform> objs = Spawned(f);
            counts.Add(objs.Count);
            batteries += objs.Count(t => t.name.StartsWith("Battery"));
            slows += objs.Count(t => t.name.StartsWith("Slow20"));
        };
        // Both controller counters start from zero here, so they count the same fields the handler
        // sees.
        ObstaclesController.main.batteryCount = ObstaclesController.main.slowCount = 0;
        Play.Do("run 8");
        Assert.True(counts.Count >= 2);
        // Each field must hold between MIN_OBJECTS and one more than MAX_OBJECTS objects.
        Assert.All(counts, n => Assert.InRange(n, PlayDirector.MIN_OBJECTS, PlayDirector.MAX_OBJECTS + 1));
        Assert.Equal(batteries, ObstaclesController.main.batteryCount);
        Assert.Equal(slows, ObstaclesController.main.slowCount);
    }

    [Fact]
    public void NoCoinIsSpawnedWhileACoinIsOnTheWayAndNoneInTheTutorial() {
        Play.Start();
        Play.Do("run 5", "press MainMenuController Play", "run 8");
        // No ground field holds anything during the tutorial run.
        Assert.All(ParallaxController.main._ground.fields, f => Assert.Empty(Spawned(f)));
        Play.Do("press UIManager TapSkipTutorial", "press UIManager TapMissions", "run 1", "press UIManager HideMissionsOnStart", "run 2");
        // With every other weight and the rare chance at zero, coins are the only objects left to
        // spawn.
        PlayDirector.W_SPIKE = PlayDirector.W_SAW = PlayDirector.W_BATTERY = PlayDirector.W_SLOW20 = PlayDirector.W_SLOW80 = 0;
        PlayDirector.main.rareChance = 0;
        List<int> coins = new List<int>();
        ParallaxController.main._ground.onSwap += f => coins.Add(Spawned(f).Count(t => t.name.StartsWith("Coin")));
        Play.Do("run 14");
        Assert.Contains(1, coins);
        Assert.All(coins, n => Assert.InRange(n, 0, 1));
        // No two fields in a row both carry a coin: for example, [0,1,0,1] passes and [1,1] fails.
        for (int i = 0; i + 1 < coins.Count; i++) {
            Assert.False(coins[i] == 1 && coins[i + 1] == 1);
        }
    }

    [Fact]
    public void EachBonusDoesItsPart() {
        AfterTutorial();
        EmptyLevel();
        PlayDirector pd = PlayDirector.main;
        int money = L._money;
        // A single coin adds 10 to the coin display.
        Assert.Contains("Coins: " + (money + 10), Take(pd.coin));
        // Each letter shows one not yet taken, so five complete the word: one coin more.
        for (int i = 0; i < 5; i++) {
            Take(pd.letter);
        }
        // 11 = 10 from the first coin plus 1 for completing the word.
        Assert.Equal(money + 11, L._money);
        Assert.Contains("CollectablePanel / Cherries: 1/20", Take(pd.cherry));
        Take(pd.lighter);
        Assert.Equal(1, ShopManager.main.lightersNumber);
        Take(pd.shield);
        Assert.True(Logic.hasDefence);
        // Starting at 40 means only a real battery pickup can push the level past 90.
        L.batteryLevel = 40f;
        Take(pd.battery);
        Assert.True(L.batteryLevel > 90f);
        float speed = L._currentSpeed;
        // Three seconds gives the slow item time to cut the speed by more than 40.
        Take(pd.slow80, 3f);
        Assert.True(L._currentSpeed < speed - 40f);
        Take(pd.speed);
        Assert.True(Game.instance.bootsUsing);
        Assert.Equal(L.maxSpeed, L._currentSpeed);
        Take(pd.diamond);
        // One diamond fills the first portal segment.
        Assert.Equal(1, TeleportLabel.instance.currentSegment);
    }

    [Fact]
    public void DiamondsOpenThePortalToTheNextLocationAndTheCaveExitAsksForTheFullVersion() {
        AfterTutorial();
        EmptyLevel();
        LocationsController lc = LocationsController.instance;
        Take(PlayDirector.main.diamond);
        Assert.True(TeleportLabel.instance.teleportSpawned);
        Teleport portal = Play.Get<Teleport>();
        // The portal sweeps over the field's bonuses without taking them (only the runner has a body).
        int money = L._money;
        // The coin sits on the runner's lane at the portal's x, so the portal crosses it before
        // the runner does.
        PlayDirector.main.Put(PlayDirector.main.coin, Game.instance.position == GameObjectPosition.Top, portal.transform.position.x);
        Play.Do("run 0.5");
        Assert.Equal(money, L._money);
        // The loop waits at most 100 × 0.1 s = 10 s for the location to change.
        for (int i = 0; i < 100 && lc.currentLocation == LocationsController.LocationType.FOREST; i++) {
            Play.Do("run 0.1");
        }
        Assert.Equal(LocationsController.LocationType.CAVE, lc.currentLocation);
        Assert.InRange(L._currentSpeed, 100f, 110f);
        Assert.True(GameObject.Find("Cave").activeSelf);
        // The cave needs two segments, so two diamonds are taken below.
        Assert.Equal(2, TeleportLabel.instance.segmentsCount);

        EmptyLevel();
        Take(PlayDirector.main.diamond);
        Take(PlayDirector.main.diamond);
        string screen = "";
        // The loop polls for at most 40 × 0.25 s = 10 s; the window is then checked after 3 more
        // seconds, while the location is still the cave.
        for (int i = 0; i < 40 && !screen.Contains("FULL VERSION"); i++) {
            screen = Play.Do("run 0.25", "show");
        }
        Assert.Contains("BuyFullVersion / Screen1: FULL VERSION", Play.Do("run 3", "show"));
        Assert.Equal(LocationsController.LocationType.CAVE, lc.currentLocation);
        // Closing the window moves the run on to the city, whose music is the second gameplay
        // track.
        Play.Do("press UIManager CloseBuyFulleVersion", "run 1");
        Assert.Equal(LocationsController.LocationType.CITY, lc.currentLocation);
        Assert.True(UIManager.instant.GameplaySound2.activeSelf);
        // The number keys jump straight to a location: 4 to the cemetery and 1 back to the forest
        // with the first gameplay track.
        Play.Do("key Alpha4");
        Assert.Equal(LocationsController.LocationType.CEMETERY, lc.currentLocation);
        Play.Do("key Alpha1");
        Assert.Equal(LocationsController.LocationType.FOREST, lc.currentLocation);
        Assert.True(UIManager.instant.GameplaySound.activeSelf);
    }

    [Fact]
    public void ATrialCharacterRunsOneRunThenTheOwnSkinIsBack() {
        AfterTutorial();
        string screen = "";
        // The loop waits at most 100 × 0.5 s = 50 s for the offer to appear.
        for (int i = 0; i < 100 && !screen.Contains("TRY A NEW CHARACTER"); i++) {
            screen = Play.Do("run 0.5", "show");
        }
        Assert.Contains("TRY A NEW CHARACTER FOR ONE RUN?", screen);
        Play.Do("press UIManager UnlockTrialCharacter", "run 1");
        int trial = ShopManager.main.choosenSkin;
        Assert.NotEqual(0, trial);
        Assert.NotEqual("RunnerDefault(Clone)", Game.instance.character.name);
        // The loop waits at most 200 × 0.5 s = 100 s for the trial skin to be dropped.
        for (int i = 0; i < 200 && ShopManager.main.choosenSkin == trial; i++) {
            Play.Do("run 0.5");
        }
        Assert.Equal(0, ShopManager.main.choosenSkin);
        // The saved skin index stays 0, so the trial choice is never written to prefs.
        Assert.Equal(0, SPlayerPrefs.GetInt("ChoosenSkinIndex", 0));
    }

    [Fact]
    public void TheSpecialEventBringsSnowTheOutfitAndFiveSpecialsPayFiveCoins() {
        Play.Start();
        Play.Do("run 5");
        // The test follows whichever state the special event is in: the menu snow and the outfit
        // must match it, and the pickup part runs only when it is on.
        bool on = Logic.IsSpecialEventEnabled;
        Assert.Equal(on, GameObject.Find("MenuSnow") != null && GameObject.Find("MenuSnow").activeInHierarchy);
        Play.Do("press MainMenuController Play", "run 3");
        Transform outfit = Game.instance.character.transform.Find("Outfit");
        Assert.Equal(on, outfit.gameObject.activeSelf);
        if (!on) {
            return;
        }
        // These are the same steps as AfterTutorial after its start, since this run began without
        // skipping.
        Play.Do("press UIManager TapSkipTutorial", "press UIManager TapMissions", "run 1", "press UIManager HideMissionsOnStart", "run 2");
        EmptyLevel();
        int money = L._money;
        for (int i = 0; i < 5; i++) {
            // The five specials are all of the first kind.
            Take(PlayDirector.main.specials[0]);
        }
        Assert.Contains("Specials: 5/5", Play.Do("show"));
        Play.Do("run 3");
        Assert.Equal(money + 5, L._money);
        // After the run, the current count for SPECIAL_BONUS_1 is back to 0, while the total keeps
        // all 5.
        Assert.Equal(0, ShopManager.main.GetSpecialBonusCount(Bonus.BonusType.SPECIAL_BONUS_1));
        Assert.Equal(5, ShopManager.main.GetSpecialBonusTotalCount(Bonus.BonusType.SPECIAL_BONUS_1));
    }
}
