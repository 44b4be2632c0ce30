using UnityEngine;

public class screenshot : MonoBehaviour {
    int i;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    
        // One file is written per frame, numbered from 0.
        Application.CaptureScreenshot(i+".png");
        print("screenshot taken... i hope");
        i++;
	}
}
