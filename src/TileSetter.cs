using UnityEngine;

public class TileSetter : MonoBehaviour
{
    /// <summary>
    /// Not assigned in this class, so it stays null until set from outside.
    /// </summary>
    public int[,] tileSet;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


}
