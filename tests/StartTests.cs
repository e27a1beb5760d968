// The start: a new prefs file boots to the main menu with 0 coins and best 0; a
// second start on the same file shows what the first one saved; `press` clicks only buttons;
// `quit` leaves the game as a player does.
using System.Text.RegularExpressions;
using Xunit;

public class StartTests {
    static int Number(string screen, string pattern) {
        MatchCollection found = Regex.Matches(screen, "^ *" + pattern + "$", RegexOptions.Multiline);
        Assert.NotEmpty(found);
        return int.Parse(found[found.Count - 1].Groups[1].Value);
    }

    [Fact]
    public void NewPrefsShowTheMenuAtZeroAndASecondStartShowsWhatTheFirstSaved() {
        Play.Start();
        string first = Play.Do("run 5", "show");
        Assert.Contains("MainMenu", first);
        Assert.Contains("Coins: 0", first);
        Assert.Contains("Best: 0m", first);
        // The tutorial run: flip, pass the obstacle, take the coins; then the run goes on to a death.
        string end = Play.Do("press MainMenuController Play", "run 3", "tap", "run 4", "tap", "run 4", "tap", "run 4",
            "press UIManager TapSkipTutorial", "run 2", "press UIManager TapMissions", "run 2", "press UIManager HideMissionsOnStart",
            "run 3", "tap", "run 60", "show");
        Assert.Contains("TAP TO RESTART", end);
        int coins = Number(end, @"Coins: (\d+)");
        int best = Number(end, @"Best: (\d+)m");
        Assert.True(coins > 0 && best > 0, end);

        // The same prefs again: the day's first gift (3 coins), then the menu with the saved coins and best.
        Play.Start(keepPrefs: true);
        string menu = Play.Do("run 5", "press DailyRewards OpenGift", "run 2", "press DailyRewards Claim", "run 2", "show");
        Assert.Contains("MainMenu", menu);
        Assert.Contains("Coins: " + (coins + 3), menu);
        Assert.Contains("Best: " + best + "m", menu);
    }

    // `press` clicks only the scene's buttons: the billing callback and the game's own calls are none.
    [Fact]
    public void PressClicksOnlyTheScenesButtons() {
        Play.Start();
        string[] lines = Play.Do("run 5", "press ShopManager FullVersionBought", "press ShopManager AddCoins 5000", "press Game Flip").Split('\n');
        Assert.Equal(3, lines.Length);
        Assert.All(lines, line => Assert.StartsWith("error: ", line));
        Assert.Equal(0, SPlayerPrefs.GetInt("full_version_bought", 0));
        Assert.Contains("Coins: 0", Play.Do("show"));
    }

    // `quit` leaves the game as a player does: the mission counters are saved on the way out and
    // the analytics session ends.
    [Fact]
    public void QuitSavesTheMissionCountersAndEndsTheSession() {
        Play.Start(withServer: true);
        Play.Do("run 3", "press MainMenuController Play", "run 3", "press UIManager TapSkipTutorial", "run 1");
        Play.Start(withServer: true, keepPrefs: true);
        Play.Do("run 5", "press DailyRewards OpenGift", "run 2", "press DailyRewards Claim", "run 2", "press DailyRewards CloseCongWindow", "run 2",
            "press UIManager CloseBuyFulleVersion", "run 1", "press MainMenuController Play", "run 1", "press UIManager HideMissionsOnStart", "run 1",
            "press UIManager CloseBoostsWindow", "run 1", "tap", "run 0.3", "tap", "run 0.3", "tap", "run 0.3", "tap", "run 0.3");
        int from = Play.ServerLog.ToString().Length;
        Play.Do("quit");
        Assert.Contains("event session_end", Play.ServerLog.ToString().Substring(from));
        Play.Start(withServer: true, keepPrefs: true);
        Assert.Contains("Taps: 4 / 30", Play.Do("run 5", "show"));
    }
}
