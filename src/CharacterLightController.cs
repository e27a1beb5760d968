/*
 * Dims the character's light sprites and fades in a darkening mask as the light level drops, with
 * setLightLevel applying both from a level on a 0 to 100 scale. FadeUpOnBonus raises
 * Logic.main.batteryLevel in small timed steps, holding lightUpdate true until the target is
 * reached. The instance that ran Awake last is exposed through a static field.
 */
using UnityEngine;

public class CharacterLightController : MonoBehaviour {

	public GameObject lightMask;
	public SpriteRenderer[] lights;
	public static CharacterLightController instance;

	public Vector3 startScale;

	private float level;

	private SpriteRenderer maskRenderer;

	public static float SCALE_X_MIN = 2f;
	public static float SCALE_X_MAX = 4f;
	public static float SCALE_Y_MIN = 4f;
	public static float SCALE_Y_MAX = 8f;

	public static int FULL_LEVEL = 50;
	public static int MIN_LEVEL = 90;

	private int fadeUpValue;
	private float batteryFadeSpeed = 1.2f;

	public bool lightUpdate = false;
	// Use this for initialization
	void Awake () {
		instance = this;
		maskRenderer = lightMask.GetComponent<SpriteRenderer>();
		setLightLevel (100);
	}

	void Start () {
		startScale = lightMask.transform.localScale;
	}

	public void setLightLevel(float level) {
		setLight (level);
		setMask (level);
	}

	private void setMask(float level) {
		Color col = maskRenderer.color;
		// Below 50 the mask is fully opaque and above 90 it is invisible; between them alpha = (90
		// − level) / 40. Level 70 gives 0.5, then ×2/3 ≈ 0.33, and a quarter of that (≈ 0.08) in
		// the cave or city.
		if (level < FULL_LEVEL) {
			col.a = 1;
		} else {
			if (level > MIN_LEVEL) {
				col.a = 0;
			} else {
				col.a = 1f * (MIN_LEVEL - level) / (MIN_LEVEL - FULL_LEVEL);
			}
		}
		col.a *= 2f/3;
        if (LocationsController.instance.currentLocation == LocationsController.LocationType.CAVE 
		    || LocationsController.instance.currentLocation == LocationsController.LocationType.CITY)
		{
			col.a /= 4;
		}
		maskRenderer.color = col;
	}

	private void setLight(float level) {
		foreach (SpriteRenderer lite in lights) {
            Color col = lite.color;
            // Level 0 keeps the lights at alpha 0.3; level 100 gives 1.
            col.a = Mathf.Lerp (0.3f, 1, level / 100);
			lite.color = col;
		}
	}

	public void FadeUpOnBonus(int val)
	{
		fadeUpValue = val;
		lightUpdate = true;
		FadeUpLight ();
	}

	private void FadeUpLight()
	{
		if (Logic.main.batteryLevel >= fadeUpValue) {
			lightUpdate = false;		
		} else {
			// Adds 1.2 per step and re-invokes itself by name every 0.01 s, so the level can end
			// up to one step past the target.
			Logic.main.batteryLevel+=batteryFadeSpeed;
			Invoke("FadeUpLight", 0.01f);
		}

	}

	public void start() {
		lightMask.SetActive (true);
	}

	public void stop() {
		if (lightMask) {
			lightMask.SetActive(false);
		}
		setLightLevel (100);
	}

	public void SetActiveMask(bool active)
	{
		lightMask.SetActive(active);
	}
}
