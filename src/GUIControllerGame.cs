/*
 * Drives the in-game HUD as one persistent instance reached through the static guiControllerGame
 * field. Other code pushes values in: WaveController sets the wave bar target, the announcements
 * and the boss bar, and UpdateUI pulls score, wave, pig count and multiplier from
 * GamedataController. Each frame, Update eases the wave bar toward its target, drains a running
 * power-up cooldown and polls the game-over flag. Coroutines clear timed messages, and the pause
 * methods stop game time and swap the HUD for the pause panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class GUIControllerGame : MonoBehaviour {

	/// <summary>
	/// Set by the first instance to wake; later copies destroy themselves, so callers reach the one
	/// surviving HUD.
	/// </summary>
	public static GUIControllerGame guiControllerGame;

	public Text score;
	public Text multiplier;
	public Text pigStack;
	public Image pigStackIcon;
	public Text wave;
	public Text waveLable;
	public Text announcment;
	public Image pauseIcon;
	public Image waveStatusBar;
	public GameObject waveBar;
	public GameObject pausePanel;
	public GameObject powerUpCooldown;

	public Image axeplodeBar;
	public GameObject axeplodeBarGameObject;

	public GameObject checkpoint;

	public Text powerUpInfo;

    public Image axeplodeIcon;
    public Sprite axeplodeIconColor;
    public Sprite axeplodeIconGreyscale;

	public GameObject bossBar;
	public Image bossBarFilled;

	public float enemiesThisWave;
	public float enemiesThisWaveLeft;

	/// <summary>
	/// Target fill for the wave bar, from 0 to 1, set by UpdateWaveStatusBar; Update moves the bar
	/// toward it while scrollingTo is true.
	/// </summary>
	private float scrollTo;
	private bool scrollingTo;
	/// <summary>
	/// Total length of the current power-up cooldown; together with currentCooldownTimer, the
	/// seconds left, it gives the fill ratio.
	/// </summary>
	private float cooldownTimer;
	private float currentCooldownTimer;

    /// <summary>
    /// Once true, AxeplodeReady skips its announcement; nothing in this class sets it back to
    /// false.
    /// </summary>
    public bool axeplodeReadyMsg;

	/// <summary>
	/// Refreshes the text fields after a scene load, since the persistent HUD outlives the scene
	/// that filled it.
	/// </summary>
	void OnLevelWasLoaded() {
		UpdateUI ();
	}

	void Awake () {
		Singelton ();
		UpdateUI ();
        powerUpCooldown.SetActive(false);
	}

	/// <summary>
	/// Keeps the first instance across scene loads; any later copy destroys its own object.
	/// </summary>
	private void Singelton() {
		if (guiControllerGame == null) {
			DontDestroyOnLoad (this.gameObject);
			guiControllerGame = this;
		} else {
			if (guiControllerGame != this) {
				Destroy (this.gameObject);
			}
		}
	}

	public void ShowBossBar(bool show) {
		if (show) {
			bossBar.SetActive (true);
		} else {
			bossBar.SetActive (false);
		}
	}

	/// <summary>
	/// The fill is the health ratio, e.g. 300 of 1200 gives 0.25.
	/// </summary>
	public void BossBarFill(float current, float max) {
		float barFill = current / max;
		bossBarFilled.fillAmount = barFill;
	}

	// Update is called once per frame
	void Update () {
		// Compares at two decimals and steps the fill up by 0.025 or down by 0.01 per frame, so
		// going from 1.0 to 0.5 takes about 50 frames; once they match, scrolling stops.
		if (scrollingTo && Math.Round(waveStatusBar.fillAmount, 2) != Math.Round(scrollTo, 2)) {
			if (scrollTo > waveStatusBar.fillAmount) {
				waveStatusBar.fillAmount += 0.025f;
			} else {
				waveStatusBar.fillAmount -= 0.01f;
			}
		} else {
			scrollingTo = false;
		}
		// A cooldown counts down only while time remains; reaching zero leaves the panel visible
		// until StopPowerUpCooldown hides it.
		if (currentCooldownTimer > 0) {
			UpdatePowerUpCooldown ();
		} else if (currentCooldownTimer <= 0) {
			currentCooldownTimer = 0;
		}
		// Polled each frame, so once WaveController raises its flag the game-over text is written
		// over any other announcement.
		GameOver ();
	}

	private void GameOver() {
		if (WaveController.waveController.gameOver) {
			announcment.text = "GAME OVER!";
		}
	}

	public void Saving() {
		StartCoroutine (ShowSaveprocess ());
	}

	private IEnumerator ShowSaveprocess() {
		checkpoint.SetActive (true);
		yield return new WaitForSeconds (2.5f);
		checkpoint.SetActive (false);
	}

    /// <summary>
    /// Swaps in the colored icon on every call but shows the hint only on the first.
    /// </summary>
    public void AxeplodeReady()
    {
        axeplodeIcon.sprite = axeplodeIconColor;
        if(!axeplodeReadyMsg)
        {
            UpdateAnnouncment("Axeplode ready! Right click to use.", 3.5f);
            axeplodeReadyMsg = true;
        }
    }

    public void ResetAxeplodeReady()
    {
        axeplodeIcon.sprite = axeplodeIconGreyscale;
    }

    public void UpdateAxeplodeBar(float amount, float max) {
		axeplodeBar.fillAmount = amount / max;
	}

	/// <summary>
	/// Sets total and remaining time together and refills the child FillAmount image to full;
	/// Update then drains it.
	/// </summary>
	public void StartPowerUpCooldown(Sprite icon, float time) {
		cooldownTimer = time;
		currentCooldownTimer = time;
		powerUpCooldown.SetActive (true);
		powerUpCooldown.transform.FindChild ("FillAmount").GetComponent<Image>().fillAmount = 1.0f;
		powerUpCooldown.transform.FindChild ("FillAmount").transform.FindChild ("Icon").GetComponent<Image> ().sprite = icon;
	}

	public void UpdatePowerUpCooldown() {
		// The fill is remaining over total, e.g. 10 seconds with 2.5 gone gives 0.75; scaled
		// deltaTime means a pause freezes it.
		currentCooldownTimer -= Time.deltaTime;
		powerUpCooldown.transform.FindChild ("FillAmount").GetComponent<Image>().fillAmount = currentCooldownTimer / cooldownTimer;
	}

	public void StopPowerUpCooldown() {
		powerUpCooldown.SetActive (false);
	}

	public void UpdateWaveStatusBar(int coinsLeft, int coinsMax) {
		// Casts to float to avoid integer division: 12 of 40 coins left gives 0.3 rather than 0.
		scrollTo = (float)coinsLeft / (float)coinsMax;
		scrollingTo = true;
	}

	public void UpdateUI() {
		score.text = GamedataController.gamedataController.currentPlayerScore.ToString ();
		wave.text = GamedataController.gamedataController.currentWave.ToString ();
		pigStack.text = GamedataController.gamedataController.currentPigStack.ToString ();
		// The multiplier shows only above 1, e.g. 3 as x3; at 1 or less the field is blanked.
		if (GamedataController.gamedataController.currentMultiplier > 1) {
			multiplier.text = "x" + GamedataController.gamedataController.currentMultiplier;
		} else {
			multiplier.text = string.Empty;
		}
	}

	/// <summary>
	/// Countdown overload: shows the wave number and seconds left in German or English, and clears
	/// the text once time reaches zero.
	/// </summary>
	public void UpdateAnnouncment(float time) {
		if (time <= 0) {
			announcment.text = string.Empty;
		} else {
			if (GamePreferencesController.gamePreferencesController.language == SystemLanguage.German) {
				announcment.text = "Welle " + GamedataController.gamedataController.currentWave + " startet in ... " + time;
			} else { 
				announcment.text = "Wave " + GamedataController.gamedataController.currentWave + " starting in ... " + time;
			}
		}
	}

	public void UpdatePowerUp(string text) {
		this.powerUpInfo.text = string.Empty + text;
		ResetPowerUpInfo (2.0f);
	}

	/// <summary>
	/// With a positive time, it clears later through a coroutine that calls back with the default
	/// 0; each call starts its own timer and none is stopped.
	/// </summary>
	public void ResetPowerUpInfo(float time = 0) {
		if (time > 0) {
			StartCoroutine(ResetPowerUpInfoAfterTime(time));
		} else {
			powerUpInfo.text = string.Empty;
		}
	}

	private IEnumerator ResetPowerUpInfoAfterTime(float time) {
		yield return new WaitForSeconds (time);
		ResetPowerUpInfo ();
	}

	/// <summary>
	/// Shows the text and schedules its removal, after 2 seconds by default; earlier timers are not
	/// cancelled, so whichever ends first clears the field.
	/// </summary>
	public void UpdateAnnouncment(string text, float t = 2) {
		announcment.text = string.Empty + text;
		ResetAnnouncement (t);
	}

	public void ResetAnnouncement(float time = 0) {
		if (time > 0) {
			StartCoroutine (ResetAnnouncmentAfterTime (time));
		} else {
			announcment.text = string.Empty;
		}
	}

	private IEnumerator ResetAnnouncmentAfterTime(float time) {
		yield return new WaitForSeconds (time);
		ResetAnnouncement ();
	}

	/// <summary>
	/// A timeScale of 0 halts scaled timers, including WaitForSeconds and the deltaTime-based
	/// cooldown, until ExitPauseMenu restores 1.
	/// </summary>
	public void PauseMenu() {
		Time.timeScale = 0;
		pauseIcon.gameObject.SetActive (false);
		pausePanel.SetActive (true);
		score.gameObject.SetActive (false);
		pigStack.gameObject.SetActive (false);
		pigStackIcon.gameObject.SetActive (false);
		wave.gameObject.SetActive (false);
		waveLable.gameObject.SetActive (false);
		announcment.gameObject.SetActive (false);
		waveStatusBar.gameObject.SetActive (false);
		waveBar.gameObject.SetActive (false);
	}

	public void ExitPauseMenu() {
		Time.timeScale = 1;
		pauseIcon.gameObject.SetActive (true);
		pausePanel.SetActive (false);
		score.gameObject.SetActive (true);
		pigStack.gameObject.SetActive (true);
		pigStackIcon.gameObject.SetActive (true);
		wave.gameObject.SetActive (true);
		waveLable.gameObject.SetActive (true);
		announcment.gameObject.SetActive (true);
		waveStatusBar.gameObject.SetActive (true);
		waveBar.gameObject.SetActive (true);
	}

	/// <summary>
	/// Time scale is global and would stay at 0 in the next scene; the persistent HUD and music
	/// objects are destroyed so they do not carry into the main menu.
	/// </summary>
	public void QuitGame() {
		Time.timeScale = 1;
		Destroy (guiControllerGame.gameObject);
		Destroy (MusicController.musicController.gameObject);
		SceneManager.LoadScene ("MainMenu");
	}
}
