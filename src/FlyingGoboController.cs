/*
 * Runs a flying enemy that crosses the screen, bobbing around a hover height tied to the current
 * pig stack and carrying one item picked at spawn: a power-up, a monster crate or a bomb. Carried
 * items are parented to it and released at set x positions, with the bomb near the centre and the
 * crate about 2.5 to 3 units to either side, or all at once when it dies. Death adds score, spawns
 * a jetpack and a falling body, and destroys it. Passing x 14 on either side also destroys it, and
 * it starts the power-up countdown if it still carries one.
 */
using UnityEngine;

public class FlyingGoboController : EnemyController
{
	public Transform carryPointFlyer;
	public float verticalMovementRange;
	public GameObject jetPack;
	public GameObject fallingGobo;
	public GameObject bomb;
	public GameObject rock;
	public GameObject powerUp;
	public GameObject monsterCrate;
	public float powerUpChance;
	public int monsterCrateChance;

	protected float verticalMovement = 1;
	
	private bool loaded = false;
	private bool hasBomb = false;
	private bool hasPowerUp = false;
	private bool hasMonster = false;

	private GameObject currentBomb;
	private GameObject currentPowerUp;
	private GameObject currentMonster;

	/// <summary>
	/// Last stack seen by Update; yPosition is only recomputed when the live stack differs from
	/// this value.
	/// </summary>
	private float pigStack = 10;
	private float hoverHeight;

 	private void Start()
	{
		base.Start();
		hoverHeight = yPosition;
		GrabItem();
	}
	
	protected override void OnDestroy()
	{}

	protected override void Update()
	{
		// Rescales the hover height when the pig stack changes: the starting yPosition is treated as
		// height per ten pigs, so 3.5 at stack 10 becomes 3.5/10*(5+1) = 2.1 at stack 5.
		if (pigStack != GamedataController.gamedataController.currentPigStack)
		{
			yPosition = (hoverHeight/10)*(GamedataController.gamedataController.currentPigStack+1);
			pigStack = GamedataController.gamedataController.currentPigStack;
		}

		if (flashResetTimer > 0)
		{
			flashResetTimer -= Time.deltaTime;
		}
		if (flashResetTimer <= 0)
		{
			flashResetTimer = 0;
			spriteRenderer.color = new Color(1,1,1);
		}

		if (transform.position.x <= 0.1f)
		{
			// The bomb drops only while x is within 0.1 of the centre and a bomb is still carried.
			if (transform.position.x >= -0.1f && loaded && hasBomb)
			{
				DropBomb();
			}
		}
		
		if(transform.position.x > 14f || transform.position.x < -14f)
		{
			// A power-up still carried off screen is destroyed with its parent, so the status
			// controller's countdown is started instead.
			if(loaded && hasPowerUp)
			{
				StatusController.statusController.SetPowerUpCountDown();
				StatusController.statusController.startPowerUpCountDown = true;
			}
			Destroy(gameObject);
		}

		if (hasMonster)
		{
			if ((transform.position.x > 2.5f && transform.position.x < 3f) || (transform.position.x > -3f && transform.position.x < -2.5f))
			{
				DropMonster();
			}
		}

		CheckMovingDirection();
	}

	protected override void CheckMovingDirection()
	{
		// Turns only after game over, and then always toward the nearer edge: right of centre it
		// faces right, left of centre it faces left.
		if (WaveController.waveController.gameOver)
		{
			if (transform.position.x >= 0)
			{
				if (movementDirection == -1)
				{
					Flip();
				}
			}
			else
			{
				if (movementDirection == 1)
				{
					Flip();
				}
			}
		}
	}
	
	
	private void GrabItem()
	{
		// There are two separate rolls. The power-up roll comes first and counts only while no
		// power-up is spawned, and the crate roll happens only when that fails. Integer
		// Random.Range(1,100) yields 1 to 99.
		if(Random.Range(1,100) <= powerUpChance && !StatusController.statusController.powerUpSpawned)
		{
			TakePowerUp();
		}
		else if(Random.Range(1,100) <= monsterCrateChance && monsterCrateChance > 0)
		{
			TakeMonsterCrate();
		}
		else
		{
			TakeBomb();
		}
	}
	
	protected override void FixedUpdate()
	{
		// Reverses vertical direction on leaving the band yPosition ± verticalMovementRange;
		// horizontal and vertical motion share currentMovementSpeed, so the path is diagonal.
		if (transform.position.y > yPosition + verticalMovementRange)
		{
			verticalMovement = -1;
		}
		else if (transform.position.y < yPosition - verticalMovementRange)
		{
			verticalMovement = 1;
		}
		
		transform.Translate (new Vector3 (movementDirection, verticalMovement, 0) * Time.deltaTime * currentMovementSpeed);
	}

