/*
 * Holds the start menu's widget references and turns the prefab's animation events into the
 * OnAnimationFinished event. StartMenuView subscribes in ResolveAssets and indexes
 * AnimationController by eAnimationControllerType.
 */
using System;

using UnityEngine;

namespace Game
{
	///<summary>
	/// Access to common fields in the uiObject for Menu View
	///</summary>.
	public class StartMenuVariables : MonoBehaviour
	{
		#region Enums

		/// <summary>
		/// Each value is an index into the _animationController array.
		/// </summary>
		public enum eAnimationControllerType
		{
			FrontPanel = 0
		}

		/// <summary>
		/// Animation events send 0 for Intro and 1 for Outro.
		/// </summary>
		public enum eAnimationList
		{
			Intro,
			Outro
		}

		#endregion

		public event Action<eAnimationList> OnAnimationFinished = a => { };

		#region Fields

		[SerializeField]
		private GameObject _startButton;
		[SerializeField]
		private UILabel _startButtonLabel;
        [SerializeField]
        private UILabel _streamingInstallLabel;

		/// <summary>
		/// May be null or short; StartMenuView then skips playing and reports the clip as finished
		/// at once.
		/// </summary>
		[SerializeField]
		private Animator[] _animationController;

		[SerializeField]
		private UISprite _fullScreenCurtain;

		#endregion

		#region Properties

		public GameObject StartButton
		{
			get { return _startButton; }
		}

		public UILabel StartButtonLabel
		{
			get { return _startButtonLabel; }
		}

        public UILabel StreamingInstallLabel
        {
            get { return _streamingInstallLabel; }
        }

		public Animator[] AnimationController
		{
			get { return _animationController; }
		}

		public UISprite FullScreenCurtain
		{
			get { return _fullScreenCurtain; }
		}

		#endregion

		/// <summary>
		/// Callback for the animation in the prefab.
		/// </summary>
		/// <param name="animationId"></param>
		public void OnAnimationCallback(int animationId)
		{
			OnAnimationFinished((eAnimationList)animationId);
		}

		private void Awake()
		{
		}
	}
}
