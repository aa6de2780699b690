using UnityEngine;

using Game;

/// <summary>
/// Clears the renderer's IsAnimating flag once, when the state's normalized time reaches the
/// end of its first loop.
/// </summary>
public class UICommonButtonAnimEvent : StateMachineBehaviour {

	bool finishedAnimating = false;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		finishedAnimating = false;
		base.OnStateEnter (animator, stateInfo, layerIndex);
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		finishedAnimating = false;
		base.OnStateEnter (animator, stateInfo, layerIndex);
	}

	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Requires a UICommonRenderer on the animator's object. The finishedAnimating flag keeps
		// the reset to once per state entry.
		if (stateInfo.normalizedTime >= 1f && !finishedAnimating)
		{
			finishedAnimating = true;
			animator.GetComponent<UICommonRenderer>().IsAnimating = false;
		}
		base.OnStateUpdate (animator, stateInfo, layerIndex);
	}
}
