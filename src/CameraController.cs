using UnityEngine;

public class CameraController : MonoBehaviour { // a simple script that should encapsulate all the camera classes and register a reference to them. 

	public static CameraController I;   // static singleton instance   

	// camera variables and connections
	public Camera map;  	// map camera
	public Camera main;     // main camera
	public Player player;   // player reference
	private CameraAdjust camAdj;  // main camera script

	
	/// <summary>
	/// A second instance destroys the existing one's component and registers itself.
	/// </summary>
	void Awake () {
		if (I != null) {
			Destroy (I);
			I = this;
		} else {
			I = this;
		}
	}

	// sets up the main camera (cause it makes noises!)
	void Start () {
		camAdj = main.transform.GetComponent<CameraAdjust> ();
		// The animator is off at start so it does not drive the camera object.
		GetComponent<Animator> ().enabled = false;
	}

	void Update () {

	}

	// switch main camera and map cameras 
	public void switchCameras() {
		// Showing the main camera again refits it, since the aspect may have changed while the map
		// was up.
		if (map.enabled) {
			SlowDown(false);
			map.enabled = false;
			main.enabled = true;
			player.EnableInput(true);
			Dpad.I.Show(true); 
			camAdj.camCurrent = main;
			camAdj.mainEnable = true;
			camAdj.UpdateHV(camAdj.expectedHalfWidthViewPort); //update the camera
		} else {
			// While the map shows the game runs at half speed with player input and the pad
			// hidden.
			SlowDown(true);
			map.enabled = true;
			main.enabled = false;
			player.EnableInput(false);
			Dpad.I.Show(false); //hide dpad here
			camAdj.camCurrent = map;
			camAdj.mainEnable = false;
		}
	}

	// slows time down while the map is shown
	void SlowDown(bool b) {
		Time.timeScale = (b)?0.5f:1;
		return;
	}
}
