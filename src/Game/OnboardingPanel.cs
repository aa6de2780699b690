/*
 * Shows tutorial prompts during a ball game in response to game-model events, and keeps a per-user
 * count of how often each prompt has been completed. Play reset, hit, catch, pitch, half-inning
 * and camera events either call ShowOnboarding with a trigger or call Deactivate. ShowOnboarding
 * picks the first item of that trigger whose 2-bit completion counter in the user's saved mask is
 * below its repeat limit, fills the labels and sets _mustShow. Update then fires the Intro
 * animation, whose callback sets _isActive, and then counts down the display time or waits for the
 * highlighted input before calling Deactivate. Deactivate plays Outro and bumps the item's
 * counter, and the Outro callback clears the current item so another can be shown.
 */
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

namespace Game
{
    [ExecuteInEditMode]
    public class OnboardingPanel : ManagerSingleton<OnboardingPanel>
    {
        /// <summary>
        /// Per-trigger setup. ItemIndexes index into OnboardingDataObj.OnboardingItems in the order
        /// they are tried. A smaller Priority lets this trigger replace a pending prompt, and
        /// ResetOnNewPlay makes OnPlayReset dismiss the prompt.
        /// </summary>
        [System.Serializable]
        public class TriggerItem
        {
            public int Priority;
            public bool ResetOnNewPlay;
            public List<int> ItemIndexes;
        };

        /// <summary>
        /// The names double as Animator trigger and state names through ToString, and their integer
        /// values are what OnAnimationCallback receives.
        /// </summary>
        private enum eAnimation
        {
            Intro,
            Outro,
        }

        /// <summary>
        /// Order matters: each trigger's completion bits start after two bits for every item of all
        /// earlier triggers, so inserting or reordering members shifts where saved progress is
        /// read.
        /// </summary>
        public enum eTrigger
        {
            FirstAtBat,
            SecondAtBat,
            ThirdAtBat,
            FirstUserBaserunnerOnFirstBase,
            FirstTimePitching,
            FirstTimePitchingWithOpponentOnFirstBase,
            FirstTimeFieldingAnOutfieldHit,
            FirstTimeFieldingAnInfieldHit,
            FirstTimePitcherVisuallyFatigued,
            FirstTimeLowStaminaPitcherAtBat,
            FirstTimeHittngToTheOutfieldWithNoRunnerOnBase,
            FirstTimePitchingWithAnOpponentBaserunnerOn1stOr2nd,

            /// <summary>
            /// Count is not a trigger; it sizes TriggerItems.
            /// </summary>
            Count,
        }

        private static readonly string kPadSpriteName = "XBONEController";
        /// <summary>
        /// A batting pitcher counts as low on stamina at or below one third of MaxStamina.
        /// </summary>
        private static readonly float kPitcherAtBatStaminaThreshold = 1.0f / 3.0f;
        /// <summary>
        /// An UntilPerformed prompt dismissed without its input is marked completed once its
        /// unperformed-dismissal slot reaches this value.
        /// </summary>
        private static readonly int kUntilPerformedMaxDisplay = 3;

        public OnboardingData OnboardingDataObj;
        public UISprite PadImage;
        public UILabel Title;
        public UILabel Description;
        public GameObject PS4Buttons;
        public GameObject XBoxOneButtons;

        /// <summary>
        /// Indexed by (int)eTrigger. Every entry needs a non-null ItemIndexes list, because
        /// GetNonCompletedOnboardingItem reads the item count of every entry before the requested
        /// one.
        /// </summary>
        public TriggerItem[] TriggerItems = new TriggerItem[(int)eTrigger.Count];

