using UnityEngine;

public class ProjectileIdentifier : MonoBehaviour
{

    /// <summary>
    /// Stays at the zero vector until another script sets it.
    /// </summary>
    public Vector3 identifier = new Vector3(0,0,0);

    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
