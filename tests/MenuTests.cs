using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The menus and windows: boot, the after-death routing, the back key, sound and the settings panel.
public class MenuTests {
    // A saved profile (key, value ...), today's gift already taken, then a new start on it.
    static void Profile(params object[] pairs) {
        Play.Start(withServer: true);
        DateTime today = DateTime.Now;
        PlayerPrefs.SetInt("last_reward_day", today.Day);
        PlayerPrefs.SetInt("last_reward_month", today.Month);
        PlayerPrefs.SetInt("last_reward_year", today.Year);
        for (int i = 0; i < pairs.Length; i += 2) {
            PlayerPrefs.SetInt((string)pairs[i], (int)pairs[i + 1]);
        }
        Play.Start(withServer: true, keepPrefs: true);
    }

    // Plays a second at a time until the screen shows the text (at most `seconds`).
    static string Until(string text, int seconds) {
        string screen = Play.Do("show");
        for (int i = 0; i < seconds && !screen.Contains(text); i++) {
            screen = Play.Do("run 1", "show");
        }
        return screen;
    }

    // Whether a music track's PlayAudioClip plays (it follows the sound toggle each frame).
    static bool Playing(GameObject track) {
        return (bool)typeof(PlayAudioClip).GetField("isPlay", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(track.GetComponent<PlayAudioClip>());
    }

    static string Menu() {
        return Until("MainMenu", 10);
    }

    [Fact]
    public void BootPlaysTheSplashOnceThenTheMenuShowsCoinsAndBest() {
        Profile("BestDistance", 1234, "MoneyCount", 57);
        string splash = Play.Do("run 0.5", "show");
        Assert.Contains("(logo)", splash);
        Assert.DoesNotContain("MainMenu", splash);
        string menu = Play.Do("run 5", "show");
        Assert.Contains("Best: 1234m", menu);
        Assert.Contains("Coins: 57", menu);
        // The menu button reloads the scene: the menu comes back at once, without the splash.
        string again = Play.Do("press UIManager LoadMainMenu", "run 1.5", "show");
        Assert.DoesNotContain("(logo)", again);
        Assert.Contains("Best: 1234m", again);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void AfterDeathTheWindowsComeInTurnThenTheLoseWindowRestarts() {
        Profile("Tutorial_Completed", 1, "Current_Level", 2, "BestDistance", 5000, "restart_count", 2);
        Menu();
        Play.Do("press MainMenuController Play", "run 1", "press UIManager HideMissionsOnStart");
        Assert.Contains("TrialCharacterWindow", Until("TrialCharacterWindow", 120));
        // Restart 3: the rate-us window, then the lose window with the run's numbers.
        Assert.Contains("RATE US", Play.Do("press UIManager CloseTrialCharacterWindow", "run 1", "show"));
        string lose = Play.Do("press UIManager HideRateUsWindow", "run 1", "show");
        Assert.Contains("GAME OVER", lose);
        Assert.Contains("Best: 5000 M", lose);
        // The ranking and back: the lose window again.
        Assert.Contains("GAME OVER", Play.Do("press GuiController showRankingWindow", "run 1", "press GuiController showReviveWindow", "run 1", "show"));
        string restart = Play.Do("press Game RestartAll runEndMenu", "run 2", "show");
        Assert.DoesNotContain("GAME OVER", restart);
        Assert.Contains("BOOSTS", restart);
    }

    [Fact]
    public void BackKeyClosesTheTopWindowInTheMenu() {
        Profile("Tutorial_Completed", 1);
        Play.Do("key Escape", "run 0.5");
        Assert.Empty(EngineHost.Errors);
        Menu();
        Play.Do("press GuiController showSettings", "press UIManager ShowShopWindow mainMenu");
        Assert.DoesNotContain("SHOP", Play.Do("key Escape", "show"));
        Assert.DoesNotContain("Settings", Play.Do("key Escape", "show"));
        Play.Do("press MainMenuController Play", "run 1");
        Assert.DoesNotContain("MainMenu", Play.Do("show"));
        Assert.Contains("MainMenu", Play.Do("key Escape", "show"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void SoundTogglesAreSavedAndTheMusicFollowsThemInEachPlace() {
        Profile("Tutorial_Completed", 1);
        Menu();
        UIManager ui = UIManager.instant;
        Assert.True(Playing(ui.MenuSound));
        // The effects toggle's click sound and the toggle itself in one frame: the click stays silent.
        SoundManager.main.PlayClick();
        ui.SfxButtonTap();
        Play.Do("press UIManager SoundButtonTap", "run 0.1");
        Assert.False(Playing(ui.MenuSound));
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<PlayAudioClip>(), p => p.sfx && Playing(p.gameObject));
        Assert.Equal(0, PlayerPrefs.GetInt("SoundEnabled", 1) + PlayerPrefs.GetInt("SFXEnabled", 1));
        int sounds = UnityEngine.Object.FindObjectsOfType<PlayAudioClip>().Length;
        SoundManager.main.PlayDiamond();
        Assert.Equal(sounds, UnityEngine.Object.FindObjectsOfType<PlayAudioClip>().Length);
        // The next start: both toggles show off, and the run's music stays silent until sound is on.
        Play.Start(withServer: true, keepPrefs: true);
        Menu();
        ui = UIManager.instant;
        Assert.Equal(1f, ui.soundDisabled.GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(1f, ui.sfxDisabled.GetComponent<SpriteRenderer>().color.a);
        Play.Do("press MainMenuController Play", "run 1", "press UIManager HideMissionsOnStart", "run 1", "key Escape", "run 1");
        Assert.False(ui.MenuSound.activeSelf);
        Assert.False(Playing(ui.GameplaySound));
        Play.Do("press UIManager SoundButtonTap", "run 0.1");
        Assert.True(Playing(ui.GameplaySound));
        Play.Do("key Alpha3", "run 0.1");
        Assert.False(ui.GameplaySound.activeSelf);
        Assert.True(Playing(ui.GameplaySound2));
    }

    [Fact]
    public void SettingsPagesWrapAndRowsShowTheChangedValues() {
        Profile();
        Menu();
        Assert.Contains("Settings / Speed", Play.Do("press GuiController showSettings", "show"));
        Assert.Contains("Settings / Misc", Play.Do("press Settings onLeft", "show"));
        string speed = Play.Do("press Settings onRight", "press SettingsElement@start onPlus", "press SettingsElement@max onMinus", "show");
        Assert.Contains("start: 101", speed);
        Assert.Contains("max: 299", speed);
        Assert.Equal(101f, Logic.main.startSpeed);
        Assert.Contains("Battery / delta: 2.2", Play.Do("press Settings onRight", "press SettingsElement@delta onPlus", "show"));
        Assert.DoesNotContain("Settings", Play.Do("press Settings onApply", "show"));
    }

    // The profile with every skin unlocked (no trial character is offered).
    static object[] AllSkins(params object[] profile) {
        string[] skins = { "SkinAmmon", "SkinFurer", "SkinGroovy", "SkinSpeedy", "SkinSigmund", "SkinSpace", "SkinFunny" };
        return profile.Concat(skins.SelectMany(k => new object[] { k, 1 })).ToArray();
    }

    // The routing after death from a run's end state: the window it opens, or "restart".
    static string Route(Action runEnd, params object[] profile) {
        Profile(AllSkins(profile));
        Menu();
        runEnd();
        bool restarted = UIManager.instant.saveMeWindow.GetComponent<SaveMeWindowController>().ShowNextWindow();
        return restarted ? "restart" : Play.Do("run 1", "show");
    }

    [Fact]
    public void AfterDeathRoutingKeepsItsOrder() {
        string missions = Route(() => { LevelWindow.somethingCompleded = true; Logic.main.cherryCollected = true; }, "Current_Level", 2);
        Assert.Contains("MISSIONS", missions);
        Assert.DoesNotContain("CONGRATULATIONS", missions);
        string cherry = Route(() => { Logic.main.cherryCollected = true; SaveMeWindowController.newRecord = true; }, "Current_Level", 2);
        Assert.Contains("CONGRATULATIONS", cherry);
        Assert.DoesNotContain("RANKING", cherry);
        Assert.Contains("RANKING", Route(() => SaveMeWindowController.newRecord = true, "Current_Level", 2));
        // Level 0: no ranking for a record; the shop at the third run end, else a restart.
        string shop = Route(() => SaveMeWindowController.newRecord = true, "shwshprunendcntr", 2);
        Assert.Contains("SHOP", shop);
        Assert.DoesNotContain("RANKING", shop);
        Assert.Equal("restart", Route(() => { }, "shwshprunendcntr", 3));
        // Rate-us at restart 3 (then counted past it), unless rated in the last 20 hours.
        Assert.Contains("RATE US", Route(() => { }, "Current_Level", 2, "restart_count", 3));
        Assert.Equal(4, PlayerPrefs.GetInt("restart_count", 0));
        string rated = Route(() => PlayerPrefs.SetString("RateUSLastTime", DateTime.Now.ToString()), "Current_Level", 2, "restart_count", 3);
        Assert.DoesNotContain("RATE US", rated);
        Assert.Contains("GAME OVER", rated);
    }

    [Fact]
    public void BackKeyInARunKeepsItsOrderAndCooldownAndLeavesTheLoseWindowForTheMenu() {
        Profile(AllSkins("Tutorial_Completed", 1, "Current_Level", 2, "BestDistance", 5000));
        Menu();
        Play.Do("press MainMenuController Play", "run 1", "press UIManager HideMissionsOnStart", "run 1", "key Escape", "run 2", "key Escape");
        string shop = Play.Do("press UIManager ShowShopWindow pauseMenu", "run 1", "show");
        Assert.Contains("SHOP", shop);
        Assert.DoesNotContain("PAUSE", shop);
        string pause = Play.Do("key Escape", "run 0.6", "show");
        Assert.DoesNotContain("SHOP", pause);
        Assert.Contains("PAUSE", pause);
        // A second press within a second is ignored.
        Assert.DoesNotContain("Countdown", Play.Do("key Escape", "show"));
        Assert.Contains("Countdown: 3", Play.Do("run 1", "key Escape", "show"));
        Assert.Contains("GAME OVER", Until("GAME OVER", 120));
        string menu = Play.Do("key Escape", "run 2", "show");
        Assert.Contains("MainMenu", menu);
        Assert.Contains("Best: 5000m", menu);
    }
}
