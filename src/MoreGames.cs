/*
 * Shows a random game icon when enabled, pins its panel to an aspect-based x each frame and
 * reports the pick to analytics on click. Type 1 panels also show mainObject on enable, then hide
 * it and clear the fade on disable.
 */
using UnityEngine;

public class MoreGames : MonoBehaviour {

    public Sprite[] icons;
    public string[] urls;
    public string[] androidUrls;
    public string[] iosUrls;
    public GameObject mainObject;
    public GameObject iconObject;
    public GameObject fade;
    public bool shouldSetFade;

    public int type;

    /// <summary>
    /// Static, so every instance shares it, and Clicked reports the icon most recently picked by
    /// any of them.
    /// </summary>
    static int index = -1;

    void OnEnable()
    {
        // The int overload excludes the maximum, giving 0 to urls.Length - 1, so icons needs at
        // least as many entries as urls.
        index = Random.Range(0, urls.Length);
        iconObject.GetComponent<SpriteRenderer>().sprite = icons[index];

        if (type == 1)
        {
            mainObject.SetActive(true);
            shouldSetFade = true;
        }
    }

    void OnDisable()
    {
        if (type == 1 && mainObject != null)
        {
            mainObject.SetActive(false);
        }

        if (type == 1 && fade != null)
        {
            fade.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
        }
    }

    void Update()
    {
        Vector3 pos = mainObject.transform.position;
        // x = aspect / 5 * 3 * ±650. At 1920x1080 this is 1.778 / 5 * 3 * 650 ≈ 693, and it is
        // negated for type 0.
        mainObject.transform.position = new Vector3((float)Screen.width / (float)Screen.height / 5 * 3 * ( type == 0 ?-650: 650 ), pos.y, pos.z);

        if (type != 0 && shouldSetFade)
        {
            pos = fade.transform.position;
            fade.transform.position = new Vector3(pos.x, pos.y, -99);
        }
    }

    public void Clicked()
    {
        AnalyticsTracker.MoreGamesTypes type = AnalyticsTracker.MoreGamesTypes.Unknown;

        // Indexes 0 to 3 map to named entries, and any other index reports Unknown.
        switch (index)
        {
            case 0:
                type = AnalyticsTracker.MoreGamesTypes.BlitzBlotz;
                break;
            case 1:
                type = AnalyticsTracker.MoreGamesTypes.DropHunt;
                break;

            case 2:
                type = AnalyticsTracker.MoreGamesTypes.GunSpell_1;
                break;
            case 3:
                type = AnalyticsTracker.MoreGamesTypes.GunSpell_2;
                break;

        }

        AnalyticsTracker.Instance.MoreGamesClicked(type);
    }
}
