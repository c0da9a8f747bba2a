using TMPro;
using UnityEngine;

public class TextForEnemyCoins: MonoBehaviour
{
  public GameObject EnemyAI;
  public TMP_Text coinDisplay;

  // Update is called once per frame
  private void Update()
  {
    // Reads the enemy's coins again every frame.
    coinDisplay.SetText("Enemy Coins: " + this.EnemyAI.GetComponent<EnemyAI>().enemyCoins.ToString());
  }
}
