/*
 * Works like Music but for sound volume: the slider starts at the stored value, and UpdateVolume
 * writes it back.
 */
using UnityEngine;
using UnityEngine.UI;

public class Volume : MonoBehaviour 
{
	void Start () 
	{
		GetComponent<Slider>().value = GamePreferencesController.gamePreferencesController.soundVolume;
	}

	void Update () 
	{
		
	}

	public void UpdateVolume ()
	{
		GamePreferencesController.gamePreferencesController.soundVolume = GetComponent<Slider>().value;
	}
}
