/*
 * Plays and stops the teleporter's particles and sounds at points in its sequence. It tells the
 * CutsceneController when the entrance and the exit end. teleporterEffect is taken from this
 * object, and WinSound is assigned separately.
 */
using UnityEngine;

public class Teleporter : MonoBehaviour {
	
    public ParticleSystem PS;
    public CutsceneController CC;
	AudioSource teleporterEffect;
	public AudioSource WinSound;

	// Use this for initialization
	void Start () {
        teleporterEffect = GetComponent<AudioSource>();
	}
	
	void EntranceAnimationEnd() {
        CC.OnCutsceneEnd1();
	}
	
	void StopParticle() {
        teleporterEffect.Stop();
		PS.Stop();
	}
    
    void OnAnimationEnd() {
        
    }

    void BeginAnimationEnd()
    {
        WinSound.Play();
        PS.Play();
    }

    void OnBeginAnimation()
    {
        teleporterEffect.Play();
        PS.Play();
    }

    void ExitAnimationEnd()
    {
        CC.OnCutsceneEnd2();
    }
}
