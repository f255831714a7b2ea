/*
 * Holds the loading screen for a fixed two seconds, then loads the scene named in lvlName.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingStartGame : MonoBehaviour 
{
	private bool loading = false;
	
	string lvlName = "Game";

	void Start () 
	{
		StartCoroutine(LoadLevel());
	}

	IEnumerator LoadLevel () 
	{
		yield return new WaitForSeconds(2.0f);
		SceneManager.LoadScene(lvlName);
	}
}
