// Scenes 1 and 2, the levels, laid out as the Unity scenes would be; level 2 differs only in its waypoints and coordinates.
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Unity.AI.Navigation;
using TMPro;

/// <summary>
/// Builds a level in code from the coordinate set chosen by its number. It makes a top-down camera,
/// the hex map with its generators and tile prefabs, biome templates with their neighbour rules,
/// the game manager, the inventory with its buttons, queue slots and stat labels, the enemy AI with
/// three tower prefabs, trigger zones toward the goal, the HUD, the end screens and the remaining
/// controls. Prefabs come from Layout.Prefab, so they sit in no scene and are never found or
/// updated themselves. Private fields are filled by name through Layout.Set, so every name passed
/// must match a field of that script exactly, or Build throws.
/// </summary>
public static class LevelScene
{
    /// <summary>
    /// Width and height of the map in hexes. The level coordinates below stay between 2 and 9,
    /// inside it.
    /// </summary>
    public const int Size = 12;

    /// <summary>
    /// One level's hex coordinates, in the x, y hex units that Hex converts. Build takes the first
    /// waypoint as the start and the last as the goal.
    /// </summary>
    public class Coordinates
    {
        public Vector2[] waypoints, towers, volcano, beach, green;
    }

    /// <summary>
    /// Indexed by level minus one, so level 1 uses the first entry. Any level other than 1 or 2
    /// makes Build throw an IndexOutOfRangeException.
    /// </summary>
    public static readonly Coordinates[] Levels =
    {
        new Coordinates
        {
            // Level 1 runs from hex 2,2 to 9,9. Level 2 instead runs from 9,2 to 2,9.
            waypoints = new[] { new Vector2(2, 2), new Vector2(6, 5), new Vector2(9, 9) },
            towers = new[] { new Vector2(4, 2), new Vector2(6, 4), new Vector2(7, 5), new Vector2(8, 8) },
            volcano = new[] { new Vector2(2, 9) }, beach = new[] { new Vector2(9, 2) }, green = new[] { new Vector2(5, 9) },
        },
        new Coordinates
        {
            waypoints = new[] { new Vector2(9, 2), new Vector2(5, 5), new Vector2(2, 9) },
            towers = new[] { new Vector2(8, 3), new Vector2(7, 4), new Vector2(5, 6), new Vector2(2, 8) },
            volcano = new[] { new Vector2(9, 9) }, beach = new[] { new Vector2(2, 2) }, green = new[] { new Vector2(6, 9) },
        },
    };

    // Where MapGenerator puts hex x, y (a defaultHex of scale 1), on the ground.
    public static Vector3 Hex(Vector2 hex) => new Vector3(hex.x * 1.7320508f + (hex.y % 2 == 1 ? 0.8660254f : 0), 0, hex.y * 1.5f);

