using UnityEngine;

namespace Game
{
	public class AudioScript_Gameplay_BatterSwingHit : MonoBehaviour
	{
		[SerializeField]
		private string lowAudioID; /// The string identifying an audio in given sound bank for low hit speeds
		[SerializeField]
		private string medAudioID; /// The string identifying an audio in given sound bank for medium hit speeds
		[SerializeField]
		private string highAudioID; /// The string identifying an audio in given sound bank for high hit speeds
		[SerializeField]
		private string noDoubtAudioID;

		[SerializeField]
		private float lowHitThreshold;			/// Threshold bat speed to determine low hits
		[SerializeField]
		private float highHitThreshold;			/// Threshold bat spedd to determine high hits

		/// <summary>
		/// A no-doubt hit overrides the speed bands. Otherwise a speed at or below the low
		/// threshold is low, above the high threshold is high, and anything between is medium.
		/// </summary>
		public void Play(float speed, bool noDoubt)
		{
			string audioID = medAudioID;

			if(noDoubt == true)
			{
				audioID = noDoubtAudioID;
			}
			else if (speed <= lowHitThreshold)
			{
				audioID = lowAudioID;
			}
			else if (speed > highHitThreshold)
			{
				audioID = highAudioID;
			}

			ManagerSingleton<AudioScripts>.Instance.Play3DAudioScript(audioID, GetType().Name, ManagerSingleton<BallGameModel>.Instance.Baseball.transform);	
		}
	}
}
