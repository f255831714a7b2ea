/*
 * Wave tests cover the announcement and wave loop, checkpoint saves, flying pigs, airdrops, pause,
 * game over and the highscore upload. Most tests start from a save written by WriteSave and
 * resumed with Continue, and finish waves with ClearWave. They check the savedata.gd and data.gd
 * files in the test folder as well as the printed text. The upload test runs a local highscore
 * server on a free loopback port. It then points Data.highscoreUrl at that server so the game's
 * request stays on the machine.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>Waves, the HUD, game over and the upload to the board.</summary>
public class WaveTests : GameTest
{
    [Fact]
    public void AWaveAnnouncesItselfSpendsItsCoinsAndEndsWhenNoEnemyIsLeft()
    {
        // NewGame returns the first printed screen, which carries the opening announcement.
        Assert.Contains("Announcement: Defend your pigs...", NewGame());
        Assert.Contains("Announcement: Wave 1 starting in ... 3", Then("wait 5"));
        var game = Then("wait 5");
        Assert.Contains("PigStack: 5", game);
        Assert.Contains("Hermann: at 0,-1.3", game);

        var spawned = new System.Collections.Generic.HashSet<GameObject>();
        // Tagged returns the same live enemies on every poll, so the HashSet collects each spawned
        // enemy once until the spawner reaches WAITING.
        Assert.True(WaitUntil(() => { spawned.UnionWith(Tagged("Enemy")); return Waves.currentStatus == WaveController.SpawnerStatus.WAITING; }, 20));
        Assert.Contains("WaveStatus: fill 0", Then("wait 1"));
        // Wave 1's ten coins buy goblins alone: the others come in later waves.
        Assert.Equal(4, spawned.Count);
        Assert.All(spawned, enemy => Assert.Equal("Goblin", enemy.name));

        // The goblins take pigs and leave; with none left the next wave counts down.
        Assert.True(WaitUntil(() => Data.currentWave == 2, 60));
        Assert.Empty(Tagged("Enemy"));
        Assert.Contains("Wave: 2", Then("wait 0.1"));
        // Clearing a wave has added launch power for the airdrop.
        Assert.True(AirDrop.airdrop.currentLaunchPower > 0);
    }

    [Fact]
    public void EveryFifthWaveIsSavedAndContinueResumesIt()
    {
        // Wave 5 is a checkpoint wave, so clearing it prints the checkpoint and saves wave 6 as
        // the wave to resume.
        WriteSave(wave: 5, score: 800);
        Continue();
        ClearWave();
        Assert.Contains("Checkpoint: Checkpoint!", Then("wait 0.1"));
        Assert.Contains("\"currentWave\":6", File.ReadAllText(Path.Combine(folder, "savedata.gd")));
        Assert.Contains("Wave: 6", Continue());
    }

    [Fact]
    public void AFlyingPigComesWithEveryOddWave()
    {
        // Clearing wave 2 starts wave 3, an odd wave, which brings the flying pig.
        WriteSave(wave: 2);
        Continue();
        ClearWave();
        Assert.NotNull(GameObject.Find("FlyingPig"));
    }

    [Fact]
    public void FullLaunchPowerAirdropsCratesOnceTheWaveHasSpentHalfItsCoins()
    {
        WriteSave(wave: 100);
        Continue();
        // Adding 100 fills the launch power. The monster crates are counted once they have left
        // their parent, that is, once they are dropped.
        AirDrop.airdrop.AddLaunchPower(100);
        // From wave 100 on every drop position gets a monster crate.
        Assert.True(WaitUntil(() => Host.Live().Count(o => o.name == "MonsterCrate" && !o.transform.parent) == 2, 15));
        Assert.Equal(0, AirDrop.airdrop.currentLaunchPower);
        // A second full charge during the same wave leaves the power at zero.
        AirDrop.airdrop.AddLaunchPower(100);
        Assert.Equal(0, AirDrop.airdrop.currentLaunchPower);
    }

    [Fact]
    public void PauseStopsTimeAndHidesTheHudUntilResumedAndQuitLeavesForTheMenu()
    {
        NewGame();
        var paused = Then("wait 3\ncall Canvas.PauseMenu");
        Assert.Equal(0, Time.timeScale);
        Assert.DoesNotContain("Score:", paused);
        Assert.Contains("Resume: button", paused);
        // The pig's x stays the same across two seconds of pause, which shows time is stopped.
        var pig = GameObject.Find("Pig").transform.position;
        Then("wait 2");
        Assert.Equal(pig.x, GameObject.Find("Pig").transform.position.x);

        Assert.Contains("Score: 0", Then("call Canvas.ExitPauseMenu"));
        Assert.Equal(1, Time.timeScale);
        Assert.StartsWith("== MainMenu", Then("call Canvas.QuitGame"));
        // Quitting destroys the in-game GUI controller, so Unity's truth test on the static
        // reference is false.
        Assert.False(GUIControllerGame.guiControllerGame);
    }

    /// <summary>A continued game with one pig, which a goblin carries off.</summary>
    string LoseTheLastPig(int score)
    {
        // The stored highscore of 500 lets a score of 700 count as a new highscore. The save holds
        // a single pig, so the first goblin ends the game.
        WriteHighscore(500);
        WriteSave(wave: 1, score: score, pigs: 1);
        Continue();
        Assert.True(WaitUntil(() => Data.currentPigs == 0, 60));
        return Then("wait 0.1");
    }

    [Fact]
    public void LosingTheLastPigEndsTheGameAndSavesTheBeatenHighscore()
    {
        Assert.Contains("plays game_over", LoseTheLastPig(700));
        // Game over deletes the save, so Continue has nothing left to resume.
        Assert.False(File.Exists(Path.Combine(folder, "savedata.gd")));
        Assert.Contains("Message: New highscore!", Then("wait 4"));
        var over = Then("wait 4");
        Assert.Contains("Score: 700", over);
        Assert.Contains("TryAgain: button", over);
        // The beaten highscore of 700 is written to data.gd.
        Assert.Contains("\"highScore\":700", File.ReadAllText(Path.Combine(folder, "data.gd")));
        Assert.StartsWith("== LoadingStartGame", Then("call Canvas.TryAgain"));
    }

    [Fact]
    public void UploadSendsTheNicknameAndScoreToTheBoardAndAnEmptyNameFails()
    {
        // Binding to port 0 makes the system pick a free port. The listener is then stopped so the
        // highscore server can bind that port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        new Thread(() => HighscoreServer.Serve(port)) { IsBackground = true }.Start();
        var board = "http://127.0.0.1:" + port + "/highscores.php";
        var http = new HttpClient();
        // Polling the board until it answers makes sure the server is up before the game uploads
        // to it.
        Assert.True(WaitUntil(() => { try { return http.GetAsync(board).Result.IsSuccessStatusCode; } catch { return false; } }, 5));

        LoseTheLastPig(700);
        Data.highscoreUrl = "http://127.0.0.1:" + port + "/highscore.php";
        Then("wait 8\ncall Canvas.ShowUploadPanel");
        // Uploading with no nickname shows the failure message and leaves the board empty.
        Assert.Contains("ErrorMessage: Upload failed!", Then("call Canvas.UploadHighscore\nwait 0.1"));
        Assert.Equal("", http.GetStringAsync(board).Result);

        // With a nickname set, the upload succeeds. Both upload buttons go, and the board lists
        // the nickname with the score of 700.
        var over = Then("set Nickname Hermann\ncall Canvas.UploadHighscore\nwait 0.1");
        Assert.DoesNotContain("ButtonSend", over);
        Assert.DoesNotContain("ButtonUpload", over);
        Assert.Contains("TryAgain: button", over);
        Assert.Equal("Hermann 700\n", http.GetStringAsync(board).Result);
    }
}
