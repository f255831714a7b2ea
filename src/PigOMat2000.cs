/*
 * Runs a boss machine that drives along the ground, grabs one pig when it reaches the pig stack,
 * and carries it off screen, where the pig is removed from the game. Its health scales with the
 * wave and shows in the boss bar. PigOMatGobo lowers currentHealth and calls Die at zero, which
 * drops any carried pig back into play and starts a 2.5 s explosion sequence before destruction
 * and the return of the in-game music. While grabing or destroying is set, the machine neither
 * drives nor turns.
 */
using UnityEngine;
using System.Collections;

public class PigOMat2000 : MonoBehaviour 
{
	Animator anim;
	SpriteRenderer spriteRenderer;
	
	public GameObject gripper;
	public GameObject gobo;
	public GameObject pig;
	public GameObject currentDroppedPig;
	public Transform pigPoint;
	public GameObject audioPlayer;
	public GameObject droppedPig;
	public AudioClip[] takePigSound;
	public AudioClip engineSound;
	public AudioClip gripperSound;
	public AudioClip pigSqueakSound;
	public AudioClip machineHitSound;
	
	private int movingDirection;
	public float movementSpeed;
	private float currentMovementSpeed;
	public float yPosition = -3.75f;
	public int initialHealth;
	public int maxHealth = 250;
	public int currentHealth;
	public float axeplodeGain = 10;
	public int scorePoints = 1000;
	
	private bool destroying;
	private bool destroying_init;

	public GameObject smallExplosion;
	public GameObject smoke;
	private float smallExplosionsCooldown;
	private float smallExplosionsCooldownMax = 0.2f;
	private float[] yArea = new float[]{-0.5f, 0.5f};
	private float[] xArea = new float[]{-0.4f, 0.45f};
	private bool grabing;

	void Start()
	{
		if (MusicController.musicController)
		{
			MusicController.musicController.StartBossMusic();
		}

		InitialDirection();
		currentMovementSpeed = movementSpeed;
		// Health grows by 10 per wave on top of maxHealth; for example, wave 5 with maxHealth 250
		// gives 300.
		initialHealth = maxHealth + (GamedataController.gamedataController.currentWave*10);
		currentHealth = initialHealth ;
		GUIControllerGame.guiControllerGame.BossBarFill(currentHealth, initialHealth);
		GUIControllerGame.guiControllerGame.ShowBossBar(true);
		anim = GetComponent<Animator>();
		transform.position = new Vector2(transform.position.x, yPosition);
	}

	void Update()
	{
		CheckMovingDirection();
		RemovePig();
	}

	void FixedUpdate()
	{
		Move();
	}

	private void Move()
	{
		if(!grabing && !destroying)
		{
			transform.Translate (new Vector3 (movingDirection, 0, 0) * Time.deltaTime * currentMovementSpeed);
			anim.SetBool("driving", true);
		}
		else
		{
			anim.SetBool("driving", false);
		}
		
		// Destroying
		if(destroying)
		{
			SmallExplosion();
			// destroying_init is set inside the coroutine before its first wait, so the sequence
			// starts only once.
			if(!destroying_init)
			{
				StartCoroutine(Destroying());
			}
		}
	}

	private IEnumerator Destroying()
	{
		destroying_init = true;
		yield return new WaitForSeconds(2.5f);
		GUIControllerGame.guiControllerGame.ShowBossBar(false);
		if (MusicController.musicController)
		{
			MusicController.musicController.StartInGameMusic();
		}
		Destroy(gameObject);
	}

	private void InitialDirection()
	{
		// Starting right of centre, Flip turns the 1 into −1 so the machine drives toward the
		// centre; otherwise it drives right.
		if(transform.position.x > 0)
		{
			movingDirection = 1;
			Flip();
		}
		else
		{
			movingDirection = 1;
		}
	}

	private void CheckMovingDirection()
	{
		if (!grabing && !destroying)
		{
			// Turns only past x ±15 and only while heading outward, so a flip does not repeat each
			// frame while the machine is still beyond the edge.
			if (transform.position.x > 15 && movingDirection == 1)
			{
				Flip();
			}
			else if (transform.position.x < -15 && movingDirection == -1)
			{
				Flip();
			}
		}
	}

	private void Grab(Collider2D coll)
	{
		grabing = true;
		StartCoroutine(GrabingProcess(coll));
	}
	
