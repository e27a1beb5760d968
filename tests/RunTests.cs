// The run: Play into a run, taps, death, save-me, pause, boots; and the rules they rest on.
using Xunit;

/// <summary>
/// Each test drives the game through Play.Do command strings such as "run N", "press Class Method",
/// "tap", "key" and "show", then checks the screen text or reads the live Logic and Game state
/// directly.
/// </summary>
public class RunTests {
    // A second start after the tutorial was skipped, the daily gift and the full-version offer closed.
    static void AfterTutorial(int coins = 0) {
        // The first start uses a new prefs file, so the tutorial opens from Play; skipping it is
        // what the second start reads back.
        Play.Start();
        Play.Do("run 3", "press MainMenuController Play", "run 3", "press UIManager TapSkipTutorial", "run 1");
        // With the default of 0 the coin key is not written, so the second start keeps whatever
        // the skipped tutorial left.
        if (coins > 0) {
            SPlayerPrefs.SetInt("MoneyCount", coins);
        }
        // keepPrefs makes this start read the saved tutorial skip and any coins set above, which
        // is why the coins are written before it and not after.
        Play.Start(keepPrefs: true);
        // The second start opens the daily gift and then the full-version offer, and each must be
        // closed before the menu's Play button is reached.
        Play.Do("run 3", "press DailyRewards OpenGift", "run 2", "press DailyRewards Claim", "run 2",
            "press DailyRewards CloseCongWindow", "run 2", "press UIManager CloseBuyFulleVersion", "run 1");
    }

    // Play, the start mission window closed: the boosts window.
    static string ToBoosts() {
        // Callers still have to press CloseBoostsWindow; the run only starts after that.
        return Play.Do("press MainMenuController Play", "run 1", "press UIManager HideMissionsOnStart", "run 1", "show");
    }

    // Runs in steps until the screen shows text (or the time is up); returns the last screen.
    static string RunUntil(string text, float seconds = 60f) {
        string screen = "";
        // Steps are 0.25 s, so the default 60 s allows at most 240 steps. If the text never shows,
        // the last screen is returned and the caller's Contains fails with it in view.
        for (float t = 0; t < seconds && !screen.Contains(text); t += 0.25f) {
            screen = Play.Do("run 0.25", "show");
        }
        return screen;
    }

    /// <summary>
    /// Fetched again on every access rather than kept in a field.
    /// </summary>
    static Logic L { get { return Play.Get<Logic>(); } }
    static Game G { get { return Game.instance; } }

    [Fact]
    public void PlayLeadsThroughMissionsAndBoostsIntoARunWithTheHud() {
        AfterTutorial();
        Assert.Contains("MISSIONS", Play.Do("press MainMenuController Play", "run 1", "show"));
        Assert.Contains("BOOSTS", Play.Do("press UIManager HideMissionsOnStart", "run 1", "show"));
        // 2 is the lowest band, the same value DifficultyRisesAt500And1350And1800Metres expects
        // before 500 m.
        Assert.Equal(2, PlayDirector.MIN_OBJECTS);
        string hud = Play.Do("press UIManager CloseBoostsWindow", "run 2", "show");
        // The pattern only accepts three digits starting with 1, so the speed must be between 100
        // and 199.
        Assert.Matches("Speed: 1[0-9][0-9]", hud);
        Assert.Matches("Distance: [1-9][0-9]* m", hud);
        Assert.Contains("Coins:", hud);
        Assert.True(Logic.isGameStarted);
        // The battery starts full and drains once the run is going, so after about 2 s it sits
        // just under 100.
        Assert.InRange(L.batteryLevel, 90f, 99.9f);
    }

