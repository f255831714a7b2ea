/*
 * Plays Hermann's attacks through clicks, touches and right clicks: axes that hurt, kill and
 * score, the aim of the virtual joystick, the cooldown and the stun, crits and double fire, what
 * an axe does to armour, bolts, falling loads and the ground, and the axeplode that kills fill and
 * a right click sets off. Crits are set to 0 or 100 where a test counts damage, so every hit is
 * known.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Hermann's axes and the axeplode.</summary>
public class PlayerTests : GameTest
{
    [Fact]
    public void AClickThrowsAnAxeThatHurtsAGoblinAndAKillRaisesTheScore()
    {
        NewGame();
        // Without crits each axe does 10: 15 health falls to 5 after the first hit, and the second
        // kills for 100 points.
        Player.critChance = 0;
        var goblin = StandingEnemy<EnemyController>(0, -3);
        goblin.maxHealth = 15;
        Then("wait 0.1");
        Then(Click(goblin.gameObject) + "\nwait 0.6");
        Assert.Equal(5, goblin.currentHealth);
        var game = Then(Click(goblin.gameObject) + "\nwait 0.6");
        Assert.Contains("Score: 100", game);
        Assert.False(goblin.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void WithTheVirtualJoystickAxesFlyAlongTheDragAndBackWhenInverted()
    {
        Start("key\ncall Canvas.ShowOptions\nset VirtualJoystick true\ncall Canvas.Back\ncall Canvas.StartNewGame\nwait 2\ntouch 0 0");
        // Touching only starts the stick; no axe flies before the drag.
        Assert.Empty(Tagged("Projectile"));
        Then("drag 1 1\nwait 0.1");
        // A drag up and right sends the axe right of the middle; inverted, the same drag sends it
        // left.
        Assert.True(Tagged("Projectile").Single().transform.position.x > 0.3f);

        Then("release\ncall Canvas.QuitGame\ncall Canvas.ShowOptions\nset Inverted true\ncall Canvas.Back\ncall Canvas.StartNewGame\nwait 2\ntouch 0 0\ndrag 1 1\nwait 0.1");
        Assert.True(Tagged("Projectile").Single().transform.position.x < -0.3f);
    }

    [Fact]
    public void NoAxeFliesInTheCooldownOrWhileABoltHasStunnedHermann()
    {
        NewGame();
        // Two clicks at once give one axe, as the second comes within the cooldown; the 1.5 s wait
        // lets it end.
        Then("click 3 0\nclick 3 0");
        Assert.Single(Tagged("Projectile"));
        Then("wait 1.5");

        var bolt = Spawn(Waves.unitGameObject[5].GetComponent<CrossbowGoboController>().bolt, 3, -3.8f);
        bolt.GetComponent<Bolt>().missingChance = 0;
        // The bolt is gone once it has struck Hermann, who is then stunned.
        Assert.True(WaitUntil(() => !bolt, 2));
        Assert.Empty(Tagged("Projectile"));
        Then("click -3 0");
        Assert.Empty(Tagged("Projectile"));
        // A second later the stun is over and a click throws again.
        Then("wait 1\nclick -3 0");
        Assert.Single(Tagged("Projectile"));
    }

    [Fact]
    public void CritsDoubleTheDamageAndDoubleFireThrowsTwoAxesThatScoreAKillOnce()
    {
        NewGame();
        Quiet();
        (Player.critChance, Player.doubleFire) = (100, true);
        var goblin = StandingEnemy<EnemyController>(0, 1.2f);
        Then("wait 0.1");
        Then(Click(goblin.gameObject) + "\nwait 0.1");
        var axes = Tagged("Projectile").Select(a => a.GetComponent<AxeController>()).ToArray();
        Assert.Equal(2, axes.Length);
        // A crit doubles the 10 of a plain hit to 20.
        Assert.All(axes, axe => Assert.Equal(20, axe.damage));
        Assert.All(axes, axe => Assert.Equal("axe_crit", axe.sprite.GetComponent<SpriteRenderer>().sprite.name));
        // The two axes aim one unit apart in height.
        Assert.Equal(1, axes[1].target.y - axes[0].target.y, 3);
        // Both axes reach the one goblin, but the kill scores once, 100.
        Assert.Contains("Score: 100", Then("wait 0.6"));
    }

    [Fact]
    public void AxesBounceOffArmourKnockBoltsBackSetOffBombsBurstRocksAndStickInTheGround()
    {
        NewGame();
        Quiet();
        Player.critChance = 0;
        Then("click 4 -6\nwait 0.6");
        // An axe thrown low into the ground stays there as AxeStuck.
        Assert.NotNull(GameObject.Find("AxeStuck"));

        var armored = StandingEnemy<ArmoredGoboController>(1, -3);
        Then("wait 0.1");
        Then(Click(armored.gameObject) + "\nwait 0.2");
        var bounced = Tagged("Projectile").Single();
        Assert.True(bounced.GetComponent<AxeController>().bounceBack);
        // Off the helmet it flies back up.
        Assert.True(WaitUntil(() => bounced && bounced.transform.position.y > -2.5f, 0.5f));

        var bolt = Spawn(Waves.unitGameObject[5].GetComponent<CrossbowGoboController>().bolt, 5, -3.8f).GetComponent<Bolt>();
        bolt.missingChance = 0;
        Then("wait 0.5\nclick 5 -3.8\nwait 0.3");
        // A bolt hit by an axe gets a gravity scale of 0.5.
        Assert.Equal(0.5f, bolt.GetComponent<Rigidbody2D>().gravityScale);

        var flyer = Waves.unitGameObject[3].GetComponent<FlyingGoboController>();
        foreach (var load in new[] { flyer.bomb, flyer.rock })
        {
            // The bomb and then the rock fall from height 4; an axe thrown half a second later
            // stops each one, which is gone within a second.
            var falling = Spawn(load, 0, 4);
            Then("wait 0.5\nclick 0 6\nwait 0.5");
            Assert.True(falling.GetComponent<Rigidbody2D>().isKinematic);
            Assert.True(WaitUntil(() => !falling, 1));
        }
    }

    [Fact]
    public void KillsFillTheAxeplodeWhoseBlastHurtsAllInReachAndEmptiesTheBar()
    {
        NewGame();
        Quiet();
        Player.critChance = 0;
        var first = StandingEnemy<EnemyController>(0, -3);
        // A gain of 10 fills the bar with this one kill.
        first.axeplodeGain = 10;
        Then("wait 0.1");
        var game = Then(Click(first.gameObject) + "\nwait 0.5");
        Assert.Contains("Announcement: Axeplode ready! Right click to use.", game);
        Assert.Contains("AxeplodeBar: fill 1", game);

        var near = StandingEnemy<EnemyController>(0, 3);
        var further = StandingEnemy<EnemyController>(0, 4.5f);
        // The right click at x 3.5 is 0.5 from one goblin and 1 from the other, and the blast
        // reaches both.
        game = Then("wait 0.1\nrightclick 3.5 -3.9\nwait 1");
        Assert.True(near.currentHealth <= 0 && further.currentHealth <= 0);
        Assert.Contains("AxeplodeBar: fill 0", game);
        // Three kills at 100 each: the first by the axe, two by the blast.
        Assert.Contains("Score: 300", game);
    }
}
