// A plain stand-in for the Unity engine, which these machines lack. No screen, speaker or animation
// player here: cameras, materials, sounds, animators and particles keep their state and do nothing more.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float orthographicSize = 5;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		// The first enabled camera on an active object tagged MainCamera.
		public static Camera main
		{
			get { return (Camera)Host.components.Find(c => c is Camera cam && cam.isActiveAndEnabled && cam.tag == "MainCamera" && !c.destroyed); }
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { color = source.color; name = source.name; }
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		Material own;
		// The first read gives this renderer its own copy of its shared material.
		public Material material
		{
			get { return own ?? (own = sharedMaterial = new Material(sharedMaterial)); }
			set { own = sharedMaterial = value; }
		}
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	// Parameters only: no clip plays, so animation events are the host's part. GetBool reads triggers too.
	public class Animator : Behaviour
	{
		Dictionary<string, bool> parameters = new Dictionary<string, bool>();
		public void SetTrigger(string name) { parameters[name] = true; }
		public void ResetTrigger(string name) { parameters[name] = false; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out bool value) && value; }
	}

	public struct AnimatorStateInfo { }

	public class StateMachineBehaviour : Object
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		Dictionary<string, float> values = new Dictionary<string, float>();
		public bool SetFloat(string name, float value) { values[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
	}
}
