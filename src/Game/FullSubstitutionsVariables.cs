/*
 * Holds the inspector references for the full substitutions screen and exposes them through
 * read-only properties. On Awake it instantiates the mobile info card template under
 * _infoCardOffset and keeps its InfoCardsOverlay. OnAnimationCallback turns an int id into an
 * eAnimationList value and raises OnAnimationFinished for listeners.
 */
using UnityEngine;
using System;

namespace Game
{
    public class FullSubstitutionsVariables : MonoBehaviour
    {
        /// <summary>
        /// The int ids passed to OnAnimationCallback map to these members by position, from Idle =
        /// 0 to HideRightPlayer = 4, so reordering the members changes what each id means.
        /// </summary>
        public enum eAnimationList
        {
            Idle,
            Intro,
            Outro,
            RevealRightPlayer,
            HideRightPlayer
        };

        #region Variables
        [SerializeField]
        private UILabel _screenTitle;

        [SerializeField]
        private UILabel _currentTeamTitle;

        [SerializeField]
        private GameObject _ltPrompt;

        [SerializeField]
        private GameObject _rtPrompt;

        [SerializeField]
        private GameObject _lineupListContainer;

        [SerializeField]
        private GameObject _benchListContainer;

        [SerializeField]
        private GameObject _bullpenListContainer;

        [SerializeField]
        private GameObject _onTheMoundListContainer;

        [SerializeField]
        private UILabel _lineupListTitle;

        [SerializeField]
        private UILabel _benchListTitle;

        [SerializeField]
        private UILabel _bullpenListTitle;

        [SerializeField]
        private UILabel _onTheMoundListTitle;

        [SerializeField]
        private FullSubstitutionsStats _lineupHeader;

        [SerializeField]
        private FullSubstitutionsStats _benchHeader;

        [SerializeField]
        private FullSubstitutionsStats _bullpenHeader;

        [SerializeField]
        private FullSubstitutionsStats _onTheMoundHeader;

        [SerializeField]
        private UIScrollBar _bullpenScrollbar;

        [SerializeField]
        private UIScrollBar _benchScrollbar;

        [SerializeField]
        private GameObject _rendererPrefab;

        [SerializeField]
        private UISwipeMonitor _teamSwipeMonitor;

        [SerializeField]
        private UIButton[] _navRosterTeamButtons;

        [SerializeField]
        private GameObject _infoCardsPrefabTemplateMobile;

        [SerializeField]
        private GameObject _infoCardsPrefabTemplate;
        /// <summary>
        /// Set only in Awake; the InfoCardsOverlay property returns null if read before Awake has
        /// run.
        /// </summary>
        private InfoCardsOverlay _infoCardsOverlay;
        /// <summary>
        /// Parent for the instantiated info card; this public field must be assigned before Awake,
        /// because AddChild uses it there.
        /// </summary>
        public GameObject _infoCardOffset;

        [SerializeField]
        private Animator _animationController;

        #endregion

        /// <summary>
        /// Starts with an empty handler, so raising the event with no subscribers does not throw a
        /// null reference.
        /// </summary>
        public event Action<eAnimationList> OnAnimationFinished = (a) => { };

        #region Properties
        public UILabel ScreenTitle
        {
            get { return _screenTitle; }
        }

        public UILabel CurrentTeamTitle
        {
            get { return _currentTeamTitle; }
        }

        public GameObject LtPrompt
        {
            get { return _ltPrompt; }
        }

        public GameObject RtPrompt
        {
            get { return _rtPrompt; }
        }

        public GameObject LineupListContainer
        {
            get { return _lineupListContainer; }
        }

        public GameObject BenchListContainer
        {
            get { return _benchListContainer; }
        }

        public GameObject BullpenListContainer
        {
            get { return _bullpenListContainer; }
        }

        public GameObject OnTheMoundListContainer
        {
            get { return _onTheMoundListContainer; }
        }

        public UILabel LineupListTitle
        {
            get { return _lineupListTitle; }
        }

        public UILabel BenchListTitle
        {
            get { return _benchListTitle; }
        }

        public UILabel BullpenListTitle
        {
            get { return _bullpenListTitle; }
        }

        public UILabel OnTheMoundListTitle
        {
            get { return _onTheMoundListTitle; }
        }

        public FullSubstitutionsStats LineupHeader
        {
            get { return _lineupHeader; }
        }

        public FullSubstitutionsStats BenchHeader
        {
            get { return _benchHeader; }
        }

        public FullSubstitutionsStats BullpenHeader
        {
            get { return _bullpenHeader; }
        }

        public FullSubstitutionsStats OnTheMoundHeader
        {
            get { return _onTheMoundHeader; }
        }

        public UIScrollBar BullpenScrollbar
        {
            get { return _bullpenScrollbar; }
        }

        public UIScrollBar BenchScrollbar
        {
            get { return _benchScrollbar; }
        }

        public GameObject RendererPrefab
        {
            get { return _rendererPrefab; }
        }

        public UISwipeMonitor TeamSwipeMonitor
        {
            get { return _teamSwipeMonitor; }
        }

        /// <summary>
        /// Returns the serialized array itself, so changes callers make to its elements also apply
        /// to this component.
        /// </summary>
        public UIButton[] NavRosterTeamButtons
        {
            get { return _navRosterTeamButtons; }
        }

        void Awake()
        {
            // NGUITools.AddChild instantiates the template as a child of the offset object; only
            // the mobile template is instantiated here.
            GameObject obj = NGUITools.AddChild(_infoCardOffset, _infoCardsPrefabTemplateMobile);
            // GetComponent returns null if the template has no InfoCardsOverlay, and the property
            // then returns that null.
            _infoCardsOverlay = obj.GetComponent<InfoCardsOverlay>();
        }

        public InfoCardsOverlay InfoCardsOverlay
        {
            get { return _infoCardsOverlay; }
        }

        public Animator AnimationController
        {
            get { return _animationController; }
        }

        #endregion
        
        /// <summary>
        /// The cast is not range-checked, so an id of 2 becomes Outro, while an id of 7 passes
        /// through as an unnamed enum value.
        /// </summary>
        public void OnAnimationCallback(int animationId)
        {
            OnAnimationFinished((eAnimationList) animationId);
        }
    }
}
