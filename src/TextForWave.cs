/*
 * Refreshes a text label every frame with the current and total wave counts from the assigned
 * object's GameControl, shown as current/total.
 */
using TMPro;
using UnityEngine;

public class TextForWave: MonoBehaviour
{
  public GameObject gameManager;
  public TMP_Text waveDisplay;
  // Update is called once per frame
  private void Update()
  {
    waveDisplay.SetText("Wave: " + gameManager.GetComponent<GameControl>().currentWave.ToString() + "/" + gameManager.GetComponent<GameControl>().totalWaves.ToString());
  }
}
