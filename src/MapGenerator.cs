/*
 * Builds a hex grid of placeholder tiles in Start, then on the first Update replaces them with
 * plains templates that obey their generated neighbours' rules. Start lays out width by height
 * copies of defaultHex in offset rows and names each one hex_x_y. It tags the border ring EdgeHex
 * and the rest DefaultHex. BiomeGen seeds one random interior cell, then sweeps the grid and fills
 * each remaining DefaultHex cell with a random template that no generated neighbour excludes,
 * whenever one is left. Templates are the scene objects tagged defaultplains, and placed copies
 * are retagged plains, which is how later cells tell generated neighbours from placeholders.
 */
using UnityEngine;

public class MapGenerator : MonoBehaviour
{
    public GameObject defaultHex;
    /// <summary>
    /// Indexed [x, y]. BiomeGen swaps entries in place so each one holds the current object for its
    /// cell.
    /// </summary>
    public GameObject[,] hexes;

    public int height = 40;
    public int width = 40;

    private float innerRadius;
    private float outerRadius;

    private float oddRowXOffset;
    private float zOffset;

    /// <summary>
    /// Makes Update run BiomeGen once, after Start has built the grid.
    /// </summary>
    public bool firstFrame = true;
    // Start is called before the first frame update
    void Start()
    {
        // The prefab's x scale is used as the outer radius. The inner radius is the outer radius
        // times √3/2.
        outerRadius = defaultHex.transform.localScale.x;
        innerRadius = outerRadius * 0.866025404f;

        // Columns sit two inner radii apart, odd rows shift by one inner radius, and rows sit 1.5
        // outer radii apart. With an outer radius of 1, cell (2, 3) lands at x = 2 × 1.732 + 0.866
        // ≈ 4.33 and z = 4.5.
        oddRowXOffset = innerRadius;
        zOffset = outerRadius * 1.5f;


        hexes = new GameObject[width, height];

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                float x_value = x * (oddRowXOffset * 2f);
                if (y % 2 == 1)
                {
                    x_value += (oddRowXOffset);
                }

                // Each tile's height varies randomly by up to 0.25.
                GameObject m_tile = Instantiate(defaultHex, new Vector3 (x_value, Random.Range(0f , 0.25f), y * zOffset), Quaternion.identity);
                // Other scripts find tiles by this name, e.g. InventoryToQueue locates the spawn
                // hex as hex_x_y.
                m_tile.name = "hex_" + x + "_" + y;
                m_tile.transform.SetParent(transform);
                m_tile.AddComponent<MeshRenderer>();

                m_tile.GetComponent<HexBehavior>().hex = m_tile;
                m_tile.GetComponent<HexBehavior>().x = x;
                m_tile.GetComponent<HexBehavior>().y = y;
                // The outer ring loses its renderer and keeps the EdgeHex tag, so BiomeGen never
                // replaces it.
                if (x == 0 || x == width-1  || y == 0 || y == height-1)
                {
                    m_tile.tag = "EdgeHex";
                    Destroy(m_tile.GetComponent<MeshRenderer>());
                }
                else
                {
                    m_tile.tag = "DefaultHex";
                }
                    
                hexes[x, y] = m_tile;
            }
        }

    }
    void Update()
    {
        if (firstFrame == true)
        {
            BiomeGen(Biome.plains);
            
            Debug.Log("the hex at 10, 10 is " + hexes[5, 1]);
            firstFrame = false;
        }
    }

    public enum Biome
    {
        plains
    };



    void BiomeGen(Biome biome)
    {
        Debug.Log("biomegen active");
        // Integer Random.Range excludes its upper bound, so the seed lies in 1 to length - 2 and
        // never on the edge ring. With width 40 that range is 1 to 38.
        int randX = Random.Range(1, hexes.GetLength(0)-1);
        int randY = Random.Range(1, hexes.GetLength(1)-1);

        Debug.Log(hexes[0, 0]);

        HexBehavior hexComponent = hexes[randX, randY].GetComponent<HexBehavior>();


        // FindGameObjectsWithTag returns only active scene objects, so the templates must be
        // active in the scene. An empty result makes GenObjects[i] throw.
        GameObject[] GenObjects = GameObject.FindGameObjectsWithTag("defaultplains");

        int i = Random.Range(0, GenObjects.GetLength(0));

        Debug.Log(GenObjects.GetLength(0));
        Debug.Log(GenObjects[i].name);

        GameObject StartHex = Instantiate(GenObjects[i], hexes[randX, randY].transform.position, Quaternion.identity);
        StartHex.transform.SetParent(transform);
        Debug.Log("starthex limits " + StartHex.GetComponent<HexBehavior>().limits.ruleList.Count);
        // The replacement takes its grid coordinates and its neighbour array from the placeholder.
        StartHex.GetComponent<HexBehavior>().x = hexComponent.x;
        StartHex.GetComponent<HexBehavior>().y = hexComponent.y;
        StartHex.GetComponent<HexBehavior>().neighbors = hexComponent.neighbors;
        StartHex.name = "hex_" + randX + "_" + randY;
        StartHex.tag = "plains";
        Debug.Log("Start Hex is " + StartHex.name);

        // Destroy takes effect at the end of the frame, so the placeholder still exists while the
        // loops below run.
        Destroy(hexes[randX, randY]);
        hexes[randX, randY] = StartHex;
        Debug.Log(hexes[randX, randY]);
        

        for (int j = 0; j < 6; j++)
        {
            // Runs GetNeighbors on each of the six neighbours after the swap. The loop assumes
            // neighbors has six entries.
            StartHex.GetComponent<HexBehavior>().neighbors[j].GetComponent<HexBehavior>().GetNeighbors();
        }
        

        // x is the outer loop and y the inner one, so every tile placed here constrains the cells
        // visited after it.
        for (int x = 0; x < hexes.GetLength(0); x++)
        {
            for (int y = 0; y < hexes.GetLength(1); y++)
            {

                GameObject hex = hexes[x, y];
                HexBehavior hexBehavior = hex.GetComponent<HexBehavior>();
                if (hex.tag == "DefaultHex")
                {
                    // Each cell starts from the full template list, which the neighbours' rules
                    // then narrow.
                    GenObjects = GameObject.FindGameObjectsWithTag("defaultplains");

                    for (int i1 = 0; i1 < 6; i1++)
                    {
                        // This check only asks whether any neighbour is generated. Once one is,
                        // the inner loop applies the rules of every generated neighbour.
                        if (hexBehavior.neighbors[i1].tag != "DefaultHex" && hexBehavior.neighbors[i1].tag != "EdgeHex")
                        {
                            
                            if (hex.tag == "DefaultHex")
                            {
                                for (int k = 0; k < 6; k++)
                                {
                                    if (hexBehavior.neighbors[k].tag != "DefaultHex" && hexBehavior.neighbors[k].tag != "EdgeHex")
                                    {
                                        if (hex.tag == "DefaultHex")
                                        {
                                            RuleList neighborRule = hexBehavior.neighbors[k].GetComponent<HexBehavior>().limits;
                                            // Maps direction k to the neighbour's rule entry k ±
                                            // 3, e.g. k = 1 reads entry 4 and k = 4 reads entry 1.
                                            int valAdd = 3;
                                            if (k>2)
                                            {
                                                valAdd = -3;
                                            }

                                            for (int i2 = 0; i2 < GenObjects.GetLength(0); i2++)
                                            {
                                                // A template listed in that entry is excluded for
                                                // this cell.
                                                if (neighborRule.ruleList[k + valAdd].rules.Contains(GenObjects[i2]))
                                                {
                                                    // Rebuilds the array without the matched template.
                                                    GameObject[] updatedGenObjects = new GameObject[GenObjects.GetLength(0) - 1];
                                                    GameObject removedObject = GenObjects[i2];
                                                    int j2 = 0;
                                                    for (int k2 = 0; k2 < GenObjects.GetLength(0); k2++)
                                                    {
                                                        if (GenObjects[k2] != removedObject)
                                                        {
                                                            updatedGenObjects[j2] = GenObjects[k2];
                                                            j2++;
                                                        }
                                                    }
                                                    GenObjects = updatedGenObjects;
                                                    // The next candidate has moved into this index.
                                                    i2--;
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                    // A hex whose neighbours rule out every template stays a placeholder.
                    if (GenObjects.GetLength(0) == 0)
                    {
                        continue;
                    }
                    // i is reused from the seed pick. Here it indexes the filtered list.
                    i = Random.Range(0, GenObjects.GetLength(0));
                    GameObject HexGen = Instantiate(GenObjects[i], hexes[x, y].transform.position, Quaternion.identity);
                    HexGen.transform.SetParent(transform);
                    HexGen.GetComponent<HexBehavior>().x = hexBehavior.x;
                    HexGen.GetComponent<HexBehavior>().y = hexBehavior.y;
                    HexGen.GetComponent<HexBehavior>().neighbors = hexBehavior.neighbors;
                    HexGen.name = "hex_" + x + "_" + y;
                    // The plains tag marks this cell as generated for the neighbour checks of
                    // later cells.
                    HexGen.tag = "plains";
                    Destroy(hexes[x, y]);
                    hexes[x, y] = HexGen;

                    for (int j = 0; j < 6; j++)
                    {
                        HexGen.GetComponent<HexBehavior>().neighbors[j].GetComponent<HexBehavior>().GetNeighbors();
                    }

                }

            }
        }
    }

}
