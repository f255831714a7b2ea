/*
 * Keeps one instance in a static field and destroys later duplicates. Unlike GamedataController,
 * it does not mark itself to survive scene loads.
 */
using UnityEngine;

public class UISoundController : MonoBehaviour 
{
	public static UISoundController uiSoundController;
	
	void Awake () 
	{
		Singelton();
	}

	void OnLevelWasLoaded() 
	{
		Singelton();
	}

	private void Start () 
	{

	}

	private void Singelton ()
	{
		if (uiSoundController == null)
		{
			uiSoundController = this;
		}
		else if (uiSoundController != this)  
		{
			Destroy(gameObject);
		}
	}
}
