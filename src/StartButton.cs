/*
 * Tracks whether play was started by a click. While running, it adds to score each frame for every
 * Player-tagged object within 0.5 units of the first Target-tagged object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class StartButton : MonoBehaviour
{
    bool running = false;
    public GameObject startCam;
    public GameObject playCam;
    public GameObject player;
    public GameObject player2;
    public EnemyAttackScript tower;

    // Start is called before the first frame update
    void Start()
    {
        targets = GameObject.FindGameObjectsWithTag("Target");
    }
    public void OnClick()
    {
        running = true;
    }
    public bool RunningStatus()
    {
        return running;
    }

    public int tileSize = 1;
    public int tileCountX = 5;
    public int tileCountZ = 5;

    //Checking if player won
    public int score = 0;
    void Update()
    {
        if (running)
        {
            players = GameObject.FindGameObjectsWithTag("Player");
            for (int i = 0; i < players.Length; i++)
            {

                // Score grows once per frame per player in range, so a unit standing on the target
                // keeps adding points. targets[0] must exist once running.
                if (Vector3.Distance(targets[0].transform.position, players[i].transform.position) < .5)
                {
                    score++;
                }
            }
        }

    }
    public GameObject[] players;
    public GameObject[] targets;
}
