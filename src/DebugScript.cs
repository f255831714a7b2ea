using UnityEngine;

public class DebugScript : MonoBehaviour {

  private float currentDelay;
  private float spawnDelayMin = 0.75f;

  private float spawnDelayMax = 3.0f;
  public GameObject enemy;
  public GameObject enemy2;


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

    //if cooldown has not reached zero, reduce the value by current time it takes for a frame to update.
    if (currentDelay > 0) {
      currentDelay -= Time.deltaTime;
    }

    //if cooldown reached below zero, spawn and restart the delay.
    if (currentDelay <= 0) {
      currentDelay = 0;

      Spawn();
    }
	}

  private void Spawn() {
    // The next delay is drawn at spawn time, so gaps fall between 0.75 and 3 seconds.
    currentDelay = Random.Range( spawnDelayMin, spawnDelayMax );

    float xPosition;

    // Both spawns of this call share one side; -12 or 12 is off the visible play area on either
    // edge.
    if (Random.Range(0, 100) >= 50) {
      xPosition = -12;
    } else {
      xPosition = 12;
    }
    // About a quarter of calls add an enemy2 before the regular enemy, so one call can spawn two;
    // each is counted against maxEnemies separately.
    if ( Random.Range( 0,100 ) <= 25 && GamedataController.gamedataController.currentEnemies < GamedataController.gamedataController.maxEnemies){
      Instantiate(enemy2, new Vector3(xPosition, 1, 1), Quaternion.identity);
      GamedataController.gamedataController.currentEnemies++;
    }
    if (GamedataController.gamedataController.currentEnemies < GamedataController.gamedataController.maxEnemies) {
      Instantiate(enemy, new Vector3(xPosition, 1, 1), Quaternion.identity);
      GamedataController.gamedataController.currentEnemies++;
    }
  }
}
