/*
 * Runs the game-over screen. Start reads the final score and previous highscore, chooses German or
 * English text, saves a beaten highscore and resets the savegame. After a quarter-second delay,
 * Update counts the displayed score up to the final one. It then shows the retry and quit buttons,
 * and the upload button when the score is positive. Uploading stores the nickname in preferences
 * before sending the score.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GUIControllerGameOver : MonoBehaviour {

	private int currentScore;
	private int lastHighscore;

	private int currentCountUp;

	private bool startCount;

	public Text scoreText;
	public Text score;

	public string newHighscoreGerman;
	public string newHighscoreEnglish;

	public string noHighscoreGerman;
	public string noHighscoreEnglish;

	public GameObject uploadPanel;
	public Button uploadCancel;
	public Button uploadSend;
	public Text inputNickname;

	public GameObject btnTryAgain;
	public GameObject btnQuit;
	public GameObject btnUpload;

	// Use this for initialization
	void Start () {
		currentScore = GamedataController.gamedataController.currentPlayerScore;
		lastHighscore = GamedataController.gamedataController.currentHighscore;
		
		if(GamePreferencesController.gamePreferencesController.language == SystemLanguage.German)
			scoreText.text = noHighscoreGerman;
		else
			scoreText.text = noHighscoreEnglish;
		
		// Only a strictly higher score counts; a tie keeps the no-highscore text.
		if(currentScore > lastHighscore){
			GamedataController.gamedataController.currentHighscore = currentScore;
			GamedataController.gamedataController.SaveHighscoreData();
			if(GamePreferencesController.gamePreferencesController.language == SystemLanguage.German)
			scoreText.text = newHighscoreGerman;
		else
			scoreText.text = newHighscoreEnglish;
		}
		
		// The reset comes after both scores were copied into fields, which the rest of the screen
		// uses.
		GamedataController.gamedataController.ResetSavegameData();
		
		StartCoroutine(StartCount());
	}
	
	IEnumerator StartCount(){
		yield return new WaitForSeconds(0.25f);
		startCount = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(startCount && currentCountUp < currentScore){
			CountUpScores();
		}
		
		if(startCount && currentCountUp >= currentScore){
			btnTryAgain.SetActive(true);
			btnQuit.SetActive(true);
			if(currentScore > 0){
				btnUpload.SetActive(true);
			}
		}
	}
	
	void CountUpScores(){
		// Steps by 100 while more than 110 below, then by 1, so it never overshoots; 250 shows
		// 100, 200, then 201 through 250.
		if(currentCountUp < currentScore-110)
			currentCountUp += 100;
		else
			currentCountUp++;
		
		score.text = currentCountUp.ToString();
	}
	
	public void BackToMain(){
		Application.LoadLevel("MainMenu");
	}
	
	public void TryAgain(){
		Application.LoadLevel("LoadingStartGame");
	}
	
	public void ShowUploadPanel(){
		uploadPanel.SetActive(true);
		// Prefills the nickname only when one is already stored.
		if(GamePreferencesController.gamePreferencesController.playername != string.Empty){
			inputNickname.text = GamePreferencesController.gamePreferencesController.playername;
		}
	}
	
	public void CloseUploadPanel(){
		uploadPanel.SetActive(false);
	}
	
	public void UploadHighscore(){
		GamePreferencesController.gamePreferencesController.playername = inputNickname.text;
		GamePreferencesController.gamePreferencesController.UpdatePreferences();
		
		GamedataController.gamedataController.TryUploadingHighscores(currentScore);
	}
}
