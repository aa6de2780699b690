/*
 * Holds the substitution screen's serialized UI references (title and day labels, renderer prefab,
 * panels, selection button with its highlight colors, animators) and exposes them as read-only
 * properties. It also relays two kinds of input. Integer animation ids passed to
 * OnAnimationCallback are raised as OnAnimationFinished with an eAnimationList value. Clicks on
 * the selection button are forwarded to the shared substitution view.
 */
using System;
using UnityEngine;

namespace Game
{
    public class PlayerSubstitutionVariables : MonoBehaviour
    {
        /// <summary>
        /// The empty delegate initializer keeps the event non-null, so OnAnimationCallback can
        /// raise it without subscribers.
        /// </summary>
        public event Action<eAnimationList> OnAnimationFinished = delegate (eAnimationList a)
        {
        };

        [SerializeField] UILabel _screenTitle;
        [SerializeField] GameObject _dayContainer;
        [SerializeField] UILabel _day;
        [SerializeField] GameObject _rendererPrefab;
        [SerializeField] PlayerSubstitutionView.PlayerSubstitutionPanel[] _playerSubstitutionPanel;
        [SerializeField] GameObject _selectionButton;
        [SerializeField] GameObject _selectionButtonHighlight;
        [SerializeField] UILabel _selectionButtonLabel;
        [SerializeField] Color _selectionUnhighlightColor;
        [SerializeField] Color _selectionHighlightColor;
        [SerializeField] Animator[] _animationController;

        public UILabel ScreenTitle { get { return _screenTitle; } }
        public GameObject DayContainer { get { return _dayContainer; } }
        public UILabel Day { get { return _day; } }

        public GameObject RendererPrefab { get { return _rendererPrefab; } }

        public PlayerSubstitutionView.PlayerSubstitutionPanel[] PlayerSubstitutionPanel
        {
            get { return _playerSubstitutionPanel; }
        }

        public GameObject SelectionButton { get { return _selectionButton; } }

        public GameObject SelectionButtonHighlight { get { return _selectionButtonHighlight; } }

        public UILabel SelectionButtonLabel { get { return _selectionButtonLabel; } }

        public Color SelectionUnhighlightColor { get { return _selectionUnhighlightColor; } }
        public Color SelectionHighlightColor { get { return _selectionHighlightColor; } }
        public Animator[] AnimationController {  get { return _animationController; }}

        /// <summary>
        /// The int is cast without a range check: 1 yields Outro, and values outside 0 to 2 still
        /// reach listeners as unnamed enum values.
        /// </summary>
        public void OnAnimationCallback(int animationId)
        {
            OnAnimationFinished((eAnimationList)animationId);
        }

        void Awake()
        {
        }

        public void OnClickPlayerSelectionButton(GameObject button)
        {           
            // The clicked button argument is not used; the selection is always reported for
            // UnityInputDevice1.
            UIScreenFactory.PlayerSubstitutionViewInstance.PlayerSelected(GameFramework.Device.UnityInputDevice1);
        }

        public enum eAnimationControllerType
        {
            FrontPanel,
        }
        
        /// <summary>
        /// Declaration order fixes the ids (Intro 0, Outro 1, Initial 2); reordering changes what
        /// OnAnimationCallback maps each integer to.
        /// </summary>
        public enum eAnimationList
        {
            Intro,
            Outro,
            Initial
        }
    }
}
