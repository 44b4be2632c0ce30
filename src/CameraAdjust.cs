using UnityEngine;
using System.Collections;

public class CameraAdjust : MonoBehaviour { //for a cozy environment and better simulation, this camera rotates very slightly around a fixed point. This class is not very flexible because we previously decided not to modify the camera very much during the game.

	private Transform trans; 			// this camera transform.
	private Vector3 toFollow; 			// where the camera is supposed to go.

	public Transform Boundary; 			// a rectangular object which restricts the camera movements.
	public float expectedHalfWidthViewPort = 2.5f; // the horizontal distance between the center of the camera and the left or right edge of the camera.
	private float minOrthoSize = 1.4f;  // the camera closest angle.
	
	public float startingX; 			// where the camera begins in the x coordinates. Set by the SceneController
	public float startingY;  			// where the camera begins in the y coordinates. Set by the SceneController
	public float offsetY = -7.5f; 		// how much up or down the camera is from the user as they move up or down. 
	
	private float errorMargin = 0.001f; // how much of an error margin do we allow to detect that you arrived at the desired position and stop moving to it. 
	private float xMin;					// the actual movement restrictions to the camera on the x axis.
	private float xMax;					// the actual movement restrictions to the camera on the x axis.
	private float yMin;					// the actual movement restrictions to the camera on the y axis.
	private float yMax;					// the actual movement restrictions to the camera on the y axis.

	// used to make the camera smoothly move.
	private Vector3 startingPosition;	// the starting position in which to reference the camera start.
	private Vector3 deltaToFollow; 		// used to detect that the object to follow is the same as previous frame (saving time by not recalculating stuff).
	private Vector3 player;				// position of the player. 
	private bool moving; 				// is being told to follow another object.
	private float inverseMoveTime = 1f / 3f; // unused
	private float iJourneyLength;		// inverse of the journey length
	private float speed;				// speed of the camera movement In magnitude/second
	private float startTime;			// Time.time of the beginning of the movement. 
	private float journeyLength; 		// the distance to cover (different from linear distance.)

	// used to make the camera zoom.
	private float zoomSpeed = 0.01f; 	// reduces or increases the magnitude of the pinch literally.
	private float minEHW;				// the expected HW belonging to the minimum zoom.
	private float deltaRes;				// to detect if the window changed size.

	// camera object references
	public Camera camCurrent;			// which camera should i update info
	public MapCamera mapCam; 			// its corresponding map.
	private Camera skyCam;				// the camera that puts the star background and the glow around the camera.

	// is this the main camera?
	public bool mainEnable = true;

	// has a delegate to notify the SceneController that the beginning cutscene ended.
	public delegate void EndCutscene ();

	/// <summary>
	/// Order matters: the zoom is clamped to the boundary, the camera is pulled back by distance
	/// plus 20%, the ortho size and bounds are derived, then it is pushed back a further two
	/// distances for the entrance cutscene to close.
	/// </summary>
	void Start () {
		camCurrent = Camera.main;
		deltaRes = Camera.main.aspect;
		player = new Vector3(startingX, startingY, 0);
		trans = transform;
		skyCam = GameObject.FindGameObjectWithTag("SkyboxCam").GetComponent<Camera>();
		float newExpectedhwv = PlayerPrefs.HasKey("ExpectedHWV")? PlayerPrefs.GetFloat("ExpectedHWV"):expectedHalfWidthViewPort;
		float checkto = CheckLimits(newExpectedhwv);
		expectedHalfWidthViewPort = checkto; 
		// Width is the viewport height in units, never below 2.8; e.g. half width 2.5 at aspect 2
		// gives 2.5, so distance is 1.25 / tan(fov/2).
		float desiredWidth = Mathf.Clamp (expectedHalfWidthViewPort * 2 /Camera.main.aspect, 2.8f, float.PositiveInfinity); 
		float distance = desiredWidth * 0.5f
			/ Mathf.Tan (Camera.main.fieldOfView * 0.5f * Mathf.Deg2Rad) ; 
		trans.Translate (Vector3.back * (distance + distance * 0.2f));
		// The pull-back also moves y, so this keeps that shift as the vertical offset added to
		// every clamped target.
		offsetY = trans.position.y; 
		// Ortho size is half the view height: half width times height over width, e.g. 2.5 at
		// 1920x1080 gives about 1.41.
		Camera.main.orthographicSize = expectedHalfWidthViewPort / Screen.width * Screen.height;

		// Below 1.4 the size is held at 1.4 and the half width recomputed from it, so the zoom
		// stays at its minimum.
		if (Camera.main.orthographicSize < minOrthoSize) {
			Camera.main.orthographicSize  = minOrthoSize;
			expectedHalfWidthViewPort = Camera.main.orthographicSize * Camera.main.aspect;
		}
		minEHW = minOrthoSize * Camera.main.aspect;
		// The skybox field of view widens by 5 degrees per unit of half width above the minimum
		// zoom, from 65 at the minimum.
		skyCam.fieldOfView = 65 + (checkto - minEHW) * 5;
		// The boundary is shrunk by 0.2 on y once here; every later limit uses the shrunk height.
		Boundary.localScale = new Vector3 (Boundary.localScale.x, Boundary.localScale.y-0.2f, 1);
		// Limits keep the view edges inside the boundary: centre minus half the boundary plus the
		// half width of the view.
		xMin = Boundary.position.x - Boundary.localScale.x/2 + expectedHalfWidthViewPort;
		xMax = Boundary.position.x + Boundary.localScale.x/2 - expectedHalfWidthViewPort;
		yMin = Boundary.position.y - Boundary.localScale.y/2 + Camera.main.orthographicSize; 
		yMax = Boundary.position.y + Boundary.localScale.y/2 - Camera.main.orthographicSize;
		float x  = Mathf.Clamp(startingX, xMin, xMax);
		float y = Mathf.Clamp(player.y, yMin, yMax) + offsetY; 
		// When the view is wider or taller than the boundary the range is empty, so the camera is
		// pinned to the boundary centre on that axis.
		if(xMax <= xMin) {
			xMax = xMin = x = Boundary.position.x;
		}
		if(yMax <= yMin) {
			yMax = yMin = Boundary.position.y;
			y = Boundary.position.y + offsetY;
		}
		startingPosition = new Vector3 (x, y, trans.position.z); 
		trans.position = startingPosition;
		// This extra pull-back is the start point for entranceCutscene, which flies back to
		// startingPosition.
		trans.Translate (Vector3.back * (distance * 2 ));
	}

