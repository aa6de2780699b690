using UnityEngine;

namespace Game
{
	public class CutsceneAnimationCallback : MonoBehaviour {

		void Awake () {

		}
		
		// Public functions to call the manager to play an animation
		public void OnCutsceneAnimation(int clip)
		{
			UIScreenFactory.HomeRunSequenceViewInstance.PlayAnim(HomeRunSequenceVariables.eAnimationControllers.HRS2D, (HomeRunSequenceVariables.eAnimationList)clip);
		}
	}
}
