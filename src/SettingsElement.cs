/*
 * One panel row: its plus and minus buttons send +1 or -1 to Settings, which writes the refreshed
 * value back as text.
 */
using UnityEngine;

public class SettingsElement : MonoBehaviour {

    public TextMesh valueField;

	public void onPlus ()
	{
		Settings.instance.onClick(this, 1);
	}
	
	public void onMinus ()
	{
		Settings.instance.onClick(this, -1);
	}

    public void setIntValue(int value)
    {
        valueField.text = value + string.Empty;
    }

    public void setFloatValue(float value)
    {
        valueField.text = value + string.Empty;
    }
}