	/// <summary>
	/// Waits 0.25 s, triggers the gripper, waits 0.75 s, takes the pig, shows the basket pig after
	/// 0.6 s, and turns back after another 0.5 s; grabing stays true throughout and holds the
	/// machine still.
	/// </summary>
	private IEnumerator GrabingProcess(Collider2D coll)
	{
		yield return new WaitForSeconds(0.25f);
		
		gripper.GetComponent<Animator>().SetTrigger("grab");
		yield return new WaitForSeconds(0.75f);

		// A machine wrecked before it takes the pig leaves the stack alone.
		if (destroying)
		{
			yield break;
		}
		
		coll.GetComponent<PigStackController>().RemovePigs(1);
		
		currentDroppedPig = Instantiate(droppedPig, transform.position, Quaternion.identity);
		// The taken pig is kept as a hidden, kinematic child with its collider off until DropPig
		// releases it or RemovePig counts it as gone.
		currentDroppedPig.GetComponent<DroppedPigController>().coll.enabled = false;
		currentDroppedPig.transform.parent = transform;
		currentDroppedPig.transform.position = new Vector2(-0.418f, 0.533f);
		currentDroppedPig.transform.localPosition = new Vector2(-0.432f, 0.94f);
		currentDroppedPig.GetComponent<DroppedPigController>().rBody.isKinematic = true;
		currentDroppedPig.GetComponent<SpriteRenderer>().enabled = false;
		
		
		GameObject currentAudio = Instantiate(audioPlayer, transform.position, Quaternion.identity);
		currentAudio.GetComponent<AudioController>().PlaySound(takePigSound[Random.Range(0, takePigSound.Length)], 0.5f);
		
		GamedataController.gamedataController.PickedUpPig();
		
		yield return new WaitForSeconds(0.6f);
		pig.SetActive(true);

		// Basket health is a third of the machine's starting health plus 50, using integer
		// division; for example, 300 gives 150.
		pig.GetComponent<PigOMatBasket>().currentHealth = initialHealth/3 + 50;
	
		yield return new WaitForSeconds(0.5f);
		
		Flip();
		grabing = false;
	}

	private void Flip()
	{
		movingDirection *= -1;
		Vector3 cScale = transform.localScale;
		cScale.x *= -1;
		transform.localScale = cScale;
		
		transform.position = new Vector2(transform.position.x, transform.position.y);
	}
	
	void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.tag == "Pigstack")
		{
			// With no pigs left the machine just turns around; currentDroppedPig being null and no
			// grab under way limit it to one pig at a time.
			if(GamedataController.gamedataController.currentPigStack > 0)
			{
				if(currentDroppedPig == null && !grabing)
				{
					Grab(coll);
				}
			}
			else
			{
				Flip();
			}
		}
	}
	
	private void RemovePig()
	{
		// Past x ±15 a carried pig counts as taken. It leaves the game, and the reference is
		// cleared so this runs once per pig.
		if(transform.position.x < -15f || transform.position.x > 15f)
		{
			if(currentDroppedPig != null)
			{
				GamedataController.gamedataController.RemovePigFromGame(1);
				currentDroppedPig = null;
				pig.SetActive(false);
			}
		}
	}
	
	public void DropPig()
	{
		if(currentDroppedPig != null)
		{
			currentDroppedPig.transform.parent = null;
			currentDroppedPig.transform.position = new Vector2(transform.position.x, transform.position.y + 2.6f);
			currentDroppedPig.GetComponent<SpriteRenderer>().enabled = true;
			pig.SetActive(false);
			
			currentDroppedPig.GetComponent<DroppedPigController>().rBody.isKinematic = false;
			currentDroppedPig.GetComponent<DroppedPigController>().rBody.gravityScale = 0.8f;
			currentDroppedPig.GetComponent<DroppedPigController>().coll.enabled = true;
			
			// The pig is thrown toward the centre: leftward when the machine is right of 0,
			// rightward otherwise.
			if (transform.position.x > 0)
			{
				currentDroppedPig.GetComponent<DroppedPigController>().rBody.AddForce(new Vector2(-1,1) * 220) ;
			}
			else
			{
				currentDroppedPig.GetComponent<DroppedPigController>().rBody.AddForce(new Vector2(1,1) * 220) ;
			}
			
			currentDroppedPig = null;
		}
	}

	private void SmallExplosion()
	{
		// Spawns a small explosion at a random offset within xArea and yArea at most every 0.2 s.
		// It is called from FixedUpdate, so the cooldown counts down by the fixed step.
		if(smallExplosionsCooldown <= 0)
		{
			Instantiate (smallExplosion, new Vector2(transform.position.x + Random.Range(xArea[0],xArea[1]), transform.position.y + Random.Range(yArea[0],yArea[1])), Quaternion.identity);
			smallExplosionsCooldown = smallExplosionsCooldownMax;
		}
		else
		{
			smallExplosionsCooldown = smallExplosionsCooldown - Time.deltaTime;
		}
	}
	
	public void Die()
	{
		DropPig();
		destroying = true;
		// Turning off the box collider stops its pig stack triggers during the wreck.
		GetComponent<BoxCollider2D>().enabled = false;
	}
}
