/*
 * Plays one clip through the object's AudioSource at a volume scaled by the global sound volume,
 * then destroys the object once the clip's length has passed.
 */
using UnityEngine;

public class AudioController : MonoBehaviour{

	private AudioSource audioSrc;

	void Start(){
	}

	public void PlaySound(AudioClip currentClip, float volume=1){
		audioSrc = GetComponent<AudioSource>();
		audioSrc.clip = currentClip;
		audioSrc.volume = volume * GamePreferencesController.gamePreferencesController.soundVolume;
		audioSrc.Play();
		Destroy(gameObject, audioSrc.clip.length);
	}
}
