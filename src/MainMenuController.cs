// The main menu (on the menu's root object: active while the menu shows): Play, the menu's
// missions, the back key in the menu, the full-version buttons and the store page.
using UnityEngine;

public class MainMenuController : MonoBehaviour {

    // Where the start mission window was opened from; UIManager.HideMissionsOnStart routes on it.
    public enum MisionWindowOpened {
        restart,
        start,
        inGameMenu,
        tutorial,
        menu
    }

    static MainMenuController instance;

    // The menu's controller. The menu starts hidden (DailyRewards shows it), so before its Awake
    // it is found through the menu object GuiController holds: the back key may come first.
    public static MainMenuController main {
        get {
            if (instance == null && Game.instance != null && Game.instance.guiController != null) {
                instance = Game.instance.guiController.MainMenu.GetComponent<MainMenuController>();
            }
            return instance;
        }
        set { instance = value; }
    }
    public static MisionWindowOpened misionWindowOpened = MisionWindowOpened.menu;

    // Where UIManager puts the in-game mission window.
    public Vector3 missionWindowPositionInGameMenu;
    // Shown while the full version is not bought (the menu's buy button, locks), hidden after.
    public GameObject[] closeButtons = new GameObject[0];
    // Shown once the full version is bought.
    public GameObject[] openButtons = new GameObject[0];

    void Awake() {
        main = this;
    }

    void Start() {
        UpdateCloseAndOpenButtons();
    }

    // The Play button: the menu goes and the start mission window opens (its close starts the
    // run through UIManager.HideMissionsOnStart -> Game.DropAfterStart); the tutorial run starts
    // at once.
    public void Play() {
        misionWindowOpened = MisionWindowOpened.start;
        gameObject.SetActive(false);
        if (Game.instance.TutorialCompleted == 0) {
            Game.instance.DropAfterStart();
        } else {
            UIManager.instant.missionWindowOnStart.SetActive(true);
        }
    }

    // The menu's missions button: the start mission window over the menu.
    public void ShowMissionWindow() {
        misionWindowOpened = MisionWindowOpened.menu;
        UIManager.instant.missionWindowOnStart.SetActive(true);
    }

    public void HideMissionWindow() {
        UIManager ui = UIManager.instant;
        if (ui.missionWindowOnStart.activeSelf) {
            ui.missionWindowOnStartScript.Deactive(false);
        }
        if (ui.missionWindow.activeSelf) {
            ui.missionWindow.SetActive(false);
        }
    }

    // The back key in the menu closes the top window; on the start mission window it goes back
    // to the menu.
    public void BackButton() {
        UIManager ui = UIManager.instant;
        if (ui.enoutMoneyWindow.activeSelf) {
            ui.CloseEnoutMoneyWindow();
        } else if (ui.skipTaskWindow.activeSelf) {
            ui.CloseSkipTask();
        } else if (ui.levelUpWindow.activeSelf) {
            ui.AfterLevelUP();
        } else if (ui.networckWindow.activeSelf) {
            ui.HideNetworckWindow();
        } else if (ui.buyFullVersion.activeSelf) {
            ui.CloseBuyFulleVersion();
        } else if (ui.shopWindow.activeSelf) {
            ui.HideShopWindow();
        } else if (ui.rankingWindow.activeSelf) {
            ui.HideScoreList();
        } else if (ui.settingsWindow.activeSelf) {
            ui.settingsWindow.SetActive(false);
        } else if (ui.missionWindowOnStart.activeSelf) {
            if (misionWindowOpened == MisionWindowOpened.start) {
                HideMissionWindow();
                misionWindowOpened = MisionWindowOpened.menu;
                gameObject.SetActive(true);
            } else {
                ui.HideMissionsOnStart();
            }
        }
    }

    public void UpdateCloseAndOpenButtons() {
        bool bought = ShopManager.main != null && ShopManager.main.fullVersionBought;
        foreach (GameObject button in closeButtons) {
            button.SetActive(!bought);
        }
        foreach (GameObject button in openButtons) {
            button.SetActive(bought);
        }
    }

    public static void ShowGamePageInStore() {
        Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
    }
}
