// Drives the scenes as the start builds them: load, run frames, type the start's commands, read the log.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    static StringWriter log = new StringWriter();

    public static void Load(int scene, int seed = 1)
    {
        Program.Register();
        UnityEngine.Random.InitState(seed);
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "stand-in-tests", "playerprefs.txt");
        Application.quitRequested = false;
        log = new StringWriter();
        Console.SetOut(log);
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    // What the command printed.
    public static string Run(string command)
    {
        int before = log.GetStringBuilder().Length;
        Program.Run(command);
        return log.ToString().Substring(before);
    }

    // The start's mouse command over a ground point: screen (X, Y) lies over x = X / 20, z = Y / 20.
    public static string Click(Vector3 at, int button = 0) =>
        Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "mouse {0} {1} {2}", at.x * 20, at.z * 20, button));

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
}

static class Level
{
    public static GameControl Control => Game.Get<GameControl>("Game Manager");
    public static InventoryManager Inventory => Game.Get<InventoryManager>("InventoryManager");
    public static InventoryToQueue Queue => Game.Get<InventoryToQueue>("InventoryManager");
    public static EnemyAI Enemy => Game.Get<EnemyAI>("EnemyAI");
    public static PathWayGenerator Path => Game.Get<PathWayGenerator>("Map");

    // Level 1 past its third frame, the map laid, without the opponent's towers, so that nothing shoots.
    public static void LoadQuiet()
    {
        Game.Load(1);
        Enemy.StartingTowers = new int[0];
        Enemy.enemyCoins = 0;
        Game.Frames(3);
    }

    // Level 1 past its fourth frame, the opponent's starting tower started, no coins to buy more.
    public static GameObject LoadStartingTower()
    {
        Game.Load(1);
        Enemy.enemyCoins = 0;
        Game.Frames(4);
        return GameObject.Find("Freeze Tower(Clone)");
    }

    // A unit made from the level's own prefab, standing where it is put.
    public static GameObject Unit(Vector3 at) => UnityEngine.Object.Instantiate(Inventory.pawnPrefab, at, Quaternion.identity);

    public static Vector3 Position(string name) => GameObject.Find(name).transform.position;

    // The six hexes beside x, y on MapGenerator's grid (odd rows shifted to higher x).
    public static (int, int)[] Neighbours(int x, int y) => y % 2 == 0
        ? new[] { (x - 1, y + 1), (x, y + 1), (x + 1, y), (x, y - 1), (x - 1, y - 1), (x - 1, y) }
        : new[] { (x, y + 1), (x + 1, y + 1), (x + 1, y), (x + 1, y - 1), (x, y - 1), (x - 1, y) };
}

static class Units
{
    // A pawn whose unit data has no speed, so that it stays where it is put.
    public static GameObject Still(Vector3 at)
    {
        Level.Inventory.pawnPrefab.GetComponent<PlayerUnitControl>().playerUnitData.moveSpeed = 0;
        return Level.Unit(at);
    }

    public static GameObject Bullet(GameObject tower, Vector3 at, GameObject target)
    {
        GameObject bullet = UnityEngine.Object.Instantiate(tower.GetComponent<EnemyAttackScript>().ball, at, Quaternion.identity);
        bullet.GetComponent<BulletMovementScript>().target = target;
        return bullet;
    }

    public static Vector3 Lifted(GameObject spot) => spot.transform.position + new Vector3(0, spot.transform.localScale.y * .07f / 2, 0);
}
