/*
 * Level-end buttons: reload the current scene, load the next scene in build order, or return to
 * build index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelEndButtons : MonoBehaviour
{
    public void RestartLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.SetInt("newGame", 1);
    }
    public void NextLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void MainMenu()
    {
        SceneManager.LoadScene(0);
    }
}
