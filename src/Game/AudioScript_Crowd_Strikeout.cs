using UnityEngine;

namespace Game
{
	/// <summary>
	/// Plays up to four layered crowd reactions for a strikeout; options two to four default to
	/// "sfx_crowd_empty" unless set in the inspector.
	/// </summary>
	public class AudioScript_Crowd_Strikeout : MonoBehaviour
	{
		[SerializeField]
		private string audioIDPositive;			/// The string identifying an audio in given sound bank that is positive
		[SerializeField]
		private string audioIDNegative;		/// The string identifying an audio in given sound bank that is negative

        /// Crowd Strikeout Audio IDs (option 2)
        [SerializeField]
        private string audioIDPositive2 = "sfx_crowd_empty";			/// The string identifying an audio in given sound bank that is positive
        [SerializeField]
        private string audioIDNegative2 = "sfx_crowd_empty";		/// The string identifying an audio in given sound bank that is negative

        /// Crowd Strikeout Audio IDs (option 3)
        [SerializeField]
        private string audioIDPositive3 = "sfx_crowd_empty";			/// The string identifying an audio in given sound bank that is positive
        [SerializeField]
        private string audioIDNegative3 = "sfx_crowd_empty";		/// The string identifying an audio in given sound bank that is negative

        /// Crowd Strikeout Audio IDs (option 4)
        [SerializeField]
        private string audioIDPositive4 = "sfx_crowd_empty";			/// The string identifying an audio in given sound bank that is positive
        [SerializeField]
        private string audioIDNegative4 = "sfx_crowd_empty";		/// The string identifying an audio in given sound bank that is negative

		/// <summary>
		/// All four layers share one flag, so each picks the same side, positive or negative, and
		/// they are sent in order from option one to four.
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