    public static void Build(int level)
    {
        Coordinates at = Levels[level - 1];
        // For level 1, hex 2,2 is in an even row and lands at (3.46, 0, 3). Hex 9,9 is in an odd
        // row, shifted by 0.866, and lands at (16.45, 0, 13.5).
        Vector3 start = Hex(at.waypoints[0]), goal = Hex(at.waypoints[at.waypoints.Length - 1]);

        GameObject cameraObject = Layout.Make("Main Camera", null, new Vector3(20, 30, 15));
        cameraObject.tag = "MainCamera";
        // A pitch of 90 makes the camera look straight down on the ground plane from 30 units up.
        cameraObject.transform.rotation = Quaternion.Euler(90, 0, 0);
        cameraObject.AddComponent<Camera>().orthographicSize = 15;
        cameraObject.AddComponent<MouseMapToWorld>();

        GameObject map = Layout.Make("Map");
        var generator = map.AddComponent<MapGenerator>();
        generator.width = generator.height = Size;
        // The hex template is a prefab of no scene, so it never shows up among the scene's objects
        // itself.
        generator.defaultHex = Layout.Prefab("Hex");
        generator.defaultHex.AddComponent<HexBehavior>();
        // Neighbouring hex centres lie 1.732 apart in every direction, so two colliders of radius
        // 0.85 (1.70 together) never touch.
        Layout.Collider(generator.defaultHex, 0.85f);
        var pathway = map.AddComponent<PathWayGenerator>();
        pathway.map = map;
        pathway.pathway = Tile("Pathway", "Untagged", 0.8f, 0.7f, 0.5f);
        pathway.tower = Tile("Tower Spot", "TowerLocation", 0.4f, 0.4f, 0.4f);
        pathway.tower.AddComponent<TowerPlacement>();
        pathway.volcano = Tile("Volcano", "Untagged", 0.6f, 0.1f, 0.1f);
        pathway.beach = Tile("Beach", "Untagged", 0.9f, 0.9f, 0.6f);
        pathway.green = Tile("Green", "Untagged", 0.2f, 0.8f, 0.2f);
        // These five arrays are handed over as references to the level's own arrays, not as
        // copies.
        pathway.waypointCoordinates = at.waypoints;
        pathway.towerCoordinates = at.towers;
        pathway.volcanoCoordinates = at.volcano;
        pathway.beachCoordinates = at.beach;
        pathway.greenCoordinates = at.green;
        // The NavMeshSurface added here lands in the private field surface by reflection. Renaming
        // that field makes this line throw.
        Layout.Set(pathway, "surface", map.AddComponent<NavMeshSurface>());
        map.AddComponent<TileSetter>();
        // The templates BiomeGen picks from: Forest and Desert never stand beside each other, Plains beside anything.
        GameObject forest = Template("Forest", map, 0.1f, 0.5f, 0.1f);
        GameObject desert = Template("Desert", map, 0.9f, 0.7f, 0.3f);
        GameObject plains = Template("Plains", map, 0.5f, 0.8f, 0.3f);
        // The rule is set in both directions: forest forbids desert and desert forbids forest.
        Forbid(forest, desert);
        Forbid(desert, forest);
        // With no templates passed, plains still gets six rules, each holding an empty list.
        Forbid(plains);

        GameObject gameManager = Layout.Make("Game Manager");
        var control = gameManager.AddComponent<GameControl>();
        control.health = 100;
        control.totalWaves = 3;

        GameObject inventoryObject = Layout.Make("InventoryManager");
        inventoryObject.tag = "InventoryManager";
        var inventory = inventoryObject.AddComponent<InventoryManager>();
        var queue = inventoryObject.AddComponent<InventoryToQueue>();
        queue.playerCoins = 100;
        queue.GameManager = gameManager;
        queue.start = map;
        control.inventoryManager = inventoryObject;

        Layout.Make("TemporaryPlayerStartPos", null, start);
        Layout.Make("Target", null, goal).tag = "Target";

        GameObject enemyObject = Layout.Make("EnemyAI");
        var enemy = enemyObject.AddComponent<EnemyAI>();
        enemy.map = map;
        enemy.enemyCoins = 30;
        enemy.basicTowerCost = 10;
        enemy.fastTowerCost = 15;
        enemy.freezTowerCost = 20;
        // The arguments are range, bullet speed, wait time, damage and bullet tag. Basic reaches 6
        // and deals 25 with a wait of 1, fast reaches 5 and deals 10 with a wait of 0.5, and
        // freeze reaches 6 and deals 5 with a wait of 2.
        enemy.basicTowerPrefab = TowerPrefab("Basic Tower", 6, 8, 1, 25, "Untagged");
        enemy.fastTowerPrefab = TowerPrefab("Fast Tower", 5, 12, 0.5f, 10, "Untagged");
        // Only the freeze bullet gets a tag, FreezBall, spelled as given; the other bullets stay
        // Untagged.
        enemy.freezTowerPrefab = TowerPrefab("Freeze Tower", 6, 8, 2, 5, "FreezBall");
        enemy.StartingTower = enemy.freezTowerPrefab;
        enemy.StartingTowers = new[] { 0 };

        // On the units' straight way from the start hex to the goal: three checkpoints, then fire and its end.
        for (int i = 1; i <= 3; i++)
            Zone("switchBlock " + i, "switchBlock", start + (goal - start) * (0.15f * i));
        // For level 1 the line runs from (3.46, 0, 3) to (16.45, 0, 13.5), a step of (12.99, 0,
        // 10.5). The checkpoints fall near (5.41, 0, 4.58), (7.36, 0, 6.15) and (9.31, 0, 7.73),
        // and OnFire falls near (11.25, 0, 9.3).
        Zone("OnFire", "OnFire", start + (goal - start) * 0.6f);
        // OffFire lies near (14.5, 0, 11.93). All zones follow the straight line between the two
        // end hexes, not the middle waypoint.
        Zone("OffFire", "OffFire", start + (goal - start) * 0.85f);

        Transform canvas = Layout.Make("Canvas").transform;
        canvas.gameObject.AddComponent<RectTransform>();
        inventory.canvas = canvas.gameObject;
        // One sprite named On Deck stands for an empty queue slot; all twelve slots below start
        // with it.
        inventory.defaultQueueImage = new Sprite { name = "On Deck" };
        string[] units = { "Bishop", "Rook", "Queen", "King", "Knight", "Pawn" };
        // Row i holds the stats of units[i], so both arrays must keep the same order. The Queen
        // row, for example, gives cost 50, health 250, speed 3.5 and multiplier 40.
        float[,] stats =
        {
            // unitCost, health, moveSpeed, finishDamageMultiplier
            { 20, 100, 3, 15 }, { 30, 200, 2, 25 }, { 50, 250, 3.5f, 40 }, { 40, 300, 1.5f, 50 }, { 15, 80, 4, 10 }, { 5, 50, 2, 5 },
        };
        // Field names are built from these words: for i = 2 they are twoUnitCost, twoHealth,
        // twoMoveSpeed and twoDamageMult, which must all exist on InventoryManager.
        string[] numbers = { "zero", "one", "two", "three", "four", "five" };
        GameObject[] prefabs = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            prefabs[i] = UnitPrefab(units[i], (int)stats[i, 0], stats[i, 1], stats[i, 2], stats[i, 3]);
            // Unit buttons are named by index, 0 to 5, and tagged UnitButton. The handler is added
            // on the next line because it needs the button itself.
            Button button = Layout.Button(i.ToString(), canvas, null, "UnitButton");
            button.gameObject.AddComponent<Image>().sprite = new Sprite { name = units[i] };
            // button is declared inside the loop body, so each lambda captures its own button
            // rather than the last one.
            button.onClick.AddListener(() => queue.OnButtonPress(button));
            Layout.Set(inventory, numbers[i] + "UnitCost", Layout.Label(units[i] + " Cost", canvas));
            Layout.Set(inventory, numbers[i] + "Health", Layout.Label(units[i] + " Health", canvas));
            Layout.Set(inventory, numbers[i] + "MoveSpeed", Layout.Label(units[i] + " Speed", canvas));
            Layout.Set(inventory, numbers[i] + "DamageMult", Layout.Label(units[i] + " Damage", canvas));
        }
        inventory.bishopPrefab = prefabs[0];
        inventory.rookPrefab = prefabs[1];
        inventory.queenPrefab = prefabs[2];
        inventory.kingPrefab = prefabs[3];
        inventory.knightPrefab = prefabs[4];
        inventory.pawnPrefab = prefabs[5];
        foreach (string tag in new[] { "Undo", "Charge" })
        {
            // Undo and Charge use their word as both name and tag, and pass themselves to the same
            // queue handler as the unit buttons.
            Button button = Layout.Button(tag, canvas, null, tag);
            button.onClick.AddListener(() => queue.OnButtonPress(button));
        }
        inventory.q1Images = new Image[6];
        inventory.q2Images = new Image[6];
        for (int i = 0; i < 6; i++)
        {
            (inventory.q1Images[i] = Layout.Make("Queue 1 Slot " + (i + 1), canvas).AddComponent<Image>()).sprite = inventory.defaultQueueImage;
            (inventory.q2Images[i] = Layout.Make("Queue 2 Slot " + (i + 1), canvas).AddComponent<Image>()).sprite = inventory.defaultQueueImage;
        }

