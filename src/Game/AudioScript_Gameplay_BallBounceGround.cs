using UnityEngine;

namespace Game
{
	public class AudioScript_Gameplay_BallBounceGround : MonoBehaviour
	{
		[SerializeField]
		private string audioID; /// The string identifying an audio in given sound bank
		[SerializeField]
		private float _bounceVolumeIntensityFactor = 10.0f;	/// Audio control for ball bounce: overall volume factor

		/// <summary>
		/// Volume follows bounce height and is capped at 1; with the factor 10, a height of 0.05
		/// gives 0.5.
		/// </summary>
		public void Play(float bounceHeight)
		{
			float bounceIntensity = Mathf.Min(1.0f, (float)bounceHeight * _bounceVolumeIntensityFactor);

			// Near-zero bounces, such as a ball settling or rolling, play no sound.
			if (bounceIntensity > 0.001f)
			{
				ManagerSingleton<AudioScripts>.Instance.Play3DAudioScript(audioID, this.GetType().Name, ManagerSingleton<BallGameModel>.Instance.Baseball.transform, bounceIntensity);
			}
		}
	}
}