        /// <summary>
        /// Set by ShowOnboarding and cleared by the next Update when it starts the Intro; while it
        /// is set, a trigger with a smaller Priority may still replace the pending item.
        /// </summary>
        private bool _mustShow;
        private UISprite[]  _buttonHighlightSprites;
        private Animator _animator;
        /// <summary>
        /// Name of the animation that OnEnable replays; set to Intro when a prompt starts and
        /// emptied when it closes.
        /// </summary>
        private string _currentAnimation = string.Empty;
        private OnboardingData.OnboardingItem _currentOnboarding;
        /// <summary>
        /// Bit position of the current item's 2-bit counter within the completion masks, as found
        /// by GetNonCompletedOnboardingItem.
        /// </summary>
        private int _currentOnboardingMaskOffset;
        private int _currentOnboardingPriority;
        private bool _currentOnboardingReset;
        /// <summary>
        /// Seconds left before a timed prompt closes, or the minimum time an UntilPerformed prompt
        /// stays up; it only counts down while _isActive.
        /// </summary>
        private float _timeRemaining;
        /// <summary>
        /// True from the Intro animation callback until Deactivate; Update only counts down and
        /// Deactivate only acts while it is set.
        /// </summary>
        private bool _isActive;
        /// <summary>
        /// Number of batters the main user has sent up in the current half inning.
        /// </summary>
        private int _batterCount;
        private bool _isPerformed;
        /// <summary>
        /// Count of unperformed dismissals, using the same 2-bit slots as the saved masks; it lives
        /// on this component, not in the user's progress.
        /// </summary>
        private long _untilCompletionCurrentlyDisplayedNumber;

        /// <summary>
        /// Subscribes to model and camera events when those managers exist. DoDestroy removes the
        /// same handlers, so any handler added here must also be removed there.
        /// </summary>
        protected override void Init()
        {
            base.Init();

            PadImage.spriteName = kPadSpriteName;

            _mustShow = false;
            _isActive = false;
            _currentOnboardingReset = false;
            _batterCount = 0;
            _animator = GetComponent<Animator>();

            if (ManagerSingleton<BallGameModel>.Instance != null)
            {
                ManagerSingleton<BallGameModel>.Instance.OnPlayReset += OnPlayReset;
                ManagerSingleton<BallGameModel>.Instance.OnBallHit += OnBallHit;
                ManagerSingleton<BallGameModel>.Instance.OnBallCaught += OnBallCaught;
                ManagerSingleton<BallGameModel>.Instance.OnPitch += OnPitch;
                ManagerSingleton<BallGameModel>.Instance.OnHalfInningOver += OnHalfInningOver;
            }

            if (ManagerSingleton<CameraManager>.Instance != null)
            {
                ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged += OnCameraModeChanged;
            }
            
            _buttonHighlightSprites = null;
        }

        /// <summary>
        /// Replays the last triggered animation, so a panel re-enabled while a prompt is up comes
        /// back in that state; it uses the _animator fetched in Init.
        /// </summary>
        protected virtual void OnEnable()
        {
            if (_currentAnimation != null &&
                _currentAnimation.Length > 0)
            {
                _animator.Play(_currentAnimation);
            }
        }

        protected override void DoDestroy()
        {
            base.DoDestroy();

            if (ManagerSingleton<BallGameModel>.Instance != null)
            {
                ManagerSingleton<BallGameModel>.Instance.OnPlayReset -= OnPlayReset;
                ManagerSingleton<BallGameModel>.Instance.OnBallHit -= OnBallHit;
                ManagerSingleton<BallGameModel>.Instance.OnBallCaught -= OnBallCaught;
                ManagerSingleton<BallGameModel>.Instance.OnPitch -= OnPitch;
                ManagerSingleton<BallGameModel>.Instance.OnHalfInningOver -= OnHalfInningOver;
            }

            if (ManagerSingleton<CameraManager>.Instance != null)
            {
                ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged -= OnCameraModeChanged;
            }
        }

