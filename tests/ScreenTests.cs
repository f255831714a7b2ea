/*
 * Screen tests cover sound volumes, the hit freeze, camera shake, letterboxing, shadow tinting,
 * XML enemy groups and the debug spawner. Each test drives the game with the script commands key,
 * call, set, wait and click. It then matches the printed scene text or live object state. Tests
 * that change global state, such as the screen size or the debug scene registration, restore it in
 * finally so later tests start from the defaults.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Sound, camera and shadow; enemy groups from XML; the debug spawner.</summary>
public class ScreenTests : GameTest
{
    [Fact]
    public void SoundsAndMusicPlayAtTheChosenVolumes()
    {
        // The script opens options, sets both volumes, goes back and starts a game. The output
        // after two seconds holds the music line.
        var game = Start("key\ncall Canvas.ShowOptions\nset SoundVolume 0.5\nset MusicVolume 0.25\ncall Canvas.Back\ncall Canvas.StartNewGame\nwait 2");
        Assert.Contains("Music: plays ingame_music at 0.2", game);
        // The regex accepts either axe_throw_1 or axe_throw_2, whichever the throw picks.
        Assert.Matches("AudioPlayer: plays axe_throw_[12] at 0.2", Then("click 3 0\nwait 0.1"));
    }

    [Fact]
    public void HitsFreezeTheGameBrieflyButNotInSlowMotionAndBlastsShakeTheCamera()
    {
        NewGame();
        Quiet();
        var goblin = StandingEnemy<EnemyController>(0, -3);
        goblin.maxHealth = 100;
        Then("wait 0.1");
        Then(Click(goblin.gameObject));
        Assert.True(WaitUntil(() => goblin.currentHealth < 100, 1));
        // Just after the first hit, timeScale sits near zero; that is the freeze. It must return
        // to 1 within 0.2 seconds.
        Assert.True(Time.timeScale < 0.001f);
        Assert.True(WaitUntil(() => Time.timeScale == 1, 0.2f));

        // With slowMotion on, a second hit must not freeze time. Health dropping below 90 shows
        // this hit landed after the first took it under 100.
        Status.slowMotion = true;
        Then("wait 0.5\n" + Click(goblin.gameObject));
        Assert.True(WaitUntil(() => goblin.currentHealth < 90, 1));
        Assert.Equal(1, Time.timeScale);

        // The bomb prefab is taken from the controller of unit 3. The test waits until its body
        // turns kinematic before watching the camera.
        var bomb = Spawn(Waves.unitGameObject[3].GetComponent<FlyingGoboController>().bomb, 5, -3);
        Assert.True(WaitUntil(() => bomb.GetComponent<Rigidbody2D>().isKinematic, 2));
        // Within 0.1 seconds the camera must be off 0,0, which is the shake, and back at 0,0 a
        // second later.
        Assert.DoesNotContain("Camera: at 0,0 ", Then("wait 0.1"));
        Assert.Contains("Camera: at 0,0 ", Then("wait 1"));
    }

    /// <summary>
    /// A 1024x768 screen is 1.33 wide per unit of height, against 16:9's 1.78. 1.33 / 1.78 = 0.75
    /// of the height is used, leaving (1 - 0.75) / 2 ≈ 0.13 as bars above and below. 2560x1080
    /// gives the same 0.75 across the width instead.
    /// </summary>
    [Theory]
    [InlineData(1024, 768, "view 0,0.13 1x0.75")]
    [InlineData(2560, 1080, "view 0.13,0 0.75x1")]
    public void OtherScreenShapesGetALetterboxOrPillarbox(int width, int height, string view)
    {
        (Screen.width, Screen.height) = (width, height);
        // The finally block puts the 1920x1080 default back even when the assertion fails.
        try { Assert.Contains(view, Start("wait 0.1")); }
        finally { (Screen.width, Screen.height) = (1920, 1080); }
    }

    [Fact]
    public void TheShadowTintsWhatEntersItUntilItLeaves()
    {
        NewGame();
        Quiet();
        Then("wait 9");
        var goblin = Spawn(Waves.unitGameObject[0], 4, 0).GetComponent<EnemyController>();
        // Splitting on "Goblin: " and taking element 1 checks only the text after the first goblin
        // label.
        Assert.DoesNotContain("tinted", Then("wait 0.1").Split("Goblin: ")[1]);
        Assert.True(WaitUntil(() => goblin.transform.position.x < 1.8f, 3));
        // Once the goblin is left of x 1.8 it is inside the shadow and prints the #A6A6A6 tint.
        Assert.Contains("tinted #A6A6A6", Then("wait 0.1").Split("Goblin: ")[1]);
        // Carrying a pig back past x 2.5 takes it out of the shadow, so the tint must be gone.
        Assert.True(WaitUntil(() => goblin.carryingPig && goblin.transform.position.x > 2.5f, 5));
        Assert.DoesNotContain("tinted", Then("wait 0.1").Split("Goblin: ")[1]);
    }

    [Fact]
    public void EnemyGroupsAreReadFromXmlAndOneComesBackAtRandom()
    {
        var xml = Path.Combine(folder, "groups.xml");
        // The file holds one group of two entries: 3 Goblin and 1 FatGoblin.
        File.WriteAllText(xml, "<Groups><Group><Entry><Num>3</Num><Unit>Goblin</Unit></Entry><Entry><Num>1</Num><Unit>FatGoblin</Unit></Entry></Group></Groups>");
        NewGame();
        Then("call EnemyGroups.GetGroups " + xml + "\ncall EnemyGroups.ReturnRandomGroup");
        // Each entry prints as index, count and unit. With a single group, the random pick must
        // return that group before the game text resumes.
        Assert.Contains("0: 3 Goblin\n1: 1 FatGoblin\n== Game", printed);
    }

    [Fact]
    public void TheDebugSpawnerSpawnsOnEitherSideUntilMaxEnemies()
    {
        // Registering the debug scene turns the spawner on. The finally block unregisters it so
        // other tests get the normal game.
        Scenes.Register(true);
        try
        {
            NewGame();
            Quiet();
            Data.maxEnemies = 4;
            Assert.InRange(Data.currentEnemies, 1, 2);
            // The first enemy appears 12 units to either side of the centre.
            Assert.Equal(12, Mathf.Abs(Tagged("Enemy")[0].transform.position.x));
            Then("wait 0.5");
            Assert.InRange(Data.currentEnemies, 1, 2);
            Then("wait 15");
            // After 15 seconds the spawner has filled up to the maxEnemies cap of 4.
            Assert.Equal(4, Data.currentEnemies);
        }
        finally { Scenes.Register(false); }
    }
}
