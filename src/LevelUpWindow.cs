/*
 * Shows three times LevelWindow.LevelUpCount whenever this window becomes enabled.
 */
using UnityEngine;

public class LevelUpWindow : MonoBehaviour
{
    public TextMesh text;
    // Use this for initialization
    void OnEnable()
    {

        text.text = (3 * LevelWindow.LevelUpCount).ToString();


    }
}
