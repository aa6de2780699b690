/*
 * Builds, lays out and animates a bar of tappable button prompts, and tracks which prompts are
 * live so they can be disabled, hidden or restored. Set saves a screen's prompt list in
 * _activeButtons, while SetPopupPrompts replaces only the displayed children, so ClearPopupPrompts
 * can rebuild the screen's prompts from that saved list. Both paths reorder the list with
 * OrderButtons. They then create one prefab instance per entry through AddWithPos and Add, and
 * each addition re-lays out every prompt created so far. Status records whether the bar is
 * Inactive, Shown or Hidden, and Hide, Show and SetPromptUsable act only in certain states.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Game
{
    public class PromptsManager : ManagerSingleton<PromptsManager>
    {
		[SerializeField]
		private PlatformDependentAtlas _promptAtlas;
		public UIAtlas PromptAtlas { get { return _promptAtlas; } }

        /// <summary>
        /// Sprite names exposed through PromptTextures; the getter hands out this shared static
        /// array itself rather than a copy.
        /// </summary>
        private static readonly string[] _promptTextures = 
        {
            "button_1",
            "button_2",
            "button_3",
            "button_4",
            "button_L1",
            "button_R1",
            "button_Start",
            "button_L2",
            "button_R2",
            "button_LR",
            "Thumbstick",
            "Stick_Left",
            "Stick_Right",
            "Stick_Up",
            "Stick_Down",
            "Stick_LR",
            "DPad",
            "DPad_Left",
            "DPad_Right",
            "DPad_Up",
            "DPad_Down",
            "DPad_LR"
        };
		public string[] PromptTextures { get { return _promptTextures; } }

        /// <summary>
        /// Inactive means the bar object is switched off, Hidden means it is active but tweened to
        /// kPromptsBarHiddenPosition, and Shown means it sits at kPromptsBarShownPosition.
        /// </summary>
        public enum PromptsBarStatus { Inactive, Hidden, Shown };

        [SerializeField]
        private GameObject _consoleButtonPromptsBar = null;
        [SerializeField]
        private GameObject _mobileButtonPromptsBar = null;
        [SerializeField]
        private ButtonPrompt _buttonPromptPrefab = null;
        [SerializeField]
        private MobileButtonPrompt _mobileButtonPromptPrefab = null;

        [SerializeField]
        private UIWidget _consolePromptsContainer = null;
        [SerializeField]
        private UIWidget _mobilePromptsContainer = null;
        [SerializeField]
        private Animator _consolePromptsAnimator = null;
        [SerializeField]
        private Animator _mobilePromptsAnimator = null;

        /// <summary>
        /// Start, Set, SetPopupPrompts, Clear, ClearPopupPrompts, Hide and Show keep this in step
        /// with the bar; Show will not move an Inactive bar.
        /// </summary>
        public PromptsBarStatus Status;

        /// <summary>
        /// The hidden position is 114 units below the shown one (-608 against -494); Hide and Show
        /// tween between them over PromptTweenAnimDelay seconds.
        /// </summary>
        private static readonly Vector3 kPromptsBarHiddenPosition = new Vector3(0.0f, -608.0f, 0.0f);
        private static readonly Vector3 kPromptsBarShownPosition = new Vector3(0.0f, -494.0f, 0.0f);
        /// <summary>
        /// GameObjects that Add created for the current layout, in the left-to-right order Add
        /// places them.
        /// </summary>
        private List<GameObject> _activePrompts;
        /// <summary>
        /// The screen-level list given to Set. ClearPopupPrompts uses it to rebuild the screen's
        /// prompts after a popup, and SetUsableAllPrompts uses it to know which types to touch.
        /// </summary>
        private List<ButtonPrompt> _activeButtons = null;
        private List<PromptType> _activeButtonStates = null;

        [SerializeField]
        private GameObject _consolePrimaryBackground = null;
        [SerializeField]
        private GameObject _mobilePrimaryBackground = null;

        [SerializeField]
        private float _deltaBetweenButtonPrompts;
        [SerializeField]
        private float _mobileDeltaBetweenButtonPrompts;
        public float DeltaBetweenButtonPrompts { get { return _deltaBetweenButtonPrompts; } set { _deltaBetweenButtonPrompts = value; } }
        public float MobileDeltaBetweenButtonPrompts { get { return _mobileDeltaBetweenButtonPrompts; } set { _mobileDeltaBetweenButtonPrompts = value; } }

        /// <summary>
        /// Duration in seconds of the hide and show position tweens.
        /// </summary>
        public float PromptTweenAnimDelay = 0.3f;

        /// <summary>
        /// The bar, animator, container and background actually used at runtime; Awake points them
        /// at the mobile set of serialized references.
        /// </summary>
        public GameObject _buttonPromptsBar;
        private Animator _promptsAnimator;
        private UIWidget _promptsContainer;
        private GameObject _primaryBackground;

        protected override void Awake()
        {
			// Binds the working references to the mobile objects; the rest of the class reads
			// these working fields.
			_buttonPromptsBar = _mobileButtonPromptsBar;
			_promptsAnimator = _mobilePromptsAnimator;
			_promptsContainer = _mobilePromptsContainer;
			_primaryBackground = _mobilePrimaryBackground;

            base.Awake();

            gameObject.layer = LayerMask.NameToLayer("UIForeground");
        }

        void Start()
        {
            // The bar stays off until a Set or SetPopupPrompts call switches it on.
            _buttonPromptsBar.SetActive(false);
            Status = PromptsBarStatus.Inactive;
        }

        public void CreateControllerDisconnectCallback()
        {
            
        }

        #region PUBLIC

        /// <summary>
        /// Entry point for a screen's prompts. The list passed in is kept by reference and
        /// reordered in place, so the caller and the manager share it.
        /// </summary>
        public void Set(List<ButtonPrompt> buttonPrompts, bool makePixelPerfect = true, List<PromptType> disabledDefaults = null)
        {
            Mobile_Set(buttonPrompts, makePixelPerfect, disabledDefaults);
        }

        private void Mobile_Set(List<ButtonPrompt> buttonPrompts, bool makePixelPerfect = true, List<PromptType> disabledDefaults = null)
        {
            // Stored before OrderButtons runs; because OrderButtons reorders this same list
            // object, _activeButtons ends up in display order.
            _activeButtons = buttonPrompts;
            // A fresh list, so the layout in Add measures only prompts created by this call.
            _activePrompts = new List<GameObject>();

            _buttonPromptsBar.SetActive(true);
            _buttonPromptsBar.transform.localPosition = kPromptsBarShownPosition;

            Status = PromptsBarStatus.Shown;

            buttonPrompts = OrderButtons(buttonPrompts);

            int count = buttonPrompts.Count;
            float delta = MobileDeltaBetweenButtonPrompts;

            for (var i = 0; i < count; ++i)
            {
                AddWithPos(buttonPrompts[i], makePixelPerfect, delta, disabledDefaults, count, i);
            }
        }

        /// <summary>
        /// Shows a temporary prompt set without touching _activeButtons; a null or empty list
        /// switches the bar off instead.
        /// </summary>
        public void SetPopupPrompts(List<ButtonPrompt> buttonPrompts, bool makePixelPerfect = true, List<PromptType> disabledDefaults = null)
        {
            _activePrompts = new List<GameObject>();

            if (buttonPrompts != null && buttonPrompts.Count > 0)
            {
                _buttonPromptsBar.SetActive(true);
                _buttonPromptsBar.transform.localPosition = kPromptsBarShownPosition;
                Status = PromptsBarStatus.Shown;

                // Unity defers Destroy to the end of the frame, so childCount does not shrink
                // inside this loop and every child is visited.
                for (int i = 0; i < _promptsContainer.transform.childCount; i++)
                {
                    Destroy(_promptsContainer.transform.GetChild(i).gameObject);
                }
                Resources.UnloadUnusedAssets();

                buttonPrompts = OrderButtons(buttonPrompts);

                int count = buttonPrompts.Count;
                float delta = MobileDeltaBetweenButtonPrompts;

                for (var i = 0; i < count; ++i)
                {
                    AddWithPos(buttonPrompts[i], makePixelPerfect, delta, disabledDefaults, count, i);
                }
            }
            else
            {
                _buttonPromptsBar.SetActive(false);
            }
        }

        /// <summary>
        /// Moves the B prompt to the front and the "start" prompt to the back, keeping the rest in
        /// order; the list is changed in place and also returned. The start type is A by default,
        /// or Start in the lineup-editing contexts listed below. Example with A as the start type:
        /// [A, B, X, Y] becomes [X, Y] after removal, then [X, Y, A], then [B, X, Y, A].
        /// </summary>
        public List<ButtonPrompt> OrderButtons(List<ButtonPrompt> buttonPrompts)
        {
            ButtonPrompt start = null;
            ButtonPrompt b = null;

            int i = 0, count = buttonPrompts.Count;
            PromptType startType = PromptType.eA_Button;
            GameFlowContextMgr.ContextUid contextUid = (GameFlowContextMgr.ContextUid)ManagerSingleton<BootManager>.Instance.GameContextSystem.GameFlowContextMgr.CurrentContextUid;

            if (contextUid == GameFlowContextMgr.ContextUid.eExhibitionModifyLineupContext ||
                contextUid == GameFlowContextMgr.ContextUid.eFranchiseModifyLineupContext ||
                contextUid == GameFlowContextMgr.ContextUid.eSeasonModifyLineupContext ||
                contextUid == GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModifyLineupContext ||
                contextUid == GameFlowContextMgr.ContextUid.eFranchiseChoosePitcherToModifyLineupContext ||
                contextUid == GameFlowContextMgr.ContextUid.eStandAlonePostSeasonChoosePitcherToModifyLineupContext ||
                contextUid == GameFlowContextMgr.ContextUid.eSeasonChoosePitcherToModifyLineupContext)
            {
                startType = PromptType.eStart_Button;
            }

            for (; i < count; ++i)
            {
                if (buttonPrompts[i].Type == startType)
                {
                    start = buttonPrompts[i];
                }
                else if (buttonPrompts[i].Type == PromptType.eB_Button)
                {
                    b = buttonPrompts[i];
                }

                // After RemoveAt(i), stepping i and count back makes the loop re-examine the
                // element that slid into slot i, and bounds the loop by the shorter list.
                if (buttonPrompts[i].Type == startType || buttonPrompts[i].Type == PromptType.eB_Button)
                {
                    buttonPrompts.RemoveAt(i);
                    count--;
                    i--;
                }
            }

            if (start != null)
            {
                // count now equals the shortened list's length, so this appends at the end.
                buttonPrompts.Insert(count, start);
            }

            if (b != null)
            {
                buttonPrompts.Insert(0, b);
            }

            return buttonPrompts;
        }

        /// <summary>
        /// Resets the bar fully. It forgets both lists, destroys the container's children, parks
        /// the bar at the shown position and switches it off with Status Inactive.
        /// </summary>
        public void Clear()
        {
            if (_activePrompts != null)
            {
                _activePrompts.Clear();
            }
            _activePrompts = null;

            if (_activeButtons != null)
            {
                _activeButtons.Clear();
            }
            _activeButtons = null;

            for (int i = 0; i < _promptsContainer.transform.childCount; i++)
            {
                Destroy(_promptsContainer.transform.GetChild(i).gameObject);
            }

            _buttonPromptsBar.transform.localPosition = kPromptsBarShownPosition;
            _buttonPromptsBar.SetActive(false);
            Status = PromptsBarStatus.Inactive;
        }

        /// <summary>
        /// Removes the popup prompts. When Set has saved a screen list, it rebuilds that list by
        /// calling Set again; otherwise it switches the bar off as Clear does.
        /// </summary>
        public void ClearPopupPrompts()
        {
            if (_activePrompts != null)
            {
                _activePrompts.Clear();
            }
            _activePrompts = null;

            for (int i = 0; i < _promptsContainer.transform.childCount; i++)
            {
                Destroy(_promptsContainer.transform.GetChild(i).gameObject);
            }

            if (_activeButtons != null)
            {
                Set(_activeButtons, true);
            }
            else
            {
                _buttonPromptsBar.transform.localPosition = kPromptsBarShownPosition;
                _buttonPromptsBar.SetActive(false);
                Status = PromptsBarStatus.Inactive;
            }
        }

		/// <summary>
		/// Slides a shown bar down over PromptTweenAnimDelay seconds. onHideFinished runs when the
		/// tween finishes, or straight away when the bar is already Hidden or Inactive, so the
		/// caller gets it in both cases.
		/// </summary>
		public void Hide(EventDelegate.Callback onHideFinished = null)
		{
			if (Status != PromptsBarStatus.Hidden && Status != PromptsBarStatus.Inactive)
			{
				TweenPosition hidePrompts = TweenPosition.Begin(_buttonPromptsBar, PromptTweenAnimDelay, kPromptsBarHiddenPosition);
				if (onHideFinished != null)
				{
					// The true flag registers the callback as one-shot, so it is dropped after
					// firing instead of building up across hides.
					EventDelegate.Add(hidePrompts.onFinished, onHideFinished, true);
				}
				// Status changes when the tween starts, not when it ends, so a Show during the
				// slide starts a tween back up at once.
				Status = PromptsBarStatus.Hidden;
			}
			else if (onHideFinished != null)
			{
				onHideFinished();
			}
		}

		/// <summary>
		/// Only a Hidden bar is moved back up; an Inactive bar needs Set or SetPopupPrompts to
		/// appear.
		/// </summary>
		public void Show()
		{
			if (Status != PromptsBarStatus.Shown && Status != PromptsBarStatus.Inactive)
			{
				TweenPosition.Begin(_buttonPromptsBar, PromptTweenAnimDelay, kPromptsBarShownPosition);
				Status = PromptsBarStatus.Shown;
			}
		}

        /// <summary>
        /// Calls SetPromptUsable for each type in the saved screen list except the excluded ones;
        /// it does nothing before Set or after the list is cleared.
        /// </summary>
        public void SetUsableAllPrompts(bool usable, List<PromptType> exclusions = null)
        {
            if (_activeButtons != null)
            {
                foreach(ButtonPrompt bp in _activeButtons)
                {
                    if (exclusions == null || !exclusions.Contains(bp.Type))
                        SetPromptUsable(bp.Type, usable);
                }

            }

        }

        /// <summary>
        /// Finds the first container child of the given type that belongs to the current layout,
        /// then switches its usable state and its collider together. It acts only while Status is
        /// Shown.
        /// </summary>
        public void SetPromptUsable(PromptType type, bool usable)
        {
            if (Status == PromptsBarStatus.Shown && _activePrompts != null)
            {
                if (_activeButtonStates == null)
                {
                    _activeButtonStates = new List<PromptType>();
                }

                for (int i = 0; i < _promptsContainer.transform.childCount; i++)
                {
                    MobileButtonPrompt prompt = _promptsContainer.transform.GetChild(i).gameObject.GetComponent<MobileButtonPrompt>();

                    // The _activePrompts check skips children of an earlier layout that may still
                    // sit in the container awaiting deferred destruction.
                    if (prompt != null && prompt.Type == type && _activePrompts.Contains(prompt.gameObject))
                    {
                        _buttonPromptsBar.GetComponent<UIPanel>().Refresh();

                        prompt.SetUsable(usable);
                        // The collider follows the usable state, so a disabled prompt cannot be
                        // tapped.
                        prompt.Button.GetComponent<Collider>().enabled = usable;

                        break;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Picks the sprite position from the index. A lone prompt gets CenterAlone; otherwise
        /// index 0 gets Left, the last index gets Right and any other gets Center. For three
        /// prompts that gives Left, Center, Right.
        /// </summary>
        private void AddWithPos(ButtonPrompt buttonPrompt, bool makePixelPerfect, float deltaBetweenButtonsValue, List<PromptType> disabledDefaults, int totalCount, int currentIndex)
        {
            if (totalCount == 1)
            {
                Add(buttonPrompt.Type, buttonPrompt.Label, makePixelPerfect, deltaBetweenButtonsValue, disabledDefaults, ButtonPrompt.Position.CenterAlone);
            }
            else if (currentIndex == 0)
            {
                Add(buttonPrompt.Type, buttonPrompt.Label, makePixelPerfect, deltaBetweenButtonsValue, disabledDefaults, ButtonPrompt.Position.Left);
            }
            else if (currentIndex == totalCount - 1)
            {
                Add(buttonPrompt.Type, buttonPrompt.Label, makePixelPerfect, deltaBetweenButtonsValue, disabledDefaults, ButtonPrompt.Position.Right);
            }
            else
            {
                Add(buttonPrompt.Type, buttonPrompt.Label, makePixelPerfect, deltaBetweenButtonsValue, disabledDefaults, ButtonPrompt.Position.Center);
            }
        }

        /// <summary>
        /// Instantiates the prompt prefab under the container, wires its button to fake a generic
        /// input, and sizes its sprite and collider. It then re-lays out every prompt created so
        /// far and resizes the background to fit them.
        /// </summary>
        private void Add(PromptType promptType, string promptString, bool makePixelPerfect, float deltaBetweenButtonsValue, List<PromptType> disabledDefaults, ButtonPrompt.Position pos)
        {
            GameObject buttonPromptGO = NGUITools.AddChild(_promptsContainer.gameObject, _mobileButtonPromptPrefab.gameObject);
            MobileButtonPrompt mobilePrompt = buttonPromptGO.GetComponent<MobileButtonPrompt>();

            mobilePrompt.SetSprite(pos);

            mobilePrompt.gameObject.SetActive(true);

            GameObject buttonPrompt = mobilePrompt.transform.FindChild("PromptButton").gameObject;
            SetInFocusAndActivate actuallyMakeButtonWork = buttonPrompt.GetComponent<SetInFocusAndActivate>();

            if (actuallyMakeButtonWork != null)
            {
                // Maps the prompt type to the input the button simulates when tapped; types not
                // listed keep whatever InputsToFake[0] the prefab holds.
                switch (promptType)
                {
                    case (PromptType.eA_Button):
                        {
                            actuallyMakeButtonWork.InputsToFake[0] = UIFocusController.GenericInputs.InputsCountStart;
                            break;
                        }
                    case (PromptType.eStart_Button):
                        {
                            actuallyMakeButtonWork.InputsToFake[0] = UIFocusController.GenericInputs.Start;
                            break;
                        }
                    case (PromptType.eB_Button):
                        {
                            actuallyMakeButtonWork.InputsToFake[0] = UIFocusController.GenericInputs.Back;
                            break;
                        }
                    case (PromptType.eX_Button):
                        {
                            actuallyMakeButtonWork.InputsToFake[0] = UIFocusController.GenericInputs.Action1;
                            break;
                        }
                    case (PromptType.eY_Button):
                        {
                            actuallyMakeButtonWork.InputsToFake[0] = UIFocusController.GenericInputs.Action2;
                            break;
                        }
                    case (PromptType.eLB_Button):
                        {
                            actuallyMakeButtonWork.InputsToFake[0] = UIFocusController.GenericInputs.LeftBumper;
                            break;
                        }
                    case (PromptType.eRB_Button):
                        {
                            actuallyMakeButtonWork.InputsToFake[0] = UIFocusController.GenericInputs.RightBumper;
                            break;
                        }
                }
            }

            if (mobilePrompt.Sprite != null)
            {
                mobilePrompt.Type = promptType;
                mobilePrompt.Sprite.width = (int)mobilePrompt.Width;
                mobilePrompt.Sprite.height = (int)mobilePrompt.Height;
            }

            if (mobilePrompt.TextField != null)
            {
                mobilePrompt.TextField.text = promptString;
            }

            (buttonPrompt.GetComponent(typeof(Collider)) as BoxCollider).size = new Vector3(mobilePrompt.Width, mobilePrompt.Height, 1);

            // Added before the layout pass below, so the new prompt is measured and placed with
            // the others.
            _activePrompts.Add(buttonPromptGO);

            float width = 0.0f;
            foreach (GameObject promptObj in _activePrompts)
            {
                width += NGUIMath.CalculateRelativeWidgetBounds(promptObj.transform).size.x;
            }

            float delta = MobileDeltaBetweenButtonPrompts;

            // Background width is the sum of the prompt widths plus one gap between each pair of
            // neighbours. Example: prompts 100 and 120 wide with a gap of 20 give 100 + 120 + 1 *
            // 20 = 240.
            _primaryBackground.GetComponent<UISprite>().width = (int)(width + ((_activePrompts.Count - 1) * delta));

            // The first centre is the background centre, minus half the background width, plus
            // half the newest prompt's Width; each later prompt moves right by the previous
            // prompt's measured width plus the gap. With the numbers above, a background centre of
            // 0 and a Width of 120: -120 + 60 = -60 for the first prompt, then -60 + 100 + 20 = 60
            // for the second.
            float startX = _primaryBackground.GetComponent<UISprite>().CalculateBounds().center.x - _primaryBackground.GetComponent<UISprite>().width/2.0f + mobilePrompt.Width/2.0f;

            foreach (GameObject promptObj in _activePrompts)
            {
                promptObj.gameObject.transform.localPosition = new Vector3(startX, 0, 0);
                startX += NGUIMath.CalculateRelativeWidgetBounds(promptObj.transform).size.x + delta;
            }

            _buttonPromptsBar.GetComponent<UIPanel>().Refresh();

            // Disabling waits until after layout because SetPromptUsable looks for a container
            // child that is already in _activePrompts.
            if(disabledDefaults != null && disabledDefaults.Contains(promptType))
            {
                SetPromptUsable(promptType, false);
            }
        }

        /// <summary>
        /// Stops this manager's coroutines and forgets all three tracked lists; the bar object and
        /// its children are left as they are.
        /// </summary>
        public void HidePromptsBar()
        {
            StopAllCoroutines();

            _activeButtons = null;
            _activeButtonStates = null;
            _activePrompts = null;

        }

		public void ClearActiveButtons()
		{
			_activeButtons = null;
		}

        /// <summary>
        /// Deactivates, rather than destroys, the prompts of the current layout, then empties the
        /// list.
        /// </summary>
        public void RemoveAllPrompts()
        {
            if (_activePrompts != null)
            {
                foreach(GameObject go in _activePrompts)
                {
                    go.SetActive(false);
                }
                _activePrompts.Clear();
            }
        }

        /// <summary>
        /// Returns a copy of the saved screen list; the List constructor throws when nothing is
        /// saved, so call this after Set.
        /// </summary>
        public List<ButtonPrompt> GetCurrentScreenPrompts()
        {
            return new List<ButtonPrompt>(_activeButtons);
        }

        /// <summary>
        /// Copies _activeButtonStates the same way; the list exists only after SetPromptUsable has
        /// run while the bar was Shown.
        /// </summary>
        public List<PromptType> GetCurrentScreenPromptStates()
        {
            return new List<PromptType>(_activeButtonStates);
        }

        /// <summary>
        /// Deactivates the current prompts and drops the list reference, leaving the bar object in
        /// place.
        /// </summary>
        public void Destroy()
        {
            RemoveAllPrompts();
            _activePrompts = null;
        }

    }
}
