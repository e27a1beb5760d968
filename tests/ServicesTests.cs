// Analytics (the events reach the server stand-in) and share (screenshot, share texts),
// and the outside services' paths the game rests on (app pause, a failed sign-in, achievements).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ServicesTests {
    const string Tutorial = "press MainMenuController Play|run 3|press UIManager TapSkipTutorial|run 3";

    static string Do(string commands) {
        return Play.Do(commands.Split('|'));
    }

    // The customer updates and events the server stand-in printed since `from`.
    static string[] Received(int from) {
        return Play.ServerLog.ToString().Substring(from).Split('\n').Select(l => l.Trim())
            .Where(l => l.StartsWith("customer ") || l.StartsWith("event ")).ToArray();
    }

    [Fact]
    public void AnalyticsEventsReachTheServerAfterTheCustomerUpdateAndSessionStart() {
        Play.Start(withServer: true);
        int from = Play.ServerLog.ToString().Length;
        Play.Start(withServer: true);
        Do("run 5|press UIManager ShowShopWindow mainMenu|run 1|press ShopManager BuyCoinPackClicked 4500|press UIManager HideShopWindow|run 1|" + Tutorial);
        Assert.Equal(new[] {
            "customer {\"platform\":\"Android\",\"version\":\"1.0\"}",
            "event session_start {}",
            "event shop_clicked {\"place\":\"MainMenu\"}",
            "event shop_item_clicked {\"type\":\"CoinPack\",\"name\":\"4500\"}",
            "event tutorial_completed {}"
        }, Received(from));
    }

    [Fact]
    public void ShareSavesAScreenshotAndHandsTheTextsToThePlugin() {
        Play.Start();
        Do("run 5|" + Tutorial);
        Play.Start(keepPrefs: true);
        string dir = Path.Combine(Path.GetTempPath(), "runner-share-" + Guid.NewGuid().ToString("N"));
        EngineHost.PersistentDataPath = dir;
        string screen = Play.Do("run 5", "press DailyRewards OpenGift", "run 1", "press DailyRewards Claim", "run 3", "show", "press DailyRewards Share");
        Assert.Contains("you recieved 3 coins", screen);
        Assert.Equal("I recieved 3 coins", PluginsManager.Instance.LastShared);

        Play.Do("press ShareItManager ShareImage", "run 0.1");
        byte[] png = File.ReadAllBytes(Directory.GetFiles(dir, "*.png").Single());
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4).ToArray());

        UIManager.instant.ShowCherryAndLighterCongratulationWindow();
        screen = Play.Do("run 1", "show",
            "press ShareItButton ShareScreen I found a cherry");
        Assert.Contains("Count: 0/20", screen);
        Assert.Equal("I found a cherry", PluginsManager.Instance.LastShared);
        Directory.Delete(dir, true);
    }

    // Going to the background ends the session (after the minutes played), coming back starts a
    // new one; the agent is not set up again.
    [Fact]
    public void AppPauseEndsTheSessionAndResumeStartsANewOne() {
        Play.Start(withServer: true);
        Do("run 5|press UIManager ShowShopWindow mainMenu|run 1");
        int from = Play.ServerLog.ToString().Length;
        EngineHost.Pause(true);
        EngineHost.Pause(false);
        Assert.Equal(new[] { "minutes_session", "session_end", "session_start" },
            Received(from).Select(l => l.Split(' ')[1]).ToArray());
    }

    // Sign-in always fails here: the failure callback frees the login button, so a second click
    // tries again.
    [Fact]
    public void AFailedSignInLetsThePlayerTryAgain() {
        Play.Start(withServer: true);
        int from = Play.ServerLog.ToString().Length;
        Play.Do("run 5", "press UIManager TapOnScoreList", "run 2", "press RankingWindowNew Login", "run 1", "press RankingWindowNew Login", "run 1");
        Assert.Equal(2, Received(from).Count(l => l == "event login_fb_clicked {\"place\":\"RankWindow\"}"));
    }

    // The 500 m and 1000 m achievements are unlocked once each as the run passes them.
    [Fact]
    public void DistanceAchievementsUnlockOnceAsTheRunPassesThem() {
        Play.Start();
        Play.Do("run 5", "press MainMenuController Play", "run 100");
        Assert.Equal(new[] { "ACHIEVEMENT_ID_500_METERS" }, SA_Singleton<GooglePlayManager>.instance.UnlockedAchievements);
        Play.Do("run 60");
        Assert.True(Play.Get<Logic>()._distance > 1002);
        Assert.Equal(new[] { "ACHIEVEMENT_ID_500_METERS", "ACHIEVEMENT_ID_1000_METERS" }, SA_Singleton<GooglePlayManager>.instance.UnlockedAchievements);
    }
}
