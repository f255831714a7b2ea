/*
 * Drives a bomb that stays inert with zero gravity while parented. Once Update sees it detached,
 * it arms the bomb by turning on gravity, the active animation and the body collider. Touching
 * ground, the player or an enemy calls Explode, which enables the explosion collider, plays
 * effects and destroys the bomb after half a second. Trigger contacts stun the player or damage
 * enemies and bosses.
 */
using UnityEngine;
using System.Collections;

public class BombController : MonoBehaviour {

	private Animator anim;
	private Rigidbody2D rBody;

	public GameObject bombSmoke;
	public GameObject audioPlayer;
	public GameObject bombParticles;
	public CircleCollider2D bombCollider;
	public CircleCollider2D explosionCollider;
	public int damage;
	public float stunTime;
	public GameObject origin;

	public AudioClip[] explosions;

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
		rBody = GetComponent<Rigidbody2D>();
	}


	void Update () {
		// Zero gravity marks the bomb as not yet armed, so this block runs only once after
		// detachment.
		if(gameObject.transform.parent == null && rBody.gravityScale == 0){
			rBody.gravityScale = 1;
			anim.SetBool("activ", true);
			bombCollider.enabled = true;
		}
	}

	void OnCollisionEnter2D(Collision2D collision) 
	{
		if(collision.gameObject.tag == "Enviorment" || collision.gameObject.tag == "Player" || collision.gameObject.tag == "Enemy"){
			Explode();
		}
	}

	void OnTriggerEnter2D(Collider2D collider){
		if(collider.tag == "Player"){
			collider.GetComponent<PlayerController>().GetStunned(stunTime, origin);
		}
		if(collider.tag == "Enemy"){
			Vector3 source = transform.position;
			collider.GetComponent<EnemyController>().GetDamage(damage,source,false);
		}
		if(collider.tag == "Boss"){
			Vector3 source = transform.position;
			collider.GetComponent<AirShip>().GetDamage(damage,source,false);
		}
	}

	public void Explode(){
		GameObject particles = Instantiate(bombParticles, transform.position, Quaternion.identity);
		Destroy(particles.gameObject, .3f);

		explosionCollider.enabled = true;
		anim.SetTrigger("explode");
		GameObject audioplayer = Instantiate(audioPlayer, transform.position, Quaternion.identity);
		audioplayer.GetComponent<AudioController>().PlaySound(explosions[Random.Range(0, explosions.Length)], 1);
		
		// Going kinematic stops the bomb falling while the explosion plays.
		rBody.isKinematic = true;

		CameraEffectController.camEffectController.ShakeCam(0.25f, 0.25f, 0.25f);

		StartCoroutine(SpawnSmoke());
		Destroy(gameObject, 0.5f);
	}

	/// <summary>
	/// Smoke appears at 0.35 s, before the destroy at 0.5 s also ends this coroutine.
	/// </summary>
	IEnumerator SpawnSmoke() {
		yield return new WaitForSeconds(.35f);
		GameObject currentSmoke = Instantiate(bombSmoke, transform.position, Quaternion.identity);
		Destroy(currentSmoke.gameObject, .7f);
	}

}
