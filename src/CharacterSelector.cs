using UnityEngine;

public class CharacterSelector : MonoBehaviour
{
    Camera cam;
    // Start is called before the first frame update
    void Start()
    {
        cam = Camera.main; //picks the main.camera in the scene
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 mouse = Input.mousePosition; //mouse position
        // Sets the depth used by ScreenToWorldPoint. At z 0 the point would sit on the camera
        // itself.
        mouse.z = 10f;
        mouse = cam.ScreenToWorldPoint(mouse); //converts the mouse position to world space
        Debug.DrawRay(transform.position, mouse - transform.position, Color.blue); //will always draw line from chess piece to mouse cursor

        if(Input.GetMouseButtonDown(0))//is the left mouse button pressed (left click)
        {
            RaycastHit hit;
            // Clicks on anything farther than 100 units from the camera are ignored.
            if(Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, 100 )) //raycast
            {
                Debug.Log(hit.transform.name); //prints name of the object to console
            }
        }
    }
}
