/*
 * Throws a freshly spawned ragdoll with one random impulse on its root bone, then removes the
 * whole object after four seconds.
 */
using UnityEngine;
using System.Collections;

public class RagdollExplode : MonoBehaviour {

	public Rigidbody rootBone;
	public float radius;
	public float power = 10000f;
    // Use this for initialization
    void Start () {
        // X is 0.5 to 1 with a random sign, Y is -1 to -0.5 and Z is -2 to -0.15, and the result
        // is then multiplied by 15.
        Vector3 heading = new Vector3(Random.Range(0.5f, 1) * (Random.value < 0.5f ? 1 : -1), Random.Range(-1, -0.5f), Random.Range(-2, -0.15f)) * 15;
        rootBone.AddForce(heading, ForceMode.Impulse);
        StartCoroutine(DelayedDestroy());
	}
	
    IEnumerator DelayedDestroy() {
        yield return new WaitForSeconds(4);
        Destroy(gameObject);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
            Application.LoadLevel(Application.loadedLevel);
    }
}
