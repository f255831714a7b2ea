/*
 * Moves a thrown axe in a straight line toward a target, spins its sprite and handles what it
 * hits. Start picks the sprite, doubles damage for critical throws, scales big axes and plays a
 * throw sound; after that FixedUpdate moves it until a bounce hands it to physics. Each accepted
 * enemy hit raises a counter that multiplies damage, then the axe bounces off under gravity.
 * Ground hits leave a stuck axe and destroy this one, and bombs are set off.
 */
using UnityEngine;

public class AxeController : MonoBehaviour {

	private Rigidbody2D rbody;
	private Vector3 direction;

	public GameObject audioPlayer;
	public GameObject sprite;
	public GameObject axeStuck;
	public Sprite spriteNormal;
	public Sprite spriteCrit;
	public GameObject grassParticles;
	public float rotationSpeed;
	public float movementSpeed;
	public bool isCritical;
	public int damage;
	public Vector2 target;
	public bool bigAxes;
	public bool bounceBack;
	public bool bounce;

	public AudioClip[] hitSounds;
	public AudioClip[] hitArmorSounds;
	public AudioClip[] throwSounds;
	public AudioClip[] comboSounds;

	/// <summary>
	/// Counts down after each enemy hit, and a new hit counts only while it is zero, so
	/// timeBetweenHits stops one contact from scoring repeatedly.
	/// </summary>
	private float damageInflictedTimer;
	public float timeBetweenHits;

	/// <summary>
	/// Enemy hits scored by this axe; damage passed on is damage times this, so a second hit with
	/// damage 10 deals 20.
	/// </summary>
	private int hitCounter;

	// Use this for initialization
	void Start () {
		rbody = GetComponent<Rigidbody2D>();

		if(bigAxes){
			transform.localScale = new Vector3(6,6,0);
		}

		if(!isCritical){
			sprite.GetComponent<SpriteRenderer>().sprite = spriteNormal;
		}else{
			sprite.GetComponent<SpriteRenderer>().sprite = spriteCrit;
			damage = damage * 2;
		}

		// The unit direction is fixed once here from spawn point to target, ignoring z, so later
		// changes to target don't steer the axe.
		direction = new Vector3 (target.x, target.y, 0.0f) - new Vector3(transform.position.x, transform.position.y, 0);
		direction.Normalize();

		// Axes spawned left of x = 0 are mirrored horizontally.
		if(transform.position.x < 0){
			Vector3 theScale = new Vector3(transform.localScale.x*-1, transform.localScale.y, transform.localScale.z);
			transform.localScale = theScale;
		}

		GameObject audioplayer = Instantiate(audioPlayer, transform.position, Quaternion.identity);
		audioplayer.GetComponent<AudioController>().PlaySound(throwSounds[Random.Range(0, throwSounds.Length)], 0.4f);
	}
	

	void Update () {
		if(damageInflictedTimer > 0){
			damageInflictedTimer -= Time.deltaTime;
		}
		if(damageInflictedTimer <= 0){
			damageInflictedTimer = 0;
		}

		// The spin is per frame, not scaled by deltaTime, and stops only at a timeScale of exactly
		// zero.
		if(Time.timeScale > 0)
			sprite.transform.Rotate (new Vector3(0, 0, rotationSpeed));
		
		CheckPosition();
	}

	void FixedUpdate(){
		// Straight travel stops once either bounce flag is set, leaving the Rigidbody2D to move
		// the axe.
		if(!bounceBack && !bounce)
			transform.Translate(direction * Time.deltaTime * movementSpeed);
	}

	private void CheckPosition(){
		// There is no lower bound here; the axe leaves at x beyond ±10.5 or y above 6.5, and
		// ground contact handles falling.
		if(transform.position.x > 10.5f || transform.position.x < -10.5f || transform.position.y > 6.5){
			Destroy (gameObject);
		}
	}

