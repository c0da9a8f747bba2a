using UnityEngine;

/// <summary>
/// The press handler only logs; the Update body is empty.
/// </summary>
public class NextWavePrep : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        
    }
    public void OnButtonPress()
    {
        Debug.Log("working");
    }
}
