/*
 * Plays the pig thieves through commands on a quiet field, where no wave starts: goblins that grab
 * pigs from the stack and walk off with them, pigs that are won back by a kill or lost, and the
 * other kinds of goblin, armoured, fat, flying and crossbow. Enemies are spawned from the wave
 * controller's units by index, and the pig count is read both from the game data and from the
 * printed stack line.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Goblins steal pigs, and the kinds of goblin.</summary>
public class PigTests : GameTest
{
    [Fact]
    public void AGoblinCarriesAPigOffAndAKilledCarriersPigWalksBackOntoTheStack()
    {
        NewGame();
        Quiet();
        // After nine seconds the starting pigs are on the stack.
        Then("wait 9");
        var thief = Spawn(Waves.unitGameObject[0], -6, 0).GetComponent<EnemyController>();
        Assert.True(WaitUntil(() => thief.carryingPig, 5));
        Assert.Contains("PigStack: 4", Then("wait 0.1"));
        Assert.True(WaitUntil(() => thief.transform.position.x < -4, 5));
        // Stopping the thief keeps it where the click aims, since the position is read when the
        // command is built.
        thief.currentMovementSpeed = 0;
        Then(Click(thief.gameObject) + "\nwait 0.6");
        var pig = GameObject.Find("Pig");
        // The dropped pig leaves its carrier, lands, then walks back and is removed, making the
        // stack 5 again.
        Assert.Null(pig.transform.parent);
        Assert.True(WaitUntil(() => pig.GetComponent<Rigidbody2D>().isKinematic, 2));
        Assert.True(WaitUntil(() => !pig, 3));
        Assert.Contains("PigStack: 5", Then("wait 0.1"));

        thief = Spawn(Waves.unitGameObject[0], 6, 0).GetComponent<EnemyController>();
        // A thief left alone walks off with its pig, which is then lost for good.
        Assert.True(WaitUntil(() => !thief, 20));
        Assert.Equal(4, Data.currentPigs);
        Assert.Contains("PigStack: 4", Then("wait 0.1"));

        // A carrier blown past the edge has dropped its pig, which is not lost.
        thief = Spawn(Waves.unitGameObject[0], 6, 0).GetComponent<EnemyController>();
        Assert.True(WaitUntil(() => thief.carryingPig && thief.transform.position.x > 10.5f, 20));
        // A gain of 10 fills the bar, so the right click below sets off an axeplode at the thief.
        Player.AxeplodeBonusGain(10);
        Then("rightclick 10.4 -5.3");
        Assert.True(WaitUntil(() => !thief, 3));
        // Still 4, as before this thief grabbed: the pig blown past the edge is not lost.
        Assert.Equal(4, Data.currentPigs);
    }

    [Fact]
    public void APigStillFallingCannotBeGrabbedButALandedOneCan()
    {
        NewGame();
        Quiet();
        // The goblin at -4 stands where the pig falls and is checked the moment the pig lands; the
        // one at -2.5 gets the landed pig.
        var standing = StandingEnemy<EnemyController>(0, -4);
        var pig = Spawn(Waves.pigs, -4, 0);
        Assert.True(WaitUntil(() => pig.GetComponent<Rigidbody2D>().isKinematic, 2));
        Assert.False(standing.carryingPig);
        var waiting = StandingEnemy<EnemyController>(0, -2.5f);
        Assert.True(WaitUntil(() => waiting.carryingPig, 2));
    }

    [Fact]
    public void TakingTheLastFreePigStartsSlowMotionAndGoblinsStunHermannOnAnEmptyStack()
    {
        WriteSave(wave: 1, pigs: 1);
        Continue();
        Quiet();
        Then("wait 8");
        Spawn(Waves.unitGameObject[0], -6, 0);
        // The save holds a single pig, so the first grab takes the last free one.
        Assert.True(WaitUntil(() => Status.slowMotion, 5));
        Assert.Equal(0.25f, Time.timeScale);
        // 2.1 s is 63 frames at 30 a second.
        Assert.True(WaitUntil(() => !Status.slowMotion, 2.1f));
        Assert.Equal(1, Time.timeScale);

        var goblin = Spawn(Waves.unitGameObject[0], 3, 0);
        // Once the goblin is past x 0.8 with the stack empty, Hermann is stunned, so the click
        // below throws nothing.
        Assert.True(WaitUntil(() => goblin.transform.position.x < 0.8f, 3));
        Then("click 3 0");
        Assert.Empty(Tagged("Projectile"));
    }

    [Fact]
    public void ArmouredGoblinsBreakApartAndFatOnesTakeTwoPigsAndStomp()
    {
        NewGame();
        Quiet();
        Then("wait 9");
        var armored = Spawn(Waves.unitGameObject[1], -6, 0).GetComponent<ArmoredGoboController>();
        // A low health lets one click break the armour.
        armored.maxHealth = 10;
        Assert.True(WaitUntil(() => armored.carryingPig && armored.transform.position.x < -3, 8));
        armored.currentMovementSpeed = 0;
        var broken = Then(Click(armored.gameObject) + "\nwait 0.4");
        Assert.Contains("Helmet", broken);
        // What is left is a plain goblin named Goblin, still holding the pig, as the only enemy.
        var goblin = Tagged("Enemy").Single().GetComponent<EnemyController>();
        Assert.Equal("Goblin", goblin.name);
        Assert.True(goblin.carryingPig);
        Assert.True(WaitUntil(() => !goblin, 10));
        // It escapes with the pig, so 5 becomes 4.
        Assert.Equal(4, Data.currentPigs);

        var fat = Spawn(Waves.unitGameObject[2], 5, 0).GetComponent<FatGoblin>();
        var stomping = Then("wait 0.6");
        Assert.Contains("plays stomp", stomping);
        Assert.True(WaitUntil(() => fat.carryingPig2, 8));
        Assert.True(fat.carryingPig);
        // The fat goblin takes two of the four, leaving 2.
        Assert.Contains("PigStack: 2", Then("wait 0.1"));
    }

    [Fact]
    public void AFlyerFliesOnFromTheBombItLetsGo()
    {
        NewGame();
        Quiet();
        var flyer = Spawn(Waves.unitGameObject[3], -2, 0).GetComponent<FlyingGoboController>();
        (flyer.powerUpChance, flyer.monsterCrateChance) = (0, 0);
        Assert.True(WaitUntil(() => GameObject.Find("Bomb") is GameObject bomb && !bomb.transform.parent, 3));
        Then("wait 0.5");
        Assert.True(flyer && flyer.transform.position.x > 0.5f);

        // It hovers at 3.5 / 10 for each pig on the stack and one more, as the pigs walk on.
        flyer.currentMovementSpeed = 0;
        Assert.True(WaitUntil(() => Data.currentPigStack == 5, 10));
        Then("wait 0.1");
        // With five pigs, 3.5 / 10 × (5 + 1) = 2.1, compared to three decimals.
        Assert.Equal(2.1f, flyer.yPosition, 3);
    }

    [Fact]
    public void AKilledFlyerDropsItsLoadAndLeavesAJetpackAndABodyThatGo()
    {
        NewGame();
        Quiet();
        var flyer = Spawn(Waves.unitGameObject[3], -4, 0).GetComponent<FlyingGoboController>();
        // A loaded flyer that cannot move stays where the click aims.
        flyer.movementSpeedLoaded = 0;
        Then("wait 0.2");
        Then(Click(flyer.gameObject) + "\nwait 1");
        Assert.False(flyer);
        // Exactly one of the three loads exists, and it has been let go.
        var load = new[] { "Bomb", "PowerUpCrate", "MonsterCrate" }.Select(GameObject.Find).Single(o => o);
        Assert.Null(load.transform.parent);
        var jetpack = GameObject.Find("Jetpack");
        var body = GameObject.Find("FallingGoblin");
        Assert.True(jetpack && body);
        Assert.True(WaitUntil(() => !jetpack && !body, 10));
    }

    [Fact]
    public void CrossbowGoblinsHoverAndShootStunningBolts()
    {
        NewGame();
        Quiet();
        var archer = Spawn(Waves.unitGameObject[5], 11, 0);
        // Set on the bolt the archer shoots, so its bolts do not miss.
        archer.GetComponent<CrossbowGoboController>().bolt.GetComponent<Bolt>().missingChance = 0;
        Assert.True(WaitUntil(() => GameObject.Find("Bolt"), 8));
        var hover = archer.transform.position.x;
        // Where it stops to shoot lies between 2.4 and 8.2.
        Assert.InRange(hover, 2.4f, 8.2f);
        Assert.True(WaitUntil(() => Playing("bolt_hit_1") || Playing("bolt_hit_2"), 3));
        Then("click -3 0");
        // A hit stuns Hermann, so the click throws no axe.
        Assert.Empty(Tagged("Projectile"));
        // It has stayed at its hover place, compared to one decimal.
        Assert.Equal(hover, archer.transform.position.x, 1);
    }
}
