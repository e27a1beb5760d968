using UnityEngine;

/// <summary>
/// The tutorial: with no Tutorial_Completed pref the first run goes through its steps, each with
/// its text, the tap hand and the skip button, while the ground holds only the step's items:
/// 1 flip (a tap changes the lane), 2 flip past an obstacle, 3 coins, 4 battery, 5 slow item (the
/// items come on the other lane and come again if missed; Bonus marks them taken). Taking the last
/// fades the text and Finish saves the pref and opens the completion window.
/// Scene: on an object that is always active. texts: one per step (1..5); hand: a TutorialHand;
/// skipTutorial: UIManager's SkipTutorialButton (its button calls UIManager.TapSkipTutorial); they
/// sit in GuiController's CutSeneWindow, which opens 2 s into the tutorial. coinItem,
/// batteryItem, slowItem: prefabs of a Bonus with tutorialItem set, of type COIN (flyingCoin set),
/// BATTERY_Two_part and SLOW_20, with a trigger BoxCollider2D. The completion window's button
/// calls UIManager.TapMissions.
/// </summary>
public class cutSceneController : MonoBehaviour {
    public static cutSceneController main;

    public int step;
    public GameObject skipTutorial;
    public GameObject hand;
    public GameObject[] texts = new GameObject[0];
    public GameObject coinItem;
    public GameObject batteryItem;
    public GameObject slowItem;
    // How far ahead of the runner the step's item is put.
    public float itemDistance = 1500f;

    public bool tutorialCompletedWindow { get; set; }

    bool finished;
    GameObjectPosition lane;
    GameObject item;

    void Awake() {
        main = this;
        DisableUI();
    }

    void Update() {
        Game game = Game.instance;
        if (game == null || finished) {
            return;
        }
        if (step == 0) {
            if (game.TutorialCompleted == 0 && Logic.isGameStarted && !game.inMenu) {
                Bonus.tutorCoin = false;
                Bonus.tutorBattery = false;
                Bonus.tutorSlow = false;
                game.guiController.CutSceneWindow();
                SetStep(1);
            }
            return;
        }
        if (step > 5) {
            return;
        }
        if (game.inMenu) {
            // The tutorial run was left: it starts again with the next run.
            step = 0;
            DisableUI();
            return;
        }
        if (game.isPaused) {
            return;
        }

        PlayDirector.MIN_OBJECTS = 1;
        PlayDirector.MAX_OBJECTS = 1;
        PlayDirector.W_BATTERY = 0;
        PlayDirector.W_SLOW20 = 0;
        PlayDirector.W_SLOW80 = 0;
        PlayDirector.W_SPIKE = 0;
        PlayDirector.W_SAW = 0;
        if (step != 3) {
            PlayDirector.W_COIN = 0;
        }

        float runnerX = game.character.transform.position.x;
        if (step == 1) {
            if (game.position != lane) {
                SetStep(2);
            }
        } else if (step == 2) {
            if (item == null || item.transform.position.x < runnerX - 200f) {
                SetStep(3);
            }
        } else if (step == 3) {
            if (Bonus.tutorCoin) {
                SetStep(4);
            } else if (item == null || item.transform.position.x < runnerX - 300f) {
                PutItem(coinItem);
            }
        } else if (step == 4) {
            if (Bonus.tutorBattery) {
                SetStep(5);
            } else if (item == null || item.transform.position.x < runnerX - 300f) {
                PutItem(batteryItem);
            }
        } else if (step == 5) {
            if (Bonus.tutorSlow) {
                FadeDownText();
            } else if (item == null || item.transform.position.x < runnerX - 300f) {
                PutItem(slowItem);
            }
        }
    }

    void SetStep(int value) {
        step = value;
        item = null;
        lane = Game.instance.position;
        if (step == 2) {
            // An obstacle on the runner's own lane.
            item = PlayDirector.main.Put(PlayDirector.main.Spike(), lane == GameObjectPosition.Top,
                Game.instance.character.transform.position.x + itemDistance);
        } else if (step == 3) {
            PlayDirector.W_COIN = 5;
        }
        ShowStep();
    }

    // Puts the step's item ahead on the lane the runner is not on.
    void PutItem(GameObject prefab) {
        item = PlayDirector.main.Put(prefab, Game.instance.position == GameObjectPosition.Bottom,
            Game.instance.character.transform.position.x + itemDistance);
    }

    void ShowStep() {
        for (int i = 0; i < texts.Length; i++) {
            texts[i].SetActive(i == step - 1);
        }
        if (hand) {
            hand.SetActive(true);
        }
        if (skipTutorial) {
            skipTutorial.SetActive(true);
        }
    }

    public void EnableUI() {
        if (step >= 1 && step <= 5 && !finished) {
            ShowStep();
        }
    }

    public void DisableUI() {
        foreach (GameObject text in texts) {
            text.SetActive(false);
        }
        if (hand) {
            hand.SetActive(false);
        }
        if (skipTutorial) {
            skipTutorial.SetActive(false);
        }
    }

    /// <summary>
    /// All items taken: the hand goes, the last text stays one second, then Finish.
    /// </summary>
    public void FadeDownText() {
        if (step > 5 || finished) {
            return;
        }
        step = 6;
        if (hand) {
            hand.SetActive(false);
        }
        Invoke("Finish", 1f);
    }

    public void Finish() {
        if (finished) {
            return;
        }
        finished = true;
        step = 6;
        DisableUI();
        Game.instance.guiController.CutSeneWindow.SetActive(false);

        SPlayerPrefs.SetInt("Tutorial_Completed", 1);
        SPlayerPrefs.Save();
        AnalyticsTracker.Instance.TutorialCompleted();
        ObstaclesController.main.SetObstaclesAfterTutorial();

        tutorialCompletedWindow = true;
        Game.instance.Pause();
        UIManager.instant.TutorialCompletedWindow.SetActive(true);
    }
}
