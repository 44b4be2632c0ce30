using UnityEngine;

[RequireComponent(typeof(FadingAudioSource))]
public class GameController : MonoBehaviour { // lives for the whole game and owns the background music.

	public static GameController _instance;
	public int DpadOn;				// 0: swipes, 1: the on-screen pad.
	private FadingAudioSource music;

	void Awake () {
		_instance = this;
		DontDestroyOnLoad(gameObject);
		music = GetComponent<FadingAudioSource>();
	}

	void Start () {
		music.FadeInto(Application.loadedLevel);
	}

	void OnLevelWasLoaded(int level) {
		music.FadeInto(level);
	}
}
