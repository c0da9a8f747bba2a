using UnityEngine;

public class HexBehavior : MonoBehaviour
{
    public GameObject hex;
    public GameObject[,] hexes;
    public MeshRenderer hexRenderer;
    public GameObject[] neighbors;
    public int numOfNeighbors;
    public int x;
    public int y;
    public RuleList limits;

    // Start is called before the first frame update
    void Start()
    {
        // Needs a MapGenerator on this hex or on one of its parents.
        hexes = hex.GetComponentInParent<MapGenerator>().hexes;
        // Six slots. A slot stays null when no hex has that name, and stays empty on edge hexes.
        neighbors = new GameObject[6];
        hexRenderer = hex.GetComponent<MeshRenderer>();
        // Only default and edge hexes get a fresh RuleList. Others keep the value set in the
        // inspector.
        if(hex.tag == "DefaultHex" || hex.tag == "EdgeHex")
        {
            limits = new RuleList();
        }
        GetNeighbors();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //used for debug purposes
    private void OnMouseOver() //automatically connected to the collider on the map
    {
        //pops out the name and children of the hex block when the hex block pieces are clicked on the map
        if (Input.GetMouseButtonDown(0))
        {
            Debug.Log("This is " + hex);
            for(int i = 0; i < 6; i++)
            {
                Debug.Log(neighbors[i]);
            }
        }
    }

    public void GetNeighbors() //various neighbor setting tiers for all the different positions
    {
        // Neighbours are looked up by name, so hexes must be named "hex_x_y".
        if (hex.tag != "EdgeHex")
        {
            // Offset rows: even rows lean toward lower x. Example: (2,4) has upper neighbours at x
            // 1 and 2, while (2,5) has them at x 2 and 3.
            if (y % 2 == 0)
            {
                neighbors[0] = GameObject.Find("hex_" + (x - 1) + "_" + (y + 1));
                neighbors[1] = GameObject.Find("hex_" + (x) + "_" + (y + 1));
                neighbors[2] = GameObject.Find("hex_" + (x + 1) + "_" + (y));
                neighbors[3] = GameObject.Find("hex_" + (x) + "_" + (y - 1));
                neighbors[4] = GameObject.Find("hex_" + (x - 1) + "_" + (y - 1));
                neighbors[5] = GameObject.Find("hex_" + (x - 1) + "_" + (y));
            }
            else
            {
                neighbors[0] = GameObject.Find("hex_" + (x) + "_" + (y + 1));
                neighbors[1] = GameObject.Find("hex_" + (x + 1) + "_" + (y + 1));
                neighbors[2] = GameObject.Find("hex_" + (x + 1) + "_" + (y));
                neighbors[3] = GameObject.Find("hex_" + (x + 1) + "_" + (y - 1));
                neighbors[4] = GameObject.Find("hex_" + (x) + "_" + (y - 1));
                neighbors[5] = GameObject.Find("hex_" + (x - 1) + "_" + (y));
            }
        }
    }

}
