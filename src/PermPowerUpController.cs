/*
 * Base for permanent power-up pickups. On start it finds the UI by tag, plays a pickup sound from
 * a spawned audio object and runs a timed sequence. That sequence applies the subclass's PowerUp,
 * floats the object upward for riseTime seconds, then removes it one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PermPowerUpController : MonoBehaviour
{
    public GameObject uiController;
    public float movementSpeed;
    public float riseSpeed;
    public float riseTime;

    protected bool rise = false;

    public GameObject audioPlayer;
    public AudioClip powerUpSound;

    // Start is called before the first frame update
    protected void Start()
    {
        uiController = GameObject.FindWithTag("UIController");
        StartCoroutine(RiseTime());

        GameObject newAudioPlayer = Instantiate(audioPlayer, transform.position, Quaternion.identity);
        newAudioPlayer.GetComponent<AudioController>().PlaySound(powerUpSound, 1);
    }

    protected void FixedUpdate()
    {
        if (rise)
        {
            // Inside FixedUpdate, deltaTime is the fixed step, so each step moves up riseSpeed
            // times movementSpeed times that step.
            transform.Translate(new Vector3(0, riseSpeed, 0) * Time.deltaTime * movementSpeed);
        }
    }


    protected IEnumerator RiseTime()
    {
        yield return new WaitForSeconds(0.075f);
        PowerUp();

        rise = true;
        yield return new WaitForSeconds(riseTime);
        rise = false;
        yield return new WaitForSeconds(1.0f);
        Destroy(gameObject);
    }

    protected virtual void PowerUp() {}
}
