/*
 * Runs a one-time logo splash per app session. A static flag makes later loads of this scene skip
 * straight past it. Start hides the game UI and schedules FadeUp, which fades the second logo in
 * over the first. That triggers ScaleUp, which lets Update grow the logo, after which FadeDown
 * fades it out. FadeDown then disables the splash, frees its textures and re-enables the UI. Each
 * stage polls itself with Invoke every 0.01 s rather than running as a coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SplashScreenInGame : MonoBehaviour
{
    #region Fields
    /// <summary>
    /// Overwritten by every Awake, so it refers to the most recently loaded splash.
    /// </summary>
    public static SplashScreenInGame instance = null;

    public RawImage sprite1;
    public RawImage sprite2;
    public Transform spritesRoot;
    public GameObject UI;
    public GameObject loader;
    private bool scaling;
    private float timer;
    private Vector3 scale;
    /// <summary>
    /// Static, so it survives scene reloads and marks that the splash has already played in this
    /// process.
    /// </summary>
    private static bool showed;

    /// <summary>
    /// Gates FadeUp. GetTime sets it during Start, and Awake sets it when the splash is skipped.
    /// </summary>
    public bool canContinue;

    public GameObject dailyRewards;
    public GameObject mainMenu;

    public GameObject light;

    public GameObject moreGames;

    public float fadeSpeed = 0.01f;
    public float scaledMaxSize = 0.01f;

    public float scaleTime = 0.01f;

    public float delayBeforeFadeUp = 0.5f;
    public float delayBeforeScaleUp = 0.5f;
    public float delayBeforeFadeDown = 0.5f;

    public bool enableLoader = true;
    #endregion

    #region MethodsPrivate

    private void FadeUp()
    {
        // Until canContinue is true, the method just reschedules itself without changing alpha.
        if (canContinue)
        {
            if (sprite2.color.a < 1)
            {
                sprite2.color = new Color(1, 1, 1, sprite2.color.a + fadeSpeed);
            }
            // The second check sees the just-increased alpha. With the default fadeSpeed of 0.01,
            // it takes about 100 steps from 0 to reach 1.
            if (sprite2.color.a < 1)
            {
                Invoke("FadeUp", 0.01f);
            }
            else
            {
                sprite1.gameObject.SetActive(false);
                // Hiding sprite1 once sprite2 is opaque makes sprite2 alone visible during the
                // scale-up and fade-out.
                Invoke("ScaleUp", delayBeforeScaleUp);
            }
        }
        else
            Invoke("FadeUp", 0.01f);
    }

    private void FadeDown()
    {
        if (sprite2.color.a > 0)
        {
            sprite2.color = new Color(1, 1, 1, sprite2.color.a - fadeSpeed);
        }
        if (sprite2.color.a > 0)
        {
            Invoke("FadeDown", 0.01f);
        }
        else
        {
            gameObject.SetActive(false);
            // Clearing the textures drops the references, so Resources.UnloadUnusedAssets below
            // can release the logo images.
            sprite1.texture = null;
            sprite2.texture = null;
            if (UI)
            {
                UI.SetActive(true);
                // Alternates a saved flag so the interstitial ad runs on every second time the
                // splash finishes and reveals the UI.
                if (SPlayerPrefs.GetInt("SecondGameStart", 0) == 1)
                {
                    SPlayerPrefs.SetInt("SecondGameStart", 0);
                    AdsManager.Instance.ShowInterstitialAd();
                }
                else
                    SPlayerPrefs.SetInt("SecondGameStart", 1);
            }
            if (loader && enableLoader)
            {
                loader.SetActive(true);
            }
            Resources.UnloadUnusedAssets();
        }
    }

    private void ScaleUp()
    {
        scaling = true;
    }

    void Awake()
    {
        instance = this;

        // On a repeat visit, the textures are never loaded and the object is deactivated before
        // Start can run the sequence.
        if (showed)
        {
            gameObject.SetActive(false);
            canContinue = true;
        }
        else
        {
            sprite1.texture = Resources.Load<Texture2D>("Splash/logo");
            sprite2.texture = Resources.Load<Texture2D>("Splash/logo01");
        }
        Debug.Log("Splash screen awake");
    }
    #endregion

    #region MethodsPublic
    void Start()
    {
        // Start sets the static flag. Awake only reads it, so the first instance's Awake still
        // loads the textures.
        if (!showed)
        { 
            showed = true;
        }
        else
            return;
        sprite2.color = new Color(1f, 1f, 1f, 0f);
        scale = spritesRoot.localScale;
        if (UI)
        {
            UI.SetActive(false);
        }
        Invoke("FadeUp", delayBeforeFadeUp);
        // StartCoroutine runs GetTime synchronously up to its yield break. The date and
        // canContinue are therefore set before Start returns.
        StartCoroutine(GetTime());
    }


    IEnumerator GetTime()
    {
        DailyRewards.currentDate = System.DateTime.Now;
        DailyRewards.dateChecked = true;
        canContinue = true;
        yield break;
    }


    void Update()
    {
        if (scaling)
        {
            timer += Time.deltaTime;
            float scale = spritesRoot.localScale.x;
            if (timer <= scaleTime)
            {
                // Scale runs from 1 to scaledMaxSize as timer goes from 0 to scaleTime. With
                // scaleTime 0.5, for example, at timer 0.25 the logo is halfway between the two
                // sizes.
                scale = Mathf.Lerp(1f, scaledMaxSize, timer / scaleTime);
                spritesRoot.localScale = new Vector3(scale, scale, 1f);
            }
            else
            {
                scaling = false;

                // Setting scaling to false first ensures FadeDown is scheduled only once.
                Invoke("FadeDown", delayBeforeFadeDown); // Fade Down Now
            }
        }
    }
    #endregion
}