        /// <summary>
        /// A new prompt is taken only when none is current, or when the current one has not started
        /// its Intro yet and the new trigger has a smaller Priority value. A prompt already on
        /// screen is never replaced here. With priority 5 pending, a trigger with priority 2
        /// replaces it and one with priority 5 does not.
        /// </summary>
        public void ShowOnboarding(eTrigger trigger)
        {
            if (_currentOnboarding == null ||
                (_mustShow &&
                 _currentOnboardingPriority > TriggerItems[(int)trigger].Priority))
            {
                int offsetMaskOffset;
                OnboardingData.OnboardingItem onboarding = GetNonCompletedOnboardingItem(trigger,
                                                                                         out offsetMaskOffset);

                if (onboarding != null)
                {
                    // Priority and ResetOnNewPlay are copied from the winning trigger, so later
                    // priority checks and OnPlayReset use its settings.
                    _currentOnboarding = onboarding;
                    _currentOnboardingMaskOffset = offsetMaskOffset;
                    _currentOnboardingPriority = TriggerItems[(int)trigger].Priority;
                    _currentOnboardingReset = TriggerItems[(int)trigger].ResetOnNewPlay;

                    Title.text = Localization.Get(_currentOnboarding.Title);
                    SetDescriptionText();

                    if (_currentOnboarding.Duration != OnboardingData.eDuration.UntilPerformed)
                    {
                        // Timed durations use the enum member's integer value as seconds; a member
                        // whose value is 5 keeps the prompt up for 5 seconds after the Intro
                        // finishes.
                        _timeRemaining = (int)_currentOnboarding.Duration;
                    }
                    else
                    {
                        // The flag is cleared so an earlier item's input does not count, and the
                        // prompt stays at least 2 seconds even if the input comes at once.
                        _isPerformed = false;
                        _timeRemaining = 2.0f;
                    }

                    _mustShow = true;
                }
            }
        }

        private void Update()
        {
            // To prevent Start() from showing a trigger when its Awake() hasn't been called yet
            // (OnPlayReset is also not called in the right order ... apparently...),
            // show onboardings here.
            if (_mustShow)
            {
                // The name is stored so OnEnable can replay it, and the trigger is sent only once
                // because _mustShow is cleared right after.
                _currentAnimation = eAnimation.Intro.ToString();
                _animator.SetTrigger(_currentAnimation);
                _mustShow = false;
            }
            else if (_isActive &&
                     _currentOnboarding != null)
            {
                // Decrease time remaining if positive
                if (_timeRemaining >= 0.0f)
                {
                    _timeRemaining -= Time.deltaTime;
                }

                // If the animation trigger was told to stay until performed
                if (_currentOnboarding.Duration == OnboardingData.eDuration.UntilPerformed)
                {
                    // Check for input
                    if (!_isPerformed)
                    {
                        // HandleInput is polled each frame until it reports the input; after that
                        // the flag stays set for this prompt.
                        HandleInput();
                    }

                    // Deactivate when performed & time is up
                    if (_isPerformed && _timeRemaining <= 0.0f)
                    {
                        // Both conditions are needed: an early input still leaves the prompt up
                        // for the rest of its minimum time.
                        Deactivate();
                    }
                }
                // Else, deactivate when time is up
                else if (_timeRemaining <= 0.0f)
                {
                    Deactivate();
                }
            }
        }