        TextMeshProUGUI label;
        // Hud returns the script and leaves label holding its text. The player coins label is
        // shared by TextForPlayerCoins and the queue's coins field.
        var playerCoins = Hud<TextForPlayerCoins>("Coins Text", canvas, out label);
        (playerCoins.InventoryQue, playerCoins.coinDisplay, queue.coins) = (inventoryObject, label, label);
        var enemyCoins = Hud<TextForEnemyCoins>("Enemy Coins Text", canvas, out label);
        (enemyCoins.EnemyAI, enemyCoins.coinDisplay) = (enemyObject, label);
        var health = Hud<TextForCoinsRemaining>("Enemy Health Text", canvas, out label);
        (health.EnemyAI, health.coinDisplay) = (gameManager, label);
        var wave = Hud<TextForWave>("Wave Text", canvas, out label);
        (wave.gameManager, wave.waveDisplay) = (gameManager, label);

        // The end screens end up inactive, so neither they nor their buttons are found by
        // GameObject.Find until something activates them.
        control.winScreen = EndScreen("Win Screen", canvas);
        control.loseScreen = EndScreen("Lose Screen", canvas);

        // The pointer's parts.
        GameObject icon = Layout.Prefab("Unit Icon Sprite");
        icon.AddComponent<Image>();
        icon.AddComponent<PlacementScript>();
        Button iconButton = Layout.Button("Unit Icon", canvas, null);
        var functions = iconButton.gameObject.AddComponent<ButtonFunctions>();
        functions.spriteIcon = icon;
        functions.canvas = canvas.gameObject;
        iconButton.onClick.AddListener(functions.OnClick);
        Button nextWave = Layout.Button("Next Wave", canvas, null);
        var prep = nextWave.gameObject.AddComponent<NextWavePrep>();
        nextWave.onClick.AddListener(prep.OnButtonPress);
        Button startButton = Layout.Button("Start", canvas, null);
        var starter = startButton.gameObject.AddComponent<StartButton>();
        // This is the EnemyAttackScript of the freeze prefab itself, not of any copy in the scene.
        starter.tower = enemy.freezTowerPrefab.GetComponent<EnemyAttackScript>();
        startButton.onClick.AddListener(starter.OnClick);
        // Red bar: color 200, color1 0, color2 0, whichColor true. Blue bar: color 0, color1 200,
        // color2 255, whichColor false.
        Bar("Red Bar", new Vector3(30, 0, 25), true, 200, 0);
        Bar("Blue Bar", new Vector3(32, 0, 25), false, 0, 200);
        // The chess piece stands apart at (30, 0, 5), with a collider raised half a unit like the
        // units' colliders.
        GameObject piece = Layout.Make("Chess Piece", null, new Vector3(30, 0, 5));
        piece.AddComponent<CharacterSelector>();
        piece.AddComponent<PlayerMovement>();
        Layout.Collider(piece, 0.5f, new Vector3(0, 0.5f, 0));
    }

    // A label with the script that fills it.
    static T Hud<T>(string name, Transform canvas, out TextMeshProUGUI label) where T : Component
    {
        // The label is made first, so the script is added to the same object as the text.
        label = Layout.Label(name, canvas);
        return label.gameObject.AddComponent<T>();
    }

    // A tile prefab that PathWayGenerator puts in a hex's place.
    static GameObject Tile(string name, string tag, float r, float g, float b) => HexTile(Layout.Prefab(name, tag), r, g, b);

    /// <summary>
    /// Templates are scene objects under the map, parked at (-10, 0, -10) off the grid, and all
    /// three are tagged defaultplains.
    /// </summary>
    static GameObject Template(string name, GameObject map, float r, float g, float b)
    {
        GameObject template = Layout.Make(name, map.transform, new Vector3(-10, 0, -10));
        template.tag = "defaultplains";
        return HexTile(template, r, g, b);
    }

    // A hex's behaviour pointing at itself, its collider and its colour.
    static GameObject HexTile(GameObject tile, float r, float g, float b)
    {
        tile.AddComponent<HexBehavior>().hex = tile;
        Layout.Collider(tile, 0.85f);
        Layout.Renderer(tile, r, g, b);
        return tile;
    }

    // The same rule on all six sides.
    static void Forbid(GameObject template, params GameObject[] forbidden)
    {
        // limits and its ruleList must already exist on a newly added HexBehavior, or this line
        // throws.
        RuleList limits = template.GetComponent<HexBehavior>().limits;
        // Each side gets its own copy of the forbidden list, so changing one side's list leaves
        // the other five as they are.
        for (int side = 0; side < 6; side++)
            limits.ruleList.Add(new Rules { rules = new System.Collections.Generic.List<GameObject>(forbidden) });
    }

    static void Zone(string name, string tag, Vector3 at)
    {
        GameObject zone = Layout.Make(name, null, at);
        zone.tag = tag;
        // A trigger sphere of radius 0.5, raised half a unit, senses overlap without blocking
        // movement.
        Layout.Collider(zone, 0.5f, new Vector3(0, 0.5f, 0), true);
    }

    static GameObject UnitPrefab(string name, int cost, float health, float speed, float damageMultiplier)
    {
        GameObject unit = Layout.Prefab(name, "Player");
        var data = ScriptableObject.CreateInstance<PlayerUnitScriptableObjectMaker>();
        data.unitName = name;
        data.unitCost = cost;
        data.health = health;
        data.moveSpeed = speed;
        data.finishDamageMultiplier = damageMultiplier;
        data.unitPlacementDelay = 1;
        unit.AddComponent<PlayerUnitControl>().playerUnitData = data;
        // coinsBack is a fifth of the cost by integer division: Pawn 5 gives 1, Knight 15 gives 3,
        // and Queen 50 gives 10.
        unit.AddComponent<Movement>().coinsBack = cost / 5;
        unit.AddComponent<NavMeshAgent>();
        unit.AddComponent<ThePlayers>();
        Layout.Collider(unit, 0.5f, new Vector3(0, 0.5f, 0));
        Layout.Make("Head", unit.transform);
        return unit;
    }

    static GameObject TowerPrefab(string name, float range, float bulletSpeed, float waitTime, float damage, string bulletTag)
    {
        // The bullet is a prefab of its own, tagged with bulletTag, and carries the damage, a
        // Rigidbody and a trigger collider.
        GameObject bullet = Layout.Prefab(name + " Bullet", bulletTag);
        bullet.AddComponent<BulletMovementScript>().damage = damage;
        bullet.AddComponent<Rigidbody>();
        Layout.Collider(bullet, 0.5f, default, true);
        bullet.AddComponent<ProjectileIdentifier>();

        GameObject tower = Layout.Prefab(name);
        var attack = tower.AddComponent<EnemyAttackScript>();
        attack.ball = bullet;
        attack.range = range;
        attack.bulletSpeed = bulletSpeed;
        attack.waitTime = waitTime;
        tower.AddComponent<EnemyTowerDisplayStats>();
        Layout.Collider(tower, 0.5f, new Vector3(0, 0.5f, 0));
        // The tower's Range child starts inactive.
        Layout.Make("Range", tower.transform).SetActive(false);
        return tower;
    }

    static GameObject EndScreen(string name, Transform canvas)
    {
        GameObject screen = Layout.Make(name, canvas);
        var buttons = screen.AddComponent<LevelEndButtons>();
        // The buttons are children of the screen, so deactivating the screen after wiring them
        // hides them with it.
        Layout.Button("Restart", screen.transform, buttons.RestartLevel);
        Layout.Button("Next Level", screen.transform, buttons.NextLevel);
        Layout.Button("Main Menu", screen.transform, buttons.MainMenu);
        screen.SetActive(false);
        return screen;
    }

    /// <summary>
    /// The two channel bytes go to color and color1, color2 is 0 for red and 255 otherwise, and
    /// color3 is 255 for both. The bar's renderer starts black.
    /// </summary>
    static void Bar(string name, Vector3 at, bool red, byte redChannel, byte greenChannel)
    {
        GameObject bar = Layout.Make(name, null, at);
        Layout.Renderer(bar, 0, 0, 0);
        var change = bar.AddComponent<ColorChange>();
        change.color = redChannel;
        change.color1 = greenChannel;
        change.color2 = (byte)(red ? 0 : 255);
        change.color3 = 255;
        change.lower = 0.05f;
        change.higher = 0.2f;
        change.lower1 = 100;
        change.higher1 = 250;
        change.whichColor = red;
    }
}
