/*
 * Shows, every frame, the playerCoins value of the InventoryToQueue component on the assigned
 * object as the coin count.
 */
using TMPro;
using UnityEngine;

public class TextForPlayerCoins: MonoBehaviour
{
    public GameObject InventoryQue;
    public TMP_Text coinDisplay;
    // Update is called once per frame
    void Update()
    {
        
        coinDisplay.SetText("Coins: " + InventoryQue.GetComponent<InventoryToQueue>().playerCoins.ToString());
    }
}
