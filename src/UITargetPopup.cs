/*
 * Shows a short target popup that slows the game to a tenth of its start speed for 2.5 s. It then
 * restores startSpeed, triggers the "hide" animation and destroys itself 0.25 s later.
 */
using UnityEngine;
using System.Collections;

public class UITargetPopup : MonoBehaviour
{
    Animator animator;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    IEnumerator Start()
    {
        // On exit, the speed is set back to startSpeed rather than to whatever it was before the
        // popup.
        Logic.main._currentSpeed = Logic.main.startSpeed / 10f;
        yield return new WaitForSeconds(2.5f);

        Logic.main._currentSpeed = Logic.main.startSpeed;

        Hide();
    }

    /// <summary>
    /// Can also be called from outside before the 2.5 s ends. Start will still call Hide afterwards
    /// unless the object has already been destroyed.
    /// </summary>
    public void Hide()
    {
        animator.SetTrigger("hide");
        StartCoroutine(WaitBeforeClose());
    }

    IEnumerator WaitBeforeClose()
    {
        // The 0.25 s wait gives the hide animation time to play before the object is removed.
        yield return new WaitForSeconds(0.25f);

        Destroy(gameObject);
    }
}
