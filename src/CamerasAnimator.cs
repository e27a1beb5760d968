/*
 * Fires the "scale" trigger on the assigned play-button Animator when AnimatePlayButton is called.
 */
using UnityEngine;

public class CamerasAnimator : MonoBehaviour
{
    public Animator playButtonAnimator;


    void Start()
    {

    }

    void Update()
    {

    }

    public void AnimatePlayButton()
    {
        playButtonAnimator.SetTrigger("scale");
    }
}
