// The leaderboard's client side: downloads the global top and the records of the player's country
// from the leaderboard server (ParseUser.ServerUrl), keeps each sorted by score (place 1 the best)
// as a cache, hands the ranking window pages of 4 from it and sends the player's new best.
using System;
using System.Collections;
using System.Collections.Generic;

public class LeaderBoardManager {
    public const int PAGE_SIZE = 4;
    // How many of the best the global tab downloads.
    public const int GLOBAL_TOP_SIZE = 100;

    private static LeaderBoardManager instance;

    public static LeaderBoardManager Instance {
        get {
            if (instance == null) {
                instance = new LeaderBoardManager();
            }
            return instance;
        }
    }

    // Raised after SendRankOf reloaded a tab's cache.
    public event Action<TabState> onTabDataReloaded;
    // Meant for after the record was linked with Facebook; the Facebook stand-in never signs in,
    // so nothing calls it here.
    public Action whenUpdatedWithFB;

    // The player's index in each cache, -1 when not in it.
    public int myPoseInGlobalCache = -1;
    public int myPoseInLocalCache = -1;
    public int globalTopUsersNumber;
    public int localTopNumber;
    // The player's place in the tab last paged (0 when not in its cache).
    public int currentUserRank;

    private List<UserRank> globalCache;
    private List<UserRank> localCache;
    // The user whose record was last sent, so a user's first SendRankOf always sends (a login
    // may have raised the record's score to an offline best).
    private ParseUser sentUser;

    // Downloads the global top (useCache: keep a cache already loaded) and calls onLoaded, after a
    // failure too (the old cache, or an empty one, stays).
    public void LoadGlobalTop(Action onLoaded, bool useCache) {
        if (useCache && globalCache != null) {
            Done(onLoaded);
            return;
        }
        Download("orderBy=" + ParseUser.Quoted("score") + "&limitToLast=" + GLOBAL_TOP_SIZE, (ranks) => {
            globalCache = ranks != null ? ranks : (globalCache != null ? globalCache : new List<UserRank>());
            myPoseInGlobalCache = globalCache.FindIndex((rank) => rank.isMe);
            globalTopUsersNumber = globalCache.Count;
            Done(onLoaded);
        });
    }

    // As LoadGlobalTop for the records of the player's country (none while it is unknown).
    public void LoadLocalTop(Action onLoaded, bool useCache) {
        if (useCache && localCache != null) {
            Done(onLoaded);
            return;
        }
        Action<List<UserRank>> loaded = (ranks) => {
            localCache = ranks != null ? ranks : (localCache != null ? localCache : new List<UserRank>());
            myPoseInLocalCache = localCache.FindIndex((rank) => rank.isMe);
            localTopNumber = localCache.Count;
            Done(onLoaded);
        };
        string country = MyCountry();
        if (string.IsNullOrEmpty(country)) {
            loaded(new List<UserRank>());
        } else {
            Download("orderBy=" + ParseUser.Quoted("country") + "&equalTo=" + ParseUser.Quoted(country), loaded);
        }
    }

    // Hands callback the page-th page of 4 (clamped to the pages there are) and that page's
    // index; with me, the page holding pos (the player's index in the cache) when pos >= 0.
    public void GetGlobalUsers(int pos, int page, bool me, Action<List<UserRank>, int> callback) {
        GetPage(globalCache, pos, page, me, callback);
    }

    public void GetLocalUsers(int pos, int page, bool me, Action<List<UserRank>, int> callback) {
        GetPage(localCache, pos, page, me, callback);
    }

    public void GoToGlobalTop(Action<List<UserRank>, int> callback) {
        GetPage(globalCache, myPoseInGlobalCache, 0, false, callback);
    }

    public void GoToLocalTop(Action<List<UserRank>, int> callback) {
        GetPage(localCache, myPoseInLocalCache, 0, false, callback);
    }

    // The user's own entry (rank 0: the caller sets it); from the saves when user is null.
    public UserRank RetrieveUserRankData(ParseUser user) {
        if (user != null) {
            return ToRank(user.ObjectId, user.Record, MyObjectId());
        }
        UserRank rank = new UserRank();
        rank.isMe = true;
        rank.Picture = string.Empty;
        if (SaveManager.Instance != null) {
            rank.userId = SaveManager.Instance.ObjectId;
            rank.Name = SaveManager.Instance.Name;
            rank.Country = SaveManager.Instance.Country;
        }
        rank.Score = SaveManager.GetBestDistance();
        return rank;
    }

