using UnityEngine;

namespace Game
{
	public class AudioScript_UI_Pause : MonoBehaviour
	{
		[SerializeField]
		private string audioIDPause; /// The string identifying a pause audio in given sound bank
		[SerializeField]
		private string audioIDUnpause; /// The string identifying an unpause audio in given sound bank

		/// <summary>
		/// eGeneric plays the pause sound and eUnpause plays the unpause sound; other events play
		/// nothing.
		/// </summary>
		public void Play(UISound.SoundEvent value)
		{
			switch(value)
			{
			case UISound.SoundEvent.eGeneric:
				ManagerSingleton<AudioScripts>.Instance.PlayAudioScript(audioIDPause, this.GetType().Name);
				break;

			case UISound.SoundEvent.eUnpause:
				ManagerSingleton<AudioScripts>.Instance.PlayAudioScript(audioIDUnpause, this.GetType().Name);
				break;
			}
		}
	}
}
