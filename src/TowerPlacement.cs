using UnityEngine;

public class TowerPlacement : MonoBehaviour

{
    /// <summary>
    /// Read by ThePlayers to count the occupied tower spots ahead.
    /// </summary>
    public bool full;
   
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

}
