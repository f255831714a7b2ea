using UnityEngine;
using System.Collections;

/// <summary>
/// State of the running game that several scripts share: whether a boost power-up is in play, the
/// last permanent upgrade, and the slow motion when the last free pig is taken.
/// </summary>
public class StatusController : MonoBehaviour {

	public static StatusController statusController;

	public bool powerUpSpawned;
	public bool startPowerUpCountDown;
	// Seconds after a power-up is lost or used before the next one may come.
	public float powerUpCountDown = 20;
	private float currentPowerUpCountDown;

	public int lastPowerUp = -1;

	public bool slowMotion;
	public float slowMotionScale = 0.25f;
	// Real seconds the slow motion lasts.
	public float slowMotionTime = 2;

	void Awake () {
		Singelton();
		GamedataController.lastPig += LastPig;
	}

	void OnDestroy () {
		GamedataController.lastPig -= LastPig;
	}

	private void Singelton() {
		if (statusController == null) {
			statusController = this;
		} else if (statusController != this) {
			Destroy(this.gameObject);
		}
	}

	void Update () {
		if(startPowerUpCountDown){
			currentPowerUpCountDown -= Time.deltaTime;
			if(currentPowerUpCountDown <= 0){
				startPowerUpCountDown = false;
				powerUpSpawned = false;
			}
		}
	}

	public void SetPowerUpCountDown(){
		currentPowerUpCountDown = powerUpCountDown;
	}

	private void LastPig(){
		StartCoroutine(SlowMotion());
	}

	/// <summary>
	/// Waits as CameraEffectController.FreezeIt does: the wait is scaled by the slow time scale, so it
	/// ends after slowMotionTime real seconds.
	/// </summary>
	private IEnumerator SlowMotion(){
		slowMotion = true;
		Time.timeScale = slowMotionScale;
		yield return new WaitForSeconds(slowMotionTime * Time.timeScale);
		Time.timeScale = 1;
		slowMotion = false;
	}
}
