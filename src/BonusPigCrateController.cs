/*
 * Controls a crate that starts falling once detached and lands when it reaches y -4.75. On landing
 * it plays smoke and a sound, freezes its body and opens. Opening swaps the sprite, spawns a pig
 * at y -2 that is told to walk back, and destroys the crate three seconds later.
 */
using UnityEngine;

public class BonusPigCrateController : MonoBehaviour {

	public GameObject audioPlayer;
	public AudioClip hitGroundSound;
	public GameObject smoke;
	public GameObject droppedPig;
	public Sprite openCrate;

	private bool closed = true;
	private SpriteRenderer spriteRenderer;
	private Rigidbody2D rBody;


	// Use this for initialization
	void Start () {
		rBody = GetComponent<Rigidbody2D>();
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	

	void Update () {
		if(gameObject.transform.parent == null && rBody.gravityScale == 0 && closed){
			rBody.gravityScale = 1;
		}
		// Open clears closed, which keeps the landing effects and pig spawn from repeating on
		// later frames while the crate stays below the line.
		if(transform.position.y <= -4.75f && closed){
			GameObject smokeEffect = Instantiate(smoke, new Vector2(transform.position.x, transform.position.y + 0.4f), Quaternion.identity);
			Destroy(smokeEffect.gameObject, .7f);

			GameObject audioplayer = Instantiate(audioPlayer, transform.position, Quaternion.identity);
			audioplayer.GetComponent<AudioController>().PlaySound(hitGroundSound, 1);
			
			rBody.isKinematic = true;

			Open();
		}
	}

	void Open(){
		closed = false;
		spriteRenderer.sprite = openCrate;
		GameObject pig = Instantiate(droppedPig, new Vector2(transform.position.x, -2), Quaternion.identity);
		pig.GetComponent<DroppedPigController>().forceWalkBack = true;

		Destroy (gameObject, 3);
	}
}