    // Sends the current user's record when score beats its score, the player renamed themselves,
    // or it is this user's first send; then reloads the loaded caches and raises onTabDataReloaded.
    public void SendRankOf(int score) {
        ParseUser user = ParseUser.CurrentUser;
        if (user == null) {
            return;
        }
        bool changed = user != sentUser;
        if (score > ToInt(user["score"])) {
            user["score"] = score;
            changed = true;
        }
        string name = SaveManager.Instance != null ? SaveManager.Instance.Name : null;
        if (!string.IsNullOrEmpty(name) && name != Convert.ToString(user["name"])) {
            user["name"] = name;
            changed = true;
        }
        if (!changed) {
            return;
        }
        user.UpdateData((request) => {
            if (request.response != null) {
                sentUser = user;
            }
        });
        if (globalCache != null) {
            LoadGlobalTop(() => Reloaded(TabState.GLOBAL), false);
        }
        if (localCache != null) {
            LoadLocalTop(() => Reloaded(TabState.LOCAL), false);
        }
    }

    // Pictures come with a Facebook sign-in, which never happens here, so no entry has one: it
    // yields once, then hands the ranking window what there is (its default avatar for none).
    public IEnumerator DownloadPicture(UserRank rank) {
        yield return null;
        if (rank != null && RankingWindowNew.Instance != null) {
            RankingWindowNew.Instance.TryFetchAvatar(rank.Image, rank.userId);
        }
    }

    private void GetPage(List<UserRank> cache, int pos, int page, bool me, Action<List<UserRank>, int> callback) {
        if (cache == null) {
            cache = new List<UserRank>();
        }
        if (me && pos >= 0) {
            page = pos / PAGE_SIZE;
        }
        page = Math.Max(0, Math.Min(page, (cache.Count - 1) / PAGE_SIZE));
        int start = page * PAGE_SIZE;
        currentUserRank = pos >= 0 ? pos + 1 : 0;
        if (callback != null) {
            callback(cache.GetRange(start, Math.Min(PAGE_SIZE, cache.Count - start)), page);
        }
    }

    // GETs {ServerUrl}/users.json?query and hands on its records sorted and ranked, or null when
    // no answer or an error came.
    private void Download(string query, Action<List<UserRank>> done) {
        ParseUser.Send("GET", ParseUser.ServerUrl + "/users.json?" + query, null, (request) => {
            Hashtable reply = request.response != null ? JSON.JsonDecode(request.response.Text) as Hashtable : null;
            if (reply == null || reply.ContainsKey("error")) {
                done(null);
                return;
            }
            string myId = MyObjectId();
            List<UserRank> ranks = new List<UserRank>();
            foreach (DictionaryEntry entry in reply) {
                Hashtable record = entry.Value as Hashtable;
                if (record != null) {
                    ranks.Add(ToRank(entry.Key.ToString(), record, myId));
                }
            }
            // Best first; equal scores by key, so the order does not depend on the reply's.
            ranks.Sort((a, b) => a.Score != b.Score ? b.Score.CompareTo(a.Score) : string.CompareOrdinal(a.userId, b.userId));
            for (int i = 0; i < ranks.Count; i++) {
                ranks[i].Rank = i + 1;
            }
            done(ranks);
        });
    }

    // The player's own entry shows the saved name, so a rename shows before it is sent.
    private static UserRank ToRank(string userId, Hashtable record, string myId) {
        UserRank rank = new UserRank();
        rank.userId = userId;
        rank.isMe = !string.IsNullOrEmpty(myId) && userId == myId;
        rank.Name = Convert.ToString(record["name"]);
        if (rank.isMe && SaveManager.Instance != null && !string.IsNullOrEmpty(SaveManager.Instance.Name)) {
            rank.Name = SaveManager.Instance.Name;
        }
        rank.Score = ToInt(record["score"]);
        rank.Country = Convert.ToString(record["country"]);
        rank.Picture = string.Empty;
        return rank;
    }

    private static int ToInt(object value) {
        if (value is int || value is long || value is double) {
            return Convert.ToInt32(value);
        }
        int result;
        int.TryParse(Convert.ToString(value), out result);
        return result;
    }

    private static string MyObjectId() {
        if (ParseUser.CurrentUser != null && !string.IsNullOrEmpty(ParseUser.CurrentUser.ObjectId)) {
            return ParseUser.CurrentUser.ObjectId;
        }
        return SaveManager.Instance != null ? SaveManager.Instance.ObjectId : null;
    }

    private static string MyCountry() {
        if (SaveManager.Instance != null && !string.IsNullOrEmpty(SaveManager.Instance.Country)) {
            return SaveManager.Instance.Country;
        }
        return ParseUser.CurrentUser != null ? Convert.ToString(ParseUser.CurrentUser["country"]) : null;
    }

    private void Reloaded(TabState tab) {
        if (onTabDataReloaded != null) {
            onTabDataReloaded(tab);
        }
    }

    private static void Done(Action onLoaded) {
        if (onLoaded != null) {
            onLoaded();
        }
    }
}
