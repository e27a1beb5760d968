/*
 * Draws the progress bar of segments leading to the next portal. Reset builds one segment.
 * NextLocation adds one per location up to four, rebuilding the row through CreateSegments. Each
 * NextSegment call fills the current segment and fades the whole bar in and briefly out. When the
 * last segment fills, it spawns the portal prefab far to the right and sets teleportSpawned, which
 * Teleport reads to drive finalLine. A saved flag records that a first portal has appeared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeleportLabel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and used by Teleport as the single label.
    /// </summary>
    public static TeleportLabel instance = null;

    const string PREFS_FIRST_PORTAL_DONE = "frstPortalDone";

    static bool isFirstPortalDone;
    /// <summary>
    /// The private setter writes to preferences and saves only when the value changes. Awake loads
    /// the field directly to avoid that write.
    /// </summary>
    public static bool IsFirstPortalDone
    {
        get
        {
            return isFirstPortalDone;
        }
        private set
        {
            if (isFirstPortalDone != value)
            {
                isFirstPortalDone = value;
                SPlayerPrefs.SetInt(PREFS_FIRST_PORTAL_DONE, (isFirstPortalDone) ? 1 : 0);
                SPlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// Reset sets this to 1 and NextLocation caps it at 4. It sizes every per-segment array.
    /// </summary>
    public int segmentsCount;
    public int currentSegment;

    public GameObject segment;
    GameObject[] coloredLines;
    public GameObject finalLine;

    List<GameObject> segments;

    public SpriteRenderer[] uncoloredLines;
    public SpriteRenderer[] uncoloredDiamonds;
    public SpriteRenderer[] coloredDiamonds;
    public SpriteRenderer[] firstSegment;

    public GameObject teleport;
    public SpriteRenderer numberSpriteRenderer;
    public Sprite[] numberSprites;

    public Sprite[] teleportSprites;
    public GameObject teleportPrefab;

    public bool teleportSpawned;

    void Awake()
    {
        instance = this;

        isFirstPortalDone = SPlayerPrefs.GetInt(PREFS_FIRST_PORTAL_DONE, 0) != 0;
    }

    // Use this for initialization
    void Start()
    {
        Reset();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Reset()
    {
        teleportSpawned = false;
        segmentsCount = 1;
        CreateSegments();
    }

    public void NextLocation()
    {
        // The count grows by one per location until it reaches 4, then stays there.
        if (segmentsCount != 4)
            segmentsCount++;

        CreateSegments();
    }

    /// <summary>
    /// Runs the fill animation and the label fade at the same time.
    /// </summary>
    public void NextSegment()
    {
        StartCoroutine(NextSegmentAnimation());
        StartCoroutine(FadeLabel());
    }

    IEnumerator NextSegmentAnimation()
    {
        // The fill grows by 3.5 per second up to 2.5. From a scale of 0, that takes about 0.71 s.
        // The final assignment then snaps off any overshoot.
        while (coloredLines[currentSegment].transform.localScale.x < 2.5f)
        {
            coloredLines[currentSegment].transform.localScale = new Vector3(coloredLines[currentSegment].transform.localScale.x + Time.deltaTime * 3.5f, 1, 1);
            yield return null;
        }

        coloredLines[currentSegment].transform.localScale = new Vector3(2.5f, 1, 1);

        // The segment's diamond then fades in at 3 per second, taking about 0.33 s from 0.
        while (coloredDiamonds[currentSegment].color.a < 1)
        {
            coloredDiamonds[currentSegment].color = new Color(1, 1, 1, coloredDiamonds[currentSegment].color.a + Time.deltaTime * 3f);
            yield return null;
        }
        coloredDiamonds[currentSegment].color = new Color(1, 1, 1, 1);

        // currentSegment advances only after both animations finish. Nothing here checks that it
        // stays below segmentsCount before indexing.
        currentSegment++;

        // Filling the last segment spawns the portal prefab at x = 5000. That starts Teleport's
        // final-line tracking through teleportSpawned.
        if (currentSegment == segmentsCount)
        {
            GameObject obj = (GameObject)Instantiate(teleportPrefab);
            obj.transform.localPosition = new Vector3(5000f, 0f, -5f);
            teleportSpawned = true;

            if (!IsFirstPortalDone)
            {
                IsFirstPortalDone = true;
            }
        }
    }

    /// <summary>
    /// Fades the label in at 2 per second, about 0.5 s, then holds it for 2 s.
    /// </summary>
    IEnumerator FadeLabel()
    {
        float alpha = 0f;

        while (alpha < 1f)
        {
            alpha += Time.deltaTime * 2f;
            if (alpha > 1f)
                alpha = 1f;

            SetLabelColor(alpha);
            yield return null;
        }

        yield return new WaitForSeconds(2f);

        // The label stays visible once every segment is filled. This reads currentSegment at that
        // moment, after NextSegmentAnimation has advanced it if it has finished by then.
        if (currentSegment == segmentsCount)
            yield break;

        while (alpha > 0f)
        {
            alpha -= Time.deltaTime * 2f;
            if (alpha < 0f)
                alpha = 0f;

            SetLabelColor(alpha);
            yield return null;
        }
    }

    void SetLabelColor(float alpha)
    {
        foreach (SpriteRenderer item in uncoloredLines)
        {
            item.color = new Color(1, 1, 1, alpha);
        }

        foreach (SpriteRenderer item in uncoloredDiamonds)
        {
            item.color = new Color(1, 1, 1, alpha);
        }

        foreach (SpriteRenderer item in firstSegment)
        {
            item.color = new Color(1, 1, 1, alpha);
        }

        // Only segments already filled have their colored line and diamond recolored. Unfilled
        // ones keep the alpha of 0 set in CreateSegments.
        for (int i = 0; i < currentSegment; i++)
        {
            coloredLines[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
            coloredDiamonds[i].color = new Color(1, 1, 1, alpha);
        }
    }


    /// <summary>
    /// Rebuilds the bar from scratch. It destroys the old segment objects and reallocates the four
    /// arrays to segmentsCount. It then reads each new segment's parts by child index, so the
    /// segment prefab must keep that child order.
    /// </summary>
    void CreateSegments()
    {
        currentSegment = 0;
        if (segments == null)
        {
            segments = new List<GameObject>();
        }

        // Destroy is deferred to the end of the frame. Clearing the list right away keeps the old
        // objects out of the new row.
        for (int i = 0; i < segments.Count; i++)
        {
            Destroy(segments[i]);
        }

        segments.Clear();

        uncoloredLines = new SpriteRenderer[segmentsCount];
        coloredLines = new GameObject[segmentsCount];
        uncoloredDiamonds = new SpriteRenderer[segmentsCount];
        coloredDiamonds = new SpriteRenderer[segmentsCount];

        for (int i = 0; i < segmentsCount; i++)
        {

            GameObject newSegment = (GameObject)Instantiate(segment);
            segments.Add(newSegment);
            newSegment.transform.parent = this.transform;
            // Segments sit 153 units apart starting at 153. Three segments, for example, sit at
            // 153, 306 and 459.
            newSegment.transform.localPosition = new Vector3(153 * (i + 1), 000, 000);

            // Children 0, 1 and 2 are the uncolored line, colored line and colored diamond. The
            // segment root's own renderer is the uncolored diamond.
            uncoloredLines[i] = newSegment.transform.GetChild(0).GetComponent<SpriteRenderer>();
            coloredLines[i] = newSegment.transform.GetChild(1).gameObject;
            coloredDiamonds[i] = newSegment.transform.GetChild(2).GetComponent<SpriteRenderer>();
            uncoloredDiamonds[i] = newSegment.GetComponent<SpriteRenderer>();
        }

        // Indexed by count − 1, so numberSprites needs at least as many entries as the largest
        // segmentsCount.
        numberSpriteRenderer.sprite = numberSprites[segmentsCount - 1];

        int iteration = 0;

        // CEMETERY shares index 0 with FOREST, matching Teleport's wrap from CEMETERY back to
        // FOREST.
        if (LocationsController.instance.currentLocation == LocationsController.LocationType.FOREST) iteration = 0;
        else if (LocationsController.instance.currentLocation == LocationsController.LocationType.CAVE) iteration = 1;
        else if (LocationsController.instance.currentLocation == LocationsController.LocationType.CITY) iteration = 2;
        else if (LocationsController.instance.currentLocation == LocationsController.LocationType.CEMETERY) iteration = 0;

        teleport.GetComponent<SpriteRenderer>().sprite = teleportSprites[iteration];

        SetLabelColor(0f);
        finalLine.transform.localScale = new Vector3(0, 1, 1);

        teleportSpawned = false;

        // The row is shifted left by half its span. With 3 segments, the label sits at x = −306
        // and the portal icon at 127 + 459 = 586.
        transform.localPosition = new Vector3(-76.5f * (segmentsCount + 1), -334, 0f);
        teleport.transform.localPosition = new Vector3(127 + 153 * segmentsCount, 0f, 000);
    }
}
