using UnityEngine;

//this is a class for block letters and reset.
public class BillBoard : MonoBehaviour {
	

	void Start () {
		
	}
	
	/// <summary>
	/// Copies the main camera's rotation every frame so the object always faces the camera.
	/// </summary>
	void Update () {
		transform.rotation = Camera.main.transform.rotation;
	}
}
