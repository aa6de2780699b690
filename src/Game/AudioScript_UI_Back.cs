/*
 * Maps three UI sound events to their own serialized IDs and plays, stops or queries the matching
 * sound; events other than eGeneric, eUnready and eUnpause map to an empty ID and are ignored.
 */
using UnityEngine;
using System;

namespace Game
{
	public class AudioScript_UI_Back : MonoBehaviour
	{
		[SerializeField]
		private string audioIDBack; /// The string identifying an audio in given sound bank
		[SerializeField]
		private string audioIDUnready;
		[SerializeField]
		private string audioIDUnpause;

		/// <summary>
		/// Returns String.Empty for unmapped events; each caller treats that, and an ID left null
		/// or empty in the inspector, as nothing to do.
		/// </summary>
		private string GetAudioId(UISound.SoundEvent value)
		{
			string audioId = String.Empty;
			switch(value)
			{
			case UISound.SoundEvent.eGeneric:
				audioId = audioIDBack;
				break;

			case UISound.SoundEvent.eUnready:
				audioId = audioIDUnready;
				break;

			case UISound.SoundEvent.eUnpause:
				audioId = audioIDUnpause;
				break;
			}

			return audioId;
		}

		/// <summary>
		/// Forwards with syncSound set to true.
		/// </summary>
		public void Play(UISound.SoundEvent value)
		{
			this.Play(value, true);
		}

		public void Play(UISound.SoundEvent value, bool syncSound)
		{
			string audioId = this.GetAudioId(value);

			if(!String.IsNullOrEmpty(audioId))
			{
				ManagerSingleton<AudioScripts>.Instance.PlayAudioScript(audioId, this.GetType().Name, syncSound);
			}
		}

		public void Stop(UISound.SoundEvent value)
		{
			string audioId = this.GetAudioId(value);
			
			if(!String.IsNullOrEmpty(audioId))
			{
				ManagerSingleton<AudioScripts>.Instance.StopAudioScript(audioId, this.GetType().Name);
			}
		}

		/// <summary>
		/// Returns false when the event maps to no ID.
		/// </summary>
		public bool IsPlaying(UISound.SoundEvent value)
		{
			bool isPlaying = false;
			string audioId = this.GetAudioId(value);
			
			if(!String.IsNullOrEmpty(audioId))
			{
				isPlaying = AudioController.IsPlaying(audioId);
			}

			return isPlaying;
		}
	}
}
