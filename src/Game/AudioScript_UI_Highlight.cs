/*
 * Plays, stops or checks a single serialized highlight sound, and responds only to eGeneric; every
 * other event is ignored and IsPlaying reports false for it.
 */
using UnityEngine;

namespace Game
{
	public class AudioScript_UI_Highlight : MonoBehaviour
	{
		[SerializeField]
		private string audioID; /// The string identifying an audio in given sound bank

		/// <summary>
		/// Forwards with syncSound set to true.
		/// </summary>
		public void Play(UISound.SoundEvent value)
		{
			this.Play(value, true);
		}

		/// <summary>
		/// syncSound is handed to PlayAudioScript unchanged.
		/// </summary>
		public void Play(UISound.SoundEvent value, bool syncSound)
		{
			switch(value)
			{
			case UISound.SoundEvent.eGeneric:
				ManagerSingleton<AudioScripts>.Instance.PlayAudioScript(audioID, this.GetType().Name, syncSound);
				break;
			}
		}

		public void Stop(UISound.SoundEvent value)
		{
			switch(value)
			{
			case UISound.SoundEvent.eGeneric:
				ManagerSingleton<AudioScripts>.Instance.StopAudioScript(audioID, this.GetType().Name);
				break;
			}
		}

		public bool IsPlaying(UISound.SoundEvent value)
		{
			switch(value)
			{
			case UISound.SoundEvent.eGeneric:
				return AudioController.IsPlaying(audioID);
			}

			return false;
		}
	}
}
