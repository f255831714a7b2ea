/*
 * A throwable rock that hangs from a parent with gravity off until released, then falls with its
 * collider enabled. Solid hits on the environment, player or enemies make it burst, adding smoke
 * on the environment and a stun on the player. Its trigger damages enemies and lets projectiles
 * break it after a short grace time.
 */
using System.Collections.Generic;
using UnityEngine;

public class RockController : MonoBehaviour
{
    private Animator anim;
    private Rigidbody2D rBody;

    public GameObject audioPlayer;

    public AudioClip[] hitSounds;
    public List<GameObject> rockParticles;
    public GameObject smoke;
    public Collider2D rockCollider;
    public float stunTime;
    public int damage;
    public float undestroyable = 0.1f;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        rBody = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.parent == null && rBody.gravityScale == 0)
        {
            rBody.gravityScale = 1;
            rockCollider.enabled = true;
        }

        // undestroyable counts down only after release, so with the default value projectiles can
        // break the rock 0.1 seconds after it is dropped.
        if (transform.parent == null)
        {
            undestroyable -= Time.deltaTime;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Enviorment" || collision.gameObject.tag == "Player" || collision.gameObject.tag == "Enemy")
        {
            Burst();
            if (collision.gameObject.tag == "Enviorment")
            {
                Smoke();
            }
            if (collision.gameObject.tag == "Player")
            {
                collision.gameObject.GetComponent<PlayerController>().GetStunned(stunTime, null);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // Enemies carrying FlyingGoboController take no rock damage; the others are damaged with
        // the rock's position passed in.
        if (collider.tag == "Enemy" && collider.GetComponent<FlyingGoboController>() == null)
        {
            Vector3 rockPos = transform.position;
            collider.GetComponent<EnemyController>().GetDamage(damage, rockPos, false);
        }

        if (collider.tag == "Projectile" && undestroyable <= 0)
        {
            Burst();
        }
    }

    public void Burst()
    {
        // Disabling the collider first stops further collisions during the 0.25 seconds before
        // destruction, while the animation, sound and camera shake play; the kinematic body holds
        // it in place.
        rockCollider.enabled = false;

        anim.SetTrigger("burst");

        SpawnParticles();


        GameObject newAudioPlayer = Instantiate(audioPlayer, transform.position, Quaternion.identity);
        newAudioPlayer.GetComponent<AudioController>().PlaySound(hitSounds[Random.Range(0, hitSounds.Length)], 1);

        rBody.isKinematic = true;
        CameraEffectController.camEffectController.ShakeCam(0.15f, 0.25f, 0.7f);
        Destroy(gameObject, 0.25f);
    }


    public void SpawnParticles()
    {
        foreach(GameObject particle in rockParticles){
            GameObject newParticle = Instantiate(particle, transform.position, Quaternion.identity);
            // Each particle gets a random push with x from -1 to 1.1 and y from 0.5 to 1.1, scaled
            // by an integer from 220 to 329, since integer Random.Range excludes its maximum.
            newParticle.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-1f, 1.1f), Random.Range(0.5f, 1.1f)) * Random.Range(220, 330));
            Destroy(newParticle.gameObject, 2.5f);
        }
    }

    public void Smoke()
    {
        GameObject newSmoke = Instantiate(smoke, new Vector2(transform.position.x, transform.position.y + 0.8f), Quaternion.identity);
        Destroy(newSmoke.gameObject, 0.7f);
    }
}
