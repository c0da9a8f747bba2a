/*
 * Sends mouse and click commands to level 1, where Game.Click turns a ground point into screen
 * coordinates by multiplying by 20. The tests check what the pointer handlers do: show and hide a
 * tower's range, log the piece or hex hit with its neighbours, and move a unit icon until the
 * right button. They also cover the colour bars' stepping over frames and the Start button's
 * running flag and score.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PointerTests
{
    [Fact]
    public void ClickingATowerShowsItsOwnRangeAndAClickElsewhereHidesIt()
    {
        Level.LoadStartingTower();
        // A Fast Tower (range 5) beside the starting Freeze Tower (range 6).
        GameObject tower = Object.Instantiate(Level.Enemy.fastTowerPrefab, Level.Position("hex_1_5"), Quaternion.identity);
        // The range indicator is the tower's first child.
        GameObject range = tower.transform.GetChild(0).gameObject;
        Game.Click(tower.transform.position);
        Assert.True(range.activeSelf);
        // A range of 5 gives a scale of 10 on each axis, twice the range, rather than the Freeze
        // Tower's 12.
        Assert.Equal(new Vector3(10, 10, 10), range.transform.localScale);
        Game.Click(Level.Position("hex_3_7"));
        Assert.False(range.activeSelf);
    }

    [Fact]
    public void ALeftClickLogsThePieceHitAndNothingWhenNothingIsHit()
    {
        Level.LoadQuiet();
        Assert.Contains("Chess Piece", Game.Click(Level.Position("Chess Piece")));
        // This point becomes screen (780, 580), where the click hits nothing and prints nothing.
        Assert.Equal("", Game.Click(new Vector3(39, 0, 29)));
    }

    [Fact]
    public void ALeftClickOnAHexLogsItAndItsSixNeighbours()
    {
        Level.LoadQuiet();
        string log = Game.Click(Level.Position("hex_3_7"));
        Assert.Contains("This is hex_3_7", log);
        // Row 7 is odd, so the neighbours follow the shifted-row layout. Each one is logged as its
        // GameObject's string form.
        foreach ((int x, int y) in Level.Neighbours(3, 7))
            Assert.Contains("hex_" + x + "_" + y + " (UnityEngine.GameObject)", log);
    }

    [Fact]
    public void TheUnitIconFollowsThePointerUntilTheRightButton()
    {
        Level.LoadQuiet();
        // The pointer is placed before the icon is made. The icon then follows moves in screen
        // coordinates until button 1 is pressed, after which later moves leave it at (150, 120).
        Game.Run("mouse 100 100");
        Game.Run("click Unit Icon");
        Transform icon = GameObject.Find("Unit Icon Sprite(Clone)").transform;
        Assert.Same(GameObject.Find("Canvas").transform, icon.parent);
        Game.Run("mouse 150 120");
        Assert.Equal(new Vector3(150, 120, 0), icon.position);
        Game.Run("mouse 200 140 1");
        Game.Run("mouse 300 300");
        Assert.Equal(new Vector3(150, 120, 0), icon.position);
    }

    // The frames at which the channel changed, each change one step.
    static List<int> Steps(List<int> channel)
    {
        var at = new List<int>();
        for (int i = 1; i < channel.Count; i++)
            if (channel[i] != channel[i - 1])
            {
                Assert.Equal(1, System.Math.Abs(channel[i] - channel[i - 1]));
                at.Add(i);
            }
        return at;
    }

    [Fact]
    public void EachBarStepsOneChannelAtItsOwnIntervalAndTurnsAtItsBounds()
    {
        Game.Load(1);
        // Red starts at 102 and blue's channel at 101 with an upper bound of 103, so both reach
        // their bounds and turn within 200 frames.
        Game.Get<ColorChange>("Red Bar").color = 102;
        Game.Get<ColorChange>("Blue Bar").color1 = 101;
        Game.Get<ColorChange>("Blue Bar").higher1 = 103;
        var red = new List<int>();
        var blue = new List<int>();
        for (int frame = 0; frame < 200; frame++)
        {
            Game.Frames(1);
            red.Add((int)System.Math.Round(Game.Get<MeshRenderer>("Red Bar").material.color.r * 255));
            blue.Add((int)System.Math.Round(Game.Get<MeshRenderer>("Blue Bar").material.color.g * 255));
        }
        foreach (List<int> channel in new[] { red, blue })
        {
            List<int> steps = Steps(channel);
            // The gap between the first two changes, in seconds, must lie between 0.05 and 0.2
            // plus one frame's slack, and every later gap must equal it.
            int interval = steps[1] - steps[0];
            Assert.InRange(interval * Engine.deltaTime, 0.05f, 0.2f + Engine.deltaTime);
            Assert.All(steps.Skip(1).Zip(steps, (later, earlier) => later - earlier), gap => Assert.Equal(interval, gap));
        }
        // Red must fall to 100 and then rise again, and blue must cover 100 to 103 and come back
        // down from 103.
        Assert.Equal(100, red.Min());
        Assert.Contains(101, red.SkipWhile(value => value != 100));
        Assert.Equal(100, blue.Min());
        Assert.Equal(103, blue.Max());
        Assert.Contains(102, blue.SkipWhile(value => value != 103));
    }

    [Fact]
    public void NextWaveLogsWorking()
    {
        Game.Load(1);
        Assert.Contains("working", Game.Run("click Next Wave"));
    }

    [Fact]
    public void StartTurnsRunningOnAndScoresEachFrameAUnitStandsOnTheTarget()
    {
        Level.LoadQuiet();
        StartButton start = Game.Get<StartButton>("Start");
        // The pawn has no speed, so it stays on the Target.
        Units.Still(Level.Position("Target"));
        Game.Frames(1);
        Assert.False(start.RunningStatus());
        Game.Run("click Start");
        Assert.True(start.RunningStatus());
        Assert.Equal(1, start.score);
        Game.Frames(3);
        Assert.Equal(2, start.score);
    }
}
