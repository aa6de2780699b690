using UnityEngine;

namespace Game
{
	/// <summary>
	/// Plays up to four layered crowd reactions for this play; options two to four default to
	/// "sfx_crowd_empty" unless set in the inspector.
	/// </summary>
	public class AudioScript_Crowd_TriplePlay : MonoBehaviour
	{
		[SerializeField]
		private string audioIDPositive;			/// The string identifying an audio in given sound bank that is positive
		[SerializeField]
		private string audioIDNegative;		/// The string identifying an audio in given sound bank that is negative

        /// Crowd TriplePlay Audio IDs (option 2)
        [SerializeField]
        private string audioIDPositive2 = "sfx_crowd_empty";			/// The string identifying an audio in given sound bank that is positive
        [SerializeField]
        private string audioIDNegative2 = "sfx_crowd_empty";		/// The string identifying an audio in given sound bank that is negative

        /// Crowd TriplePlay Audio IDs (option 3)
        [SerializeField]
        private string audioIDPositive3 = "sfx_crowd_empty";			/// The string identifying an audio in given sound bank that is positive
        [SerializeField]
        private string audioIDNegative3 = "sfx_crowd_empty";		/// The string identifying an audio in given sound bank that is negative

        /// Crowd TriplePlay Audio IDs (option 4)
        [SerializeField]
        private string audioIDPositive4 = "sfx_crowd_empty";			/// The string identifying an audio in given sound bank that is positive
        [SerializeField]
        private string audioIDNegative4 = "sfx_crowd_empty";		/// The string identifying an audio in given sound bank that is negative

		/// <summary>
		/// Every layer is sent under the script name "AudioScript_Crowd_DoublePlay" rather than
		/// this class's own name, so the manager files them under that name.
		/// </summary>
		public void Play(bool _isPositiveReaction)
		{
			ManagerSingleton<AudioScripts>.Instance.PlayCrowdScript(_isPositiveReaction, audioIDPositive, audioIDNegative, "AudioScript_Crowd_DoublePlay");
            ManagerSingleton<AudioScripts>.Instance.PlayCrowdScript(_isPositiveReaction, audioIDPositive2, audioIDNegative2, "AudioScript_Crowd_DoublePlay");
            ManagerSingleton<AudioScripts>.Instance.PlayCrowdScript(_isPositiveReaction, audioIDPositive3, audioIDNegative3, "AudioScript_Crowd_DoublePlay");
            ManagerSingleton<AudioScripts>.Instance.PlayCrowdScript(_isPositiveReaction, audioIDPositive4, audioIDNegative4, "AudioScript_Crowd_DoublePlay");
		}
	}
}
