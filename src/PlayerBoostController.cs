/*
 * Applies 15-second temporary boosts to the player's PlayerController. Each type starts a UI
 * cooldown, changes player stats, shows a localized message and starts a coroutine that restores
 * the stats after the boost time. The normal fields hold the un-boosted values, with zero meaning
 * none is saved, so a boost taken while one is active reuses the saved value instead of the
 * boosted one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerBoostController : MonoBehaviour
{
    private float boostTime = 15.0f;
    public GameObject uiController;
    public float normalShootingDelay;
    public int normalDamage;
    public float normalCritChance;
    public float normalAxeRotationSpeed;
    public float normalAxeMovementSpeed;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void AddPowerUp(PowerUpController.PowerUps type, Sprite icon)
    {
        // The cooldown starts for every type, including ones the switch ignores, and each reset
        // coroutine stops it when it ends.
        uiController.GetComponent<GUIControllerGame>().StartPowerUpCooldown(icon, boostTime);

        switch (type)
        {
            case PowerUpController.PowerUps.DamageUp:
                BoostDamage();
                break;
            case PowerUpController.PowerUps.SpeedUp:
                BoostSpeed();
                break;
            case PowerUpController.PowerUps.DoubleFire:
                DoubleFire();
                break;
            default:
                break;
        }
    }

    private void DoubleFire()
    {
        gameObject.GetComponent<PlayerController>().doubleFire = true;
        string message = "Double Fire";
        if (GamePreferencesController.gamePreferencesController.language == SystemLanguage.German)
        {
            message = "Doppel-Schuss";
        }
        uiController.GetComponent<GUIControllerGame>().UpdatePowerUp(message);
        StartCoroutine(ResetDoubleFire(boostTime));
    }

    IEnumerator ResetDoubleFire(float timeLeft)
    {
        yield return new WaitForSeconds(timeLeft);
        // Overlapping double-fire pickups each run their own reset, so the first one to finish
        // turns double fire off.
        gameObject.GetComponent<PlayerController>().doubleFire = false;

        uiController.GetComponent<GUIControllerGame>().StopPowerUpCooldown();
    }

    private void BoostDamage()
    {
        // Normal damage is captured only when none is saved. For example, base 10 with a permanent
        // bonus of 2 gives (10 + 2) x 4 = 48 during the boost.
        if (normalDamage == 0)
            normalDamage = gameObject.GetComponent<PlayerController>().damage;

        gameObject.GetComponent<PlayerController>().axeMovementSpeed = 20;
        gameObject.GetComponent<PlayerController>().axeRotationSpeed = -20;

        gameObject.GetComponent<PlayerController>().damage = (normalDamage + GamedataController.gamedataController.currentDamageBonus) * 4;
        gameObject.GetComponent<PlayerController>().bigAxes = true;

        string message = "Damage x4!";
        if (GamePreferencesController.gamePreferencesController.language == SystemLanguage.German)
        {
            message = "4x Schaden";
        }
        uiController.GetComponent<GUIControllerGame>().UpdatePowerUp(message);
        StartCoroutine(ResetDamageBoost(boostTime));
    }

    IEnumerator ResetDamageBoost(float timeLeft)
    {
        yield return new WaitForSeconds(timeLeft);
        // Restores the damage without the permanent bonus, unless an earlier boost's reset already
        // did and cleared normalDamage.
        if (normalDamage != 0)
            gameObject.GetComponent<PlayerController>().damage = normalDamage;
        normalDamage = 0;

        // Every damage reset returns both axe speeds to zero and turns off big axes, whichever
        // boost started it.
        gameObject.GetComponent<PlayerController>().axeMovementSpeed = 0;
        gameObject.GetComponent<PlayerController>().axeRotationSpeed = 0;
        gameObject.GetComponent<PlayerController>().bigAxes = false;

        uiController.GetComponent<GUIControllerGame>().StopPowerUpCooldown();
    }

    private void BoostSpeed()
    {
        // This follows the same saving rule as damage. With a normal delay of 1.0 and a bonus of
        // 0.1, the boosted delay is 1.0 - 0.25 - 0.1 = 0.65 seconds.
        if (normalShootingDelay == 0)
            normalShootingDelay = gameObject.GetComponent<PlayerController>().shootingDelay;
        gameObject.GetComponent<PlayerController>().shootingDelay = normalShootingDelay - 0.25f - GamedataController.gamedataController.currentAttackSpeedBonus;
        string message = "Super Attack Speed!";
        if (GamePreferencesController.gamePreferencesController.language == SystemLanguage.German)
        {
            message = "Super Angriffstempo!";
        }
        uiController.GetComponent<GUIControllerGame>().UpdatePowerUp(message);
        StartCoroutine(ResetSpeedBoost(boostTime));
    }

    IEnumerator ResetSpeedBoost(float timeLeft)
    {
        yield return new WaitForSeconds(timeLeft);
        // The first speed reset to finish restores the saved delay and clears it; later resets
        // leave the delay as it is.
        if (normalShootingDelay != 0)
            gameObject.GetComponent<PlayerController>().shootingDelay = normalShootingDelay;
        normalShootingDelay = 0;
        uiController.GetComponent<GUIControllerGame>().StopPowerUpCooldown();
    }
}
