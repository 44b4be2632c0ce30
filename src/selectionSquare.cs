using UnityEngine;
using UnityEngine.UI;

public class selectionSquare : MonoBehaviour {

	private Transform trans;

	// Use this for initialization
	void Start () {
		trans = this.transform;
	}
	
	// Update is called once per frame
	void Update () {
		Quaternion rotation  = Quaternion.Euler (0.0f, 0.0f, 0.0f);
		// Sets world rotation, so any parent's rotation is undone each frame.
		trans.rotation = rotation;
	}
}