	private void TakePowerUp()
	{
		StatusController.statusController.powerUpSpawned = true;
		
		currentPowerUp = Instantiate(powerUp, carryPointFlyer.position, Quaternion.identity);
		currentPowerUp.transform.parent = transform;
		
		hasPowerUp = true;
		loaded = true;
		
		anim.SetBool("loaded", loaded);
		currentMovementSpeed = movementSpeedLoaded;
	}
	protected override void DropPowerUp()
	{
		currentPowerUp.transform.parent = null;	

		hasPowerUp = false;
		loaded = false;
		
		anim.SetBool("loaded", loaded);
		currentMovementSpeed = movementSpeed;
	}
	
	private void TakeBomb()
	{
		currentBomb = Instantiate(bomb, carryPointFlyer.position, Quaternion.identity);
		currentBomb.transform.parent = transform;
		
		hasBomb = true;
		loaded = true;
		
		anim.SetBool("loaded", loaded);
		currentMovementSpeed = movementSpeedLoaded;
	}	
	private void TakeMonsterCrate()
	{
		currentMonster = Instantiate(monsterCrate, new Vector2(carryPointFlyer.position.x, carryPointFlyer.position.y - 0.25f), Quaternion.identity);
		currentMonster.transform.parent = transform;
		
		loaded = true;
		hasMonster = true;
		
		anim.SetBool("loaded", loaded);
		currentMovementSpeed = movementSpeedLoaded;
	}
	
	private void DropBomb()
	{
		currentBomb.transform.parent = null;	

		hasBomb = false;
		loaded = false;
		
		anim.SetBool("loaded", loaded);
		currentMovementSpeed = movementSpeed;
	}

	private void DropMonster()
	{
		currentMonster.transform.parent = null;	
		
		hasMonster = false;
		loaded = false;
		
		anim.SetBool("loaded", loaded);
		currentMovementSpeed = movementSpeed;
	}
	
	public override void GetDamage(int value, Vector3 contact, bool crit = false)
	{
		DamageFlash();
		
		anim.SetTrigger("gotHit");
		
		GameObject currentAudio = Instantiate(audioPlayer, transform.position, Quaternion.identity);
		currentAudio.GetComponent<AudioController>().PlaySound(getDamageSounds[Random.Range(0,getDamageSounds.Length)], 0.5f);
		
		currentHealth -= value;
		
		hitAngle = Vector3.Angle(transform.position, contact);
		
		GameObject particles = Instantiate (bloodParticles, transform.position, transform.rotation);
		Destroy (particles, 0.5f);
		if(crit)
		{
			GameObject particles2 = Instantiate (bloodParticles, transform.position, transform.rotation);
			Destroy (particles2, 0.5f);
		}
		
		if (currentHealth <= 0 && !dead)
		{
			Die(crit);
		}
		hitcounter = 1;
	}

	protected override void Die(bool crit = false)
	{
		dead = true;
		if(hasBomb)
		{
			DropBomb();
		}
		if(hasPowerUp)
		{
			DropPowerUp();
		}
		if(hasMonster)
		{
			DropMonster();
		}
		
		// Random.Range(0,11) yields 0 to 10, so the death sound plays in 7 of 11 cases.
		if (Random.Range(0,11) <= 6)
		{
			GameObject currentAudio = Instantiate(audioPlayer, transform.position, Quaternion.identity);
			currentAudio.GetComponent<AudioController>().PlaySound(dieSounds[Random.Range(0,dieSounds.Length)], 0.5f);
		}
		
		GamedataController.gamedataController.currentMultiplierCounter = GamedataController.gamedataController.currentMultiplierCounter + 1;
		// Score is scorePoints × hitcounter × current multiplier, with the multiplier counter
		// raised first; for example 100 × 1 × 3 adds 300.
		GamedataController.gamedataController.currentPlayerScore += scorePoints * hitcounter * GamedataController.gamedataController.currentMultiplier;
		uiController.GetComponent<GUIControllerGame>().UpdateUI();
	
		GameObject newJetPack = Instantiate(jetPack, transform.position, Quaternion.identity);
		// The jetpack is initialised with this enemy's height, base speed and direction, and the
		// falling body with its direction.
		newJetPack.GetComponent<JetpackController>().Init(transform.position.y, movementSpeed, movementDirection);
		GameObject newFallingGobo = Instantiate(fallingGobo, transform.position, Quaternion.identity);
		newFallingGobo.GetComponent<FallingGoboController>().direction = movementDirection;
		AxeplodeGain();
		Destroy (gameObject);
	}
	
	protected override void OnTriggerEnter2D(Collider2D collider)
	{}
}
