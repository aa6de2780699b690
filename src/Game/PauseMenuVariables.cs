/*
 * Holds serialized references to the pause menu's labels, logo, containers, mobile buttons and
 * animators, and exposes each through a read-only accessor. Animation callbacks arrive as integers
 * and are passed on as OnAnimationFinished events.
 */
using UnityEngine;
using System;

namespace Game
{
    public class PauseMenuVariables : MonoBehaviour
    {
        #region Animation Support Types

        public enum eAnimationList
        {
            Intro,
            Outro,
            Initial
        }

        public enum eAnimationControllerType
        {
            FrontPanel
        }

        #endregion

        #region Public Event

        /// <summary>
        /// Starts with an empty handler, so raising the event never hits null even when nothing has
        /// subscribed.
        /// </summary>
        public event Action<eAnimationList> OnAnimationFinished = (a) => { };

        #endregion

        #region Variables

        [SerializeField]
        private UILabel _screenTitle;
        [SerializeField]
        private UILabel _notPaused;
        [SerializeField]
        private UILabel _otherPlayerPaused;
        [SerializeField]
        private UITexture _teamLogo;
        [SerializeField]
        private UISprite _teamLogoBackground;
        [SerializeField]
        private UILabel _gamerTag;
        [SerializeField]
        private GameObject _menuContainer;
        [SerializeField]
        private GameObject _pauseMenuRenderer;
        [SerializeField]
        private UIObjectAlpha _mobileSubstitutionButton;
        [SerializeField]
        private UIObjectAlpha _mobileResumeButton;
        [SerializeField]
        private UIObjectAlpha _mobileSettingsButton;
        [SerializeField]
        private UIObjectAlpha _mobileQuitButton;

        /// <summary>
        /// Several animators are held in one array, and callers reach them through
        /// AnimationController.
        /// </summary>
        [SerializeField]
        private Animator[] _animationController;

        #endregion

        #region Accessors

        public UILabel ScreenTitle { get { return _screenTitle; } }
        public UILabel NotPaused { get { return _notPaused; } }
        public UILabel OtherPlayerPaused { get { return _otherPlayerPaused; } }
        public UITexture TeamLogo { get { return _teamLogo; } }
        public UISprite TeamLogoBackground { get { return _teamLogoBackground; } }
        public UILabel GamerTag { get { return _gamerTag; } }
        public GameObject MenuContainer { get { return _menuContainer; } }
        public GameObject PauseMenuRenderer { get { return _pauseMenuRenderer; } }
        public UIObjectAlpha MobileSubstitutionButton { get { return _mobileSubstitutionButton; } }
        public UIObjectAlpha MobileResumeButton { get { return _mobileResumeButton; } }
        public UIObjectAlpha MobileSettingsButton { get { return _mobileSettingsButton; } }
        public UIObjectAlpha MobileQuitButton { get { return _mobileQuitButton; } }

        public Animator[] AnimationController { get { return _animationController; } }

        #endregion

        #region Public Interface

        /// <summary>
        /// Casts the integer straight to eAnimationList, so 0, 1 and 2 become Intro, Outro and
        /// Initial. Any other number passes on as an unnamed value.
        /// </summary>
        public void OnAnimationCallback(int animationId)
        {
            OnAnimationFinished((eAnimationList)animationId);
        }

        #endregion

        #region Unity Calls

        private void Awake()
        {
        }
        #endregion
    }
}
