/*
 * Drives a collectible pickup that bobs up and down while the game is not paused. On trigger
 * contact it reports itself to Game.instance.logic, spawns a matching flying effect, updates the
 * collectable-skin popup for skin and special bonuses, and destroys itself. Static tutorial flags
 * shared by all instances record which tutorial pickups were taken, so later copies of those
 * pickups remove themselves.
 */
using UnityEngine;

public class Bonus : MonoBehaviour {

	public enum BonusType {
        SLOW_20,
        SLOW_30,
        SLOW_40,
        SLOW_50,
        SLOW_60,
        SLOW_70,
        SLOW_80,
        SLOW_90,
        COIN,
        BATTERY,
        BATTERY_One_part,
        BATTERY_Two_part,
        DEF,
        LETTER,
        CHERRY,
        LIGHTER,
        SPEED,
        DIAMOND,

        SPECIAL_BONUS_1,
        SPECIAL_BONUS_2,
        SPECIAL_BONUS_3,
        SPECIAL_BONUS_4,

        UNKNOWN
    };
	public bool tutorialItem = false;
	/// <summary>
	/// Shared by every instance; this class only ever sets them to true, so once set they stay set
	/// for as long as the class stays loaded.
	/// </summary>
	public static bool tutorCoin = false;
	public static bool tutorBattery=false;
	public static bool tutorSlow=false;
	
	public GameObject flyingCoin;
	public GameObject flyingCherry;
	public GameObject flyingLighter;
	public GameObject flyingDiamond;
	
	public BonusType type;

	private bool move;
	private float top;
	private float bot;
	private float moveTo;

    public float moveRange = 15;
    public float speed = 50;
	
	private Transform _transform;
	/// <summary>
	/// Only tutorial items are checked; a copy whose type was already collected in the tutorial
	/// (coin, two-part battery or SLOW_20) destroys itself on Start.
	/// </summary>
	private void CheckTutor()//demetch from prefabs if already collected
	{
		if(!tutorialItem){
			return;
		}
		if(tutorCoin && type==BonusType.COIN)
		{
			Debug.LogError("Destroy "+this.name);
			Destroy(this.gameObject);
		}
		if(tutorBattery && type==BonusType.BATTERY_Two_part)
		{
			Debug.LogError("Destroy "+this.name);
			Destroy(this.gameObject);
		}
		if(tutorSlow && type==BonusType.SLOW_20)
		{
			Debug.LogError("Destroy "+this.name);
			Destroy(this.gameObject);
		}
	}
	void Start () 
	{
		CheckTutor();
		_transform = transform;
		// The bob range is centred on the spawn height. With moveRange 15 and y 100 the pickup
		// swings between 85 and 115, and at speed 50 one 30-unit leg takes 0.6 seconds.
		top = _transform.position.y + moveRange;
		bot = _transform.position.y - moveRange;
		
		// The int overload of Random.Range excludes 2, so each pickup starts moving up or down
		// with even odds.
		int random = UnityEngine.Random.Range(0, 2);
		if(random == 1)
			moveTo = top;
		else
			moveTo = bot;
	}
	
	void Update () 
	{
		if (Game.instance.isPaused)
		{
			return;
		}

		Move(moveTo);
	}

	void Move(float y)
	{
		Vector3 newPos = new Vector3 (_transform.position.x, y, _transform.position.z);
		
		_transform.position = Vector3.MoveTowards (_transform.position, newPos, speed * Time.deltaTime);
		
		// Exact float equality works because MoveTowards returns the target itself once it is
		// within one step; the target then flips to the other end.
		if(_transform.position.y == y)
		{
			if(moveTo == top)
				moveTo = bot;
			else
				moveTo = top;
		}
	}


	void OnBecameInvisible()
	{
		if(Camera.main == null) return;

		// When the pickup leaves view far to the left (x below -600), it resets the matching spawn
		// counter in ObstaclesController.
		if(-600f > transform.position.x && type == BonusType.COIN)
		{
			ObstaclesController.main.coinsCount = 0;
		}
		if(-600f > transform.position.x && type == BonusType.BATTERY)
		{
			ObstaclesController.main.batteryCount = 0;
		}
		if(-600f > transform.position.x && type == BonusType.SLOW_20)
		{
			ObstaclesController.main.slowCount = 0;
		}

	}

	

	void OnTriggerEnter2D (Collider2D other)
	{
		if(Game.instance.TutorialCompleted == 0&&tutorialItem)
		{
			if(type == BonusType.COIN)
			{
				tutorCoin=true;
			}
			if(type == BonusType.BATTERY_Two_part)
			{
				tutorBattery=true;
			}
			if(type == BonusType.SLOW_20)
			{
				tutorSlow=true;
			}
			// Once all three tutorial pickups are taken, the skip button is hidden and the
			// tutorial text fades; this only happens while TutorialCompleted is 0.
			if(tutorSlow&&tutorCoin&&tutorBattery)
			{
				cutSceneController.main.skipTutorial.SetActive(false);
				cutSceneController.main.FadeDownText();
			}

		}
		Game.instance.logic.onBonusCollide (this);
		
		if (type == BonusType.COIN) 
		{
			ObstaclesController.main.coinsCount = 0;
			Instantiate (flyingCoin, transform.position, transform.rotation);
		}
		if (type == BonusType.CHERRY) 
		{
			Instantiate (flyingCherry, transform.position, transform.rotation);
			CollectableSkin.type = 0;
			UIManager.instant.collectableSkin.SetActive(true); 
		}
		if (type == BonusType.LIGHTER)
		{
			Instantiate (flyingLighter, transform.position, transform.rotation);
			CollectableSkin.type = 1;
			UIManager.instant.collectableSkin.SetActive(true);
		}
		if(type == BonusType.DIAMOND)
		{
			Instantiate(flyingDiamond, transform.position, transform.rotation);
		}
		if(type == BonusType.SPECIAL_BONUS_1 ||type == BonusType.SPECIAL_BONUS_2 ||
		   type == BonusType.SPECIAL_BONUS_3 ||type == BonusType.SPECIAL_BONUS_4)
		{
			Instantiate (flyingCherry, transform.position, transform.rotation);
			CollectableSkin.type = 2;
			CollectableSkin.specialSprite = GetComponent<SpriteRenderer>().sprite;
			CollectableSkin.specialBonusType = this.type;
			// Deactivating first makes SetActive(true) enable the popup again even when it is
			// already shown, so its enable handling runs for the new sprite.
			if(UIManager.instant.collectableSkin.activeSelf)
			{
				UIManager.instant.collectableSkin.SetActive(false);
			}
			UIManager.instant.collectableSkin.SetActive(true); 
		}
		
		// Logic is informed before any type-specific effect, and the object is destroyed only
		// after every effect has been spawned at its position.
		Destroy (gameObject);
	}
}
