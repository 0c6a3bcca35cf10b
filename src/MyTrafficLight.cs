/*
 * Lights one lamp of a three-lamp traffic light by swapping sprites. Index 0 is red, 1 is yellow
 * and 2 is green across lights, lightOn and lightOff.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MyTrafficLight : MonoBehaviour {

    public List<SpriteRenderer> lights; //red,yellow,green
    public List<Sprite> lightOn;
    public List<Sprite> lightOff;

    public string currentColor = "";

    /// <summary>
    /// Equals is called on str, so it must not be null.
    /// </summary>
    public void setColor(string str)
    {
        if (str.Equals("green"))
        {
            lights[0].sprite = lightOff[0];
            lights[1].sprite = lightOff[1];
            lights[2].sprite = lightOn[2];
        }
        else if (str.Equals("yellow"))
        {
            lights[0].sprite = lightOff[0];
            lights[1].sprite = lightOn[1];
            lights[2].sprite = lightOff[2];
        }
        else if (str.Equals("red"))
        {
            lights[0].sprite = lightOn[0];
            lights[1].sprite = lightOff[1];
            lights[2].sprite = lightOff[2];
        }
        // This is stored even for a string matching none of the three colors, in which case no
        // sprite changes.
        currentColor = str;
    }
}
