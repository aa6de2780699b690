using UnityEngine;

namespace Game
{
	public class AudioScript_Gameplay_BatterBunt : MonoBehaviour
	{
	    [SerializeField]
		private string audioID; /// The string identifying an audio in given sound bank


		/// <summary>
		/// Plays the bunt sound positioned at the ball's transform.
		/// </summary>
		public void Play()
		{
			ManagerSingleton<AudioScripts>.Instance.Play3DAudioScript(audioID, this.GetType().Name, ManagerSingleton<BallGameModel>.Instance.Baseball.transform);
		}
	}
}
