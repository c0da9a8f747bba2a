using TMPro;
using UnityEngine;

public class TextForCoinsRemaining: MonoBehaviour
{
  public GameObject EnemyAI;
  public TMP_Text coinDisplay;

  // Update is called once per frame
  private void Update()
  {
    // Shows the GameControl health of the object in the EnemyAI field, which must carry that
    // component.
    coinDisplay.SetText("Enemy Health: " + this.EnemyAI.GetComponent<GameControl>().health.ToString());
  }
}
