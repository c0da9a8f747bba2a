using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Computer opponent: spends enemyCoins on towers, alternating fast and basic towers, near the spot
/// the first player unit has reached.
/// </summary>
public class EnemyAI : MonoBehaviour {

    public float enemyCoins;
    public float basicTowerCost;
    public float fastTowerCost;
    public float freezTowerCost;
    float cost;

    public GameObject basicTowerPrefab;
    public GameObject fastTowerPrefab;
    public GameObject freezTowerPrefab;
    GameObject TowerHolder;
    GameObject MakeTower;
    public GameObject StartingTower;

    GameObject[] openSpots;
    public List<GameObject> Players;
    public GameObject map;

    int counter = 0;
    public bool TowerSwap;
    public int I = -1;
    public int[] StartingTowers;

    // Start is called before the first frame update
    void Start() {
        TowerHolder = StartingTower;
    }

    // Update is called once per frame
    void Update() {

        // Rebuilt every frame, so Players[0] can be a different unit from one frame to the next.
        Players.Clear();//clears the the list of players ready to populate with the the actual players

        GameObject[] PlayerUnits = GameObject.FindGameObjectsWithTag("Player"); //cretes an array or list of all the players negihboring the map
        foreach (GameObject Unit in PlayerUnits)//for each player in the arra
        {
            Players.Add(Unit); //adds all the player units as an individual players so it has the total sum of all the various players units in the scene
        }

        counter++; //counter variables to be sure we are setting up our towers after the fact that the map and towers have been gene.
        // counter keeps rising, so this runs only once, on the third frame, after the map has
        // filled towersForAI.
        if(counter == 3)
        {
            openSpots = map.GetComponent<PathWayGenerator>().towersForAI; // creates an array of all the movable spots for towers feeding off our PathWayGeneratotr 

            // Each entry is an index into openSpots. An index out of range throws.
            for (int i = 0; i < StartingTowers.Length; i++) //so we can any amount of towers, setup through unity
            {
                MakeTower = Instantiate(TowerHolder); // creates a tower that the Ai gets to control
                // Lifts the tower by half of 0.07 of the spot's y scale. Example: scale 10 gives
                // 0.35 above the spot's centre.
                MakeTower.transform.position = new Vector3(openSpots[StartingTowers[i]].transform.position.x, ((openSpots[StartingTowers[i]].transform.localScale.y) * .07f / 2) + openSpots[StartingTowers[i]].transform.position.y, openSpots[StartingTowers[i]].transform.position.z); //places the towers on the map with a y offset so the towers will always be on top of the hex block, even if changes are made on the map
                openSpots[StartingTowers[i]].GetComponent<TowerPlacement>().full = true; //marks the certain tower location as full with a boolean
            }
        }      

        // The cost checked here matches the prefab PlaceTower picks for the same TowerSwap value.
        if (TowerSwap == false)//depending on which tower the ai is going to throw onto the map
        {
            if (enemyCoins >= fastTowerCost)//depending on the towers cost
            {
                cost = fastTowerCost; //sets the cost to the tower
                PlaceTower(); //method for the tower placement
            }
        }
        else if(TowerSwap == true)//depending on which tower the ai is going to throw onto the map
        {
            if (enemyCoins >= basicTowerCost)//depending on the towers cost
            {
                cost = basicTowerCost;//sets the cost to the tower
                PlaceTower();//method for the tower placement
            }
        }
    }

    /// <summary>
    /// Places at most one tower per call, on the spot indexed by the number of towers the first
    /// unit has passed.
    /// </summary>
    void PlaceTower()
    {
        // openSpots stays null until the third frame, so nothing is bought before then.
        if (openSpots != null)//so the ai doesnt repopulate the places where towers are allready placed
        {
            if (Players.Count > 0)//if there are any player on the board at all
            {
                for (int i = I; i < openSpots.Length; i++) //basically starts a while loop so we can place more than one tower at a time
                {
                    if (Players[0].GetComponent<ThePlayers>().switchBlock == true)
                    {
                        I = Players[0].GetComponent<ThePlayers>().TowersPassed;
                        I++;
                        // Clearing switchBlock makes the one-spot skip apply only once per switch.
                        Players[0].GetComponent<ThePlayers>().switchBlock = false;
                    }
                    else
                    {
                        I = Players[0].GetComponent<ThePlayers>().TowersPassed;
                    }

                    // Past the last spot it wraps back to spot 0.
                    if (I >= openSpots.Length)
                    {
                        I = 0;
                    }

                    if (openSpots[I].GetComponent<TowerPlacement>().full == false) //sets up the block where the boundrys do not exist 
                    {
                        if (TowerSwap == false)
                        {
                            TowerHolder = fastTowerPrefab;
                            TowerSwap = true;
                        }
                        else
                        {
                            TowerHolder = basicTowerPrefab;
                            TowerSwap = false;
                        }
                        MakeTower = Instantiate(TowerHolder); //creates the tower used by the ai
                        MakeTower.transform.position = new Vector3(openSpots[I].transform.position.x, ((openSpots[I].transform.localScale.y) * .07f / 2) + openSpots[I].transform.position.y, openSpots[I].transform.position.z); //places the tower on the different locations we choose from the array of open spots 
                        // Coins are spent only when a tower is actually placed.
                        enemyCoins -= cost;
                        openSpots[I].GetComponent<TowerPlacement>().full = true;//marks that certain tower location as full
                        break;//breaks the while loop so we can rgroup up the tower spots with the player
                    }
                }
            }
        }
    }

}
