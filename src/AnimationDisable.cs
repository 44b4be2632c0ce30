/*
 * Destroys the animator's GameObject as soon as this state is entered.
 */
using UnityEngine;

public class AnimationDisable : StateMachineBehaviour {
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		Destroy (animator.gameObject);
	}
}
