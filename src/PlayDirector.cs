using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills the ground fields with bonuses and obstacles: each field that swaps round to the end of
/// the ground (FieldMover.onSwap) is cleared and gets MIN_OBJECTS..MAX_OBJECTS objects chosen by
/// the weights, spread along it on its top or bottom spawn point, plus now and then a rarer kind.
///
/// Scene: ParallaxController.main._ground is the ground FieldMover; each of its fields holds a
/// SpawnContainer whose top and bottom are empty child objects at the field's centre x and at the
/// lane heights, unscaled in x (mirror one in y to hang objects from the ceiling). Objects are
/// placed as their children at local (x, 0, 0), so they scroll with the field.
/// Prefabs (inspector fields), each with a trigger BoxCollider2D:
/// - battery, coin, slow20, slow80: a Bonus of type BATTERY, COIN (flyingCoin set), SLOW_20,
///   SLOW_80; the coin may also be a group of COIN bonuses as children.
/// - spikes, saws: one per location in LocationType order (FOREST, CAVE, CITY, CEMETERY; missing
///   ones fall back to the first): an obstacle with EnemyCollider; the location's own kinds add
///   their behaviour: Stalactite (Animator with bool "fall"), HandObstacle (anim with bool "Go"),
///   MovingObstacle (movingObjectTramsform child, offset), CemeteryEyes (a SpriteRenderer child),
///   ObstacleSound / ObstacleLoopSound optionally.
/// - diamond: Bonus DIAMOND (flyingDiamond set). letter: Bonus LETTER whose first child holds a
///   TextMesh and a Letter. cherry: Bonus CHERRY (flyingCherry). lighter: Bonus LIGHTER
///   (flyingLighter). shield: Bonus DEF. speed: Bonus SPEED.
/// - specials: four, Bonus SPECIAL_BONUS_1..4 with a SpriteRenderer (sprite) and flyingCherry.
/// </summary>
public class PlayDirector : MonoBehaviour {
    public static PlayDirector main;

    // Set by ObstaclesController (difficulty steps, the coin weight off and on), the tutorial
    // (cutSceneController) and the Settings panel, which may push them negative.
    public static int MIN_OBJECTS;
    public static int MAX_OBJECTS;
    public static int W_BATTERY;
    public static int W_COIN;
    public static int W_SLOW20;
    public static int W_SLOW80;
    public static int W_SPIKE;
    public static int W_SAW;

    public GameObject battery;
    public GameObject coin;
    public GameObject slow20;
    public GameObject slow80;
    public GameObject[] spikes = new GameObject[0];
    public GameObject[] saws = new GameObject[0];

    public GameObject diamond;
    public GameObject letter;
    public GameObject cherry;
    public GameObject lighter;
    public GameObject shield;
    public GameObject speed;
    public GameObject[] specials = new GameObject[0];

    // The initial filling leaves the ground before this world x empty, so the run starts clear.
    public float startFreeX = 700f;
    // Chance in percent (BonusesChance.CalculateOnce) that a field gets one rare kind, at least
    // BonusesChance.MinDistanceBetweenBonus meters after the last one.
    public int rareChance = 30;

    bool filling;
    float lastRareDistance;
    GameObject lastDiamond;
    // Coins spawned and not yet taken or passed: no new coin while one is on the way.
    List<GameObject> coins = new List<GameObject>();

    void Awake() {
        main = this;
    }

    void Start() {
        Ground.onSwap += OnSwap;
    }

    FieldMover Ground {
        get { return ParallaxController.main._ground; }
    }

    public void Reset() {
        Ground.Reset();
        CleanContainersForTeleport();
        lastRareDistance = 0f;
        filling = false;
    }

    public void initialFilling() {
        filling = true;
        foreach (GameObject field in Ground.fields) {
            Fill(field, startFreeX);
        }
    }

    public void Death() {
        filling = false;
        coins.Clear();
        SetCounts(0);
    }

    public void CleanContainersForTeleport() {
        foreach (GameObject field in Ground.fields) {
            SpawnContainer sc = field.GetComponent<SpawnContainer>();
            if (sc != null) {
                Clear(sc.top);
                Clear(sc.bottom);
            }
        }
        coins.Clear();
        lastDiamond = null;
        SetCounts(0);
    }

    /// <summary>
    /// The present location's spike, or null.
    /// </summary>
    public GameObject Spike() {
        return ForLocation(spikes);
    }

    /// <summary>
    /// Puts one object at world x on the lane, on the field under x, removing what stands near it
    /// (the tutorial's items). Null when no field lies under x.
    /// </summary>
    public GameObject Put(GameObject prefab, bool top, float x) {
        foreach (GameObject field in Ground.fields) {
            SpawnContainer sc = field.GetComponent<SpawnContainer>();
            if (sc == null) {
                continue;
            }
            float localX = x - sc.top.transform.position.x;
            if (Mathf.Abs(localX) <= Ground.fieldWidth / 2f) {
                Clear(sc.top, localX);
                Clear(sc.bottom, localX);
                return Spawn(prefab, top ? sc.top : sc.bottom, localX);
            }
        }
        return null;
    }

    void OnSwap(GameObject field) {
        if (filling && !Game.instance.inMenu) {
            Fill(field, float.MinValue);
        } else {
            SpawnContainer sc = field.GetComponent<SpawnContainer>();
            if (sc != null) {
                Clear(sc.top);
                Clear(sc.bottom);
            }
        }
    }

