using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class FPS : MonoBehaviour {
	private Text fps;
	private float aFps, counter;
	// Use this for initialization
	void Start () {
		fps = GetComponent<Text>();
		counter = aFps = 0;
		StartCoroutine (FPSUpdate ());
	}
	
	IEnumerator FPSUpdate() {
		yield return null; // wait for the next frame to allow Unity initialization
		while (true) { // infinite loop
			YieldInstruction waitForFixedUpdate = new WaitForFixedUpdate ();
			float duration = 0.5f;
			// The 0.5 second window is counted in fixed steps, which follow the time scale, so it
			// lasts 1 second at half speed.
			while(duration > 0f) {
				yield return waitForFixedUpdate;
				duration -= Time.fixedDeltaTime;
			}
				// Mean of the per-frame rates in the window; zero frames gives a division by zero.
				aFps /= counter; // calculate the average FPS
				fps.text = " " + aFps; // display the average
				if (aFps < 55) {
					print ("Adapt");
				}
			counter = aFps = 0;
		}
	}
	void Update () { // measure the frames.
		counter++;
		// Adds the instant rate, e.g. 0.02 s per frame adds 50.
		aFps += 1 / Time.deltaTime;				
	}

	void AdaptRes(){
		Screen.SetResolution ((int)(Screen.width *0.7), (int)(Screen.height*0.7), true); //future adaptation when checking performance of other systems.
		print (Screen.width + "   " + Screen.height);
	}

}