	void OnTriggerEnter2D(Collider2D collider){
		//If an axe flies against a bolt, it bounces back
		if(collider.tag == "Bolt"){
			collider.GetComponent<Bolt>().BounceBack();
		}

		//If the axe hits the earth, particles and sound is spawned and it gets destroyed
		if(collider.tag == "Enviorment"){
			GameObject axesticking = Instantiate(axeStuck, transform.position, Quaternion.identity);
			if(bigAxes){
				axesticking.transform.localScale = new Vector3(6,6,0);
			}
			GameObject dmgParticles = Instantiate(grassParticles, transform.position, Quaternion.identity);
			Destroy (dmgParticles, 1f);
			if(bigAxes){
				CameraEffectController.camEffectController.ShakeCam(0.15f, 0.04f, 0.5f);
				GameObject audioplayer = Instantiate(audioPlayer, transform.position, Quaternion.identity);
				audioplayer.GetComponent<AudioController>().PlaySound(hitSounds[Random.Range(0, hitSounds.Length)], 0.5f);
			}else{
				CameraEffectController.camEffectController.ShakeCam(0.15f, 0.02f, 0.5f);
				GameObject audioplayer = Instantiate(audioPlayer, transform.position, Quaternion.identity);
				audioplayer.GetComponent<AudioController>().PlaySound(hitSounds[Random.Range(0, hitSounds.Length)], 0.15f);
			}
			
			Destroy (gameObject);
		}

		//If the axe hits an enemys, particles and sound is spawned, the enemy is damaged, and the axe either bounces or bounces back
		if(collider.tag == "Enemy" || collider.tag == "Boss"){
			// Hits arriving during the timeBetweenHits window are ignored entirely, including
			// sound and bounce.
			if(damageInflictedTimer == 0){
				hitCounter++;

				Vector3 pos = transform.position;

				// Armored enemies first knock the axe backwards; the regular bounce still follows
				// below.
				if(collider.GetComponent <EnemyController>() && collider.GetComponent <EnemyController>().armor){
					BounceBack(collider.transform.position, transform.position + new Vector3 (0, Random.Range(0f, 0.75f), 0));
				}

				GameObject audioplayer = Instantiate(audioPlayer, transform.position, Quaternion.identity);
				if(bigAxes){
					CameraEffectController.camEffectController.ShakeCam(0.15f, 0.05f, 0.5f);
					CameraEffectController.camEffectController.Freeze(0.07f);
					audioplayer.GetComponent<AudioController>().PlaySound(hitSounds[Random.Range(0, hitSounds.Length)], 0.8f);
				}else{
					CameraEffectController.camEffectController.ShakeCam(0.15f, 0.025f, 0.5f);
					if(isCritical)
						CameraEffectController.camEffectController.Freeze(0.07f);
					else
						CameraEffectController.camEffectController.Freeze(0.02f);

					if(collider.GetComponent <EnemyController>() && collider.GetComponent <EnemyController>().armor){
						audioplayer.GetComponent<AudioController>().PlaySound(hitArmorSounds[Random.Range(0, hitArmorSounds.Length)], 0.25f);
					}else{
						audioplayer.GetComponent<AudioController>().PlaySound(hitSounds[Random.Range(0, hitSounds.Length)], 0.5f);
					}

				}

				// The combo sound starts from the second hit.
				if(hitCounter > 1){
					GameObject audiocomboplayer = Instantiate(audioPlayer, transform.position, Quaternion.identity);
					audiocomboplayer.GetComponent<AudioController>().PlaySound(comboSounds[Random.Range(0, comboSounds.Length)], 0.3f);
				}

				if(collider.GetComponent <EnemyController>()){
					collider.GetComponent <EnemyController>().hitcounter = hitCounter;
					collider.GetComponent <EnemyController>().GetDamage(damage * hitCounter, pos, isCritical);
				}else if(collider.GetComponent <AirShip>()){
					collider.GetComponent <AirShip>().GetDamage(damage * hitCounter, pos, isCritical);
				}else if(collider.GetComponent <PigOMatGobo>()){
					collider.GetComponent <PigOMatGobo>().GetDamage(damage * hitCounter, pos, isCritical);
					// PigOMat targets destroy the axe right after taking damage.
					Destroy(gameObject);
				}else if(collider.GetComponent <PigOMatBasket>()){
					collider.GetComponent <PigOMatBasket>().GetDamage(damage * hitCounter, pos, isCritical);
					Destroy(gameObject);
				}
				
				damageInflictedTimer = timeBetweenHits;

				Bounce();
				
			}
		}

		//If a axe hits a bomb, is explodes
		if(collider.tag == "Bomb" && !bounce && !bounceBack){
			collider.GetComponent<BombController>().Explode();
			Destroy (gameObject);
		}
	}

	//Make the axe bounce off either to the left or right
	private void Bounce(){
		bounce = true;
		if(rbody){
			rbody.gravityScale = 1.4f;
			// The bounce goes outward, to the right on the right half and to the left on the left
			// half, with an upward force of 240 against a sideways force of 400.
			if(transform.position.x >= 0){
				rbody.AddForceAtPosition(new Vector2(1f, .6f) * 400, transform.position, ForceMode2D.Force);
			}else{
				rbody.AddForceAtPosition(new Vector2(-1f, .6f) * 400, transform.position, ForceMode2D.Force);
			}
		}else{
			// Without a Rigidbody2D the axe can't bounce, so it is removed instead.
			Destroy (gameObject);
		}
	}

	//The axe bound backwards
	private void BounceBack(Vector2 from, Vector2 to){
		bounceBack = true;

		if(rbody){
			rbody.gravityScale = 1.4f;
			rbody.AddForce (from - to * 80, ForceMode2D.Force);
		}
	}

}
