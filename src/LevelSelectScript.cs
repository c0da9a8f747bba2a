/*
 * Loads the scene whose build index is set in number.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelectScript : MonoBehaviour
{
    public int number;
    public void OnClick()
    {
        SceneManager.LoadScene(number);
    }
}
