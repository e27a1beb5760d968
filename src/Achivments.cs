/*
 * Tracks per-level task progress for meters, coins, battery, obstacles and taps against the
 * targets in levelsData, stores the counters in SPlayerPrefs, and pushes task text, completion
 * state and a progress score to every LevelWindow. Awake sets worked from the tutorial flag and
 * calls Init, which loads the level data and saved state and then builds the three UI slots
 * through SetUIData. Update reacts to each change of Logic.main.distanceLenght: it counts meters,
 * announces reached targets and sets LevelIsUp after three completions. ChekTask then calls
 * LevelUp once the character has died. A level's tasks are its non-zero targets, taken in the
 * fixed order meters, coins, battery, obstacles, taps, and a task's position among them is the
 * slot number that the skip flags and UI fields use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Achivments: MonoBehaviour {

	/// <summary>
	/// Key of a completion flag kept apart from the level counters; no method in this class clears
	/// it.
	/// </summary>
	private const string PREFS_METERS_TASK_5000 = "task5000m";
	public TextMesh gameOutputText;
	/// <summary>
	/// Static access point, pointed at whichever instance last ran Init.
	/// </summary>
	public static Achivments main;
	private DataReader dataReader;
	private List<LevelData> levelsData;

	public int TestLevel;

	/// <summary>
	/// Zero-based index into levelsData, stored under "Current_Level"; the windows receive it plus
	/// one.
	/// </summary>
	public int currentLevel;

	public LevelWindow[] windows;
	/// <summary>
	/// Per-kind flags that make ShovAchivmentsUI count and announce each reached target only once
	/// per level. LevelUp and ResetData clear them, and SetUIData sets them for targets that are
	/// already met.
	/// </summary>
	private bool taskMetersCompleted = false;
	private bool taskCoinsCompleted = false;
	private bool taskBattaryCompleted = false;
	private bool taskObstaclesCompleted = false;
	private bool taskTapsCompleted = false;
	/// <summary>
	/// Last distance value seen by Update. meters grows by one for each change of
	/// Logic.main.distanceLenght, not by the size of the change, so a jump from 10 to 15 in one
	/// frame adds 1.
	/// </summary>
	private int metersBuf = 0;
	private int meters = 0;
	public int coins = 0;
	public int obstacles = 0;
	public int battary = 0;
	public int taps = 0;
	/// <summary>
	/// Set by CheckCompleted after three completions; while it is true ShovAchivmentsUI does
	/// nothing, and nothing in this class sets it back to false.
	/// </summary>
	public bool LevelIsUp = false;
	public int fadeMeters;
    private string coinsCount = string.Empty;
    private string distance = string.Empty;
	/// <summary>
	/// Unlocks counted by ShovAchivmentsUI and kept under "completedCounter"; CheckCompleted zeroes
	/// it once it reaches 3.
	/// </summary>
	private int completedCounter = 0;
	private bool[] tasksCompleted;
	/// <summary>
	/// True when "Tutorial_Completed" is non-zero at Awake; it gates both meter counting and
	/// SaveData.
	/// </summary>
	public bool worked;
	/// <summary>
	/// Score built by CalculateProgress, sent to the windows and written by SaveData.
	/// </summary>
	private int levelProgress;
	public bool taskSkiped = false;
	/// <summary>
	/// Weighted count of skips: SkipTask adds 4 for slot 1 and 3 for slots 2 and 3, the same
	/// weights CalculateProgress adds to levelProgress.
	/// </summary>
	public int taskSkipedCount = 0;
	private int level;
	private string currentDistance;
	private string coinsStatus;
	private int currentLv;
	/// <summary>
	/// Text and completion state of UI slots 1 to 3, written by SetToFild and passed unchanged to
	/// every window.
	/// </summary>
	private string textOutput_1;
	private string textOutput_2;
	private string textOutput_3;
	private bool completed_1;
	private bool completed_2;
	private bool completed_3;
	/// <summary>
	/// Skip flags per slot, not per task kind, stored as "Task_Skipped_1" to "Task_Skipped_3".
	/// </summary>
	public bool task_skipped_1 = false;
	public bool task_skipped_2 = false;
	public bool task_skipped_3 = false;

	void ReadData()
	{
		currentLevel = SPlayerPrefs.GetInt ("Current_Level", 0);
		meters = SPlayerPrefs.GetInt ("Achivments_Meters", 0);
		coins = SPlayerPrefs.GetInt ("Achivments_Coins", 0);
		obstacles = SPlayerPrefs.GetInt ("Achivments_Obstacles", 0);
		battary = SPlayerPrefs.GetInt ("Achivments_Battary", 0);
		taps = SPlayerPrefs.GetInt ("Achivments_Taps", 0);
		fadeMeters = SPlayerPrefs.GetInt ("Achivments_FadeMeters", 0);
		// Any positive stored value counts as skipped.
		if (SPlayerPrefs.GetInt ("Task_Skipped_1", 0) > 0) {
			task_skipped_1 = true;
		} else {
			task_skipped_1 = false;
		}
		if (SPlayerPrefs.GetInt ("Task_Skipped_2", 0) > 0) {
			task_skipped_2 = true;
		} else {
			task_skipped_2 = false;
		}
		if (SPlayerPrefs.GetInt ("Task_Skipped_3", 0) > 0) {
			task_skipped_3 = true;
		} else {
			task_skipped_3 = false;
		}
	}

	void SaveData()
	{
		// Before the tutorial is done nothing is written, so counters gathered in that state are
		// never stored.
		if (!worked) {
			return;
		}
		SPlayerPrefs.SetInt ("Current_level_Progress", levelProgress);
		SPlayerPrefs.SetInt ("Current_Level", currentLevel);
		SPlayerPrefs.SetInt ("Achivments_Meters", meters);
		SPlayerPrefs.SetInt ("Achivments_Coins", coins);
		SPlayerPrefs.SetInt ("Achivments_Obstacles", obstacles);
		SPlayerPrefs.SetInt ("Achivments_Battary", battary);
		SPlayerPrefs.SetInt ("Achivments_Taps", taps);
		SPlayerPrefs.SetInt ("Achivments_FadeMeters", fadeMeters);
		SPlayerPrefs.Save ();
	}

	/// <summary>
	/// Zeroes every counter, completion flag and skip flag in memory and clears the stored skip
	/// keys; currentLevel, completedCounter and LevelIsUp are left as they are. With save true the
	/// counters go through SaveData, which writes only when worked is true.
	/// </summary>
	void ResetData(bool save)
	{
		meters = 0;
		coins = 0;
		obstacles = 0;
		battary = 0;
		taps = 0;
		fadeMeters = 0;
		completed_1 = false;
		completed_2 = false;
		completed_3 = false;
		task_skipped_1 = false;
		task_skipped_2 = false;
		task_skipped_3 = false;
		taskMetersCompleted = false;
		taskCoinsCompleted = false;
		taskBattaryCompleted = false;
		taskObstaclesCompleted = false;
		taskTapsCompleted = false;
		taskSkipedCount = 0;
		SPlayerPrefs.SetInt ("Task_Skipped_1", 0);
		SPlayerPrefs.SetInt ("Task_Skipped_2", 0);
		SPlayerPrefs.SetInt ("Task_Skipped_3", 0);
		if (save) {
			SaveData();
		}
	}

	/// <summary>
	/// Static, so it can be called without an instance; it stores 1 under the flag key and saves at
	/// once.
	/// </summary>
	public static void CompleteMetersTask5000()
    {
        SPlayerPrefs.SetInt(PREFS_METERS_TASK_5000, 1);
        SPlayerPrefs.Save();
    }

    public static bool IsCompleteMetersTask5000()
    {
        return (SPlayerPrefs.GetInt(PREFS_METERS_TASK_5000) > 0);
    }

	/// <summary>
	/// Clears stored progress and level, and the in-memory counters and flags with them.
	/// </summary>
	public void FullReset()
	{
		// ResetData(false) clears memory only. The explicit writes that follow zero the stored
		// keys and save even when worked is false, which SaveData would not do.
		ResetData (false);
		levelProgress = 0;
		currentLevel = 0;
		SPlayerPrefs.SetInt ("Current_level_Progress", 0);
		SPlayerPrefs.SetInt ("Current_Level", 0);
		SPlayerPrefs.SetInt ("Achivments_Meters", 0);
		SPlayerPrefs.SetInt ("Achivments_Coins", 0);
		SPlayerPrefs.SetInt ("Achivments_Obstacles", 0);
		SPlayerPrefs.SetInt ("Achivments_Battary", 0);
		SPlayerPrefs.SetInt ("Achivments_Taps", 0);
		SPlayerPrefs.SetInt ("Achivments_FadeMeters", 0);
		SPlayerPrefs.Save ();
	}
	void OnDestroy()
	{
		SaveData ();
	}
	static void ResetAchivments()
	{
	}

	void Awake()
	{
		// worked is read only here, so a tutorial finished during the session takes effect at the
		// next Awake.
		if (SPlayerPrefs.GetInt ("Tutorial_Completed", 0) == 0) {
			worked = false;
		} else {
			worked = true;
		}
		Init ();
		// Loaded here rather than in ReadData, so ReInit and LevelUp, which both rerun parts of
		// the setup, keep the in-memory count.
		completedCounter = SPlayerPrefs.GetInt ("completedCounter", 0);
	}

	/// <summary>
	/// ReadData must come before SetUIData, because it sets currentLevel and the counters that
	/// SetUIData indexes and compares. currentLevel must also be below the number of loaded levels,
	/// or the list lookup throws.
	/// </summary>
	void Init()
	{
		// A slot for each of the five task kinds; ChekTask reads the three shown.
		tasksCompleted = new bool[5];
		metersBuf = 0;
		main = this;
		dataReader = new DataReader ();
		levelsData = dataReader.GetLevelsData ();
		ReadData ();
		SetUIData ();
	}
	
	public void ReInit()
	{
		// The zeroed counters are saved only when worked is true. Otherwise ReadData inside Init
		// reloads the previously stored counters, while the skip keys have just been zeroed.
		ResetData (true);
		Debug.Log(currentLevel + " !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
		Debug.Log ("ReInit");
		completed_1 = completed_2 = completed_3 = false;
		taskSkipedCount = 0;
		Init ();
	}
	/// <summary>
	/// Advances to the next level: it stores the new index and saves right away, reports it to
	/// AnalyticsTracker, then zeroes the counters and skip flags through ResetData(true). It
	/// neither clears LevelIsUp nor rebuilds the slot texts; ChekTask calls SetUIData afterwards.
	/// </summary>
	public void LevelUp()
	{
		taskMetersCompleted = false;
		taskCoinsCompleted = false;
		taskBattaryCompleted = false;
		taskObstaclesCompleted = false;
		taskTapsCompleted = false;

		currentLevel++;
		SPlayerPrefs.SetInt ("Current_Level", currentLevel);
		SPlayerPrefs.Save ();

		AnalyticsTracker.Instance.LevelCompleted(currentLevel);

		Debug.Log ("Level up!");
		ResetData (true);
	}

	void Update()
	{
		// Work happens only on frames where the distance has changed.
		if (metersBuf != Logic.main.distanceLenght) {
			metersBuf = Logic.main.distanceLenght;
			// achivments logic
			if (worked) {
				meters++;
			}
			// During the tutorial the counters are zeroed on every distance change, so progress
			// starts from zero once the tutorial ends.
			if (Game.instance.TutorialCompleted == 1) {
				ShovAchivmentsUI ();
				CheckCompleted ();
			} else {
				ResetData (false);
			}
		}
	}

	/// <summary>
	/// Shows the text on gameOutputText for three seconds. Each call schedules its own hide, so a
	/// second message shown within that time disappears when the first call's timer fires.
	/// </summary>
	public void ShowAchivmentUnlockMessege(string text)
	{
		SoundManager.main.PlayAchivment ();
		gameOutputText.text = text;
		gameOutputText.gameObject.SetActive (true);
		// Invoke finds the method by its name, so renaming DisableOutputText stops the hide.
		Invoke ("DisableOutputText", 3.0f);
	}

	void DisableOutputText()
	{
		gameOutputText.gameObject.SetActive (false);
	}

	/// <summary>
	/// For each non-zero target, in slot order, detects the first time its counter reaches the
	/// target. It then shows an unlock message unless that slot was skipped, sets the kind's flag
	/// and LevelWindow.somethingCompleded, and counts the completion in completedCounter, saving it
	/// at once. Example: targets of meters 500, coins 0, battery 3, obstacles 0 and taps 10 give
	/// slots meters 0, battery 1 and taps 2; with task_skipped_2 set, reaching 3 batteries is
	/// counted without a message.
	/// </summary>
	void ShovAchivmentsUI()
	{
		if (LevelIsUp) {
			return;
		}
		// Zero-based slot position, advanced only for non-zero targets.
		int levelCounter = 0;
		if (levelsData [currentLevel].meters != 0) {
			string prefix = "0 of ";
			bool UI = false;
			prefix = meters.ToString () + " of ";
			UI = levelsData [currentLevel].meters <= meters;
			if (UI && !taskMetersCompleted) {
				// A skipped slot still counts toward completedCounter when its target is reached;
				// only the message is suppressed.
				if ((task_skipped_1 && levelCounter == 0) || (task_skipped_2 && levelCounter == 1)
					|| (task_skipped_3 && levelCounter == 2)) {
					// skip
				} else {
					ShowAchivmentUnlockMessege ("Unlocked! <color=#ffffff>Meters: " + prefix + levelsData [currentLevel].meters.ToString () + "</color>");
				}
				taskMetersCompleted = true;
				LevelWindow.somethingCompleded = true;
				completedCounter++;
				SPlayerPrefs.SetInt ("completedCounter", completedCounter);
				SPlayerPrefs.Save ();
			}
			levelCounter++;
		}
		if (levelsData [currentLevel].coins != 0) {
			string prefix = "0 of ";
			bool UI = false;
			prefix = coins.ToString () + " of ";
			UI = levelsData [currentLevel].coins <= coins;

			if (UI && !taskCoinsCompleted) {
				if ((task_skipped_1 && levelCounter == 0) || (task_skipped_2 && levelCounter == 1)
					|| (task_skipped_3 && levelCounter == 2)) {
					// skip
				} else {
					ShowAchivmentUnlockMessege ("Unlocked! <color=#ffffff>Coins: " + prefix + levelsData [currentLevel].coins.ToString () + "</color>");
				}
				taskCoinsCompleted = true;
				LevelWindow.somethingCompleded = true;
				completedCounter++;
				SPlayerPrefs.SetInt("completedCounter", completedCounter);
				SPlayerPrefs.Save ();
			}
			levelCounter++;
		}
		if (levelsData [currentLevel].battaryCharger != 0) {
			string prefix = "0 of ";
			bool UI = false;
			prefix = battary.ToString () + " of ";
			UI = levelsData [currentLevel].battaryCharger <= battary;
			if (UI && !taskBattaryCompleted) {
				if ((task_skipped_1 && levelCounter == 0) || (task_skipped_2 && levelCounter == 1)
					|| (task_skipped_3 && levelCounter == 2)) {
					// skip
				} else {
					ShowAchivmentUnlockMessege ("Unlocked! <color=#ffffff>Battery: " + prefix + levelsData [currentLevel].battaryCharger.ToString () + "</color>");
				}
				taskBattaryCompleted = true;
				LevelWindow.somethingCompleded = true;
				completedCounter++;
				SPlayerPrefs.SetInt ("completedCounter", completedCounter);
				SPlayerPrefs.Save ();
			}
			levelCounter++;
		}
		if (levelsData [currentLevel].obstacles != 0) {
			string prefix = "0 of ";
			bool UI = false;
			prefix = obstacles.ToString () + " of ";
			UI = levelsData [currentLevel].obstacles <= obstacles;
			if (UI && !taskObstaclesCompleted) {
				if ((task_skipped_1 && levelCounter == 0) || (task_skipped_2 && levelCounter == 1)
					|| (task_skipped_3 && levelCounter == 2)) {
					// skip
				} else {
					ShowAchivmentUnlockMessege ("Unlocked! <color=#ffffff>Obstacles: " + prefix + levelsData [currentLevel].obstacles.ToString () + "</color>");
				}
				taskObstaclesCompleted = true;
				LevelWindow.somethingCompleded = true;
				completedCounter++;
				SPlayerPrefs.SetInt ("completedCounter", completedCounter);
				SPlayerPrefs.Save ();
			}
			levelCounter++;
		}
		if (levelsData [currentLevel].taps != 0) {
			string prefix = "0 of ";
			bool UI = false;
			prefix = taps.ToString () + " of ";
			UI = levelsData [currentLevel].taps <= taps;
			if (UI && !taskTapsCompleted) {
				if ((task_skipped_1 && levelCounter == 0) || (task_skipped_2 && levelCounter == 1)
					|| (task_skipped_3 && levelCounter == 2)) {
					// skip
				} else {
					ShowAchivmentUnlockMessege ("Unlocked! <color=#ffffff>Taps: " + prefix + levelsData [currentLevel].taps.ToString () + "</color>");
				}
				taskTapsCompleted = true;
				LevelWindow.somethingCompleded = true;
				completedCounter++;
				SPlayerPrefs.SetInt ("completedCounter", completedCounter);
				SPlayerPrefs.Save ();
			}
			levelCounter++;
		}
	}

	/// <summary>
	/// Three counted completions end the level's run: the counter goes back to zero in memory and
	/// in storage, and LevelIsUp stops further unlock checks.
	/// </summary>
	void CheckCompleted()
	{
		if (completedCounter >= 3) {
			completedCounter = 0;
			SPlayerPrefs.SetInt ("completedCounter", 0);
			SPlayerPrefs.Save ();
			LevelIsUp = true;
		}
	}

	/// <summary>
	/// Builds levelProgress from per-task bands: meters scores 0 to 4 and every other kind 0 to 3,
	/// so a level with meters and two other tasks tops out at 4 + 3 + 3 = 10. A skipped slot scores
	/// nothing in its band and gets a fixed bonus by slot number instead. During the tutorial the
	/// method returns and leaves levelProgress unchanged.
	/// </summary>
	void CalculateProgress()
	{
		if (Game.instance.TutorialCompleted == 0) {
			return;
		}
		int metersPercent = 0;
		int coinsPercent = 0;
		int battaryPercent = 0;
		int obstaclesPercent = 0;
		int tapsPercent = 0;
		int counter = 0;

		if (levelsData [currentLevel].meters != 0) {
			if ((counter == 0 && task_skipped_1) || (counter == 1 && task_skipped_2) || (counter == 2 && task_skipped_3)) {
				// skip
			} else {
				float percent;
				// Meters bands by ratio: under 0.25 or zero meters scores 0, 0.25 to 0.5 scores 1,
				// above 0.5 up to 0.75 scores 2, above 0.75 scores 3, and reaching the target
				// scores 4. For a target of 400 and 250 meters, the ratio 0.625 gives 2.
				if (levelsData [currentLevel].meters > meters) {
					if (meters != 0) {
						percent = (float)meters / (float)levelsData [currentLevel].meters;
						if (percent >= 0.25f && percent <= 0.5f) {
							metersPercent = 1;
						} else if (percent >= 0.5f && percent <= 0.75f) {
							metersPercent = 2;
						} else if (percent >= 0.75f) {
							metersPercent = 3;
						}
					}
				} else {
					metersPercent = 4;
				}
			}
			counter++;
		}
		if (levelsData [currentLevel].coins != 0) {
			if ((counter == 0 && task_skipped_1) || (counter == 1 && task_skipped_2) || (counter == 2 && task_skipped_3)) {
				// skip
			} else {
				// Other kinds: a ratio under 0.33 scores 0, 0.33 to 0.66 scores 1, above 0.66
				// scores 2, and reaching the target scores 3; 20 of 30 coins is about 0.667 and
				// scores 2. The target is non-zero here, so the division is defined.
				if (levelsData [currentLevel].coins > coins) {
					float percent = (float)coins / (float)levelsData [currentLevel].coins;
					if (percent >= 0.33f && percent <= 0.66f) {
						coinsPercent = 1;
					} else if (percent >= 0.66f) {
						coinsPercent = 2;
					}
				} else {
					coinsPercent = 3;
				}
			}
			counter++;
		}
		if (levelsData [currentLevel].battaryCharger != 0) {
			if ((counter == 0 && task_skipped_1) || (counter == 1 && task_skipped_2) || (counter == 2 && task_skipped_3)) {
				// skip
			} else {
				if (levelsData [currentLevel].battaryCharger > battary) {
					float percent = (float)battary / (float)levelsData [currentLevel].battaryCharger;
					if (percent >= 0.33f && percent <= 0.66f) {
						battaryPercent = 1;
					} else if (percent >= 0.66f) {
						battaryPercent = 2;
					}
				} else {
					battaryPercent = 3;
				}
			}
			counter++;
		}
		if (levelsData [currentLevel].obstacles != 0) {
			if ((counter == 0 && task_skipped_1) || (counter == 1 && task_skipped_2) || (counter == 2 && task_skipped_3)) {
				// skip
			} else {
				if (levelsData [currentLevel].obstacles > obstacles) {
					float percent = (float)obstacles / (float)levelsData [currentLevel].obstacles;
					if (percent >= 0.33f && percent <= 0.66f) {
						obstaclesPercent = 1;
					} else if (percent >= 0.66f) {
						obstaclesPercent = 2;
					}
				} else {
					obstaclesPercent = 3;
				}
			}
			counter++;
		}
		if (levelsData [currentLevel].taps != 0) {
			if ((counter == 0 && task_skipped_1) || (counter == 1 && task_skipped_2) || (counter == 2 && task_skipped_3)) {
				// skip
			} else {
				if (levelsData [currentLevel].taps > taps) {
					float percent = (float)taps / (float)levelsData [currentLevel].taps;
					if (percent >= 0.33f && percent <= 0.66f) {
						tapsPercent = 1;
					} else if (percent >= 0.66f) {
						tapsPercent = 2;
					}
				} else {
					tapsPercent = 3;
				}
			}
			counter++;
		}

		levelProgress = metersPercent + coinsPercent + battaryPercent 
			+ obstaclesPercent + tapsPercent;
		
		// The bonus follows the slot, not the kind: slot 1 adds 4 even when it holds coins, whose
		// own band tops out at 3.
		if (task_skipped_1) {
			levelProgress += 4;
		}
		if (task_skipped_2) {
			levelProgress += 3;
		}
		if (task_skipped_3) {
			levelProgress += 3;
		}
	}

    /// <summary>
    /// Marks slot num (1 to 3) as done by choice: it sets and saves the slot's skip flag, adds the
    /// slot's weight to taskSkipedCount, shows the slot as full through SetTaskDataAfterSkip and
    /// refreshes every window. Any other num skips the switch but still sets the shared flags and
    /// refreshes.
    /// </summary>
    public void SkipTask(int num)
    {
        switch (num)
        {
            case 1:
                completed_1 = true;
                task_skipped_1 = true;
                SPlayerPrefs.SetInt("Task_Skipped_1", 1);
                SPlayerPrefs.Save();
                taskSkipedCount += 4;
                break;
            case 2:
                completed_2 = true;
                task_skipped_2 = true;
                SPlayerPrefs.SetInt("Task_Skipped_2", 1);
                SPlayerPrefs.Save();
                taskSkipedCount += 3;
                break;
            case 3:
                completed_3 = true;
                task_skipped_3 = true;
                SPlayerPrefs.SetInt("Task_Skipped_3", 1);
                SPlayerPrefs.Save();
                taskSkipedCount += 3;
                break;
        }
		LevelWindow.somethingCompleded = true;
		taskSkiped = true;
        Debug.LogError("Try skip task, num: " + num);
		SetTaskDataAfterSkip (num);

		UpadateWindowUIData ();
    }

	/// <summary>
	/// Finds the task in slot num by counting non-zero targets in kind order, marks it complete and
	/// writes its text as target over target, such as "Coins: 30 / 30". When num is above the
	/// level's task count, nothing is written.
	/// </summary>
	void SetTaskDataAfterSkip(int num)
	{
		int t = 0;
		String tText = "XUI TAM!!!!!!!!";

		if (levelsData [currentLevel].meters != 0) {
			t++;

			if (t == num) {
				
				bool completed = true;

				// t runs from 1 to 5 here, which stays inside the five-entry array.
				tasksCompleted [t - 1] = true;
				tText = "Meters: " + levelsData [currentLevel].meters + " / " +
				levelsData [currentLevel].meters.ToString ();

				SetToFild (t, tText, completed);
			}
		}
		if (levelsData [currentLevel].coins != 0) {
			
			t++;

			if (t == num) {
				
				bool completed = true;

				tasksCompleted [t - 1] = true;

				tText = "Coins: " + levelsData [currentLevel].coins.ToString() + " / " +
				levelsData [currentLevel].coins.ToString();

				SetToFild (t, tText, completed);
			}
		}
		if (levelsData [currentLevel].battaryCharger != 0) {
			
			t++;
			if (t == num) {
				
				bool completed = true;

				tasksCompleted [t - 1] = true;

				tText = "Battery: " + levelsData [currentLevel].battaryCharger.ToString() + " / " +
				levelsData [currentLevel].battaryCharger.ToString();
				
				SetToFild (t, tText, completed);
			}
		}
		if (levelsData [currentLevel].obstacles != 0) {
			
			t++;
			if (t == num) {
				
				bool completed = true;

				tasksCompleted [t-1] = true;

				tText = "Obstacles: " + levelsData [currentLevel].obstacles.ToString() + " / " +
				levelsData [currentLevel].obstacles.ToString();

				SetToFild(t, tText, completed);
			}
		}
		if (levelsData [currentLevel].taps != 0) {
			
			t++;
			if (t == num) {
				
				bool completed = true;

				tasksCompleted [t - 1] = true;

				tText = "Taps: " + levelsData [currentLevel].taps.ToString() + " / " +
				levelsData [currentLevel].taps.ToString();
				
				SetToFild (t, tText, completed);
			}
		}
		Debug.LogError(tText);
	}

	void CreateDataAftrDead()
	{
		
	}

	/// <summary>
	/// Rebuilds the slot texts and completion flags from the counters, then pushes them to the
	/// windows. The shown count is capped at the target, and a skipped slot shows as full: with a
	/// coins target of 30, either 45 coins or a skip shows "Coins: 30 / 30", while 12 coins shows
	/// "Coins: 12 / 30". Setting the kind flag for a met target keeps ShovAchivmentsUI from
	/// announcing it again after a reload.
	/// </summary>
	public void SetUIData()
	{
		// One-based number shown in the windows.
		level = currentLevel + 1;
		int taskCounter = 1;
		if (levelsData [currentLevel].meters != 0) {
			bool skiped = false;
			if (taskCounter == 1 && task_skipped_1) {
				skiped = true;
			}
			if (taskCounter == 2 && task_skipped_2) {
				skiped = true;
			}
			if (taskCounter == 3 && task_skipped_3) {
				skiped = true;
			}
			string prefix = "0" + " / ";
			bool completed = false;
			if (meters > levelsData [currentLevel].meters || skiped) {
				prefix = levelsData [currentLevel].meters.ToString () + " / ";
			} else {
				prefix = meters.ToString () + " / ";
			}
			completed = levelsData [currentLevel].meters <= meters;
			if (skiped) {
				completed = true;
			}
			if (completed) {
				tasksCompleted [taskCounter - 1] = true;
				if (!taskMetersCompleted) {
					taskMetersCompleted = true;
				}
			} else {
				tasksCompleted [taskCounter - 1] = false;
			}
			// While the tutorial runs, the slot shows zero and not completed, even though
			// tasksCompleted above still follows the counters.
			if (Game.instance.TutorialCompleted == 1) {
				SetToFild (taskCounter, "Meters: " + prefix + levelsData [currentLevel].meters.ToString (), completed);
			} else {
				SetToFild (taskCounter, "Meters:  0 / " + levelsData [currentLevel].meters.ToString (),false);
			}
			taskCounter++;
		}
		if (levelsData [currentLevel].coins != 0) {
			bool skiped = false;
			if (taskCounter == 1 && task_skipped_1) {
				skiped = true;
			}
			if (taskCounter == 2 && task_skipped_2) {
				skiped = true;
			}
			if (taskCounter == 3 && task_skipped_3) {
				skiped = true;
			}
			string prefix = "0" + " / ";
			bool completed = false;
			if (coins > levelsData [currentLevel].coins || skiped) {
				prefix = levelsData [currentLevel].coins.ToString () + " / ";
			} else {
				prefix = coins.ToString () + " / ";
			}
			completed = levelsData [currentLevel].coins <= coins;
			if (skiped) {
				completed = true;
			}
			if (completed) {
				tasksCompleted [taskCounter - 1] = true;
				if (!taskCoinsCompleted) {
					taskCoinsCompleted = true;
				}
			} else {
				tasksCompleted [taskCounter - 1] = false;
			}
			if (Game.instance.TutorialCompleted == 1) {
				SetToFild (taskCounter, "Coins: " + prefix + levelsData [currentLevel].coins.ToString (), completed);
			} else {
				SetToFild (taskCounter, "Coins: 0 / " + levelsData [currentLevel].coins.ToString (), false);
			}
			taskCounter++;
		}
		if (levelsData [currentLevel].battaryCharger != 0) {
			bool skiped = false;
			if (taskCounter == 1 && task_skipped_1) {
				skiped = true;
			}
			if (taskCounter == 2 && task_skipped_2) {
				skiped = true;
			}
			if (taskCounter == 3 && task_skipped_3) {
				skiped = true;
			}
			string prefix = "0" + " / ";
			bool completed = false;
			if (battary > levelsData [currentLevel].battaryCharger || skiped) {
				prefix = levelsData [currentLevel].battaryCharger.ToString () + " / ";
			} else {
				prefix = battary.ToString () + " / ";	
			}
			completed = levelsData [currentLevel].battaryCharger <= battary;
			if (skiped) {
				completed = true;
			}
			if (completed) {
				tasksCompleted [taskCounter - 1] = true;
				if (!taskBattaryCompleted) {
					taskBattaryCompleted = true;
				}
			} else {
				tasksCompleted [taskCounter - 1] = false;
			}
			if (Game.instance.TutorialCompleted == 1) {
				SetToFild (taskCounter, "Battery: " + prefix + levelsData [currentLevel].battaryCharger.ToString (), completed);
			} else {
				SetToFild (taskCounter, "Battery: 0 / " + levelsData [currentLevel].battaryCharger.ToString (), false);
			}
			taskCounter++;
		}
		if (levelsData [currentLevel].obstacles != 0) {
			bool skiped = false;
			if (taskCounter == 1 && task_skipped_1) {
				skiped = true;
			}
			if (taskCounter == 2 && task_skipped_2) {
				skiped = true;
			}
			if (taskCounter == 3 && task_skipped_3) {
				skiped = true;
			}
			string prefix = "0" + " / ";
			bool completed = false;
			if (obstacles > levelsData [currentLevel].obstacles || skiped) {
				prefix = levelsData [currentLevel].obstacles.ToString () + " / ";
			} else {
				prefix = obstacles.ToString () + " / ";	
			}
			completed = levelsData [currentLevel].obstacles <= obstacles;
			if (skiped) {
				completed = true;
			}
			if (completed) {
				tasksCompleted [taskCounter - 1] = true;
				if (!taskObstaclesCompleted) {
					taskObstaclesCompleted = true;
				}
			} else {
				tasksCompleted [taskCounter - 1] = false;
			}
			if (Game.instance.TutorialCompleted == 1) {
				SetToFild (taskCounter, "Obstacles: " + prefix + levelsData [currentLevel].obstacles.ToString (), completed);
			} else {
				SetToFild (taskCounter, "Obstacles: 0 / " + levelsData [currentLevel].obstacles.ToString (), false);
			}
			taskCounter++;
		}
		if (levelsData [currentLevel].taps != 0) {
			bool skiped = false;
			if (taskCounter == 1 && task_skipped_1) {
				skiped = true;
			}
			if (taskCounter == 2 && task_skipped_2) {
				skiped = true;
			}
			if (taskCounter == 3 && task_skipped_3) {
				skiped = true;
			}
			string prefix = "0" + " / ";
			bool completed = false;
			if (taps > levelsData [currentLevel].taps || skiped) {
				prefix = levelsData [currentLevel].taps + " / ";
			} else {
				prefix = taps.ToString () + " / ";	
			}
			completed = levelsData [currentLevel].taps <= taps;
			if (skiped) {
				completed = true;
			}
			if (completed) {
				tasksCompleted [taskCounter - 1] = true;
				if (!taskTapsCompleted) {
					taskTapsCompleted = true;
				}
			} else {
				tasksCompleted [taskCounter - 1] = false;
			}
			if (Game.instance.TutorialCompleted == 1) {
				SetToFild (taskCounter, "Taps: " + prefix + levelsData [currentLevel].taps.ToString (), completed);
			} else {
				SetToFild (taskCounter, "Taps: 0 /" + levelsData [currentLevel].taps.ToString (),false);
			}
			taskCounter++;
		}
		UpadateWindowUIData ();
	}

	/// <summary>
	/// Advances the level only when slots 1 to 3 are all complete and the character has died, so
	/// the change lands at the end of a run. The flags are cleared before LevelUp, and SetUIData
	/// refills them for the new level.
	/// </summary>
	public void ChekTask()
	{
		if (tasksCompleted [0] && tasksCompleted [1] && tasksCompleted [2]) {
			if (Game.instance.characterIsDied) {
				tasksCompleted [0] = tasksCompleted [1] = tasksCompleted [2] = false;
				LevelUp ();
				SetUIData ();
			}
		}
	}

	private void UpadateWindowUIData()
	{
		Debug.Log ("UpadateWindowUIData");
		// Progress is recalculated first, so the windows receive the current score.
		CalculateProgress ();
		for (int i = 0; i < windows.Length; i++) {
			windows[i].UpdateData(distance, coinsCount, 
				level, textOutput_1, textOutput_2, textOutput_3, 
				completed_1, completed_2, completed_3, levelProgress);
		}
	}

	/// <summary>
	/// Writes slot 1, 2 or 3 and ignores any other num, so the text of a fourth or fifth task never
	/// reaches the windows.
	/// </summary>
	private void SetToFild (int num, string data, bool competed)
	{

		switch (num) {
		case 1:
			{
				textOutput_1 = data;
				completed_1 = competed;
			}
			break;
		case 2:
			{
				textOutput_2 = data;
				completed_2 = competed;

			}
			break;
		case 3:
			{
				textOutput_3 = data;
				completed_3 = competed;

			}
			break;
		}
	}
}
