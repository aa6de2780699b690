/*
 * Drives the options screen. It decides which option rows can be navigated in the current context,
 * hooks focus, press, swipe and back-input handlers to the widgets held by an OptionsVariables
 * component, and maps stepper, slider and button ids onto those widgets for callers to read and
 * write. Every member that touches a widget reads _menuVariables, which ResolveAssets fills from
 * uiObject. Init builds the confirm navigation and the button map, and SetScreenState builds
 * _optionsNav, which Hide later walks to remove focus listeners. Show resets the animation flags
 * and subscribes handlers. Hide unsubscribes them, fires the Outro trigger and leaves the final
 * hide to a coroutine that waits for the Outro clip to report back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameFramework;

namespace Game
{
    public class OptionsView : UIScreenView
    {
        #region Defines

        protected const float kFullAlpha = 1f;
        protected const float kLowAlpha = 0.2f;

        #endregion

        #region Variables

        //Animation Controller
        protected bool _introAnimFinished;
        /// <summary>
        /// Set by OnAnimationFinished when the Intro or Outro clip reports. The intro flag gates
        /// back input and the outro flag releases DelayHide.
        /// </summary>
        protected bool _outroAnimFinished;

        /// <summary>
        /// Source of every widget this view touches. ResolveAssets sets it and Destroy clears it.
        /// </summary>
        protected OptionsVariables _menuVariables;

        //Navigation
        protected List<List<GameObject>> _optionsNav;
        /// <summary>
        /// Each row holds one object, so navigation runs vertically through single items. The
        /// confirm list is a single row holding Yes and No.
        /// </summary>
        protected List<List<GameObject>> _optionsConfirmNav;

        //Buttons
        protected Dictionary<GameObject, CommonButtonData> _buttonsInfos;

        /// <summary>
        /// Horizontal position, per swipe monitor, at which the current swipe started. OnSwipeEnded
        /// compares against it and then sets it back to 0.
        /// </summary>
        private float _favTeamSwipeCache;
        private float _fielderControlSwipeCache;
        private float _flyBallIndicatorSwipeCache;
        private float _difficultySwipeCache;

        protected OptionsComponent.eOptionButton _confirmOptionsType;

        #endregion

        #region Accessors

        /// <summary>
        /// Read-only access to the widget component so other code can reach the same widgets this
        /// view drives.
        /// </summary>
        public OptionsVariables MenuVariables { get { return _menuVariables; } }

        #endregion

        #region Constructor(s)

        public OptionsView(UIScreenID uiScreenId, Object prefab, GameObject destObj) : base(uiScreenId, prefab, destObj)
        {
        }

        #endregion

        #region UIScreenView

        public override void Show()
        {
            // show screen and focus controller
            base.Show();
            // Activates the shared focus controller before any focus group is set on it.
            UIScreenViewMgr.Instance.FocusController.Activate();

            // show scrim
            _menuVariables.scrimObj.SetActive(true);

            // hide confirm ui
            _menuVariables.OptionsConfirmDialog.SetActive(false);

            // Shows the header with a single back prompt.
            UpdatePrompts(true);

            //Animation
            _introAnimFinished = false;
            // Both flags are cleared before the animation event is subscribed, so a true left over
            // from an earlier show cannot let back input or DelayHide through early.
            _outroAnimFinished = false;
            // The Intro and Outro clips report through this event and set the flags.
            _menuVariables.OnAnimationFinished += OnAnimationFinished;
        
            // listen to swipe events
            _menuVariables.FavTeamSwipeMonitor.OnSwipeStarted += OnSwipeStarted;
            // Each monitor feeds the same two handlers, which tell the monitors apart by instance
            // id.
            _menuVariables.FavTeamSwipeMonitor.OnSwipeEnded += OnSwipeEnded;
            _menuVariables.FielderControllSwipeMonitor.OnSwipeStarted += OnSwipeStarted;
            _menuVariables.FielderControllSwipeMonitor.OnSwipeEnded += OnSwipeEnded;
            _menuVariables.FlyBallIndicatorSwipeMonitor.OnSwipeStarted += OnSwipeStarted;
            _menuVariables.FlyBallIndicatorSwipeMonitor.OnSwipeEnded += OnSwipeEnded;
            _menuVariables.DifficultySwipeMonitor.OnSwipeStarted += OnSwipeStarted;
            _menuVariables.DifficultySwipeMonitor.OnSwipeEnded += OnSwipeEnded;
        
            // listen to back button
            AddInputBackListener(OnBackInput);

            // OnEntered runs only after all listeners are in place.
            OnEntered();
        
            // Clears any pending PC trigger on the animator so it cannot fire during this showing.
            _menuVariables.AnimationController.ResetTrigger("PC");
        }

        /// <summary>
        /// Order matters here. Listeners and focus go first so the screen stops reacting to input,
        /// then the coroutine is started and the Outro trigger fired. The base hide runs only once
        /// the outro reports that it has finished.
        /// </summary>
        public override void Hide()
        {
            // remove button listeners
            if (_buttonsInfos != null)
            {
                // Detaches the press handler that SetButtonData added to each registered button.
                // The map itself stays filled until Reset clears it.
                using (Dictionary<GameObject, CommonButtonData>.KeyCollection.Enumerator enumerator = _buttonsInfos.Keys.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        GameObject objectCurrent = enumerator.Current;
                        UIEventDeviceListener.Get(objectCurrent).onItemPressed -= OnButtonSelect;
                    }
                }
            }
            // Walks the current _optionsNav, so SetScreenState must have built it before Hide
            // runs.
            RemoveStepperListeners();
            _menuVariables.FavTeamSwipeMonitor.OnSwipeStarted -= OnSwipeStarted;
            _menuVariables.FavTeamSwipeMonitor.OnSwipeEnded -= OnSwipeEnded;
            _menuVariables.FielderControllSwipeMonitor.OnSwipeStarted -= OnSwipeStarted;
            _menuVariables.FielderControllSwipeMonitor.OnSwipeEnded -= OnSwipeEnded;
            _menuVariables.FlyBallIndicatorSwipeMonitor.OnSwipeStarted -= OnSwipeStarted;
            _menuVariables.FlyBallIndicatorSwipeMonitor.OnSwipeEnded -= OnSwipeEnded;
            _menuVariables.DifficultySwipeMonitor.OnSwipeStarted -= OnSwipeStarted;
            _menuVariables.DifficultySwipeMonitor.OnSwipeEnded -= OnSwipeEnded;

            // hide screen and focus
            UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(PrimaryDevice);

            RemoveInputBackListener();

            // The coroutine is started on the SimulationDataManager singleton rather than on this
            // view.
            ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(DelayHide());

            // DelayHide keeps waiting until this clip reports Outro through OnAnimationFinished.
            _menuVariables.AnimationController.SetTrigger("Outro");
        }

        /// <summary>
        /// Records where a swipe starts on one of the four known monitors. Swipes from any other
        /// monitor are ignored.
        /// </summary>
        public void OnSwipeStarted(UISwipeMonitor mntr, int swipeId, Vector2 swipePos)
        {
            // cache swipe position
            if (mntr.GetInstanceID() == _menuVariables.FavTeamSwipeMonitor.GetInstanceID())
            {
                _favTeamSwipeCache = swipePos.x;
            }
            else if (mntr.GetInstanceID() == _menuVariables.FielderControllSwipeMonitor.GetInstanceID())
            {
                _fielderControlSwipeCache = swipePos.x;
            }
            else if (mntr.GetInstanceID() == _menuVariables.FlyBallIndicatorSwipeMonitor.GetInstanceID())
            {
                _flyBallIndicatorSwipeCache = swipePos.x;
            }
            else if (mntr.GetInstanceID() == _menuVariables.DifficultySwipeMonitor.GetInstanceID())
            {
                _difficultySwipeCache = swipePos.x;
            }
        }

        /// <summary>
        /// Turns a finished swipe into one stepper step. An end x greater than the cached start
        /// steps next, a smaller one steps previous, and an equal one does nothing. For example, a
        /// start of 100 and an end of 160 gives eNext.
        /// </summary>
        public void OnSwipeEnded(UISwipeMonitor mntr, int swipeId, Vector2 swipePos)
        {
            // change view based on details of swipe
            if (mntr.GetInstanceID() == _menuVariables.FavTeamSwipeMonitor.GetInstanceID())
            {
                // For the favorite-team stepper only, a step also needs the matching indicator's
                // BoxCollider to be enabled. A swipe toward a disabled side does nothing.
                if (swipePos.x > _favTeamSwipeCache && _menuVariables.FavoriteTeamStepper.GetComponent<UITextStepper>().NextIndicator.GetComponent<BoxCollider>().enabled)
                {
                    _menuVariables.FavoriteTeamStepper.GetComponent<UITextStepper>().ChangeValue(UIStepper.StepperEvent.eNext);
                }
                else if (swipePos.x < _favTeamSwipeCache && _menuVariables.FavoriteTeamStepper.GetComponent<UITextStepper>().PrevIndicator.GetComponent<BoxCollider>().enabled)
                {
                    _menuVariables.FavoriteTeamStepper.GetComponent<UITextStepper>().ChangeValue(UIStepper.StepperEvent.ePrev);
                }
                // Resetting the cache to 0 means the next comparison depends on a fresh
                // OnSwipeStarted call for this monitor.
                _favTeamSwipeCache = 0;
            }
            else if (mntr.GetInstanceID() == _menuVariables.FielderControllSwipeMonitor.GetInstanceID())
            {
                if (swipePos.x > _fielderControlSwipeCache)
                {
                    _menuVariables.FieldingControlTypeStepper.GetComponent<UITextStepper>().ChangeValue(UIStepper.StepperEvent.eNext);
                }
                else if (swipePos.x < _fielderControlSwipeCache)
                {
                    _menuVariables.FieldingControlTypeStepper.GetComponent<UITextStepper>().ChangeValue(UIStepper.StepperEvent.ePrev);
                }
                _fielderControlSwipeCache = 0;
            }
            else if (mntr.GetInstanceID() == _menuVariables.FlyBallIndicatorSwipeMonitor.GetInstanceID())
            {
                if (swipePos.x > _flyBallIndicatorSwipeCache)
                {
                    _menuVariables.FlyBallIndicatorStepper.GetComponent<UITextStepper>().ChangeValue(UIStepper.StepperEvent.eNext);
                }
                else if (swipePos.x < _flyBallIndicatorSwipeCache)
                {
                    _menuVariables.FlyBallIndicatorStepper.GetComponent<UITextStepper>().ChangeValue(UIStepper.StepperEvent.ePrev);
                }
                _flyBallIndicatorSwipeCache = 0;
            }
            else if (mntr.GetInstanceID() == _menuVariables.DifficultySwipeMonitor.GetInstanceID())
            {
                if (swipePos.x > _difficultySwipeCache)
                {
                    _menuVariables.CpuDifficultyStepper.GetComponent<UITextStepper>().ChangeValue(UIStepper.StepperEvent.eNext);
                }
                else if (swipePos.x < _difficultySwipeCache)
                {
                    _menuVariables.CpuDifficultyStepper.GetComponent<UITextStepper>().ChangeValue(UIStepper.StepperEvent.ePrev);
                }
                _difficultySwipeCache = 0;
            }
        }

        /// <summary>
        /// Passing true sets the header to a single back prompt on the B button. Passing false
        /// clears the header.
        /// </summary>
        public void UpdatePrompts(bool showPrompts)
        {
            if (showPrompts)
            {
	            // Each call with true adds a ButtonPrompt component to the variables object and
	            // initializes it with the back prompt text.
	            List<ButtonPrompt> buttonPrompts = new List<ButtonPrompt>
	            {
		            ((Component) _menuVariables).gameObject.AddComponent<ButtonPrompt>()
			            .Init(PromptType.eB_Button, UILocalization.kPromptBack)
	            };
	            _menuVariables.OptionsHeader.Set(buttonPrompts);
            }
            else
                _menuVariables.OptionsHeader.Clear();
        }

        #endregion

        #region Public Interface

        #region Animation

        /// <summary>
        /// Only the Intro and Outro clips change state. Any other clip value is ignored.
        /// </summary>
        private void OnAnimationFinished(OptionsVariables.eAnimationList clip)
        {
            switch (clip)
            {
                case OptionsVariables.eAnimationList.Intro:
                    _introAnimFinished = true;
                    break;

                case OptionsVariables.eAnimationList.Outro:
                    _outroAnimFinished = true;
                    break;
            }
        }

        /// <summary>
        /// Checks once per frame until the Outro clip has reported. It then hides the scrim, runs
        /// the base hide and calls OnLeft, in that order.
        /// </summary>
        private IEnumerator DelayHide()
        {
            while (!_outroAnimFinished)
            {
                yield return null;
            }

            _menuVariables.scrimObj.SetActive(false);

            base.Hide();
            OnLeft();
        }



        #endregion

        /// <summary>
        /// Sets up the parts of the view that do not depend on context. SetButtonData needs the
        /// button map created here.
        /// </summary>
        protected override void Init()
        {
            // The back sound is remapped to the unpause event for this screen.
            base.Init();

            // sound map overrides
            _soundMap[UISound.SoundType.eBack] = UISound.SoundEvent.eUnpause;

            // confirm navigation
            _optionsConfirmNav = new List<List<GameObject>>
            {
                new List<GameObject>
                {
                    // Yes and No share one row, so the confirm dialog navigates between them as a
                    // single horizontal pair.
                    _menuVariables.ConfirmYesButton,
                    _menuVariables.ConfirmNoButton
                }
            };

            _buttonsInfos = new Dictionary<GameObject, CommonButtonData>();

            // The PC options object starts hidden.
            _menuVariables.PCOptions.SetActive(false);
        }

        /// <summary>
        /// Detaches the press handlers, empties the button map and resets the three volume sliders.
        /// This lets SetButtonData register fresh data afterwards.
        /// </summary>
        protected override void Reset()
        {
            base.Reset();

            if (_buttonsInfos != null)
            {
                foreach (GameObject buttonObj in _buttonsInfos.Keys)
                {
                    UIEventDeviceListener.Get(buttonObj).onItemPressed -= OnButtonSelect;
                }
                _buttonsInfos.Clear();
            }
        
            // volume sliders
            _menuVariables.MusicVolume.Reset();
            _menuVariables.SfxVolume.Reset();
            _menuVariables.VoiceVolume.Reset();
        }

        public void ResetNavFocus()
        {
        }

        /// <summary>
        /// Hooks focus and unfocus handlers to the single object in each navigation row.
        /// RemoveStepperListeners walks the same list to undo this.
        /// </summary>
        private void SetStepperListeners()
        {
            int optionSteppersCount = _optionsNav.Count;
            for (int optionIdx = 0; optionIdx < optionSteppersCount; ++optionIdx)
            {
                var option = _optionsNav[optionIdx];
                UIEventDeviceListener.Get(option[0]).onItemFocused += OnItemFocused;
                UIEventDeviceListener.Get(option[0]).onItemUnfocused += OnItemUnfocused;
            }
        }

        /// <summary>
        /// Mirrors SetStepperListeners over the current _optionsNav.
        /// </summary>
        private void RemoveStepperListeners()
        {
            int optionSteppersCount = _optionsNav.Count;
            for (int optionIdx = 0; optionIdx < optionSteppersCount; ++optionIdx)
            {
                var option = _optionsNav[optionIdx];
                UIEventDeviceListener.Get(option[0]).onItemFocused -= OnItemFocused;
                UIEventDeviceListener.Get(option[0]).onItemUnfocused -= OnItemUnfocused;
            }
        }

        /// <summary>
        /// Takes the OptionsVariables component from the instantiated UI object. Everything else
        /// reads it through _menuVariables.
        /// </summary>
        protected override void ResolveAssets()
        {
            _menuVariables = uiObject.GetComponent<OptionsVariables>();
        }

        /// <summary>
        /// Reset runs first because it still needs _menuVariables and _buttonsInfos, which are
        /// nulled just after it.
        /// </summary>
        public override void Destroy()
        {
            //clean up
            Reset();

            _menuVariables = null;

            _buttonsInfos = null;

            if (_optionsNav != null)
                _optionsNav.Clear();
            _optionsNav = null;

            if (_optionsConfirmNav != null)
                _optionsConfirmNav.Clear();
            _optionsConfirmNav = null;

            base.Destroy();
        }

        /// <summary>
        /// Only a press on the primary device is handled, and only after the intro clip has
        /// finished, so back input is ignored while the screen animates in.
        /// </summary>
        protected void OnBackInput(bool isDown, Device device)
        {
            if (isDown && _introAnimFinished && device == PrimaryDevice)
            {
                OnBackSelected(null, true);
            }
        }

        public void HideScrim()
        {
            _menuVariables.scrimObj.SetActive(false);
        }

        /// <summary>
        /// Builds a new navigation list for the given context and sets it as the focus group. Rows
        /// are added top to bottom in screen order. On the main menu all 11 rows appear. In a
        /// ranked pause only the fielding scheme and the three volume rows remain, which is 4 rows.
        /// In a friendly pause the fielding type and CPU difficulty rows are added as well, which
        /// is 6 rows.
        /// </summary>
        public void SetScreenState(OptionsType state)
        {
            _optionsNav = new List<List<GameObject>>();

            // add navigation options
            // main menu only
            if (state == OptionsType.MainMenuOptions)
            {
                _optionsNav.Add(new List<GameObject> { _menuVariables.FavoriteTeamStepper.gameObject });
            }

            // main menu or pause-nonranked
            if (state == OptionsType.MainMenuOptions ||
                (state == OptionsType.PauseMenuOptions && ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Ranked))
            {
                // The fielding type row appears on the main menu, or in pause menu options when
                // the game mode is not Ranked.
                _optionsNav.Add(new List<GameObject> { _menuVariables.FieldingControlTypeStepper.gameObject });
            }

            // always
            _optionsNav.Add(new List<GameObject> { _menuVariables.FieldingControlSchemeStepper.gameObject });

            // main menu or neither friendly nor ranked
            if (state == OptionsType.MainMenuOptions ||
                (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Friendly &&
                 ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Ranked))
            {
                // These conditions check only the game mode, not the pause state. Any state other
                // than the main menu shows this row only outside Friendly and Ranked games.
                _optionsNav.Add(new List<GameObject> { _menuVariables.ViewControlSchemesButton.gameObject });
            }

            // main menu or neither friendly nor ranked
            if (state == OptionsType.MainMenuOptions ||
                (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Friendly &&
                 ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Ranked))
            {
                _optionsNav.Add(new List<GameObject> { _menuVariables.FlyBallIndicatorStepper.gameObject });
            }

            // main menu or nonranked
            if (state == OptionsType.MainMenuOptions || ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Ranked)
            {
                // The CPU difficulty row appears in any mode except Ranked, or always on the main
                // menu.
                _optionsNav.Add(new List<GameObject> { _menuVariables.CpuDifficultyStepper.gameObject });
            }

            // always
            _optionsNav.Add(new List<GameObject> { _menuVariables.MusicVolume.gameObject });
            _optionsNav.Add(new List<GameObject> { _menuVariables.SfxVolume.gameObject });
            _optionsNav.Add(new List<GameObject> { _menuVariables.VoiceVolume.gameObject });

            // main menu only
            if (state == OptionsType.MainMenuOptions)
            {
                // These two buttons are added as they are, without .gameObject.
                _optionsNav.Add(new List<GameObject> { _menuVariables.ResetOnboardingButton });
                _optionsNav.Add(new List<GameObject> { _menuVariables.CheckDownloadableRostersButton });
            }

            //register listeners
            SetStepperListeners();

            // set focus always
            UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_optionsNav, PrimaryDevice, UINavigation.eLoopType.Vertical, UISound.SoundEvent.eGeneric, false, false);

            // Called after the focus group is set.
            ResetNavFocus();
        }

        public void InitGameVersion()
        {
	        // Builds the version label from the localized prefix, then the version and changelist
	        // separated by a dot.
	        _menuVariables.VersionText.text = UILocalization.kGameVersion + ": " + ManagerSingleton<GlobalData>.Instance.GameRevisionInfo.Version + "." + ManagerSingleton<GlobalData>.Instance.GameRevisionInfo.Changelist;
        }

        #region Steppers

        /// <summary>
        /// Sets the stepper's label and choices and makes it loop. It starts inactive, and
        /// OnItemFocused turns it on once focus reaches it.
        /// </summary>
        public void SetStepperData(OptionsComponent.eOptionStepper stepperId, string description, CommonButtonData[] data)
        {
            UITextStepper stepper = GetStepper(stepperId);

            stepper.Description = description;
            stepper.Data = data;
            stepper.IsLooping = true;
            stepper.SetActive(false);
        }

        public void SetStepperValue(OptionsComponent.eOptionStepper stepperId, int value)
        {
            GetStepper(stepperId).SetValue(value);
        }

        public void SetStepperActive(OptionsComponent.eOptionStepper stepperId, bool isEnabled)
        {
            SetOptionActive(GetStepper(stepperId).gameObject, isEnabled);
        }

        /// <summary>
        /// The flag is passed to the stepper as it is, so whether the result is a stored value or
        /// the current index is decided there.
        /// </summary>
        public int GetStepperValue(OptionsComponent.eOptionStepper stepperId, bool getCurrentIndex = false)
        {
            return GetStepper(stepperId).GetValue(getCurrentIndex);
        }

        /// <summary>
        /// Maps a stepper id onto the matching widget. Ids not listed return null, and every caller
        /// here uses the result straight away, so only these five ids are valid. CountStart maps to
        /// the favorite team stepper.
        /// </summary>
        private UITextStepper GetStepper(OptionsComponent.eOptionStepper stepperId)
        {
            UITextStepper stepper = null;

            switch (stepperId)
            {
                case OptionsComponent.eOptionStepper.FieldingType:
                    stepper = _menuVariables.FieldingControlTypeStepper;
                    break;

                case OptionsComponent.eOptionStepper.FieldingScheme:
                    stepper = _menuVariables.FieldingControlSchemeStepper;
                    break;

                case OptionsComponent.eOptionStepper.FlyBallIndicator:
                    stepper = _menuVariables.FlyBallIndicatorStepper;
                    break;

                case OptionsComponent.eOptionStepper.CpuDifficulty:
                    stepper = _menuVariables.CpuDifficultyStepper;
                    break;

                case OptionsComponent.eOptionStepper.CountStart:
                    stepper = _menuVariables.FavoriteTeamStepper;
                    break;
            }

            return stepper;
        }
    
        #endregion
    
        #region Sliders

        /// <summary>
        /// Ids at or past CountEnd are ignored. Otherwise both handlers are added to the mapped
        /// slider.
        /// </summary>
        public void RegisterOnSliderValueChanged(OptionsComponent.eOptionSlider sliderId, UISettingSlider.ValueChanged onValueChanged, UISettingSlider.ValueChangeFinish onValueChangeFinish)
        {
            if (sliderId < OptionsComponent.eOptionSlider.CountEnd)
            {
                GetSlider(sliderId).OnValueChanged += onValueChanged;
                GetSlider(sliderId).OnValueChangeFinish += onValueChangeFinish;
            }
        }
        
        /// <summary>
        /// Same as the non-mobile register method, except that the finish handler goes on the inner
        /// slider's onDragFinished instead of OnValueChangeFinish.
        /// </summary>
        public void RegisterOnSliderValueChangedMobile(OptionsComponent.eOptionSlider sliderId, UISettingSlider.ValueChanged onValueChanged, UIProgressBar.OnDragFinished onValueChangeFinish)
        {
            if (sliderId < OptionsComponent.eOptionSlider.CountEnd)
            {
                GetSlider(sliderId).OnValueChanged += onValueChanged;
                GetSlider(sliderId).Slider.onDragFinished += onValueChangeFinish;
            }
        }

        /// <summary>
        /// Ids at or past CountEnd are ignored.
        /// </summary>
        public void RegisterOnStepperValueChanged(OptionsComponent.eOptionStepper stepperId, UIStepper.ValueChanged onValueChanged)
        {
            if (stepperId < OptionsComponent.eOptionStepper.CountEnd)
            {
                GetStepper(stepperId).OnValueChanged += onValueChanged;
            }
        }

        /// <summary>
        /// There is no range check here, so the id must be one that GetSlider maps.
        /// </summary>
        public void UnregisterOnSliderValueChanged(OptionsComponent.eOptionSlider sliderId, UISettingSlider.ValueChanged onValueChanged, UISettingSlider.ValueChangeFinish onValueChangeFinish)
        {
            GetSlider(sliderId).OnValueChanged -= onValueChanged;
            GetSlider(sliderId).OnValueChangeFinish -= onValueChangeFinish;
        }

        public void UnregisterOnSliderValueChangedMobile(OptionsComponent.eOptionSlider sliderId, UISettingSlider.ValueChanged onValueChanged, UIProgressBar.OnDragFinished onValueChangeFinish)
        {
            GetSlider(sliderId).OnValueChanged -= onValueChanged;
            GetSlider(sliderId).Slider.onDragFinished -= onValueChangeFinish;
        }

        public void UnregisterOnStepperValueChanged(OptionsComponent.eOptionStepper StepperId, UIStepper.ValueChanged onValueChanged)
        {
            GetStepper(StepperId).OnValueChanged -= onValueChanged;
        }

        public void SetSliderDescription(OptionsComponent.eOptionSlider sliderId, string description)
        {
            GetSlider(sliderId).Description = description;
        }

        public void SetSliderValue(OptionsComponent.eOptionSlider sliderId, float value)
        {
            GetSlider(sliderId).Value = value;
        }

        public void SetSliderActive(OptionsComponent.eOptionSlider sliderId, bool isEnabled)
        {
            SetOptionActive(GetSlider(sliderId).gameObject, isEnabled);
        }

        public float GetSliderValue(OptionsComponent.eOptionSlider sliderId)
        {
            return GetSlider(sliderId).Value;
        }

        /// <summary>
        /// Maps a slider id onto one of the three volume sliders. CountStart maps to MusicVolume,
        /// and any other id returns null.
        /// </summary>
        private UISettingSlider GetSlider(OptionsComponent.eOptionSlider sliderId)
        {
            UISettingSlider slider = null;

            switch (sliderId)
            {
                case OptionsComponent.eOptionSlider.CountStart:
                    slider = _menuVariables.MusicVolume;
                    break;

                case OptionsComponent.eOptionSlider.SfxVolume:
                    slider = _menuVariables.SfxVolume;
                    break;

                case OptionsComponent.eOptionSlider.VoiceVolume:
                    slider = _menuVariables.VoiceVolume;
                    break;
            }

            return slider;
        }
    
        #endregion

        #region Buttons

        /// <summary>
        /// Registers a button's data under its object, subscribes the press handler and writes the
        /// labels. Init must have created _buttonsInfos, and only the three listed ids map to a
        /// button.
        /// </summary>
        public void SetButtonData(OptionsComponent.eOptionButton buttonId, CommonButtonData data)
        {
            GameObject button = null;
            switch (buttonId)
            {
                case OptionsComponent.eOptionButton.CountStart:
                    button = _menuVariables.ResetOnboardingButton;
                    break;

                case OptionsComponent.eOptionButton.CheckDownloadableRosters:
                    button = _menuVariables.CheckDownloadableRostersButton;
                    break;

                case OptionsComponent.eOptionButton.ViewControllerScheme:
                    button = _menuVariables.ViewControlSchemesButton;
                    break;
            }

            // Setting by indexer replaces any data already stored for this button instead of
            // throwing on a duplicate key.
            _buttonsInfos[button] = data;

            UIEventDeviceListener.Get(button).onItemPressed += OnButtonSelect;

            // Only child labels named Description and DescriptionButton are filled. Other labels
            // are left as they are.
            UILabel[] children = button.GetComponentsInChildren<UILabel>();
            foreach (UILabel child in children)
            {
                if (child.name == "Description")
                {
                    child.text = data.Label;
                }
                else if (child.name == "DescriptionButton")
                {
                    child.text = data.LabelButton;
                }
            }
        }

        /// <summary>
        /// When a button is disabled while the primary device has it focused, ResetNavFocus is
        /// called before the button is disabled.
        /// </summary>
        public void SetButtonActive(OptionsComponent.eOptionButton buttonId, bool isEnabled)
        {
            // update button state
            if (!isEnabled && UIScreenViewMgr.Instance.FocusController.GetFocus(PrimaryDevice) == GetButton(buttonId))
            {
                ResetNavFocus();
            }

            SetOptionActive(GetButton(buttonId).gameObject, isEnabled);
        }

        /// <summary>
        /// Uses the same id-to-button mapping as SetButtonData, with null for unlisted ids.
        /// </summary>
        private GameObject GetButton(OptionsComponent.eOptionButton buttonId)
        {
            GameObject button = null;

            switch (buttonId)
            {
                case OptionsComponent.eOptionButton.CountStart:
                    button = _menuVariables.ResetOnboardingButton;
                    break;

                case OptionsComponent.eOptionButton.CheckDownloadableRosters:
                    button = _menuVariables.CheckDownloadableRostersButton;
                    break;

                case OptionsComponent.eOptionButton.ViewControllerScheme:
                    button = _menuVariables.ViewControlSchemesButton;
                    break;
            }

            return button;
        }
    #endregion

        /// <summary>
        /// Forwards the data stored for the pressed object. Only buttons registered through
        /// SetButtonData get this handler, so the key is present.
        /// </summary>
        protected void OnButtonSelect(GameObject source, Device device)
        {
            OnItemSelected(_buttonsInfos[source], device, false, false, true);
        }

        /// <summary>
        /// Sets isEnabled on every UIButton on the option object and on its children. This lets a
        /// compound widget such as a stepper enable or disable all its parts together.
        /// </summary>
        private void SetOptionActive(GameObject option, bool isEnabled)
        {
            UIButton[] uiButtons = option.GetComponents<UIButton>();
            int numUIButtons = uiButtons.Length;
            for (int uiButtonIdx = 0; uiButtonIdx < numUIButtons; ++uiButtonIdx)
            {
                uiButtons[uiButtonIdx].isEnabled = isEnabled;
            }
        
            UIButton[] buttons = option.GetComponentsInChildren<UIButton>();
            int numButtons = buttons.Length;
            for (int buttonIdx = 0; buttonIdx < numButtons; ++buttonIdx)
            {
                buttons[buttonIdx].isEnabled = isEnabled;
            }
        }

        /// <summary>
        /// A focused stepper is switched to active. The A prompt is usable only when the focused
        /// item is a button registered in _buttonsInfos.
        /// </summary>
        protected virtual void OnItemFocused(GameObject item, Device device)
        {
            UITextStepper stepper = item.GetComponent<UITextStepper>();
            if (stepper != null)
            {
                stepper.SetActive(true);
            }
        
            // prompt
            _menuVariables.OptionsHeader.SetPromptUsable(PromptType.eA_Button, _buttonsInfos.ContainsKey(item));
        }

        /// <summary>
        /// Reverses the stepper activation from OnItemFocused when focus leaves.
        /// </summary>
        protected virtual void OnItemUnfocused(GameObject item, Device device)
        {
            UITextStepper stepper = item.GetComponent<UITextStepper>();
            if (stepper != null)
            {
                stepper.SetActive(false);
            }
        }

        /// <summary>
        /// Restores the vertical, looping options focus group after another group has had focus.
        /// </summary>
        public void ReturnOptionsFocus()
        {
            UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_optionsNav, PrimaryDevice, UINavigation.eLoopType.Vertical, UISound.SoundEvent.eGeneric, false, false);
            ResetNavFocus();
        }

        /// <summary>
        /// The confirm group uses no looping and holds only Yes and No. Hiding the dialog returns
        /// focus to the options list.
        /// </summary>
        protected void SetConfirmFocus(bool showConfirm)
        {
            _menuVariables.OptionsConfirmDialog.SetActive(showConfirm);

            if (showConfirm)
            {
                UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_optionsConfirmNav, PrimaryDevice, UINavigation.eLoopType.None, UISound.SoundEvent.eGeneric, false, false);
            }
            else
            {
                UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_optionsNav, PrimaryDevice, UINavigation.eLoopType.Vertical, UISound.SoundEvent.eGeneric, false, false);
                ResetNavFocus();
            }
        }

        #endregion
    }
}