    void Fill(GameObject field, float minX) {
        SpawnContainer sc = field.GetComponent<SpawnContainer>();
        if (sc == null) {
            return;
        }
        Clear(sc.top);
        Clear(sc.bottom);

        coins.RemoveAll(c => c == null || c.transform.position.x < -600f);
        if (ObstaclesController.main != null) {
            ObstaclesController.main.coinsCount = coins.Count;
        }

        int min = Mathf.Max(0, MIN_OBJECTS);
        int count = Random.Range(min, Mathf.Max(min, MAX_OBJECTS) + 1);
        GameObject rare = PickRare();
        int rareSlot = rare != null ? Random.Range(0, count + 1) : -1;
        int slots = rare != null ? count + 1 : count;

        // One object a slot, at the slot's middle, so no two share a place.
        for (int i = 0; i < slots; i++) {
            GameObject container = Random.Range(0, 2) == 0 ? sc.top : sc.bottom;
            float x = Ground.fieldWidth * ((i + 0.5f) / slots - 0.5f);
            if (container.transform.position.x + x < minX) {
                continue;
            }
            if (i == rareSlot) {
                GameObject obj = Spawn(rare, container, x);
                lastRareDistance = Logic.main._distance;
                if (rare == diamond) {
                    lastDiamond = obj;
                }
            } else {
                SpawnWeighted(container, x);
            }
        }
    }

    void SpawnWeighted(GameObject container, float x) {
        int[] weights = {
            Mathf.Max(0, W_BATTERY),
            coins.Count > 0 ? 0 : Mathf.Max(0, W_COIN),
            Mathf.Max(0, W_SLOW20),
            Mathf.Max(0, W_SLOW80),
            Mathf.Max(0, W_SPIKE),
            Mathf.Max(0, W_SAW)
        };
        int total = 0;
        foreach (int w in weights) {
            total += w;
        }
        if (total == 0) {
            return;
        }
        int roll = Random.Range(0, total);
        int kind = 0;
        while (roll >= weights[kind]) {
            roll -= weights[kind];
            kind++;
        }

        ObstaclesController oc = ObstaclesController.main;
        if (kind == 0) {
            Spawn(battery, container, x);
            if (oc != null) { oc.batteryCount++; }
        } else if (kind == 1) {
            coins.Add(Spawn(coin, container, x));
            if (oc != null) { oc.coinsCount = coins.Count; }
        } else if (kind == 2) {
            Spawn(slow20, container, x);
            if (oc != null) { oc.slowCount++; }
        } else if (kind == 3) {
            Spawn(slow80, container, x);
        } else if (kind == 4) {
            Spawn(ForLocation(spikes), container, x);
        } else {
            Spawn(ForLocation(saws), container, x);
        }
    }

    GameObject ForLocation(GameObject[] prefabs) {
        if (prefabs.Length == 0) {
            return null;
        }
        int i = LocationsController.instance != null ? (int)LocationsController.instance.currentLocation : 0;
        if (i >= prefabs.Length || prefabs[i] == null) {
            i = 0;
        }
        return prefabs[i];
    }

    /// <summary>
    /// One of the rare kinds that may come now, or null: none in the tutorial; diamonds only while
    /// the stage label has segments to fill and no diamond is on the way; letters only with a word.
    /// </summary>
    GameObject PickRare() {
        if (Game.instance.TutorialCompleted != 1 ||
            Logic.main._distance - lastRareDistance < BonusesChance.MinDistanceBetweenBonus ||
            BonusesChance.CalculateOnce(rareChance) <= 0) {
            return null;
        }
        List<GameObject> kinds = new List<GameObject> { cherry, lighter, shield, speed };
        TeleportLabel label = TeleportLabel.instance;
        if (label != null && !label.teleportSpawned && label.currentSegment < label.segmentsCount && lastDiamond == null) {
            kinds.Add(diamond);
        }
        if (GameObject.Find("word") != null) {
            kinds.Add(letter);
        }
        if (Logic.IsSpecialEventEnabled && Logic.main.IsCanShowChristmasSpecials) {
            kinds.AddRange(specials);
        }
        kinds.RemoveAll(k => k == null);
        return kinds.Count > 0 ? kinds[Random.Range(0, kinds.Count)] : null;
    }

    GameObject Spawn(GameObject prefab, GameObject container, float x) {
        if (prefab == null) {
            return null;
        }
        GameObject obj = Instantiate(prefab);
        obj.transform.SetParent(container.transform, false);
        obj.transform.localPosition = new Vector3(x, 0f, 0f);
        // Bonuses met during the tutorial count for its steps (Bonus.tutorCoin ...).
        if (Game.instance.TutorialCompleted == 0) {
            foreach (Bonus b in obj.transform.GetComponentsInChildren<Bonus>()) {
                b.tutorialItem = true;
            }
        }
        return obj;
    }

    // Destroys the container's objects, or only those within 200 of localX.
    void Clear(GameObject container, float localX = float.NaN) {
        foreach (Transform t in container.transform) {
            if (float.IsNaN(localX) || Mathf.Abs(t.localPosition.x - localX) < 200f) {
                Destroy(t.gameObject);
            }
        }
    }

    void SetCounts(int value) {
        if (ObstaclesController.main != null) {
            ObstaclesController.main.coinsCount = value;
            ObstaclesController.main.batteryCount = value;
            ObstaclesController.main.slowCount = value;
        }
    }
}