    [Fact]
    public void TapFlipsTheRunnerBetweenTheLanesAndIsCounted() {
        AfterTutorial();
        ToBoosts();
        Play.Do("press UIManager CloseBoostsWindow", "run 0.5", "tap", "run 0.5");
        Assert.Equal(GameObjectPosition.Top, G.position);
        // The negative y scale shows the runner flipped upside down on the top lane.
        Assert.True(G.character.transform.localScale.y < 0);
        Assert.Equal(Scene.TopLane, G.character.transform.position.y);
        Play.Do("tap", "run 0.5");
        Assert.Equal(GameObjectPosition.Bottom, G.position);
        Assert.Equal(Scene.BottomLane, G.character.transform.position.y);
        // Two taps must show up both in the run's count and in the achievement counter.
        Assert.Equal(2, L.tapsCount);
        Assert.Equal(2, Achivments.main.taps);
    }

    [Fact]
    public void AHitKillsTheRunnerAndTheDeathClipOpensTheSaveMe() {
        AfterTutorial();
        ToBoosts();
        Play.Do("press UIManager CloseBoostsWindow");
        // With no taps the runner hits the first obstacle, well within RunUntil's 60 s.
        Assert.Contains("TAP TO RESTART", RunUntil("TAP TO RESTART"));
        Assert.True(G.characterIsDied);
        Assert.False(Logic.isGameStarted);
        // The save-me window waits for the death clip, so it is absent at the moment of death and
        // shown about 1.1 s later.
        Assert.DoesNotContain("SAVE ME", Play.Do("show"));
        Assert.Contains("SAVE ME", Play.Do("run 1.1", "show"));
        // The run's coins are already written to prefs by the time the runner dies.
        Assert.Equal(L._money, SPlayerPrefs.GetInt("MoneyCount"));
    }

    [Fact]
    public void SaveMeRevivesForCoinsAtADoublingPriceAndSkipRoutesOn() {
        AfterTutorial();
        ToBoosts();
        Play.Do("press UIManager CloseBoostsWindow");
        Assert.Contains("Price: 1", RunUntil("SAVE ME"));
        // The shop opened from the save-me returns to the save-me rather than the menu.
        Assert.Contains("SAVE ME", Play.Do("press UIManager ShowShopWindowFromSaveMe", "run 1", "press UIManager HideShopWindow", "run 1", "show"));
        int coins = L._money;
        string hud = Play.Do("press SaveMeWindowController onBtnPay 0", "run 1", "show");
        Assert.DoesNotContain("SAVE ME", hud);
        Assert.Contains("Speed:", hud);
        // The first revive costs 1 coin.
        Assert.Equal(coins - 1, SPlayerPrefs.GetInt("MoneyCount"));
        Assert.False(G.characterIsDied);
        // The shop opened from the pause goes back to the pause, not to the save-me it once came from.
        string pause = Play.Do("press UIManager OnPause", "press UIManager ShowShopWindow pauseMenu", "run 1", "press UIManager HideShopWindow", "run 1", "show");
        Assert.Contains("PAUSE", pause);
        Assert.DoesNotContain("SAVE ME", pause);
        Play.Do("press UIManager UnPause", "run 3");
        // After one paid revive the next death asks 2 coins, the price having doubled.
        Assert.Contains("Price: 2", RunUntil("SAVE ME"));
        // The install button opens its page; back from it, the countdown goes on.
        Play.Do("press SaveMeWindowController onBtnPay 3");
        // Skip: the countdown ends and ShowNextWindow routes on (here the trial offer).
        Assert.Contains("TRY A NEW CHARACTER", Play.Do("press SaveMeWindowController SkipSavaMe", "run 1", "show"));
        // No video ads here: the video button opens the network window.
        Play.Do("press AdsManager ShowAdFromRestart");
        Assert.True(UIManager.instant.networckWindow.activeSelf);
        // A new run from the run's end: the boosts window again, the price back to 1.
        Assert.Contains("TAP TO START", Play.Do("press UIManager HideNetworckWindow", "press Game RestartAll runEndMenu", "run 3", "show"));
        Assert.False(G.characterIsDied);
        Assert.Equal(1, L.deathPrice);
    }

