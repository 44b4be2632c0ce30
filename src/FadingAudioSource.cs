using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class FadingAudioSource : MonoBehaviour { //class responsible for the background music in the game.
	public AudioClip menuClip; //reference to the song in the menu
	public AudioClip credits; //reference to the song in the credits
	public AudioClip world1; //reference to the song in the world1 songs
	public AudioClip world2; //reference to the song in the worrld2 songs
	public AudioClip world3; //reference to the song in the world3 songs
	public AudioClip winMusic; //reference to the song to be played after finishing the 3 worlds.
	private AudioClip currentClip; //local storing of the current song
	
	public float FadeOutThreshold = 0.05f;//the value to start fading in the current clip and fade into the next clip.
	public float FadeSpeed = 0.2f; //the fade speed
	
	private AudioSource audioSource; //reference to the object that holds the Audiosource component
	private FadeState fadeState; //local reference to the current state (falling in, falling out or inactive) 
	private AudioClip nextClip; //when fading, avoid null-referencing by holding the parameter for the next clip.
	private bool nextClipLoop; //fading parameters
	private float nextClipVolume; //fading parameters
	
	public enum FadeState { None, FadingOut, FadingIn } //state machine with 3 states

	public void FadeInto(int level) { //check which song to play when fading
		// Level -1 win, 0 menu, 1-8 world 1, 9-16 world 2, 25 credits, anything else world 3.
		currentClip = (level == -1)?winMusic:((level == 0)?menuClip:((level <= 8)?world1:((level <= 16)?world2:((level == 25)?credits:world3))));
		if (audioSource.clip != currentClip) {
			Fade (currentClip, 1, true);
		}
	}


	public AudioClip Clip { get { return audioSource.clip; } }//acessors.
	public bool IsPlaying { get { return audioSource.isPlaying; } }
	public bool Loop { get { return audioSource.loop; } }
	public float Volume { get { return audioSource.volume; } }

	public void Fade(AudioClip clip, float volume, bool loop) { //what to do when it's time to change the song.
		// Null or the current clip are ignored, so repeated calls do not restart a song.
		if (clip == null || clip == audioSource.clip) return;
		nextClip = clip;
		nextClipVolume = volume;
		nextClipLoop = loop;
		// Only a clip that is playing fades out; otherwise the switch is immediate.
		if (audioSource.enabled) {
			if (IsPlaying) {
				fadeState = FadeState.FadingOut; //starts the fade out mechanic.
			}
			else {
				FadeToNextClip(); //go directly to the next clip.
			}
		}
		else {
			FadeToNextClip();
		}
	}
	
	public void Play() { //when fading in the first song.
		fadeState = FadeState.FadingIn;
		audioSource.Play();
	}
	
	public void Stop() { //stop the current clip.
		audioSource.Stop();
		fadeState = FadeState.None;
	}
	
	void Awake() {
		audioSource = GetComponent<AudioSource>();
		currentClip = audioSource.clip;
	}
	
	void FadeToNextClip() { //just sends the parameter
		// Volume is left at the faded-out level, so the fade-in climbs from there.
		audioSource.clip = nextClip;
		audioSource.loop = nextClipLoop;
		fadeState = FadeState.FadingIn;
		if (audioSource.enabled) audioSource.Play();
	}
	
	/// <summary>
	/// The source is turned off before Stop so Update does nothing while disabled.
	/// </summary>
	void OnDisable() {
		audioSource.enabled = false;
		Stop();
	}
	
	void OnEnable() {
		audioSource.enabled = true;
	}
	
	/// <summary>
	/// Fades use scaled time, so they slow down while the map halves the time scale.
	/// </summary>
	void Update() { //basically a not-that-fancy rendering component, this class needs to work via frame rate, since it is not reliable to use timeslowdowns in fixed updates.
		if (!audioSource.enabled) return;
		if (fadeState == FadeState.FadingOut ) { //just check whether the current state masks to which direction will go to.
			// Fades down by 0.2 a second until at or below 0.05, e.g. about 5 seconds from 1.
			if (audioSource.volume > FadeOutThreshold) {
				audioSource.volume -= FadeSpeed * Time.deltaTime;
			}
			else {
				FadeToNextClip();
			}
		}
		else if (fadeState == FadeState.FadingIn) {
			// Volume can overshoot the target by one step, since it is not clamped.
			if (audioSource.volume < nextClipVolume) {
				audioSource.volume += FadeSpeed * Time.deltaTime;
			}
			else {
				fadeState = FadeState.None;
			}
		}
	}
}
