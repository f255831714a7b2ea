using UnityEngine;

/// <summary>
/// The body of a killed flying goblin: drifts in its direction while it falls and goes at the ground
/// or off screen.
/// </summary>
public class FallingGoboController : MonoBehaviour
{
	public int direction;
	public float movementSpeed;

	void FixedUpdate()
	{
		transform.Translate(new Vector3(direction, 0, 0) * Time.deltaTime * movementSpeed);
	}

	void Update()
	{
		if (transform.position.y <= -4.75f || transform.position.x > 14f || transform.position.x < -14f)
		{
			Destroy(gameObject);
		}
	}
}
