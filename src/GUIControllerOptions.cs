/*
 * Binds the options screen to the global preferences. Awake sets the toggles and the language
 * dropdown from stored values, and each handler writes one value back and saves the preferences.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIControllerOptions : MonoBehaviour {

	public Toggle invertedCheck;
	public Toggle userVJCheck;
	public Dropdown languageDropdown;

	void Awake () {
		if(GamePreferencesController.gamePreferencesController.invertedControls)
			invertedCheck.isOn = true;
		else
			invertedCheck.isOn = false;
		
		if(GamePreferencesController.gamePreferencesController.useVirtualJoystick)
			userVJCheck.isOn = true;
		else
			userVJCheck.isOn = false;
		
		if(GamePreferencesController.gamePreferencesController.language == SystemLanguage.German){
			// Index 1 means German; any other stored language shows as index 0, English.
			languageDropdown.value = 1;
		}else{
			languageDropdown.value = 0;
		}
	}
	
	public void ChangeLanguage(int val){
		SystemLanguage language;
		// The dropdown's current value decides, not val, and any index other than 1 maps to
		// English.
		if(languageDropdown.value == 1)
			language = SystemLanguage.German;
		else
			language = SystemLanguage.English;
		
		GamePreferencesController.gamePreferencesController.ChangeLanguage(language);
		// Objects named VolumeText and LanguageText with a TextLanguages component must exist in
		// the scene, or these lookups fail.
		GameObject.Find("VolumeText").GetComponent<TextLanguages>().UpdateLanguage();
		GameObject.Find("LanguageText").GetComponent<TextLanguages>().UpdateLanguage();
	}

	public void Back(){
		Application.LoadLevel("MainMenu");
	}

	public void ChangeInverted(bool inverted){
		// The toggle's isOn is used rather than the passed parameter; ChangeVJ works the same way.
		GamePreferencesController.gamePreferencesController.invertedControls = invertedCheck.isOn;
		GamePreferencesController.gamePreferencesController.UpdatePreferences();
	}

	public void ChangeVJ(bool use){
		GamePreferencesController.gamePreferencesController.useVirtualJoystick = userVJCheck.isOn;
		GamePreferencesController.gamePreferencesController.UpdatePreferences();
	}
}
