/*
 * Holds the roster list screen's serialized scene references, such as the title, list container,
 * renderer prefabs, status icons and animator, and exposes them through read-only properties. It
 * also turns integer animation callbacks into a typed OnAnimationFinished event.
 */
using System;
using UnityEngine;

namespace Game
{
    public class ManageRosterListVariables : MonoBehaviour
    {
        [SerializeField] private UILabel _screenTitle               = null;
        [SerializeField] private GameObject _rosterListContainer    = null;
        [SerializeField] private GameObject _rendererPrefab         = null;
        [SerializeField] private GameObject _mobileRendererPrefab   = null;
        [SerializeField] private GameObject _waitIcon               = null;
        [SerializeField] private GameObject _saveIcon               = null;
        [SerializeField] private GameObject _loadIcon               = null;
        [SerializeField] private Animator _animatorController       = null;

        [SerializeField] private UILabel _rosterListChromeLabel     = null;

        public UILabel ScreenTitle { get { return _screenTitle; } }
        public GameObject RosterListContainer { get { return _rosterListContainer; } }
        public GameObject RendererPrefab { get { return _rendererPrefab; } }
        public GameObject MobileRendererPrefab { get { return _mobileRendererPrefab; } }
        public GameObject WaitIcon { get { return _waitIcon; } }
        public GameObject SaveIcon { get { return _saveIcon; } }
        public GameObject LoadIcon { get { return _loadIcon; } }
        public Animator AnimatorController { get { return _animatorController; } }
        
        /// <summary>
        /// Starts with an empty delegate, so raising it with no subscribers does not throw.
        /// </summary>
        public event Action<eManageRostersListTransitions> OnAnimationFinished = delegate { };

        public void OnAnimationCallback( int animationId )
        {
            // The int from the animation callback is cast to the enum, so 0 means Intro and 1
            // means Outro.
            OnAnimationFinished((eManageRostersListTransitions)animationId);
        }

        private void Start()
        {
            // Fills the chrome label from the localization table on Start.
            _rosterListChromeLabel.text         = UILocalization.kRosterListChromeLabel;
        }

        private void Awake()
        {
        }

        public enum eManageRostersListTransitions
        {
            Intro,
            Outro,
        }
    }
}
