using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Tower cycle: targetting finds a unit in range, shooting fires one bullet, cooldown waits
/// waitTime seconds, then targetting again.
/// </summary>
public class EnemyAttackScript : MonoBehaviour
{
    public NavMeshAgent agent;
    public GameObject ball;
    public float timer = -1;
    public float range = 10f; //range of the tower that will allow it to start firing in that direction
    public GameObject[] players;
    public GameObject targetPlayer;
    public float bulletSpeed;
    public float waitTime;
    public float shortestDistance;
    int placeHolder = -1;
    int damping = 2;

    NavMeshPath navMeshPath;
    Vector3[] corners;

    public enum States { cooldown, targetting, shooting };

    float waitingTime;

    public States state;

    // Start is called before the first frame update
    void Start()
    {
        navMeshPath = new NavMeshPath();
        agent = null;
        state = States.targetting;
    }

    // Update is called once per frame
    void Update()
    {
        // The states run before this frame's scan below, so they use the previous frame's players
        // and placeHolder.
        if(state == States.targetting)
        {
            Targetting();
        }

        if (state == States.cooldown)
        {
            Cooldown();
        }

        if (state == States.shooting)
        {
            Shooting();
        }

        players = GameObject.FindGameObjectsWithTag("Player");

        placeHolder = -1;
        // Starting above range leaves placeHolder at -1 when no unit is within range + 1.
        shortestDistance = range + 1; //always exceed our ranges
        if (players.Length != 0)
            {
                for (int i = 0; i < players.Length; i++)
                {
                    if (shortestDistance > Vector3.Distance(transform.position, players[i].transform.position))
                    {
                        placeHolder = i;
                        shortestDistance = Vector3.Distance(transform.position, players[i].transform.position);
                    }
            }
        }
    }

    void Targetting()
    {
        if (players.Length != 0)
        {
            // Strictly inside range. A nearest unit between range and range + 1 is found by the
            // scan but not fired at.
            if (shortestDistance < range)
            {
                print(shortestDistance);
                targetPlayer = players[placeHolder];
                state = States.shooting;
            }
        }
    }

    void Cooldown()
    {
        waitingTime -= Time.deltaTime;
        if(waitingTime <= 0)
        {
            state = States.targetting;
        }
    }

    void Shooting()
    {
        GameObject item = Instantiate(ball);//creates the bullet inside the game,/
        item.GetComponent<BulletMovementScript>().target = targetPlayer;
        // One unit above the tower's pivot.
        item.transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z); //puts the bullet outside of the tower instead of inside
        print(gameObject.transform.localScale.y); //prints out the y of the turret towers scale
        item.GetComponent<BulletMovementScript>().speed = bulletSpeed; //hands the tower's bullet speed to the bullet

        targetPlayer = null;
        // Example: waitTime 0.5 allows at most about two shots a second, since targetting also
        // takes a frame.
        waitingTime = waitTime;
        state = States.cooldown;
        
    }
}
