/*
 * Drops crates at fixed positions when four conditions hold: launch power is full, the cooldown
 * has run out, the wave is spawning, and its current spawning coins are at most half of its total.
 * As a persistent singleton it gains power through AddLaunchPower only while the cooldown is zero.
 * Each frame, Update tries the drop first and then counts the cooldown down to zero.
 */
using UnityEngine;

public class AirDrop : MonoBehaviour {

	public static AirDrop airdrop;

	public Transform[] dropPositions;
	public GameObject monsterCrate;
	public GameObject powerUpCrate;
	public float airdropCooldownTime = 60;

	private float currentAirdropCooldownTime;
	/// <summary>
	/// A drop needs currentLaunchPower to equal this exactly, which the clamp in AddLaunchPower
	/// makes reachable.
	/// </summary>
	private float launchPowerMax = 100;

	public float currentLaunchPower;

	private bool powerUp;

	void Awake(){
		Singelton();
	}

	private void Singelton(){
		if(airdrop == null){
			DontDestroyOnLoad(gameObject);
			airdrop = this;
		}else if (airdrop != this){
			Destroy(gameObject);
		}
	}

	void Start () {
	
	}
	

	void Update () {
		DropIt();

		if(currentAirdropCooldownTime > 0){
			currentAirdropCooldownTime -= Time.deltaTime;
		}
		// Clamping to exactly zero matters because DropIt and AddLaunchPower both test for
		// equality with 0.
		if(currentAirdropCooldownTime < 0)
			currentAirdropCooldownTime = 0;
	}

	private void DropIt(){
		if(currentAirdropCooldownTime == 0 && currentLaunchPower == launchPowerMax && WaveController.waveController.currentSpawningCoins <= WaveController.waveController.spawningCoins / 2 && WaveController.waveController.currentStatus == WaveController.SpawnerStatus.SPAWNING){
			foreach(Transform t in dropPositions){
				// The monster crate chance is the wave number, capped at 100; at wave 30,
				// Random.Range(1, 101) <= 30 gives a 30% chance.
				int chance = GamedataController.gamedataController.currentWave;
				if(chance > 100)
					chance = 100;

				if(Random.Range(1, 101) <= chance){
					Instantiate (monsterCrate, t.position, Quaternion.identity);
				}else if(!powerUp && Random.Range(1, 11) <= 1 && !StatusController.statusController.powerUpSpawned){
					Instantiate (powerUpCrate, t.position, Quaternion.identity);
					StatusController.statusController.powerUpSpawned = true;
					powerUp = true;
				}
			}

			currentLaunchPower = 0;
			powerUp = false;
			currentAirdropCooldownTime = airdropCooldownTime;
		}
	}

	public void AddLaunchPower(float value){
		if(currentAirdropCooldownTime == 0){
			currentLaunchPower += value;
			if(currentLaunchPower > launchPowerMax){
				currentLaunchPower = launchPowerMax;
			}
		}
	}

}
