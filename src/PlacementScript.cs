using UnityEngine;

/// <summary>
/// Follows the mouse in screen coordinates until the right mouse button is pressed, then stays
/// where it is.
/// </summary>
public class PlacementScript : MonoBehaviour
{
    bool placed;

    // Start is called before the first frame update
    void Start()
    {
        transform.position = Input.mousePosition;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(1))
        {
            placed = true;
        }


        if (!placed)
        {
            transform.position = Input.mousePosition;
        }
    }
}
