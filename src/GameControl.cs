/*
 * Checks the level's end conditions on every frame after the first three. The win screen shows
 * once health reaches zero or below. The lose screen shows once the last wave is current and no
 * Player-tagged objects remain.
 */
using UnityEngine;

public class GameControl : MonoBehaviour
{
    public float health;
    public int totalWaves;
    public int currentWave;
    public int counter;
    GameObject[] player;
    public GameObject loseScreen;
    public GameObject winScreen;
    public GameObject inventoryManager;

    // Update is called once per frame
    void Update()
    {
        counter++;
        if(counter > 3)
        {
            player = GameObject.FindGameObjectsWithTag("Player"); //reference to player object

            if (health <= 0)
            {
                LevelEndWin();
            }
            else if(currentWave == totalWaves && player.Length == 0)
            {
                LevelEndLose();
            }
        }
    }

    public void HealthUpdate(GameObject player, float damageMultiplier) //reduces health and deactivates the player
    {
        health -= damageMultiplier;
        // FindGameObjectsWithTag does not return deactivated objects, so this unit stops counting
        // toward the remaining players.
        player.SetActive(false);
    }

    void LevelEndWin()
    {
        winScreen.SetActive(true); 
        Debug.Log("you Win!");
    }
    void LevelEndLose()
    {
        loseScreen.SetActive(true);
        Debug.Log("You Lose :(");
    }

}
