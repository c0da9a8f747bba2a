using UnityEngine;

/// <summary>
/// Per-unit state covering checkpoints passed, freeze slowdown and fire damage.
/// </summary>
public class ThePlayers : MonoBehaviour
{
    //Need to know checkpoints passed and on their block

    public int TowersPassed;
    public int TowersAhead;
    public bool switchBlock;
    //Fetching checkpoints from list alread made
    public GameObject[] checkPoints;
    public GameObject[] TowerLocations;

    public float originalSpeed;
    private int freezStacks;

    private float freezTimer = 4f; //initialize the freeze timer at 4 seconds.

    public bool Fire;
    float fireCounter;
    // Start is called before the first frame update
    void Start()
    {
        //The class is attached to each player already and starts the creation of the checkpoints
        checkPoints = GameObject.FindGameObjectsWithTag("switchBlock");
        TowerLocations = GameObject.FindGameObjectsWithTag("TowerLocation");
        originalSpeed = gameObject.GetComponent<PlayerUnitControl>().playerUnitData.moveSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        TowerStats();
      
        if (freezStacks > 0)
        {
            // Each stack removes 20% of base speed, and stacks are capped at 4. For example, a
            // base speed of 10 drops to 2 at four stacks.
            gameObject.GetComponent<Movement>().agent.speed = originalSpeed - (originalSpeed * freezStacks * 0.2f);

            //start the freeze timer for the specific unit.
            freezTimer -= Time.deltaTime;

            // If freeze timer reaches 0, reduce the freeze stacks by 1 and reset the timer back to 4 seconds. 
            if (freezTimer <= 0)
            {
                // One stack wears off every 4 seconds while any remain.
                freezStacks -= 1;
                freezTimer = 4f;
            }

        }

        // When not frozen, speed is reset to base every frame, overwriting any other change to it.
        if (freezStacks <= 0)
        {
            freezStacks = 0;
            gameObject.GetComponent<Movement>().agent.speed = originalSpeed;
            freezTimer = 4f;
        }
        
        if(Fire)
        {
            fireCounter += Time.deltaTime;
            // Burning deals 20 damage for each full 2 seconds. Leaving the fire keeps the partial
            // time for next time.
            if(fireCounter >= 2f)
            {
                gameObject.GetComponent<PlayerUnitControl>().health -= 20f;
                fireCounter = 0;
            }
        }
        
    }
    

    //This class updates the different stats used to know whether to oor off their movement for certain towers along the way
    private void OnTriggerEnter(Collider other)
    {
        //It checks whether it touch a graph point - starts on 0, if they touch this return a number that means they are on that graph switch that the player will have to use.
        if(other.gameObject.CompareTag("switchBlock"))
        {
            // This count is also the index TowerStats starts scanning from.
            TowersPassed++;
        }


        if(other.gameObject.CompareTag("FreezBall"))
        {
            if (freezStacks < 4)
            {

                freezStacks += 1;
              
            }
        }

        if(other.gameObject.CompareTag("OnFire"))
        {
            Fire = true;
        }

        if(other.gameObject.CompareTag("OffFire"))
        {
            Fire = false;
        }
    }

    
    private void TowerStats()
    {
        TowersAhead = 0;

        // Expects TowerLocations to be at least as long as checkPoints and in the same order.
        for (int i = TowersPassed; i < checkPoints.Length; i++)
        {
            if (TowerLocations[i].GetComponent<TowerPlacement>().full == true)
            {
                TowersAhead += 1;
            }
        }

        // switchBlock is set when fewer than 2 full towers lie ahead, and it is never cleared
        // here.
        if (TowersAhead < 2)
        {
            switchBlock = true;
        }
    }
}
