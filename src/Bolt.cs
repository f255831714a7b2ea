/*
 * Fires a bolt at the object named Hermann, sometimes aimed deliberately off line. It flies
 * straight until it hits the player, whom it stuns, hits the environment, or leaves a 30 by 16
 * area. BounceBack, called from elsewhere, switches it once into a gravity arc pushed away from
 * the centre.
 */
using UnityEngine;

public class Bolt : MonoBehaviour 
{
	private GameObject player;
	private Vector3 direction;
	private float angle;
	
	public GameObject audioPlayer;
	public AudioClip[] hitPlayerSounds;
	public AudioClip[] hitGroundSounds;
	
	public float movementSpeed;
	public float stunTime;
	public int missingChance = 30;
	
	private bool bounced;
	private int bounceDirection;

	void Start ()
	{
		player = GameObject.Find("Hermann");
		
		direction = player.transform.position - transform.position;
		angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
		
		// random runs from 0 to 100.1. With missingChance 30, any value up to 30 misses: 15 to 30
		// turns the shot 15 degrees clockwise, below 15 turns it 15 degrees counterclockwise, and
		// above 30 keeps it on target.
		float random = Random.Range(0f,100f+0.1f);
		if(random <= missingChance)
		{
			if(random >= (missingChance/2))
			{
				angle = angle - (missingChance/2);
			}
			else
			{
				angle = angle + (missingChance/2);
			}
		}
		
		transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
	}
	
	void FixedUpdate() 
	{
		// After a bounce the straight flight stops, and the rigidbody's gravity and the applied
		// force move the bolt instead.
		if (!bounced)
		{
			transform.Translate (new Vector3 (1, 0, 0) * Time.deltaTime * movementSpeed);
		}
		
		if(transform.position.x < -15f || transform.position.x > 15f || transform.position.y > 8f || transform.position.y < -8f)
		{
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter2D(Collider2D coll) 
	{
		if (coll.tag == "Player")
		{	
			coll.GetComponent<PlayerController>().GetStunned(stunTime, null);
			
			GameObject currentAudio = Instantiate(audioPlayer, transform.position, Quaternion.identity);
			currentAudio.GetComponent<AudioController>().PlaySound(hitPlayerSounds[Random.Range(0, hitPlayerSounds.Length)], 0.4f);
			
			Destroy(gameObject);
		}
		if (coll.tag == "Enviorment")
		{
			GameObject currentAudio = Instantiate(audioPlayer, transform.position, Quaternion.identity);
			currentAudio.GetComponent<AudioController>().PlaySound(hitGroundSounds[Random.Range(0, hitGroundSounds.Length)], 0.4f);
			Destroy(gameObject);
		}
	}

	public void BounceBack()
	{
		if (!bounced)
		{
			bounced = true;

			// The sign of x picks the push, so the bolt is thrown further toward the side it is
			// already on.
			if(transform.position.x >= 0)
			{
				bounceDirection = 1;
			}
			else
			{
				bounceDirection = -1;
			}

			Rigidbody2D rB2D = GetComponent<Rigidbody2D>();
			rB2D.gravityScale = 0.5f;
			rB2D.AddForce(new Vector2 (bounceDirection*170, 120), ForceMode2D.Force);

			Animator anim = GetComponent<Animator> ();
			anim.SetBool("bounced", true);
		}
	}
}
