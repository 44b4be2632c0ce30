using UnityEngine;
using UnityEngine.UI;

public class CutsceneController : MonoBehaviour {
	public SceneController SC;	// reference to these objects to determine stages and what announcements to make.
	public Animator player;		// reference to play a specific animation
	public Animator entrancePortal;// reference to play a specific animation
	public Animator exitPortal;// reference to play a specific animation
	public MenuManager MM; //reference to call before 
	public ParticleSystem fireworks;
	public Tutorial tutorial;

	void Start () { //all cutscenes begin by this
		BeginCutscene1 ();
	}

	// unused right now, maybe when we add more info on HUD.
	void OnLevelWasLoaded(int level) {
	}

	void CutsceneBegin() { //disables player input.
		SC.DisableInputs (true);
	}
	// This cutscene plays when the scene that has this attached is loaded.
	public void BeginCutscene1() { //animate the camera in a way that shows the player a brighter area of the board, while waiting for player input.

		CutsceneBegin ();
		// Inputs stay off until SceneCutscene1 runs when the camera fly-in ends.
		Camera.main.GetComponent<CameraAdjust> ().entranceCutscene (SceneCutscene1);

	}

	public void SceneCutscene1() {
		SC.DisableInputs(true);
		player.SetTrigger ("Enter");
		entrancePortal.SetTrigger ("OpenPortal");
	}

	/// <summary>
	/// Runs when the entrance animation ends; the level begins only once even if this runs again.
	/// </summary>
	public void OnCutsceneEnd1() { 
		if(tutorial != null)
			tutorial.enabled = true;
		SC.DisableInputs(false);
		Dpad.I.Show(true);
		if(!SC.begunLevel)
			SC.BeginLevel ();
	}

	public void EndCredits() { // special case of 1.
	}

	/// <summary>
	/// The menu and pad go first so no input reaches the player during the exit animation.
	/// </summary>
	public void BeginCutscene2() {
		MM.DisableMenu();
		Dpad.I.Show(false); // hide dpad here
		CutsceneBegin ();
		SC.StopExplosions ();
		player.SetTrigger ("Exit");
		exitPortal.SetTrigger ("ClosePortalExit");
	}

	/// <summary>
	/// Order: end the level, update the score, then submit it.
	/// </summary>
	public void OnCutsceneEnd2() {
		SC.EndLevel ();
		MM.UpdateScore ();
		SC.SubmitLevel ();
		fireworks.Play ();
	}
}
