/*
 * Sets its Text to the German string when the preferred language is German, and to the English one
 * otherwise. UpdateLanguage must be called again after a language change.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextLanguages : MonoBehaviour 
{
	public string english;
	public string german;

	void Start () 
	{
		UpdateLanguage();
	}

	public void UpdateLanguage ()
	{
		if(GamePreferencesController.gamePreferencesController.language == SystemLanguage.German)
		{
			GetComponent<Text>().text = german;
		}
		else
		{
			GetComponent<Text>().text = english;
		}
	}

	void Update () 
	{

	}
}
