/*
 * Drives the player character's visuals. In Start it registers every child Animator with the
 * game's animation controller and sorts the non-outfit ones into hand and body lists, which
 * chengeRunAnimationSpeed then retimes. Each frame it blinks all sprites while Logic.main reports
 * invulnerability, and fades them back to opaque afterwards. ThrowCharacter starts a coroutine
 * that drops the character out of the scene and then destroys it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class Character : MonoBehaviour {
	public Animator animator;
	public CharacterLightController lightController;
	public SpriteRenderer speedDefence;
	public SpriteRenderer[] sprites;
	private bool invulnerableAnimationDirection;
    /// <summary>
    /// Hands animate at this fraction of the body's rate.
    /// </summary>
    private float handScale = 0.5f;

    private List<Animator> allAnimatorsHands = new List<Animator>(10);
    private List<Animator> allAnimatorsBody = new List<Animator>(10);
	void Awake() {
		lightController = GetComponent<CharacterLightController> ();
	}

	// Use this for initialization
	void Start () {
		foreach(var anim in GetComponentsInChildren<Animator>())
		{
			Game.instance.animationController.Register(anim);
		}
		
		foreach (SpriteRenderer sprite in sprites) {
			sprite.color = new Color (1f, 1f, 1f, 1f);
		}
		invulnerableAnimationDirection = true;

        allAnimatorsHands.Clear();
        allAnimatorsBody.Clear();
        var allAnimators = GetComponentsInChildren<Animator>();
        foreach (var a in allAnimators)
        {
            var outfit = a.GetComponent<CharacterOutfit>();
            if (outfit != null)
                continue;
            // Matched by exact, case-sensitive name; Animators carrying a CharacterOutfit were
            // skipped above and are never retimed.
            if(isOneOf(a.name, "back hand", "front hand"))
            {
                allAnimatorsHands.Add(a);
            }
            else
            {
                allAnimatorsBody.Add(a);
            }
        }

        // lastSpeed starts at -1, so this first call with 0 is not skipped and stops all sorted
        // animators.
        chengeRunAnimationSpeed(0);
	}

	float lastSpeed = -1;
    public void chengeRunAnimationSpeed(float speed)
    {
        // Unity's overloaded == makes this true once the component is destroyed; a repeated equal
        // speed is ignored.
        if (this == null || lastSpeed == speed)
        {
            return;
        }
        lastSpeed = speed;
        // Example: speed 1 gives body animators 4 and hands 4 × 0.5 = 2.
        var realSpeed = speed * 4;
        var handRealSpeed = realSpeed * handScale;
        
        foreach (var h in allAnimatorsHands)
            h.speed = handRealSpeed;
        foreach (var b in allAnimatorsBody)
            b.speed = realSpeed;
    }
	
	// Update is called once per frame
	void Update () {
		if (Logic.main.isInvulnerable) {
			// The first sprite's alpha is the shared blink phase; it swings between 0.5 and 1 at 2
			// units per second, about a quarter second each way.
			float a = sprites[0].color.a;
			if (invulnerableAnimationDirection) {
				a -= Time.deltaTime * 2;
				if (a < 0.5f) {
					a = 0.5f;
					invulnerableAnimationDirection = false;
				}
			} else {
				a += Time.deltaTime * 2;
				if (a > 1f) {
					a = 1f;
					invulnerableAnimationDirection = true;
				}
			}
			foreach (SpriteRenderer sprite in sprites) {
				// With skin 2, hand sprites blink deeper: a = 0.5 gives 1 − 0.5 × 1.8 = 0.1.
				if (ShopManager.main.choosenSkin == 2 && sprite.gameObject.name.Contains("Hand")) {
					sprite.color = new Color (1f, 1f, 1f, 1f - (1f - a) * 1.8f);
				} else {
					sprite.color = new Color (1f, 1f, 1f, a);
				}
			}
		} else if (sprites [0].color.a < 1f) {
			foreach (SpriteRenderer sprite in sprites) {
				var cur = sprite.color.a;
				cur += Time.deltaTime * 2;
				if (cur > 1f) {
					cur = 1f;
					// Reset so the next invulnerable spell starts by fading out.
					invulnerableAnimationDirection = true;
				}
				sprite.color = new Color (1f, 1f, 1f, cur);
			}
		}
	}

    bool isOneOf(string origin, params string[] check)
    {
        foreach (var s in check)
            if (origin.Equals(s))
                return true;
        return false;
    }

	public void ThrowCharacter () {
		StartCoroutine (ThrowCharacterCoroutine ());
	}
	
	private IEnumerator ThrowCharacterCoroutine () {
		Destroy (GetComponent<Collider2D>());
		// Physics2D.gravity is global, so this changes gravity for every 2D body in the scene.
		Physics2D.gravity = new Vector2(0, -Logic.GRAVITY);
		if (Game.instance.position == GameObjectPosition.Bottom) {
			GetComponent<Rigidbody2D>().velocity = new Vector2(0, 500);
        }
        // Waits frame by frame until the character falls below y = -300, then destroys it.
        while (transform.position.y > -300)
        {
          	yield return null;
        }
		Destroy (gameObject);
	}
}
