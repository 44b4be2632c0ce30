using UnityEngine;

public class SceneController : MonoBehaviour {

	public bool begunLevel;		// set once the entrance cutscene has ended.
	public int attempts;		// deaths in this level.
	public float levelTime;		// seconds from the beginning of the level to its end.

	public Player player;
	public PlatformManager platforms;
	public CutsceneController CsC;
	public Transform exit;		// the player standing on it ends the level.

	private float startTime;
	private bool exiting;

	// The camera begins where the player does; this runs before the camera's Start.
	void Awake () {
		CameraAdjust cam = Camera.main.GetComponent<CameraAdjust>();
		cam.startingX = player.transform.position.x;
		cam.startingY = player.transform.position.y;
	}

	// The exit cutscene is called once, when the player stands on the exit.
	void Update () {
		if (begunLevel && !exiting && player.transform.position == exit.position) {
			exiting = true;
			CsC.BeginCutscene2 ();
		}
	}

	public void DisableInputs(bool b) {
		player.EnableInput(!b);
	}

	public void BeginLevel() {
		begunLevel = true;
		startTime = Time.time;
		platforms.PlatformsBegin();
	}

	public void StopExplosions() {
		platforms.PlatformsEnd();
	}

	public void AddAttempt() {
		attempts++;
	}

	public void EndLevel() {
		levelTime = Time.time - startTime;
	}

	// The keys are named after the level, e.g. Attempts1 and Time1.
	public void SubmitLevel() {
		PlayerPrefs.SetInt("Attempts" + Application.loadedLevel, attempts);
		PlayerPrefs.SetFloat("Time" + Application.loadedLevel, levelTime);
	}
}
