/*
 * Restores saved audio settings: Start reads four PlayerPrefs values, using defaults for missing
 * keys, writes them into exposed parameters of three mixers, then plays the attached AudioSource
 * one frame later.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections; 
using System.Collections.Generic; 

public class AudioController : MonoBehaviour {

	public AudioMixer masterMixer;
	public AudioMixer sfxMixer;
	public AudioMixer musicMixer;  

	private float musicSliderVal;
	private float sfxSliderVal;
	private float musicToggle;
	private float sfxToggle;

	private void Start () {
		musicSliderVal = PlayerPrefs.HasKey("mSlider") ? PlayerPrefs.GetFloat("mSlider") : -16f;
		sfxSliderVal = PlayerPrefs.HasKey("sSlider") ? PlayerPrefs.GetFloat("sSlider") : -8f;
		musicToggle = PlayerPrefs.HasKey("mToggle") ? PlayerPrefs.GetFloat("mToggle") : 0;
		sfxToggle = PlayerPrefs.HasKey("sToggle") ? PlayerPrefs.GetFloat("sToggle") : 0;

		InitAudioState();
		StartCoroutine(DelayedPlay());
	}

	private void InitAudioState(){
		// Toggle values set each submixer's MasterVolume, while slider values set per-group levels
		// on the master mixer.
		sfxMixer.SetFloat("MasterVolume",sfxToggle);
		musicMixer.SetFloat("MasterVolume", musicToggle);
		masterMixer.SetFloat("MusicMasterVolume", musicSliderVal);
		masterMixer.SetFloat("SfxMasterVolume", sfxSliderVal);
	}

	private IEnumerator DelayedPlay(){
		// Playback starts one frame after Start, once the mixer values are already set.
		yield return null;
		GetComponent<AudioSource>().Play();
	}	
}
