/*
 * Handles damage to one part of the PigOMat2000 boss. Each hit sometimes plays a sound, triggers a
 * hit animation, flashes the sprite red for 0.075 s and subtracts from the machine's health,
 * refreshing the boss bar and calling the machine's Die at zero or below.
 */
using UnityEngine;

public class PigOMatGobo : MonoBehaviour 
{
	public GameObject pigOMat;
	
	Animator anim;
	SpriteRenderer spriteRenderer;
	
	protected float flashResetTimer;
	public AudioClip[] getDamageSounds;
	public GameObject audioPlayer;

	void Start()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
		anim = GetComponent<Animator>();
	}
	
	void Update() 
	{
		if (flashResetTimer > 0)
		{
			flashResetTimer -= Time.deltaTime;
		}
		if (flashResetTimer <= 0)
		{
			flashResetTimer = 0;
			spriteRenderer.color = new Color(1,1,1);
		}
	}
	
	public virtual void GetDamage(int value, Vector3 contact, bool crit = false)
	{
		int random = Random.Range(0,11);
		// Random.Range(0,11) yields 0 to 10, so a hurt sound plays on 3 of 11 hits.
		if (random <= 2)
		{
		GameObject currentAudio = Instantiate(audioPlayer, transform.position, Quaternion.identity);
		currentAudio.GetComponent<AudioController>().PlaySound(getDamageSounds[Random.Range(0,getDamageSounds.Length)], 0.5f);
		}
	
		anim.SetTrigger("gotHit");
	
		pigOMat.GetComponent<PigOMat2000>().currentHealth -= value;
		DamageFlash();
		
		GUIControllerGame.guiControllerGame.BossBarFill(pigOMat.GetComponent<PigOMat2000>().currentHealth, pigOMat.GetComponent<PigOMat2000>().initialHealth);
		
		// Die is called again on each later hit while health stays at or below zero.
		if (pigOMat.GetComponent<PigOMat2000>().currentHealth <= 0)
		{
			pigOMat.GetComponent<PigOMat2000>().Die();
		}
	}
	
	public void DamageFlash()
	{
		spriteRenderer.color = new Color32 (255,125,125, 255);
		flashResetTimer = 0.075f;
	}
}
