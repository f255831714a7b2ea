/*
 * Holds the player's settings (controls, volumes, name and language) in one persistent instance
 * and stores them with BinaryFormatter in prefs.gd under the persistent data path. Awake seeds the
 * language from the system language. LoadPreferences then replaces the fields from the file, or
 * falls back to defaults when the file is missing or unreadable. Deserialization goes through a
 * binder that admits only the Prefs and SystemLanguage types.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class GamePreferencesController : MonoBehaviour {

	public static GamePreferencesController gamePreferencesController;

    public bool invertedControls;
    public bool useVirtualJoystick;

	public float soundVolume = 1.0f;
	public float musicVolume = 0.5f;

	public string playername = string.Empty;
	public SystemLanguage language;

	void Awake () {
		Singelton ();
		// Seeded before any load; DefaultPreferences does not touch language, so this system value
		// stays when no saved file is usable.
		language = Application.systemLanguage;
	}

	void OnLevelWasLoaded() {
		Singelton ();
	}

	public void ChangeLanguage(SystemLanguage selected) {
		language = selected;
	}

	private void Singelton() {
		if (gamePreferencesController == null) {
			DontDestroyOnLoad (this.gameObject);
			gamePreferencesController = this;
		} else {
			if (gamePreferencesController != this) {
				Destroy (this.gameObject);
			}
		}
	}

    public void LoadPreferences()
    {
        if (File.Exists(Application.persistentDataPath + "/prefs.gd"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The binder limits what the file can instantiate to the two types it names.
            bf.Binder = new PrefsBinder();
            FileStream file = File.Open(Application.persistentDataPath + "/prefs.gd", FileMode.Open);
            Prefs prefs;
            try
            {
                prefs = (Prefs)bf.Deserialize(file);
            }
            catch (Exception e) when (e is SerializationException || e is InvalidCastException)
            {
                // A corrupt file, or one holding something else, gives the default preferences.
                DefaultPreferences();
                return;
            }
            finally
            {
                // Closing in finally releases the file on both the success path and the fallback
                // path.
                file.Close();
            }

            invertedControls = prefs.invertedControls;
            useVirtualJoystick = prefs.useVirtualJoystick;

            soundVolume = prefs.soundVolume;
            musicVolume = prefs.musicVolume;

            playername = prefs.playername;
			language = prefs.language;
        }
        else
        {
            DefaultPreferences();
        }
    }

    public void UpdatePreferences()
    {
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create overwrites any earlier file, so each save replaces the whole set of
        // settings.
        FileStream file = File.Create(Application.persistentDataPath + "/prefs.gd");

        Prefs prefs = new Prefs();
        prefs.invertedControls = invertedControls;
        prefs.useVirtualJoystick = useVirtualJoystick;

        prefs.soundVolume = soundVolume;
        prefs.musicVolume = musicVolume;

        prefs.playername = playername;
		prefs.language = language;

        bf.Serialize(file, prefs);
        file.Close();
    }

    private void DefaultPreferences()
    {
        invertedControls = false;
        useVirtualJoystick = false;

        soundVolume = 1.0f;
        musicVolume = 0.5f;

        playername = string.Empty;
    }

    private sealed class PrefsBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Matches by full type name only and ignores the assembly name; any other name throws,
            // and LoadPreferences catches that and treats the file as corrupt.
            if (typeName == typeof(Prefs).FullName)
            {
                return typeof(Prefs);
            }
            if (typeName == typeof(SystemLanguage).FullName)
            {
                return typeof(SystemLanguage);
            }
            throw new SerializationException("Unexpected type in preferences file: " + typeName);
        }
    }
}
