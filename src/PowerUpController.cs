using UnityEngine;

/// <summary>
/// Boost that comes out of a boost crate: it rises and hands its type and icon to Hermann, then the
/// countdown to the next power-up starts.
/// </summary>
public class PowerUpController : PermPowerUpController
{
    public enum PowerUps { DamageUp, SpeedUp, DoubleFire }

    public PowerUps type;
    public Sprite icon;

    protected override void PowerUp()
    {
        GameObject.Find("Hermann").GetComponent<PlayerBoostController>().AddPowerUp(type, icon);
        StatusController.statusController.SetPowerUpCountDown();
        StatusController.statusController.startPowerUpCountDown = true;
    }
}
