/*
 * An enemy variant that carries up to two pigs, draws separate front and back arm sprites, and
 * shakes the camera on its stomps and on death. It reuses the base movement, damage and flip
 * logic. It replaces Update, LateUpdate, OnTriggerEnter2D, DropPigs and Die to handle the second
 * pig slot. Its Die drops the pigs whatever the armor flag says, and starts a delayed smoke
 * effect.
 */
using UnityEngine;
using System.Collections;

public class FatGoblin : EnemyController {

	public Transform  carryPoint2;

	/// <summary>
	/// Second pig slot. It is filled after carryingPig, dropped in DropPigs, and counted at the
	/// border like the first.
	/// </summary>
	public GameObject carryingPig2;
	public GameObject frontArm;
	public GameObject backArm;

	private SpriteRenderer frontArmSpriteRenderer;
	private SpriteRenderer backArmSpriteRenderer;

	public AudioClip[] stomps;

	public GameObject smoke;

	/// <summary>
	/// Index of the next clip in stomps, cycling through 0..Length-1.
	/// </summary>
	private int currentStomp;

	/// <summary>
	/// Runs base.Start for the shared setup, then caches the two arm renderers that LateUpdate
	/// needs.
	/// </summary>
	private void Start () 
	{
		base.Start ();

		frontArmSpriteRenderer = frontArm.GetComponent<SpriteRenderer>();
		backArmSpriteRenderer = backArm.GetComponent<SpriteRenderer>();
	}

	/// <summary>
	/// Plays the stomp clips in turn with a small camera shake. With three clips the index goes 0,
	/// 1, 2, 0.
	/// </summary>
	public void Stomp()
	{
		GameObject tempAudioPlayer = Instantiate(audioPlayer, transform.position, Quaternion.identity);
		tempAudioPlayer.GetComponent<AudioController>().PlaySound(stomps[currentStomp], 0.4f);

        CameraEffectController.camEffectController.ShakeCam(0.025f,0.025f,0.05f);

		if (currentStomp >= stomps.Length - 1)
		{
			currentStomp = 0;
		}
		else
		{
			currentStomp++;
		}
	}

	/// <summary>
	/// Same name-matching swap as the base LateUpdate, also applied to both arm renderers in one
	/// pass over sprites.
	/// </summary>
	protected override void LateUpdate()
	{
		var spriteName = spriteRenderer.sprite.name;

		var frontArmSpriteName = frontArmSpriteRenderer.sprite.name;

		var backArmSpriteName = backArmSpriteRenderer.sprite.name;

		foreach (var sprite in sprites)
		{
			if (sprite.name == spriteName)
				spriteRenderer.sprite = sprite;

			if (sprite.name == frontArmSpriteName)
				frontArmSpriteRenderer.sprite = sprite;

			if (sprite.name == backArmSpriteName)
				backArmSpriteRenderer.sprite = sprite;
		}
	}

	/// <summary>
	/// Same as the base Update, except that each carried pig counts as one lost pig at the border
	/// and a carried crate gets no handling there.
	/// </summary>
	protected override void Update () 
	{
		if (knockBackTimer > 0)
		{
			knockBackTimer -= Time.deltaTime;
		}
		else
		{
			knockBackTimer = 0.0f;
		}

		CheckMovingDirection();

		//disappear at borders
		if(Mathf.Abs(transform.position.x) > 13f)
		{
			//check if carrying pig
			if(carryingPig)
			{
				GamedataController.gamedataController.RemovePigFromGame(1);
				uiController.GetComponent<GUIControllerGame>().UpdateUI();
			}
			// The second pig is checked on its own, so a goblin carrying two removes two pigs.
			if(carryingPig2)
			{
				GamedataController.gamedataController.RemovePigFromGame(1);
				uiController.GetComponent<GUIControllerGame>().UpdateUI();
			}
			Destroy(gameObject);
		}
		
		if(flashResetTimer > 0)
		{
			flashResetTimer -= Time.deltaTime;
		}

		if(flashResetTimer <= 0 && flashing)
		{
			flashResetTimer = 0f;

			spriteRenderer.color = originalColor;
			flashing = false;
		}
	}

