/*
 * Drives the level-progress window. UpdateData fills the distance, coin, level and three task
 * rows, then starts an animation that lights the children of progressParent one at a time on a 0.1
 * s Invoke chain. When the lit index reaches 10, the window records a level-up in its static
 * fields, shows the next level numbers at double size, has Achivments advance and refresh, and
 * eases the numbers back to the scale captured in Awake. OnEnable clears the segments, hides the
 * fade backdrop so Update can bring it back while fadeUp is set, and asks
 * Achivments.main.SetUIData to refresh.
 */
using UnityEngine;

public class LevelWindow : MonoBehaviour
{
    public bool fadeUp = false;	
	public bool updateLevel = false;
	//new lvlsystem
	public TextMesh currentDistance;
	public TextMesh coinsStatus;
	public TextMesh currentLv;
	public TextMesh textOutput_1;
	public TextMesh textOutput_2;
	public TextMesh textOutput_3;
	public GameObject button_1;
	public GameObject button_2;
	public GameObject button_3;
	public GameObject completedChekBox_1;
	public GameObject completedChekBox_2;
	public GameObject completedChekBox_3;
	public GameObject progressParent;
	public TextMesh nextLv;
	public SpriteRenderer fadeBack;
	public GameObject enabledButton_1;
	public GameObject enabledButton_2;
	public GameObject enabledButton_3;
	public GameObject doneButton_1;
	public GameObject doneButton_2;
	public GameObject doneButton_3;

	/// <summary>
	/// Target opacity for fadeBack, read from its colour in OnEnable before the backdrop is made
	/// transparent.
	/// </summary>
	float alpha = 0;
	/// <summary>
	/// Index of the last lit progress segment; -1 means none are lit.
	/// </summary>
	int pogress = 0;
	/// <summary>
	/// How many segments the animation should light; this is one more than any nonzero progress
	/// value.
	/// </summary>
	int currentProgress = 0;
	int level=0;
	private Vector3 velocity = Vector3.zero;

	/// <summary>
	/// Shared by every LevelWindow, with Vector3.zero meaning not yet captured, so only the first
	/// Awake records the label scale.
	/// </summary>
	static Vector3 originalLevelMeshSize;



	/// <summary>
	/// Set on each level-up and never reset here; LevelUpWindow shows three times LevelUpCount.
	/// </summary>
	public static bool LevelIsUpNow=false;
	public static int LevelUpCount=0;
	public static bool somethingCompleded=false;


	PlayAudioClip playAudio;

	void Awake()
	{
		if (originalLevelMeshSize == Vector3.zero) 
		{
			originalLevelMeshSize = currentLv.transform.localScale;	
		}
	}




	/// <summary>
	/// Returns all three task rows to the unfinished, clickable state, so UpdateData only has to
	/// mark the finished ones.
	/// </summary>
	void DisableCheckboxes()
	{
		completedChekBox_1.SetActive (false);
		completedChekBox_2.SetActive (false);
		completedChekBox_3.SetActive (false);
		enabledButton_1.SetActive (true);
		enabledButton_2.SetActive (true);
		enabledButton_3.SetActive (true);
		doneButton_1.SetActive (false);
		doneButton_2.SetActive (false);
		doneButton_3.SetActive (false);

		button_1.GetComponent<Collider2D> ().enabled = true;
		button_2.GetComponent<Collider2D> ().enabled = true;
		button_3.GetComponent<Collider2D> ().enabled = true;
	}

	void OnEnable()
	{
		// Segments left lit from an earlier showing are hidden before progress is drawn again.
		DisableProgres ();

		// The backdrop's alpha becomes the fade target and the backdrop starts transparent.
		if (fadeBack)
		{
			alpha = fadeBack.color.a;
			fadeBack.color = new Color(fadeBack.color.r,fadeBack.color.g,fadeBack.color.b,0);
		}

		if (updateLevel && Game.instance.characterIsDied)
		{
			Debug.Log("Check is level up");
		}

		UpdateNow();
	}


	/// <summary>
	/// Replays the segment animation from nothing up to the stored currentProgress.
	/// </summary>
	void UpdateProgressAfterSkip()
	{
		pogress = -1;
		EnableProgresPercent ();
	}

	/// <summary>
	/// Nonzero progress is raised by one, so progress 3 becomes 4 and lights segments 0 to 3, while
	/// progress 0 stays 0 and lights none.
	/// </summary>
	void UpdateProgress(int num)
	{

		if (num != 0)
			num++;

		if (playAudio) {
			playAudio.Play ();
		}
		// Restarting from -1 redraws every segment from the first one, including those already
		// lit.
		if (gameObject.activeInHierarchy)
		{
			pogress=-1;
			currentProgress = num;
			EnableProgresPercent();
		}
		else
		{
			// A hidden window still takes the new progress, so a level-up shown by another window
			// (progress back to 0) ends its queued animation instead of levelling up again.
			currentProgress = num;
			if(Achivments.main.taskSkiped)
				{
					Invoke("UpdateProgressAfterSkip",0.5f);
				}
		}




	}

	
	
	/// <summary>
	/// Each call lights one segment and reschedules itself every 0.1 s until pogress reaches
	/// currentProgress - 1. For example, progress 10 gives currentProgress 11, so segment 10 is lit
	/// and the level-up follows about a second later; that path needs progressParent to have at
	/// least 11 children.
	/// </summary>
	void EnableProgresPercent()
	{
		if (currentProgress-1 > pogress) 
		{
			pogress ++;
			
			progressParent.transform.GetChild(pogress).gameObject.SetActive(true);

			if (pogress < 10)
				Invoke("EnableProgresPercent",0.1f);
			else 
			{
				print("SHOW LEVEL UP");
				LevelIsUpNow = true;
				LevelUpCount ++;
				ShowLevelUp();
			}
		}
	}

