/*
 * Flies a pig left at a fixed height, bobbing while it carries a crate. It drops the crate once x
 * reaches 5, then climbs straight up until it is destroyed at y 8.
 */
using UnityEngine;

public class FlyingPig : MonoBehaviour 
{
	public GameObject[] crates;
	public Transform carryPoint;
	public float verticalMovementRange;
	public float movementSpeed;
	
	private GameObject currentPowerUp;
	private float yPosition = 3.5f;
	private float verticalMovement = 1;
	private bool loaded = true;
	
	void Start()
	{
		transform.position = new Vector2(transform.position.x, yPosition);
		
		TakeCrate();
	}

	void Update () 
	{	
		if (transform.position.x <= 5f && loaded)
		{
			loaded = false;
			DropCrate();
		}
		
		if(transform.position.y >= 8f)
		{
			Destroy(gameObject);
		}
	}
	
	void FixedUpdate()
	{
		if(loaded)
		{
			if (transform.position.y > yPosition + verticalMovementRange)
			{
				verticalMovement = -1;
			}
			else if (transform.position.y < yPosition - verticalMovementRange)
			{
				verticalMovement = 1;
			}
		}
		else
		{
			verticalMovement = 1;
		}
		
		transform.Translate (new Vector3 (-1, verticalMovement, 0) * Time.deltaTime * movementSpeed);
	}
	
	private void DropCrate()
	{
		if(currentPowerUp != null)
		{
			currentPowerUp.transform.parent = null;
			currentPowerUp = null;
		}
	}
	
	private void TakeCrate()
	{
		int crateType = 1;

		// Crate 0 is chosen only when fewer than 10 pigs remain and the wave is 1, 11, 21 and so
		// on, where (wave−1) % 10 is 0. For example, wave 11 with 7 pigs gives crate 0; otherwise
		// crate 1.
		if (GamedataController.gamedataController.currentPigs < 10 && (GamedataController.gamedataController.currentWave-1) % 10 == 0)
		{
			crateType = 0;
		}
		else
		{
			crateType = 1;
		}

		currentPowerUp = Instantiate(crates[crateType], transform.position, Quaternion.identity);
		currentPowerUp.transform.parent = transform;
		currentPowerUp.transform.position = carryPoint.position;
	}
}
