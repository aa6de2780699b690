using UnityEngine;

namespace Game
{
	public class AudioScript_Gameplay_FielderThrow : MonoBehaviour
	{
		[SerializeField]
		private string audioID; /// The string identifying an audio in given sound bank

		/// <summary>
		/// Plays the throw sound positioned at the ball's transform.
		/// </summary>
		public void Play()
		{
			ManagerSingleton<AudioScripts>.Instance.Play3DAudioScript(audioID,GetType().Name,ManagerSingleton<BallGameModel>.Instance.Baseball.transform);
		}
	}
}
