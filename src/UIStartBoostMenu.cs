/*
 * Each time the start-boost menu is disabled, and only while the 5000-meter task is incomplete,
 * increments a saved counter. On a fixed schedule it also spawns a target popup.
 */
using UnityEngine;

public class UIStartBoostMenu : MonoBehaviour
{
    const string PREFS_CAN_SHOW_TARGET_COUNTER = "shwtargetcounter";

    [SerializeField]
    private UITargetPopup targetPopupPrefab;

    void OnDisable()
    {
        if (!Achivments.IsCompleteMetersTask5000() && targetPopupPrefab != null)
        {
            const int skipStartIterations = 2; //when to start show target popup
            const int freqIterations = 5; // freq how offen show target popup

            int iterations = SPlayerPrefs.GetInt(PREFS_CAN_SHOW_TARGET_COUNTER, 0);
            iterations++;
            SPlayerPrefs.SetInt(PREFS_CAN_SHOW_TARGET_COUNTER, iterations);
            SPlayerPrefs.Save();

            // The popup appears when the counter reaches 3, then every 5 more: 3, 8, 13 and so on.
            // For example, 8 gives (8 − 2 − 1) % 5 = 0.
            if (iterations > skipStartIterations && (iterations - skipStartIterations - 1) % freqIterations == 0)
            {
                Instantiate(targetPopupPrefab);
            }
        }
    }
}
