/*
 * Checks level 1's scene as Game builds it: the generated hex map and path, the opponent's
 * starting tower, the inventory labels and queues, the buttons that queue, undo and send units,
 * and the text labels. Each test loads the scene afresh through Game.Load or one of Level's
 * loaders, advances a fixed number of frames, and then reads component fields or presses buttons
 * with Game.Run and inspects what was printed. The tests tell which template or prefab a hex came
 * from by the colour of its material, and they treat 9999 in a queue slot as empty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Hexes are matched to templates and prefabs by this colour, so two templates with equal
    /// colours would make the Single lookup below throw.
    /// </summary>
    static Color Colour(GameObject tile) => tile.GetComponent<MeshRenderer>().material.color;

    // With the levels' rules, and with each template forbidding both others, so that some hexes have none left.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheMapFillsTheInnerHexesWithTemplatesWhoseRulesHold(bool eachForbidsTheOthers)
    {
        Game.Load(1);
        GameObject[] templates = GameObject.FindGameObjectsWithTag("defaultplains");
        // The rules are rewritten before the next frame, and the map is read after that frame.
        // With every side of every template forbidding both others, a placed template blocks the
        // rest beside it, so some hexes are left with no allowed template.
        if (eachForbidsTheOthers)
            foreach (GameObject template in templates)
                foreach (Rules side in template.GetComponent<HexBehavior>().limits.ruleList)
                    side.rules = templates.Where(other => other != template).ToList();
        Game.Frames(1);
        GameObject[,] hexes = Game.Get<MapGenerator>("Map").hexes;
        HexBehavior[] tiles = Object.FindObjectsOfType<HexBehavior>();
        // Walks every cell of the Size by Size grid, and each must hold a hex named after its own
        // coordinates.
        for (int x = 0; x < LevelScene.Size; x++)
            for (int y = 0; y < LevelScene.Size; y++)
            {
                GameObject hex = hexes[x, y];
                Assert.Equal("hex_" + x + "_" + y, hex.name);
                // The placeholder that a template replaced is gone.
                Assert.Single(tiles, behaviour => behaviour.name == hex.name);
                // The outer ring (x or y equal to 0 or Size - 1) is never templated: it must be
                // tagged EdgeHex, have no renderer, and is not checked further.
                bool edge = x == 0 || y == 0 || x == LevelScene.Size - 1 || y == LevelScene.Size - 1;
                (int, int)[] beside = Level.Neighbours(x, y);
                if (edge)
                {
                    Assert.Equal("EdgeHex", hex.tag);
                    Assert.Null(hex.GetComponent<MeshRenderer>());
                    continue;
                }
                if (hex.tag == "DefaultHex")
                {
                    // A placeholder stays only where the templates beside it rule out every template.
                    var ruledOut = Enumerable.Range(0, 6).Select(side => hexes[beside[side].Item1, beside[side].Item2])
                        .Where(neighbour => neighbour.tag == "plains").SelectMany(neighbour => neighbour.GetComponent<HexBehavior>().limits.ruleList[0].rules);
                    // Only ruleList[0] of each plains neighbour is read. Except yields the
                    // templates that none of those lists forbids, and a placeholder is only
                    // allowed when that set is empty.
                    Assert.Empty(templates.Except(ruledOut));
                    continue;
                }
                // Every other inner hex must have been replaced by a template tagged plains.
                Assert.Equal("plains", hex.tag);
                List<Rules> rules = hex.GetComponent<HexBehavior>().limits.ruleList;
                // rules[side] lists the templates that may not stand at beside[side]. The
                // neighbour's template is found by colour and must be absent from that list.
                // Neighbours that are edges or placeholders are skipped.
                for (int side = 0; side < 6; side++)
                {
                    GameObject neighbour = hexes[beside[side].Item1, beside[side].Item2];
                    if (neighbour.tag != "plains") continue;
                    GameObject template = templates.Single(t => Colour(t).Equals(Colour(neighbour)));
                    Assert.DoesNotContain(template, rules[side].rules);
                }
            }
    }

    [Fact]
    public void ThePathJoinsTheWaypointsByAShortestRouteAndTheSpecialTilesStandAtTheirCoordinates()
    {
        Game.Load(1);
        Game.Frames(2);
        PathWayGenerator path = Level.Path;
        // Is compares the hex at a grid coordinate with a prefab by colour. Whole float
        // coordinates such as 3f print as "3", which matches the hex names.
        bool Is(GameObject prefab, Vector2 at) => Colour(GameObject.Find("hex_" + at.x + "_" + at.y)).Equals(Colour(prefab));
        Vector2[] waypoints = path.waypointCoordinates;
        for (int i = 0; i + 1 < waypoints.Length; i++)
        {
            Assert.True(Is(path.pathway, waypoints[i]));
            // Breadth first over pathway tiles: the steps taken equal the hex distance.
            var from = ((int)waypoints[i].x, (int)waypoints[i].y);
            var to = ((int)waypoints[i + 1].x, (int)waypoints[i + 1].y);
            // steps holds each reached pathway hex with its distance from the start, and only
            // hexes that Is reports as pathway are entered. If the path does not connect the two
            // waypoints, steps[to] is missing and the lookup throws.
            var steps = new Dictionary<(int, int), int> { [from] = 0 };
            var open = new Queue<(int, int)>(new[] { from });
            while (open.Count > 0)
            {
                var at = open.Dequeue();
                foreach (var next in Level.Neighbours(at.Item1, at.Item2))
                    if (!steps.ContainsKey(next) && Is(path.pathway, new Vector2(next.Item1, next.Item2)))
                    {
                        steps[next] = steps[at] + 1;
                        open.Enqueue(next);
                    }
            }
            // Converts odd-row-shifted offset coordinates to an axial column, giving the hex
            // distance (|dq| + |dr| + |dq + dr|) / 2. For (3, 7) to (4, 4): q is 0 and 2, so dq =
            // 2, dr = -3, and (2 + 3 + 1) / 2 = 3. That matches the walk (3,7) → (4,6) → (4,5) →
            // (4,4) under Level.Neighbours.
            int q(int x, int y) => x - (y - (y & 1)) / 2;
            int dq = q(to.Item1, to.Item2) - q(from.Item1, from.Item2), dr = to.Item2 - from.Item2;
            Assert.Equal((System.Math.Abs(dq) + System.Math.Abs(dr) + System.Math.Abs(dq + dr)) / 2, steps[to]);
        }
        // Each tower spot must be the very hex at its coordinate, drawn as the tower prefab and
        // tagged TowerLocation.
        for (int i = 0; i < path.towerCoordinates.Length; i++)
        {
            Vector2 at = path.towerCoordinates[i];
            Assert.Same(GameObject.Find("hex_" + at.x + "_" + at.y), path.towersForAI[i]);
            Assert.True(Is(path.tower, at));
            Assert.Equal("TowerLocation", path.towersForAI[i].tag);
        }
        // Only the first coordinate of the volcano, beach and green lists is checked.
        Assert.True(Is(path.volcano, path.volcanoCoordinates[0]));
        Assert.True(Is(path.beach, path.beachCoordinates[0]));
        Assert.True(Is(path.green, path.greenCoordinates[0]));
    }

    [Fact]
    public void TheOpponentPutsItsStartingTowerOnTheFirstSpotOnItsThirdFrame()
    {
        Game.Load(1);
        // Load already ran one frame, so two more frames leave no tower, and the frame after that
        // places it.
        Game.Frames(2);
        Assert.Null(GameObject.Find("Freeze Tower(Clone)"));
        Game.Frames(1);
        GameObject spot = Level.Path.towersForAI[0];
        // Lifted sets the tower half of 0.07 of the spot's y scale above the spot's centre; for a
        // spot scaled 2 in y, that is 0.07 higher. The spot must then be marked full.
        Assert.Equal(Units.Lifted(spot), GameObject.Find("Freeze Tower(Clone)").transform.position);
        Assert.True(spot.GetComponent<TowerPlacement>().full);
    }

    [Fact]
    public void TheInventoryShowsEachUnitsStatsAndTheQueuesStartEmpty()
    {
        Game.Load(1);
        Game.Frames(1);
        InventoryManager inventory = Level.Inventory;
        // Each of the six prefabs has four TMP labels named after the prefab plus " Cost", "
        // Health", " Speed" and " Damage", each showing its data value as a string.
        GameObject[] prefabs = { inventory.bishopPrefab, inventory.rookPrefab, inventory.queenPrefab, inventory.kingPrefab, inventory.knightPrefab, inventory.pawnPrefab };
        foreach (GameObject prefab in prefabs)
        {
            PlayerUnitScriptableObjectMaker data = prefab.GetComponent<PlayerUnitControl>().playerUnitData;
            Assert.Equal(data.unitCost.ToString(), Game.Get<TMPro.TMP_Text>(prefab.name + " Cost").text);
            Assert.Equal(data.health.ToString(), Game.Get<TMPro.TMP_Text>(prefab.name + " Health").text);
            Assert.Equal(data.moveSpeed.ToString(), Game.Get<TMPro.TMP_Text>(prefab.name + " Speed").text);
            Assert.Equal(data.finishDamageMultiplier.ToString(), Game.Get<TMPro.TMP_Text>(prefab.name + " Damage").text);
        }
        Assert.All(inventory.q1.Concat(inventory.q2), slot => Assert.Equal(9999, slot));
    }

    [Fact]
    public void AUnitButtonQueuesWhatThePlayerCanAfford()
    {
        Game.Load(1);
        Game.Frames(1);
        // Button "0" puts unit 0 into q1's first slot, and the coins fall from 100 to 80. The
        // button's sprite is copied to that slot's image.
        Game.Run("click 0");
        Assert.Equal(0, Level.Inventory.q1[0]);
        Assert.Equal(80, Level.Queue.playerCoins);
        Assert.Same(Game.Get<Image>("0").sprite, Level.Inventory.q1Images[0].sprite);
        // With 10 coins, unit 2 is not queued and the coins stay at 10.
        Level.Queue.playerCoins = 10;
        Game.Run("click 2");
        Assert.Equal(9999, Level.Inventory.q1[1]);
        Assert.Equal(10, Level.Queue.playerCoins);
    }

    [Fact]
    public void UndoTakesTheLastQueuedUnitOutAndRefundsIt()
    {
        Game.Load(1);
        Game.Frames(1);
        // Six pawns fill q1's six slots, so the knight goes to q2[0]. Undoing the knight leaves 70
        // coins: 100 - 6 × 5 - 15 + 15.
        for (int i = 0; i < 6; i++) Game.Run("click 5");
        Game.Run("click 4");
        Assert.Equal(4, Level.Inventory.q2[0]);
        Game.Run("click Undo");
        Assert.Equal(9999, Level.Inventory.q2[0]);
        Assert.Equal(70, Level.Queue.playerCoins);
        // With q2 empty, the next undo takes q1[5], refunds its 5 coins to make 75, and restores
        // the default slot image.
        Game.Run("click Undo");
        Assert.Equal(9999, Level.Inventory.q1[5]);
        Assert.Equal(5, Level.Inventory.q1[4]);
        Assert.Equal(75, Level.Queue.playerCoins);
        Assert.Same(Level.Inventory.defaultQueueImage, Level.Inventory.q1Images[5].sprite);
    }

    [Fact]
    public void ChargeSendsTheFirstQueueOneASecondThenMovesTheSecondUp()
    {
        Game.Load(1);
        Game.Frames(5);
        // A second queue shorter than the first, as the sending allows: the first's tail is emptied too.
        Level.Inventory.q2 = new[] { 9999, 9999, 9999 };
        // Charge with nothing queued starts no wave.
        Game.Run("click Charge");
        Assert.Equal(0, Level.Control.currentWave);
        // Seven pawns: six fill q1 and the seventh goes to q2[0], leaving 100 - 7 × 5 = 65 coins.
        // The first unit is placed at hex_2_2 at once.
        for (int i = 0; i < 7; i++) Game.Run("click 5");
        Game.Run("click Charge");
        Assert.Equal(1, Level.Control.currentWave);
        GameObject[] units = GameObject.FindGameObjectsWithTag("Player");
        Assert.Single(units);
        Assert.Equal(Level.Position("hex_2_2"), units[0].transform.position);
        // A pawn click while units are being sent leaves the coins at 65, so nothing is bought.
        Game.Run("click 5");
        Assert.Equal(65, Level.Queue.playerCoins);
        // After 0.94 s there is still one unit, and 0.02 s later there is a second, so units leave
        // about one second apart.
        Game.Run("wait 0.94");
        Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
        Game.Run("wait 0.02");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Player").Length);
        // Once the six have left, q2's single pawn has moved up to q1[0], q2 is empty and sending
        // has stopped.
        Game.Run("wait 5");
        Assert.Equal(new[] { 5, 9999, 9999, 9999, 9999, 9999 }, Level.Inventory.q1);
        Assert.All(Level.Inventory.q2, slot => Assert.Equal(9999, slot));
        Assert.False(Level.Queue.sendingUnits);
    }

    [Fact]
    public void TheTrialQueueSendsOneWaveAtATime()
    {
        Level.LoadQuiet();
        var trial = new GameObject("Trial Queue").AddComponent<TestInventtoryToQueue>();
        (trial.GameManager, trial.start) = (GameObject.Find("Game Manager"), GameObject.Find("Map"));
        Game.Frames(1);
        Level.Inventory.q1[0] = 5;
        // Two calls in a row still give only one wave and one unit after three seconds.
        trial.SendUnits();
        trial.SendUnits();
        Game.Run("wait 3");
        Assert.Equal(1, Level.Control.currentWave);
        Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
    }

    [Fact]
    public void TheLabelsReadTheirObjectsEveryFrame()
    {
        Game.Load(1);
        // The log shows each label's object name followed by its text.
        string shown = Game.Run("wait 0.02");
        Assert.Contains("Coins Text: Coins: 100", shown);
        Assert.Contains("Enemy Coins Text: Enemy Coins: 30", shown);
        Assert.Contains("Enemy Health Text: Enemy Health: 100", shown);
        Assert.Contains("Wave Text: Wave: 0/3", shown);
        // The fields are changed directly, without a command, and the next frame's labels show the
        // new values.
        Level.Queue.playerCoins = 42;
        Level.Control.currentWave = 2;
        shown = Game.Run("wait 0.02");
        Assert.Contains("Coins Text: Coins: 42", shown);
        Assert.Contains("Wave Text: Wave: 2/3", shown);
    }
}