        /// <summary>
        /// Sets _isPerformed from this frame's input for the button set the current item highlights
        /// under the active control scheme. Sets are matched exactly as combined flags, so a
        /// combination with no case leaves _isPerformed unchanged. Stick checks compare against the
        /// joystick dead zone, and combined cases need the stick direction and the button press on
        /// the same frame.
        /// </summary>
        private void HandleInput()
        {
            GameFramework.Device device = (GameFramework.Device)ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device;

            UIButtonPrompts.PromptType buttons;
            if (ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.FieldingControlScheme == eFielderControlScheme.Classic)
            {
                buttons = _currentOnboarding.HighlightedButtons;
            }
            else
            {
                buttons = _currentOnboarding.ModernHighlightedButtons;
            }

            switch (buttons)
            {
                // Left Thumbstick/DPad
                case UIButtonPrompts.PromptType.eThumbstick | UIButtonPrompts.PromptType.eDPad:
                    // Any direction counts, measured by the length of the input vector.
                    _isPerformed = InputUtils.GetInputDirection((int)device).magnitude >= InputUtils.kJoystickDeadZone;
                    break;

                // A
                case UIButtonPrompts.PromptType.eA_Button:
                    _isPerformed = InputManagerAbstractionLayer.Instance.GetButtonDown(InputUtils.GetInputName(InputUtils.eInput.UI_Select, (int)device));
                    break;

                // B
                case UIButtonPrompts.PromptType.eB_Button:
                    _isPerformed = InputManagerAbstractionLayer.Instance.GetButtonDown(InputUtils.GetInputName(InputUtils.eInput.UI_Back, (int)device));
                    break;

                // Y
                case UIButtonPrompts.PromptType.eY_Button:
                    _isPerformed = InputManagerAbstractionLayer.Instance.GetButtonDown(InputUtils.GetInputName(InputUtils.eInput.UI_Action2, (int)device));
                    break;

                // LB
                case UIButtonPrompts.PromptType.eLB_Button:
                    _isPerformed = InputManagerAbstractionLayer.Instance.GetButtonDown(InputUtils.GetInputName(InputUtils.eInput.UI_LeftBumper, (int)device));
                    break;

                // RB
                case UIButtonPrompts.PromptType.eRB_Button:
                    _isPerformed = InputManagerAbstractionLayer.Instance.GetButtonDown(InputUtils.GetInputName(InputUtils.eInput.UI_RightBumper, (int)device));
                    break;

                // X/DPad Left/Right
                case UIButtonPrompts.PromptType.eThumbstick_LeftRight | UIButtonPrompts.PromptType.eDPad_LeftRight:
                    // Only the horizontal part counts, in either direction.
                    _isPerformed = Mathf.Abs(InputUtils.GetInputDirection((int)device).x) >= InputUtils.kJoystickDeadZone;
                    break;

                // A + Thumbstick/DPad Down
                case UIButtonPrompts.PromptType.eA_Button | UIButtonPrompts.PromptType.eThumbstick_Down | UIButtonPrompts.PromptType.eDPad_Down:
                    // Down means y at or below minus the dead zone, and the press must come on a
                    // frame when the stick is held that way.
                    _isPerformed = InputUtils.GetInputDirection((int)device).y <= -InputUtils.kJoystickDeadZone;
                    _isPerformed &= InputManagerAbstractionLayer.Instance.GetButtonDown(InputUtils.GetInputName(InputUtils.eInput.UI_Select, (int)device));
                    break;

                // A + Thumbstick/DPad Up
                case UIButtonPrompts.PromptType.eA_Button | UIButtonPrompts.PromptType.eThumbstick_Up | UIButtonPrompts.PromptType.eDPad_Up:
                    _isPerformed = InputUtils.GetInputDirection((int)device).y >= InputUtils.kJoystickDeadZone;
                    _isPerformed &= InputManagerAbstractionLayer.Instance.GetButtonDown(InputUtils.GetInputName(InputUtils.eInput.UI_Select, (int)device));
                    break;

                // A + Thumbstick/DPad Right
                case UIButtonPrompts.PromptType.eA_Button | UIButtonPrompts.PromptType.eThumbstick_Right | UIButtonPrompts.PromptType.eDPad_Right:
                    _isPerformed = InputUtils.GetInputDirection((int)device).x >= InputUtils.kJoystickDeadZone;
                    _isPerformed &= InputManagerAbstractionLayer.Instance.GetButtonDown(InputUtils.GetInputName(InputUtils.eInput.UI_Select, (int)device));
                    break;

                // X + Thumbstick/DPad Right
                case UIButtonPrompts.PromptType.eX_Button | UIButtonPrompts.PromptType.eThumbstick_Right | UIButtonPrompts.PromptType.eDPad_Right:
                    _isPerformed = InputUtils.GetInputDirection((int)device).x >= InputUtils.kJoystickDeadZone;
                    _isPerformed &= InputManagerAbstractionLayer.Instance.GetButtonDown(InputUtils.GetInputName(InputUtils.eInput.UI_Action1, (int)device));
                    break;

                // A + Thumbstick/DPad Left/Right
                case UIButtonPrompts.PromptType.eA_Button | UIButtonPrompts.PromptType.eThumbstick_LeftRight | UIButtonPrompts.PromptType.eDPad_LeftRight:
                    // For the pitch selection screen, we don't want to take A into consideration.
                    if (_currentOnboarding.CheckAfterPitch)
                    {
                        // For CheckAfterPitch items the sideways stick counts only once the ball
                        // has pitch data, and no button is needed; before that _isPerformed is
                        // left as it is.
                        if (ManagerSingleton<BallGameModel>.Instance.Baseball.PitchData != null)
                        {
                            _isPerformed = Mathf.Abs(InputUtils.GetInputDirection((int)device).x) >= InputUtils.kJoystickDeadZone;
                        }
                    }
                    else
                    {
                        _isPerformed = Mathf.Abs(InputUtils.GetInputDirection((int)device).x) >= InputUtils.kJoystickDeadZone;
                        _isPerformed &= InputManagerAbstractionLayer.Instance.GetButtonDown(InputUtils.GetInputName(InputUtils.eInput.UI_Select, (int)device));
                    }
                    break;
            }
        }

