using UnityEngine;

/// <summary>
/// The empty jetpack of a killed flying goblin: flies on at its height and speed and goes past x ±14.
/// </summary>
public class JetpackController : MonoBehaviour
{
	private float movementSpeed;
	private int direction;

	public void Init(float yPosition, float movementSpeed, int direction)
	{
		transform.position = new Vector2(transform.position.x, yPosition);
		this.movementSpeed = movementSpeed;
		this.direction = direction;
	}

	void FixedUpdate()
	{
		transform.Translate(new Vector3(direction, 0, 0) * Time.deltaTime * movementSpeed);
	}

	void Update()
	{
		if (transform.position.x > 14f || transform.position.x < -14f)
		{
			Destroy(gameObject);
		}
	}
}
