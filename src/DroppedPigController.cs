using UnityEngine;

/// <summary>
/// A pig off the stack: it falls to its ground height, lands, and walks back to the pig stack,
/// unless a carrier holds it.
/// </summary>
public class DroppedPigController : MonoBehaviour {

	public Rigidbody2D rBody;
	public Collider2D coll;

	public float groundHeight;
	public float movementSpeed;
	// A pig new to the game, as the bonus pig crate brings, walks to the stack at once.
	public bool forceWalkBack;

	// Carriers set the collider and body right after Instantiate, so they are fetched in Awake.
	void Awake () {
		rBody = GetComponent<Rigidbody2D>();
		coll = GetComponent<Collider2D>();
	}

	void Start () {
		if(forceWalkBack){
			GamedataController.gamedataController.currentPigs++;
		}
	}

	void Update () {
		if(transform.parent != null)
			return;

		// Landed pigs are kinematic; only those can be grabbed.
		if(!rBody.isKinematic && transform.position.y <= groundHeight){
			transform.position = new Vector2(transform.position.x, groundHeight);
			rBody.isKinematic = true;
		}

		if(rBody.isKinematic || forceWalkBack){
			float direction = transform.position.x > 0 ? -1 : 1;
			transform.Translate(new Vector3(direction, 0, 0) * Time.deltaTime * movementSpeed);
		}
	}

	void OnTriggerEnter2D(Collider2D collider){
		if(collider.tag == "Pigstack" && transform.parent == null){
			collider.GetComponent<PigStackController>().AddPigs(1);
			Destroy(gameObject);
		}
	}

	public GameObject PickUp(GameObject carrier, Transform carryPoint){
		rBody.isKinematic = true;
		coll.enabled = false;
		transform.parent = carrier.transform;
		transform.position = carryPoint.position;
		return gameObject;
	}
}