        // Called from an animation trigger frame
        public void OnAnimationCallback(int animationId)
        {
            // The Intro event starts the countdown and input checks in Update. The Outro event
            // releases the current item, and only then can ShowOnboarding accept a new one.
            switch ((eAnimation)animationId)
            {
                case eAnimation.Intro:
                    _isActive = true;
                    break;
                case eAnimation.Outro:
                    _currentOnboarding = null;
                    break;
            }
        }

        /// <summary>
        /// Acts only after the Intro has finished, so a call for a pending or already closed prompt
        /// does nothing, and the item stays current until the Outro callback. For items with a
        /// finite Repeat, completion is recorded at once for timed items or performed inputs, and
        /// otherwise after kUntilPerformedMaxDisplay unperformed dismissals.
        /// </summary>
        private void Deactivate()
        {
            if (_isActive)
            {
                _isActive = false;
                _currentOnboardingReset = false;
                _currentAnimation = string.Empty;
                _animator.SetTrigger(eAnimation.Outro.ToString());

                if (_currentOnboarding != null &&
                    _currentOnboarding.Repeat != OnboardingData.eRepeat.Always)
                {
                    // Complete the onboarding immediately if it must not be performed
                    if (_currentOnboarding.Duration != OnboardingData.eDuration.UntilPerformed)
                    {
                        CompleteOnboarding();
                    }
                    // Or if performed
                    else if (_isPerformed)
                    {
                        CompleteOnboarding();
                    }
                    // Else, add to the currently displayed until performed
                    else
                    {
                        // Adds one to the item's 2-bit slot; at offset 4 this adds 16, and after
                        // three unperformed dismissals the slot holds 3.
                        _untilCompletionCurrentlyDisplayedNumber += 1L << (_currentOnboardingMaskOffset % 64);

                        // And check the maximum number of displayed times
                        if (((_untilCompletionCurrentlyDisplayedNumber & (3L << _currentOnboardingMaskOffset)) >> _currentOnboardingMaskOffset) >= kUntilPerformedMaxDisplay)
                        {
                            CompleteOnboarding();
                        }
                    }
                }
            }
        }

