/*
 * One-shot explosion effect: on start it plays a random explosion clip at half volume, spawns
 * smoke that lasts 0.75 seconds and removes itself after 1.1 seconds.
 */
using UnityEngine;

public class SmallExplosion : MonoBehaviour
{
    public GameObject audioPlayer;
    public AudioClip[] explosions;
    public GameObject smoke;

    // Start is called before the first frame update
    void Start()
    {
        GameObject newAudioPlayer = Instantiate(audioPlayer, transform.position, Quaternion.identity);
        newAudioPlayer.GetComponent<AudioController>().PlaySound(explosions[Random.Range(0, explosions.Length)], 0.5f);

        // Integer Random.Range excludes its maximum, so each smoke offset is -1 or 0.
        GameObject newSmoke = Instantiate(smoke, new Vector2(transform.position.x + Random.Range(-1, 1), transform.position.y + Random.Range(-1, 1)), Quaternion.identity);
        Destroy(newSmoke, 0.75f);

        Destroy(gameObject, 1.1f);
    }
}
