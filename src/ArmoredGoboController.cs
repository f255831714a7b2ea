/*
 * Kills an armored goblin by replacing it with a plain goblin that keeps its score, axeplode gain
 * and any carried pig or power-up, with its health set to 5. It then flings three armor pieces and
 * destroys itself. OnDestroy is overridden with an empty body, so the inherited handler's logic
 * does not run.
 */
using UnityEngine;

public class ArmoredGoboController : EnemyController {

  public GameObject normalGoblin;
  public GameObject[] armorParts;

  protected override void OnDestroy() {

  }

  protected override void Die( bool crit = false) {
    GameObject goblin = Instantiate(normalGoblin, transform.position, Quaternion.identity);
    goblin.GetComponent<EnemyController>().scorePoints = scorePoints;
    goblin.GetComponent<EnemyController>().currentHealth = 5;
    goblin.GetComponent<EnemyController>().axeplodeGain = axeplodeGain;

    // A carried pig takes precedence over a power-up. Whichever is carried is re-parented to the
    // new goblin, which then moves at its loaded speed.
    if ( carryingPig ) {
      carryingPig.transform.parent = goblin.transform;
      carryingPig.transform.localPosition = new Vector2( 0, 0.631f );
      goblin.GetComponent<EnemyController>().anim.SetBool( "carryingSomething", true );
      goblin.GetComponent<EnemyController>().carryingPig = carryingPig;
      goblin.GetComponent<EnemyController>().currentMovementSpeed = goblin.GetComponent<EnemyController>().movementSpeedLoaded;
    } else if( carryingPowerUp ) {
      carryingPowerUp.transform.parent = goblin.transform;
      carryingPowerUp.transform.position = goblin.GetComponent<EnemyController>().carryPoint.transform.position;
      goblin.GetComponent<EnemyController>().anim.SetBool( "carryingSomething", true );
      goblin.GetComponent<EnemyController>().carryingPowerUp = carryingPowerUp;
      goblin.GetComponent<EnemyController>().currentMovementSpeed = goblin.GetComponent<EnemyController>().movementSpeedLoaded;
    }

    // armorParts needs at least three entries. Pieces 0 and 2 are pushed against and along
    // movementDirection with an upward component, piece 1 always toward +x, and each is removed
    // after 2 s.
    GameObject part = Instantiate( armorParts[0], transform.position, Quaternion.identity );
    part.GetComponent<Rigidbody2D>().AddForce(new Vector2( -1 * movementDirection, Random.Range( 0.2f, 0.9f ) ) * 140, ForceMode2D.Force );
    Destroy(part.gameObject, 2);

     part = Instantiate( armorParts[1], transform.position, Quaternion.identity );
    part.GetComponent<Rigidbody2D>().AddForce(new Vector2( 1, Random.Range( -0.4f, 0.4f ) ) * 140, ForceMode2D.Force );
    Destroy(part.gameObject, 2);

     part = Instantiate( armorParts[2], transform.position, Quaternion.identity );
    part.GetComponent<Rigidbody2D>().AddForce(new Vector2( 1 * movementDirection, Random.Range( 0.2f, 0.9f ) ) * 140, ForceMode2D.Force );
    Destroy(part.gameObject, 2);

    Destroy(gameObject);



  }

}
