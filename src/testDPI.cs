/*
 * Writes the screen's reported pixels per inch into the optional label on Start; Screen.dpi
 * reports 0 when the value is unknown.
 */
using UnityEngine;
using UnityEngine.UI;

public class testDPI : MonoBehaviour {

    public Text label;

    // Use this for initialization
    void Start () {

        if ( label != null ){
            label.text = "PPI: " + Screen.dpi.ToString (); 
        }
    }

}
