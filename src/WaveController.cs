/*
 * Runs a game scene's wave loop as a state machine on currentStatus, advanced from Update once the
 * startup coroutine has spawned the pigs and built the weighted spawn list. PREPARING waits one
 * second, and COUNTDOWN counts timeBetweenWave down on the announcement. InitSpawn then pauses 1.5
 * seconds, and INITSPAWN hands off to the Spawn coroutine, which budgets coins, places any boss
 * and spawns enemies one by one. WAITING polls for remaining enemies; when none are left, it
 * advances the wave in GamedataController and returns to COUNTDOWN. CheckGameOver ends the loop
 * and moves to the GameOver scene.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.SceneManagement;

public class WaveController : MonoBehaviour {

	public static WaveController waveController;

	public GameObject pigs;
	public GameObject uiController;
	public GameObject flyingPig;
	public GameObject airshipBoss;
	public GameObject pigOMat;
	public GameObject audioPlayer;

	public AudioClip gameOverSound;
	public AudioClip crySound;

	public float startTimeBetweenUnits = 1.5f;
	public float minTimeBetweenUnits = 0.3f;
	public float timeBetweenWave;
	public float timeBetweenUnits;
	public float timeBetweenGroups;

	/// <summary>
	/// Order of a wave: PREPARING only at start, then COUNTDOWN, INITSPAWN, SPAWNING, WAITING and
	/// back to COUNTDOWN.
	/// </summary>
	public enum SpawnerStatus {PREPARING, COUNTDOWN, INITSPAWN, SPAWNING, WAITING};
	public SpawnerStatus currentStatus;
	private float startUpTimer = 1.0f;

	public GameObject[] unitGameObject;
	/// <summary>
	/// Paired by index with unitGameObject; each count is how many copies PrepareSpawnList puts
	/// into spawnList.
	/// </summary>
	public int[] unitFrequency;

	public GameObject[] spawnList;

	private float currentCountdown;
	/// <summary>
	/// Coins left to spend in the current wave; spawningCoins is the wave's full budget and grows
	/// each wave.
	/// </summary>
	public int currentSpawningCoins;
	public int coinGain = 5;
	public int spawningCoins = 10;
	public float megaWaveChance = 0.05f;
	/// <summary>
	/// True during the 1.5 second InitSpawn delay, so CheckCountdown does not start a second one
	/// while the status is still COUNTDOWN.
	/// </summary>
	private bool initSpawn;
	private float searchCountdownEnemy;

	//Spawn next enemy
	private GameObject spawnNext;
	private TextAsset currentList;

	private float maxWaitingTime;

    public bool gameOver;

	private GameObject lastBoss;
	public bool megaWave;

	/// <summary>
	/// Gates Update until Starting has run, so nothing reads spawnList before it exists.
	/// </summary>
	private bool startUpFinished;

	void Awake() {
		Singelton ();
	}

	// Use this for initialization
	void Start () {
		currentStatus = SpawnerStatus.PREPARING;
		string updateTextString = "Defend your pigs...";
		if (GamePreferencesController.gamePreferencesController.language == SystemLanguage.German) {
			updateTextString = "Verteidige deine Schweine...";
		}
		uiController.GetComponent<GUIControllerGame> ().UpdateAnnouncment (updateTextString);
		StartCoroutine (Starting ());
	}

	/// <summary>
	/// A saved budget above zero replaces the default of 10, so a resumed game keeps its coin
	/// level.
	/// </summary>
	private IEnumerator Starting() {
		yield return new WaitForSeconds (2.5f);
		StartCoroutine(SpawnPigs());
		if (GamedataController.gamedataController.currentSpawningCoins > 0) {
			spawningCoins = GamedataController.gamedataController.currentSpawningCoins;
		}
		PrepareSpawnList ();
		startUpFinished = true;
	}

	/// <summary>
	/// Builds a weighted pool by repeating each prefab by its frequency: frequencies 3 and 1 give
	/// A, A, A, B, so a uniform pick takes A three times in four.
	/// </summary>
	private void PrepareSpawnList() {
		int complete = 0;
		foreach (int i in unitFrequency) {
			complete += i;
		}
		spawnList = new GameObject[complete];
		int j = 0;
		for (int i = 0; i < unitGameObject.Length; i++) {
			for (int y = 0; y < unitFrequency[i]; y++) {
				spawnList [j] = unitGameObject [i];
				j += 1;
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if (startUpFinished && !gameOver) {
			StartUp ();
			CheckCountdown ();
			// Started every frame, but Spawn works only in INITSPAWN and switches to SPAWNING
			// before its first yield, so only one run per wave spawns and the others end at once.
			StartCoroutine (Spawn ());
			CheckForEnemies ();
		}
	}

	private void CheckForEnemies() {
		if (currentStatus == SpawnerStatus.WAITING) {
			// Searches for Enemy-tagged objects at most once per second rather than every frame.
			searchCountdownEnemy -= Time.deltaTime;
			if (searchCountdownEnemy <= 0) {
				searchCountdownEnemy = 1.0f;
				if (GameObject.FindGameObjectWithTag ("Enemy") == null) {
					// The save happens after the increment, so clearing wave 5 stores wave 6 as
					// the one to resume.
					if (GamedataController.gamedataController.currentWave % 5 == 0) {
						GamedataController.gamedataController.currentWave += 1;
						GamedataController.gamedataController.SaveGameData ();
					} else {
						GamedataController.gamedataController.currentWave += 1;
					}
					float power = UnityEngine.Random.Range (0.0f, 20.01f);
					AirDrop.airdrop.AddLaunchPower (power);
					currentStatus = SpawnerStatus.COUNTDOWN;
					// Checked on the new wave number, so a flying pig appears as waves 3, 5, 7 and
					// so on begin.
					if ((GamedataController.gamedataController.currentWave - 1) % 2 == 0) {
						Instantiate (flyingPig, new Vector2(10, 0), Quaternion.identity);
					}
					currentCountdown = timeBetweenWave;
					uiController.GetComponent<GUIControllerGame> ().UpdateUI ();
				}
			}
		}
	}

	private void CalcCoins() {
		// Every tenth wave adds the wave number on top of coinGain, e.g. 10 coins at wave 10
		// become 10 + 10 + 5 = 25.
		if (GamedataController.gamedataController.currentWave % 10 == 0) {
			spawningCoins += GamedataController.gamedataController.currentWave;
		}
		spawningCoins += coinGain;
		// The gap between spawns shrinks by 0.0225 seconds per wave: 1.5 at wave 0, 1.05 at wave
		// 20, and held at 0.3 from wave 54 on.
		timeBetweenUnits = startTimeBetweenUnits - (GamedataController.gamedataController.currentWave * 0.0225f);
		if (timeBetweenUnits < minTimeBetweenUnits) {
			timeBetweenUnits = minTimeBetweenUnits;
		}
		if (megaWave) {
			megaWave = false;
		}
		// Also stored in GamedataController, which is where Starting restores it from.
		currentSpawningCoins = spawningCoins;
		GamedataController.gamedataController.currentSpawningCoins = spawningCoins;
	}

	private IEnumerator Spawn() {
		if (currentStatus == SpawnerStatus.INITSPAWN) {
			// Destroy temp variable in wave 1
			if (GameObject.Find ("New Game Object")) {
				GameObject emptyGO = GameObject.Find ("New Game Object");
				Destroy (emptyGO);
			}
			CalcCoins ();
			currentStatus = SpawnerStatus.SPAWNING;
			// BOSS SPAWNING
			if (GamedataController.gamedataController.currentWave % 10 == 0) {
				if (!GameObject.FindGameObjectWithTag ("Boss")) {
					// Integer Range excludes 11, so the roll is 1 to 10; 6 to 10 puts the boss at
					// x = -14 and 1 to 5 at x = 14, an even split.
					int randomDirection = UnityEngine.Random.Range (1, 11);
					int spawnDirection = 0;
					if (randomDirection >= 6) {
						spawnDirection = -1;
					} else {
						spawnDirection = 1;
					}
					// lastBoss starts null, so the first boss is the airship and later ones
					// alternate.
					if (lastBoss == airshipBoss) {
						Instantiate (pigOMat, new Vector2 (14 * spawnDirection, 0), Quaternion.identity);
						lastBoss = pigOMat;
					} else {
						Instantiate (airshipBoss, new Vector2 (14* spawnDirection, 0), Quaternion.identity);
						lastBoss = airshipBoss;
					}
					// A boss takes half the remaining budget, rounded down by integer division: 25
					// coins leave 13.
					currentSpawningCoins -= (currentSpawningCoins / 2);
				} else {
					GameObject activeBoss = GameObject.FindGameObjectWithTag ("Boss");
					// The Boss-tagged object is checked for AirShip; if it has none, the search
					// moves to the PigOMat tag.
					if (activeBoss.GetComponent<AirShip> ()) {
						activeBoss.GetComponent<AirShip> ().initialHealth *= 2;
						activeBoss.GetComponent<AirShip> ().currentHealth = activeBoss.GetComponent<AirShip> ().initialHealth;
						GUIControllerGame.guiControllerGame.BossBarFill (activeBoss.GetComponent<AirShip> ().currentHealth, activeBoss.GetComponent<AirShip> ().initialHealth);
					} else {
						activeBoss = GameObject.FindGameObjectWithTag ("PigOMat");
						if (activeBoss) {
							activeBoss.GetComponent<PigOMat2000> ().initialHealth *= 2;
							activeBoss.GetComponent<PigOMat2000> ().currentHealth = activeBoss.GetComponent<PigOMat2000> ().initialHealth;
							GUIControllerGame.guiControllerGame.BossBarFill (activeBoss.GetComponent<PigOMat2000> ().currentHealth, activeBoss.GetComponent<PigOMat2000> ().initialHealth);
						}
					}
				}
			}

			while (currentSpawningCoins > 0) {
				bool picked = false;

				// Draws until a unit's wave window includes the current wave; a minWave or maxWave
				// of 0 leaves that side unbounded.
				while (!picked) {
					int random = UnityEngine.Random.Range (0, spawnList.Length);
					if (spawnList[random].GetComponent<EnemyController>().minWave <= GamedataController.gamedataController.currentWave || spawnList[random].GetComponent<EnemyController>().minWave == 0) {
						if (spawnList[random].GetComponent<EnemyController>().maxWave >= GamedataController.gamedataController.currentWave || spawnList[random].GetComponent<EnemyController>().maxWave == 0) {
							spawnNext = spawnList[random].GetComponent<EnemyController>().gameObject;
							picked = true;
							// Cost is deducted and floored at 0, so the last unit may cost more
							// than the coins left.
							currentSpawningCoins -= spawnNext.GetComponent<EnemyController>().cost;
							if (currentSpawningCoins < 0) {
								currentSpawningCoins = 0;
							}
						}
					}
				}

				int randomDirection = UnityEngine.Random.Range (1, 11);
				int spawnDirection = 0;
				if (randomDirection >= 6) {
					spawnDirection = -1;
				} else {
					spawnDirection = 1;
				}

				Instantiate (spawnNext, new Vector2 (11 * spawnDirection, 0), Quaternion.identity);
				// The bar target is coins left over the full budget, so the bar drains as the wave
				// spawns.
				uiController.GetComponent<GUIControllerGame>().UpdateWaveStatusBar (currentSpawningCoins, spawningCoins);
				// A scaled wait, so pausing with timeScale 0 also halts spawning.
				yield return new WaitForSeconds (timeBetweenUnits);
			}

			uiController.GetComponent<GUIControllerGame>().UpdateWaveStatusBar (currentSpawningCoins, spawningCoins);
			currentStatus = SpawnerStatus.WAITING;
			uiController.GetComponent<GUIControllerGame>().UpdateUI();
			yield break;
		}
	}

	/// <summary>
	/// Places the saved number of pigs one by one at x = 13.5 and -13.5 in turn, with 0.075 to 0.25
	/// seconds between them.
	/// </summary>
	private IEnumerator SpawnPigs() {
		int pigAmount = GamedataController.gamedataController.currentPigs;
		float spawningPosition = 13.5f;
		float minSpawningDelay = 0.075f;
		float maxSpawningDelay = 0.25f;
		int side = 1;
		for (int i = 0; i < pigAmount; i++) {
			float delay = UnityEngine.Random.Range (minSpawningDelay, maxSpawningDelay);
			yield return new WaitForSeconds (delay);
			Instantiate (pigs, new Vector2 (spawningPosition * side, 0), Quaternion.identity);
			side *= -1;
		}
	}

	private void Singelton() {
		if (waveController == null) {
			waveController = this;
		} else {
			if (waveController != this) {
				Destroy (this.gameObject);
			}
		}
	}

	/// <summary>
	/// Acts only in PREPARING: a one-second delay after startup before the first countdown.
	/// </summary>
	private void StartUp() {
		if (currentStatus == SpawnerStatus.PREPARING) {
			if (startUpTimer > 0.0f) {
				startUpTimer -= Time.deltaTime;
			}
			if (startUpTimer <= 0.0f) {
				StartCountdown ();
			}
		}
	}

	private void StartCountdown() {
		currentStatus = SpawnerStatus.COUNTDOWN;
		currentCountdown = timeBetweenWave;
	}

	private void CheckCountdown() {
		if (currentStatus == SpawnerStatus.COUNTDOWN) {
			if (currentCountdown > 0) {
				currentCountdown -= Time.deltaTime;
				if (uiController != null) {
					// Shows the rounded seconds each frame; at 0, the announcement overload clears
					// the text.
					uiController.GetComponent<GUIControllerGame> ().UpdateAnnouncment (Mathf.Round (currentCountdown));
				}
			}
			if (currentCountdown <= 0 && !initSpawn) {
				currentCountdown = 0;
				// Runs once per wave, since initSpawn blocks re-entry until the status leaves
				// COUNTDOWN.
				GamedataController.gamedataController.UpdateStatistics ();
				StartCoroutine (InitSpawn ());
				if (uiController != null) {
					uiController.GetComponent<GUIControllerGame> ().UpdateAnnouncment (Mathf.Round (currentCountdown));
				}
			}
		}
	}

	private IEnumerator InitSpawn() {
		uiController.GetComponent<GUIControllerGame>().UpdateWaveStatusBar (1, 1);
		initSpawn = true;
		// The roll spans 0 to 1.1, so a chance of 0.05 hits about 4.5 percent of the time.
		if (UnityEngine.Random.Range (0.0f, 1.1f) <= megaWaveChance) {
			megaWave = true;
		}
		yield return new WaitForSeconds (1.5f);
		currentStatus = SpawnerStatus.INITSPAWN;
		initSpawn = false;
	}

	/// <summary>
	/// Returns true and starts the ending once no pigs remain; gameOver stops this Update and makes
	/// the HUD show its game-over text.
	/// </summary>
	public bool CheckGameOver() {
		if (GamedataController.gamedataController.currentPigs <= 0) {
			gameOver = true;
			GameObject currentAudio = Instantiate (audioPlayer, this.transform.position, Quaternion.identity); 
			currentAudio.GetComponent<AudioController>().PlaySound (gameOverSound, 1.0f);
			GamedataController.gamedataController.DeleteSavegameData ();
			StartCoroutine (EndGame ());
			return true;
		}
		return false;
	}

	/// <summary>
	/// Plays the cry half a second after the game-over sound, then 3 seconds later destroys the
	/// persistent HUD and music objects before loading the GameOver scene.
	/// </summary>
	private IEnumerator EndGame() {
		yield return new WaitForSeconds (0.5f);
		GameObject currentAudio = Instantiate (audioPlayer, this.transform.position, Quaternion.identity); 
		currentAudio.GetComponent<AudioController>().PlaySound (crySound, 1.0f);
		yield return new WaitForSeconds (3.0f);
		Destroy (GUIControllerGame.guiControllerGame.gameObject);
		Destroy (MusicController.musicController.gameObject);
		SceneManager.LoadScene ("GameOver");
	}
}
