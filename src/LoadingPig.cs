/*
 * Walks a loading-screen pig back and forth along x between 3.77 and 8.3. At either edge it
 * reverses direction and mirrors its scale, while the walk animation keeps playing.
 */
using UnityEngine;

public class LoadingPig : MonoBehaviour
{
	private Animator anim;

	private float movementSpeed = 2.0f;
	private int movementDirection = -1;

	void Start () 
	{
		anim = GetComponent<Animator>();
		anim.SetBool("isWalking", true);
	}
	
	void Update () 
	{
		
	}

	void FixedUpdate ()
	{
		if(transform.position.x >= 8.3f || transform.position.x <= 3.77f)
		{
			Flip();
		}

		transform.Translate(new Vector3(movementDirection,0,0) * Time.deltaTime * movementSpeed);
	}

	void Flip ()
	{
		movementDirection = movementDirection * (-1);
		Vector3 tmpScale = transform.localScale;
		tmpScale.x *= (-1);
		transform.localScale = tmpScale;
	}

}
