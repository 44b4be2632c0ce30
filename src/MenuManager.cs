using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour {

	public GameObject menu;		// the level's menu.
	public Text score;			// the attempts and time at the end of the level.
	public SceneController SC;

	public void DisableMenu() {
		menu.SetActive(false);
	}

	public void UpdateScore() {
		score.text = "Attempts: " + SC.attempts + "  Time: " + SC.levelTime.ToString("0.00");
	}
}
