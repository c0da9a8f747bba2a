/*
 * Drives the main menu, scene 0, with click and select commands. New Game and Continue write the
 * newGame flag to the PlayerPrefs file and open level 1, and Level 2 opens scene 2. Quit is
 * checked through Program.Main's input loop, and the tests also cover the dropdown's Submit
 * message and the reply to an unknown button.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    [Theory]
    [InlineData("New Game", "newGame=1")]
    [InlineData("Continue", "newGame=0")]
    public void NewGameAndContinueSaveTheFlagAndLoadLevelOne(string button, string saved)
    {
        Game.Load(0);
        // The file is removed after loading, so the single expected line comes from this click
        // alone.
        if (File.Exists(PlayerPrefs.path)) File.Delete(PlayerPrefs.path);
        Game.Run("click " + button);
        Assert.Equal(new[] { saved }, File.ReadAllLines(PlayerPrefs.path));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void LevelTwoLoadsSceneTwo()
    {
        Game.Load(0);
        Game.Run("click Level 2");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(GameObject.Find("Map"));
    }

    [Fact]
    public void QuitEndsTheLoop()
    {
        Game.Load(0);
        // Main reads commands from standard input. Quit must stop it before "click Level 1" runs,
        // so the scene stays 0.
        System.Console.SetIn(new StringReader("click Quit\nclick Level 1\n"));
        Program.Main();
        Assert.True(Application.quitRequested);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void SubmitShowsTheSelectionOrAsksForOne()
    {
        Game.Load(0);
        Assert.Contains("Dropdown Result: Error: Please make a selection", Game.Run("click Submit"));
        Game.Run("select Dropdown With Placeholder 1");
        Assert.Contains("Dropdown Result: Selected values:\n0 - 1", Game.Run("click Submit"));
    }

    [Fact]
    public void AnUnknownButtonIsNamed()
    {
        Game.Load(0);
        Assert.Contains("no button named Play", Game.Run("click Play"));
    }
}
