/*
 * Switches the active location. Each LocationType value indexes a group of objects, and
 * SetLocation hides the current group, shows the new one, then updates Logic, the teleport type
 * and the gameplay music. A static instance set in Awake gives other code access.
 */
using UnityEngine;

public class LocationsController : MonoBehaviour
{
    public static LocationsController instance;

    [System.Serializable]
    public class MultiDimensionalGameObject {
        public GameObject[] locationObjects;
    }
    public enum LocationType { FOREST, CAVE, CITY, CEMETERY, UNKNOWN };
    public LocationType currentLocation;
    /// <summary>
    /// Indexed by enum value, so FOREST is entry 0 and CEMETERY entry 3.
    /// </summary>
    public MultiDimensionalGameObject[] locationsObjects;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        //do it by pressing 1,2,3,4 keys
        if (Input.GetKeyDown(KeyCode.Alpha1))
            SetLocation(LocationType.FOREST);

        if (Input.GetKeyDown(KeyCode.Alpha2))
            SetLocation(LocationType.CAVE);

        if (Input.GetKeyDown(KeyCode.Alpha3))
            SetLocation(LocationType.CITY);

        if (Input.GetKeyDown(KeyCode.Alpha4))
            SetLocation(LocationType.CEMETERY);
    }

    /// <summary>
    /// Casts straight to the enum, so 2 selects CITY; the index must exist in locationsObjects or
    /// the lookup throws.
    /// </summary>
    public void SetLocation(int locationIndex)
    {
        SetLocation((LocationType)locationIndex);
    }

    /// <summary>
    /// Choosing the current location again hides and reshows the same objects without notifying
    /// Logic.
    /// </summary>
    public void SetLocation(LocationType location)
    {
        //first, we disable the objects of the current location
        foreach(GameObject vb in locationsObjects[(int)currentLocation].locationObjects)
        {
            vb.SetActive(false);
        }

        //second, we enable the objects of the new location we want to go to
        foreach (GameObject vb in locationsObjects[(int)location].locationObjects)
        {
            vb.SetActive(true);
        }

        // This check and the next one read the old location, so both must stay before
        // currentLocation is reassigned.
        if (currentLocation == LocationType.CEMETERY && location == LocationType.FOREST)
        {
            GooglePlayManager.instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID");
        }

        if (currentLocation != location)
        {
            Logic.OnLocationChanged(location);
        }
        currentLocation = location;


        //set teleport type to level
        if (location == LocationType.CAVE)
            UIManager.instant.SetTeleportType(1);
        else if (location == LocationType.CITY)
            UIManager.instant.SetTeleportType(2);
        else
            UIManager.instant.SetTeleportType(0);

        // City and cemetery play the second gameplay track and all other locations the first, with
        // the active track's volume set to full.
        if(location == LocationType.CITY || location == LocationType.CEMETERY)
        {
            UIManager.instant.GameplaySound.SetActive(false);
            UIManager.instant.GameplaySound2.SetActive(true);
            if(UIManager.instant.GameplaySound2.GetComponent<AudioSource>() != null)
            {
                UIManager.instant.GameplaySound2.GetComponent<AudioSource>().volume = 1;
            }
        }
        else
        {
            UIManager.instant.GameplaySound.SetActive(true);
            UIManager.instant.GameplaySound2.SetActive(false);
            if (UIManager.instant.GameplaySound.GetComponent<AudioSource>() != null)
            {
                UIManager.instant.GameplaySound.GetComponent<AudioSource>().volume = 1;
            }
        }
    }
}
