using UnityEngine;

public class ButtonFunctions : MonoBehaviour
{

    public GameObject spriteIcon; //icon for unit
    public GameObject canvas;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    public void OnClick()
    {
        CreateEnemy();
    }

    void CreateEnemy()
    {
        //make unit icon
        GameObject spriteObject = Instantiate(spriteIcon);
        // Passing false keeps the icon's own local layout instead of keeping its world position
        // under the canvas.
        spriteObject.transform.SetParent(canvas.transform, false);
    }

}
