/*
 * Produces the crowd response when a batter is hit by a pitch: Play sends the caller's
 * positive-or-negative flag, four audio ID pairs and this class's name to AudioScripts, pair by
 * pair.
 */
using UnityEngine;

namespace Game
{
	public class AudioScript_Crowd_HitByPitch : MonoBehaviour
	{
		[SerializeField] string audioIDPositive;
		[SerializeField] string audioIDNegative;
		/// <summary>
		/// A shared default fills pairs two to four until the component's serialized data overrides
		/// it.
		/// </summary>
		[SerializeField] string audioIDPositive2 = "sfx_crowd_empty";
		[SerializeField] string audioIDNegative2 = "sfx_crowd_empty";
		[SerializeField] string audioIDPositive3 = "sfx_crowd_empty";
		[SerializeField] string audioIDNegative3 = "sfx_crowd_empty";
		[SerializeField] string audioIDPositive4 = "sfx_crowd_empty";
		[SerializeField] string audioIDNegative4 = "sfx_crowd_empty";

		public void Play(bool _isPositiveReaction)
		{
			// The first pair relies on serialized values alone.
			ManagerSingleton<AudioScripts>.Instance.PlayCrowdScript(_isPositiveReaction, this.audioIDPositive, this.audioIDNegative, "AudioScript_Crowd_HitByPitch");
			ManagerSingleton<AudioScripts>.Instance.PlayCrowdScript(_isPositiveReaction, this.audioIDPositive2, this.audioIDNegative2, "AudioScript_Crowd_HitByPitch");
			ManagerSingleton<AudioScripts>.Instance.PlayCrowdScript(_isPositiveReaction, this.audioIDPositive3, this.audioIDNegative3, "AudioScript_Crowd_HitByPitch");
			ManagerSingleton<AudioScripts>.Instance.PlayCrowdScript(_isPositiveReaction, this.audioIDPositive4, this.audioIDNegative4, "AudioScript_Crowd_HitByPitch");
		}
	}
}
