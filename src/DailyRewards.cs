/*
 * Runs the daily-reward screen. Start waits for the shared date check and compares today with the
 * last claim saved in SPlayerPrefs. It then either removes the screen or picks one of seven reward
 * stages and lays out the gift islands. Update bobs the islands and pulses the prompt until
 * OpenGift is called, then fades the prompt and glow away. Claim grants the stage's coins, saves
 * today and the stage, and fades to the main menu and congratulation window. Closing that window,
 * or any early exit, ends in DisableDailyRewards, which destroys this object.
 */
using Assets.CommonB.UI;

using UnityEngine;

public class DailyRewards : MonoBehaviour {

	public static DailyRewards instance;

	public FlexibleCamera cameraFlex;

	/// <summary>
	/// currentDate is assigned outside this class; Start reads it only after dateChecked turns
	/// true.
	/// </summary>
	public static System.DateTime currentDate;
	public static bool dateChecked = false;
	public GameObject[] islands;
	public GameObject[] giftObjects;
	public Sprite[] rewardsImages;
	public string[] rewardsTexts;

	/// <summary>
	/// One bobbing phase per island, sized for at most four islands.
	/// </summary>
	private float[] islandPositions = new float[4];
	public float bottomIslandBorder = -900;
	public float topIslandBorder = -850;
	private float islandDelta = 0;
	private float deltaToMove = 0;
	private bool[] orientations = new bool[4];

	private int openingGiftIndex = 0;

	private bool giftOpened = false;

	public GameObject tapTitle;
	public GameObject light;

	public GameObject tapCatcher;
	public GameObject claimButton;

	private float tapTitleScale = 0;
	private float claimButtonScale = 0;
	private float lightIntense = 0;

	public GameObject congratulationsWindow;
	public SpriteRenderer fade;

	public GameObject moreGames;
	public GameObject mainMenu;

	public Animator camerasAnimator;
	// Use this for initialization
	void Awake () {
		instance = this;
	}

	System.Collections.IEnumerator Start () {

        // Before the tutorial is completed, no reward is shown at all.
        if (Game.instance.TutorialCompleted == 0)
        {
            DisableDailyRewards();
            yield break;        //Early exit
        }

		while (!dateChecked) {
			yield return null;
		}
        
		// An inactive light means the screen was already disabled, for example by
		// DisableDailyRewards.
		if (!light.activeSelf) {
			yield break;	//Early exit
		}

		var lastRewardDay = SPlayerPrefs.GetInt("last_reward_day", -1);
		var lastRewardMonth = SPlayerPrefs.GetInt("last_reward_month", -1);
		var lastRewardYear = SPlayerPrefs.GetInt("last_reward_year", -1);
		var lastRewardStage = SPlayerPrefs.GetInt("last_reward_stage", -1);

		bool nextDay = false; 

		// A stored day of -1 means nothing was ever claimed. A claim dated today removes the
		// screen; a claim dated yesterday continues the streak.
		if (lastRewardDay != -1) {
			System.DateTime lastRewardDate = new System.DateTime(lastRewardYear, lastRewardMonth, lastRewardDay);
			if (lastRewardDate == new System.DateTime(DailyRewards.currentDate.Year, DailyRewards.currentDate.Month, DailyRewards.currentDate.Day)) {
                DisableDailyRewards();
				yield break;	//Early exit
			}
			lastRewardDate = lastRewardDate.AddDays(1);
			if (lastRewardDate == new System.DateTime(DailyRewards.currentDate.Year, DailyRewards.currentDate.Month, DailyRewards.currentDate.Day)) {
				nextDay = true;
			}
		}
		// A missed day or a first run restarts at stage 0; otherwise the stage advances and wraps,
		// so yesterday's stage 6 becomes 0 again.
		if (!nextDay || lastRewardDay == -1) {
			openingGiftIndex = 0;
			nextDay = true;
		} else {
			openingGiftIndex = (lastRewardStage + 1) % 7;
		}
        giftOpened = false;

		// Half the vertical band: with the defaults -900 and -850, that is 25 units around a
		// centre of -875.
		islandDelta = topIslandBorder - bottomIslandBorder;
		islandDelta /= 2;

		// Only four gift slots exist. Stages 0 to 3 use their slots directly; stages 4 to 6
		// relabel the islands 4 to 7 and reuse slots 0 to 3 for stages 3 to 6, so stage s sits in
		// slot s − 3.
		if (openingGiftIndex < 4) {

			for (int i = 0; i < openingGiftIndex; i++) {
				giftObjects [i].GetComponent<Animator> ().SetBool ("AlreadyOpened", true);
				giftObjects [i].transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = rewardsImages [i];
			}

			giftObjects [openingGiftIndex].transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = rewardsImages [openingGiftIndex];

		} else {

			for (int i = 0; i < 4; i++) {
				islands [i].transform.GetChild (4).GetComponent<TextMesh> ().text = (i + 4).ToString ();
			}

			// Example for stage 5: slots 0 and 1 show as opened with rewards 3 and 4, and slot 2
			// gets reward 5.
			for (int i = 3; i < openingGiftIndex; i++) {
				giftObjects [i - 3].GetComponent<Animator> ().SetBool ("AlreadyOpened", true);
				giftObjects [i - 3].transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = rewardsImages [i];
			}

			giftObjects [openingGiftIndex - 3].transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = rewardsImages [openingGiftIndex];
		}

		camerasAnimator.SetTrigger ("daily_rewards_start");

		for (int i = 0; i < islands.Length; i++) {
			// Re-rolls each island after the first until it sits at least 10 units from the
			// previous one.
			do {
				islands[i].transform.localPosition = new Vector3(islands[i].transform.localPosition.x, Random.Range(bottomIslandBorder, topIslandBorder), islands[i].transform.localPosition.z);
				if (i == 0) {
					break;
				}
			} while (Mathf.Abs(islands[i].transform.localPosition.y - islands[i - 1].transform.localPosition.y) < 10);
			// Maps the height to the range -1 to 1 within the band; Update then uses this value as
			// a phase.
			islandPositions[i] = (islands[i].transform.localPosition.y - bottomIslandBorder - islandDelta) / islandDelta;
			if (Random.Range(0, 2) == 0) {
				orientations[i] = true;
			} else {
				orientations[i] = false;
			}
		}
	}

