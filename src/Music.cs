/*
 * Binds a slider to the stored music volume: the slider starts at the saved value, and UpdateMusic
 * writes it back.
 */
using UnityEngine;
using UnityEngine.UI;

public class Music : MonoBehaviour 
{
	void Start () 
	{
		GetComponent<Slider>().value = GamePreferencesController.gamePreferencesController.musicVolume;
	}

	void Update () 
	{
		
	}

	public void UpdateMusic ()
	{
		GamePreferencesController.gamePreferencesController.musicVolume = GetComponent<Slider>().value;
	}
}
