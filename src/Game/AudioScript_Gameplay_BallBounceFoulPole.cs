using UnityEngine;

namespace Game
{
	public class AudioScript_Gameplay_BallBounceFoulPole : MonoBehaviour
	{
		[SerializeField]
		private string audioID; /// The string identifying an audio in given sound bank
		[SerializeField]
		private float _bounceVolumeIntensityFactor = 0.1f;	/// Audio control for ball bounce: overall volume factor

		/// <summary>
		/// Volume grows with ball speed and is capped at 1. With the 0.1 factor, speed 5 gives 0.5
		/// and speed 30 gives 1.
		/// </summary>
		public void Play(float ballSpeed)
		{
			float bounceIntensity = Mathf.Min(1.0f, (float)ballSpeed * _bounceVolumeIntensityFactor);

			ManagerSingleton<AudioScripts>.Instance.Play3DAudioScript(audioID, this.GetType().Name, ManagerSingleton<BallGameModel>.Instance.Baseball.transform, bounceIntensity);
		}
	}
}
