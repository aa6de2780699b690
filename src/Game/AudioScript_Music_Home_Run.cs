using UnityEngine;

namespace Game
{
	public class AudioScript_Music_Home_Run : MonoBehaviour
	{
		[SerializeField]
		private string _audioID; /// The string identifying an audio in given sound bank

		public string AudioID
		{
			get{ return _audioID;}
		}

		public void Play()
		{
			ManagerSingleton<AudioScripts>.Instance.PlayMusicScript(AudioID, GetType().Name);
		}

		/// <summary>
		/// Passes -1 as the fade value rather than a configurable fade like the other music
		/// scripts.
		/// </summary>
		public void Stop()
		{
			ManagerSingleton<AudioScripts>.Instance.StopMusicScript(AudioID, -1);
		}
	}
}
