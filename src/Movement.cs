/*
 * Steers a spawned unit with a NavMeshAgent toward the first Target-tagged object, at the speed
 * given in its PlayerUnitControl data. Within one unit of the target, it adds coinsBack to the
 * player's coins, reports damage to GameControl and destroys itself.
 */
using UnityEngine;
using UnityEngine.AI;


public class Movement : MonoBehaviour
{
    public NavMeshAgent agent;
    [SerializeField]
    private GameObject[] target;
    public GameObject gameManager;
    public GameObject InventoryQue;
    public int coinsBack;
    private int counter;
    // Start is called before the first frame update
    void Start()
    {

        agent = GetComponent<NavMeshAgent>();
        target = GameObject.FindGameObjectsWithTag("Target");
        gameManager = GameObject.Find("Game Manager");
        InventoryQue = GameObject.Find("InventoryManager");
        agent.speed = gameObject.GetComponent<PlayerUnitControl>().playerUnitData.moveSpeed;

    }

    // Update is called once per frame
    void Update()
    {
        counter++;
        // Steering starts on the third Update.
        if (counter > 2)
        {
            agent.SetDestination(target[0].transform.position);
            if (Vector3.Distance(transform.position, target[0].transform.position) < 1)
            {
                InventoryQue.GetComponent<InventoryToQueue>().playerCoins += coinsBack;
                gameManager.GetComponent<GameControl>().HealthUpdate(gameObject, gameObject.GetComponent<PlayerUnitControl>().playerUnitData.finishDamageMultiplier);
                Destroy(gameObject);
            }
        }
        
        
    }

   
}
