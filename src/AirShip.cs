/*
 * Runs a boss airship that patrols sideways between x = ±14.5 while bobbing around yPosition,
 * fires bolts on a timer, stops near x = 0 to drop a volley of bombs, and falls and explodes once
 * its health runs out. Update drives shooting, bombing, the damage flash and the falling
 * explosions, while FixedUpdate moves the ship and detects when it reaches the ground. The
 * crashing, bombing and movingDirection fields are shared between these paths and the Bombing
 * coroutine, so they gate each other's behaviour. When it reaches the ground, the ship hides the
 * boss bar, switches the music back and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class AirShip : MonoBehaviour {

  private SpriteRenderer spriteRenderer;

  public float yPosition;
  public float verticalMovementRange;
  public float movementSpeed;
  public float verticalMovementSpeed = 0.25f;
  public GameObject gunner;
  public GameObject smoke;
  public Transform smokePoint;
  public GameObject smallExplosion;
  private float currentMovementSpeed;

  /// <summary>
  /// Sign of the vertical bob, either 1 or -1. Move sets it to -12 while crashing so the ship drops
  /// quickly.
  /// </summary>
  private float verticalMovement = 1;

  //direction where this enemy is moving, 1 is right and -1 is left.
  private int movingDirection;
  private int lastMovingDirection;

	public float shootingDelay = 3;
	private float currentShootingDelay;

  public GameObject bolt;
  public Transform shootingPoint;
  public GameObject audioPlayer;
  public AudioClip[] shootSounds;
  public AudioClip cannon;
  public AudioClip gunnerLaugh;

  private bool bombing;
  public GameObject bomb;
  public float bombingCooldown;
  public Transform bombPoint;

  public int numOfBombs = 3;
  public float timeBetweenBombs = 3.5f;

  public float axeplodeGain = 10;
  public int scorePoints = 1000;

  public int initialHealth = 0;
  public int currentHealth = 0;
  public int maxHealth = 150;
  protected float flashResetTimer;
  public bool crashing;
  private float smallExplosionsCooldownMax = 0.5f;
  private float smallExplosionsCooldown;
  /// <summary>
  /// Offset ranges for placing small explosions around the ship. yArea is widened to -2..2 when the
  /// ship hits the ground.
  /// </summary>
  private float[] yArea = new float[]{ -2, 0 };
  private float[] xArea = new float[] { -2, 2 };
  private bool destroying;

  private void Start() {
    if (MusicController.musicController) {
      MusicController.musicController.StartBossMusic();
    }

    InitialDirection();

    //set Sprite Renderer.
    spriteRenderer = GetComponent<SpriteRenderer>();

    transform.position = new Vector2( transform.position.x, yPosition );
    currentMovementSpeed = movementSpeed;
    currentShootingDelay = shootingDelay;

    // Health scales with the wave, so with maxHealth 150 and currentWave 3 the boss starts with
    // 180.
    initialHealth = maxHealth + (GamedataController.gamedataController.currentWave * 10);
    currentHealth = initialHealth;

    GUIControllerGame.guiControllerGame.BossBarFill( currentHealth, initialHealth );
    GUIControllerGame.guiControllerGame.ShowBossBar(true);
  }

	// Update is called once per frame
	void Update () {
    // Once crashing, the ship no longer steers, shoots or bombs, and only spawns explosions each
    // frame.
    if ( !crashing ) {
      CheckMovingDirection();
      Shoot();
      StartBombing();
    } else {
      SmallExplosion();
    }


    //if cooldown has not reached zero, reduce the value by current time it takes for a frame to update.
    if( flashResetTimer > 0 ) {
      flashResetTimer -= Time.deltaTime;
    }

    //if cooldown reached below zero, reset the sprite color.
    if( flashResetTimer <= 0 ) {
      flashResetTimer = 0;

      spriteRenderer.color = new Color( 1, 1, 1 );
    }
  }

  private void SmallExplosion() {
    if( smallExplosionsCooldown <= 0 ){
      // Places an explosion at a random offset inside xArea and yArea, then waits
      // smallExplosionsCooldownMax before placing the next one.
      Instantiate( smallExplosion, new Vector2( transform.position.x + Random.Range( xArea[0], xArea[1] ), transform.position.y + Random.Range(yArea[0], yArea[1]) ), Quaternion.identity );

      smallExplosionsCooldown = smallExplosionsCooldownMax;
    } else {
      smallExplosionsCooldown -= Time.deltaTime;
    }
  }

  private void StartBombing() {
    // Bombing starts only while the ship is within 0.1 of x = 0 and the cooldown is exactly zero.
    // The clamp below makes that exact comparison reachable.
    if( transform.position.x <= 0.10 && transform.position.x >=-0.10 ) {
      if( !bombing && bombingCooldown == 0 ) {
        StartCoroutine( Bombing() );
      }
    }

    if( bombingCooldown > 0 ) {
      bombingCooldown -= Time.deltaTime;
    }

    if( bombingCooldown < 0 ) {
      bombingCooldown = 0;
    }
  }

  private IEnumerator Bombing() {
    // Saves the direction and sets it to 0 so the ship hovers in place during the volley, then
    // restores it afterwards.
    lastMovingDirection = movingDirection;
    movingDirection = 0;
    bombing = true;
    for (int i = 0; i < numOfBombs; i++) { 
      // If the ship starts crashing, the remaining bombs are skipped without waiting. The restored
      // direction then makes the falling ship drift sideways.
      if (!crashing) { 
        yield return new WaitForSeconds(timeBetweenBombs);

        GameObject currentAudio;
        currentAudio = Instantiate(audioPlayer, transform.position, Quaternion.identity);
        currentAudio.GetComponent<AudioController>().PlaySound(cannon, 0.75f);

        gunner.GetComponent<Animator>().SetTrigger("shoot");

        GameObject currentBomb = Instantiate(bomb, bombPoint.position, Quaternion.identity);
        currentBomb.GetComponent<BombController>().origin = this.gameObject;



        // The smoke appears 0.05 s after each bomb and is removed after 0.8 s.
        yield return new WaitForSeconds(0.05f);

        GameObject currentSmoke = Instantiate(smoke, smokePoint.position, Quaternion.identity);
        Destroy(currentSmoke, 0.8f);
      }
    }

    // Blocks the next volley for 10 s, and restarts the shooting delay so no bolt fires the
    // instant movement resumes.
    bombingCooldown = 10;
    movingDirection = lastMovingDirection;
    currentShootingDelay = shootingDelay;
    bombing = false;
  }
  /// <summary>
  /// Plays the gunner's laugh animation and the laugh sound through a spawned audio player.
  /// </summary>
  public void GunnerLaugh() {
    gunner.GetComponent<Animator>().SetTrigger("laugh");
    GameObject currentAudio;
    currentAudio = Instantiate(audioPlayer, transform.position, Quaternion.identity);
    currentAudio.GetComponent<AudioController>().PlaySound(gunnerLaugh, 1f);
  }
  private void Shoot () {
    // The else branch clamps the delay to 0, so this equality holds once the delay expires. While
    // the ship is off-screen or bombing, the delay stays at 0 and a bolt fires as soon as the
    // conditions allow.
    if (currentShootingDelay == 0) {

        if (transform.position.x > -9.5 && transform.position.x < 9.5 && !bombing && !crashing) {
          GameObject bullet = Instantiate(bolt, shootingPoint.position, Quaternion.identity);
          bullet.GetComponent<Bolt>().missingChance = 60;

          //Instantiate audio player.
          GameObject currentAudio;
          currentAudio = Instantiate(audioPlayer, transform.position, Quaternion.identity);
          currentAudio.GetComponent<AudioController>().PlaySound(shootSounds[Random.Range(0, shootSounds.Length)], 0.6f);

          currentShootingDelay = shootingDelay;

      }

    } else {
      currentShootingDelay -= Time.deltaTime;

      if (currentShootingDelay <= 0) {
        currentShootingDelay = 0;
      }
    }
  }

  /// <summary>
  /// Treats y = -3.34 as the ground. The ship only moves while above it.
  /// </summary>
  private void FixedUpdate() {
  
    if( transform.position.y > -3.34f ) {
      Move ();
    }

    // The destroying flag makes this block run once. It then speeds explosions up to one every
    // 0.05 s and removes the ship after 0.75 s.
    if( transform.position.y <= -3.34f && !destroying ) {
      destroying = true;
      smallExplosionsCooldown = 0;
      smallExplosionsCooldownMax = 0.05f;
      yArea[0] = -2;
      yArea[1] = 2;
      Destroy( gameObject, 0.75f );

      GUIControllerGame.guiControllerGame.ShowBossBar(false);
      if (MusicController.musicController) {
        MusicController.musicController.StartInGameMusic();
      }

    }
  }

  //Set first direction according to position.
  private void InitialDirection () {

    if (transform.position.x > 0) {
      movingDirection = -1;

    } else {
      movingDirection = 1;
    }

  }
  //Check current position and moving direction to check if change direction.
  private void CheckMovingDirection () {
    // The ship flips only when it is past an edge and still heading outward, so it does not flip
    // again while it is still beyond the edge.
    if (transform.position.x > 14.5f && movingDirection == 1) {
      Flip ();

    } else if (transform.position.x < -14.5f && movingDirection == -1) {
      Flip ();
    }
  }

  private void Flip () {
    //Change direction of movement.
    movingDirection *= -1;

    // Negating the x scale mirrors the sprite to face the new direction.
    Vector3 scale = transform.localScale;
    scale.x *= -1;
    transform.localScale = scale;
  }

  private void Move () {
    if (!crashing) {
      if( transform.position.y > yPosition + verticalMovementRange ) {
        verticalMovement = -1;
      } else if( transform.position.y < yPosition - verticalMovementRange ) {
        verticalMovement = 1;
      }
    }

    if (crashing) {
      verticalMovement = -12;
    }

    // The vector is (movingDirection, verticalMovementSpeed × verticalMovement) scaled by frame
    // time and speed. With the default 0.25, crashing gives 0.25 × -12 = -3, so the ship falls
    // three times faster than it moves sideways.
    transform.Translate( new Vector3( movingDirection, verticalMovementSpeed * verticalMovement, 0 ) * Time.deltaTime * currentMovementSpeed );
  }

  public virtual void GetDamage( int value, Vector3 contact, bool crit = false ) {
    if (!crashing) {
      // Hits only count while the ship is within x = ±12. Each hit cuts the shooting delay to a
      // third, so 3 s becomes 1 s.
      if (transform.position.x > -12 && transform.position.x < 12) {
      currentShootingDelay = shootingDelay / 3;
      currentHealth -= value;

      DamageFlash();
      GUIControllerGame.guiControllerGame.BossBarFill( currentHealth, initialHealth );

      if ( currentHealth <= 0 ) {
        Die();
      }
      }
    }
  }

  public void DamageFlash() {
    spriteRenderer.color = new Color32(255, 125, 125, 255);
    flashResetTimer = 0.075f;
  }

  /// <summary>
  /// Only marks the ship as crashing and disables its collider so further hits are ignored. The
  /// ship is destroyed later, in FixedUpdate, when it reaches the ground.
  /// </summary>
  private void Die () {
    //Crash fall
    crashing = true;
    GetComponent<BoxCollider2D>().enabled = false;
  }
}