        private OnboardingData.OnboardingItem GetNonCompletedOnboardingItem(eTrigger trigger, out int requestedOnboardingMaskOffset)
        {
            // The mask is 64bits to prevent overflow when there many onboarding triggers;
            // We need 2bits/trigger, so many onboardings, which guarantee overflow
            // 8 bytes / 2bit = 32 triggers max for each mask
            int bitCounter = 0;
            OnboardingData.OnboardingItem requestedOnboarding = null;

            // The classic and modern control schemes keep separate saved masks; the one for the
            // user's current scheme is read.
            long currentCompletion;
            if (ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.FieldingControlScheme == eFielderControlScheme.Classic)
            {
                currentCompletion = (long)ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.OnboardingCompletion;
            }
            else
            {
                currentCompletion = (long)ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.OnboardingModernCompletion;
            }

            // Each item of every earlier trigger owns two bits, so this trigger's first slot
            // starts at twice their total item count. If triggers 0 and 1 list 2 and 1 items,
            // trigger 2 starts at bit 6.
            for (int triggerIndex = 0; triggerIndex < (int)trigger; ++triggerIndex)
            {
                bitCounter += TriggerItems[triggerIndex].ItemIndexes.Count;
            }
            bitCounter *= 2;

            List<int> itemIndexes = TriggerItems[(int)trigger].ItemIndexes;
            requestedOnboardingMaskOffset = 0;

            // Items are tried in list order, and each item that is used up moves on two bits. The
            // first item that always repeats, or whose counter is below its Repeat value, is
            // returned with its offset; a Repeat worth 2 passes at counts 0 and 1. If none
            // qualifies, the result is null with offset 0.
            for (int itemIndex = 0; itemIndex < itemIndexes.Count; ++itemIndex)
            {
                OnboardingData.OnboardingItem onboarding = OnboardingDataObj.OnboardingItems[itemIndexes[itemIndex]];

                // If it's not repetitive, or the counter hasn't exceeded the trigger repeat number:
                if (onboarding.Repeat == OnboardingData.eRepeat.Always ||
                    ((currentCompletion & (3L << bitCounter)) >> bitCounter) < (int)onboarding.Repeat)
                {
                    requestedOnboarding = OnboardingDataObj.OnboardingItems[itemIndexes[itemIndex]];
                    requestedOnboardingMaskOffset = bitCounter;
                    break;
                }
                else
                {
                    bitCounter += 2;
                }
            }

            return requestedOnboarding;
        }

        /// <summary>
        /// Adds one to the current item's 2-bit counter in the saved progress. Items whose classic
        /// and modern descriptions use the same key count in both masks; the others count only in
        /// the mask of the active scheme.
        /// </summary>
        private void CompleteOnboarding()
        {
            if (_currentOnboarding.Description == _currentOnboarding.ModernDescription)
            {
                // Add to both completions
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.OnboardingCompletion += 1L << _currentOnboardingMaskOffset;
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.OnboardingModernCompletion += 1L << _currentOnboardingMaskOffset;
            }
            else if (ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.FieldingControlScheme == eFielderControlScheme.Classic)
            {
                // Add to OnboardingCompletion
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.OnboardingCompletion += 1L << _currentOnboardingMaskOffset;
            }
            else
            {
                // Add to OnboardingModernCompletion
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.OnboardingModernCompletion += 1L << _currentOnboardingMaskOffset;
            }
        }

        /// <summary>
        /// Re-checks the current prompt after a control scheme change. If the new scheme's mask
        /// already shows the item at its Repeat limit, the prompt is dropped with no Outro and
        /// nothing recorded. Otherwise the description and highlights are redrawn for the new
        /// scheme.
        /// </summary>
        public void ResetControlScheme()
        {
            // Check if the onboarding was performed to its maximum
            if (_currentOnboarding != null &&
                _currentOnboarding.Repeat != OnboardingData.eRepeat.Always)
            {
                long currentCompletion;
                if (ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.FieldingControlScheme == eFielderControlScheme.Classic)
                {
                    currentCompletion = (long)ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.OnboardingCompletion;
                }
                else
                {
                    currentCompletion = (long)ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.OnboardingModernCompletion;
                }

                if (((currentCompletion & (3L << _currentOnboardingMaskOffset)) >> _currentOnboardingMaskOffset) >= (int)_currentOnboarding.Repeat)
                {
                    _currentOnboarding = null;
                    _isActive = false;
                    _currentAnimation = string.Empty;
                }
            }

            SetDescriptionText();
        }

