/*
 * Plays one track through the crowd path, passing the same ID as both positive and negative sound,
 * and stops it by that ID with _fadeOut.
 */
using UnityEngine;

namespace Game
{
	public class AudioScript_Music_Rally : MonoBehaviour
	{
		[SerializeField]
		private string audioID; /// The string identifying an audio in given sound bank
		
		[SerializeField]
		private float _fadeOut = 0.0f;

		public void Play()
		{
			ManagerSingleton<AudioScripts>.Instance.PlayCrowdScript(true, audioID, audioID, this.GetType ().Name);
		}
		
		public void Stop()
		{
			ManagerSingleton<AudioScripts>.Instance.StopAudioScript(audioID, this.GetType().Name, _fadeOut);
		}
	}
}
