using UnityEngine;

public class ColorChange : MonoBehaviour
{

    /// <summary>
    /// These are bytes, so stepping past 255 or below 0 wraps around instead of stopping.
    /// </summary>
    public byte color, color1, color2, color3; //inputs for color controls rgba
    public byte ConditionalColor;
    bool up;
    float counter; float speed;
    public float lower, higher, lower1, higher1; //lowerbound, and upperbounds
    public bool whichColor;

    // Start is called before the first frame update
    void Start()
    {
        // Seconds between single one-step changes, random per instance. Example: 0.05 gives about
        // 20 steps a second.
        speed = Random.Range(lower, higher); //creates a random time constant controls the speed of the lights for the bar
        if (whichColor)
        {
            ConditionalColor = color; //checks which color (red or blue) as well as one will be sync with lower and upper bounds
        }
        else ConditionalColor = color1;
    }


    // Update is called once per frame
    void Update()
    {
        // Reading .material gives this renderer its own material copy, so each bar blinks on its
        // own.
        GetComponent<MeshRenderer>().material.color = new Color32(color, color1, color2, color3); //color of widget

        // Bounces the active channel between lower1 and higher1. Bounds outside 0–255 can never be
        // reached, so the byte wraps.
        if (ConditionalColor <= lower1) //reached the lower bound
        {
            up = true; //bool to switch between up in the color "matrix" to bring it back down
        }
        else if (ConditionalColor >= higher1) //reached the upper bound
        {
            up = false; 
        }
                
        counter += Time.deltaTime; //start timer timer
        if (counter >= speed) //exceeds our original random speed
        {
            if(up) //for up colors
            {
                if (whichColor) //for red colors
                {
                    color++; //rgba
                    ConditionalColor = color; //keeps up with changes
                }
                else //for blue colors
                {
                    color1++; //rgba
                    ConditionalColor = color1; //keeps up with changes
                }
            }
            else if(!up) //for down colors
            {
                if (whichColor) //red colors
                {
                    color--; //rgba
                    ConditionalColor = color; //keeps up with changes
                }
                else //blue colors
                {
                    color1--; //rgba
                    ConditionalColor = color1; //keeps up with changes
                }
            }
            // Any time past the interval is dropped, so steps never catch up after a slow frame.
            counter = 0; //resets the timer back to 0 once exceeds the time to generate new "speed"
        }
    }
}