        /// <summary>
        /// Fills the description and toggles highlight sprites from the active scheme's button
        /// flags. Sprite i is shown when bit i (value 1 &lt;&lt; i) is set, so flags worth 5 light
        /// sprites 0 and 2. The pad image shows only if any flag is set, and missing highlight
        /// sprites are skipped.
        /// </summary>
        private void SetDescriptionText()
        {
            if (_currentOnboarding != null)
            {
                // The loop checks one bit for each PromptType member.
                int eValueCount = System.Enum.GetValues(typeof(UIButtonPrompts.PromptType)).Length;

                if (ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.FieldingControlScheme == eFielderControlScheme.Classic)
                {
                    Description.text = Localization.Get(_currentOnboarding.Description);

                    for (int buttonIter = 0, bitOffset = 1; buttonIter < eValueCount; ++buttonIter, bitOffset *= 2)
                    {
                        if ((_buttonHighlightSprites != null && _buttonHighlightSprites[buttonIter] != null))
                        {
                            // Enable highlights for the buttons that use the "old" description
                            if (((int)_currentOnboarding.HighlightedButtons & bitOffset) > 0)
                            {
                                _buttonHighlightSprites[buttonIter].gameObject.SetActive(true);
                            }
                            else
                            {
                                _buttonHighlightSprites[buttonIter].gameObject.SetActive(false);
                            }
                        }
                    }

                    PadImage.gameObject.SetActive((int)_currentOnboarding.HighlightedButtons > 0);
                }
                else
                {
                    Description.text = Localization.Get(_currentOnboarding.ModernDescription);

                    for (int buttonIter = 0, bitOffset = 1; buttonIter < eValueCount; ++buttonIter, bitOffset *= 2)
                    {
                        if ((_buttonHighlightSprites != null && _buttonHighlightSprites[buttonIter] != null))
                        {
                            // Enable highlights for the buttons that use the "new" description
                            if (((int)_currentOnboarding.ModernHighlightedButtons & bitOffset) > 0)
                            {
                                _buttonHighlightSprites[buttonIter].gameObject.SetActive(true);
                            }
                            else
                            {
                                _buttonHighlightSprites[buttonIter].gameObject.SetActive(false);
                            }
                        }
                    }

                    PadImage.gameObject.SetActive((int)_currentOnboarding.ModernHighlightedButtons > 0);
                }
            }
        }

        /// <summary>
        /// Runs at the start of each play. It dismisses a ResetOnNewPlay prompt, then offers
        /// batting triggers when the main user is on offense and pitching triggers otherwise.
        /// Several ShowOnboarding calls can fire in one reset, and a pending prompt is replaced
        /// only by a smaller Priority value, so Priority picks the one shown and the earliest call
        /// wins ties.
        /// </summary>
        private void OnPlayReset(bool newHalfInning, bool newBatter)
        {
            if (_currentOnboardingReset)
            {
                Deactivate();
            }

            if (ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserOffense().IsMainUser)    // First batter
            {
                if (newHalfInning)
                {
                    // Counting restarts each half inning, so SecondAtBat and ThirdAtBat mean the
                    // main user's second and third batter of that half inning.
                    _batterCount = 0;
                }

                if (newBatter)
                {
                    ++_batterCount;
                }

                // FirstAtBat is offered on every reset; its completion counter decides whether it
                // still shows.
                ShowOnboarding(eTrigger.FirstAtBat);

                if (_batterCount > 1)   // Second batter
                {
                    ShowOnboarding(eTrigger.SecondAtBat);
                }

                if (_batterCount > 2)  // Third batter
                {
                    ShowOnboarding(eTrigger.ThirdAtBat);
                }

                if (ManagerSingleton<BallGameModel>.Instance.IsRunnerAtLocation(eBaseType.ke_FirstBase))  // First user runner on a base
                {
                    ShowOnboarding(eTrigger.FirstUserBaserunnerOnFirstBase);
                }

                LineupCard.BatterEntry currentBatter = ManagerSingleton<BallGameModel>.Instance.GetCurrentBatterEntry();
                LineupCard.PitcherEntry pitcher = ManagerSingleton<BallGameModel>.Instance.GetOffenseLineup().GetCurrentPitcherEntry();

                // Matching player ids finds the offense's current pitcher at bat; with MaxStamina
                // 90 the threshold is 30, so Stamina 20 qualifies.
                if (pitcher != null &&
                    currentBatter.PlayerData.Id == pitcher.PlayerData.Id &&
                    currentBatter.GameData.Stamina <= kPitcherAtBatStaminaThreshold * currentBatter.GameData.MaxStamina)
                {
                    ShowOnboarding(eTrigger.FirstTimeLowStaminaPitcherAtBat);
                }
            }
            else    // First pitch
            {
                ShowOnboarding(eTrigger.FirstTimePitching);

                if (ManagerSingleton<BallGameModel>.Instance.IsRunnerAtLocation(eBaseType.ke_FirstBase))    // First opponent runner on first base
                {
                    // A runner on first counts for both triggers; a runner on second only counts
                    // for the 1st-or-2nd trigger.
                    ShowOnboarding(eTrigger.FirstTimePitchingWithOpponentOnFirstBase);
                    ShowOnboarding(eTrigger.FirstTimePitchingWithAnOpponentBaserunnerOn1stOr2nd);
                }

                if (ManagerSingleton<BallGameModel>.Instance.IsRunnerAtLocation(eBaseType.ke_SecondBase))   // First opponent runner on second base
                {
                    ShowOnboarding(eTrigger.FirstTimePitchingWithAnOpponentBaserunnerOn1stOr2nd);
                }

                if (ManagerSingleton<BallGameModel>.Instance.GetFielder(eDefensePosition.ke_Pitcher).GetPitcherStaminaState() == Fielder.ePitchingStaminaState.Tired)   // First time a pitcher is visually fatigued
                {
                    ShowOnboarding(eTrigger.FirstTimePitcherVisuallyFatigued);
                }
            }
        }

