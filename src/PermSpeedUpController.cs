/*
 * Runs from the base class's timer. It adds a tenth of bonusAmount to the stored attack-speed
 * bonus, which BoostSpeed later subtracts from the shooting delay; for example, 0.5 adds 0.05.
 */
using UnityEngine;

public class PermSpeedUpController : PermPowerUpController
{
    public float bonusAmount;

    protected override void PowerUp()
    {
        GamedataController.gamedataController.currentAttackSpeedBonus += bonusAmount/10;
        string message = "Attack Speed increased!";
        if (GamePreferencesController.gamePreferencesController.language == SystemLanguage.German)
        {
            message = "Angriffsgeschwindigkeit erhöht!";
        }
        uiController.GetComponent<GUIControllerGame>().UpdatePowerUp(message);
    }
}
