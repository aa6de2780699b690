using UnityEngine;

namespace Game
{
	public class AudioScript_Sfx_Ui_Error : MonoBehaviour
	{
		[SerializeField]
		private string audioID; /// The string identifying an audio in given sound bank

		/// <summary>
		/// Plays the error sound under this class's name; IsPlaying checks by audio ID only.
		/// </summary>
		public void Play()
		{
			ManagerSingleton<AudioScripts>.Instance.PlayAudioScript(audioID, this.GetType().Name);
		}
		
		public bool IsPlaying()
		{
			return ManagerSingleton<AudioScripts>.Instance.IsAudioPlaying(this.audioID);
		}
	}
}
