/*
 * Holds inspector-wired references for a generic popup: the title and description labels,
 * horizontal and vertical menu containers and renderers, mobile button sets, and an array of
 * animators. PopupId is set from outside through its public setter. Integer animation callbacks
 * are relayed as typed OnAnimationFinished events for whoever subscribes.
 */
using UnityEngine;
using System;
using GameFramework;

namespace Game
{
    /// <summary>
    /// Each property exposes its serialized field read-only, so these references and sizes can only
    /// be assigned in the inspector.
    /// </summary>
    public class GenericPopupVariables : MonoBehaviour
    {
        public enum eAnimationControllerType
        {
            FrontPanel,
        }

        [SerializeField]
        private UILabel _popupTitle;
        public UILabel PopupTitle
        {
            get { return _popupTitle; }
        }

        [SerializeField]
        private UILabel _popupDescription;
        public UILabel PopupDescription
        {
            get { return _popupDescription; }
        }

        /// <summary>
        /// Unlike the other members, this is not serialized and can be assigned from code at
        /// runtime.
        /// </summary>
        public PopupTransitionMap.ePopupTransition PopupId { get; set; }

        [SerializeField]
        private GameObject _horizontalMenuContainer;
        public GameObject HorizontalMenuContainer
        {
            get { return _horizontalMenuContainer; }
        }

        [SerializeField]
        private GameObject _verticalMenuContainer;
        public GameObject VerticalMenuContainer
        {
            get { return _verticalMenuContainer; }
        }

        [SerializeField]
        private GameObject _menuWindow;
        public GameObject MenuWindow
        {
            get { return _menuWindow; }
        }

        [SerializeField]
        private GameObject _horizontalPopupRenderer;
        public GameObject HorizontalPopupRenderer
        {
            get { return _horizontalPopupRenderer; }
        }

        [SerializeField]
        private GameObject _verticalPopupRenderer;
        public GameObject VerticalPopupRenderer
        {
            get { return _verticalPopupRenderer; }
        }

        [SerializeField]
        private GameObject _mobileVerticalPopupRenderer;
        public GameObject MobileVerticalPopupRenderer
        {
            get { return _mobileVerticalPopupRenderer; }
        }

        /// <summary>
        /// Integer inspector values, one for the vertical layout and one for the mobile vertical
        /// layout; nothing in this class reads them.
        /// </summary>
        [SerializeField]
        private int _verticalPopupButtonDelta;
        public int VerticalPopupButtonDelta
        {
            get { return _verticalPopupButtonDelta; }
        }

        [SerializeField]
        private int _mobileVerticalPopupButtonDelta;
        public int MobileVerticalPopupButtonDelta
        {
            get { return _mobileVerticalPopupButtonDelta; }
        }

        /// <summary>
        /// Each mobile button set is an array assigned in the inspector, so its length depends on
        /// the prefab, not on this code.
        /// </summary>
        [SerializeField]
        private GameObject[] _mobileYesAndNoButtons;
        public GameObject[] MobileYesNoButtons
        {
            get { return _mobileYesAndNoButtons; }
        }

        [SerializeField]
        private GameObject[] _mobileChoicesButton;
        public GameObject[] MobileChoicesButton
        {
            get { return _mobileChoicesButton; }
        }

        [SerializeField]
        private GameObject[] _mobileSingleChoiceButton;
        public GameObject[] MobileSingleChoiceButton
        {
            get { return _mobileSingleChoiceButton; }
        }

        [SerializeField]
        private GameObject _mobileBackButton;
        public GameObject MobileBackButton
        {
            get { return _mobileBackButton; }
        }

        /// <summary>
        /// Initialised with an empty lambda so OnAnimationCallback can raise the event safely
        /// before anyone subscribes.
        /// </summary>
        public event Action<eAnimationList> OnAnimationFinished = (a) => { };


        /// <summary>
        /// An array rather than a single Animator, so callers index into it.
        /// </summary>
        [SerializeField]
        private Animator[] _animationController;
        public Animator[] AnimationController
        {
            get { return _animationController; }
        }

        public enum eAnimationList
        {
            Intro,
            Outro
        }

        /// <summary>
        /// The int is cast directly: 0 maps to Intro and 1 to Outro, and any other number becomes
        /// an unnamed eAnimationList value that is still raised to subscribers.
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
