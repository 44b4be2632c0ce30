using UnityEngine;
using System.Collections;

[RequireComponent (typeof (Controller2D))]
[RequireComponent (typeof (TouchGestures))]
public class Player : MonoBehaviour {
	
	/// <summary>
	/// Is the player moving? This is read only.
	/// </summary>
	bool moving;
	
	/// <summary>
	/// Is the player within the floor bounds
	/// </summary>
	bool withinFloor;
	
	/// <summary>
	/// Is the player moving forward? Read only
	/// </summary>
	bool movingForward;
	
	/// <summary>
	/// Is the player dead?
	/// </summary>
	bool dead;

	/// <summary>
	/// Allows input or not
	/// </summary>
	bool allowInput = true;
	
	/// <summary>
	/// The velocity.
	/// </summary>
	Vector3 velocity;
	
	/// <summary>
	/// The touch result based on the TouchGestures script
	/// </summary>
	int touchResult;
	
	/// <summary>
	/// 5 Possible moves controlled by touch input
	/// </summary>
	Vector3[] touchVec3Ar = new Vector3[]{new Vector3(0,0), new Vector3(1,0), new Vector2(0,1), new Vector3(-1,0), new Vector3(0, -1)};
	
	/// <summary>
	/// Possible rotations based on the touch input
	/// </summary>
	int[] touchZRotAr = new int[]{0, 0, 90, 180, 270};
	
	/// <summary>
	/// How long the player will take to move
	/// </summary>
	float moveTime = 0.25f;

	/// <summary>
	/// The inverse move time to not calculate division in update
	/// </summary>
	float inverseMoveTime;

	/// <summary>
	/// The step.
	/// </summary>
	float step = 1;
	
	/// <summary>
	/// The local rot.
	/// </summary>
	Quaternion rot;
	
	/// <summary>
	/// The hue.
	/// </summary>
	float hue;
	
	/// <summary>
	/// The hue change speed.
	/// </summary>
	float hueChangeSpeed = 0.1f;
	
	Vector3 startingPosition;

	/// <summary>
	/// The transform.
	/// </summary>
	Transform trans;
	
	/// <summary>
	/// The material.
	/// </summary>
	public Material mat;

	/// <summary>
	/// The touch input.
	/// </summary>
	TouchGestures touchInput;
	
	/// <summary>
	/// The 2D controller.
	/// </summary>
	Controller2D controller2D;

    public CutsceneController CsC;

	IEnumerator coroutine;

	/// <summary>
	/// The camera script on the main camera.
	/// </summary>
	CameraAdjust cam;
	
	/// <summary>
	/// The animator on the child that has the model.
	/// </summary>
	public Animator anim;

	public SceneController SC;
	
	/// <summary>
	/// The animator on this object.
	/// </summary>
	Animator parentAnim;
	
	/// <summary>
	/// The ragdoll model.
	/// </summary>
	public Transform ragdoll;
	
	/// <summary>
	/// The die sound.
	/// </summary>
	AudioSource dieSound;
	
	/// <summary>
	/// The ragdoll material.
	/// </summary>
	public Material ragdollMat;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		
		//Randomize the color at the beginning of a level
		RandomColor();
		//Set the ragdoll material to the same material
		ragdollMat.color = mat.color;
		parentAnim = GetComponent<Animator>();
        dieSound = GetComponent<AudioSource>();
		controller2D = GetComponent<Controller2D> ();
		trans = GetComponent<Transform> ();
		touchInput = GetComponent<TouchGestures> ();
		// This is the speed in units per second: 1 / 0.25 = 4, so a one-unit step takes 0.25 s.
		inverseMoveTime = 1.0f / moveTime;
		cam = Camera.main.GetComponent <CameraAdjust>();
		rot = trans.rotation;
		// Die sends the player back to this point.
		startingPosition = this.transform.position;

