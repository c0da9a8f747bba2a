/*
 * Tests the game's combat rules: tower range and fire rate, bullet aim, flight and damage, death
 * payouts, freeze and fire effects, checkpoint counting and the opponent's tower buying. Each test
 * loads a level, places units or bullets, advances time by frames of 0.02 s or by waits in
 * seconds, then asserts on positions, health, coins and whether objects still exist.
 */
using UnityEngine;
using Xunit;

public class CombatTests
{
    [Fact]
    public void ATowerFiresOnlyAtAUnitStrictlyInRangeThenWaits()
    {
        // A unit 6.5 away draws no shot in three frames, and one 5 away draws one within two, so
        // the tower's reach lies between those distances.
        GameObject tower = Level.LoadStartingTower();
        Vector3 at = tower.transform.position;
        GameObject unit = Units.Still(at + new Vector3(0, 0, 6.5f));
        Game.Frames(3);
        Assert.Null(GameObject.Find("Freeze Tower Bullet(Clone)"));
        unit.transform.position = at + new Vector3(0, 0, 5);
        Game.Frames(2);
        GameObject bullet = GameObject.Find("Freeze Tower Bullet(Clone)");
        // The bullet spawns one unit above the tower's position, with speed 8.
        Assert.Equal(at + new Vector3(0, 1, 0), bullet.transform.position);
        Assert.Equal(8, bullet.GetComponent<BulletMovementScript>().speed);
        // By 1.9 s the first bullet is gone and no second one has been fired; by 2.1 s one has, so
        // the wait between shots lies between those times.
        Game.Run("wait 1.9");
        Assert.Null(GameObject.Find("Freeze Tower Bullet(Clone)"));
        Game.Run("wait 0.2");
        Assert.NotNull(GameObject.Find("Freeze Tower Bullet(Clone)"));
    }

    // A basic tower's bullet at speed 5, aimed at a still unit 10 away.
    static (GameObject, GameObject) BulletTenAwayAtFive()
    {
        Level.LoadQuiet();
        GameObject unit = Units.Still(new Vector3(0, 0, -20));
        // The bullet starts 10 along x from the unit, so at speed 5 it needs 10 / 5 = 2 s to
        // arrive.
        GameObject bullet = Units.Bullet(Level.Enemy.basicTowerPrefab, new Vector3(10, 0.5f, -20), unit);
        bullet.GetComponent<BulletMovementScript>().speed = 5;
        return (unit, bullet);
    }

    [Fact]
    public void ABulletThatMeetsAUnitTakesItsDamageOffAndIsDestroyed()
    {
        (GameObject unit, GameObject bullet) = BulletTenAwayAtFive();
        // Two seconds is 100 frames of 0.02 s, covering 100 × 0.02 × 5 = 10 units, enough to reach
        // the unit.
        string log = Game.Run("wait 2");
        Assert.Contains("player Hit", log);
        // Comparing with null, rather than Assert.Null, is true for a destroyed Unity object.
        Assert.True(bullet == null);
        Assert.Equal(50 - 25, unit.GetComponent<PlayerUnitControl>().health);
    }

    [Fact]
    public void ABulletAimsOnceFliesFlatAndAMissIsGoneAfterItsFlightTimeAndASecond()
    {
        (GameObject unit, GameObject bullet) = BulletTenAwayAtFive();
        Game.Frames(2);
        // The unit moves 10 away along z after the bullet has aimed; the bullet keeps its first
        // heading.
        unit.transform.position = new Vector3(0, 0, -30);
        Game.Run("wait 2.9");
        Assert.Equal(0.5f, bullet.transform.position.y);
        // After 2 frames and 2.9 s, that is 2.94 s, the bullet has flown 14.7 from x = 10,
        // reaching about x = -4.7, and is still alive just short of its 2 s flight plus one
        // second.
        Assert.True(bullet.transform.position.x < -3);
        Game.Run("wait 0.2");
        Assert.True(bullet == null);
        Assert.Equal(50, unit.GetComponent<PlayerUnitControl>().health);
    }

    [Fact]
    public void ABulletSlowerThanAUnitGoingSquareToItAimsWhereTheUnitIsAndIsGoneAfterItsFlightTimeAndASecond()
    {
        Level.LoadQuiet();
        // The speed is set on the prefab before the unit is spawned from it.
        Level.Inventory.pawnPrefab.GetComponent<PlayerUnitControl>().playerUnitData.moveSpeed = 10;
        GameObject unit = Level.Unit(new Vector3(0, 0, -40));
        Game.Frames(4);
        Vector3 way = unit.GetComponent<UnityEngine.AI.NavMeshAgent>().velocity.normalized;
        // (-way.z, 0, way.x) turns the unit's heading a quarter turn in the ground plane, so the
        // bullet starts 10 to the unit's side, 2 s away at speed 5.
        GameObject bullet = Units.Bullet(Level.Enemy.basicTowerPrefab, unit.transform.position + new Vector3(-way.z, 0, way.x) * 10, unit);
        bullet.GetComponent<BulletMovementScript>().speed = 5;
        Vector3 unitWas = unit.transform.position;
        Game.Run("wait 2");
        Assert.InRange(Vector3.Distance(bullet.transform.position, unitWas), 0, 0.5f);
        Game.Run("wait 1.1");
        Assert.True(bullet == null);
    }

