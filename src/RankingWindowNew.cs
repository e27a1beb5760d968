/*
 * Drives a four-row leaderboard window with global, local and friends tabs, fed by
 * LeaderBoardManager. Tab clicks, paging and the top or me buttons hide the rows, show the loading
 * indicator, set isLoad and ask the manager for a page of UserRank entries. The callbacks only
 * store the list and page and raise _update. Update then redraws the rows through UpdateWindow,
 * which clears isLoad and the indicator, so a new request waits until the previous one has been
 * drawn. Facebook login and friend-list callbacks are pushed onto a queue that Update runs one
 * action per frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Controll ranking window items, clicking tabs.
/// Working with data from LeaderBoardManager
/// </summary>
public class RankingWindowNew : MonoBehaviour
{
	/// <summary>
	/// Rows on one page; UpdateWindow fills one item of _items per returned rank.
	/// </summary>
	private const int NUMBER_OF_ITEMS = 4;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null while no window exists.
	/// </summary>
	public static RankingWindowNew Instance
	{
		get;
		private set;
	}

	public UserObject[] _items = new UserObject[NUMBER_OF_ITEMS];
	public UserObject selfUserItem;
	public Transform globalsActiveText;
	public Transform friendsActiveText;
	public Transform localsActiveText;
	public Transform arrowLeft;
	public Transform arrowRight;
	public Transform itemsHolder;
	public Text[] whenNotLoggedFriends;
	public FacebookManager FBManager;
    public GameObject loading;
	public Sprite defaultAvatar;
    public GameObject loginButton;
    public GameObject logoutButton;

    /// <summary>
    /// Starts false, so unless it is changed, Start and OnEnable open the local tab rather than the
    /// global one.
    /// </summary>
    private bool showGlobalByDefault;

	private LeaderBoardManager _leaderBoardManager;
	/// <summary>
	/// Page index last returned by the manager; -1 until the first page arrives, and NextPage and
	/// PreviousPage step from it.
	/// </summary>
	private int _page = -1;

	private int _myPos;
	private int _count;
	private List<UserRank> _ranks;
	private List<long> friendsIdList = new List<long>();
	/// <summary>
	/// Raised by the data callbacks and consumed by Update, which redraws the rows and resets it.
	/// </summary>
	private bool _update;
	/// <summary>
	/// True while a request is outstanding; the public actions check it and UpdateWindow clears it,
	/// so a request made meanwhile is dropped rather than queued.
	/// </summary>
	private bool isLoad = false;
	private TabState tabState;
	private bool loadingTabState = false;
	private bool gettingFriends = false;
    /// <summary>
    /// Static, so a login started from one window blocks Login and Logout on any other until
    /// SuccessfulLogin or FailedLogin clears it.
    /// </summary>
    public static bool loginProcess = false;
    /// <summary>
    /// Actions from Facebook callbacks; Update runs at most one of them per frame.
    /// </summary>
    private Queue<Action> queue = new Queue<Action>();
    private List<Hashtable> localUsersRanks;

	private void Awake()
	{
		Instance = this;
		loadingTabState = false;
	}

	private void OnDestroy()
	{
		Instance = null;
        _leaderBoardManager.onTabDataReloaded -= OnTabDataReloaded;
	}

	private void Start()
	{
		_leaderBoardManager = LeaderBoardManager.Instance;
		// Attached here because OnEnable runs before Start on first activation and finds
		// _leaderBoardManager still null; so the first tab load happens here. The Facebook hook is
		// a plain assignment and replaces any callback the manager held.
		_leaderBoardManager.onTabDataReloaded += OnTabDataReloaded;
		_leaderBoardManager.whenUpdatedWithFB = WhenIamUpdatedWithFB;

        if (showGlobalByDefault)
            OnGlobalTabClick();
        else
            OnLocalTabClick();
	}

    private void OnEnable()
    {
        if (FacebookManager.Instance != null)
        {
            if (FacebookManager.Instance.IsLoggedIn)
                ActiveLogout();
            else
                ActiveLogin();
        }

        // Skipped on the first enable. Later, if the default tab is already shown, the click
        // returns at once and GoToTop reloads the top page; if the tab changes, LoadUsers sets
        // isLoad and GoToTop does nothing.
        if (_leaderBoardManager != null)
        {
            if (showGlobalByDefault)
                OnGlobalTabClick();
            else
                OnLocalTabClick();

            GoToTop();
        }
    }

	private void OnTabDataReloaded(TabState tabState)
	{
		// Reloads the shown page only when the refreshed data belongs to the visible tab and
		// nothing is loading.
		if (!isLoad && tabState == this.tabState)
		{
			ChangePage(_page);
		}
	}

	public void GoToTop()
	{
		if (!isLoad)
		{
			isLoad = true;
			HideUsers();
			loading.SetActive(true);
			if (tabState == TabState.GLOBAL)
			{
				_leaderBoardManager.GoToGlobalTop((List<UserRank> ranks, int page) => {
					_ranks = ranks;
					_page = page;
					_update = true;
				});
			}
			else if (tabState == TabState.LOCAL)
			{
				_leaderBoardManager.GoToLocalTop((List<UserRank> ranks, int page) => {
					_ranks = ranks;
					_page = page;
					_update = true;
				});
			}
		}
	}


	public void GoToMe()
	{
		// Does not set isLoad itself; LoadUsers sets it for the global and local tabs and passes
		// true as the me argument of the manager's page request.
		if (!isLoad)
		{
			HideUsers();
			loading.SetActive(true);
			LoadUsers(true);
		}
	}


	/// <summary>
	/// These callbacks leave isLoad true; it is cleared only when UpdateWindow draws the result, so
	/// paging stays blocked until then. The page the manager returns replaces _page, so it may
	/// differ from newPage.
	/// </summary>
	private void ChangePage(int newPage)
	{
		if (!isLoad)
		{
            loading.SetActive(true);
			if (tabState == TabState.GLOBAL)
			{
				isLoad = true;
				HideUsers();
				_leaderBoardManager.GetGlobalUsers(_leaderBoardManager.myPoseInGlobalCache, newPage, false, (List<UserRank> ranks,int page) => {
					_ranks = ranks;
					_page = page;
					_update = true;
				});
			}
			else if (tabState == TabState.LOCAL)
			{
				isLoad = true;
				HideUsers();
				_leaderBoardManager.GetLocalUsers(_leaderBoardManager.myPoseInLocalCache, newPage, false, (List<UserRank> ranks,int page) => {
					_ranks = ranks;
					_page = page;
					_update = true;
				});

			}
			
		}
	}

    public void NextPage()
    {
        ChangePage(_page + 1);
    }

    public void PreviousPage()
    {
        ChangePage(_page - 1);
    }

	private void HideUsers()
	{
		// Every slot gets the default avatar and its Mask enabled; ShowUserRankInItem disables the
		// Mask again when it fills a slot.
		for (int i = 0; i < _items.Length; i++)
		{
            _items[i].Image = defaultAvatar;
            _items[i].GetComponent<Mask>().enabled = true;
        }
		selfUserItem.gameObject.SetActive(false);

		arrowLeft.gameObject.SetActive(false);
		arrowRight.gameObject.SetActive(false);
	}

	public void TryFetchAvatar(Sprite avatar, string userId)
	{
		// Matches by UserId, which ShowUserRankInItem assigns, so a late avatar only lands on a
		// row still showing that user; a null avatar falls back to defaultAvatar.
		for (int i = 0; i < _items.Length; i++)
		{
			if(_items[i].UserId == userId)
			{
                _items[i].Image = avatar != null ? avatar : defaultAvatar;
			}
		}
		if (selfUserItem != null && selfUserItem.UserId == userId)
		{
            selfUserItem.Image = avatar != null ? avatar : defaultAvatar;
		}
	}


	public void OnFriendsTabClick()
	{
        Debug.Log("on friends START");
		if (!isLoad)
		{
			if (!FBManager.IsLoggedIn)
			{
				foreach (Text txt in whenNotLoggedFriends)
				{
					txt.gameObject.SetActive(true);
				}
			}

			// Because an already active tab returns here, callers that need a reload change
			// tabState first, as WhenIamUpdatedWithFB and GetFriendsId do.
			if (tabState == TabState.FRIENDS)
				return;

			HideUsers();
			loading.SetActive(true);
			SetFriendsActive();
			LoadUsers(true);
		}
        Debug.Log("on friends END");
	}

	private void SetFriendsActive()
	{
		tabState = TabState.FRIENDS;
		globalsActiveText.gameObject.SetActive(false);
		friendsActiveText.gameObject.SetActive(true);
		localsActiveText.gameObject.SetActive(false);
	}

	public void OnGlobalTabClick()
	{
		if (!isLoad)
		{
			if (tabState == TabState.GLOBAL)
				return;

			HideUsers();
			foreach (Text txt in whenNotLoggedFriends)
			{
				txt.gameObject.SetActive(false);
			}
			loading.SetActive(true);
			SetGlobalActive();
			LoadUsers();



		}
	}

	private void SetGlobalActive()
	{
		tabState = TabState.GLOBAL;
		globalsActiveText.gameObject.SetActive(true);
		friendsActiveText.gameObject.SetActive(false);
		localsActiveText.gameObject.SetActive(false);
	}

	public void OnLocalTabClick()
	{
		if (!isLoad)
		{
			if (tabState == TabState.LOCAL)
				return;

			HideUsers();
			foreach (Text txt in whenNotLoggedFriends)
			{
				txt.gameObject.SetActive(false);
			}

			loading.SetActive(true);
			SetLocalActive();
			LoadUsers(false);
		}
	}

	private void SetLocalActive()
	{
		tabState = TabState.LOCAL;
		globalsActiveText.gameObject.SetActive(false);
		friendsActiveText.gameObject.SetActive(false);
		localsActiveText.gameObject.SetActive(true);
	}


	/// <summary>
	/// For global and local, the top list is loaded first so _count holds the total of ranked
	/// users, then page 0 is requested. This callback clears isLoad, and UpdateWindow clears it
	/// again when drawing.
	/// </summary>
	private void LoadUsers(bool me = false)
	{
        Debug.Log("LoadUsers start");
        _myPos = -1;
        _count = -1;
		// This method starts getting data
        if (tabState == TabState.GLOBAL)
		{
            isLoad = true;
            _leaderBoardManager.LoadGlobalTop(delegate() {
                _count = _leaderBoardManager.globalTopUsersNumber;
                _leaderBoardManager.GetGlobalUsers(_leaderBoardManager.myPoseInGlobalCache, 0, me, delegate(List<UserRank> ranks, int page) {
                    isLoad = false;
                    _ranks = ranks;
                    _page = page;
                    _update = true;
                });
            },false);

		}
        else if (tabState == TabState.LOCAL)
		{
            isLoad = true;
            _leaderBoardManager.LoadLocalTop(delegate() {
                _count = _leaderBoardManager.localTopNumber;
                _leaderBoardManager.GetLocalUsers(_leaderBoardManager.myPoseInLocalCache, 0, me, delegate(List<UserRank> ranks, int page) {
                    isLoad = false;
                    _ranks = ranks;
                    _page = page;
                    _update = true;
                });
            },false);
        }
		else if (tabState == TabState.FRIENDS)
		{
			GetMyFriendsPosition();
			GetFriendsUsersCount();
        }

	}

    /// <summary>
    /// The redraw runs before the queued action, and only one queued action runs per frame.
    /// </summary>
    void Update()
    {
        if (_update)
        {
            UpdateWindow();
        }
        if (queue.Count > 0)
        {
            queue.Dequeue().Invoke();
        }
    }

    private void ShowUserRankInItem(UserRank userRank, UserObject item)
    {
        item.UserId = userRank.userId;
        item.IsMe = userRank.isMe;
        item.Name = userRank.Name;
        // Rank 0 or below shows N/A; Rank 12 shows 12.
        item.Place = userRank.Rank > 0 ? userRank.Rank.ToString() : "N/A";
        item.Meters = userRank.Score.ToString();
        item.Country = userRank.Country;
        // Without an image the download coroutine starts and the slot keeps the avatar HideUsers
        // gave it until TryFetchAvatar finds it by UserId.
        if (userRank.Image == null)
        {
            StartCoroutine(_leaderBoardManager.DownloadPicture(userRank));
        }
        else
        {
            item.Image = userRank.Image;
        }

        item.GetComponent<Mask>().enabled = false;
    }

    private void UpdateWindow()
	{
		try {
            Debug.Log("update window: " + _ranks.Count + "  _count: " + _count);

            // Hidden when the first row is rank 1 or lower: a page starting at rank 1 hides it,
            // one starting at rank 5 shows it.
            arrowLeft.gameObject.SetActive(_ranks [0].Rank <= 1 ? false : true);
			bool haveMyTopInList = false;
			for (int i = 0; i < _ranks.Count; i++) {

				if (_ranks [i].isMe)
					haveMyTopInList = true;

                // Set for every item, so the last item on the page decides. With _count 10, a last
                // rank of 10 hides it.
                arrowRight.gameObject.SetActive(_ranks [i].Rank >= _count ? false : true);
                ShowUserRankInItem(_ranks [i], _items [i]);
			}

            // When the current user is not among the rows, the extra self row shows their data
            // with the rank from currentUserRank.
            if (!haveMyTopInList)
            {
                selfUserItem.gameObject.SetActive(true);
                UserRank myRank = _leaderBoardManager.RetrieveUserRankData(ParseUser.CurrentUser);
                myRank.Rank = _leaderBoardManager.currentUserRank;
                ShowUserRankInItem(myRank, selfUserItem);
            }
		} catch (Exception e) {
            Debug.LogError("Error in UpdateWindow, items count:  " + _items.Length +
                "  ranks count: " + _ranks.Count + "  " + e.Message);
		}
		_update = false;
		isLoad = false;
        loading.SetActive(false);
    }

	private void GetMyFriendsPosition()
	{
	}

	private void GetFriendsUsersCount()
	{
	}



	public void Login()
	{
        // Ignored while a page loads, the friend list is being fetched or another login is
        // running.
        if (!isLoad && !gettingFriends && !loginProcess)
        {
            loginProcess = true;
			FBManager.Login(SuccessfulLogin,FailedLogin);
			AnalyticsTracker.Instance.LoginFacebookClicked(AnalyticsTracker.GamePlaceTypes.RankWindow);
		}
	}

	private void SuccessfulLogin()
	{
        SPlayerPrefs.SetInt("facebook_loggined", 1);
        SPlayerPrefs.Save();
		foreach (Text txt in whenNotLoggedFriends)
		{
			txt.gameObject.SetActive(false);
		}
		// Blocks Login and Logout until the friend-list callback clears it.
		gettingFriends = true;
        GetFriendsId();
        ActiveLogout();
        loginProcess = false;
	}

	private void FailedLogin()
	{
		Debug.Log("login failed");
		loginProcess = false;
	}

	public void Logout()
	{
		if (!isLoad && !gettingFriends && !loginProcess)
		{
			FBManager.Logout();
			ActiveLogin();
			foreach (Text txt in whenNotLoggedFriends)
			{
				txt.gameObject.SetActive(false);
			}
		}
	}

    private void ActiveLogout()
    {
    }
    private void ActiveLogin()
    {
    }

    public void WhenIamUpdatedWithFB()
    {
        queue.Enqueue(delegate() {
            // Setting FRIENDS first keeps OnGlobalTabClick from returning early, so the global tab
            // reloads.
            tabState = TabState.FRIENDS;
            OnGlobalTabClick();
        });
    }

    private void GetFriendsId()
    {
        FBManager.GetAppFriends(delegate(List<long> list) {
            // A null list keeps the previous friends.
            if (list != null)
                friendsIdList = list;
            Debug.Log("got friends list");
            gettingFriends = false;
            // Set to GLOBAL so the queued OnFriendsTabClick passes its same-tab check and loads
            // the friends tab.
            tabState = TabState.GLOBAL;
            queue.Enqueue(OnFriendsTabClick);
        },null);
    }
}
