/*
 * Inspector-wired holder for the main menu's animators, button container, renderer template,
 * gamer-tag label and game-center icons and buttons, exposed read-only. OnAnimationCallback turns
 * an integer id into eAnimationList and raises OnAnimationFinished, which XblaMainMenuView
 * subscribes to in order to react to its screen animations.
 */
using System;
using UnityEngine;

namespace Game
{
	public class XblaMainMenuVariables : MonoBehaviour
	{
		/// <summary>
		/// The int value of a member indexes AnimationController, so XBLAMainMenu2D (0) selects the
		/// first animator.
		/// </summary>
		public enum eAnimationControllerType
		{
			XBLAMainMenu2D,
		}

		/// <summary>
		/// These values are both the ids OnAnimationCallback receives and the ints XblaMainMenuView
		/// passes to PlayAnimation. Intro2 is 20, so the numbering is not contiguous.
		/// </summary>
		public enum eAnimationList
		{
			Intro = 0,
			Outro = 1,
			Initial = 2,
			Intro2 = 20,
		}

		/// <summary>
		/// Starts with an empty handler, so raising it with no subscribers does not throw.
		/// </summary>
		public event Action<eAnimationList> OnAnimationFinished = (a) => { };

		[SerializeField]
		private Animator[] _animationController;
		[SerializeField]
		private GameObject _xblaMainMenuRenderer;
		[SerializeField]
		private GameObject _xblaMenuContainer;
		[SerializeField]
		private UILabel _gamerTag;
		[SerializeField]
		private GameObject _fullGameCenterIcon;
		[SerializeField]
		private UIButton _fullGameCenterButton;
		[SerializeField]
		private GameObject _halfGameCenterIcon;
		[SerializeField]
		private UIButton _halfGameCenterButton;
		[SerializeField]
		private float _mainMenuButtonDelay = 0.1f;

		public Animator[] AnimationController { get { return _animationController; } }

		public GameObject XBLAMainMenuRenderer { get { return _xblaMainMenuRenderer; } }
		public GameObject XBLAMainMenuContainer { get { return _xblaMenuContainer; } }
		public UILabel GamerTag { get { return _gamerTag; } }
		public GameObject FullGameCenterIcon { get { return _fullGameCenterIcon; } }
		public UIButton FullGameCenterButton { get { return _fullGameCenterButton; } }
		public GameObject HalfGameCenterIcon { get { return _halfGameCenterIcon; } }
		public UIButton HalfGameCenterButton { get { return _halfGameCenterButton; } }
		public float MainMenuButtonDelay { get { return _mainMenuButtonDelay; } }

		/// <summary>
		/// There is no range check: an id matching no member is still cast and raised, and the
		/// view's switch then ignores it.
		/// </summary>
		public void OnAnimationCallback(int animationId)
		{
			OnAnimationFinished((eAnimationList)animationId);
		}

		private void Awake()
		{
		}
	}
}