	/// <summary>
	/// Shows the post-level-up numbers, lets Achivments advance and rebuild its tasks, then shrinks
	/// the numbers and clears the segments.
	/// </summary>
	void ShowLevelUp()
	{
		Achivments.main.taskSkiped = false;
		Achivments.main.LevelIsUp = false;

		currentLv.text = (level+1).ToString();
		nextLv.text = (level+2).ToString();

		// Doubling must come before ResizeLevelEff, because that method only eases scales larger
		// than the captured one.
		currentLv.transform.localScale = currentLv.transform.localScale* 2;
		nextLv.transform.localScale = nextLv.transform.localScale* 2;

		Achivments.main.LevelUp();
		Achivments.main.SetUIData();
		ResizeLevelEff();
		DisableProgres();
		Achivments.main.ReInit();

		SoundManager.main.PlayNewLevel();

	}

	/// <summary>
	/// Eases both labels toward the captured scale every 0.01 s while both still exceed it by more
	/// than 0.01 in x, then snaps them to it exactly. For example, starting at x 2 with an original
	/// of 1, it stops once either label drops to 1.01.
	/// </summary>
	void ResizeLevelEff()
	{
		if (originalLevelMeshSize.x < currentLv.transform.localScale.x-0.01f
			&& originalLevelMeshSize.x < nextLv.transform.localScale.x-0.01f) 
		{
			float smoothTime =10;
			currentLv.transform.localScale = Vector3.SmoothDamp (currentLv.transform.localScale, originalLevelMeshSize, ref velocity, smoothTime * Time.deltaTime);
			nextLv.transform.localScale = Vector3.SmoothDamp (nextLv.transform.localScale, originalLevelMeshSize, ref velocity, smoothTime * Time.deltaTime);
			Invoke ("ResizeLevelEff", 0.01f);
		}
		else
		{
			currentLv.transform.localScale = originalLevelMeshSize;
			nextLv.transform.localScale = originalLevelMeshSize;
			Debug.Log("ShowLevelUp");
		}
	}

public	void DisableProgres()
	{
		for(int i=0;i<progressParent.transform.childCount;i++)
			progressParent.transform.GetChild(i).gameObject.SetActive(false);
	}


	/// <summary>
	/// Adds 0.05 per frame, so a target of 0.8 takes about 16 frames; a target that is not a
	/// multiple of 0.05 is overshot by less than 0.05.
	/// </summary>
	void FadeUp()
	{
		if (fadeBack.color.a < alpha)
			fadeBack.color = new Color (fadeBack.color.r, fadeBack.color.g, fadeBack.color.b, fadeBack.color.a+0.05f);	
		else
			fadeUp = false;
	}
	
	void Update()
	{
		if (fadeUp)
		FadeUp();
	}


	void UpdateNow()
	{ Achivments.main.SetUIData();
	}

    /// <summary>
    /// Stores the level for a later level-up and starts the progress animation before refilling the
    /// rows. A task shows as done if it is completed or marked skipped in Achivments.
    /// </summary>
    public void UpdateData(string distance, string coins, int level, string outputText_1, string outputText_2, string outputText_3, bool completed_1, bool completed_2, bool completed_3, int progress)
	{ 
		this.level = level;
		UpdateProgress(progress);

		DisableCheckboxes ();
		
		// Best distance is truncated to whole metres, so 123.9 shows as 123m.
		currentDistance.text = string.Empty + (int)Logic._bestDistance + "m";
		if (Game.instance)
		{
			coinsStatus.text = string.Empty + Logic.main._money;
		}
		currentLv.text = level.ToString();
		nextLv.text = (level + 1).ToString();
		textOutput_1.text = outputText_1;
		textOutput_2.text = outputText_2;
		textOutput_3.text = outputText_3;
		if (completed_1 || Achivments.main.task_skipped_1) {
			button_1.GetComponent<Collider2D> ().enabled = false;
			enabledButton_1.SetActive(false);
			doneButton_1.SetActive(true);
			completedChekBox_1.SetActive(true);
		}

		if (completed_2 || Achivments.main.task_skipped_2) {
			button_2.GetComponent<Collider2D> ().enabled = false;
			enabledButton_2.SetActive(false);
			doneButton_2.SetActive(true);
			completedChekBox_2.SetActive(true);
		}

		if (completed_3 || Achivments.main.task_skipped_3) {
			button_3.GetComponent<Collider2D> ().enabled = false;
			enabledButton_3.SetActive(false);
			doneButton_3.SetActive(true);
			completedChekBox_3.SetActive(true);
		}
		
		// From level 10 on, no task can be pressed: colliders and enabled buttons are turned off,
		// while done buttons keep their state.
		if (Achivments.main.currentLevel >= 10) 
		{ 
			button_1.GetComponent<Collider2D> ().enabled = false;
			button_2.GetComponent<Collider2D> ().enabled = false;
			button_3.GetComponent<Collider2D> ().enabled = false;
			enabledButton_1.SetActive (false);
			enabledButton_2.SetActive (false);
			enabledButton_3.SetActive (false);


		}


	}
}