    [Fact]
    public void PauseButtonAndBackKeyPauseAndResumeThroughTheCountdown() {
        AfterTutorial();
        ToBoosts();
        Play.Do("press UIManager CloseBoostsWindow", "run 1");
        Assert.Contains("PAUSE", Play.Do("press UIManager OnPause", "show"));
        float d = L._distance;
        Play.Do("run 2");
        Assert.True(G.isPaused);
        // While paused the distance does not move at all during 2 s of play.
        Assert.Equal(d, L._distance);
        Assert.Contains("Countdown: 3", Play.Do("press UIManager UnPause", "show"));
        // The countdown drops about one step per second, from 3 to 1 after 1.1 s.
        Assert.Contains("Countdown: 1", Play.Do("run 1.1", "show"));
        Assert.Contains("Speed:", Play.Do("run 0.7", "show"));
        Assert.False(G.isPaused);
        // The runner stays invulnerable for a while after resuming.
        Assert.True(L.isInvulnerable);
        Assert.Contains("PAUSE", Play.Do("run 1", "key Escape", "show"));
        // Escape works both ways: the first press pauses and the second press starts the
        // countdown.
        Assert.Contains("Countdown", Play.Do("run 1", "key Escape", "show"));
        Play.Do("run 2");
        Assert.False(G.isPaused);
        Assert.True(L._distance > d);
    }

    [Fact]
    public void RedBootsSprintBlueBootsSaveAndTheShieldAbsorbsAHit() {
        // The 50 coins pay for the red boots and the shield bought below.
        AfterTutorial(coins: 50);
        ToBoosts();
        Play.Do("press BoostsController BuyItem red_boots", "press BoostsController BuyItem shield", "press UIManager CloseBoostsWindow", "run 0.5");
        Assert.True(G.startBootsUsing && G.bootsUsing);
        // During the sprint the speed is 300, so 2 s already covers more than 60 m.
        Assert.Contains("Speed: 300", Play.Do("run 2", "show"));
        Assert.True(L._distance > 60f);
        Play.Do("run 1");
        Assert.False(G.bootsUsing);
        // Once the sprint ends the speed falls back into the normal 100 to 110 band.
        Assert.InRange(L._currentSpeed, 100f, 110f);
        Assert.False(G.characterIsDied);
        // Blue boots: the next deadly hit ends in a sprint instead.
        BoostsController.instance.blueBootsUsed = true;
        Logic.hasDefence = false;
        L.isInvulnerable = false;
        L.onEnemyCollide();
        Assert.True(G.finalBootsUsing && G.bootsUsing && !G.characterIsDied);
        Assert.False(BoostsController.instance.blueBootsUsed);
        Play.Do("run 3.2");
        Assert.False(G.bootsUsing);
        // The bought shield takes effect once its icon has flown in (its hit: EnemyCollideTakesTheProtectionsInOrder).
        for (int i = 0; i < 200 && !Logic.hasDefence; i++) {
            Play.Do("run 0.1");
        }
        Assert.True(Logic.hasDefence);
    }

    [Fact]
    public void EnemyCollideTakesTheProtectionsInOrder() {
        AfterTutorial();
        ToBoosts();
        Play.Do("press UIManager CloseBoostsWindow", "run 1.5");
        L.isInvulnerable = true;
        Logic.hasDefence = true;
        Logic.sigmundDefence = true;
        BoostsController.instance.blueBootsUsed = true;
        // Invulnerability is used up first, and the shield stays.
        L.onEnemyCollide();
        Assert.True(!L.isInvulnerable && Logic.hasDefence);
        // The shield goes next, and Sigmund's defence stays.
        L.onEnemyCollide();
        Assert.True(!Logic.hasDefence && Logic.sigmundDefence);
        // Sigmund's defence grants invulnerability again and leaves the blue boots unused.
        L.onEnemyCollide();
        Assert.True(!Logic.sigmundDefence && L.isInvulnerable && BoostsController.instance.blueBootsUsed);
        L.isInvulnerable = false;
        // With nothing else left, the blue boots turn the deadly hit into the final sprint.
        L.onEnemyCollide();
        Assert.True(G.finalBootsUsing && !BoostsController.instance.blueBootsUsed);
        // A hit during that sprint does not kill.
        L.onEnemyCollide();
        Assert.False(G.characterIsDied);
        // After 3.5 s the sprint is over, so an unprotected hit kills.
        Play.Do("run 3.5");
        L.isInvulnerable = false;
        L.onEnemyCollide();
        Assert.True(G.characterIsDied);
    }

