/*
 * Drives spawning difficulty by writing object-count limits and spawn weights into PlayDirector's
 * static fields, keeping a copy in its own fields. Each frame after the tutorial, it raises the
 * difficulty at distance thresholds. It also switches the coin weight off while coins are present
 * and back on when none remain. The start values are applied through InitStartObstacles after a
 * short delay, and destroying the component zeroes every PlayDirector value.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class ObstaclesController : MonoBehaviour {

    /// <summary>
    /// Static handle set in Start, so it is null until Start runs and refers to the latest instance
    /// afterwards.
    /// </summary>
    public static ObstaclesController main;

    /// <summary>
    /// Level passed to SetDifficult, which handles 0 to 4; this class itself raises it no higher
    /// than 3.
    /// </summary>
    public int difficult = 0;

    /// <summary>
    /// Mirrors of the values last written to PlayDirector. W_COIN is what the coin weight is
    /// restored to when no coins remain, and it stays 0 until a level or the post-tutorial values
    /// are applied.
    /// </summary>
    int MIN_OBJECTS = 2;
    int MAX_OBJECTS = 6;

    int W_BATTERY = 0;
    int W_COIN = 0;
    int W_SLOW20 = 0;
    int W_SLOW80 = 0;
    int W_SPIKE = 0;
    int W_SAW = 0;

	// Use this for initialization
	void Start () {

        main = this;

	}

    void ChangeObstaclesCountOnDistance() 
    {
        if(Game.instance.TutorialCompleted == 0){
            return;
        }

        int meters = (int)Logic.main._distance;

        // These are separate ifs, not else-ifs, so several levels can pass in one frame. At 2000 m
        // with difficult 0, it steps to 1, 2 and 3 in turn and calls SetDifficult each time.
        if (meters > 500 && difficult == 0) {

            difficult++;
            SetDifficult(difficult);
            Debug.Log("difficult 1");
        }
        if (meters > 1350 && difficult == 1) {
            difficult++;
            SetDifficult(difficult);
            Debug.Log("difficult 2");
        }
        if (meters > 1800 && difficult == 2) {

            difficult++;
            SetDifficult(difficult);
            Debug.Log("difficult 3");
        }
    }

    void SlowItemController() 
    {
    }

    void CoinsCountController() 
    {
        // In tutorial step 3, coin weight is 0 while coins are on screen and 5 once they are gone,
        // so no new coins spawn while coins are on screen.
        if (cutSceneController.main && Game.instance.TutorialCompleted == 0 && cutSceneController.main.step == 3)
        {

            if (coinsCount > 0 && PlayDirector.W_COIN > 0)
            {
                PlayDirector.W_COIN = 0;
            }
            else if (coinsCount == 0 && PlayDirector.W_COIN == 0)
            {
                PlayDirector.W_COIN = 5;
            }
        }


        // Coins are allowed only when none are present: the weight drops to 0 while coinsCount is
        // positive and returns to the stored W_COIN once it reaches 0.
        if (Game.instance.TutorialCompleted == 1)
        {

            if (coinsCount > 0 && PlayDirector.W_COIN > 0)
            {
                PlayDirector.W_COIN = 0;
            }
            else if (coinsCount == 0 && PlayDirector.W_COIN == 0)
            {
                PlayDirector.W_COIN = W_COIN;
            }
        }
    }

    /// <summary>
    /// Public counters; of the three, this class reads only coinsCount.
    /// </summary>
    public int coinsCount { get; set; }

    public int batteryCount { get; set; }

    public int slowCount { get; set; }
	
	void Update () 
    {
        ChangeObstaclesCountOnDistance();
        CoinsCountController();
	}
    
    public void InitStartObstacles() {

        // Invoke calls the method by name, so renaming onStartObstacles breaks this delayed call
        // without a compile error.
        Invoke("onStartObstacles", 0.1f);

    }

    void OnDestroy() {

        // Zeroed because PlayDirector's fields are static and would otherwise keep this level's
        // values after the component is gone.
        PlayDirector.MIN_OBJECTS = 0;
        PlayDirector.MAX_OBJECTS = 0;

        PlayDirector.W_BATTERY = 0;
        PlayDirector.W_COIN = 0;
        PlayDirector.W_SLOW20 = 0;
        PlayDirector.W_SLOW80 = 0;
        PlayDirector.W_SPIKE = 0;
        PlayDirector.W_SAW = 0;
    }

    void onStartObstacles()
    {
        SetDifficult(difficult);
    }

    /// <summary>
    /// Same counts and item weights as level 0, but spike and saw weights are 33 instead of 45;
    /// difficult is left unchanged.
    /// </summary>
    public void SetObstaclesAfterTutorial()
    {
        PlayDirector.MIN_OBJECTS = MIN_OBJECTS = 2;
        PlayDirector.MAX_OBJECTS = MAX_OBJECTS = 6;

        PlayDirector.W_BATTERY = W_BATTERY = 4;
        PlayDirector.W_COIN = W_COIN = 1;
        PlayDirector.W_SLOW20 = W_SLOW20 = 4;
        PlayDirector.W_SLOW80 = W_SLOW80 = 2;
        PlayDirector.W_SPIKE = W_SPIKE = 33;
        PlayDirector.W_SAW = W_SAW = 33;
    }

    /// <summary>
    /// Only the object-count range grows with the level, from 2–6 at level 0 to 6–13 at level 4,
    /// and the weights are identical at every level. Values outside 0 to 4 change nothing.
    /// </summary>
    private void SetDifficult(int difficult)
    {
        switch (difficult) {
            case 0:
                PlayDirector.MIN_OBJECTS = MIN_OBJECTS = 2;
                PlayDirector.MAX_OBJECTS = MAX_OBJECTS = 6;

                PlayDirector.W_BATTERY = W_BATTERY = 4;
                PlayDirector.W_COIN = W_COIN = 1;
                PlayDirector.W_SLOW20 = W_SLOW20 = 4;
                PlayDirector.W_SLOW80 = W_SLOW80 = 2;
                PlayDirector.W_SPIKE = W_SPIKE = 45;
                PlayDirector.W_SAW = W_SAW = 45;
                break;

            case 1:
                PlayDirector.MIN_OBJECTS = MIN_OBJECTS = 3;
                PlayDirector.MAX_OBJECTS = MAX_OBJECTS = 9;

                PlayDirector.W_BATTERY = W_BATTERY = 4;
                PlayDirector.W_COIN = W_COIN = 1;
                PlayDirector.W_SLOW20 = W_SLOW20 = 4;
                PlayDirector.W_SLOW80 = W_SLOW80 = 2;
                PlayDirector.W_SPIKE = W_SPIKE = 45;
                PlayDirector.W_SAW = W_SAW = 45;
                break;

            case 2:
                PlayDirector.MIN_OBJECTS = MIN_OBJECTS = 4;
                PlayDirector.MAX_OBJECTS = MAX_OBJECTS = 10;

                PlayDirector.W_BATTERY = W_BATTERY = 4;
                PlayDirector.W_COIN = W_COIN = 1;
                PlayDirector.W_SLOW20 = W_SLOW20 = 4;
                PlayDirector.W_SLOW80 = W_SLOW80 = 2;
                PlayDirector.W_SPIKE = W_SPIKE = 45;
                PlayDirector.W_SAW = W_SAW = 45;
                break;

            case 3:
                PlayDirector.MIN_OBJECTS = MIN_OBJECTS = 5;
                PlayDirector.MAX_OBJECTS = MAX_OBJECTS = 11;

                PlayDirector.W_BATTERY = W_BATTERY = 4;
                PlayDirector.W_COIN = W_COIN = 1;
                PlayDirector.W_SLOW20 = W_SLOW20 = 4;
                PlayDirector.W_SLOW80 = W_SLOW80 = 2;
                PlayDirector.W_SPIKE = W_SPIKE = 45;
                PlayDirector.W_SAW = W_SAW = 45;
                break;
            case 4:
                PlayDirector.MIN_OBJECTS = MIN_OBJECTS = 6;
                PlayDirector.MAX_OBJECTS = MAX_OBJECTS = 13;

                PlayDirector.W_BATTERY = W_BATTERY = 4;
                PlayDirector.W_COIN = W_COIN = 1;
                PlayDirector.W_SLOW20 = W_SLOW20 = 4;
                PlayDirector.W_SLOW80 = W_SLOW80 = 2;
                PlayDirector.W_SPIKE = W_SPIKE = 45;
                PlayDirector.W_SAW = W_SAW = 45;
                break;
        }
    }
}
