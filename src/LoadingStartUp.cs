/*
 * Loads preferences, highscores and any save into the singletons. It then opens the main menu
 * after four seconds or at the first key press, whichever comes first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingStartUp : MonoBehaviour 
{
    private string lvlName = "MainMenu";
	
	void Start () 
	{
        GamePreferencesController.gamePreferencesController.LoadPreferences();
        GamedataController.gamedataController.LoadHighscoreData();
		GamedataController.gamedataController.LoadSavegameData();
		StartCoroutine(AutoLoad());
	}
	
	void Update () 
	{
		if(Input.anyKeyDown)
		{
			LoadLevel();
		}
	}

	IEnumerator AutoLoad () 
	{
		yield return new WaitForSeconds(4.0f);
		LoadLevel();
	}

	void LoadLevel () 
	{
		Application.LoadLevel(lvlName);
    }
}
