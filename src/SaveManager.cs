/*
 * Keeps player data in SPlayerPrefs. Awake caches name, country, object id, best distance and
 * username; the instance setters write their keys without saving, while the static best-distance
 * and money helpers save at once. SaveSPlayerPrefs defers the save to the next Update, which runs
 * one queued action per frame. DeleteSaves wipes all keys, resets static game flags and reloads
 * the scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds four integer fields for day, hour, minute and second, with no logic of its own.
/// </summary>
public class LifesDate
{
	public int day { get; set; }

	public int hour { get; set; }

	public int minute { get; set; }

    public int second { get; set; }
}



public class SaveManager : MonoBehaviour
{
	private string _name;
	private string _country;
	private string _objectId;
    // It is for logging 
	private string _username;
	private static SaveManager _instance;
    private Queue<Action> queue;
	private int _score;
	private int _countOfStarts;

	private void Awake()
	{
		_instance = this;
        queue = new Queue<Action>();
		LoadData();
	}

    void Update()
    {
        if (queue.Count > 0)
        {
            queue.Dequeue().Invoke();
        }
    }

	/// <summary>
	/// Overwrites the cached _score that Score also returns, so afterwards Score reports the
	/// storage_score value until set again; if reading throws, the previous _score is returned.
	/// </summary>
	public int GetStorageScore()
	{
		try
		{
			_score = SPlayerPrefs.GetInt("storage_score", 0);
		}
		catch (Exception e)
		{
			Debug.LogError(e.Message);
		}
		return _score;
	}

    // Ranking window can save local users. 
    // It saves around 40 local users and take time to do this.
    // So we doing this in another function
    // And it's only called when player goes to the main menu.
	public void SaveSPlayerPrefs()
	{
        // The save runs on a later frame's Update, not during this call.
        queue.Enqueue(() => {
            SPlayerPrefs.Save();
        });
	}

	public int CountOfStarts
	{
		get
		{
			// Reads the stored count on every get; if reading throws, the last cached value is
			// returned.
			try
			{
				_countOfStarts = SPlayerPrefs.GetInt("countOfStarts", 0);
			}
			catch (Exception e)
			{
				Debug.LogError(e.Message);
			}
			return _countOfStarts;
		}
		set
		{
			_countOfStarts = value;
			// Writes the key without calling Save; a later save, such as SaveSPlayerPrefs, flushes
			// it.
			SPlayerPrefs.SetInt("countOfStarts", _countOfStarts);
		}
	}

	private void LoadData()
	{
		_name = SPlayerPrefs.GetString("name");
		_country = SPlayerPrefs.GetString("country");
		_objectId = SPlayerPrefs.GetString("objectId");
		_score = SPlayerPrefs.GetInt("BestDistance", 0);

		_username = SPlayerPrefs.GetString("tempUsername");
	}

	public static SaveManager Instance
	{
		get { return _instance; }
	}

	public string Name
	{
		// A null stored name reads as ME.
		get { return _name == null ? "ME" : _name; }
		set
		{
			_name = value;
			SPlayerPrefs.SetString("name", _name);
		}
	}

	public string TempUsername
	{
		get { return _username == null ? string.Empty : _username; }
		set
		{
			_username = value;
			SPlayerPrefs.SetString("tempUsername", _username);
		}
	}

	public int Score
	{
		get
		{
			return _score;
		}
		set
		{
			_score = value;
			// Shares the BestDistance key with SaveBestDistance and GetBestDistance, but those
			// static methods neither read nor update this cached _score.
			SPlayerPrefs.SetInt("BestDistance", _score);
		}
	}

	public string ObjectId
	{
		get
		{
			return _objectId;
		}
		set
		{
			_objectId = value;
			SPlayerPrefs.SetString("objectId", _objectId);
		}
	}

	public string Country
	{
		get
		{
			return _country;
		}
		set
		{
			_country = value;
            Debug.Log("set country: " + _country);
			SPlayerPrefs.SetString("country", _country);
		}
	}

	public static void SaveBestDistance(int distance)
	{
		SPlayerPrefs.SetInt("BestDistance", distance);
		SPlayerPrefs.Save();
	}

	public static int GetBestDistance()
	{
		int _distance = SPlayerPrefs.GetInt("BestDistance", 0);

		Debug.Log("<color=green>Best distance is: </color>" + _distance);

		return _distance;
	}

	public static void SaveCurrentMoneyCount(int count)
	{
		// Updates the on-screen coin count first, so Game.instance and its guiController must
		// exist.
		Game.instance.guiController.setMoney(count);
		SPlayerPrefs.SetInt("MoneyCount", count);
		SPlayerPrefs.Save();
	}

	public static int GetMoneyCount()
	{
		return SPlayerPrefs.GetInt("MoneyCount", 0);
	}

	public static Sprite UserAvatar { get; set; }


	public void DeleteSaves()
	{
		SPlayerPrefs.DeleteAll();
		Achivments.main.FullReset();
		Game.enableUI = true;
		Bonus.tutorBattery = false;
		Bonus.tutorCoin = false;
		Bonus.tutorSlow = false;
		EnemyCollider.avoidedEnemy = 0;
		// Invoke finds ReloadLevel by its name string, so renaming that method stops the reload.
		Invoke("ReloadLevel", 0.2f);
	}

	public void AddCoinsTest()
	{
		ShopManager.main.AddCoins(300);
	}

	private void ReloadLevel()
	{
		// Application.loadedLevel is the index of the active scene, so the same scene loads again.
		SceneManager.LoadScene(Application.loadedLevel);
	}
}
