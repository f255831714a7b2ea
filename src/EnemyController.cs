/*
 * Drives an enemy that walks in from either side toward the centre, grabs a pig or a power-up
 * crate on contact, and carries it back out past x = ±13. A pig carried out that way is removed
 * from the game. Update counts down the knock-back and hit-flash timers and lets
 * CheckMovingDirection turn the enemy. FixedUpdate moves it by movementDirection times its current
 * speed, or pushes it outward during knock-back and after death. GetDamage lowers health and
 * either starts a short knock-back or calls Die, which drops the load, scores the kill and
 * destroys the object 2 seconds later.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{

	#region objects

	public GameObject bloodParticles;
	public GameObject droppedPig;

	protected GameObject uiController;
	public Transform  carryPoint;

	public Rigidbody2D rBody;
	public GameObject  audioPlayer;

	public GameObject disapearParticles;

	private GameObject player;

	#endregion

	#region serialized variables
	/// <summary>
	/// Resources path of the sprite sheet loaded in Start; LateUpdate swaps in sprites from it by
	/// matching name.
	/// </summary>
	public string spriteName = "charset_goblin";

	public int   minWave = 1;
	public int   cost;
	public int   maxWave;
	public float movementSpeed;
	public float movementSpeedLoaded;
	public int   maxHealth;
	public int   scorePoints;
	public float yPosition;
	    
	public AudioClip[] dieSounds;
	public AudioClip[] getDamageSounds;
	public AudioClip[] takePigSound;
	#endregion

	#region variables

	public Animator anim;

	public int   currentHealth;

	public float currentMovementSpeed;
	/// <summary>
	/// +1 moves right and -1 moves left. Only Flip changes it, together with the sign of
	/// localScale.x. Start turns it to -1 for enemies placed at positive x.
	/// </summary>
	protected int   movementDirection = 1;

	public GameObject carryingPig;
	public GameObject carryingPowerUp;

	protected bool  dead;
	/// <summary>
	/// Seconds left of the outward slide after death; FixedUpdate counts it down. pushBack is the
	/// base value, and crit kills add 0.2.
	/// </summary>
	protected float currentPushBack;
	protected float pushBack = 0.3f;
	/// <summary>
	/// Angle in degrees from Vector3.Angle between the enemy's position and the contact point, both
	/// taken as vectors from the world origin. Divided by 1.5, it scales the death slide speed.
	/// </summary>
	protected float hitAngle;

	public bool armor;

	/// <summary>
	/// Base bonus given to the player per kill, multiplied by hitcounter in AxeplodeGain.
	/// </summary>
	public float axeplodeGain = 0.25f;

	/// <summary>
	/// Multiplies both the score and the axeplode gain on death; GetDamage sets it to 1 after every
	/// hit.
	/// </summary>
	public int hitcounter = 1;

	/// <summary>
	/// While positive, FixedUpdate pushes the enemy outward instead of walking it. Update counts it
	/// down and clamps it to exactly 0, which the walk test in FixedUpdate needs.
	/// </summary>
	public float knockBackTimer;
	public Vector2 knockBackDirection;
	public float knockBackForce;

	#endregion

	#region temporary changes

	protected SpriteRenderer spriteRenderer;
	protected float          flashResetTimer        = 0f;
	/// <summary>
	/// Sprites loaded from spriteName; LateUpdate replaces the animator's chosen sprite with the
	/// one of the same name from this array.
	/// </summary>
	protected Sprite[]       sprites;
	/// <summary>
	/// Set in OnApplicationQuit so that OnDestroy spawns no particles during shutdown.
	/// </summary>
	protected bool           isQuitting             = false;
   
	/// <summary>
	/// Colour saved by DamageFlash before tinting, and restored by Update once flashResetTimer runs
	/// out.
	/// </summary>
	protected Color originalColor;
    
    protected bool flashing;

	#endregion

	protected void Awake()
	{
		// Looks up the player by object name; AxeplodeGain needs it when the enemy dies.
		player = GameObject.Find("Hermann");
	}

	protected void Start()
	{
		// set up rigidbody
		rBody = GetComponent<Rigidbody2D>();

		uiController = GameObject.Find("Canvas");

		spriteRenderer = GetComponent<SpriteRenderer>();
		sprites = Resources.LoadAll<Sprite>(spriteName);
		anim    = GetComponent<Animator>();

		// Snaps the enemy to its lane height and keeps the spawn x.
		transform.position = new Vector2(transform.position.x, yPosition);

		// An enemy spawned on the right turns to walk left. At x exactly 0 it keeps the default
		// direction of +1.
		if(transform.position.x > 0)
		{
			Flip();
		}

		int strengthFactor = Mathf.FloorToInt(GamedataController.gamedataController.currentWave / 6.5f);

        strengthFactor = 0;

		if(strengthFactor > 0)
		{
			currentHealth = maxHealth * strengthFactor;
		}
		else
		{
			currentHealth = maxHealth;
		}

		// Starts at the unloaded speed; every pickup in OnTriggerEnter2D switches it to
		// movementSpeedLoaded.
		currentMovementSpeed = movementSpeed;
	}

	protected void OnApplicationQuit()
	{
		isQuitting = true;
	}

	protected virtual void OnDestroy()
	{
		if(!isQuitting)
		{
			// Spawns the vanish effect 0.45 below the pivot and removes it after 0.75 s. This runs
			// on every destruction, at the border or after death, unless the application is
			// quitting.
			GameObject tempDisapearParticles = Instantiate(disapearParticles, new Vector2(transform.position.x, transform.position.y - 0.45f), transform.rotation);
			Destroy(tempDisapearParticles, 0.75f);
		}
	}

	protected virtual void LateUpdate()
	{
		// Runs after the Animator has set a frame, so the animation timing is kept but the art
		// comes from the sheet in sprites. If no name matches, the animator's sprite stays.
		var spriteName = spriteRenderer.sprite.name;

		foreach(var sprite in sprites)
		{
			if (sprite.name == spriteName)
				spriteRenderer.sprite = sprite;
		}
	}

	protected virtual void Update () 
	{
		// Clamping to 0 lets the equality test in FixedUpdate resume walking.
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
				// A pig carried off screen is lost: it is removed from the game data and the UI is
				// refreshed.
				GamedataController.gamedataController.RemovePigFromGame(1);
				uiController.GetComponent<GUIControllerGame>().UpdateUI();
			}
			else if(carryingPowerUp)
			{
				// A crate carried off restarts the power-up countdown instead.
				StatusController.statusController.SetPowerUpCountDown();
				StatusController.statusController.startPowerUpCountDown = true;
			}

			Destroy(gameObject);
		}

		if(flashResetTimer > 0)
		{
			flashResetTimer -= Time.deltaTime;
		}

		// Restores the colour once the 0.075 s flash set by DamageFlash has elapsed.
		if(flashResetTimer <= 0 && flashing)
		{
			flashing = false;
			flashResetTimer = 0f;

			spriteRenderer.color = originalColor;
		}
	}

	/// <summary>
	/// Calls Flip so that after game over every enemy faces the edge of its own half, and a loaded
	/// enemy heads away from the centre. An empty enemy near the centre keeps turning back. For
	/// example, at x = 0.3 moving right it is within 0.5 and flips left; at x = -0.3 moving left it
	/// flips right again. Beyond ±0.5 while moving outward it is left to walk off.
	/// </summary>
	protected virtual void CheckMovingDirection()
	{
		//Flip on game over
		if(WaveController.waveController.gameOver)
		{
			// Game over: enemies at x >= 0 face right and the rest face left, so each leaves by
			// the nearer side.
			if(transform.position.x >= 0)
			{
				if(movementDirection == -1)
				{
					Flip();
				}
			}
			else
			{
				if(movementDirection == 1)
				{
					Flip();
				}
			}
		}
		else
		{
			if(transform.position.x >= 0)
			{
				//flip = run backwards
				if(carryingPig || carryingPowerUp)
				{
					if(movementDirection == -1)
					{
						Flip();
					}
				}
				else if(movementDirection == 1)
				{
					//slightly flip on right side or disappear
					if(transform.position.x < 0.5f)
					{
						Flip();
					}
					else
					{
						return;
					}
				}
			}

			if(transform.position.x < 0)
			{
				if(carryingPig || carryingPowerUp)
				{
					if(movementDirection == 1)
					{
						Flip();
					}
				}
				else if(movementDirection == -1)
				{
					//slightly flip on left side or disappear
					if(transform.position.x > -0.5f)
					{
						Flip();
					}
					else
					{
						return;
					}
				}
			}
		}
	}

	protected virtual void FixedUpdate()
	{
		// Knock-back direction comes from which half the enemy is in, not from where it was hit.
		// At x >= 0 it slides right, otherwise left, at knockBackForce units per second.
		if (knockBackTimer > 0)
		{
			//get direction first
			int direction = 0;
			if (transform.position.x >= 0)
			{
				direction = 1;
			}
			else
			{
				direction = -1;
			}

			transform.Translate(new Vector3(direction, 0, 0) * Time.deltaTime * knockBackForce);
		}

		//move if not hit or killed
		if (!dead && knockBackTimer == 0)
		{
			// Walking resumes only when knockBackTimer is exactly 0, which Update ensures once it
			// runs out.
			transform.Translate(new Vector3(movementDirection, 0, 0) * Time.deltaTime * currentMovementSpeed);
		}

		//just fly on death
		if(dead && currentPushBack > 0)
		{
			// For currentPushBack seconds the body slides away from the centre whatever its
			// facing: +x on the right and -x on the left, with no slide at x exactly 0. The speed
			// is currentMovementSpeed × hitAngle / 1.5; for example, speed 2 and an angle of 30
			// gives 2 × 20 = 40 units per second.
			currentPushBack -= Time.deltaTime;

			if(transform.position.x > 0)
			{
				if(movementDirection == -1)
				{
					transform.Translate(new Vector3(movementDirection*-1, 0, 0) * Time.deltaTime * (currentMovementSpeed*(hitAngle/1.5f)));
				}
				else
				{
					transform.Translate(new Vector3(movementDirection, 0, 0) * Time.deltaTime * (currentMovementSpeed*(hitAngle/1.5f)));
				}
			}

			if(transform.position.x < 0)
			{
				if(movementDirection == 1)
				{
					transform.Translate(new Vector3(movementDirection*-1, 0, 0) * Time.deltaTime * (currentMovementSpeed*(hitAngle/1.5f)));
				}
				else
				{
					transform.Translate(new Vector3(movementDirection, 0, 0) * Time.deltaTime * (currentMovementSpeed*(hitAngle/1.5f)));
				}
			}
		}
	}

	/// <summary>
	/// Subtracts the damage, flashes the sprite and records hitAngle before deciding. At health
	/// &lt;= 0 it calls Die, passing crit on. Otherwise it starts a 0.1 s knock-back at force 2,
	/// triggers the hit animation and may play a hit sound.
	/// </summary>
	public virtual void GetDamage(int value, Vector3 contact, bool crit = false)
	{
		// reduce HP
		currentHealth -= value;

		DamageFlash();

        hitAngle = Vector3.Angle(transform.position, contact);

		//die on zero
		if (currentHealth <= 0)
		{
			Die(crit);
		}
		else
		{
			//knockback
			Vector2 knockBackDirection = new Vector2(transform.position.x, 0) - new Vector2(contact.x, 0);
			knockBackDirection.Normalize();

			knockBackTimer = 0.1f;

			knockBackForce = 2;

			//get damage animation
			anim.SetTrigger("gotHit");

			//play sound on 3/11
			int chance = Random.Range(0, 11);

			// Integer Random.Range excludes the upper bound, so there are 11 outcomes (0..10) and
			// only 0, 1 and 2 play a sound.
			if (chance <= 2)
			{
                GameObject tempAudioPlayer = Instantiate(audioPlayer, transform.position, Quaternion.identity);
				tempAudioPlayer.GetComponent<AudioController>().PlaySound(getDamageSounds[Random.Range(0, getDamageSounds.Length)], 0.5f);
			}
		}

		hitcounter = 1;
	}

	public void DamageFlash()
	{
		// flash for feedback; a second hit during a flash keeps the colour saved before it
		if (!flashing)
			originalColor = spriteRenderer.color;

		// Pale red tint; each hit restarts the 0.075 s timer.
		spriteRenderer.color = new Color32(255, 125, 125, 255);

		flashResetTimer = 0.075f;

		flashing = true;
	}

	/// <summary>
	/// Armored enemies keep their pig or crate. The death animation is isDead when the enemy faces
	/// the centre and isDeadForward when it faces outward, each with a Crit variant. At x exactly 0
	/// no death trigger is set.
	/// </summary>
	protected virtual void Die(bool crit = false)
	{
		//drop pigs
		if (!armor)
		{
			DropPigs();
			DropPowerUp();
		}

		//play Death Animation
		if (transform.position.x > 0)
		{
			if (movementDirection == -1)
			{
				anim.SetTrigger(crit ? "isDeadCrit" : "isDead");
			}
			else
			{
				anim.SetTrigger(crit ? "isDeadForwardCrit" : "isDeadForward");
			}
		}

		if (transform.position.x < 0)
		{
			if (movementDirection == 1)
			{
				anim.SetTrigger(crit ? "isDeadCrit" : "isDead");
			}
			else
			{
				anim.SetTrigger(crit ? "isDeadForwardCrit" : "isDeadForward");
			}
		}

		// dead stops walking in FixedUpdate and starts the death slide.
		dead = true;

		//set pushBack time
		currentPushBack = crit ? pushBack + 0.2f : pushBack;

		// sound 7/11
		int chance = Random.Range(0, 11);

		// The death sound plays on 7 of the 11 outcomes.
		if (chance <= 6)
		{
            GameObject tempAudioPlayer = Instantiate(audioPlayer, transform.position, Quaternion.identity);
            tempAudioPlayer.GetComponent<AudioController>().PlaySound(dieSounds[Random.Range(0, dieSounds.Length)], 0.5f);
		}
			
		//disable collider
		GetComponent<Collider2D>().enabled = false;

		//Count Multiplier and ScorePoints
		GamedataController.gamedataController.currentMultiplierCounter = GamedataController.gamedataController.currentMultiplierCounter + 1;

		// The counter is raised first, then scorePoints × hitcounter × currentMultiplier is added;
		// for example 10 × 1 × 3 = 30.
		GamedataController.gamedataController.currentPlayerScore += scorePoints * hitcounter * GamedataController.gamedataController.currentMultiplier;

		// update UI
		uiController.GetComponent<GUIControllerGame>().UpdateUI();

		// The object is destroyed 2 s later, after the animation and slide, and OnDestroy then
		// spawns the vanish particles.
		AxeplodeGain();

		//cleanup
		Destroy(gameObject, 2f);
	}

	protected void AxeplodeGain()
	{
		// Requires the object found in Awake to carry a PlayerController.
		player.GetComponent<PlayerController>().AxeplodeBonusGain(axeplodeGain * hitcounter);
	}

	/// <summary>
	/// Frees the pig as a physics body: unparented, made dynamic with gravity, collider back on,
	/// and thrown toward the centre with force (±120, 60). Clearing carryingPig stops a second call
	/// from throwing it again.
	/// </summary>
	protected virtual void DropPigs()
	{
		if(carryingPig != null)
		{
			carryingPig.transform.parent = null;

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

            anim.SetBool("carryingSomething", false);

			carryingPig = null;
		}
	}

	/// <summary>
	/// Same release as DropPigs, but for a crate, and the crate's collider is left untouched.
	/// </summary>
	protected virtual void DropPowerUp()
	{
		if(carryingPowerUp != null)
		{
			carryingPowerUp.transform.parent = null;

			carryingPowerUp.GetComponent<PowerUpCrateController>().rBody.isKinematic = false;

			carryingPowerUp.GetComponent<PowerUpCrateController>().rBody.gravityScale = 1;

			//get direction of flying
			if(transform.position.x > 0)
			{
				carryingPowerUp.GetComponent<PowerUpCrateController>().rBody.AddForce(new Vector2(-1.0f, 0.5f) * 120);
			}
			else
			{
				carryingPowerUp.GetComponent<PowerUpCrateController>().rBody.AddForce(new Vector2(1.0f, 0.5f) * 120);
			}

            anim.SetBool("carryingSomething", false);

			carryingPowerUp = null;
		}
	}

	/// <summary>
	/// Handles each contact by the collider's tag.
	/// </summary>
	protected virtual void OnTriggerEnter2D(Collider2D collider)
	{
		//player
		if(collider.tag == "Player")
		{
			//hit player if the pig stack is empty
			if(GamedataController.gamedataController.currentPigStack <= 0)
			{
				// The player is stunned for 1 s only when the pig stack is empty.
				collider.GetComponent<PlayerController>().GetStunned(1f, null);
			}
		}

		//grab pig from pigstack
		if(collider.tag == "Pigstack")
		{
			// Touching the stack without a crate always turns the enemy round, even if it already
			// holds a pig or the stack is empty. A pig is taken only when the hands are empty and
			// the stack count is positive.
			if(carryingPowerUp == null)
			{
				if(carryingPig == null && GamedataController.gamedataController.currentPigStack > 0)
				{
					collider.GetComponent<PigStackController>().RemovePigs(1);

					// Creates a new pig as a child 0.631 above the pivot, kinematic and with its
					// collider off while carried. DropPigs reverses both.
					carryingPig = Instantiate(droppedPig, transform.position, Quaternion.identity);
					carryingPig.GetComponent<DroppedPigController>().coll.enabled = false;
					carryingPig.transform.parent = transform;
                    carryingPig.transform.localPosition = new Vector2(0f,0.631f);
					carryingPig.GetComponent<DroppedPigController>().rBody.isKinematic = true;

                    anim.SetBool("carryingSomething", true);
                    GameObject tempAudioPlayer = Instantiate(audioPlayer, transform.position, Quaternion.identity);
                    tempAudioPlayer.GetComponent<AudioController>().PlaySound(takePigSound[Random.Range(0, takePigSound.Length)], 0.5f);

                    GamedataController.gamedataController.PickedUpPig();
                    currentMovementSpeed = movementSpeedLoaded;

				}

				Flip();
			}
		}

		//grab pig from ground
		if(collider.tag == "DroppedPig")
		{
			// Only a kinematic pig can be taken, so a pig made dynamic by DropPigs is skipped
			// until something makes it kinematic again.
			if(carryingPig == null && carryingPowerUp == null && collider.GetComponent<DroppedPigController>().rBody.isKinematic)
			{
				anim.SetBool("carryingSomething", true);
                GameObject tempAudioPlayer = Instantiate(audioPlayer, transform.position, Quaternion.identity);
                tempAudioPlayer.GetComponent<AudioController>().PlaySound(takePigSound[Random.Range(0, takePigSound.Length)], 0.5f);

				carryingPig = collider.GetComponent<DroppedPigController>().PickUp(gameObject, carryPoint);
                currentMovementSpeed = movementSpeedLoaded;
                GamedataController.gamedataController.PickedUpPig();

				Flip();
			}
		}

		//grab powerUp
		if(collider.tag == "PowerUp")
		{
			// A crate is taken only when both hands are empty and its canBeOpened flag is set.
			if(carryingPig == null && carryingPowerUp == null && collider.GetComponent<PowerUpCrateController>().canBeOpened)
			{
				anim.SetBool("carryingSomething", true);
                GameObject tempAudioPlayer = Instantiate(audioPlayer, transform.position, Quaternion.identity);
                tempAudioPlayer.GetComponent<AudioController>().PlaySound(takePigSound[Random.Range(0, takePigSound.Length)], 0.5f);

				carryingPowerUp = collider.GetComponent<PowerUpCrateController>().PickUp(gameObject, carryPoint);
                currentMovementSpeed = movementSpeedLoaded;

				Flip();
			}
		}
	}

	/// <summary>
	/// Reverses movementDirection and mirrors the sprite by negating localScale.x. Child objects
	/// such as a carried pig are mirrored with it.
	/// </summary>
	protected void Flip()
	{
		//changed movement direction
		movementDirection *= -1;

		//flip sprite
		var newScale = transform.localScale;
		newScale.x   *= -1;
		transform.localScale = newScale;
	}
}
