/*
 * Provides a scene singleton for camera shake and hit-stop. ShakeCam stores a time, amount and
 * decay; while the time lasts, FixedUpdate jitters the camera's local x and y within the amount,
 * then recentres it and clears the values. Freeze nearly stops game time briefly unless slow
 * motion is on.
 */
using UnityEngine;
using System.Collections;

public class CameraEffectController : MonoBehaviour {

	public static CameraEffectController camEffectController;

	public Camera cam;
	private float currentShakeAmount;
	private float currentShakeTime;
	private float currentShakeDecrease;

	void Start(){
		Singelton();
	}

	private void Singelton(){
		if(camEffectController == null){
			camEffectController = this;
		}else if (camEffectController != this){
			Destroy(gameObject);
		}
	}

	void Update () {
		
	}

	void FixedUpdate(){
		if(currentShakeTime > 0){
			Vector3 pos = Random.insideUnitSphere * currentShakeAmount;
			cam.transform.localPosition = new Vector3(pos.x, pos.y, cam.transform.localPosition.z);
			// Time falls by deltaTime times decrease, so a time of 0.15 with a decrease of 0.5
			// shakes for about 0.3 s.
			currentShakeTime -= Time.deltaTime * currentShakeDecrease;
		}else if (currentShakeTime <= 0 && currentShakeAmount > 0){
			cam.transform.localPosition = new Vector3 (0, 0, cam.transform.localPosition.z);
			currentShakeAmount = 0;
			currentShakeTime = 0;
			currentShakeDecrease = 0;
		}
	}

	public void ShakeCam(float time, float amount, float decrease){
		currentShakeDecrease = decrease;
		currentShakeAmount = amount;
		currentShakeTime = time;
	}

	public void Freeze(float time){
		if(!StatusController.statusController.slowMotion){
			StartCoroutine(FreezeIt(time));
		}
	}

	private IEnumerator FreezeIt(float time){
		Time.timeScale = .0000001f;
		// WaitForSeconds runs on scaled time, so multiplying by the tiny timeScale makes the real
		// pause last about time seconds.
		yield return new WaitForSeconds(time*Time.timeScale);
		Time.timeScale = 1;
	}

}
