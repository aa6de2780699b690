/*
 * Starts one music track by its serialized ID through the shared AudioScripts manager and stops it
 * with the inspector-set _fadeOut, defaulting to 0.
 */
using UnityEngine;

namespace Game
{
	public class AudioScript_Music_Menus : MonoBehaviour
	{
		[SerializeField]
		private string _audioID; /// The string identifying an audio in given sound bank

		[SerializeField]
		private float _fadeOut = 0.0f;

		public string AudioID
		{
			get{ return _audioID;}
		}

		public void Play()
		{
			ManagerSingleton<AudioScripts>.Instance.PlayMusicScript(AudioID, GetType().Name);
		}

		public void Stop()
		{
			ManagerSingleton<AudioScripts>.Instance.StopMusicScript(AudioID, _fadeOut);
		}
	}
}