	// Update is called once per frame
	void Update () {

		for (int i = 0; i < islands.Length; i++) {
			// The phase grows by 0.6 per second, and sin(phase·π/2) repeats every 4 phase units,
			// so each island completes a bob about every 6.7 s between the two borders.
			islandPositions[i] += Time.deltaTime / 2f * 1.2f;
			islands[i].transform.localPosition = new Vector3 (islands [i].transform.localPosition.x, Mathf.Sin (islandPositions[i] * Mathf.PI / 2f) * islandDelta + bottomIslandBorder + islandDelta, islands [i].transform.localPosition.z);
		}

		if (!giftOpened) {
			tapTitleScale += Time.deltaTime * 1.4f;
			tapTitle.transform.localScale = new Vector3( 1f + Mathf.Sin(tapTitleScale) * 0.1f, 1f + Mathf.Sin(tapTitleScale) * 0.1f, 1f);
			lightIntense += Time.deltaTime;
			float lightSin = Mathf.Sin(lightIntense) * 0.3f;
			// Before opening, the glow pulses between alpha 0.4 and 1 and the island highlights
			// pulse between 0.1 and 1.
			light.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.7f + lightSin);
			foreach (GameObject island in islands) {
				island.transform.GetChild(1).GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.55f + lightSin * 1.5f);
			}

		} else {
			claimButtonScale += Time.deltaTime * 3.5f;
			claimButton.transform.localScale = new Vector3( 1.2f + Mathf.Sin(claimButtonScale) * 0.02f, 1.2f + Mathf.Sin(claimButtonScale) * 0.02f, 1f);
			// After opening, the prompt shrinks at 1.8 per second and snaps to 0 rather than going
			// negative. The glow fades at 0.5 per second, and island 0's highlight alpha drives
			// the fade of every island highlight.
			if (tapTitle.transform.localScale.x > 0) {
				if (tapTitle.transform.localScale.x < Time.deltaTime * 1.8f) {
					tapTitle.transform.localScale = new Vector3(0f, 0f, 1);
				} else {
					tapTitle.transform.localScale = new Vector3(tapTitle.transform.localScale.x - Time.deltaTime * 1.8f, tapTitle.transform.localScale.y - Time.deltaTime * 1.8f, 1);
				}
			}
			if (light.GetComponent<SpriteRenderer>().color.a > 0) {
				float newAlpha = light.GetComponent<SpriteRenderer>().color.a - Time.deltaTime / 2f;
				if (newAlpha < 0) {
					newAlpha = 0;
				}
				light.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, newAlpha);
			}
			if (islands[0].transform.GetChild(1).GetComponent<SpriteRenderer>().color.a > 0) {
				float newAlpha = islands[0].transform.GetChild(1).GetComponent<SpriteRenderer>().color.a - Time.deltaTime / 2f;
				if (newAlpha < 0) {
					newAlpha = 0;
				}

				foreach (GameObject island in islands) {
					island.transform.GetChild(1).GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, newAlpha);
				}
			}
		}
	}

	public void OpenGift() {
		giftOpened = true;

		// Uses the same slot mapping as Start: stages 4 to 6 use slot stage − 3.
		if (openingGiftIndex >= 4) {
			giftObjects [openingGiftIndex - 3].GetComponent<Animator> ().SetBool ("Opened", true);
		} else {
			giftObjects [openingGiftIndex].GetComponent<Animator> ().SetBool ("Opened", true);
		}
		// Reward images and texts are indexed by stage, so both arrays need seven entries.
		congratulationsWindow.transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = rewardsImages [openingGiftIndex];

		congratulationsWindow.transform.GetChild (1).GetComponent<TextMesh> ().text = "you recieved " + rewardsTexts [openingGiftIndex];
		tapCatcher.SetActive (false);
		claimButton.GetComponent<Animator> ().SetBool ("Opened", true);

		SoundManager.main.PlayEverydayGift ();
	}

	public void Claim() {

		StartCoroutine (MoveWorldFromRewards ());

		// Coins by stage 0 to 6: 3, 5, 7, 10, 15, 20, 25.
		if (openingGiftIndex == 0) {
			ShopManager.main.AddCoins (3);
		} else if (openingGiftIndex == 1) {
			ShopManager.main.AddCoins (5);
		} else if (openingGiftIndex == 2) {
			ShopManager.main.AddCoins (7);
		} else if (openingGiftIndex == 3) {
			ShopManager.main.AddCoins (10);
		} else if (openingGiftIndex == 4) {
			ShopManager.main.AddCoins (15);
		} else if (openingGiftIndex == 5) {
			ShopManager.main.AddCoins (20);
		} else if (openingGiftIndex == 6) {
			ShopManager.main.AddCoins (25);
		}

		// Saving today's date and stage makes the next Start exit on the same day and continue the
		// streak the following day.
		SPlayerPrefs.SetInt ("last_reward_day", DailyRewards.currentDate.Day);
		SPlayerPrefs.SetInt ("last_reward_month", DailyRewards.currentDate.Month);
		SPlayerPrefs.SetInt ("last_reward_year", DailyRewards.currentDate.Year);
		SPlayerPrefs.SetInt ("last_reward_stage", openingGiftIndex);
		SPlayerPrefs.Save ();
	}

	private System.Collections.IEnumerator MoveWorldFromRewards() {

		// Fades to black at 2.4 per second (about 0.42 s). While the screen is hidden it switches
		// the cameras and opens the menu and congratulation window, then fades back in after one
		// frame.
		while (fade.color.a < 1) {
			if (fade.color.a + Time.deltaTime * 2.4f < 1) {
				fade.color = new Color (0f, 0f, 0f, fade.color.a + Time.deltaTime * 2.4f);
			} else {
				fade.color = new Color (0f, 0f, 0f, 1);
			}
			yield return null;
		}

		camerasAnimator.SetTrigger ("daily_rewards_end");
		mainMenu.SetActive (true);
		congratulationsWindow.SetActive (true);

		yield return null;

		while (fade.color.a > 0) {
			if (fade.color.a - Time.deltaTime * 2.4f > 0) {
				fade.color = new Color (0f, 0f, 0f, fade.color.a - Time.deltaTime * 2.4f);
			} else {
				fade.color = new Color (0f, 0f, 0f, 0);
			}
			yield return null;
		}
	}

	public void Share() {
		PluginsManager.Instance.ShareWP8 ("I recieved " + rewardsTexts [openingGiftIndex]);
	}

	public void CloseCongWindow() {
		congratulationsWindow.SetActive(false);

        int countUntilBuyWindow = SPlayerPrefs.GetInt("launch_count_coming_soon", 0);
        // Shows the full-version offer on the first close and the eleventh, since the counter is
        // raised after each check.
        if (countUntilBuyWindow == 0 || countUntilBuyWindow == 10)
        {
            UIManager.instant.ShowBuyFullVersion();
        }
        SPlayerPrefs.SetInt("launch_count_coming_soon", countUntilBuyWindow + 1);

        DisableDailyRewards();
    }

    public void DisableDailyRewards()
    {
        moreGames.SetActive(true);//Enable more games,
        mainMenu.SetActive(true);//enable all menu
        light.SetActive(false);//and disable light.
        // Setting dateChecked releases any Start still waiting on it, before the object is
        // destroyed.
        dateChecked = true;//and say that date already checked!

        Destroy(gameObject);//And finnaly destroy object.
    }
}
