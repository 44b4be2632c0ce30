/*
 * Shows the screen width and height, separated by two spaces, in this object's Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Resolution : MonoBehaviour {
    Text t;

// Use this for initialization
void Start () {
        t = GetComponent<Text>();
        t.text = Screen.width + "  " + Screen.height;
    }
}
