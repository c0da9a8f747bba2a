/*
 * Menu buttons that store and save the newGame preference as 1 or 0, load the next scene in build
 * order, or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class MainMenu : MonoBehaviour
{
   public void setNewGame()
    {
        PlayerPrefs.SetInt("newGame", 1);
        PlayerPrefs.Save();
    }
    public void setContinueGame()
    {
        PlayerPrefs.SetInt("newGame", 0);
        PlayerPrefs.Save();
    }
    public void PlayGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }



    public void QuitGame()
    {
        Application.Quit();
    }


}