        /// <summary>
        /// On offense any contact closes the prompt, and a ball hit to an outfielder with no runner
        /// on first offers the outfield-hit trigger. On defense, an outfield ball that is not a
        /// home run offers the fielding trigger.
        /// </summary>
        private void OnBallHit(eHitType hitType, eDefensePosition defensePosition)
        {
            if (ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserOffense().IsMainUser)    // Main user hits
            {
                Deactivate();

                if (defensePosition.IsOutfielder() &&
                    !ManagerSingleton<BallGameModel>.Instance.IsRunnerAtLocation(eBaseType.ke_FirstBase))   // Main user hits to the outfield while there's no runner on base
                {
                    ShowOnboarding(eTrigger.FirstTimeHittngToTheOutfieldWithNoRunnerOnBase);
                }
            }
            else    // Main user pitches
            {
                if (_currentOnboarding != null)
                {
                    Deactivate();
                }

                if (defensePosition.IsOutfielder() &&
                    !ManagerSingleton<BallGameModel>.Instance.Baseball.IsHomeRun)   // First time fielding an outfield hit
                {
                    ShowOnboarding(eTrigger.FirstTimeFieldingAnOutfieldHit);
                }
            }
        }

        /// <summary>
        /// When the main user is defending, a pitch checks the input once more and then closes an
        /// active prompt, so a press on the pitch frame can count as performed. CheckAfterPitch
        /// items are left up so HandleInput can watch for input after the pitch.
        /// </summary>
        private void OnPitch(PitchData pitchData)
        {
            if (ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense().IsMainUser &&
                _currentOnboarding != null &&
                !_currentOnboarding.CheckAfterPitch)
            {
                HandleInput();
                Deactivate();
            }
        }

        /// <summary>
        /// Catches by the catcher change nothing. When the main user's infielder catches outside a
        /// pickoff play, the infield trigger is offered and the current prompt is kept; every other
        /// catch closes it.
        /// </summary>
        private void OnBallCaught(Fielder fielder)
        {
            if (fielder.DefensivePosition != eDefensePosition.ke_Catcher)
            {
                if (ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense().IsMainUser)    // Main user catches the ball
                {
                    if (fielder.DefensivePosition.IsInfielder() &&
                        !ManagerSingleton<BallGameModel>.Instance.DuringPickOffPlay)    // First time fielding an infield hit
                    {
                        ShowOnboarding(eTrigger.FirstTimeFieldingAnInfieldHit);
                    }
                    else
                    {
                        Deactivate();
                    }
                }
                else
                {
                    Deactivate();
                }
            }
        }

        private void OnHalfInningOver()
        {
            Deactivate();
        }

        /// <summary>
        /// Prompts close when the camera switches to the batting or scoreboard view.
        /// </summary>
        private void OnCameraModeChanged(CameraMode mode)
        {
            if (mode == CameraMode.Bat ||
                mode == CameraMode.Scoreboard)
            {
                Deactivate();
            }
        }
    }
}
