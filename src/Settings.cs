/*
 * Drives an in-game tuning panel. On load it registers itself as the shared instance, shows the
 * first page and hides itself. Start fills each group's SettingsElement children with current game
 * values, matched by child name. onClick, reached from an element's plus or minus button, changes
 * the matching value by a fixed step and then calls Start again, which refreshes every displayed
 * number. onLeft and onRight cycle through the pages in windows and wrap at both ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class Settings : MonoBehaviour {
    /// <summary>
    /// Set in Awake; every SettingsElement button routes its clicks through this instance.
    /// </summary>
    public static Settings instance { get; private set; }
	
	public GameObject charSpeed;
	public GameObject battery;
	public GameObject gravity;
	public GameObject bonuses;
	public GameObject levelWeights;
	public GameObject levelObjects;
	public GameObject parallax1;
	public GameObject parallax2;
	public GameObject lightMask;
	public GameObject misc;

    /// <summary>
    /// Pages of the panel; after showWindow with an index in range, exactly one of them is active.
    /// </summary>
    public List<GameObject> windows;
	
	void Awake() 
    {
		instance = this;
        // The panel is deactivated right here, so Start, and with it the first fill of values,
        // waits until the panel is first activated.
        showWindow(0);
        onApply();
	}

    private int windowNum;

    /// <summary>
    /// Any index outside 0 to Count - 1 leaves every page hidden.
    /// </summary>
    private void showWindow(int num)
    {
        windowNum = num;
        for (int i = 0; i < windows.Count; i++)
        {
            GameObject window = windows[i];
            window.SetActive(i == num);
        }
    }
	
	// Use this for initialization
	void Start () {
        // Start only refreshes the displays, which is why onClick can call it after each change.
        initCharSpeed();
	}
	
    /// <summary>
    /// Each element is found by its child name under a group object; children whose names match
    /// nothing are left untouched. These child names must match the ones onClick tests, though
    /// onClick picks the group by the element's parent name.
    /// </summary>
    private void initCharSpeed()
    {
		Logic l = Game.instance.logic;
		ParallaxController c = Game.instance.parallaxController;
        
        foreach(Transform t in charSpeed.transform)
        {
            if(t.name == "start") { t.GetComponent<SettingsElement>().setFloatValue(l.startSpeed); }
            if(t.name == "max") { t.GetComponent<SettingsElement>().setFloatValue(l.maxSpeed); }
            if(t.name == "delta") { t.GetComponent<SettingsElement>().setFloatValue(l.speedIncreasePerSec); }
        }
		
		foreach(Transform t in battery.transform)
        {
            if(t.name == "delta") { t.GetComponent<SettingsElement>().setFloatValue(l.batteryDegradationPerSec); }
        }
		
		foreach(Transform t in gravity.transform)
        {
            // Gravity is shown as an integer; onClick steps it by 100.
            if(t.name == "value") { t.GetComponent<SettingsElement>().setIntValue(Logic.GRAVITY); }
        }
		
		foreach(Transform t in bonuses.transform)
        {
            if(t.name == "battery") { t.GetComponent<SettingsElement>().setIntValue(l.bonus_battery); }
			if(t.name == "coin") { t.GetComponent<SettingsElement>().setIntValue(l.bonus_coin); }
			if(t.name == "slow20") { t.GetComponent<SettingsElement>().setIntValue(l.bonus_slow20); }
			if(t.name == "slow80") { t.GetComponent<SettingsElement>().setIntValue(l.bonus_slow80); }
        }
		
		foreach(Transform t in levelWeights.transform)
        {
            if(t.name == "battery") { t.GetComponent<SettingsElement>().setIntValue(PlayDirector.W_BATTERY); }
			if(t.name == "coin") { t.GetComponent<SettingsElement>().setIntValue(PlayDirector.W_COIN); }
			if(t.name == "slow20") { t.GetComponent<SettingsElement>().setIntValue(PlayDirector.W_SLOW20); }
			if(t.name == "slow80") { t.GetComponent<SettingsElement>().setIntValue(PlayDirector.W_SLOW80); }
            if(t.name == "spike") { t.GetComponent<SettingsElement>().setIntValue(PlayDirector.W_SPIKE); }
			if(t.name == "saw") { t.GetComponent<SettingsElement>().setIntValue(PlayDirector.W_SAW); }
        }
		
		foreach(Transform t in levelObjects.transform)
        {
            if(t.name == "min") { t.GetComponent<SettingsElement>().setIntValue(PlayDirector.MIN_OBJECTS); }
			if(t.name == "max") { t.GetComponent<SettingsElement>().setIntValue(PlayDirector.MAX_OBJECTS); }
        }
		
		foreach(Transform t in parallax1.transform)
        {
            // Entries 0 and 1 of _topBackgrounds and 0 to 2 of _clouds are read, so those
            // collections need at least that many entries.
            if(t.name == "top1") { t.GetComponent<SettingsElement>().setFloatValue(c._topBackgrounds[0].koeff); }
			if(t.name == "top2") { t.GetComponent<SettingsElement>().setFloatValue(c._topBackgrounds[1].koeff); }
        }
		
		foreach(Transform t in parallax2.transform)
        {
            // basicValues is looked up by the cloud object itself, while the k rows show each
            // cloud's own koeff.
            if(t.name == "bottom1") { t.GetComponent<SettingsElement>().setFloatValue(c.basicValues[c._clouds[0]]); }
			if(t.name == "bottom2") { t.GetComponent<SettingsElement>().setFloatValue(c.basicValues[c._clouds[1]]); }
			if(t.name == "bottom3") { t.GetComponent<SettingsElement>().setFloatValue(c.basicValues[c._clouds[2]]); }
			if(t.name == "bottom1k") { t.GetComponent<SettingsElement>().setFloatValue(c._clouds[0].koeff); }
			if(t.name == "bottom2k") { t.GetComponent<SettingsElement>().setFloatValue(c._clouds[1].koeff); }
			if(t.name == "bottom3k") { t.GetComponent<SettingsElement>().setFloatValue(c._clouds[2].koeff); }
        }
		
		foreach(Transform t in lightMask.transform)
        {
            if(t.name == "scaleXmax") { t.GetComponent<SettingsElement>().setFloatValue(CharacterLightController.SCALE_X_MAX); }
			if(t.name == "scaleXmin") { t.GetComponent<SettingsElement>().setFloatValue(CharacterLightController.SCALE_X_MIN); }
			if(t.name == "scaleYmax") { t.GetComponent<SettingsElement>().setFloatValue(CharacterLightController.SCALE_Y_MAX); }
			if(t.name == "scaleYmin") { t.GetComponent<SettingsElement>().setFloatValue(CharacterLightController.SCALE_Y_MIN); }
			if(t.name == "minLevel") { t.GetComponent<SettingsElement>().setFloatValue(CharacterLightController.MIN_LEVEL); }
			if(t.name == "maxLevel") { t.GetComponent<SettingsElement>().setFloatValue(CharacterLightController.FULL_LEVEL); }
        }
		
		foreach(Transform t in misc.transform)
        {
            if(t.name == "maxAnimSpeed") { t.GetComponent<SettingsElement>().setFloatValue(l.maxAnimationSpeedAtRun); }
            if(t.name == "invulnerTime") { t.GetComponent<SettingsElement>().setFloatValue(l.invulnerableTime); }
            // Reads waitTime from the SaveMeWindowController on the GUI controller's SaveMeWindow
            // object, the same one onClick edits.
            if(t.name == "saveTime") { t.GetComponent<SettingsElement>().setFloatValue(Game.instance.guiController.SaveMeWindow.GetComponent<SaveMeWindowController>().waitTime); }
        }
    }
	
	/// <summary>
	/// scale is +1 or -1 from SettingsElement, and each value moves by its own step times scale.
	/// Example: minus on slow20 under Bonus lowers bonus_slow20 by 5, and plus on value under
	/// Gravity raises Logic.GRAVITY by 100.
	/// </summary>
	public void onClick(SettingsElement settingsElement, int scale)
	{
		Logic l = Game.instance.logic;
		ParallaxController c = Game.instance.parallaxController;
		
		// Groups are chosen by the parent GameObject's name, so a group renamed in the scene
		// matches no branch and its buttons change nothing.
		if(settingsElement.transform.parent.name == "Speed")
		{
			if(settingsElement.name == "start") { l.startSpeed += scale; }
            if(settingsElement.name == "max") { l.maxSpeed += scale; }
            if(settingsElement.name == "delta") { l.speedIncreasePerSec += scale; }
		}
		
		else if(settingsElement.transform.parent.name == "Gravity")
		{
			if(settingsElement.name == "value") { Logic.GRAVITY += 100 * scale; }
		}
		
		else if(settingsElement.transform.parent.name == "Battery")
		{
			if(settingsElement.name == "delta") { l.batteryDegradationPerSec += 0.2f * scale; }
		}
		
		else if(settingsElement.transform.parent.name == "Bonus")
		{
			if(settingsElement.name == "battery") { l.bonus_battery += 5 * scale; }
			if(settingsElement.name == "coin") { l.bonus_coin += 1 * scale; }
			if(settingsElement.name == "slow20") { l.bonus_slow20 += 5 * scale; }
			if(settingsElement.name == "slow80") { l.bonus_slow80 += 5 * scale; }
		}
		
		else if(settingsElement.transform.parent.name == "LObjects")
		{
			// These are static fields of PlayDirector, so the change applies wherever they are
			// read, not only in this panel.
			if(settingsElement.name == "min") { PlayDirector.MIN_OBJECTS += scale; }
			if(settingsElement.name == "max") { PlayDirector.MAX_OBJECTS += scale; }
		}
		
		else if(settingsElement.transform.parent.name == "Weights")
		{
			if(settingsElement.name == "battery") { PlayDirector.W_BATTERY += 5 * scale; }
			if(settingsElement.name == "coin") { PlayDirector.W_COIN += 5 * scale; }
			if(settingsElement.name == "slow20") { PlayDirector.W_SLOW20 += 5 * scale; }
			if(settingsElement.name == "slow80") { PlayDirector.W_SLOW80 += 5 * scale; }
			if(settingsElement.name == "saw") { PlayDirector.W_SAW += 5 * scale; }
			if(settingsElement.name == "spike") { PlayDirector.W_SPIKE += 5 * scale; }
		}
		
		else if(settingsElement.transform.parent.name == "Parallax1")
		{
            if(settingsElement.name == "top1") { c._topBackgrounds[0].koeff += 0.1f * scale; }
			if(settingsElement.name == "top2") { c._topBackgrounds[1].koeff += 0.1f * scale; }
		}
		
		else if(settingsElement.transform.parent.name == "Parallax2")
		{
			if(settingsElement.name == "bottom1") { c.basicValues[c._clouds[0]] += 10 * scale; }
			if(settingsElement.name == "bottom2") { c.basicValues[c._clouds[1]] += 10 * scale; }
			if(settingsElement.name == "bottom3") { c.basicValues[c._clouds[2]] += 10 * scale; }
			
			if(settingsElement.name == "bottom1k") { c._clouds[0].koeff += 0.1f * scale; }
			if(settingsElement.name == "bottom2k") { c._clouds[1].koeff += 0.1f * scale; }
			if(settingsElement.name == "bottom3k") { c._clouds[2].koeff += 0.1f * scale; }
		}
		
		else if(settingsElement.transform.parent.name == "LightMask")
		{
            // Light mask scales step by 0.5 and the two levels by 5.
            if (settingsElement.name == "scaleXmax") { CharacterLightController.SCALE_X_MAX += 0.5f * scale; }
            if (settingsElement.name == "scaleXmin") { CharacterLightController.SCALE_X_MIN += 0.5f * scale; }
            if (settingsElement.name == "scaleYmax") { CharacterLightController.SCALE_Y_MAX += 0.5f * scale; }
            if (settingsElement.name == "scaleYmin") { CharacterLightController.SCALE_Y_MIN += 0.5f * scale; }
            if (settingsElement.name == "minLevel") { CharacterLightController.MIN_LEVEL += 5 * scale; }
            if (settingsElement.name == "maxLevel") { CharacterLightController.FULL_LEVEL += 5 * scale; }
		}
		
		else if (settingsElement.transform.parent.name == "Misc") {
			if (settingsElement.name == "maxAnimSpeed") { l.maxAnimationSpeedAtRun += 0.2f * scale; }
            if (settingsElement.name == "saveTime") { Game.instance.guiController.SaveMeWindow.GetComponent<SaveMeWindowController>().waitTime += 0.5f*scale; }
            if (settingsElement.name == "invulnerTime") { l.invulnerableTime += 0.2f * scale; }
		}
		
		// Re-reading every value after the change keeps all pages' displays current, including
		// values changed elsewhere.
		Start();
	}

	public void onApply ()
	{
		// Only hides the panel; each click has already applied its change.
		gameObject.SetActive(false);
	}

    public void onLeft()
    {
        int newNum = windowNum-1;

        // Example: with four pages, left from 0 wraps to 3, and right from 3 wraps to 0.
        if (newNum < 0)
        {
            newNum = windows.Count - 1;
        }

        showWindow(newNum);
    }

    public void onRight()
    {
        int newNum = windowNum + 1;

        if (newNum >= windows.Count)
        {
            newNum = 0;
        }

        showWindow(newNum);
    }
}
