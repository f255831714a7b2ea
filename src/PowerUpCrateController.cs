using UnityEngine;

/// <summary>
/// Boost crate: falls once free, lands at y -4.75 and, hit by an axe, opens into one of its
/// power-ups. Goblins can carry a landed crate off.
/// </summary>
public class PowerUpCrateController : MonoBehaviour {

	public Rigidbody2D rBody;
	public bool canBeOpened;

	public GameObject audioPlayer;
	public AudioClip hitGroundSound;
	public GameObject smoke;
	public Sprite openCrate;
	public GameObject[] powerUps;

	private SpriteRenderer spriteRenderer;

	void Start () {
		rBody = GetComponent<Rigidbody2D>();
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	void Update () {
		if(transform.parent != null || rBody.isKinematic)
			return;

		// Hung on a flyer it waits with no gravity; once free it falls.
		if(rBody.gravityScale == 0){
			rBody.gravityScale = 1;
		}

		if(transform.position.y <= -4.75f){
			GameObject smokeEffect = Instantiate(smoke, new Vector2(transform.position.x, transform.position.y + 0.4f), Quaternion.identity);
			Destroy(smokeEffect.gameObject, .7f);

			GameObject audioplayer = Instantiate(audioPlayer, transform.position, Quaternion.identity);
			audioplayer.GetComponent<AudioController>().PlaySound(hitGroundSound, 1);

			// It rests at the landing height, where the goblins walk by.
			transform.position = new Vector2(transform.position.x, -4.75f);
			rBody.isKinematic = true;
			canBeOpened = true;
		}
	}

	void OnTriggerEnter2D(Collider2D collider){
		if(collider.tag == "Projectile" && canBeOpened){
			canBeOpened = false;
			spriteRenderer.sprite = openCrate;
			Instantiate(powerUps[Random.Range(0, powerUps.Length)], transform.position, Quaternion.identity);
			Destroy(gameObject, 1);
		}
	}

	public GameObject PickUp(GameObject carrier, Transform carryPoint){
		canBeOpened = false;
		rBody.isKinematic = true;
		transform.parent = carrier.transform;
		transform.position = carryPoint.position;
		return gameObject;
	}
}
