/*
 * Frames a rectangular boundary object with this camera. Start caches references and the boundary
 * width, then calls UpdateHV, which can be called again to refit. UpdateHV picks a half-width
 * through CheckLimits, sets the sky camera's field of view, pulls this camera back, derives the
 * orthographic size and centres it within the boundary.
 */
using UnityEngine;

public class MapCamera : MonoBehaviour {

	public Transform Boundary;
	private float height;
	
	private Transform trans;
	private Camera camera;
	private Camera skyCam;

	private float desiredWidth = 5; // Camera Width in Game Units
	
	private float xMin;
	private float xMax;
	private float yMin;
	private float yMax;
	private float minEHW;
	private float expectedHalfWidthViewPort = 2.5f;
	private float minOrthoSize = 1.4f;

	void Start () {
		skyCam = GameObject.FindGameObjectWithTag("SkyboxCam").GetComponent<Camera>();
		trans = GetComponent<Transform> ();
		desiredWidth = Boundary.localScale.x;
		camera = GetComponent<Camera>();
		UpdateHV ();
	}	
	
	public void UpdateHV() {
		// Starting from the origin makes the backward Translate below give the same result on
		// every refit.
		trans.position = new Vector3 (0, 0, 0);
		float newHV = desiredWidth;
		// For a 10 by 6 boundary on 1920 by 1080, both tests fail, and 10 is below 6 × 1.78 ≈
		// 10.67, so the half-width becomes 5.33.
		newHV = CheckLimits (newHV); 
		expectedHalfWidthViewPort = newHV;
		minEHW = minOrthoSize * camera.aspect;
		skyCam.fieldOfView = 65 + (newHV - minEHW) * 5;
		float desiredWidth2 = Mathf.Clamp (expectedHalfWidthViewPort * 2 /camera.aspect, 2.8f, float.PositiveInfinity); 
		float distance = desiredWidth2 * 0.5f
			/ Mathf.Tan (camera.fieldOfView * 0.5f * Mathf.Deg2Rad) ;
		trans.Translate (Vector3.back * (distance + distance * 0.2f));
		// Half-height from half-width, e.g. 5.33 × 1080 / 1920 = 3, then raised to 1.4 if smaller.
		camera.orthographicSize = expectedHalfWidthViewPort / Screen.width * Screen.height;
		if (camera.orthographicSize < minOrthoSize) {
			camera.orthographicSize  = minOrthoSize;
			expectedHalfWidthViewPort = camera.orthographicSize * camera.aspect;
		}
		xMin = Boundary.position.x - Boundary.localScale.x/2 + expectedHalfWidthViewPort;
		xMax = Boundary.position.x + Boundary.localScale.x/2 - expectedHalfWidthViewPort;
		yMin = Boundary.position.y - Boundary.localScale.y/2 + camera.orthographicSize; 
		yMax = Boundary.position.y + Boundary.localScale.y/2 - camera.orthographicSize;
		float x  = Mathf.Clamp(0, xMin, xMax);
		float y = Mathf.Clamp(0, yMin, yMax); 
		// If the view exceeds the boundary on an axis, the limits cross and the camera sits on the
		// boundary's centre.
		if(xMax <= xMin) {
			xMax = xMin = x = Boundary.position.x;
		}
		if(yMax <= yMin) {
			yMax = yMin = Boundary.position.y;
			y = Boundary.position.y;
		}
		trans.position = new Vector3 (x, y, trans.position.z);
	}

	//check if the map fits the screen fully
	private float CheckLimits(float newHV) {
		if (Boundary.localScale.x > newHV * 2) {
			return newHV;
		} else if (Boundary.localScale.y > newHV / Screen.width * Screen.height * 2) {
			return newHV;
		} else {
			float smallestHV;
			if(Boundary.localScale.x > Boundary.localScale.y * camera.aspect) {
				smallestHV = Boundary.localScale.x / 2;
			}
			else {
				smallestHV =  Boundary.localScale.y * camera.aspect / 2;
			}
			return smallestHV;
		}
	}
}
