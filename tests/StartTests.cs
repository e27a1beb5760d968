// The start (issue 3): a new prefs file boots to the main menu with 0 coins and best 0; a second
// start on the same file shows what the first one saved; typed mistakes answer with an error.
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

    [Fact]
    public void MistypedCommandsAnswerWithAnError() {
        Play.Start();
        Play.Do("run 5");
        string[] lines = Play.Do("jump", "run soon", "key Banana", "press Nothing Play", "press MainMenuController Fly",
            "press MainMenuController Play 3", "press ShopWindow Show", "tap").Split('\n');
        Assert.Equal(7, lines.Length);
        Assert.All(lines, line => Assert.StartsWith("error: ", line));
        Assert.Contains("unknown command: jump", lines[0]);
        Assert.Contains("no component type Nothing", lines[3]);
        Assert.Contains("no method MainMenuController.Fly", lines[4]);
        Assert.Contains("takes no argument \"3\"", lines[5]);
        Assert.Contains("no active ShopWindow on screen", lines[6]);
        Assert.Contains("Coins: 0", Play.Do("show"));
    }
}
