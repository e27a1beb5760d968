/*
 * Shows up to three active-bonus icons in fixed slots. Every frame all icons are made transparent,
 * then slots are filled in the order shield, red boots, blue boots. The slot a bonus lands in
 * therefore depends on which earlier bonuses are active. A filled slot becomes visible only when
 * the same index of showBonuse is true.
 */
using UnityEngine;

public class BonusesUI : MonoBehaviour
{
    public static BonusesUI instance;
    public GameObject[] bonusesObjects;
    private SpriteRenderer[] bonusesSprites;
    public Sprite shield;
    public Sprite redBoots;
    public Sprite blueBoots;

    public bool[] showBonuse;

    private float timer;
    private float shieldLastTime;

    void Awake()
    {
        instance = this;
        // Three flags, one per slot index rather than per bonus type.
        showBonuse = new bool[3];
    }

    void Start()
    {
        bonusesSprites = new SpriteRenderer[bonusesObjects.Length];

        for (int i = 0; i < bonusesObjects.Length; i++)
        {
            bonusesSprites[i] = bonusesObjects[i].GetComponent<SpriteRenderer>();
            bonusesObjects[i].transform.localScale = new Vector3(80, 80, 1);
        }
    }

    void Update()
    {
        timer += Time.deltaTime * 4;
        foreach (SpriteRenderer spr in bonusesSprites)
            spr.color = new Color(1, 1, 1, 0);
        int j = 0;

        // The shield icon stays for 2 seconds after the defence ends and pulses during that grace
        // period. timer grows by 4 per second, so the scale swings between 72 and 88 roughly every
        // 1.6 seconds.
        if (Logic.sigmundDefence || Time.time - shieldLastTime < 2.0f)
        {
            bonusesSprites[j].sprite = shield;

            if (Logic.sigmundDefence)
                shieldLastTime = Time.time;
            else
                bonusesObjects[j].transform.localScale = new Vector3(80 + Mathf.Sin(timer) * 8, 80 + Mathf.Sin(timer) * 8, 1);

            j++;
        }

        if (Game.instance.startBootsUsing)
        {
            bonusesSprites[j].sprite = redBoots;
            bonusesObjects[j].transform.localScale = new Vector3(80 + Mathf.Sin(timer) * 8, 80 + Mathf.Sin(timer) * 8, 1);
            j++;
        }

        if (Game.instance.finalBootsUsing || BoostsController.instance.blueBootsUsed)
        {
            bonusesSprites[j].sprite = blueBoots;
            if (Game.instance.finalBootsUsing)
                bonusesObjects[j].transform.localScale = new Vector3(80 + Mathf.Sin(timer) * 10, 80 + Mathf.Sin(timer) * 10, 1);
            j++;
        }

        for (int i = 0; i < j; i++)
            if (showBonuse[i])
                bonusesSprites[i].color = new Color(1, 1, 1, 1);
    }
}
