/*
 * A falling crate that holds one power-up. It picks the power-up on start and falls under gravity
 * once released from its parent. On reaching the ground line it spawns smoke, a landing sound and
 * the chosen power-up, then disappears after three seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class PermPowerUpCrateController : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    private Rigidbody2D rBody;
    private GameObject currentPowerUp;

    public GameObject audioPlayer;
    public AudioClip hitGroundSound;

    public GameObject smoke;
    public Sprite openCrate;
    public GameObject[] powerUps;
    public Sprite[] sprites;
    public bool monsterCrate;

    private int index;
    private bool closed = true;

    // Start is called before the first frame update
    void Start()
    {
        rBody = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();

        if (monsterCrate)
        {
            index = Random.Range(0, powerUps.Length);
            spriteRenderer.sprite = sprites[0];
        }
        else
        {
            // Normal crates never repeat the previous crate's power-up, tracked in
            // StatusController, and show the sprite at the same index, so sprites must line up
            // with powerUps. Monster crates pick freely and always show the first sprite.
            do
            {
                index = Random.Range(0, powerUps.Length);
            } while (index == StatusController.statusController.lastPowerUp);
            StatusController.statusController.lastPowerUp = index;
            spriteRenderer.sprite = sprites[index];
        }

        currentPowerUp = powerUps[index];
        spriteRenderer.sortingOrder = 1;
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.parent == null && rBody.gravityScale == 0 && closed)
        {
            rBody.gravityScale = 1;
        }

        // The closed flag makes the landing run only once, and making the body kinematic keeps the
        // crate resting at the ground height.
        if(transform.position.y <= -4.75f && closed) 
        {
            GameObject newSmoke = Instantiate(smoke, new Vector2(transform.position.x, transform.position.y + 0.4f), Quaternion.identity);
            Destroy(newSmoke.gameObject, 0.7f);

            GameObject newAudioPlayer = Instantiate(audioPlayer, transform.position, Quaternion.identity);
            newAudioPlayer.GetComponent<AudioController>().PlaySound(hitGroundSound, 1);
            rBody.isKinematic = true;
            Open();
        }
    }

    private void Open()
    {
        closed = false;
        spriteRenderer.sprite = openCrate;
        Instantiate(currentPowerUp, transform.position, Quaternion.identity);


        Destroy(gameObject, 3);
    }
}
