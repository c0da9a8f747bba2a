/*
 * Builds a pathway across a hex map that a MapGenerator on the map object generated. On its second
 * frame it turns the hex_row_column tiles into a graph of Nodes with six-way neighbour links. It
 * then runs a Dijkstra search between each consecutive pair of waypoint coordinates and swaps
 * every cell on those paths for a pathway prefab. Next it swaps the listed cells for tower
 * prefabs, bakes the NavMeshSurface, and swaps further cells for volcano, beach and green prefabs.
 * Each replacement keeps the name, position and neighbour data of the tile it destroys, so later
 * name lookups find the new tile.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Unity.AI.Navigation;

public class PathWayGenerator : MonoBehaviour
{

    public int height;
    public int width;
    /// <summary>
    /// Indexed [row, column] with row below height and column below width, matching the
    /// hex_row_column tile names; rebuilt by PathwayGeneration.
    /// </summary>
    private Node[,] graph;
    public RaycastHit[] hits;
    public GameObject waypoint1;
    public GameObject waypoint2;
    public GameObject pathway;
    public GameObject tower;
    public GameObject map;
    public GameObject volcano;
    public GameObject beach;
    public GameObject green;

    /// <summary>
    /// Ordered route cells as (row, column). Each consecutive pair becomes one path leg, so n
    /// entries give n - 1 legs, and fewer than two give none. Values should be whole numbers, since
    /// the float text builds the tile names while the cast to int picks the graph cell.
    /// </summary>
    public Vector2[] waypointCoordinates;
    /// <summary>
    /// Cells turned into towers; entry i also fills towersForAI[i].
    /// </summary>
    public Vector2[] towerCoordinates;
    public Vector2[] volcanoCoordinates;
    public Vector2[] beachCoordinates;
    public Vector2[] greenCoordinates;

    private int counter;

    /// <summary>
    /// Sized to towerCoordinates in Start and filled by ChangeTilesToTowers with the spawned tower
    /// tiles, in the same order.
    /// </summary>
    public GameObject[] towersForAI;

    /// <summary>
    /// One graph vertex per hex tile: its grid cell, its world x and z, and the adjacent nodes that
    /// PathwayGeneration links.
    /// </summary>
    private class Node
    {
        public List<Node> neighbours;
        public GameObject tile;
        public Vector2 graphLocation;
        public float x;
        public float z;

        public Node()
        {
            neighbours = new List<Node>();
        }

        /// <summary>
        /// Straight-line distance in the XZ plane, used as the edge cost, so longer steps in world
        /// space cost more.
        /// </summary>
        public float DistanceTo(Node n)
        {

            return Vector2.Distance(
                new Vector2(x, z),
                new Vector2(n.x, n.z)
                );


        }
    }

    private List<Node> currentPath = null;


    // Start is called before the first frame update
    void Start()
    {
        // Copies the grid size from MapGenerator so the graph matches the map; towersForAI must be
        // sized here before the build fills it.
        towersForAI = new GameObject[towerCoordinates.Length];
        height = map.GetComponent<MapGenerator>().height;
        width = map.GetComponent<MapGenerator>().width;
    }

    // Update is called once per frame
    void Update()
    {
        counter++;
        
        // The whole build runs when counter reaches 2, on the second Update, so the hex_row_column
        // tiles must exist by then. Order matters: pathway tiles go in before towers, and the
        // NavMesh is baked after the towers but before the volcano, beach and green tiles.
        if (counter == 2)
        {

            PathwayGeneration();
            ChangeTiles();
            ChangeTilesToTowers();
            GenerateNavMesh();
            ChangeTilesToVolcano();
            ChangeTilesToBeach();
            ChangeTilesToGreen();
        }
    }

    /// <summary>
    /// Every cell needs a tile named hex_row_column; GameObject.Find returns null for a missing
    /// name, and reading temp.transform then throws.
    /// </summary>
    void PathwayGeneration()
    {
        graph = new Node[height, width];

        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                graph[i, j] = new Node();
                GameObject temp = GameObject.Find("hex_" + i.ToString() + "_" + j.ToString());
                graph[i, j].tile = temp;
                graph[i, j].graphLocation = new Vector2(i, j);
                graph[i, j].x = temp.transform.position.x;
                graph[i, j].z = temp.transform.position.z;
            }
        }

        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {

                // Links follow an offset layout keyed on column parity. An even column takes its
                // diagonal neighbours from row i - 1 and an odd column from row i + 1, giving up
                // to six links and fewer at the edges. For example, corner (0, 0), an even column,
                // gets only (0, 1) and (1, 0), and (0, 1), an odd column, links back to (0, 0).
                if (j % 2 == 0)
                {

                    if (i > 0 && j < width - 1)
                    {
                        graph[i, j].neighbours.Add(graph[i - 1, j + 1]);
                    }

                    if (j < width - 1)
                    {
                        graph[i, j].neighbours.Add(graph[i, j + 1]);
                    }

                    if (i < height - 1)
                    {
                        graph[i, j].neighbours.Add(graph[i + 1, j]);
                    }

                    if (j > 0)
                    {
                        graph[i, j].neighbours.Add(graph[i, j - 1]);
                    }

                    if (i > 0 && j > 0)
                    {
                        graph[i, j].neighbours.Add(graph[i - 1, j - 1]);
                    }

                    if (i > 0)
                    {
                        graph[i, j].neighbours.Add(graph[i - 1, j]);
                    }
                }
                else
                {
                    if (j < width - 1)
                    {
                        graph[i, j].neighbours.Add(graph[i, j + 1]);
                    }

                    if (i < height - 1 && j < width - 1)
                    {
                        graph[i, j].neighbours.Add(graph[i + 1, j + 1]);
                    }

                    if (i < height - 1)
                    {
                        graph[i, j].neighbours.Add(graph[i + 1, j]);
                    }

                    if (i < height - 1 && j > 0)
                    {
                        graph[i, j].neighbours.Add(graph[i + 1, j - 1]);
                    }

                    if (j > 0)
                    {
                        graph[i, j].neighbours.Add(graph[i, j - 1]);
                    }

                    if (i > 0)
                    {
                        graph[i, j].neighbours.Add(graph[i - 1, j]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Carves one shortest path per waypoint leg and replaces each carved cell with a pathway tile;
    /// carved is shared by all legs rather than reset per leg.
    /// </summary>
    void ChangeTiles() {

        List<Node> carved = new List<Node>();
        for (int i = 0; i < waypointCoordinates.Length - 1; i++)
        {

            currentPath = null;
            waypoint1 = GameObject.Find("hex_" + waypointCoordinates[i].x.ToString() + "_" + waypointCoordinates[i].y.ToString());
            waypoint2 = GameObject.Find("hex_" + waypointCoordinates[i + 1].x.ToString() + "_" + waypointCoordinates[i + 1].y.ToString());

            // dist holds the best known cost from source, and prev holds the step it came from. Q
            // is the unvisited set and is scanned linearly for its minimum, so each leg costs
            // O(N²) over all N cells.
            Dictionary<Node, float> dist = new Dictionary<Node, float>();
            Dictionary<Node, Node> prev = new Dictionary<Node, Node>();

            List<Node> Q = new List<Node>();

            Node source = graph[((int)waypointCoordinates[i].x), ((int)waypointCoordinates[i].y)];
            Node target = graph[((int)waypointCoordinates[i + 1].x), (int)waypointCoordinates[i + 1].y];


            dist[source] = 0;
            prev[source] = null;

            //Need all other nodes for initialization
            foreach (Node n in graph)
            {
                if (n != source)
                {
                    dist[n] = Mathf.Infinity;
                    prev[n] = null;
                }

                Q.Add(n);
            }

            while (Q.Count > 0)
            {

                //select smallest dist[]
                Node u = null;

                foreach (Node possibleU in Q)
                {
                    if (u == null || dist[possibleU] < dist[u])
                    {
                        u = possibleU;
                    }
                }

                // The search stops once target has the smallest cost, because its dist and prev
                // chain are then final; other cells may stay unsettled.
                if (u == target)
                {
                    break;
                }

                Q.Remove(u);

                foreach (Node v in u.neighbours)
                {
                    // Relaxation also reaches neighbours already removed from Q; with non-negative
                    // distances their costs never improve, so they stay unchanged.
                    float alt = dist[u] + u.DistanceTo(v);

                    if (alt < dist[v])
                    {
                        dist[v] = alt;
                        prev[v] = u;
                    }
                }
            }

            currentPath = new List<Node>();

            // Walks prev back from target to the source's null entry, so currentPath lists the
            // cells from target to source, both ends included. When source equals target it holds
            // that one cell.
            Node curr = target;

            while (curr != null)
            {
                currentPath.Add(curr);
                curr = prev[curr];
            }

            foreach (Node curr2 in currentPath)
            {
                // A cell that an earlier leg already carved keeps its one pathway tile.
                if (carved.Contains(curr2))
                {
                    continue;
                }
                carved.Add(curr2);
                // The replacement copies grid position and neighbour data from the MapGenerator's
                // HexBehavior before that tile is destroyed. It is parented under this object and
                // reuses the hex_row_column name.
                HexBehavior hb = map.GetComponent<MapGenerator>().hexes[(int)curr2.graphLocation.x, (int)curr2.graphLocation.y].GetComponent<HexBehavior>();
                GameObject newTile = Instantiate(pathway, curr2.tile.transform.position, Quaternion.identity);
                newTile.transform.SetParent(gameObject.transform);
                newTile.GetComponent<HexBehavior>().x = (int)curr2.graphLocation.x;
                newTile.GetComponent<HexBehavior>().y = (int)curr2.graphLocation.y;
                newTile.GetComponent<HexBehavior>().neighbors = hb.neighbors;
                newTile.name = "hex_" + curr2.graphLocation.x.ToString() + "_" + curr2.graphLocation.y.ToString();
                Debug.Log("Start Hex is " + newTile.name);
                newTile.GetComponent<HexBehavior>().hex = newTile;
                Destroy(map.GetComponent<MapGenerator>().hexes[(int)curr2.graphLocation.x, (int)curr2.graphLocation.y]);

            }

        }
    }

    /// <summary>
    /// Same swap as for the pathway but with the tower prefab; the old tile is found by name only
    /// to take its position.
    /// </summary>
    void ChangeTilesToTowers()
    {
        for (int i = 0; i < towerCoordinates.Length; i++)
        {
            GameObject oldTile = GameObject.Find("hex_" + towerCoordinates[i].x.ToString() + "_" + towerCoordinates[i].y.ToString());
            HexBehavior hb = map.GetComponent<MapGenerator>().hexes[(int)towerCoordinates[i].x, (int)towerCoordinates[i].y].GetComponent<HexBehavior>();

            GameObject newTile = Instantiate(tower, oldTile.transform.position, Quaternion.identity);
            newTile.transform.SetParent(gameObject.transform);
            newTile.GetComponent<HexBehavior>().x = (int)towerCoordinates[i].x;
            newTile.GetComponent<HexBehavior>().y = (int)towerCoordinates[i].y;
            newTile.GetComponent<HexBehavior>().neighbors = hb.neighbors;
            newTile.name = "hex_" + towerCoordinates[i].x.ToString() + "_" + towerCoordinates[i].y.ToString();
            Debug.Log("Start Hex is " + newTile.name);
            newTile.GetComponent<HexBehavior>().hex = newTile;
            Destroy(map.GetComponent<MapGenerator>().hexes[(int)towerCoordinates[i].x, (int)towerCoordinates[i].y]);
            towersForAI[i] = newTile;
        }
    }

    /// <summary>
    /// The volcano, beach and green swaps run after the NavMesh bake and work the same way as the
    /// tower swap.
    /// </summary>
    void ChangeTilesToVolcano()
    {
        for (int i = 0; i < volcanoCoordinates.Length; i++)
        {
            GameObject oldTile = GameObject.Find("hex_" + volcanoCoordinates[i].x.ToString() + "_" + volcanoCoordinates[i].y.ToString());
            HexBehavior hb = map.GetComponent<MapGenerator>().hexes[(int)volcanoCoordinates[i].x, (int)volcanoCoordinates[i].y].GetComponent<HexBehavior>();

            GameObject newTile = Instantiate(volcano, oldTile.transform.position, Quaternion.identity);
            newTile.transform.SetParent(gameObject.transform);
            newTile.GetComponent<HexBehavior>().x = (int)volcanoCoordinates[i].x;
            newTile.GetComponent<HexBehavior>().y = (int)volcanoCoordinates[i].y;
            newTile.GetComponent<HexBehavior>().neighbors = hb.neighbors;
            newTile.name = "hex_" + volcanoCoordinates[i].x.ToString() + "_" + volcanoCoordinates[i].y.ToString();
            Debug.Log("Start Hex is " + newTile.name);
            newTile.GetComponent<HexBehavior>().hex = newTile;
            Destroy(map.GetComponent<MapGenerator>().hexes[(int)volcanoCoordinates[i].x, (int)volcanoCoordinates[i].y]);
        }
    }

    void ChangeTilesToBeach()
    {
        for (int i = 0; i < beachCoordinates.Length; i++)
        {
            GameObject oldTile = GameObject.Find("hex_" + beachCoordinates[i].x.ToString() + "_" + beachCoordinates[i].y.ToString());
            HexBehavior hb = map.GetComponent<MapGenerator>().hexes[(int)beachCoordinates[i].x, (int)beachCoordinates[i].y].GetComponent<HexBehavior>();

            GameObject newTile = Instantiate(beach, oldTile.transform.position, Quaternion.identity);
            newTile.transform.SetParent(gameObject.transform);
            newTile.GetComponent<HexBehavior>().x = (int)beachCoordinates[i].x;
            newTile.GetComponent<HexBehavior>().y = (int)beachCoordinates[i].y;
            newTile.GetComponent<HexBehavior>().neighbors = hb.neighbors;
            newTile.name = "hex_" + beachCoordinates[i].x.ToString() + "_" + beachCoordinates[i].y.ToString();
            Debug.Log("Start Hex is " + newTile.name);
            newTile.GetComponent<HexBehavior>().hex = newTile;
            Destroy(map.GetComponent<MapGenerator>().hexes[(int)beachCoordinates[i].x, (int)beachCoordinates[i].y]);
        }
    }

    void ChangeTilesToGreen()
    {
        for (int i = 0; i < greenCoordinates.Length; i++)
        {
            GameObject oldTile = GameObject.Find("hex_" + greenCoordinates[i].x.ToString() + "_" + greenCoordinates[i].y.ToString());
            HexBehavior hb = map.GetComponent<MapGenerator>().hexes[(int)greenCoordinates[i].x, (int)greenCoordinates[i].y].GetComponent<HexBehavior>();

            GameObject newTile = Instantiate(green, oldTile.transform.position, Quaternion.identity);
            newTile.transform.SetParent(gameObject.transform);
            newTile.GetComponent<HexBehavior>().x = (int)greenCoordinates[i].x;
            newTile.GetComponent<HexBehavior>().y = (int)greenCoordinates[i].y;
            newTile.GetComponent<HexBehavior>().neighbors = hb.neighbors;
            newTile.name = "hex_" + greenCoordinates[i].x.ToString() + "_" + greenCoordinates[i].y.ToString();
            Debug.Log("Start Hex is " + newTile.name);
            newTile.GetComponent<HexBehavior>().hex = newTile;
            Destroy(map.GetComponent<MapGenerator>().hexes[(int)greenCoordinates[i].x, (int)greenCoordinates[i].y]);
        }
    }


    [SerializeField]
    NavMeshSurface surface;
    void GenerateNavMesh()
    {
        // Bakes the NavMesh of the assigned surface from the scene as it stands at this point in
        // the build.
        surface.BuildNavMesh();
    }
    
}
