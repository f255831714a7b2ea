/// <summary>
/// Plain serializable data holder for control, audio-volume, player-name and language settings,
/// with no behavior.
/// </summary>
[System.Serializable]
public class Prefs {
    public bool invertedControls;
    public bool useVirtualJoystick;
    public float soundVolume;
    public float musicVolume;
    public string playername;
    public UnityEngine.SystemLanguage language;
}
