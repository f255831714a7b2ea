/*
 * Plays background music through one AudioSource on a persistent object. The first instance stores
 * itself in the static field and survives scene loads, and later copies destroy themselves. Start
 * plays the initial clip, and the two public methods swap clips, each scaling the configured
 * volume by the player's music preference.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
    public static MusicController musicController;
    public AudioClip ingame;
    public AudioClip boss;
    public AudioClip initialMusic;
    public float volume;

    private AudioSource audioPlayer;

    private void Singelton()
    {
        if (musicController == null)
        {
            DontDestroyOnLoad(gameObject);
            musicController = this;
        }
        else if (musicController != this)
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        Singelton();
        audioPlayer = GetComponent<AudioSource>();
        audioPlayer.clip = initialMusic;
        audioPlayer.volume = volume * GamePreferencesController.gamePreferencesController.musicVolume;
        audioPlayer.Play();
    }

    public void StartBossMusic()
    {
        audioPlayer.Stop();
        // Boss music plays 1.5 times louder, capped at the AudioSource maximum of 1. For example,
        // volume 0.8 with preference 1 gives 1.2, which is clamped to 1.
        float bossVolume = 1.5f * volume * GamePreferencesController.gamePreferencesController.musicVolume;
        if (bossVolume > 1)
        {
            bossVolume = 1f;
        }
        audioPlayer.volume = bossVolume;
        audioPlayer.clip = boss;
        audioPlayer.Play();
    }

    public void StartInGameMusic()
    {
        audioPlayer.Stop();
        audioPlayer.volume = volume * GamePreferencesController.gamePreferencesController.musicVolume;
        audioPlayer.clip = ingame;
        audioPlayer.Play();
    }
}