    [Fact]
    public void AUnitWithNoHealthDiesAndPaysTheOpponent()
    {
        Level.LoadQuiet();
        GameObject unit = Units.Still(new Vector3(0, 0, -20));
        // One frame first lets the unit's scripts start before its health is zeroed.
        Game.Frames(1);
        unit.GetComponent<PlayerUnitControl>().health = 0;
        Game.Frames(1);
        Assert.True(unit == null);
        Assert.Equal(5, Level.Enemy.enemyCoins);
    }

    [Fact]
    public void FreezeStacksUpToFourAndWearOffOneEveryFourSeconds()
    {
        Level.LoadQuiet();
        GameObject unit = Level.Unit(new Vector3(0, 0, -40));
        Game.Frames(1);
        for (int i = 0; i < 5; i++)
            Units.Bullet(Level.Enemy.freezTowerPrefab, unit.transform.position, unit);
        Game.Frames(2);
        UnityEngine.AI.NavMeshAgent agent = unit.GetComponent<UnityEngine.AI.NavMeshAgent>();
        // Base speed 2 with four stacks leaves 1 - 4 × 0.2 = 0.2 of it, 0.4; the fifth bullet adds
        // nothing.
        Assert.Equal(2 * 0.2f, agent.speed, 4);
        Game.Run("wait 3.9");
        Assert.Equal(2 * 0.2f, agent.speed, 4);
        Game.Run("wait 0.2");
        // At 4.1 s one stack has worn off: 1 - 3 × 0.2 = 0.6 would not fit, so each stack removed
        // frees 0.2 of the base, giving 0.8.
        Assert.Equal(2 * 0.4f, agent.speed, 4);
        Game.Run("wait 12");
        // After 16.1 s in all, four stacks × 4 s have gone and the base speed 2 is back.
        Assert.Equal(2, agent.speed, 4);
    }

    [Fact]
    public void FireBurnsTwentyEveryFullTwoSecondsUntilItsEnd()
    {
        Level.LoadQuiet();
        GameObject unit = Units.Still(Level.Position("OnFire"));
        Game.Run("wait 4.1");
        // In 4.1 s two burns of 20 land, at the 2 s and 4 s marks; moving off the fire stops
        // further loss over the next 3 s.
        Assert.Equal(50 - 40, unit.GetComponent<PlayerUnitControl>().health);
        unit.transform.position = Level.Position("OffFire");
        Game.Run("wait 3");
        Assert.Equal(50 - 40, unit.GetComponent<PlayerUnitControl>().health);
    }

    [Fact]
    public void CheckpointsCountAndFewerThanTwoFullSpotsAheadSetTheSwitch()
    {
        Level.LoadQuiet();
        // The first two spots are marked full before the unit arrives.
        Level.Path.towersForAI[0].GetComponent<TowerPlacement>().full = true;
        Level.Path.towersForAI[1].GetComponent<TowerPlacement>().full = true;
        GameObject unit = Units.Still(new Vector3(0, 0, -20));
        Game.Frames(2);
        ThePlayers players = unit.GetComponent<ThePlayers>();
        Assert.False(players.switchBlock);
        unit.transform.position = Level.Position("switchBlock 1");
        Game.Frames(2);
        Assert.Equal(1, players.TowersPassed);
        Assert.True(players.switchBlock);
        unit.transform.position = Level.Position("switchBlock 2");
        Game.Frames(2);
        Assert.Equal(2, players.TowersPassed);
    }

    [Fact]
    public void TheOpponentBuysFastThenBasicTowersOnTheFirstUnitsSpot()
    {
        Game.Load(1);
        Game.Frames(8);
        // After 8 frames the opponent holds 30 coins.
        Assert.Equal(30, Level.Enemy.enemyCoins);
        GameObject[] spots = Level.Path.towersForAI;
        ThePlayers unit = Units.Still(new Vector3(0, 0, -20)).GetComponent<ThePlayers>();
        Game.Frames(2);
        Assert.Equal(Units.Lifted(spots[1]), GameObject.Find("Fast Tower(Clone)").transform.position);
        Assert.True(spots[1].GetComponent<TowerPlacement>().full);
        // The fast tower on spot 1 cost 30 - 15 = 15.
        Assert.Equal(15, Level.Enemy.enemyCoins);
        unit.TowersPassed = 2;
        Game.Frames(1);
        Assert.Equal(Units.Lifted(spots[2]), GameObject.Find("Basic Tower(Clone)").transform.position);
        // The basic tower on spot 2 cost 15 - 10 = 5 left, and five more frames buy nothing with
        // 5.
        Assert.Equal(5, Level.Enemy.enemyCoins);
        Game.Frames(5);
        Assert.Equal(5, Level.Enemy.enemyCoins);
        unit.TowersPassed = 3;
        spots[0].GetComponent<TowerPlacement>().full = false;
        Level.Enemy.enemyCoins = 20;
        Game.Frames(1);
        // Freeing spot 0 and giving 20 coins buys another fast tower there, leaving 20 - 15 = 5.
        Assert.Equal(Units.Lifted(spots[0]), GameObject.Find("Fast Tower(Clone)").transform.position);
        Assert.Equal(5, Level.Enemy.enemyCoins);
    }
}
