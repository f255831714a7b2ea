/*
 * Keeps the game's state in one long-lived instance, reached through a static field, and moves it
 * to and from two JSON files in the persistent data path: data.gd holds the highscore and max
 * wave, and savedata.gd holds a run in progress. Loading a save sets continueGame, while a missing
 * save or a reset falls back to GetDefaultValues. Pig counters decide when to raise the static
 * lastPig event. Highscores are posted to a web form by a coroutine that writes the result into
 * named UI objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

/// <summary>
/// Mirrors the run fields written to savedata.gd. JsonUtility matches public fields by name, so a
/// renamed field reads back as its default from older files.
/// </summary>
[System.Serializable]
public class SavegameData
{
	public int currentWave;
	public int playerScore;
    public int currentSpawningCoins;
	public int currentMultiplier;
	public int multiplierCounter;
	
	public int playerHealth;
	public int playerPigs;

    public int damageBonus;
    public float attackSpeedBonus;

	public float axeplodeBar;
    public int userID;
}

/// <summary>
/// The contents of data.gd: the best score and the highest wave reached.
/// </summary>
[System.Serializable]
public class HighscoreDate
{
	public int highScore;
	public int maxWave;
}

public class GamedataController : MonoBehaviour 
{
	public delegate void LastPig ();
    /// <summary>
    /// Raised by RemovePigFromGame and PickedUpPig. Because the event is static, its handlers are
    /// shared across scenes rather than tied to one instance.
    /// </summary>
    public static event LastPig lastPig;


	/// <summary>
	/// Set by Singelton to the first instance. Other scripts reach the game state through this
	/// field.
	/// </summary>
	public static GamedataController gamedataController;
	public bool continueGame;

	public int currentWave;
	public int currentMaxWave = 1;

	public int currentPlayerScore;       
	public int currentMultiplier = 1;    
	public int currentMultiplierCounter;

	public int currentHealth;
	public int currentPigs;
	/// <summary>
	/// The stack is never restored from a save: loading and defaults both set it to 0.
	/// </summary>
	public int currentPigStack;

    public int currentDamageBonus;
    public float currentAttackSpeedBonus;

    public int userID;

    public int currentSpawningCoins;
	public float currentAxeplode;
	public int currentHighscore;


    public int currentEnemies;
    public int maxEnemies = 25;

    public string version;

    // Address of the online highscore board that uploads are posted to.
    public string highscoreUrl = "http://www.game-scores.example/highscore.php";

	/// <summary>
	/// Claims the singleton in Awake, before any Start in the scene runs, so Start methods
	/// elsewhere can use gamedataController. It also caps the frame rate at 30.
	/// </summary>
	void Awake ()      
	{
		Singelton();

        Application.targetFrameRate = 30;
	}

	void Start ()      
	{
		Time.timeScale = 1;       
	}

	void OnLevelWasLoaded()   
	{
		Singelton();
	}

	void Update ()     
	{
		CheckMultiplier();
		CheckLastPig();
	}

	/// <summary>
	/// The first instance is kept across scene loads. A later copy, for example from returning to a
	/// scene that contains this object, destroys its own GameObject so only one copy of the state
	/// exists.
	/// </summary>
	void Singelton ()
	{
		if (gamedataController == null)
		{
			DontDestroyOnLoad(gameObject);
			gamedataController = this;
		}
		else if (gamedataController != this)  
		{
			Destroy(gameObject);
		}
	}

	public void RemovePigFromGame(int num)    
	{
		// Clamped at zero, so removing 2 pigs when 1 remains leaves 0.
		currentPigs -= num;

		if (currentPigs < 0) 
		{
			currentPigs = 0;
		}

		if(!WaveController.waveController.CheckGameOver()) //Game not over
		{
			GameObject[] droppedPigs = GameObject.FindGameObjectsWithTag("DroppedPig"); //Find dropped pigs;. Not picked up yet

			bool noPickUpPossible = true;

			// A dropped pig counts as collectable when it has no parent. This loop runs only when
			// more than one pig is dropped; with exactly one, noPickUpPossible stays true.
			if(droppedPigs.Length > 1)
			{
				foreach(GameObject pig in droppedPigs) //Check if dropped pigs can be picked up
				{
					if(pig.transform.parent == null)
					{
						noPickUpPossible = false;
					}
				}
			}

			// Fires only in one exact case. For example, currentPigs 1, stack 0, and two dropped
			// pigs that both have parents raises lastPig.
			if(currentPigs == 1 && currentPigStack == 0 && droppedPigs.Length == 2 && noPickUpPossible) 
			{
				lastPig();
			}
		}
	}

	public void CheckLastPig ()
	{
	}

	public void PickedUpPig ()       
	{
		GameObject[] droppedPigs = GameObject.FindGameObjectsWithTag("DroppedPig"); //Find dropped pigs;. Not picked up yet

		bool noPickUpPossible = true;

		if(droppedPigs.Length > 0)
		{
			foreach(GameObject pig in droppedPigs) //Check if dropped pigs can be picked up
			{
				if(pig.transform.parent == null)
				{
					noPickUpPossible = false;
				}
			}
		}

		// Unlike RemovePigFromGame, this ignores the pig total and the number of dropped pigs: an
		// empty stack with no parentless dropped pig is enough.
		if(currentPigStack == 0 && noPickUpPossible)
		{
			lastPig();
		}
	}


	public void UpdateStatistics()
	{
	}


	/// <summary>
	/// Coroutines must be started on a MonoBehaviour, so callers use this public wrapper.
	/// </summary>
	public void TryUploadingHighscores(int score)
	{
		StartCoroutine(UploadHighscores(score));
	}

	private IEnumerator UploadHighscores(int score)
	{
		// These two lookups are guarded, but the result branches below look up their objects
		// without checks, so those objects must exist in the scene.
		if(GameObject.Find("ErrorMessage"))
		{
			GameObject.Find("ErrorMessage").GetComponent<Text>().text = "";
		}

		if(GameObject.Find("UploadingMessage"))
		{		
			GameObject.Find("UploadingMessage").GetComponent<Text>().text = "Uploading...";
		}

		WWWForm form = new WWWForm();
		form.AddField("username", "" + GamePreferencesController.gamePreferencesController.playername);
		form.AddField("score", "" + score);

		WWW www = new WWW(highscoreUrl,form);
		// Suspends the coroutine until the request finishes, after which the reply body is read as
		// text.
		yield return www;

		Debug.Log(www.text);

		// Any reply other than exactly "1" is treated as a failed upload.
		if(www.text == "1") //Your highscore has been saved
		{
			GameObject.Find("UploadingMessage").GetComponent<Text>().text = "";
			GameObject.Find("ButtonSend").SetActive(false);
			GameObject.Find("Panel").SetActive(false);
			GameObject.Find("ButtonUpload").SetActive(false);
		}
		else
		{
			GameObject.Find("UploadingMessage").GetComponent<Text>().text = "";
			GameObject.Find("ErrorMessage").GetComponent<Text>().text = "Upload failed!";
		}
	}


	/// <summary>
	/// Runs every frame from Update. The counter wraps to 0 once it reaches 5, and
	/// currentMultiplier is left unchanged here.
	/// </summary>
	void CheckMultiplier ()
	{
		if (currentMultiplierCounter >= 5) 
		{
			currentMultiplierCounter = 0;
		}
	}

	public void ResetMultiplier ()   
	{
		currentMultiplierCounter = 0;
		currentMultiplier = 1;
	}

	public void LoadHighscoreData ()
	{
		// Without data.gd both fields keep their current values, so currentMaxWave stays at 1 on a
		// first run.
		if (File.Exists(Application.persistentDataPath + "/data.gd")) 
		{
			string json = File.ReadAllText(Application.persistentDataPath + "/data.gd");
			HighscoreDate data = JsonUtility.FromJson<HighscoreDate>(json);

			currentHighscore = data.highScore;
			currentMaxWave = data.maxWave;
		}
	}

	public void SaveHighscoreData ()
	{
		HighscoreDate data = new HighscoreDate();
		data.highScore = currentHighscore;
		data.maxWave = currentMaxWave;

		Debug.Log("SaveHighscore " + currentHighscore);
		
		File.WriteAllText(Application.persistentDataPath + "/data.gd", JsonUtility.ToJson(data));
	}
	
	public void SaveGameData ()
	{
		// Needs a Canvas with GUIControllerGame and an object named Hermann in the open scene, or
		// these lookups fail.
		GameObject.Find("Canvas").GetComponent<GUIControllerGame>().Saving();

		SavegameData data = new SavegameData();

		data.currentWave = this.currentWave;
		data.playerScore = this.currentPlayerScore;
		data.currentMultiplier = this.currentMultiplier;
		data.multiplierCounter = this.currentMultiplierCounter;

		data.playerHealth = this.currentHealth;
		data.playerPigs = this.currentPigs;

        data.attackSpeedBonus = this.currentAttackSpeedBonus;
        data.damageBonus = this.currentDamageBonus;

        data.currentSpawningCoins = this.currentSpawningCoins;

        data.userID = this.userID;

		// The axeplode value comes from the player component; currentAxeplode is not read here.
		data.axeplodeBar = GameObject.Find("Hermann").GetComponent<PlayerController>().currentAxeplode;

		File.WriteAllText(Application.persistentDataPath + "/savedata.gd", JsonUtility.ToJson(data));

		Debug.Log("Game saved...");

	}


	public void LoadSavegameData ()
	{
		if (File.Exists(Application.persistentDataPath + "/savedata.gd")) 
		{
			string json = File.ReadAllText(Application.persistentDataPath + "/savedata.gd");
			SavegameData data = JsonUtility.FromJson<SavegameData>(json);
			
			// Any existing save, whatever its wave, turns on Continue.
			continueGame = true;

			currentWave = data.currentWave;
			currentPlayerScore = data.playerScore;
			currentMultiplier = data.currentMultiplier;
			currentMultiplierCounter = data.multiplierCounter;

			currentHealth = data.playerHealth;
			currentPigs = data.playerPigs;
			currentPigStack = 0;

            currentDamageBonus = data.damageBonus;
            currentAttackSpeedBonus = data.attackSpeedBonus;

            currentSpawningCoins = data.currentSpawningCoins;

			currentAxeplode = data.axeplodeBar;

            userID = data.userID;
		}
		else
		{
			GetDefaultValues();
		}
	}
	
	/// <summary>
	/// Used by New Game: it removes the file and restores defaults. DeleteSavegameData only removes
	/// the file and leaves the in-memory fields unchanged.
	/// </summary>
	public void ResetSavegameData()  
	{
		if (File.Exists(Application.persistentDataPath + "/savedata.gd"))
		{
			File.Delete(Application.persistentDataPath + "/savedata.gd");
		}
		
		GetDefaultValues();
	}

	public void DeleteSavegameData()  
	{
		if (File.Exists(Application.persistentDataPath + "/savedata.gd"))
		{
			File.Delete(Application.persistentDataPath + "/savedata.gd");
		}
	}

	public void GetDefaultValues()
	{
		continueGame = false;
		
		currentWave = 1;
		currentPlayerScore = 0;
		currentMultiplier = 1;
		currentMultiplierCounter = 0;
		
		currentHealth = 10;
		currentPigs = 5;
		currentPigStack = 0;
        currentAttackSpeedBonus = 0;
        currentDamageBonus = 0;
        currentSpawningCoins = 0;

		currentAxeplode = 0;

        // The int overload of Random.Range excludes its upper bound, so IDs fall from 1 to 999999.
        // Each reset draws a new ID.
        userID = UnityEngine.Random.Range(1,1000000);
	}
}
