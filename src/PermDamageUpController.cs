/*
 * Runs from the base class's timer. It adds a fixed amount to the run's stored damage bonus and
 * shows a German or English notice in the game UI.
 */
using UnityEngine;

public class PermDamageUpController : PermPowerUpController
{
    public int bonusAmount;

    protected override void PowerUp()
    {
        GamedataController.gamedataController.currentDamageBonus += bonusAmount;
        string message = "Damage increased!";
        if(GamePreferencesController.gamePreferencesController.language == SystemLanguage.German)
        {
            message = "Schaden erhöht!";
        }
        uiController.GetComponent<GUIControllerGame>().UpdatePowerUp(message);
    }
}
