using UnityEngine;

public class RagdollJointsFix : MonoBehaviour
{
    private Vector3 startPosition;
    private Transform trans;

    // Use this for initialization
    void Start ()
    {
        trans = transform;
        startPosition = trans.localPosition;
    }
	
    // Update is called once per frame
    void LateUpdate ()
    {
        // This runs after animation and physics each frame. It pins the local position so the bone
        // only rotates.
        trans.localPosition = startPosition;
    }
}
