/*
 * When an animator state exits, passes its state info to the Fielder on the animator's object or
 * nearest parent, if any.
 */
using UnityEngine;

namespace Game {

	public class AnimationStateEvent : StateMachineBehaviour {
		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			Fielder fielder = animator.gameObject.GetComponentInParent<Fielder>();
			if (fielder != null) {
				fielder.AnimationEventDispatcher.AnimationStateExit(stateInfo);
			}
		}
	}

}
