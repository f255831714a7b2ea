using UnityEngine;

/// <summary>
/// Flying archer that stops within a random horizontal band, bobs in place and fires, then leaves
/// when the game is over.
/// </summary>
public class CrossbowGoboController : FlyingGoboController {

  public GameObject bolt;
  public float shootCooldown;
  public Transform shootingPoint;
  public AudioClip[] shootSounds;
  private float hoverPosition;
  private bool hover;
  private float currentShootCooldown;

  private void Start() {
    base.Start();
    // Each archer picks its own stopping distance from centre, between 2.49 and 8.1 either side.
    hoverPosition = Random.Range(2.49f, 8.1f);
  }

  /// <summary>
  /// Empty override suppresses the base OnDestroy behaviour.
  /// </summary>
  protected override void OnDestroy() {

  }

  private void Update() {
    //if cooldown has not reached zero, reduce the value by current time it takes for a frame to update.
    if( flashResetTimer > 0 ) {
      flashResetTimer -= Time.deltaTime;
    }

    //if cooldown reached below zero, reset the sprite color.
    if( flashResetTimer <= 0 ) {
      flashResetTimer = 0;

      spriteRenderer.color = new Color( 1, 1, 1 );
    }

    if( hover ) {
      // The cooldown is clamped to exactly 0 below, so this equality check fires once per
      // cooldown; the first shot comes on the first hovering frame.
      if ( currentShootCooldown == 0 ) {
        Shoot();
      }

      if( currentShootCooldown > 0 ) {
        currentShootCooldown -= Time.deltaTime;
      }

      if( currentShootCooldown < 0 ) {
        currentShootCooldown = 0;
      }
    }

    // At game over hovering stops and the archer turns to face the nearer edge, so Move carries it
    // off that side.
    if( WaveController.waveController.gameOver ) {
      hover = false;

      if( transform.position.x >= 0  ) {
        if ( movementDirection == -1 ) { 
          Flip();
        }
      } else {
        if ( movementDirection == 1 ) { 
          Flip();
        }
      }
    }
  }

  protected override void FixedUpdate() {
    // Game over forces Move even inside the hover band so the archer can leave.
    if (transform.position.x <= hoverPosition && transform.position.x >= -hoverPosition && !WaveController.waveController.gameOver) {
      Hover();
    } else {
      Move();
    }
  }

  protected void Hover() {
    hover = true;
    //Check Height based on Y position and go up or down according to it.
    if( transform.position.y > yPosition + verticalMovementRange) {
      verticalMovement = -1;

    } else if( transform.position.y < yPosition - verticalMovementRange ) {
      verticalMovement = 1;
    }

    //Move based on calculations.
    transform.Translate( new Vector3( 0, verticalMovement, 0 ) * Time.deltaTime * currentMovementSpeed );
  }


  //Move this enemy based on move value.
  protected void Move () {

    //Check Height based on Y position and go up or down according to it.
    if( transform.position.y > yPosition + verticalMovementRange) {
      verticalMovement = -1;

    } else if( transform.position.y < yPosition - verticalMovementRange ) {
      verticalMovement = 1;
    }

    //Move based on calculations.
    transform.Translate( new Vector3( movementDirection, verticalMovement, 0 ) * Time.deltaTime * currentMovementSpeed );
  }

  protected void Shoot() {
    currentShootCooldown = shootCooldown;
    Instantiate( bolt, shootingPoint.position, Quaternion.identity );

    //Instantiate audio player.
    GameObject currentAudio;
    currentAudio = Instantiate( audioPlayer, transform.position, Quaternion.identity );
    currentAudio.GetComponent<AudioController>().PlaySound( shootSounds[Random.Range( 0, shootSounds.Length )], 0.6f );
  }
}
