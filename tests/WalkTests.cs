/*
 * Sends a single knight along level 1 with the opponent's towers removed. The tests check its
 * walking speed, what its arrival pays and costs, the win and lose screens, and the Restart, Next
 * Level and Main Menu buttons. They also check that the newGame flag Restart sets reaches the
 * PlayerPrefs file when Program.Main's input ends.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class WalkTests
{
    // Level 1, no towers, one knight (cost 15, speed 4, finishDamageMultiplier 10, coinsBack 3) sent.
    static GameObject SendKnight()
    {
        Level.LoadQuiet();
        Game.Frames(2);
        // Button 4 buys the knight, and Charge sends it as the only object tagged Player.
        Game.Run("click 4");
        Game.Run("click Charge");
        return GameObject.FindGameObjectWithTag("Player");
    }

    [Fact]
    public void ASentUnitWalksToTheGoalAndPaysOnArrival()
    {
        GameObject knight = SendKnight();
        Vector3 start = knight.transform.position;
        // After one frame to start moving, a speed of 4 covers 4 units in one second, checked to
        // two decimal places.
        Game.Frames(1);
        Game.Run("wait 1");
        Assert.Equal(4, Vector3.Distance(start, knight.transform.position), 2);
        Game.Run("wait 2.5");
        Assert.True(knight.activeSelf);
        // The knight is still there 3.5 s in and gone after 4.5 s. Coins end at 100 - 15 + 3 = 88,
        // and health at 100 - 10 = 90.
        Game.Run("wait 1");
        Assert.Null(GameObject.FindGameObjectWithTag("Player"));
        Assert.True(knight == null);
        Assert.Equal(100 - 15 + 3, Level.Queue.playerCoins);
        Assert.Equal(90, Level.Control.health);
    }

    [Fact]
    public void TheGoalAtNoHealthWinsEvenWhenTheLastWaveIsOutAndEmpty()
    {
        GameObject knight = SendKnight();
        // The knight's 10 damage takes health to 0, which must win even though the single wave is
        // already out and empty.
        Level.Control.health = 10;
        Level.Control.totalWaves = 1;
        string log = Game.Run("wait 6");
        Assert.Contains("you Win!", log);
        Assert.DoesNotContain("You Lose :(", log);
        Assert.True(GameObject.Find("Win Screen").activeSelf);
        // GameObject.Find returns only active objects, so null means the lose screen stayed
        // hidden.
        Assert.Null(GameObject.Find("Lose Screen"));
    }

    [Fact]
    public void TheLastWaveGoneWithTheGoalStandingLoses()
    {
        GameObject knight = SendKnight();
        Level.Control.totalWaves = 1;
        Assert.DoesNotContain("You Lose :(", Game.Run("wait 3.5"));
        Assert.Contains("You Lose :(", Game.Run("wait 2"));
        Assert.True(GameObject.Find("Lose Screen").activeSelf);
    }

    static void Win()
    {
        // Health at 0 and four frames bring up the win screen, which holds the end buttons.
        Level.Control.health = 0;
        Game.Frames(4);
    }

    [Fact]
    public void TheEndButtonsRestartGoOnOrGoBack()
    {
        Game.Load(1);
        Win();
        Game.Run("click Restart");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(100, Level.Control.health);
        Assert.Equal(1, PlayerPrefs.GetInt("newGame"));
        Win();
        Game.Run("click Next Level");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Win();
        // There is no scene 3, so the error is printed and scene 2 stays loaded.
        Assert.Contains("build index 3 is not in the build", Game.Run("click Next Level"));
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Game.Run("click Main Menu");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        // Restart's flag is on disk once the start's input ends.
        if (File.Exists(PlayerPrefs.path)) File.Delete(PlayerPrefs.path);
        Console.SetIn(new StringReader(""));
        // With empty input, Main ends at once, and the file then holds the flag that Restart set.
        Program.Main();
        Assert.Equal(new[] { "newGame=1" }, File.ReadAllLines(PlayerPrefs.path));
    }
}
