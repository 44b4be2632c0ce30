using UnityEngine;

public class Dpad: MonoBehaviour {

	public static Dpad I; 
	public GameObject DpadLeft; // Dpad Images which must not be confused with the buttons.
	public GameObject DpadRight; // Dpad Images which must not be confused with the buttons.
	private int inputResult; // input result to the communication layer

	void Awake() {
		if (I != null) {
			// A second instance destroys the existing one's component and registers itself.
			Destroy (I);
			I = this;
		}
		else {
			I = this;
		}
	}
	
	public int GetKey() { // player accessor (yo console)
		return inputResult;
	}
	
	/// <summary>
	/// Codes: 1 right, 2 up, 3 left, 4 down; other strings keep the last value.
	/// </summary>
	public void SetKey(string str) { // button accessor
		switch (str) {
		case "up":
			inputResult = 2;
			break; 
		case "down":
			inputResult = 4;
			break; 
		case "left":
			inputResult = 3;
			break; 
		case "right":
			inputResult = 1;
			break; 
		}
	}
	
	/// <summary>
	/// Hidden regardless of the pad setting; Show only acts when the setting is 1.
	/// </summary>
	void Start () {   // hide the Dpad
		ShowOverride (false);
	}
	
	public void Show(bool b) {
		if(GameController._instance.DpadOn == 1) {
			DpadLeft.SetActive(b);
			DpadRight.SetActive(b);
		}
	}

	void ShowOverride(bool b) {
		DpadLeft.SetActive(b);
		DpadRight.SetActive(b);
		
	}
	
	// at the end of each frame, input should reset.
	void LateUpdate () { 
		// Runs after Update, so a button press is visible to readers for just that frame.
		inputResult = 0;
	}	
}
