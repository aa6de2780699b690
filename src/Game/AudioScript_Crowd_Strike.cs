using UnityEngine;

namespace Game
{
	/// <summary>
	/// Each crowd reaction plays up to four layered options; the fields for options two to four
	/// default to "sfx_crowd_empty", so unset layers still pass a non-empty ID.
	/// </summary>
	public class AudioScript_Crowd_Strike : MonoBehaviour
	{
		[SerializeField]
		private string audioIDPositive;			/// The string identifying an audio in given sound bank that is positive
		[SerializeField]
		private string audioIDNegative;		/// The string identifying an audio in given sound bank that is negative

        /// Crowd Strike Audio IDs (option 2)
        [SerializeField]
        private string audioIDPositive2 = "sfx_crowd_empty";			/// The string identifying an audio in given sound bank that is positive
        [SerializeField]
        private string audioIDNegative2 = "sfx_crowd_empty";		/// The string identifying an audio in given sound bank that is negative

        /// Crowd Strike Audio IDs (option 3)
        [SerializeField]
        private string audioIDPositive3 = "sfx_crowd_empty";			/// The string identifying an audio in given sound bank that is positive
        [SerializeField]
        private string audioIDNegative3 = "sfx_crowd_empty";		/// The string identifying an audio in given sound bank that is negative

        /// Crowd Strike Audio IDs (option 4)
        [SerializeField]
        private string audioIDPositive4 = "sfx_crowd_empty";			/// The string identifying an audio in given sound bank that is positive
        [SerializeField]
        private string audioIDNegative4 = "sfx_crowd_empty";		/// The string identifying an audio in given sound bank that is negative

		/// <summary>
		/// All four layers receive the same flag, so every layer picks its positive or negative ID
		/// together. The class name is passed as the script name.
		/// </summary>
		public void Play(bool _isPositiveReaction)
		{
			ManagerSingleton<AudioScripts>.Instance.PlayCrowdScript(_isPositiveReaction, audioIDPositive, audioIDNegative, this.GetType ().Name);
            ManagerSingleton<AudioScripts>.Instance.PlayCrowdScript(_isPositiveReaction, audioIDPositive2, audioIDNegative2, this.GetType().Name);
            ManagerSingleton<AudioScripts>.Instance.PlayCrowdScript(_isPositiveReaction, audioIDPositive3, audioIDNegative3, this.GetType().Name);
            ManagerSingleton<AudioScripts>.Instance.PlayCrowdScript(_isPositiveReaction, audioIDPositive4, audioIDNegative4, this.GetType().Name);
		}
	}
}
