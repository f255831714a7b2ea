using UnityEngine;

/// <summary>
/// Hermann on top of the pig stack: throws axes where the player aims, fills and throws the
/// axeplode, and can be stunned.
/// </summary>
public class PlayerController : MonoBehaviour {

	public GameObject axe;
	public GameObject axeplodingAxe;

	public int damage;
	// Chance of a critical throw in percent.
	public float critChance;
	public float shootingDelay;
	// 0 means the axe keeps its own speeds.
	public float axeMovementSpeed;
	public float axeRotationSpeed;
	public bool bigAxes;
	public bool doubleFire;

	public float axeplodeMax = 10;
	public float currentAxeplode;

	// Height with an empty stack, and what every pig adds to it.
	public float baseHeight;
	public float pigHeight;

	private float currentShootingDelay;
	private float stunTime;

	void Start () {
		// A continued game keeps its bar.
		currentAxeplode = 0;
		AxeplodeBonusGain(GamedataController.gamedataController.currentAxeplode);
		UpdateYPosition();
	}

	void Update () {
		if(currentShootingDelay > 0){
			currentShootingDelay -= Time.deltaTime;
		}
		if(stunTime > 0){
			stunTime -= Time.deltaTime;
		}

		if(stunTime > 0 || Time.timeScale == 0 || WaveController.waveController.gameOver)
			return;

		if(GamePreferencesController.gamePreferencesController.useVirtualJoystick){
			// A throw goes along the drag, so it waits until the finger has moved.
			if(VirtualJoystick.virtualJoystick.touching && VirtualJoystick.virtualJoystick.vLength > 0){
				Vector2 direction = VirtualJoystick.virtualJoystick.vDirectionNormalized;
				if(GamePreferencesController.gamePreferencesController.invertedControls)
					direction = direction * -1;
				Throw((Vector2)transform.position + direction);
			}
		}else if(Input.GetMouseButtonDown(0)){
			Throw(Camera.main.ScreenToWorldPoint(Input.mousePosition));
		}

		if(Input.GetMouseButtonDown(1) && currentAxeplode >= axeplodeMax){
			Axeplode(Camera.main.ScreenToWorldPoint(Input.mousePosition));
		}
	}

	private void Throw(Vector2 target){
		if(currentShootingDelay > 0)
			return;
		currentShootingDelay = shootingDelay - GamedataController.gamedataController.currentAttackSpeedBonus;

		ThrowAxe(target);
		// The second axe aims one unit above the first.
		if(doubleFire)
			ThrowAxe(target + new Vector2(0, 1));
	}

	private void ThrowAxe(Vector2 target){
		AxeController newAxe = Instantiate(axe, transform.position, Quaternion.identity).GetComponent<AxeController>();
		newAxe.target = target;
		newAxe.damage = damage + GamedataController.gamedataController.currentDamageBonus;
		newAxe.isCritical = Random.Range(0f, 100f) < critChance;
		newAxe.bigAxes = bigAxes;
		if(axeMovementSpeed != 0)
			newAxe.movementSpeed = axeMovementSpeed;
		if(axeRotationSpeed != 0)
			newAxe.rotationSpeed = axeRotationSpeed;
	}

	private void Axeplode(Vector2 target){
		// The exploding axe flies along its own right axis, so it is turned toward the target.
		Vector2 direction = target - (Vector2)transform.position;
		float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
		Instantiate(axeplodingAxe, transform.position, Quaternion.AngleAxis(angle, Vector3.forward)).GetComponent<AxeplodingAxe>().target = target;

		currentAxeplode = 0;
		GUIControllerGame.guiControllerGame.UpdateAxeplodeBar(currentAxeplode, axeplodeMax);
		GUIControllerGame.guiControllerGame.ResetAxeplodeReady();
	}

	public void AxeplodeBonusGain(float value){
		currentAxeplode += value;
		if(currentAxeplode >= axeplodeMax){
			currentAxeplode = axeplodeMax;
			GUIControllerGame.guiControllerGame.AxeplodeReady();
		}
		GUIControllerGame.guiControllerGame.UpdateAxeplodeBar(currentAxeplode, axeplodeMax);
	}

	/// <summary>
	/// No throws for the given time. An airship's bomb passes the ship as origin, and its gunner
	/// laughs.
	/// </summary>
	public void GetStunned(float time, GameObject origin){
		stunTime = time;
		if(origin && origin.GetComponent<AirShip>()){
			origin.GetComponent<AirShip>().GunnerLaugh();
		}
	}

	/// <summary>
	/// Hermann stands on top of the pig stack.
	/// </summary>
	public void UpdateYPosition(){
		transform.position = new Vector2(transform.position.x, baseHeight + pigHeight * GamedataController.gamedataController.currentPigStack);
	}
}
