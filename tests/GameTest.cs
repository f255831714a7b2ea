using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game through the start program, as a player types commands, with a fresh save folder.</summary>
public abstract class GameTest : IDisposable
{
    static GameTest() => Scenes.Register(false);

    protected readonly string folder = Directory.CreateTempSubdirectory("game").FullName;
    /// <summary>All that the last commands printed.</summary>
    protected string printed;

    protected GameTest() => Application.persistentDataPath = folder;

    public void Dispose() => Directory.Delete(folder, true);

    /// <summary>Starts the program, plays the commands and returns the last screen.</summary>
    protected string Start(string commands = "") => Capture(() => Program.Play(new StringReader(commands)));

    /// <summary>Plays more commands in the running game and returns the last screen.</summary>
    protected string Then(string commands) => Capture(() => Program.Run(new StringReader(commands)));

    string Capture(Action play)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { play(); }
        finally { Console.SetOut(console); }
        printed = output.ToString();
        return printed.Substring(printed.LastIndexOf("== "));
    }

    protected string NewGame() => Start("key\ncall Canvas.StartNewGame\nwait 2");

    protected string Continue() => Start("key\ncall Canvas.ContinueGame\nwait 2");

    /// <summary>No wave starts: the field stays to the test.</summary>
    protected static void Quiet() => Waves.timeBetweenWave = 1000;

    protected void WriteSave(int wave, int score = 0, int pigs = 5, int multiplier = 1, float axeplode = 0) =>
        File.WriteAllText(Path.Combine(folder, "savedata.gd"), JsonUtility.ToJson(new SavegameData
        { currentWave = wave, playerScore = score, playerPigs = pigs, currentMultiplier = multiplier, currentSpawningCoins = 1, axeplodeBar = axeplode }));

    protected void WriteHighscore(int score) =>
        File.WriteAllText(Path.Combine(folder, "data.gd"), JsonUtility.ToJson(new HighscoreDate { highScore = score }));

    protected static GamedataController Data => GamedataController.gamedataController;
    protected static WaveController Waves => WaveController.waveController;
    protected static StatusController Status => StatusController.statusController;
    protected static PlayerController Player => GameObject.Find("Hermann").GetComponent<PlayerController>();
    protected static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    protected static GameObject Spawn(GameObject prefab, float x, float y) => UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);

    /// <summary>A goblin that stands still where it is put.</summary>
    protected static T StandingEnemy<T>(int unit, float x) where T : EnemyController
    {
        var enemy = Spawn(Waves.unitGameObject[unit], x, 0).GetComponent<T>();
        enemy.movementSpeed = enemy.movementSpeedLoaded = 0;
        return enemy;
    }

    protected static string Click(float x, float y) =>
        "click " + x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + y.ToString(System.Globalization.CultureInfo.InvariantCulture);

    protected static string Click(GameObject target) => Click(target.transform.position.x, target.transform.position.y);

    /// <summary>Runs frames until the condition holds, for at most the given seconds of game time.</summary>
    protected static bool WaitUntil(Func<bool> condition, float seconds)
    {
        for (var frames = seconds * 30; frames > 0 && !condition(); frames--) Host.Frame();
        return condition();
    }

    protected static bool Playing(string clip) =>
        Host.Live().Any(go => go.GetComponent<AudioSource>() is AudioSource source && source.isPlaying && source.clip.name == clip);

    /// <summary>Kills what the wave sends, through the enemies' own damage, until the next wave begins.</summary>
    protected static void ClearWave()
    {
        var wave = Data.currentWave;
        Assert.True(WaitUntil(() =>
        {
            foreach (var enemy in Tagged("Enemy").Select(e => e.GetComponent<EnemyController>()))
                if (enemy.rBody && enemy.GetComponent<Collider2D>().enabled) enemy.GetDamage(1000, enemy.transform.position);
            return Data.currentWave > wave;
        }, 120));
    }
}
