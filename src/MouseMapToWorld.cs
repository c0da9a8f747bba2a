using UnityEngine;

public class MouseMapToWorld : MonoBehaviour
{
    Ray ray;
    RaycastHit hit;
    public Vector3 clickPoint;
    public GameObject currentMouseTarget = null;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Needs a camera tagged MainCamera. When nothing is hit, the last target and point are
        // kept.
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast (ray, out hit))
        {
            currentMouseTarget = hit.collider.gameObject;
            clickPoint = hit.point;
        }
    }
}
