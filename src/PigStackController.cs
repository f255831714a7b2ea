/*
 * Shows the player's pig stack, whose count lives in GamedataController. Each change redraws the
 * sprite for that count, toggles the shadow, has the player re-adjust its height and refreshes the
 * UI.
 */
using UnityEngine;

public class PigStackController : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    public GUIControllerGame uiController;
    public PlayerController playerController;
    public Sprite[] sprites;
    public GameObject audioPlayer;
    public GameObject shadow;
    public AudioClip pickUpSound;

    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        playerController = playerController.GetComponent<PlayerController>();
        UpdatePigstack();
    }

    private void UpdatePigstack()
    {
        int pigStack = GamedataController.gamedataController.currentPigStack;
        // The stack size indexes the sprite array directly, so sprites needs one entry for every
        // count from zero to the largest stack.
        spriteRenderer.sprite = sprites[pigStack];


        if(pigStack == 0 && shadow.activeSelf == true)
            shadow.SetActive(false);
        else if(pigStack > 0 && shadow.activeSelf == false)
            shadow.SetActive(true);
    }

    

    /// <summary>
    /// Removes up to num pigs and returns how many were actually taken; asking for 5 with 3 stacked
    /// empties the stack and returns 3. The pickup sound plays only when at least one pig was
    /// removed.
    /// </summary>
    public int RemovePigs(int num)
    {
        if(num <= GamedataController.gamedataController.currentPigStack)
        {
            GamedataController.gamedataController.currentPigStack -= num;
            UpdatePigstack();
            playerController.UpdateYPosition();
            uiController.UpdateUI();

            if (num > 0)
            {
                GameObject newAudioPlayer = Instantiate(audioPlayer, transform.position, Quaternion.identity);
                newAudioPlayer.GetComponent<AudioController>().PlaySound(pickUpSound, 1);
            }

            return num;
        }
        else
        {
            int tempNum = GamedataController.gamedataController.currentPigStack;
            GamedataController.gamedataController.currentPigStack = 0;
            UpdatePigstack();
            playerController.UpdateYPosition();
            uiController.UpdateUI();

            if (tempNum > 0)
            {
                GameObject newAudioPlayer = Instantiate(audioPlayer, transform.position, Quaternion.identity);
                newAudioPlayer.GetComponent<AudioController>().PlaySound(pickUpSound, 1);
            }

            return tempNum;
        }
    }

    public void AddPigs(int num)
    {
        // No upper limit is applied here, so the new count must still have a matching sprite.
        GamedataController.gamedataController.currentPigStack += num;
        UpdatePigstack();
        playerController.UpdateYPosition();
        uiController.UpdateUI();
    }
}
