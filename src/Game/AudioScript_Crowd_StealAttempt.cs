using UnityEngine;

namespace Game
{
	/// <summary>
	/// Plays one crowd sound that does not depend on which side the crowd favours.
	/// </summary>
	public class AudioScript_Crowd_StealAttempt : MonoBehaviour
	{
		[SerializeField] string audioID;

		public void Play()
		{
			ManagerSingleton<AudioScripts>.Instance.PlayAudioScript(audioID, "AudioScript_Crowd_StealAttempt");
		}
	}
}
