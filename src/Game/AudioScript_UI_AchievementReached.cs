using UnityEngine;

namespace Game
{
	public class AudioScript_UI_AchievementReached : MonoBehaviour
	{
		[SerializeField]
		private string audioID; /// The string identifying an audio in given sound bank
	
		/// <summary>
		/// Plays the achievement sound under this class's name.
		/// </summary>
		public void Play()
		{
			ManagerSingleton<AudioScripts>.Instance.PlayAudioScript(audioID, this.GetType().Name);
		}
	}
}
