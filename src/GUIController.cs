/*
 * Runs the main menu. On start it reloads the save and highscore files through the shared
 * GamedataController, then tints the continue label if a save exists, shows or hides the highscore
 * and fills in the version. Its public methods act as button handlers that load scenes, open the
 * highscore page or quit.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIController : MonoBehaviour 
{
	public Button 	btnContinue;
	public Text		txtContinue;
	public Button 	btnNewGame;
	public Button		btnOptions;
	public Text 		txtHighscore;
    public Text version;

    // Address of the online highscore board's page.
    public string onlineHighscoreUrl = "http://game-scores.example/highscores.php";

	/// <summary>
	/// Reloads both files on every scene load so the singleton matches disk, but unlike Start it
	/// does not refresh the labels.
	/// </summary>
	void OnLevelWasLoaded() 
	{
		GamedataController.gamedataController.LoadSavegameData();
		GamedataController.gamedataController.LoadHighscoreData();
	}

	void Start () 
	{
		GamedataController.gamedataController.LoadSavegameData();
		GamedataController.gamedataController.LoadHighscoreData();

        CheckContinue();
        SetHighscore();
        SetVersion();
    }

    private void SetVersion()
	{
		version.text = GamedataController.gamedataController.version;
	}

    public void OnlineHighscore()
    {
        Application.OpenURL(onlineHighscoreUrl);
    }

    /// <summary>
    /// Only recolors the label and leaves the button itself clickable; ContinueGame checks the same
    /// flag before loading.
    /// </summary>
    void CheckContinue ()
	{
		if (GamedataController.gamedataController.continueGame) 
		{
			txtContinue.color = new Color(118/255f, 100/255f, 140/255f);
		}
	}

	/// <summary>
	/// A highscore of zero or less hides the label. With no data.gd file, currentHighscore keeps
	/// its field default of 0.
	/// </summary>
	void SetHighscore ()
	{
		if (GamedataController.gamedataController.currentHighscore > 0) 
		{
			txtHighscore.gameObject.SetActive(true);
			txtHighscore.text = "Highscore: " + GamedataController.gamedataController.currentHighscore;
		}
		else
		{
			txtHighscore.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Deletes the save and resets every run field to defaults before loading, so the new run
	/// starts at wave 1 with 10 health and 5 pigs.
	/// </summary>
	public void StartNewGame ()
	{
		GamedataController.gamedataController.ResetSavegameData();
		Application.LoadLevel("LoadingStartGame");
	}

	public void ContinueGame ()
	{
		if (GamedataController.gamedataController.continueGame) 
		{
			Application.LoadLevel("LoadingStartGame");
		}
	}

	public void ShowHighscore ()
	{

	}

	public void ShowOptions ()
	{
		Application.LoadLevel("Options");
	}
	
	public void QuitGame ()
	{
		Application.Quit();
	}
}
