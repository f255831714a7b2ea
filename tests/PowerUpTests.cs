/*
 * Power-up tests drive a running game through the shared test helpers. Each test starts a new
 * game, quiets it, and spawns a crate or pig prefab at a world position. It then advances time
 * with Then or WaitUntil. Finally it checks the text Then returns and fields on Player, Status and
 * Data.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Boost crates, permanent upgrades, monster crates and the bonus pig.</summary>
public class PowerUpTests : GameTest
{
    [Fact]
    public void ALandedBoostCrateHitByAnAxeGivesItsBoostFor15Seconds()
    {
        NewGame();
        Quiet();
        var crate = Spawn(AirDrop.airdrop.powerUpCrate, 4, 0).GetComponent<PowerUpCrateController>();
        // Keeping only the first entry leaves the crate one boost to give, so the message and
        // values asserted below are known in advance.
        crate.powerUps = crate.powerUps.Take(1).ToArray();
        // The crate can only be opened once canBeOpened is true, so the click waits up to 2
        // seconds for it.
        Assert.True(WaitUntil(() => crate.canBeOpened, 2));
        var boosted = Then(Click(crate.gameObject) + "\nwait 0.6");
        Assert.Contains("PowerUpInfo: Damage x4!", boosted);
        Assert.Contains("FillAmount: fill 0.9", boosted);
        // 40 is the base damage of 10, checked after the boost ends, multiplied by the x4 boost.
        Assert.Equal(40, Player.damage);
        Assert.True(Player.bigAxes);
        Assert.True(Status.startPowerUpCountDown);

        // Fifteen more seconds outlast the boost, so damage drops back to 10, big axes turn off
        // and the fill bar no longer prints.
        var over = Then("wait 15");
        Assert.Equal(10, Player.damage);
        Assert.False(Player.bigAxes);
        Assert.DoesNotContain("FillAmount", over);

        // A boost taken again while it runs still leaves the normal values once both are over.
        foreach (var boost in AirDrop.airdrop.powerUpCrate.GetComponent<PowerUpCrateController>().powerUps.Take(2))
        {
            // Each of the first two boosts is spawned twice, 5 seconds apart, so the second copy
            // lands while the first still runs.
            Spawn(boost, 4, 0);
            Then("wait 5");
            Spawn(boost, 4, 0);
            Then("wait 5");
        }
        // After all runs end, the base 10 damage and 0.5 shooting delay must be back, with no
        // overlap left behind.
        Then("wait 15");
        Assert.Equal(10, Player.damage);
        Assert.Equal(0.5f, Player.shootingDelay);
    }

    [Fact]
    public void AGoblinCarriesAGroundedCrateOffAndTheNextCanComeAfterTheCountdown()
    {
        NewGame();
        Quiet();
        // The flag is set by hand so the test can see it stay set after the crate is gone and
        // clear only after the countdown.
        Status.powerUpSpawned = true;
        var crate = Spawn(AirDrop.airdrop.powerUpCrate, 3, 0);
        Assert.True(WaitUntil(() => crate.GetComponent<PowerUpCrateController>().canBeOpened, 2));
        var goblin = Spawn(Waves.unitGameObject[0], 6, 0).GetComponent<EnemyController>();
        Assert.True(WaitUntil(() => goblin.carryingPowerUp, 3));
        // `!crate` uses Unity's object truth test, which turns false once the goblin's carry has
        // destroyed the crate.
        Assert.True(WaitUntil(() => !crate, 10));
        Assert.True(Status.powerUpSpawned);
        // The timeout is the countdown plus one second of margin.
        Assert.True(WaitUntil(() => !Status.powerUpSpawned, Status.powerUpCountDown + 1));
    }

    [Fact]
    public void UpgradeCratesRaiseTheBonusesInTurnAndSaySo()
    {
        NewGame();
        Quiet();
        var upgradeCrate = Waves.flyingPig.GetComponent<FlyingPig>().crates[1];
        // Setting lastPowerUp to 1 fixes where the sequence starts, so the first crate raises
        // damage and the second raises attack speed.
        Status.lastPowerUp = 1;
        Spawn(upgradeCrate, 2, 0);
        Assert.Contains("PowerUpInfo: Damage increased!", Then("wait 1.5"));
        Assert.Equal(1, Data.currentDamageBonus);
        Spawn(upgradeCrate, 2, 0);
        Assert.Contains("PowerUpInfo: Attack Speed increased!", Then("wait 1.5"));
        // The float is compared to 3 decimal places.
        Assert.Equal(0.1f, Data.currentAttackSpeedBonus, 3);
    }

    [Fact]
    public void AMonsterCrateReleasesAMonster()
    {
        NewGame();
        Quiet();
        Spawn(AirDrop.airdrop.monsterCrate, -3, 0);
        Assert.True(WaitUntil(() => Tagged("Enemy").Length == 1, 2));
    }

    [Fact]
    public void TheFlyingPigsBonusCrateBringsANewPigOntoTheStack()
    {
        NewGame();
        Quiet();
        Then("wait 9");
        Spawn(Waves.flyingPig, 10, 0);
        Assert.True(WaitUntil(() => GameObject.Find("BonusPigCrate") && !GameObject.Find("BonusPigCrate").transform.parent, 5));
        // Six is the five-pig starting stack plus the bonus pig from the released crate.
        Assert.True(WaitUntil(() => Data.currentPigStack == 6, 8));
        Assert.Equal(6, Data.currentPigs);
    }
}