	/// <summary>
	/// Ignored while a move is running, since it rebuilds the position from toFollow and player.
	/// </summary>
	public void UpdateHV(float newHV) { //aspect ratio changed or the user wants to zoom.
		if (moving) { 
			return;
		}
		newHV = CheckLimits(newHV);
		// Returns early only when neither the zoom nor the aspect changed; an aspect change alone
		// still rebuilds everything.
		if(newHV == expectedHalfWidthViewPort && deltaRes == Camera.main.aspect) { 
			return;
		}
		// The position is reset to z 0 before the pull-back so the depth is recomputed from
		// scratch, not stacked.
		trans.position = new Vector3 (toFollow.x, player.y, 0);
		expectedHalfWidthViewPort = newHV;
		skyCam.fieldOfView = 65 + (newHV - minEHW) * 5;
		float desiredWidth = Mathf.Clamp (expectedHalfWidthViewPort * 2 /Camera.main.aspect, 2.8f, float.PositiveInfinity); 
		float distance = desiredWidth * 0.5f
			/ Mathf.Tan (Camera.main.fieldOfView * 0.5f * Mathf.Deg2Rad) ;
		trans.Translate (Vector3.back * (distance + distance * 0.2f));
		// Offset is relative to the player here, unlike Start where it is the absolute y after the
		// pull-back.
		offsetY = trans.position.y - player.y; 
		Camera.main.orthographicSize = expectedHalfWidthViewPort / Screen.width * Screen.height;
		if (Camera.main.orthographicSize < minOrthoSize) {
			Camera.main.orthographicSize  = minOrthoSize;
			expectedHalfWidthViewPort = Camera.main.orthographicSize * Camera.main.aspect;
		}
		xMin = Boundary.position.x - Boundary.localScale.x/2 + expectedHalfWidthViewPort;
		xMax = Boundary.position.x + Boundary.localScale.x/2 - expectedHalfWidthViewPort;
		yMin = Boundary.position.y - Boundary.localScale.y/2 + Camera.main.orthographicSize; 
		yMax = Boundary.position.y + Boundary.localScale.y/2 - Camera.main.orthographicSize;
		float x  = Mathf.Clamp(player.x, xMin, xMax);
		float y = Mathf.Clamp(player.y, yMin, yMax) + offsetY; 
		if(xMax <= xMin) {
			xMax = xMin = x = Boundary.position.x;
		}
		if(yMax <= yMin) {
			yMax = yMin = Boundary.position.y;
			y = Boundary.position.y + offsetY;
		}
		trans.position = new Vector3 (x, y,trans.position.z);
		// The requested value is stored, not the one after the minimum size clamp.
		PlayerPrefs.SetFloat("ExpectedHWV", newHV);
	}

	// checks if the image is bigger than the boundary
	private float CheckLimits(float newHV) {
		if (Boundary.localScale.x > newHV * 2) {
			return newHV;
		} else if (Boundary.localScale.y > newHV / Screen.width * Screen.height * 2) {
			return newHV;
		} else {
			float smallestHV;
			if(Boundary.localScale.x > Boundary.localScale.y * Camera.main.aspect) {
				smallestHV = Boundary.localScale.x / 2;
			}
			else {
				smallestHV =  Boundary.localScale.y * Camera.main.aspect / 2;
			}
			return smallestHV;
		}
	}

	// calls move camera after setting start position and destination.
	public void entranceCutscene(EndCutscene x) {
		toFollow = startingPosition;
		// Distance zero gives an infinite inverse here and a zero journey length.
		iJourneyLength = 1 / Vector3.Distance (toFollow, trans.position);
		journeyLength = 1 / iJourneyLength;
		startTime = Time.time;
		speed = 4;
		StartCoroutine (MoveRoutine2 (x)); // async method to move the camera
	}
	
