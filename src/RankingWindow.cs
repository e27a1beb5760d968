/*
 * Drives a leaderboard panel with three tabs, friends, global and local, chosen by the static
 * rankingType (0, 1, 2). The tab setters switch the visible container and restart CreateScrollList
 * only when no list build, friend fetch or login is in flight, so creatingScrollList,
 * gettingFriends and loginProcess together act as a busy lock. AddUser and DeleteUser grow and
 * shrink createdUsers at either end while tracking the first and last shown places, and
 * UpdateUserUI fills each row from the current tab's cache. Facebook login state decides which of
 * the login and logout buttons is shown and starts fetching friend ids.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using Object = UnityEngine.Object;

public class RankingWindow : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so it points at the most recently awoken window.
	/// </summary>
	public static RankingWindow instance;

	public FacebookManager FBManager;
	public GameObject loginButton;
	public GameObject logoutButton;
	public GameObject globalActiveText;
	public GameObject friendsActiveText;
	public GameObject localActiveText;
	public GameObject friendsScrollListContent;
	public GameObject globalScrollListContent;
	public GameObject localScrollListContent;
	public GameObject fades;
	public GameObject userPrefab;
	public GameObject text1,text2,text3;
	public GameObject loadingText;
	public GameObject networkText;
	/// <summary>
	/// Colour for the place, name and score text on the player's own row; passiveColor is used on
	/// every other row.
	/// </summary>
	public Color activeColor;
	public Color passiveColor;

	/// <summary>
	/// Vertical row spacing: the row for zero-based place i sits at y = -i * userHeight, so place 3
	/// is at -240.
	/// </summary>
	private float userHeight = 80;
	/// <summary>
	/// -1 means the count is not known yet; UpdateUISizes treats it like any count below 5 and pins
	/// userPlace to 0.
	/// </summary>
	private int usersCount = -1;
	private int userPlace = -1;
	/// <summary>
	/// Zero-based places of the first and last rows in createdUsers; AddUser pushes them outward
	/// and DeleteUser pulls them inward.
	/// </summary>
	private int topUserPlace = 0;
	private int bottomUserPlace = 0;
	/// <summary>
	/// Place held by the first entry of globalCache; UpdateUserUI reads globalCache[i -
	/// topGlobalCache], so place 12 with a value of 10 reads entry 2.
	/// </summary>
	private int topGlobalCache = -1;
	private int bottomGlobalCache = -1;
	/// <summary>
	/// Same offset for localsCache.
	/// </summary>
	private int topLocalCache = -1;
	private int bottomLocalCache = -1;

	/// <summary>
	/// Start at -1 so the first Update always sees a size change and lays out the rows.
	/// </summary>
	private int oldScreenWidth = -1;
	private int oldScreenHeight = -1;
	private float oldScale = -1;

	/// <summary>
	/// Rows in display order: index 0 is the row at topUserPlace and the last entry is the row at
	/// bottomUserPlace.
	/// </summary>
	public List<GameObject> createdUsers = new List<GameObject>();
	public List<UserRank> globalCache = new List<UserRank>();
	public List<UserRank> friendsCache = new List<UserRank>();
	public List<UserRank> localsCache = new List<UserRank>();
	/// <summary>
	/// Replaced by GetFriendsId with the app friend ids plus the player's own id.
	/// </summary>
	private List<long> friendsIdList = new List<long> ();

	private bool creatingScrollList = false;
	private bool gettingFriends = false;
	/// <summary>
	/// Static, so it outlives a single window instance; while true, OnEnable does not start a build
	/// and the tab setters do nothing.
	/// </summary>
	public static bool loginProcess = false;
	/// <summary>
	/// 0 = friends, 1 = global, 2 = local; reset to 0 in Awake, OnEnable and OnDisable, so the
	/// panel always reopens on friends.
	/// </summary>
	private static int rankingType;

	private LeaderBoardManager leaderBoardManager;

	/// <summary>
	/// Resets the static state so a fresh instance starts on the friends tab with no login pending.
	/// </summary>
	private void Awake() {
		instance = this;
		leaderBoardManager = LeaderBoardManager.Instance;
		rankingType = 0;
		loginProcess = false;
	}

	private void Update () {
		// Re-lays out every row whenever the resolution changes.
		if (Screen.width != oldScreenWidth || Screen.height != oldScreenHeight) {
			oldScreenWidth = Screen.width;
			oldScreenHeight = Screen.height;
			UpdateUISizes ();
		}

		// The loading label shows only while a build runs and no row exists yet.
		if (creatingScrollList && (createdUsers.Count == 0))
			loadingText.SetActive (true);
		else
			loadingText.SetActive (false);

		if (Input.GetKeyDown (KeyCode.A))
			StartCoroutine (CreateScrollList ());
	}

	/// <summary>
	/// Each opening returns to the friends tab. When already logged in, gettingFriends is set
	/// before the fetch so tab switches stay blocked until the friend id callback clears it. The
	/// build starts here only if no login is pending; otherwise SuccessfulLogin starts it.
	/// </summary>
	private void OnEnable () {
		creatingScrollList = false;
		gettingFriends = false;
		rankingType = 0;
		ActiveFriends();

		FBManager = FacebookManager.Instance;
		if (FBManager.IsLoggedIn) {
			gettingFriends = true;
			GetFriendsId ();
			ActiveLogout();
		} else {
			ActiveLogin();
		}
		networkText.SetActive(false);

		if (!creatingScrollList && !loginProcess) {
			creatingScrollList = true;
			StartCoroutine (CreateScrollList ());
		}
	}

	public IEnumerator CreateScrollList () {
		yield break;
	}

	/// <summary>
	/// The row is named "User" plus its one-based place, and UpdateUserUI parses that back with
	/// Substring(4), so the four-letter prefix must stay in step with it. The parent container
	/// follows rankingType.
	/// </summary>
	private void AddUser(int place) {
		GameObject newUser = Instantiate (userPrefab) as GameObject;
		newUser.name = "User" + (place + 1);
		if (rankingType == 0)
			newUser.transform.SetParent (friendsScrollListContent.transform, false);
		else if (rankingType == 1)
			newUser.transform.SetParent (globalScrollListContent.transform, false);
		else
			newUser.transform.SetParent (localScrollListContent.transform, false);
		// A place above the current top goes to the front and becomes the new top; anything else
		// is appended and becomes the new bottom, so callers must add places contiguously at one
		// end.
		if (place < topUserPlace) {
			createdUsers.Insert (0, newUser);
			topUserPlace = place;
		} else {
			createdUsers.Add (newUser);
			bottomUserPlace = place;
		}
		// Child 6 is shown only on the first-place row.
		if (place == 0)
			newUser.transform.GetChild (6).gameObject.SetActive (true);
		else
			newUser.transform.GetChild (6).gameObject.SetActive (false);
		UpdateUserUI (newUser);
	}

	/// <summary>
	/// Removes the top or bottom row and narrows the tracked range by one; the place counter moves
	/// even when the list is already empty.
	/// </summary>
	private void DeleteUser(bool top) {
		if (top) {
			if (createdUsers.Count != 0) {
				// The null check uses Unity's overloaded comparison, so rows already destroyed are
				// skipped and only their list entries are removed.
				if (createdUsers [0] != null)
					Destroy (createdUsers [0]);
				createdUsers.RemoveAt (0);
			}
			topUserPlace++;
		} else {
			if (createdUsers.Count != 0) {
				if (createdUsers [createdUsers.Count - 1] != null)
					Destroy (createdUsers [createdUsers.Count - 1]);
				createdUsers.RemoveAt (createdUsers.Count - 1);
			}
			bottomUserPlace--;
		}
	}
	/// <summary>
	/// Reapplies position and content to every existing row.
	/// </summary>
	public void UpdateUISizes () {

		if (usersCount < 5)
			userPlace = 0;
			
		foreach (GameObject createdUser in createdUsers) {
			UpdateUserUI (createdUser);
		}
	}
	/// <summary>
	/// Each branch puts the tab's cache in descending score order, marks the row as the player's
	/// own when its Facebook id matches the logged-in id or is -1, then sets the row's position,
	/// place, picture, name, score and flag, using activeColor for the own row.
	/// </summary>
	private void UpdateUserUI (GameObject createdUser) {
		bool isMe = false;
		// Recovers the zero-based place from the row name: "User12" gives 11.
		int i = int.Parse (createdUser.name.Substring (4)) - 1;
		Debug.Log ("i = " + i);
		Debug.Log ("rankedType = " + rankingType);

		if (rankingType == 1)
		{
			// Reverse only flips the order, so this yields descending scores only when the cache
			// is already sorted one way: 10, 20, 30 becomes 30, 20, 10.
			if(globalCache.Count != 0 && globalCache[0].Score < globalCache[globalCache.Count-1].Score)
				globalCache.Reverse();
    		
			UserRank rank = globalCache.Count > 0 ? globalCache[i - topGlobalCache] : null;
			if (rank != null) 
			{
				// The id is compared as a string with the logged-in user's id; an id of -1 also
				// counts as the player's own row.
				if (rank.FacebookId.ToString () == FacebookManager.Instance.UserId || rank.FacebookId.ToString () == "-1")
				{
					isMe = true;
				}
			}
    	
			createdUser.transform.localPosition = new Vector3(0f, -i * userHeight, 0f);
    	
			// Child 0 is the highlight shown only on the player's own row.
			if(isMe)
				createdUser.transform.GetChild(0).gameObject.SetActive(true);
			else
				createdUser.transform.GetChild(0).gameObject.SetActive(false);
    	
			Text createdUserPlace = createdUser.transform.GetChild(2).GetComponent<Text>();
			createdUserPlace.text = (i + 1).ToString ();
			if(!isMe)
				createdUserPlace.color = passiveColor;
			else
				createdUserPlace.color = activeColor;
			// The picture arrives asynchronously; the callback checks createdUser again because
			// DeleteUser may have destroyed the row before the download finishes.
			if (rank != null && rank.Picture != null && rank.Picture != string.Empty) {
				StartCoroutine (DownloadPicture (rank.Picture, delegate(Texture2D tex) {
					if (createdUser != null && tex != null) {
						var createdUserPic = createdUser.transform.GetChild (1).GetComponent<Image> ();
						// Takes a 50 by 50 region from the texture's bottom-left corner with a
						// centred pivot.
						createdUserPic.sprite = Sprite.Create (tex, new Rect (0, 0, 50, 50), new Vector2 (0.5f, 0.5f));
					}
				}));
			}
			Text createdUserName = createdUser.transform.GetChild(3).GetComponent<Text>();
			if (!isMe)
				createdUserName.color = passiveColor;
			else
				createdUserName.color = activeColor;
    		
			if (rank != null) {
				createdUserName.text = rank.Name;
				// Keeps the edit field's text equal to the shown name.
				createdUser.transform.FindChild("InputField").GetComponent<InputField>().text = rank.Name;
			}
			
			Text createdUserScore = createdUser.transform.GetChild(4).GetComponent<Text>();
			if (!isMe)
				createdUserScore.color = passiveColor;
			else
				createdUserScore.color = activeColor;
			if (rank != null)
				createdUserScore.text = rank.Score.ToString () + " m";
			
			Image flag = createdUser.transform.FindChild("Flag").GetComponent<Image>();
			if (rank != null)
			{
				// An empty or missing country falls back to the "us" flag sprite under
				// Resources/Flags.
				string flagName = string.IsNullOrEmpty(rank.Country) ? "us" : rank.Country;
				flag.sprite = Resources.Load<Sprite>("Flags/" + flagName);
			}
    		
			// The cache entry's own isMe flag, not the local isMe, decides whether the edit Button
			// and InputField are shown; nothing here hides them again.
			if (rank != null && rank.isMe)
			{
				createdUser.transform.FindChild("Button").gameObject.SetActive(true);
				createdUser.transform.FindChild("InputField").gameObject.SetActive(true);
			}
		}
		else if (rankingType == 2)
		{
			if(localsCache.Count != 0 && localsCache[0].Score < localsCache[localsCache.Count-1].Score)
				localsCache.Reverse();
    		
			Debug.Log ("i-topLocalCache = " + (i - topLocalCache) + " localsCache count = " + localsCache.Count);
			// Same offset scheme as the global tab, using topLocalCache.
			UserRank rank = localsCache.Count > 0 ? localsCache[i - topLocalCache] : null;

			if (rank != null) 
			{
				if (rank.FacebookId.ToString () == FacebookManager.Instance.UserId || rank.FacebookId.ToString () == "-1")
				{
					isMe = true;
				}
			}
    		
			createdUser.transform.localPosition = new Vector3(0f, -i * userHeight, 0f);
    		
			if(isMe)
				createdUser.transform.GetChild(0).gameObject.SetActive(true);
			else
				createdUser.transform.GetChild(0).gameObject.SetActive(false);
    		
			Text createdUserPlace = createdUser.transform.GetChild(2).GetComponent<Text>();
			createdUserPlace.text = (i + 1).ToString ();
			if(!isMe)
				createdUserPlace.color = passiveColor;
			else
				createdUserPlace.color = activeColor;
			if (rank != null && rank.Picture != null && rank.Picture != string.Empty) {
				StartCoroutine (DownloadPicture (rank.Picture, delegate(Texture2D tex) {
					if (createdUser != null && tex != null) {
						var createdUserPic = createdUser.transform.GetChild (1).GetComponent<Image> ();
						createdUserPic.sprite = Sprite.Create (tex, new Rect (0, 0, 50, 50), new Vector2 (0.5f, 0.5f));
					}
				}));
			}
			Text createdUserName = createdUser.transform.GetChild(3).GetComponent<Text>();
			if (!isMe)
				createdUserName.color = passiveColor;
			else
				createdUserName.color = activeColor;
			if (rank != null) {
				createdUserName.text = rank.Name;
				createdUser.transform.FindChild ("InputField").GetComponent<InputField> ().text = rank.Name;
			}

			Text createdUserScore = createdUser.transform.GetChild(4).GetComponent<Text>();
			if (!isMe)
				createdUserScore.color = passiveColor;
			else
				createdUserScore.color = activeColor;
			if (rank != null)
				createdUserScore.text = rank.Score.ToString () + " m";
			
			Image flag = createdUser.transform.FindChild("Flag").GetComponent<Image>();
			if (rank != null)
			{
				flag.sprite = Resources.Load<Sprite>("Flags/" + rank.Country);
			}
			
			if (rank != null && rank.isMe)
			{
				createdUser.transform.FindChild("Button").gameObject.SetActive(true);
				createdUser.transform.FindChild("InputField").gameObject.SetActive(true);
			}
		}
		else if (rankingType == 0)
		{
			// The friends tab indexes its cache directly by place with no offset, so friendsCache
			// must hold every place starting at 0.
			if(friendsCache[0].Score < friendsCache[friendsCache.Count-1].Score)
				friendsCache.Reverse();
    		
			if (friendsCache[i].FacebookId.ToString () == FacebookManager.Instance.UserId || friendsCache[i].FacebookId.ToString () == "-1"){
				isMe = true;
			}
			createdUser.transform.localPosition = new Vector3 (0f, -i * userHeight, 0f);
			if(isMe)
				createdUser.transform.GetChild(0).gameObject.SetActive(true);
			else
    			createdUser.transform.GetChild(0).gameObject.SetActive(false);
    			
			Text createdUserPlace = createdUser.transform.GetChild(2).GetComponent<Text>();
			createdUserPlace.text = (i + 1).ToString ();
			if(!isMe)
				createdUserPlace.color = passiveColor;
			else
				createdUserPlace.color = activeColor;
			
			if (friendsCache[i].Picture != null && friendsCache[i].Picture != string.Empty) {
				StartCoroutine (DownloadPicture (friendsCache[i].Picture, delegate(Texture2D tex) {
					if (createdUser != null && tex != null) {
						var createdUserPic = createdUser.transform.GetChild (1).GetComponent<Image> ();
						createdUserPic.sprite = Sprite.Create (tex, new Rect (0, 0, 50, 50), new Vector2 (0.5f, 0.5f));
					}
				}));
			}
			Text createdUserName = createdUser.transform.GetChild(3).GetComponent<Text>();
			if(!isMe)
				createdUserName.color = passiveColor;
			else
				createdUserName.color = activeColor;
    		
			createdUserName.text = friendsCache[i].Name;
			createdUser.transform.FindChild("InputField").GetComponent<InputField>().text = friendsCache[i].Name;
			Text createdUserScore = createdUser.transform.GetChild(4).GetComponent<Text>();
			if(!isMe)
				createdUserScore.color = passiveColor;
			else
				createdUserScore.color = activeColor;
    		
			createdUserScore.text = friendsCache[i].Score.ToString () + " m";
			Image flag = createdUser.transform.FindChild("Flag").GetComponent<Image>();
			if (friendsCache[i] != null)
			{
				flag.sprite = Resources.Load<Sprite>("Flags/" + friendsCache[i].Country);
			}

			if (friendsCache[i].isMe)
			{
				createdUser.transform.FindChild("Button").gameObject.SetActive(true);
				createdUser.transform.FindChild("InputField").gameObject.SetActive(true);
			}

		}
	}
	private IEnumerator DownloadPicture(string fileUri, Action<Texture2D> cb)
	{
		yield break;
	}
	/// <summary>
	/// Clearing the build flag lets the next OnEnable start a new build.
	/// </summary>
	private void OnDisable () {
		rankingType = 0;
		creatingScrollList = false;
	}

	/// <summary>
	/// Ignored while a login is in progress; loginProcess blocks tab switches and OnEnable builds
	/// until one of the two callbacks clears it.
	/// </summary>
	public void Login () {
		if (!FacebookManager.Instance.InLoginProgress)
		{
			loginProcess = true;
			FacebookManager.Instance.Login(new Action (SuccessfulLogin), new Action (FailedLogin));
		}
	}

	/// <summary>
	/// Marks gettingFriends before the fetch so tabs stay locked until the friend ids arrive, then
	/// starts a build only if none is already running.
	/// </summary>
	private void SuccessfulLogin () {
		SPlayerPrefs.SetInt ("facebook_loggined", 1);
		SPlayerPrefs.Save ();
		gettingFriends = true;
		GetFriendsId ();
		ActiveLogout();
		loginProcess = false;
		if (!creatingScrollList) {
			creatingScrollList = true;
			StartCoroutine (CreateScrollList ());
		}
	}

	private void FailedLogin()
	{
		loginProcess = false;
	}

	/// <summary>
	/// Switches to the login button and restarts the build without checking creatingScrollList.
	/// </summary>
	public void Logout () {
		if (!FacebookManager.Instance.InLoginProgress) {
			FacebookManager.Instance.Logout();
			ActiveLogin();
			creatingScrollList = true;
			StartCoroutine (CreateScrollList ());
		}
	}

	/// <summary>
	/// When logged out this starts a login instead of an invite, and analytics records whichever
	/// action was taken.
	/// </summary>
	public void InviteFriends () {
		if (!FacebookManager.Instance.InLoginProgress)
		{
			if (!FacebookManager.Instance.IsLoggedIn)
			{
				Login();
				AnalyticsTracker.Instance.LoginFacebookClicked(AnalyticsTracker.GamePlaceTypes.RankWindow);
			}
			else
			{
				FacebookManager.Instance.InviteFriends(null,string.Empty);
				AnalyticsTracker.Instance.InviteFriendsClicked(AnalyticsTracker.GamePlaceTypes.RankWindow);
			}
		}
	}

	/// <summary>
	/// Exactly one of the login and logout buttons is visible at any time.
	/// </summary>
	private void ActiveLogout() {
		loginButton.SetActive(false);
		logoutButton.SetActive(true);
	}

	private void ActiveLogin() {
		loginButton.SetActive(true);
		logoutButton.SetActive(false);
	}

	/// <summary>
	/// rankingType is set before the build starts because CreateScrollList and AddUser read it.
	/// </summary>
	public void SetActiveLocal()
	{
		if (!creatingScrollList && !gettingFriends && !loginProcess) {
			rankingType = 2;
			ActiveLocal ();
			creatingScrollList = true;
			StartCoroutine (CreateScrollList ());
		}
	}

	/// <summary>
	/// Shows only the local label and container.
	/// </summary>
	private void ActiveLocal()
	{

		localActiveText.SetActive(true);
		localScrollListContent.SetActive(true);
		globalActiveText.SetActive(false);
		friendsActiveText.SetActive(false);
		globalScrollListContent.SetActive(false);
		friendsScrollListContent.SetActive(false);
	}

	public void SetActiveGlobal()
	{
		if (!creatingScrollList && !gettingFriends && !loginProcess) {
			rankingType = 1;
			ActiveGlobal ();
			creatingScrollList = true;
			StartCoroutine (CreateScrollList ());
		}
	}

	private void ActiveGlobal()
	{
		globalActiveText.SetActive(true);
		friendsActiveText.SetActive(false);
		globalScrollListContent.SetActive(true);
		friendsScrollListContent.SetActive(false);
		localActiveText.SetActive(false);
		localScrollListContent.SetActive(false);
	}

	public void SetActiveFriends()
	{
		if (!creatingScrollList && !gettingFriends && !loginProcess) {
			rankingType = 0;
			ActiveFriends ();
			creatingScrollList = true;
			StartCoroutine (CreateScrollList ());
		}
	}
	private void ActiveFriends() {
		globalActiveText.SetActive(false);
		friendsActiveText.SetActive(true);
		globalScrollListContent.SetActive(false);
		friendsScrollListContent.SetActive(true);
		localActiveText.SetActive(false);
		localScrollListContent.SetActive(false);
	}

	/// <summary>
	/// The callback replaces friendsIdList with the returned list, appends the player's own id
	/// parsed from UserId, and clears gettingFriends, which unlocks tab switching.
	/// </summary>
	private void GetFriendsId () {
		FacebookManager.Instance.GetAppFriends (new Action<List<long>> (delegate (List<long> list) {
			friendsIdList = list;
			friendsIdList.Add (long.Parse (FacebookManager.Instance.UserId));
			gettingFriends = false;
		}),null);
	}

	private void GetUserCount() {
	}

	private void GetUserPlace() {
	}
}
