/*
 * Backs a game-options screen whose five text steppers are laid out one per row for vertical focus
 * navigation, and whose settings can also be stepped by horizontal swipes. GameOptionsVariables
 * holds the inspector-wired scene references and turns integer animation callbacks into typed
 * OnAnimationFinished events. GameOptionsView reads that component in ResolveAssets, and Init then
 * builds the navigation rows from the team-selection screen's current context, so ResolveAssets
 * must run before Init. Show subscribes the swipe and animation handlers and activates focus. Hide
 * unsubscribes, fires the "Outro" trigger, and defers base.Hide and OnLeft until the Outro
 * callback arrives. Other code fills and reads the steppers through eGameOptionsStepper ids.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GameFramework;

namespace Game
{
    /// <summary>
    /// Scene-side holder for the options screen; each property exposes its serialized field
    /// read-only, so the references can only be assigned in the inspector.
    /// </summary>
    public class GameOptionsVariables : MonoBehaviour
    {
        [SerializeField]
        private UITextStepper _rosterSizeStepper;
        public UITextStepper RosterSizeStepper
        {
            get { return _rosterSizeStepper; }
        }

        [SerializeField]
        private UITextStepper _gameLengthStepper;
        public UITextStepper GameLengthStepper
        {
            get { return _gameLengthStepper; }
        }

        [SerializeField]
        private UITextStepper _mercyRuleStepper;
        public UITextStepper MercyRuleStepper
        {
            get { return _mercyRuleStepper; }
        }

        [SerializeField]
        private UITextStepper _timeOfDayStepper;
        public UITextStepper TimeOfDayStepper
        {
            get { return _timeOfDayStepper; }
        }

        [SerializeField]
        private UITextStepper _controlSchemeStepper;
        public UITextStepper ControlSchemeStepper
        {
            get { return _controlSchemeStepper; }
        }

        [SerializeField]
        private UISwipeMonitor _rosterSizeSwipeMonitor;
        public UISwipeMonitor RosterSizeSwipeMonitor
        {
            get { return _rosterSizeSwipeMonitor; }
        }

        [SerializeField]
        private UISwipeMonitor _gameLengthSwipeMonitor;
        public UISwipeMonitor GameLengthSwipeMonitor
        {
            get { return _gameLengthSwipeMonitor; }
        }
        
        [SerializeField]
        private UISwipeMonitor _mercyRuleSwipeMonitor;
        public UISwipeMonitor MercyRuleSwipeMonitor
        {
            get { return _mercyRuleSwipeMonitor; }
        }

        [SerializeField]
        private UISwipeMonitor _timeOfDaySwipeMonitor;
        public UISwipeMonitor TimeOfDaySwipeMonitor
        {
            get { return _timeOfDaySwipeMonitor; }
        }

		/// <summary>
		/// Receives the button-prompt list built in UpdatePrompts and is cleared when prompts are
		/// hidden.
		/// </summary>
		[SerializeField]
		public OptionsHeader OptionsHeader;

		/// <summary>
		/// Initialised with an empty lambda so OnAnimationCallback can invoke the event without a
		/// null check even when nothing is subscribed.
		/// </summary>
		public event Action<eAnimationList> OnAnimationFinished = (a) => { };
		
		[SerializeField]
		private Animator _animationController;
		public Animator AnimationController
		{
			get { return _animationController; }
		}

        /// <summary>
        /// The int is cast straight to eAnimationList: 0 gives Intro and 1 gives Outro, and any
        /// other value passes through as an unnamed enum value that the view's switch ignores.
        /// </summary>
        public void OnAnimationCallback(int animationId)
        {
            OnAnimationFinished((eAnimationList)animationId);
        }

		/// <summary>
		/// Turned on in Show and turned off when the back input is accepted.
		/// </summary>
		public GameObject scrimObj;

        public enum eAnimationList
        {
            Intro,
            Outro
        }
    }

    public class GameOptionsView : UIScreenView
    {
        /// <summary>
        /// Assigned in ResolveAssets and set to null in Destroy, so any call after Destroy
        /// dereferences null.
        /// </summary>
        protected GameOptionsVariables _menuVariables;

        protected const float kFullAlpha = 1.0f;
        protected const float kLowAlpha = 0.5f;

        /// <summary>
        /// Rows of the vertical focus group; each inner list holds one stepper's GameObject, and
        /// Hide reads element 0 of every row.
        /// </summary>
        protected List<List<GameObject>> _optionsNav;
        
        public GameOptionsView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj)
            : base(uiScreenId, prefab, destObj)
        {
        }
        
        public override void Show()
        {
            base.Show();
			_menuVariables.scrimObj.SetActive(true);

			// Both flags are cleared so the DelayHide coroutine started by the next Hide waits for
			// a fresh Outro callback rather than a stale one.
			_outroAnimFinished = false;
			_introAnimFinished = false;

			// Removed before adding so repeated Shows keep a single handler on OnAnimationFinished;
			// it stays through Hide for the Outro callback and is removed in Destroy.
			_menuVariables.OnAnimationFinished -= OnAnimationFinished;
			_menuVariables.OnAnimationFinished += OnAnimationFinished;
            // These swipe subscriptions have no matching -= here and are removed only in Hide, so
            // every Show must be paired with a Hide or each handler will fire more than once per
            // swipe.
            _menuVariables.RosterSizeSwipeMonitor.OnSwipeStarted += OnSwipeStarted;
            _menuVariables.RosterSizeSwipeMonitor.OnSwipeEnded += OnSwipeEnded;
            _menuVariables.GameLengthSwipeMonitor.OnSwipeStarted += OnSwipeStarted;
            _menuVariables.GameLengthSwipeMonitor.OnSwipeEnded += OnSwipeEnded;
            _menuVariables.MercyRuleSwipeMonitor.OnSwipeStarted += OnSwipeStarted;
            _menuVariables.MercyRuleSwipeMonitor.OnSwipeEnded += OnSwipeEnded;
            _menuVariables.TimeOfDaySwipeMonitor.OnSwipeStarted += OnSwipeStarted;
            _menuVariables.TimeOfDaySwipeMonitor.OnSwipeEnded += OnSwipeEnded;

			// Focus loops vertically through the rows built in Init, for the primary device only.
			UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_optionsNav, PrimaryDevice, UINavigation.eLoopType.Vertical, UISound.SoundEvent.eGeneric, true);
			UIScreenViewMgr.Instance.FocusController.Activate();
			
			// Shows the back prompt and routes back input to OnBackInput until Hide removes the
			// listener.
			UpdatePrompts(true);
			AddInputBackListener(OnBackInput);
            
            OnEntered();
		}

		/// <summary>
		/// With true, it adds a new ButtonPrompt component to the variables GameObject on every
		/// call and hands a one-item back-button list to the header. With false, it only clears the
		/// header.
		/// </summary>
		public void UpdatePrompts( bool showPrompts )
		{
			if( showPrompts )
			{
				List<ButtonPrompt> promptList = new List<ButtonPrompt>();
				promptList.Add( _menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eB_Button, UILocalization.kPromptBack) );
				_menuVariables.OptionsHeader.Set( promptList );
			}
			else
			{
				_menuVariables.OptionsHeader.Clear();
			}
		}
        
        /// <summary>
        /// Input and swipe handlers are detached and focus is cleared right away, but the view is
        /// not actually hidden until the Outro animation reports completion through DelayHide.
        /// </summary>
        public override void Hide()
        {
            // Removes the focus callbacks from the first element of each row, which is the only
            // element each row holds.
            foreach (var group in _optionsNav)
            {
                UIEventDeviceListener.Get(group[0]).onItemFocused -= OnItemFocused;
                UIEventDeviceListener.Get(group[0]).onItemUnfocused -= OnItemUnfocused;
            }
			RemoveInputBackListener();
            _menuVariables.RosterSizeSwipeMonitor.OnSwipeStarted -= OnSwipeStarted;
            _menuVariables.RosterSizeSwipeMonitor.OnSwipeEnded -= OnSwipeEnded;
            _menuVariables.GameLengthSwipeMonitor.OnSwipeStarted -= OnSwipeStarted;
            _menuVariables.GameLengthSwipeMonitor.OnSwipeEnded -= OnSwipeEnded;
            _menuVariables.MercyRuleSwipeMonitor.OnSwipeStarted -= OnSwipeStarted;
            _menuVariables.MercyRuleSwipeMonitor.OnSwipeEnded -= OnSwipeEnded;
            _menuVariables.TimeOfDaySwipeMonitor.OnSwipeStarted -= OnSwipeStarted;
            _menuVariables.TimeOfDaySwipeMonitor.OnSwipeEnded -= OnSwipeEnded;

			// Focus is cleared before the group is reset so no stepper is left in a focused state.
			UIScreenViewMgr.Instance.FocusController.SetFocus(null, PrimaryDevice);
			UIScreenViewMgr.Instance.FocusController.ResetFocusGroup( PrimaryDevice );

			// The coroutine runs on the SimulationDataManager singleton; it polls
			// _outroAnimFinished, which Show cleared.
			ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(DelayHide());

			// Setting the trigger after the coroutine starts is still fine, because the coroutine
			// yields on its first check and only looks at the flag again on later frames.
			_menuVariables.AnimationController.SetTrigger("Outro");
        }

		/// <summary>
		/// Starting x position of the swipe in progress on each monitor, written by OnSwipeStarted
		/// and reset to 0 by OnSwipeEnded.
		/// </summary>
		float _rosterSizeSwipeCache = 0;
		float _gameLengthSwipeCache = 0;
		float _mercyRuleSwipeCache = 0;
		float _timeOfDaySwipeCache = 0;

		/// <summary>
		/// Matches the sender by instance ID against the four monitors and stores the swipe's
		/// starting x for that one; a monitor it does not recognise is ignored.
		/// </summary>
		public void OnSwipeStarted( UISwipeMonitor mntr, int swipeId, Vector2 swipePos )
		{
			if (mntr.GetInstanceID() == _menuVariables.RosterSizeSwipeMonitor.GetInstanceID() )
			{
				_rosterSizeSwipeCache = swipePos.x;
			}
			else if( mntr.GetInstanceID() == _menuVariables.GameLengthSwipeMonitor.GetInstanceID() )
			{
				_gameLengthSwipeCache = swipePos.x;
			}
			else if( mntr.GetInstanceID() == _menuVariables.MercyRuleSwipeMonitor.GetInstanceID() )
			{
				_mercyRuleSwipeCache = swipePos.x;
			}
			else if( mntr.GetInstanceID() == _menuVariables.TimeOfDaySwipeMonitor.GetInstanceID() )
			{
				_timeOfDaySwipeCache = swipePos.x;
			}
		}

		/// <summary>
		/// Compares the ending x with the cached starting x. For example, a start at 120 and an end
		/// at 300 steps to the next value, an end at 50 steps to the previous value, and an end at
		/// exactly 120 changes nothing. Only the roster-size branch also requires the matching Next
		/// or Prev indicator's BoxCollider to be enabled; the other three step unconditionally.
		/// </summary>
		public void OnSwipeEnded( UISwipeMonitor mntr, int swipeId, Vector2 swipePos )
		{
			if (mntr.GetInstanceID() == _menuVariables.RosterSizeSwipeMonitor.GetInstanceID() )
			{
				if ((swipePos.x > _rosterSizeSwipeCache) && _menuVariables.RosterSizeStepper.GetComponent<UITextStepper>().NextIndicator.GetComponent<BoxCollider>().enabled)
				{
					_menuVariables.RosterSizeStepper.GetComponent<UITextStepper>().ChangeValue(UIStepper.StepperEvent.eNext);
				}
				else if ((swipePos.x < _rosterSizeSwipeCache) && _menuVariables.RosterSizeStepper.GetComponent<UITextStepper>().PrevIndicator.GetComponent<BoxCollider>().enabled)
				{
					_menuVariables.RosterSizeStepper.GetComponent<UITextStepper>().ChangeValue(UIStepper.StepperEvent.ePrev);
				}

				// Resetting to 0 means an end event with no preceding start is compared against x
				// = 0.
				_rosterSizeSwipeCache = 0;
			}
			else if( mntr.GetInstanceID() == _menuVariables.GameLengthSwipeMonitor.GetInstanceID() )
			{
				if (swipePos.x > _gameLengthSwipeCache)
				{
					_menuVariables.GameLengthStepper.GetComponent<UITextStepper>().ChangeValue(UIStepper.StepperEvent.eNext);
				}
				else if (swipePos.x < _gameLengthSwipeCache)
				{
					_menuVariables.GameLengthStepper.GetComponent<UITextStepper>().ChangeValue(UIStepper.StepperEvent.ePrev);
				}

				_gameLengthSwipeCache = 0;
			}
			else if( mntr.GetInstanceID() == _menuVariables.MercyRuleSwipeMonitor.GetInstanceID() )
			{
				if (swipePos.x > _mercyRuleSwipeCache)
				{
					_menuVariables.MercyRuleStepper.GetComponent<UITextStepper>().ChangeValue(UIStepper.StepperEvent.eNext);
				}
				else if (swipePos.x < _mercyRuleSwipeCache)
				{
					_menuVariables.MercyRuleStepper.GetComponent<UITextStepper>().ChangeValue(UIStepper.StepperEvent.ePrev);
				}

				_mercyRuleSwipeCache = 0;
			}
			else if( mntr.GetInstanceID() == _menuVariables.TimeOfDaySwipeMonitor.GetInstanceID() )
			{
				if (swipePos.x > _timeOfDaySwipeCache)
				{
					_menuVariables.TimeOfDayStepper.GetComponent<UITextStepper>().ChangeValue(UIStepper.StepperEvent.eNext);
				}
				else if (swipePos.x < _timeOfDaySwipeCache)
				{
					_menuVariables.TimeOfDayStepper.GetComponent<UITextStepper>().ChangeValue(UIStepper.StepperEvent.ePrev);
				}

				_timeOfDaySwipeCache = 0;
			}
		}

		/// <summary>
		/// Checks once per frame until the Outro callback sets the flag, then completes the hide.
		/// If the Outro callback never arrives, the loop keeps yielding and base.Hide and OnLeft
		/// are never called.
		/// </summary>
		private IEnumerator DelayHide()
		{
			while(!_outroAnimFinished)
				yield return null;

			base.Hide();
			OnLeft();
		}

        /// <summary>
        /// Maps the back sound to eUnpause and builds _optionsNav from
        /// TeamSelectionViewInstance.ScreenState. In every case it calls OnItemUnFocused on the
        /// steppers other than the one in the first row, so only the first row starts out looking
        /// focused.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            _soundMap[UISound.SoundType.eBack] = UISound.SoundEvent.eUnpause;
            switch (UIScreenFactory.TeamSelectionViewInstance.ScreenState)
            {
                // Exhibition, ranked and friendly contexts get the same five rows as the default
                // case.
                case GameFlowContextMgr.ContextUid.eExhibitionModeContext:
                case GameFlowContextMgr.ContextUid.eRankedModeContext:
                case GameFlowContextMgr.ContextUid.eFriendlyModeContext:
                    _optionsNav = new List<List<GameObject>>
                            {
                                new List<GameObject>{_menuVariables.RosterSizeStepper.gameObject},
                                new List<GameObject>{_menuVariables.GameLengthStepper.gameObject},
                                new List<GameObject>{_menuVariables.MercyRuleStepper.gameObject},
                                new List<GameObject>{_menuVariables.TimeOfDayStepper.gameObject},
                                new List<GameObject>{_menuVariables.ControlSchemeStepper.gameObject},
                            };
                        _menuVariables.GameLengthStepper.OnItemUnFocused();
                        _menuVariables.MercyRuleStepper.OnItemUnFocused();
                        _menuVariables.TimeOfDayStepper.OnItemUnFocused();
                        _menuVariables.ControlSchemeStepper.OnItemUnFocused();
                    break;
                // Season, new-franchise and standalone post-season contexts drop game length from
                // navigation, leaving four rows starting at roster size.
                case GameFlowContextMgr.ContextUid.eSeasonModeContext:
                case GameFlowContextMgr.ContextUid.eNewFranchiseContext:
                case GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModeContext:
                    _optionsNav = new List<List<GameObject>>
                            {
                                new List<GameObject>{_menuVariables.RosterSizeStepper.gameObject},
                                new List<GameObject>{_menuVariables.MercyRuleStepper.gameObject},
                                new List<GameObject>{_menuVariables.TimeOfDayStepper.gameObject},
                                new List<GameObject>{_menuVariables.ControlSchemeStepper.gameObject},
                            };
                        _menuVariables.GameLengthStepper.OnItemUnFocused();
                        _menuVariables.MercyRuleStepper.OnItemUnFocused();
                        _menuVariables.TimeOfDayStepper.OnItemUnFocused();
                        _menuVariables.ControlSchemeStepper.OnItemUnFocused();
                    break;
                // These display contexts drop both roster size and game length, so mercy rule is
                // the first row and is the one stepper left unfocused.
                case GameFlowContextMgr.ContextUid.eFranchiseTeamSelectDisplayContext:
                case GameFlowContextMgr.ContextUid.eStandAlonePostSeasonSelectDisplayContext:
                 _optionsNav = new List<List<GameObject>>
                            {
                                new List<GameObject>{_menuVariables.MercyRuleStepper.gameObject},
                                new List<GameObject>{_menuVariables.TimeOfDayStepper.gameObject},
                                new List<GameObject>{_menuVariables.ControlSchemeStepper.gameObject},
                            };
                        _menuVariables.RosterSizeStepper.OnItemUnFocused();
                        _menuVariables.GameLengthStepper.OnItemUnFocused();
                        _menuVariables.TimeOfDayStepper.OnItemUnFocused();
                        _menuVariables.ControlSchemeStepper.OnItemUnFocused();
                    break;
                default:
                    _optionsNav = new List<List<GameObject>>
                            {
                                new List<GameObject>{_menuVariables.RosterSizeStepper.gameObject},
                                new List<GameObject>{_menuVariables.GameLengthStepper.gameObject},
                                new List<GameObject>{_menuVariables.MercyRuleStepper.gameObject},
                                new List<GameObject>{_menuVariables.TimeOfDayStepper.gameObject},
                                new List<GameObject>{_menuVariables.ControlSchemeStepper.gameObject},
                            };
                        _menuVariables.GameLengthStepper.OnItemUnFocused();
                        _menuVariables.MercyRuleStepper.OnItemUnFocused();
                        _menuVariables.TimeOfDayStepper.OnItemUnFocused();
                        _menuVariables.ControlSchemeStepper.OnItemUnFocused();
                    break;
            }

        }
        
        /// <summary>
        /// Forwards focus to the stepper on the item. Items without a UITextStepper are ignored;
        /// subclasses may override this.
        /// </summary>
        protected virtual void OnItemFocused(GameObject item, Device device)
        {
            UITextStepper stepper = item.GetComponent<UITextStepper>();
            if (stepper != null)
            {
                stepper.OnItemFocused();
            }
        }
        
        protected virtual void OnItemUnfocused(GameObject item, Device device)
        {
            UITextStepper stepper = item.GetComponent<UITextStepper>();
            if (stepper != null)
            {
                stepper.OnItemUnFocused();
            }
        }

        /// <summary>
        /// Must run before Init, Show and the stepper accessors, since they all dereference
        /// _menuVariables.
        /// </summary>
        protected override void ResolveAssets()
        {
            _menuVariables = this.uiObject.GetComponent<GameOptionsVariables>();
        }

        /// <summary>
        /// Acts only on the press (isDown) and only for the primary device. The scrim is turned off
        /// before OnBackSelected starts leaving the screen.
        /// </summary>
        void OnBackInput(bool isDown, Device device)
        {
            if (isDown && (device == PrimaryDevice))
            {
				_menuVariables.scrimObj.SetActive(false);
                OnBackSelected(null, true);
            }
        }

        /// <summary>
        /// Clears navigation and removes the animation handler that Show attached and Hide leaves
        /// in place for the Outro callback, then drops the variables reference before base.Destroy.
        /// </summary>
        public override void Destroy()
        {
            Reset();
            
            if (_optionsNav != null)
            {
                _optionsNav.Clear();
                _optionsNav = null;
            }
            
            if (_menuVariables != null)
            {
                _menuVariables.OnAnimationFinished -= OnAnimationFinished;
            }
            _menuVariables = null;

            base.Destroy();
        }

        /// <summary>
        /// The description is upper-cased (a null description throws), and looping is always turned
        /// on so stepping past either end wraps around.
        /// </summary>
        public void SetStepperData(GameOptionsComponent.eGameOptionsStepper stepperId, string description, CommonButtonData[] data)
        {
            UITextStepper stepper = GetStepper(stepperId);
            stepper.Description = description.ToUpper();
            stepper.Data = data;
            stepper.IsLooping = true;
        }

        /// <summary>
        /// Enables or disables every UIButton under the stepper's GameObject through
        /// SetOptionActive.
        /// </summary>
        public void SetStepperActive(GameOptionsComponent.eGameOptionsStepper stepperId, bool isEnabled)
        {
            SetOptionActive(GetStepper(stepperId).gameObject, isEnabled, false);
        }

        public void SetStepperValue(GameOptionsComponent.eGameOptionsStepper stepperId, int value)
        {
            GetStepper(stepperId).SetValue(value);
        }

        public int GetStepperValue(GameOptionsComponent.eGameOptionsStepper stepperId)
        {
            return GetStepper(stepperId).GetValue();
        }

        /// <summary>
        /// Returns null for an id not listed in the switch, and every caller dereferences the
        /// result, so such an id throws NullReferenceException.
        /// </summary>
        private UITextStepper GetStepper(GameOptionsComponent.eGameOptionsStepper stepperId)
        {
            UITextStepper stepper = null;
            switch (stepperId)
            {
                case GameOptionsComponent.eGameOptionsStepper.RosterSize:
                    stepper = _menuVariables.RosterSizeStepper;
                    break;
                case GameOptionsComponent.eGameOptionsStepper.GameLength:
                    stepper = _menuVariables.GameLengthStepper;
                    break;
                case GameOptionsComponent.eGameOptionsStepper.MercyRule:
                    stepper = _menuVariables.MercyRuleStepper;
                    break;
                case GameOptionsComponent.eGameOptionsStepper.TimeOfDay:
                    stepper = _menuVariables.TimeOfDayStepper;
                    break;
                case GameOptionsComponent.eGameOptionsStepper.ControlScheme:
                    stepper = _menuVariables.ControlSchemeStepper;
                    break;
            }
            return stepper;
        }

        #region Options Handling
        /// <summary>
        /// Applies isEnabled to every UIButton found on the object and its children.
        /// </summary>
        private void SetOptionActive(UnityEngine.GameObject go, bool isEnabled, bool isButton)
        {
            UIButton[] buttons = go.GetComponentsInChildren<UIButton>();
            foreach (UIButton button in buttons)
            {
                button.isEnabled = isEnabled;
            }
        }
        #endregion
        
        #region Animation Methods and Callback
        /// <summary>
        /// Set by OnAnimationFinished and cleared in Show; _outroAnimFinished is what DelayHide
        /// waits on.
        /// </summary>
        protected bool _introAnimFinished;
		protected bool _outroAnimFinished;

        /// <summary>
        /// On Outro, it restores the team-selection screen's prompts and releases DelayHide. On
        /// Intro, it only records completion; any other value falls through the switch.
        /// </summary>
        private void OnAnimationFinished(GameOptionsVariables.eAnimationList clip)
        {
            switch (clip)
            {
                case GameOptionsVariables.eAnimationList.Outro:
					UIScreenFactory.TeamSelectionViewInstance.RestorePrompts();
					_outroAnimFinished = true;
                    break;
                case GameOptionsVariables.eAnimationList.Intro:
                    _introAnimFinished = true;
                    break;
            }
        }
        #endregion
    }
}