	// same as previous but, needs to calculate start position and destination.
	public void moveCamera(Vector3 target, float lSpeed = 20f) { //moves the camera to a target object using smooth grounded on the fixed update of the main controller.
		deltaToFollow = toFollow;
		player = target;
		toFollow = new Vector3 (Mathf.Clamp(target.x, xMin, xMax), Mathf.Clamp(target.y, yMin, yMax) + offsetY, trans.position.z); //the target being the player.
		iJourneyLength = 1 / Vector3.Distance (toFollow, trans.position);
		journeyLength = 1 / iJourneyLength;
		// The start time is only reset when the target changes, so repeated calls with the same
		// target keep the motion going.
		startTime = (deltaToFollow != toFollow)? Time.time:startTime; //only happens when player changes, so the duration stays the same, the camera moves slower per frame (feels smoothier) but the 
		speed = lSpeed;
		// Only one move loop runs; later calls just change its target and speed.
		if (!moving) {
			StartCoroutine (MoveRoutine ()); // async method to move the camera
		}
	}

	// async method to move the camera
	IEnumerator MoveRoutine() {
		moving = true;
		// Only x and y are tested; the loop ends once both are within 0.001 and then snaps to the
		// target.
		while (Mathf.Abs(trans.position.x - toFollow.x) > errorMargin || Mathf.Abs (trans.position.y - toFollow.y) > errorMargin) { //while my position is not close enough to my target
			// The fraction grows with elapsed time, so each frame lerps a growing share of the
			// rest of the way and the camera eases into the target.
			float distCovered = (Time.time - startTime) * (speed * journeyLength * Time.deltaTime); //calculate the distance
			float fracJourney = distCovered * iJourneyLength; //a amount between 0 and 1 that indicates how much of the journey is covered
			trans.position = Vector3.Lerp(trans.position, toFollow, fracJourney); //lerp the position
			yield return null;
		}
		trans.position = toFollow; //at the end, update the position
		moving = false;
	}

	// async method to move the camera
	IEnumerator MoveRoutine2(EndCutscene x) {
		moving = true;
		float remainingDistance = (trans.position - toFollow).magnitude;
		// Tests full 3D distance, as this move also closes the depth pull-back.
		while (remainingDistance > errorMargin) { //while my position is not close enough to my target
			float distCovered = (Time.time - startTime) * (speed * journeyLength * Time.deltaTime); //calculate the distance
			float fracJourney = distCovered * iJourneyLength; //a amount between 0 and 1 that indicates how much of the journey is covered
			trans.position = Vector3.Lerp(trans.position, toFollow, fracJourney); //lerp the position
			remainingDistance = (trans.position - toFollow).magnitude;
			yield return null;
		}
		trans.position = toFollow; //at the end, update the position
		moving = false;
		// Callback runs only after the snap and after moving is cleared, so zoom input works
		// again.
		x ();
	}

	// zooms in or out of the screen
	void Update () { // no time scales for zoom and stuff because the maths behind it are perfectible, camera used in a environment that exists previous to Update and LateUpdate
		CamUpdate ();
		if(mainEnable)
			ZoomPinch();
		if(mainEnable)
			ZoomKeys();
	}

	// zoom in or out based on pinch size
	void ZoomPinch() {
		// Zoom is ignored during camera moves, because UpdateHV would return anyway.
		if (Input.touchCount == 2 && Camera.main != null &&!moving) {
			Touch t1 = Input.GetTouch (0);
			Touch t2 = Input.GetTouch (1);

			Vector2 sp1 = t1.position - t1.deltaPosition; //previous positions
			Vector2 sp2 = t2.position - t2.deltaPosition; // both
			
			float dpm = (sp1 - sp2).magnitude; //delta previous magnitude
			float cpm = (t1.position - t2.position).magnitude; //current position magnitude
			
			// Fingers closing give a positive d and widen the view; e.g. 100 pixels closer adds 1
			// to the half width.
			float d = dpm - cpm; //to see if it gets bigger or smaller
			UpdateHV(expectedHalfWidthViewPort + d * zoomSpeed);  
		}
	}

	// for debugging purposes
	void ZoomKeys() {
		if (Input.GetButton ("ZoomIn")) {
			// Held keys change the half width by 0.03 per frame, so zoom speed depends on frame
			// rate.
			UpdateHV(expectedHalfWidthViewPort - 0.03f);
		} else if (Input.GetButton ("ZoomOut")) {
			UpdateHV(expectedHalfWidthViewPort + 0.03f);
		}
	}
	
	// updates the camera layout when the resolution changes
	void CamUpdate() {
		// The aspect is read from whichever camera is active, so the map camera is refitted
		// instead while the map shows.
		// The refit waits for a running move, since UpdateHV would skip it.
		if(deltaRes != camCurrent.aspect && !moving) {
			if(mainEnable)
				UpdateHV(expectedHalfWidthViewPort);
			else
				mapCam.UpdateHV();
			deltaRes = camCurrent.aspect;
		}
	}
}
