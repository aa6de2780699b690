/*
 * Exposes the main menu's serialized UI references and relays two signals to code outside the
 * component. Each frame, Update invokes the replaceable OnUpdate action, which defaults to a
 * no-op. Animation events call OnAnimationCallback with an int id, which is cast to eAnimationList
 * and raised as OnAnimationFinished.
 */
using System;
using UnityEngine;

namespace Game
{
    public class MainMenuVariables : MonoBehaviour
    {
		public enum eAnimationList
		{
			Intro = 0,
			Outro = 1,
			Initial = 2,
			SubMenuIntro = 10,
			SubMenuOutro = 11,
			SubMenuInitial = 12,
			RefreshAnimationCallback = 9999
		}

		public enum eAnimationControllerType
		{
			Menu2D = 0,
			SubMenu2D= 1,
			Menu3D=2,
		}

		/// <summary>
		/// A public field rather than an event, so assigning it replaces the per-frame handler
		/// instead of adding to it.
		/// </summary>
		public System.Action OnUpdate = () => { };

		[SerializeField]
		private UnityEngine.GameObject _menuContainer;

		[SerializeField]
		private UnityEngine.GameObject _subMenuContainer;

		[SerializeField]
		private UnityEngine.GameObject _mainMenuRenderer;

		[SerializeField]
		private UILabel _menuTitle;
		
		
		[SerializeField]
		private UnityEngine.GameObject _fullGameCenterIcon;

		[SerializeField]
		private UIButton _fullGameCenterButton;

		[SerializeField]
		private UnityEngine.GameObject _halfGameCenterIcon;

		[SerializeField]
		private UIButton _halfGameCenterButton;
		
		/// <summary>
		/// Defaults to 0.1 when the inspector leaves it unset.
		/// </summary>
		[SerializeField]
		private float _mainMenuButtonDelay = 0.1f;

		[SerializeField]
		private UnityEngine.Animator[] _animationController;

		/// <summary>
		/// The empty default delegate lets OnAnimationCallback raise the event without a null
		/// check.
		/// </summary>
		public event System.Action<eAnimationList> OnAnimationFinished = delegate(eAnimationList a) { };
		
		public UnityEngine.GameObject MenuContainer { get { return this._menuContainer; }}

		public UnityEngine.GameObject SubMenuContainer { get { return this._subMenuContainer; } }

		public UnityEngine.GameObject MainMenuRenderer {get { return this._mainMenuRenderer; } }
		
		public UILabel MenuTitle { get { return _menuTitle; } }
		
		public UnityEngine.GameObject FullGameCenterIcon { get { return this._fullGameCenterIcon; } }

		public UIButton FullGameCenterButton { get { return this._fullGameCenterButton; } }

		public UnityEngine.GameObject HalfGameCenterIcon { get { return this._halfGameCenterIcon; } }

		public UIButton HalfGameCenterButton { get { return this._halfGameCenterButton; } }
		
		public float MainMenuButtonDelay { get { return this._mainMenuButtonDelay; } }

		public UnityEngine.Animator[] AnimationController { get { return this._animationController; } }

		public void OnAnimationCallback(int animationId)
		{
			// An id with no matching member is still cast and passed on, so subscribers should
			// compare against the values they expect.
			this.OnAnimationFinished( ( eAnimationList )animationId );
		}
		
		public void Update() {
			// Runs once per frame for as long as this component is enabled.
			this.OnUpdate();
		}
		
		void Awake() {
		}
    }
}
