/*
 * Drives a portal that scrolls left toward the character and keeps its height in step with the
 * character's lane. While it approaches, it stretches the label's final progress line. On contact,
 * the Fade coroutine blacks out the screen and may pause for the full-version offer. It then
 * advances LocationsController to the next location, resets TeleportLabel and the spawn
 * containers, and fades back in. UIManager.instant.teleportType picks the sprites and particle
 * texture, so every array needs an entry at that index.
 */
using UnityEngine;
using System.Collections;

public class Teleport : MonoBehaviour
{
    public SpriteRenderer sprite1;
    public SpriteRenderer sprite2;
    public ParticleSystem particles;
    public Sprite[] sprites1;
    public Sprite[] sprites2;
    public Texture[] particleTextures;

    SpriteRenderer fade;
    Transform transf;
    // Use this for initialization
    void Start()
    {
        transf = this.transform;

        fade = UIManager.instant.teleportFade.GetComponent<SpriteRenderer>();

        sprite1.sprite = sprites1[UIManager.instant.teleportType];
        sprite2.sprite = sprites2[UIManager.instant.teleportType];
        particles.GetComponent<Renderer>().material.mainTexture = particleTextures[UIManager.instant.teleportType];
    }

    // Update is called once per frame
    void Update()
    {
        if (Logic.isGameStarted)
        {
            if (Game.instance.position == GameObjectPosition.Top)
            {
                // The portal's height follows Game.instance.position each frame: 430 for the top
                // lane and 130 otherwise.
                transf.localPosition = new Vector3(transf.localPosition.x, 430f, transf.localPosition.z);
            }
            else
            {
                transf.localPosition = new Vector3(transf.localPosition.x, 130f, transf.localPosition.z);
            }

            if(!UIManager.instant.buyFullVersion.activeSelf && !Game.instance.isPaused)
                transf.position -= Vector3.right * Time.deltaTime * Logic.main._currentSpeed * 5;
            
            if (TeleportLabel.instance.teleportSpawned)
            {
                // Scales the final line by distance to the character. At a gap of 5350 or more the
                // ratio is 0, at 2675 it is 0.5, giving 0.5 × 4.76 = 2.38, and at 0 or below it is
                // capped at 4.76.
                float lineScale = (5350f - (transf.position.x - Game.instance.character.transform.position.x)) / 5350f;

                lineScale = Mathf.Clamp(lineScale, 0f, 1f);
                lineScale *= 4.76f;
                TeleportLabel.instance.finalLine.transform.localScale = new Vector3(lineScale, 2f, 1f);
            }

            if (transf.position.x < -2000f)
            {
                Destroy(this.gameObject); 
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Character")
        {
            // Disabling the collider keeps further overlaps from starting a second Fade.
            GetComponent<Collider2D>().enabled = false;
            StartCoroutine(Fade());

            return;
        }
    }

    public IEnumerator Fade()
    {
        fade.gameObject.SetActive(true);
        SoundManager.main.PlayPortal();
        fade.color = new Color(0f, 0f, 0f, 0f);

        // The alpha is clamped to exactly 1, so the exact comparison ends the loop. At 4 per
        // second, the fade takes about 0.25 s.
        while (fade.color.a != 1f)
        {
            float alpha = fade.color.a;
            alpha += Time.deltaTime * 4f;
            if (alpha > 1f)
                alpha = 1f;

            fade.color = new Color(0f, 0f, 0f, alpha);
            yield return null;
        }

        // Only the free build without a purchase is stopped, and only when leaving the cave
        // location. The loop below then waits while the offer window stays open.
        if(!ShopManager.IsPaidAppVersion && !ShopManager.main.fullVersionBought && (LocationsController.instance.currentLocation == LocationsController.LocationType.CAVE))
        {
            //show buy full
            Game.instance.Pause();
            UIManager.instant.ShowBuyFullVersion();
        }

        while(UIManager.instant.buyFullVersion.activeSelf)
        {
            yield return null;
        }

        // Locations advance in enum order, and CEMETERY wraps back to FOREST.
        LocationsController.LocationType nextLocation =
            (LocationsController.instance.currentLocation == LocationsController.LocationType.CEMETERY)
            ? LocationsController.LocationType.FOREST
            : LocationsController.instance.currentLocation + 1;
        LocationsController.instance.SetLocation(nextLocation );
        AnalyticsTracker.Instance.LocationReached(nextLocation);
        TeleportLabel.instance.teleportSpawned = false;
        TeleportLabel.instance.NextLocation();

        PlayDirector.main.CleanContainersForTeleport();
        // The speed is reset to 100 for the new location. The portal is also flipped 180 degrees
        // before the screen fades back in.
        Logic.main._currentSpeed = 100;
        transf.localEulerAngles = new Vector3(0f, 0f, 180f);

        while (fade.color.a != 0f)
        {
            float alpha = fade.color.a;
            alpha -= Time.deltaTime * 4f;
            if (alpha < 0f)
                alpha = 0f;

            // As alpha falls from 1 to 0, the RGB value 1 − alpha rises. The overlay therefore
            // shifts from black toward white while it becomes transparent.
            fade.color = new Color(1f - alpha, 1f - alpha, 1f - alpha, alpha);
            yield return null;
        }

        fade.gameObject.SetActive(false);
    }
}