	protected override void OnTriggerEnter2D(Collider2D collider)
	{
		if(collider.tag == "Player")
		{
			//hit player if the pig stack is empty
			if(GamedataController.gamedataController.currentPigStack <= 0)
			{
				// Stuns for 2 s instead of the base 1 s.
				collider.GetComponent<PlayerController>().GetStunned(2f, null);
			}
		}
		
		// One touch of the stack fills both free slots while the stack lasts, rechecking the count
		// before the second pig. PickedUpPig is called once, and the goblin flips even when
		// nothing was taken.
		if(collider.tag == "Pigstack" && (carryingPowerUp == null))
		{
			if(carryingPig == null && GamedataController.gamedataController.currentPigStack > 0)
			{
				collider.GetComponent<PigStackController>().RemovePigs(1);

				carryingPig = Instantiate(droppedPig, transform.position, Quaternion.identity);
				carryingPig.GetComponent<DroppedPigController>().coll.enabled = false;
				carryingPig.transform.parent = transform;
				// The two pigs sit at different offsets with sorting orders 2 and 3, so the second
				// pig draws in front.
				carryingPig.transform.localPosition = new Vector3(0.18f,0.44f,0);
				carryingPig.GetComponent<SpriteRenderer>().sortingOrder = 2;
				carryingPig.GetComponent<DroppedPigController>().rBody.isKinematic = true;

				currentMovementSpeed = movementSpeedLoaded;
			}

			if(carryingPig2 == null && GamedataController.gamedataController.currentPigStack > 0)
			{
				collider.GetComponent<PigStackController>().RemovePigs(1);

				carryingPig2 = Instantiate(droppedPig, transform.position, Quaternion.identity);
				carryingPig2.GetComponent<DroppedPigController>().coll.enabled = false;
				carryingPig2.transform.parent = transform;
				carryingPig2.transform.localPosition = new Vector3(0f,0.4f,0);
				carryingPig2.GetComponent<SpriteRenderer>().sortingOrder = 3;
				carryingPig2.GetComponent<DroppedPigController>().rBody.isKinematic = true;

				currentMovementSpeed = movementSpeedLoaded;
			}

			GamedataController.gamedataController.PickedUpPig();

			Flip();
		}
		
		if(collider.tag == "DroppedPig")
		{
			// A dropped pig fills the first free slot, and both slots use carryPoint. PickedUpPig
			// and Flip run once per pickup, and no pickup sound is played.
			if(carryingPig == null || carryingPig2 == null)
			{
				if(carryingPowerUp == null && collider.GetComponent<DroppedPigController>().rBody.isKinematic)
				{
					anim.SetBool("carryingSomething", true);

					if(carryingPig == null)
					{
						carryingPig = collider.GetComponent<DroppedPigController>().PickUp(gameObject, carryPoint);
					}
					else
					{
						carryingPig2 = collider.GetComponent<DroppedPigController>().PickUp(gameObject, carryPoint);
					}

					currentMovementSpeed = movementSpeedLoaded;

					GamedataController.gamedataController.PickedUpPig();

					Flip();
				}
			}
		}
	}

	/// <summary>
	/// Releases each pig the same way as the base version, resetting its sorting order to 2 first.
	/// The carryingSomething animator flag is not changed here.
	/// </summary>
	protected override void DropPigs()
	{
		if(carryingPig != null)
		{
			carryingPig.transform.parent = null;

			carryingPig.GetComponent<SpriteRenderer>().sortingOrder = 2;

			carryingPig.GetComponent<DroppedPigController>().rBody.isKinematic = false;

			carryingPig.GetComponent<DroppedPigController>().rBody.gravityScale = 1;
			carryingPig.GetComponent<DroppedPigController>().coll.enabled = true;

			//get direction of flying
			if(transform.position.x > 0)
			{
				carryingPig.GetComponent<DroppedPigController>().rBody.AddForce(new Vector2(-1.0f, 0.5f) * 120);
			}
			else
			{
				carryingPig.GetComponent<DroppedPigController>().rBody.AddForce(new Vector2(1.0f, 0.5f) * 120);
			}

			carryingPig = null;
		}

		if(carryingPig2 != null)
		{
			carryingPig2.transform.parent = null;

			carryingPig2.GetComponent<SpriteRenderer>().sortingOrder = 2;

			carryingPig2.GetComponent<DroppedPigController>().rBody.isKinematic = false;

			carryingPig2.GetComponent<DroppedPigController>().rBody.gravityScale = 1;
			carryingPig2.GetComponent<DroppedPigController>().coll.enabled = true;
			
			//get direction of flying
			if(transform.position.x > 0)
			{
				carryingPig2.GetComponent<DroppedPigController>().rBody.AddForce(new Vector2(-1.0f, 0.5f) * 120);
			}
			else
			{
				carryingPig2.GetComponent<DroppedPigController>().rBody.AddForce(new Vector2(1.0f, 0.5f) * 120);
			}
			
			carryingPig2 = null;
		}
	}

	/// <summary>
	/// Unlike the base Die, it ignores crit, always uses isDead and the base push time, and always
	/// plays a death sound. After scoring it drops its pigs, but not a crate.
	/// </summary>
	protected override void Die(bool crit = false)
	{
		anim.SetTrigger("isDead");
		dead = true;

		//set pushBack time
		currentPushBack = pushBack;
		
		GameObject tempAudioPlayer = Instantiate(audioPlayer, transform.position, Quaternion.identity);
		tempAudioPlayer.GetComponent<AudioController>().PlaySound(dieSounds[Random.Range(0, dieSounds.Length)], 0.5f);

		//disable collider
		GetComponent<Collider2D>().enabled = false;
		
		//Count Multiplier and ScorePoints
		GamedataController.gamedataController.currentMultiplierCounter = GamedataController.gamedataController.currentMultiplierCounter + 1;

		GamedataController.gamedataController.currentPlayerScore += scorePoints * hitcounter *  GamedataController.gamedataController.currentMultiplier;
		
		// update UI
		uiController.GetComponent<GUIControllerGame>().UpdateUI();

		AxeplodeGain();

		DropPigs();
		
		//cleanup
		Destroy(gameObject, 2f);

		// Started after Destroy(gameObject, 2f); the coroutine ends at 0.3 s, before the object is
		// removed.
		StartCoroutine(SpawnSmoke());
	}

	IEnumerator SpawnSmoke()
	{

		// After 0.3 s it shakes the camera harder than Stomp does and spawns smoke at the goblin's
		// position, which is removed after 0.7 s.
		yield return new WaitForSeconds(0.3f);

		CameraEffectController.camEffectController.ShakeCam(0.1f,0.1f,0.15f);

		GameObject currentSmoke = Instantiate(smoke, new Vector2(transform.position.x, transform.position.y), Quaternion.identity);

		Destroy(currentSmoke.gameObject, 0.7f);
	}
}
