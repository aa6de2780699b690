/*
 * Plays one of three 3D throw sounds at the baseball's transform, chosen by the speed type of the
 * current pitch; a pitch type other than Slow, Medium or Fast plays nothing.
 */
using UnityEngine;

namespace Game
{
	public class AudioScript_Gameplay_PitcherThrow : MonoBehaviour
	{
		// Slow Throws
		[SerializeField]
		private string audioIDThrowSlow;
		// Medium Throws
		[SerializeField]
		private string audioIDThrowMedium;
		//Fast Throws
		[SerializeField]
		private string audioIDThrowFast;

		public void Play()
		{
			// Reads the pitch data from the shared game model at call time, so the ball's
			// PitchData must be set before Play.
			switch(ManagerSingleton<BallGameModel>.Instance.Baseball.PitchData.Type)
			{
			case PitchSpeedType.Slow:
				ManagerSingleton<AudioScripts>.Instance.Play3DAudioScript(this.audioIDThrowSlow, this.GetType().Name, ManagerSingleton<BallGameModel>.Instance.Baseball.transform);
				break;
			case PitchSpeedType.Medium:
				ManagerSingleton<AudioScripts>.Instance.Play3DAudioScript(this.audioIDThrowMedium, this.GetType().Name, ManagerSingleton<BallGameModel>.Instance.Baseball.transform);
				break;
			case PitchSpeedType.Fast:
				ManagerSingleton<AudioScripts>.Instance.Play3DAudioScript(this.audioIDThrowFast, this.GetType().Name, ManagerSingleton<BallGameModel>.Instance.Baseball.transform);
				break;
			}
		}
	}
}
