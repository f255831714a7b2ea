/*
 * Runs an explosion as soon as it starts: it plays a random explosion clip through a spawned audio
 * object, shakes the camera, schedules a smoke puff and destroys itself after half a second. While
 * it is alive, its trigger damages enemies and bosses by the damage value set by whatever spawned
 * it.
 */
using System.Collections;
using UnityEngine;

public class Axeplosion : MonoBehaviour
{
	public GameObject bombSmoke;
	public GameObject audioPlayer;
	public AudioClip[] explosions;
	public int damage;

	void Start()
	{
		Explode();
	}
	
	private void Explode()
	{
		GameObject currentAudio = Instantiate(audioPlayer, transform.position, Quaternion.identity);
		currentAudio.GetComponent<AudioController>().PlaySound(explosions[Random.Range(0, explosions.Length)], 0.2f);
		
		CameraEffectController.camEffectController.ShakeCam(0.25f, 0.25f, 0.25f);
		
		StartCoroutine(SpawnSmoke());
		
		// The smoke coroutine fires at 0.35 s, before this object goes at 0.5 s; a coroutine stops
		// along with its object.
		Destroy(gameObject, 0.5f);
	}
	
	IEnumerator SpawnSmoke()
	{
		yield return new WaitForSeconds(0.35f);
		
		GameObject currentSmoke = Instantiate(bombSmoke, transform.position, Quaternion.identity);
		Destroy(currentSmoke.gameObject, 0.7f);
	}
	
	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.tag == "Enemy")
		{
			Vector3 contact = transform.position;
			// axeplodeGain is zeroed before the damage call, and only for enemies and the airship.
			collider.GetComponent<EnemyController>().axeplodeGain = 0;
			collider.GetComponent<EnemyController>().GetDamage(damage, contact);
		}
		if (collider.tag == "Boss")
		{
			Vector3 contact = transform.position;

			if (collider.GetComponent<AirShip>())
			{
				collider.GetComponent<AirShip>().axeplodeGain = 0;
				collider.GetComponent<AirShip>().GetDamage(damage, contact);
			}
			else if (collider.GetComponent<PigOMatGobo>())
			{
				collider.GetComponent<PigOMatGobo>().GetDamage(damage, contact);
			}
			else if (collider.GetComponent<PigOMatBasket>())
			{
				collider.GetComponent<PigOMatBasket>().GetDamage(damage, contact);
			}
		}
	}
}
