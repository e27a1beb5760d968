// Leaderboard and outrun friend, played from the start against the server stand-in.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

public class LeaderboardTests {
    static readonly HttpClient http = new HttpClient();

    // What the server stand-in logged since mark.
    static string LogSince(int mark) {
        return Play.ServerLog.ToString().Substring(mark);
    }

    // Play.Start with the server; returns the server log's length before it (the log may be new).
    static int Launch(bool keepPrefs) {
        StringWriter log = Play.ServerLog;
        int mark = log == null ? 0 : log.ToString().Length;
        Play.Start(withServer: true, keepPrefs: keepPrefs);
        return Play.ServerLog == log ? mark : 0;
    }

    static string Record(string key) {
        return http.GetStringAsync(Play.ServerUrl + "/users/" + key + ".json").Result;
    }

    static void Post(string name, int score, string country) {
        string body = "{\"name\":\"" + name + "\",\"score\":" + score + ",\"country\":\"" + country + "\"}";
        http.PostAsync(Play.ServerUrl + "/users.json", new StringContent(body, Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
    }

    // The first run: the tutorial skipped, then played on until the runner dies.
    static string FirstRun() {
        return Play.Do("press MainMenuController Play", "run 2", "press UIManager TapSkipTutorial", "run 1", "press UIManager TapMissions",
            "run 1", "press UIManager HideMissionsOnStart", "run 3", "tap", "run 30", "show");
    }

    [Fact]
    public void LeaderboardSignsUpLogsInSendsTheBestAndShowsTheTabs() {
        int mark = Launch(false);
        Play.Do("run 5");
        string id = SaveManager.Instance.ObjectId;
        Assert.Matches("GET /json\n[\\s\\S]*POST /users.json", LogSince(mark).Replace("\r", ""));
        Assert.False(string.IsNullOrEmpty(id));
        Assert.Contains("\"country\":\"cz\"", Record(id));

        FirstRun();
        int best = SaveManager.GetBestDistance();
        Assert.True(best > 0);
        Assert.Contains("\"score\":" + best, Record(id));

        mark = Launch(true);
        Play.Do("run 2");
        Assert.Contains("GET /users.json?orderBy=\"$key\"&equalTo=\"" + id + "\"", LogSince(mark));
        Assert.DoesNotContain("POST /users.json", LogSince(mark));

        string local = Play.Do("press UIManager TapOnScoreList", "run 1", "show");
        Assert.Contains("LocalTab: LOCAL", local);
        Assert.Contains("Name: " + SaveManager.Instance.Name, local);
        Assert.Contains("Meters: " + best, local);
        Assert.Contains("Me: YOU", local);

        // The edit button opens the name field; typed in, a second click saves the name.
        string global = Play.Do("press ActivateInput OnBtnClick", "press InputField set_text Zed Runner", "press ActivateInput OnBtnClick",
            "press RankingWindowNew OnGlobalTabClick", "run 1", "show");
        Assert.Contains("GlobalTab: GLOBAL", global);
        Assert.Contains("Name: Zed Runner", global);
        Assert.Equal("Zed Runner", SPlayerPrefs.GetString("name"));
        // A tab clicked while another tab loads is ignored.
        RankingWindowNew.Instance.OnLocalTabClick();
        RankingWindowNew.Instance.OnGlobalTabClick();
        Assert.Contains("LocalTab: LOCAL", Play.Do("run 1", "show"));

        string friends = Play.Do("press RankingWindowNew OnFriendsTabClick", "run 1", "show");
        Assert.Contains("NotLoggedIn: LOG IN WITH FACEBOOK TO SEE YOUR FRIENDS", friends);
        Assert.DoesNotContain("Me: YOU", friends);

        // The new name outlives a return to the menu and a new start: the server and the own row hold it.
        Play.Do("press UIManager LoadMainMenu", "run 3", "quit");
        Launch(true);
        Assert.Matches(@"Name: Zed Runner\s+Meters: \d+\s+Country: cz\s+Me: YOU", Play.Do("run 5", "press UIManager TapOnScoreList", "run 1", "show"));
        Assert.Contains("\"name\":\"Zed Runner\"", Record(id));
    }

    [Fact]
    public void OutrunFriendChasesTheBestAndPaysOneCoinWhenPassed() {
        Play.Start(withServer: true);
        // The first run: the best is 0, passed at once: "+ N m" and one coin flies in.
        string start = Play.Do("run 5", "press MainMenuController Play", "run 2", "show");
        Assert.Matches(@"FriendStatus / Meters: \+ \d+ m", start);
        Assert.Contains("Coins: 1", start);
        Play.Do("press UIManager TapSkipTutorial", "run 1", "press UIManager TapMissions", "run 1", "press UIManager HideMissionsOnStart", "run 3", "tap", "run 30");
        int best = SaveManager.GetBestDistance();
        int coins = SaveManager.GetMoneyCount();

        // The next run chases that best: "- N m", N = best - distance; no coin before it is passed.
        string next = Play.Do("press UIManager CloseTrialCharacterWindow", "run 1", "tap", "run 7", "show");
        Match label = Regex.Match(next, @"FriendStatus / Meters: - (\d+) m");
        Match distance = Regex.Match(next, @"Distance: (\d+) m");
        Assert.True(label.Success && distance.Success, next);
        Assert.InRange(int.Parse(label.Groups[1].Value) + int.Parse(distance.Groups[1].Value), best - 3, best + 1);
        Assert.Contains("Coins: " + coins, next);
    }

    [Fact]
    public void RejectedLoginOrUnansweredCountryLookUpStillSignsUp() {
        Play.Start(withServer: true);
        Play.Do("run 5");
        // No record under the key ({}), then a key the server cannot even query (an error answer).
        foreach (string stale in new[] { "-Nnobody", "bad\"key" }) {
            SaveManager.Instance.ObjectId = stale;
            int mark = Launch(true);
            Play.Do("run 2");
            Assert.Contains("POST /users.json", LogSince(mark));
            string id = SaveManager.Instance.ObjectId;
            Assert.NotEqual(stale, id);
            Assert.Contains("\"name\":\"" + SaveManager.Instance.Name + "\"", Record(id));
        }
        // A first start whose country look-up gets no answer: the sign-up goes on without a country.
        Scene.Load(Path.Combine(Path.GetTempPath(), "runner-test-" + Guid.NewGuid().ToString("N") + ".prefs"), "http://127.0.0.1:1", 1);
        ParseUser.ServerUrl = Play.ServerUrl;
        Play.Do("run 2");
        Assert.Empty(UnityEngine.EngineHost.Errors);
        Assert.True(string.IsNullOrEmpty(SaveManager.Instance.Country));
        Assert.Contains("\"name\":\"" + SaveManager.Instance.Name + "\"", Record(SaveManager.Instance.ObjectId));
    }

    [Fact]
    public void LocalTabHoldsOnlyTheCountryInPagesOfFourWithArrows() {
        string country = "q" + Guid.NewGuid().ToString("N").Substring(0, 6);
        Play.PrefsPath = Path.Combine(Path.GetTempPath(), "runner-test-" + country + ".prefs");
        File.WriteAllText(Play.PrefsPath, "s\tcountry\t" + country + "\n");
        Play.Start(withServer: true, keepPrefs: true);
        Play.Do("run 2");
        for (int i = 1; i <= 4; i++) {
            Post("local" + i, 100 * i, country);
        }
        Post("abroad", 99999, "xx");

        // Five in the country: the first page holds four, the right arrow leads to the fifth.
        string first = Play.Do("press UIManager TapOnScoreList", "run 1", "show");
        Assert.Contains("Name: local4", first);
        Assert.Contains("Name: local1", first);
        Assert.DoesNotContain("abroad", first);
        Assert.Contains("MyRow", first);
        Assert.Contains("Place: 5", first);
        Assert.Contains("ArrowRight: >", first);
        Assert.DoesNotContain("ArrowLeft", first);

        string second = Play.Do("press RankingWindowNew NextPage", "show");
        Assert.Contains("Row1", second);
        Assert.Contains("Me: YOU", second);
        Assert.DoesNotContain("Row2", second);
        Assert.DoesNotContain("local", second);
        Assert.DoesNotContain("ArrowRight", second);
        Assert.Contains("ArrowLeft: <", second);

        string top = Play.Do("press RankingWindowNew GoToTop", "show");
        Assert.Contains("Name: local4", top);
        Assert.Contains("ArrowRight: >", top);

        string global = Play.Do("press RankingWindowNew OnGlobalTabClick", "run 1", "show");
        Assert.Contains("Name: abroad", global);
    }
}