    // Sigmund (skin 5), bought in the shop, runs with his own shield: his first hit is taken by it.
    [Fact]
    public void SigmundsShieldTakesHisFirstHit() {
        // 300 coins cover skin 5 in the shop.
        AfterTutorial(coins: 300);
        Play.Do("press UIManager ShowShopWindow mainMenu", "run 1", "press ShopManager SetActiveSkins", "press ShopManager BuySkin 5",
            "press UIManager HideShopWindow", "run 1");
        ToBoosts();
        Play.Do("press UIManager CloseBoostsWindow", "run 1.5");
        L.isInvulnerable = false;
        L.onEnemyCollide();
        Assert.False(G.characterIsDied);
        Assert.False(Logic.sigmundDefence);
    }

    [Fact]
    public void RevivePriceDoublesOnlyWhenPaid() {
        AfterTutorial(coins: 4);
        ToBoosts();
        Play.Do("press UIManager CloseBoostsWindow", "run 1");
        // Money is set directly to 4. Two paid revives cost 1 + 2 = 3, which leaves 1 coin and a
        // price of 4.
        L._money = 4;
        L.onLifePay(true);
        L.onLifePay(true);
        Assert.Equal(1, L._money);
        Assert.Equal(4, L.deathPrice);
        // With 1 coin against a price of 4 the payment fails, and neither the money nor the price
        // changes.
        L.onLifePay(true);
        Assert.Equal(1, L._money);
        Assert.Equal(4, L.deathPrice);
        // An unpaid revive leaves the price as it is.
        L.onLifePay(false);
        Assert.Equal(4, L.deathPrice);
    }

    [Fact]
    public void TheBatteryHoldsInTheTutorialAndDrainsAfterIt() {
        Play.Start();
        // Twenty seconds into the tutorial run the battery is still untouched at 100.
        Play.Do("run 3", "press MainMenuController Play", "run 20");
        Assert.Equal(100f, L.batteryLevel);
        AfterTutorial();
        ToBoosts();
        Play.Do("press UIManager CloseBoostsWindow", "run 1");
        // Bands: +24/s below 100, +16/s below 125 (8/s base).
        Assert.InRange(L._currentSpeed, 115f, 118f);
        Assert.InRange(L.batteryLevel, 97.5f, 98.5f);
    }

    [Fact]
    public void DifficultyRisesAt500And1350And1800Metres() {
        AfterTutorial();
        ToBoosts();
        Play.Do("press UIManager CloseBoostsWindow", "run 0.5");
        // Before 500 m the band is 2 to 6 objects.
        Assert.Equal(new[] { 2, 6 }, new[] { PlayDirector.MIN_OBJECTS, PlayDirector.MAX_OBJECTS });
        G.bootsUsing = true;
        // Each distance is set just past a threshold, and one 0.1 s step lets the run pick up the
        // new band.
        L._distance = 501;
        Play.Do("run 0.1");
        Assert.Equal(new[] { 3, 9 }, new[] { PlayDirector.MIN_OBJECTS, PlayDirector.MAX_OBJECTS });
        L._distance = 1351;
        Play.Do("run 0.1");
        Assert.Equal(new[] { 4, 10 }, new[] { PlayDirector.MIN_OBJECTS, PlayDirector.MAX_OBJECTS });
        L._distance = 1801;
        Play.Do("run 0.1");
        Assert.Equal(new[] { 5, 11 }, new[] { PlayDirector.MIN_OBJECTS, PlayDirector.MAX_OBJECTS });
        Assert.Equal(45, PlayDirector.W_SPIKE);
    }
}