		//We don't want any input at the start
		EnableInput(false);
	}

	/// <summary>
	/// Randoms the color.
	/// </summary>
	void RandomColor() {
		// Only the hue varies; saturation and brightness stay at 0.666.
		hue = Random.Range (0.0f, 1.0f);
		HSBColor hsbColor = new HSBColor(hue, 0.666f, 0.666f);
		mat.color = hsbColor.ToColor();
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
        // If statement returns here if Player is not allowed input or if game/menu is paused
		if (!allowInput || Time.timeScale == 0) {
			// Input is ignored while the game is paused (timeScale 0).
			return;
		}
		
		//Calls the touch input script that will return a value telling what gesture was made
		if (GameController._instance.DpadOn == 0)
		{
			// The results index touchVec3Ar: 1 right, 2 up, 3 left, 4 down, 0 none. A tap (5)
			// matches neither branch.
			touchResult = touchInput.TouchDetect();
		} else
		{
			touchResult = Dpad.I.GetKey();
		}

		// Vertical is checked first, so it wins when both axes fire in the same frame.
		if(Input.GetButtonDown("Vertical")||touchResult == 2|| touchResult == 4)
		{
			//If the input is a touch use its value, otherwise use the input axis 
			if (touchResult > 0) 
			{
				velocity = touchVec3Ar[touchResult];
				rot =  Quaternion.Euler(0, 0, touchZRotAr[touchResult]);
			}
			else {
				// The keyboard path uses the raw axis of -1 or 1. The rotation is 90 for up and
				// -90 for down.
				velocity.y = (step * Input.GetAxisRaw ("Vertical"));
				rot =  Quaternion.Euler(0, 0, 90 * Input.GetAxisRaw("Vertical"));
			}
			
			velocity.x = 0;
		}
		else if (Input.GetButtonDown("Horizontal")|| touchResult == 1 || touchResult == 3)
		{
			//If the input is a touch use its value, otherwise use the input axis 
			if (touchResult > 0) 
			{
				velocity = touchVec3Ar[touchResult];
				rot =  Quaternion.Euler(0, 0, touchZRotAr[touchResult]);
			}
			else {
				velocity.x = (step * Input.GetAxisRaw ("Horizontal"));
				// Facing left is 180 and facing right is 0.
				rot =  Quaternion.Euler (0, 0, Input.GetAxisRaw("Horizontal") == -1 ? 180 : 0);
			}
			
			velocity.y = 0;
		}

		if (!moving) {
            if (velocity.y != 0 || velocity.x != 0) { //Player input detected
                // A move needs both rays to hit. On a purely vertical step the horizontal ray has
                // a zero x.
                if (controller2D.VerticalCollisions(velocity) && controller2D.HorizontalCollisions(velocity)) { //Collisions with floor ahead
					withinFloor = true;

					movingForward = true;
					
                    // moving stays true until SmoothMovement finishes, which blocks new moves.
                    // Clearing velocity makes one press equal one step.
                    moving = Move (trans.position + velocity, rot); //Start Moving 
					
					velocity = touchVec3Ar[0];
				} else {
					withinFloor = false;
				}
			} 
		}
		//Case where the player walks off the path and the velocity is reset after player lets go the input
		if(!withinFloor) {
			velocity = touchVec3Ar[0];
			// Euler of a zero vector is the identity rotation.
			rot =  Quaternion.Euler(touchVec3Ar[0]);
		}
	}
	
	/// <summary>
	/// Move the specified end.
	/// </summary>
	/// <param name='end'>
	/// End.
	/// </param>
	/// <param name='localRot'>
	/// The target rotation.
	/// </param>
	bool Move (Vector2 end, Quaternion localRot) {
		anim.SetBool("Forward", movingForward);
		coroutine = SmoothMovement(end, localRot);
		StartCoroutine (coroutine);
		return true;
	}
	
	/// <summary>
	/// Smoothly moves and rotates the player towards the end
	/// </summary>
	/// <returns>
	/// The movement coroutine.
	/// </returns>
	/// <param name='end'>
	/// What to end the movement with.
	/// </param>
	/// <param name='localRot'>
	/// What to set the final rotation as
	/// </param>
	IEnumerator SmoothMovement (Vector3 end, Quaternion localRot) {
		//Using a while loop to move over multiple frames
		float sqrRemainingDistance = (this.transform.position - end).sqrMagnitude;
		// The turn speed scales with the angle. A 90-degree turn gives 405 deg/s and finishes in
		// about 0.22 s, inside the 0.25 s move.
		float turnSpeed = Mathf.Abs (Mathf.DeltaAngle(trans.eulerAngles.z, localRot.eulerAngles.z))*4.5f;
		cam.moveCamera(end, 20f);

		// MoveTowards never overshoots, so the loop ends exactly at end.
		while (sqrRemainingDistance > float.Epsilon) {
			Vector3 newPosition = Vector3.MoveTowards (trans.position, end, inverseMoveTime * Time.deltaTime);
			this.transform.rotation = Quaternion.RotateTowards(trans.rotation, localRot, Time.deltaTime *turnSpeed);
			trans.position = newPosition;
			sqrRemainingDistance = (this.transform.position - end).sqrMagnitude;

			yield return null;
		}
		anim.SetBool("Forward", false);
		trans.rotation = localRot;
		moving = false;

	}
	
	/// <summary>
	/// The dead flag makes repeated hits before respawn count as one attempt.
	/// </summary>
	public void Die() {
		if(dead) return;
		SC.AddAttempt();
		dead = true;

        dieSound.Play();
		//Set the color of ragdoll to the player's current color
		ragdollMat.color = mat.color;
		// The ragdoll keeps the old colour and the respawned player gets a new one.
		RandomColor();
		Instantiate (ragdoll, trans.position, trans.rotation);
		//Reset raggy to the start
		trans.position = startingPosition;
		trans.rotation = Quaternion.Euler(0, 0, 270);
		//Change to the outside animation
		parentAnim.SetTrigger("Outside");
		//the coroutine for move is stopped
		StopCoroutine (coroutine);
		//No longer moving cause he's dead
		moving = false;
		//No input
		EnableInput(false);
		//Falls outside
		anim.SetBool("Forward", false);
		//Start the respawn coroutine
		StartCoroutine (Respawn());
		
		// This drops any input queued before death.
		velocity = touchVec3Ar[0];
	}
	
	/// <summary>
	/// It waits 0.5 s of fixed steps before the cutscene. Input stays off until EnableInput(true)
	/// is called.
	/// </summary>
	IEnumerator Respawn() {
		YieldInstruction fixedUpdate = new WaitForFixedUpdate();
        float duration = 0.5f;
        while (duration > 0)
        {
            yield return fixedUpdate;
            duration -= Time.fixedDeltaTime;
        }
        CsC.SceneCutscene1();
		//Camera locates to where the player is now
		cam.moveCamera(trans.position, 20f);
	}

	/// <summary>
	/// Raggy can't receive input while dead
	/// </summary>
	/// <param name='var'>
	/// If set to <c>true</c> var.
	/// </param>
	public void EnableInput(bool var) {
		// Enabling input also clears dead, which rearms Die. Disabling input leaves dead as it is.
		allowInput = var;
		//Sets dead to false when calling enable Input
		dead = var ? false : dead;
	}
}
