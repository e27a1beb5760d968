/*
 * Plays one-shot sounds for the whole game through a static instance. Each Play method passes a
 * clip to CreateSoundObject, which spawns a fresh GameObject carrying a PlayAudioClip component.
 * That component is configured as an effect or as music and told whether to destroy itself when
 * finished. Effects are dropped before anything is created while UIManager reports them disabled.
 * PauseMusic separately toggles UIManager's music flag from the saved preference and the pause
 * state.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it stays null until this component has started. Calls made earlier from
    /// other Awake or Start methods would hit null.
    /// </summary>
    public static SoundManager main;

    public AudioClip click;
    public AudioClip okButton;
    public AudioClip startGame;
    public AudioClip flip_1;
    public AudioClip flip_2;
    public AudioClip coin;
    public AudioClip speedDown;
    public AudioClip battery;
    public AudioClip lose;
    public AudioClip start321;
    public AudioClip achivment;
    public AudioClip cherry;
    public AudioClip lighter;
    public AudioClip clon;
    public AudioClip clon_death;
    public AudioClip word;
    public AudioClip letter;
    public AudioClip stone;
    public AudioClip hand;
    public AudioClip buyUpgrade;
    public AudioClip buySkin;
    public AudioClip buyDeny;
    public AudioClip buyBoost;
    public AudioClip wings;
    public AudioClip word_completed;
    public AudioClip window_cross_click;
    public AudioClip market_tab_click;
    public AudioClip save_me_click;
    public AudioClip newLevel;
    public AudioClip everydayGift;
    public AudioClip buyCoins;
    public AudioClip diamond;
    public AudioClip portal;

	void Start ()
    {
        main = this;
	}

    /// <summary>
    /// Passing true always mutes music. Passing false restores it only when the saved preference
    /// allows it, which defaults to 1, meaning on.
    /// </summary>
    public void PauseMusic(bool val)
    {
        if (val)
        {
            UIManager.instant.soundEnabled = false;
        }
        else
        {
            if (SPlayerPrefs.GetInt("SoundEnabled", 1) == 1)
            {
                // Music resumes while unpaused, or while paused only if the boosts window is the
                // thing showing.
                if (!Game.instance.isPaused || UIManager.instant.boostsWindow.activeSelf)
                {
                    UIManager.instant.soundEnabled = true;
                }
                else
                {
                    UIManager.instant.soundEnabled = false;
                }
            }
            else
            {
                UIManager.instant.soundEnabled = false;
            }
        }
    }

    public void PlayDiamond()
    {
        CreateSoundObject(diamond, true, true, 1);
    }

    public void PlayPortal()
    {
        CreateSoundObject(portal, true, true, 1);
    }

    public void PlayFlip(int type)
    {
        if(type == 1)
            CreateSoundObject(flip_1, true, true, 1);
        else
            CreateSoundObject(flip_2, true, true, 1);
    }

    public void PlayClick()
    {
        CreateSoundObject(click, true, true, 1);
    }

    public void PlayOkButton()
    {
        CreateSoundObject(okButton, true, true, 1);
    }

    public void PlayStartGame()
    {
        CreateSoundObject(startGame, true, true, 1);
    }

    public void PlayLose()
    {
        CreateSoundObject(lose, true, true, 1);
    }

    public void PlayCoin()
    {
        CreateSoundObject(coin, true, true, 1);
    }

    public void PlayBattery()
    {
        CreateSoundObject(battery, true, true , 1);
    }

    public void PlaySlow()
    {
        CreateSoundObject(speedDown, true, true, 1);
    }

    public void PlayStart321()
    {
        CreateSoundObject(start321, true, true, 1);
    }

    public void PlayAchivment()
    {
        CreateSoundObject(achivment, true, true, 1);
    }

    public void PlayCherry()
    {
        CreateSoundObject(cherry, true, true, 1);
    }

    public void PlayLighter()
    {
        CreateSoundObject(lighter, true, true, 1);
    }

    public void PlayClon()
    {
        CreateSoundObject(clon, true, true, 1);
    }

    public void PlayClonDeath()
    {
        CreateSoundObject(clon_death, true, true, 1);
    }

    public void PlayWord()
    {
        CreateSoundObject(word, true, true, 1);
    }

    public void PlayLetter()
    {
        CreateSoundObject(letter, true, true, 1);
    }

    public void PlaySpecialBonus(Bonus.BonusType type)
    {
        CreateSoundObject(letter, true, true, 1);
    }

    /// <summary>
    /// While boots are in use, Random.Range(0, 2) returns 0 or 1 with equal chance, so about half
    /// the stone sounds are skipped. PlayHand below thins its sound the same way.
    /// </summary>
    public void PlayStone()
    {
        if (Game.instance.bootsUsing)
        {
            if (Random.Range(0, 2) == 0)
            {
                return;
            }
        }
        CreateSoundObject(stone, true, true, 1);
    }

    public void PlayHand()
    {
        if (Game.instance.bootsUsing)
        {
            if (Random.Range(0, 2) == 0)
            {
                return;
            }
        }
        CreateSoundObject(hand, true, true, 1);
    }

    public void PlayBuyUpgrade()
    {
        CreateSoundObject(buyUpgrade, true, true, 1);
    }

    public void PlayBuySkin()
    {
        CreateSoundObject(buySkin, true, true, 1);
    }

    public void PlayBuyDeny()
    {
        CreateSoundObject(buyDeny, true, true, 1);
    }

    public void PlayBuyBoost()
    {
        CreateSoundObject(buyBoost, true, true, 1);
    }

    public void PlayWings()
    {
        CreateSoundObject(wings, true, true, 1);
    }

    public void PlayWordCompleted()
    {
        CreateSoundObject(word_completed, true, true, 1);
    }

    public void PlayWindowCrossClick()
    {
        CreateSoundObject(window_cross_click, true, true, 1);
    }

    public void PlaySaveMeClick()
    {
        CreateSoundObject(save_me_click, true, true, 1);
    }

    public void PlayMarketTabClick()
    {
        CreateSoundObject(market_tab_click, true, true, 1);
    }

    public void PlayNewLevel()
    {
        CreateSoundObject(newLevel, true, true, 1);
    }

    public void PlayEverydayGift()
    {
        CreateSoundObject(everydayGift, true, true, 1);
    }

    public void PlayBuyCoins()
    {
        CreateSoundObject(buyCoins, true, true, 1);
    }

    /// <summary>
    /// Every Play method here passes sfx = true and destroyAfterEnd = true. The sound flag is set
    /// only when sfx is false.
    /// </summary>
    public void CreateSoundObject(AudioClip clip, bool sfx, bool destroyAfterEnd, float volume = 1)
    {
        if (sfx)
        {
            // The check comes before the GameObject is created, so a disabled effect costs no
            // allocation. The non-sfx path has no such check here.
            if (!UIManager.instant.sfxEnabled)
            {
                return;
            }
        }
        
        // A new GameObject per call lets several clips overlap. Cleanup depends on destroyAfterEnd
        // being honoured by PlayAudioClip.
        GameObject obj = new GameObject();
        PlayAudioClip play = obj.AddComponent<PlayAudioClip>();
        play.clip = clip;
        play.volume = volume;

        if (sfx)
        {
            play.sfx = true;
        }
        else
        {
            play.sound = true;
        }

        play.destroyAfterEnd = destroyAfterEnd;
    }
}
