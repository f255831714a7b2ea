/*
 * Drives the two bosses through typed commands and frame waits: the PigOMat2000 that grabs a pig
 * from the stack, the airship that bombs from the middle of the field, and a boss that is still
 * alive when the next boss wave comes. Each test reads the printed screen for the pig stack, the
 * boss health bar and the music. A boss is ended by clicking its parts after Hermann's damage has
 * been raised.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The bosses.</summary>
public class BossTests : GameTest
{
    [Fact]
    public void ThePigOMatGrabsAPigWhichHitsOnTheBasketWinBackAndHitsOnTheDriverWreckIt()
    {
        NewGame();
        Quiet();
        // Nine seconds let the stack fill first, so a grab takes it from 5 to 4.
        Then("wait 9");
        (Player.damage, Player.critChance) = (200, 0);
        var machine = Spawn(Waves.pigOMat, 14, 0).GetComponent<PigOMat2000>();
        Assert.True(WaitUntil(() => machine.pig.activeSelf, 12));
        var grabbed = Then("wait 0.1");
        Assert.Contains("PigStack: 4", grabbed);
        Assert.Contains("BossHealth: fill 1", grabbed);
        Assert.Contains("Music: plays boss_music", grabbed);

        // It turns to leave, and the basket faces Hermann.
        Then("wait 0.6");
        // Aims just right of the pig and low, where the basket is; a hit there wins the pig back,
        // so it is no longer shown in the machine.
        Then(Click(machine.pig.transform.position.x + 0.2f, -2.8f) + "\nwait 0.4");
        Assert.False(machine.pig.activeSelf);

        Then("wait 0.2");
        Assert.Contains("BossHealth: fill 0.23", Then(Click(machine.gobo) + "\nwait 0.6"));
        Then(Click(machine.gobo));
        Assert.True(WaitUntil(() => !machine, 4));
        // The freed pig walks back, bringing the stack from 4 to 5.
        Assert.True(WaitUntil(() => Data.currentPigStack == 5, 5));
        var wrecked = Then("wait 0.1");
        Assert.DoesNotContain("BossHealth", wrecked);
        Assert.Contains("Music: plays ingame_music", wrecked);

        // Wrecked while its gripper reaches out, it takes no pig.
        machine = Spawn(Waves.pigOMat, 14, 0).GetComponent<PigOMat2000>();
        // Past x 1.3 the gripper is reaching out; at 1000 damage one click wrecks the machine
        // before the grab is done.
        Assert.True(WaitUntil(() => machine.transform.position.x < 1.3f, 12));
        Player.damage = 1000;
        Then("wait 0.2\n" + Click(machine.gobo));
        Assert.True(WaitUntil(() => !machine, 4));
        Assert.Contains("PigStack: 5", Then("wait 0.1"));
    }

    [Fact]
    public void TheAirshipComesOnABossWaveBombsFromTheMiddleAndCrashesAtZeroHealth()
    {
        WriteSave(wave: 10);
        Continue();
        // Continuing from wave 10 brings the airship within 15 seconds.
        Assert.True(WaitUntil(() => Tagged("Boss").Length == 1, 15));
        var ship = Tagged("Boss")[0].GetComponent<AirShip>();
        Assert.Contains("BossHealth: fill 1", Then("wait 0.1"));
        // Waits for a bomb whose origin is the airship itself, not one from another enemy.
        Assert.True(WaitUntil(() => Tagged("Bomb").Any(b => b.GetComponent<BombController>().origin == ship.gameObject), 15));
        Assert.InRange(ship.transform.position.x, -0.1f, 0.1f);
        Assert.True(WaitUntil(() => Playing("gunner_laugh"), 5));

        Player.damage = 1000;
        // Hermann throws again whenever a bomb has stunned him or something else took the axe.
        for (var throws = 0; throws < 10 && !ship.crashing; throws++)
            Then(Click(ship.transform.position.x + 1.5f, 3) + "\nwait 0.7");
        Assert.True(ship.crashing);
        Assert.True(WaitUntil(() => !ship, 3));
        var after = Then("wait 0.1");
        Assert.DoesNotContain("BossHealth", after);
        Assert.Contains("Music: plays ingame_music", after);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ABossStillAliveAtTheNextBossWaveDoublesItsHealth(bool pigOMat)
    {
        WriteSave(wave: 19);
        Continue();
        var boss = Spawn(pigOMat ? Waves.pigOMat : Waves.airshipBoss, -14, 0);
        Then("wait 0.1");
        int Health() => pigOMat ? boss.GetComponent<PigOMat2000>().initialHealth : boss.GetComponent<AirShip>().initialHealth;
        // At wave 19 the machine has 440 and the airship 340; the next boss wave doubles this to
        // 880 or 680 instead of sending a second boss, which the single boss found below checks.
        Assert.Equal(pigOMat ? 440 : 340, Health());
        ClearWave();
        Assert.True(WaitUntil(() => Waves.currentStatus == WaveController.SpawnerStatus.SPAWNING, 10));
        Assert.Equal(pigOMat ? 880 : 680, Health());
        Assert.Single(new[] { "AirShip", "PigOMat" }.Select(GameObject.Find).Where(b => b));
    }
}
