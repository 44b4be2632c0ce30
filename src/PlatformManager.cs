/*
 * Collects the SegmentController of each direct child at startup and forwards start and stop calls
 * to all of them, so every segment's exploding cycle is switched on or off together.
 */
using UnityEngine;

public class PlatformManager : MonoBehaviour {

	/// <summary>
	/// Array of segment controllers
	/// </summary>
	SegmentController[] segmentControllers;

	// Use this for initialization
	void Start () {
		segmentControllers = new SegmentController[transform.childCount];

		int j = 0;
		foreach (Transform child in transform) {
			segmentControllers[j++] = child.gameObject.GetComponent<SegmentController>();
		}
	}

	public void PlatformsBegin() {
		foreach (SegmentController sC in segmentControllers) {
			sC.beginExploding();
		}
	}
	
	public void PlatformsEnd() {
		foreach (SegmentController sC in segmentControllers) {
			sC.StopExploding();
		}
	}
}
