/*
 * Moves an axe projectile along its local right axis each physics step while spinning its sprite.
 * It is destroyed once it leaves the play area, and on touching an environment, enemy or boss
 * collider it spawns an explosion that inherits its damage.
 */
using UnityEngine;

public class AxeplodingAxe : MonoBehaviour
{
	public GameObject audioPlayer;
	
	public GameObject sprite;
	public Sprite spriteNormal;
	
	public GameObject explosion;
	public float rotationSpeed;
	public float movementSpeed;
	public int damage;
	
	public Vector2 target;
	private Vector3 direction;
	
	void Start()
	{
		sprite.GetComponent<SpriteRenderer>().sprite = spriteNormal;
	
		direction = new Vector3(target.x, target.y, 0) - new Vector3(transform.position.x, transform.position.y, 0);
		direction.Normalize();
	}

	void FixedUpdate() 
	{
		transform.Translate((Vector2.right) * movementSpeed);
	}

	void CheckPosition() 
	{
		// Only the left, right and top edges are checked; there is no lower limit.
		if ((transform.position.x > 10.5f) || (transform.position.x < -10.5f) || (transform.position.y > 6.5f))
		{
			Destroy(gameObject);
		}
	}
	
	void Update()
	{
		  if (Time.timeScale>0)
		  {
			 sprite.transform.Rotate (new Vector3(0, 0, rotationSpeed));
		  }
		CheckPosition();
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.tag == "Enviorment" || collider.tag == "Enemy" || collider.tag == "Boss")
		{
			Explode();
		}
	}
	
	private void Explode()
	{
		GameObject currentBomb = Instantiate(explosion, new Vector2(transform.position.x, transform.position.y), Quaternion.identity);
		// Damage is handed to the explosion before this axe is destroyed; the explosion, not the
		// axe, hurts what it overlaps.
		currentBomb.GetComponent<Axeplosion>().damage = damage;
		
		Destroy(gameObject);
	}
}
