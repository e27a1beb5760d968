/*
 * Toggles a name editor: a click while the input field is inactive copies the shown name into it,
 * shows it and focuses it. A click while it is active submits, and the name is saved only if it
 * changed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ActivateInput : MonoBehaviour
{
    public InputField input;
    public Text text;
    private string oldName;
    private bool wasFocused;

    public void OnBtnClick()
    {
        Debug.Log("<color=purple>OnCLick!</color>");
        if (!input.isActiveAndEnabled)
        {
            oldName = text.text;
            input.text = oldName;
            input.gameObject.SetActive(true);
            input.ActivateInputField();
        }
        else
        {
            OnSubmit();
        }
    }

    public void OnSubmit()
    {
        Debug.Log("<color=violet>OnSubmit!</color> input value: " + input.text);

        // Compared with the text captured when the field opened, so an unchanged name is not saved
        // again.
        if (input.text != oldName)
        {
            SaveManager.Instance.Name = input.text;
            SaveManager.Instance.SaveSPlayerPrefs();
        }
    }
}
