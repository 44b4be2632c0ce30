using UnityEngine;
using UnityEngine.EventSystems;
public class ChangeColor : MonoBehaviour, IPointerClickHandler { //class used in the demo maze that changes colors based on user input for the sliders. Unused in other scenes.

	// connecting the scripts in the inspector via triggers
	void OnEnable () {
	}

	// call this from the red slider
	public void SetRed (float value) {
		OnValueChanged(value, 0);
	}

	// call this from the green slider
	public void SetGreen (float value) {
		OnValueChanged(value, 1);
	}

	// call this from the blue slider
	public void SetBlue (float value) {
		OnValueChanged(value, 2);
	}

	//handler
	public void OnValueChanged (float value, int channel) {
		// White is used when there is neither a renderer nor a light.
		Color color = Color.white;
		if (GetComponent<Renderer> () != null) {
			// Reading material creates a per-object material copy, so only this object changes.
			color = GetComponent<Renderer> ().material.color; 
		} else if (GetComponent<Light> () != null) {
			color = GetComponent<Light> ().color; 
		} 
		// Channel 0, 1 and 2 are red, green and blue; a larger index throws.
		color[channel] = value; //update the color of the block
		if (GetComponent<Renderer> () != null) {
			GetComponent<Renderer> ().material.color = color; 
		} else if (GetComponent<Light> () != null) {
			GetComponent<Light> ().color = color; 
		}
	}
	
	// use this for anything that will be clicked on to change it to a random color
	public void OnPointerClick(PointerEventData data) {
		// The renderer wins if both a renderer and a light exist; alpha is always 1.
		if (GetComponent<Renderer> () != null) {
			GetComponent<Renderer> ().material.color = new Color (Random.value, Random.value, Random.value, 1); //change color randomly
		} else if (GetComponent<Light> () != null) {
			GetComponent<Light> ().color = new Color (Random.value, Random.value, Random.value, 1); //change color randomly
		} 
	}
}
