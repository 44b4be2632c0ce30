using UnityEngine;
using System.Collections;

public class SegmentController : MonoBehaviour {
	
	/// <summary>
	/// The explode interval.
	/// </summary>
	public float interval;
    public float start;
	
	/// <summary>
	/// The coroutine.
	/// </summary>
	IEnumerator coroutine;
	
	/// <summary>
	/// The children.
	/// </summary>
	ExplodingPlatforms[] children;
	
	/// <summary>
	/// The explosion.
	/// </summary>
	AudioSource explosionSource;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		explosionSource = GetComponent<AudioSource>();
		children = new ExplodingPlatforms[transform.childCount];

		int j = 0;
		// The enumerator is created once. A later beginExploding after StopExploding resumes where
		// it left off rather than replaying the start delay.
		coroutine = Explosions();
		foreach (Transform child in transform) {
			children[j++] = child.gameObject.GetComponent<ExplodingPlatforms>();
		}
	}

    /// <summary>
    /// Beginnings the exploding.
    /// </summary>
    public void beginExploding()
    {
        StartCoroutine(coroutine);
    }

    /// <summary>
    /// Stops the exploding.
    /// </summary>
    public void StopExploding()
    {
        StopCoroutine(coroutine);
    }
	
	/// <summary>
	/// Explosions the coroutine.
	/// </summary>
	/// <returns>
	/// The coroutine.
	/// </returns>
	IEnumerator Explosions()
    {
        // Timing counts physics steps. With start 1 and a fixedDeltaTime of 0.02, it waits 50
        // steps.
        YieldInstruction fixedUpdate = new WaitForFixedUpdate();

        float duration = start;
        // A start of zero or less fires on the first step.
        while (duration > 0)
        {
            yield return fixedUpdate;
            duration -= Time.fixedDeltaTime;
        }

		// This loops until StopExploding. An interval of zero or less fires on every fixed step.
		while(true) {
			explosionSource.Play();
	        foreach( ExplodingPlatforms child in children ) {
	            child.Explode();
	        }

            duration = interval;
            do
            {
                yield return fixedUpdate;
                duration -= Time.fixedDeltaTime;
            } while (duration > 0);
		}
    }
}
