/*
 * Checks the menus by starting the program with a fresh save folder and typing commands: the
 * start-up loading screen, the main menu's highscore, version and continue tint, new and continued
 * games, the options page, and the pig pacing on the loading screen before a game. Screens are
 * checked by their header line and by lines such as "Wave: 6" in the last screen printed.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Start-up, main menu, options and the loading screen.</summary>
public class MenuTests : GameTest
{
    [Fact]
    public void StartUpReadsTheFilesAndOpensTheMenuAfterFourSeconds()
    {
        WriteHighscore(1234);
        WriteSave(wave: 6);
        // After 3.9 s the start-up screen still shows, yet the save has already been read; 0.2 s
        // more passes four seconds and the menu opens.
        Assert.StartsWith("== LoadingStartUp", Start("wait 3.9"));
        Assert.Equal(6, Data.currentWave);
        var menu = Then("wait 0.2");
        Assert.StartsWith("== MainMenu", menu);
        Assert.Contains("Highscore: 1234", menu);
        Assert.Contains("Version: Version 1.0", menu);
    }

    [Fact]
    public void AnyKeyOpensTheMenuAtOnceWithTheHighscoreHiddenAtZero()
    {
        var menu = Start("key");
        Assert.StartsWith("== MainMenu", menu);
        // The leading line break makes only a line that starts with Highscore count; with no
        // highscore file the score is zero and that line is left out.
        Assert.DoesNotContain("\nHighscore:", menu);
    }

    [Fact]
    public void NewGameDeletesTheSaveAndStartsFresh()
    {
        WriteSave(wave: 6, score: 500);
        Assert.StartsWith("== LoadingStartGame", Start("key\ncall Canvas.StartNewGame"));
        Assert.False(File.Exists(Path.Combine(folder, "savedata.gd")));
        var game = Then("wait 2");
        Assert.StartsWith("== Game", game);
        Assert.Contains("Wave: 1", game);
        Assert.Contains("Score: 0", game);
    }

    [Fact]
    public void ContinueResumesTheSavedWaveScoreAndPigs()
    {
        WriteSave(wave: 6, score: 500, pigs: 3, multiplier: 3, axeplode: 5);
        // The continue text is tinted only when a save exists.
        Assert.Contains("ContinueText: Continue tinted #76648C", Start("key"));
        var game = Then("call Canvas.ContinueGame\nwait 2");
        Assert.Contains("Wave: 6", game);
        Assert.Contains("Score: 500", game);
        Assert.Contains("Multiplier: x3", game);
        // A saved bar of 5 shows as fill 0.5.
        Assert.Contains("AxeplodeBar: fill 0.5", game);
        // The three saved pigs show on the stack only after they have walked on, which these nine
        // seconds allow.
        Assert.Contains("PigStack: 3", Then("wait 9"));
    }

    [Fact]
    public void ContinueWithoutASaveDoesNothing()
    {
        var menu = Start("key\ncall Canvas.ContinueGame");
        Assert.StartsWith("== MainMenu", menu);
        Assert.DoesNotContain("#76648C", menu);
    }

    [Fact]
    public void TheBoardButtonOpensItsPageAndQuitEndsTheProgram()
    {
        Start("key\ncall Canvas.OnlineHighscore\ncall Canvas.QuitGame\nwait 1");
        Assert.Contains("Opens " + Scenes.OnlineHighscoreUrl, printed);
        Assert.True(Host.quit);
        // Quitting stops the commands, so the wait after it is never played.
        Assert.DoesNotContain("> wait 1", printed);
    }

    [Fact]
    public void OptionsSaveTheControlsSwitchTheLanguageAndSetTheVolumes()
    {
        var options = Start("key\ncall Canvas.ShowOptions\nset Inverted true\nset VirtualJoystick true\nset Language 1\nset SoundVolume 0.5\nset MusicVolume 0.25");
        Assert.Contains("VolumeText: Lautstärke", options);
        Assert.Contains("LanguageText: Sprache", options);
        Assert.Equal(0.5f, GamePreferencesController.gamePreferencesController.soundVolume);
        Assert.Equal(0.25f, GamePreferencesController.gamePreferencesController.musicVolume);
        Assert.Contains("VolumeText: Volume", Then("set Language 0"));
        Assert.StartsWith("== MainMenu", Then("call Canvas.Back"));

        // A second start in the same folder reads both toggles back as on.
        options = Start("key\ncall Canvas.ShowOptions");
        Assert.Contains("Inverted: on", options);
        Assert.Contains("VirtualJoystick: on", options);
    }

    [Fact]
    public void TheLoadingPigPacesUntilTheGameOpensAfterTwoSeconds()
    {
        Start("key\ncall Canvas.StartNewGame");
        var pig = GameObject.Find("LoadingPig").transform;
        float left = 9, last = 0;
        // Host.Frame runs in the loop's step, so each of the 55 positions is read before its
        // frame; left keeps the smallest x, starting from 9, and last the final one.
        for (var frame = 0; frame < 55; frame++, Host.Frame()) left = System.Math.Min(left, last = pig.position.x);
        Assert.InRange(left, 3.7f, 3.8f);
        // The pig got no further left than 3.7 to 3.8 and then came back more than one unit, so it
        // turned.
        Assert.True(last > left + 1);
        // 55 frames at 30 a second is about 1.83 s, short of two, so the loading screen still
        // shows; 0.3 s more passes two and the game opens.
        Assert.Equal("LoadingStartGame", Host.scene);
        Assert.StartsWith("== Game", Then("wait 0.3"));
    }
}
