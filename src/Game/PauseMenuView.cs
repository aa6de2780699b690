/*
 * Drives the pause screen. Show plays the front-panel intro animation. When that animation
 * finishes, input listeners are attached, sometimes after a multiplayer barrier; the finish is
 * reported through the menu variables' event, or handled at once if there is no animator. Hide
 * detaches input and prompts first, then plays the outro only if the animator is still in the
 * intro state; the outro's end calls the base Hide and OnLeft. SetPauseMenu builds a scroll list
 * of buttons, and its focus and selection events come back through OnScrollListEvent.
 * ResolveAssets must run before the other methods, since they read _menuVariables.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class PauseMenuView : UIScreenView
    {
        /// <summary>
        /// Localization key; ResolveAssets formats its text with the opponent's gamer tag.
        /// </summary>
        protected const string kOtherPlayerPauseMenuText = "Friendly_GamePaused";
        protected const int kNumberOfVisibleItems = 5;
        protected const int kPromptsDepth = 100;

        /// <summary>
        /// Scene component found in ResolveAssets. It holds the animators, labels and containers,
        /// and raises the animation-finished event this view listens to until Destroy.
        /// </summary>
        protected PauseMenuVariables _menuVariables;
        UIScrollList<CommonButtonData> _scrollList;
        /// <summary>
        /// Navigation grid built by SetPauseMenu: one single-item row per unlocked button, in data
        /// order. Locked buttons are left out.
        /// </summary>
        protected List<List<GameObject>> _nav;
        /// <summary>
        /// Offset between consecutive buttons, passed to the scroll list.
        /// </summary>
        protected readonly Vector3 kButtonDelta = new Vector3(0, -98, 0);
        bool _transitionToControllerScreen;
        protected bool _isForfeitAllowed = false;

        protected float kFullAlpha = 1.0f;
        protected float kLowAlpha = 0.38431373f;

        /// <summary>
        /// Static, so every pause menu instance shares it. True means the local player paused.
        /// False shows the other-player-paused label and changes which inputs close the menu or
        /// forfeit.
        /// </summary>
        public static bool IsPauser = true;
		public bool TransitionToControllerScreen { get { return _transitionToControllerScreen; } }

		public PauseMenuView(UIScreenID uiScreenId, Object prefab, GameObject destObj)
            : base(uiScreenId, prefab, destObj)
        { }

        public override void Show()
        {
            base.Show();

            PlayScreenAnimation(PauseMenuVariables.eAnimationControllerType.FrontPanel, PauseMenuVariables.eAnimationList.Intro);

            OnEntered();
        }

        public override void Hide()
        {
            ResetPauseMenu();
        
            // Listeners are removed before the outro starts, so no input reaches the menu while it
            // animates out.
            DeactivateInputs();

            ManagerSingleton<PromptsManager>.Instance.Clear();
            ManagerSingleton<PromptsManager>.Instance.HidePromptsBar();

            // The outro only plays if the front panel is currently in the intro state. Otherwise
            // PlayScreenAnimation calls OnAnimationFinished(Outro) at once, so the screen is still
            // hidden.
            PlayScreenAnimation(PauseMenuVariables.eAnimationControllerType.FrontPanel, PauseMenuVariables.eAnimationList.Outro, Animator.StringToHash("Base Layer.PauseMenu_Intro"));
        }

        public void DeactivateInputs()
        {
            RemoveInputGenericListener();
            RemoveInputBackListener();
            GlobalSpeechHelper.onPlay -= OnSpeechBackEvent;
        }

        /// <summary>
        /// Returns null when the array is missing or shorter than the enum value used as index.
        /// Callers treat null as a reason to skip the animation.
        /// </summary>
        Animator GetAnimationController(PauseMenuVariables.eAnimationControllerType controllerType)
        {
            Animator animController = null;
            int animControllerIndex = (int)controllerType;
            if (_menuVariables.AnimationController != null
                && _menuVariables.AnimationController.Length > animControllerIndex)
            {
                animController = _menuVariables.AnimationController[animControllerIndex];
            }

            return animController;
        }

        /// <summary>
        /// A nonzero expectedState is a full-path hash that layer 0 must currently be in. When the
        /// animator is missing or in another state, the animation is skipped and the finish
        /// handling runs synchronously, so callers get the same follow-up either way.
        /// </summary>
        void PlayScreenAnimation(PauseMenuVariables.eAnimationControllerType controllerType, PauseMenuVariables.eAnimationList animationType, int expectedState = 0)
        {
            Animator animator = GetAnimationController(controllerType);
            int animationIndex = (int)animationType;

            bool hasState = true;
            if (expectedState != 0 && animator != null)
            {
                hasState = (animator.GetCurrentAnimatorStateInfo(0).fullPathHash == expectedState);
            }

            if (animator != null && hasState)
                PlayAnimation(animator, animationIndex);
            else
                OnAnimationFinished(animationType);
        }

        void OnAnimationFinished(PauseMenuVariables.eAnimationList clip)
        {
            switch (clip)
            {
                case PauseMenuVariables.eAnimationList.Intro:
                    // Normally input waits until the InitializeMenuInput barrier is passed. The
                    // skip flag bypasses the barrier once and is cleared, so the next pause waits
                    // again.
                    if (!PauseComponent.SkipPauseEntryBarrier)
                        MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.InitializeMenuInput, InitializeMenuInputs, null);
                    else
                    {
                        PauseComponent.SkipPauseEntryBarrier = false;
                        InitializeMenuInputs(null);
                    }
                    break;
                case PauseMenuVariables.eAnimationList.Outro:
                    // Rewinds the front panel to its initial pose for the next Show. Initial falls
                    // to the default case, so this does not recurse.
                    PlayScreenAnimation(PauseMenuVariables.eAnimationControllerType.FrontPanel, PauseMenuVariables.eAnimationList.Initial);
                    base.Hide();
                    this.OnLeft();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Takes an object so it matches the barrier callback; the skip path calls it directly with
        /// null.
        /// </summary>
        void InitializeMenuInputs(object obj)
        {
            AddInputGenericListener(OnGenericInput);
            AddInputBackListener(OnBackInput);
            GlobalSpeechHelper.onPlay += OnSpeechBackEvent;
            UIScreenViewMgr.Instance.FocusController.Activate();
        }

        #region Initialization Methods
        protected override void Init()
        {
            base.Init();
            // Back presses on this screen play the unpause sound in place of the default back
            // sound.
            _soundMap[UISound.SoundType.eBack] = UISound.SoundEvent.eUnpause;
        }

        protected override void ResolveAssets()
        {
            base.ResolveAssets();

            _menuVariables = uiObject.GetComponent<PauseMenuVariables>();
            _menuVariables.OnAnimationFinished += OnAnimationFinished;

            _menuVariables.ScreenTitle.text = UILocalization.kPauseLabel;
            _menuVariables.OtherPlayerPaused.GetComponent<UILabel>().text = string.Format(Localization.Get(kOtherPlayerPauseMenuText), ManagerSingleton<GlobalData>.Instance.GameSetup.OpponentGamerTag);
            // The other-player label appears only on the side that did not pause.
            _menuVariables.OtherPlayerPaused.gameObject.SetActive(!PauseMenuView.IsPauser);

            SetPrompts();
        }
        #endregion
        #region Screen Methods

        public void SetPrompts()
        {
        }

        /// <summary>
        /// Replaces the prompt bar with one prompt: A for forfeiting the opponent when enabled,
        /// otherwise B for quit. The flag also gates the forfeit and quit inputs below. Each call
        /// adds a new ButtonPrompt component to the menu object.
        /// </summary>
        public void SetForfeitPromptEnable(bool isEnabled)
        {
            _isForfeitAllowed = isEnabled;

            ManagerSingleton<PromptsManager>.Instance.Clear();
            List<ButtonPrompt> prompts = new List<ButtonPrompt>();
            if (isEnabled)
            {
                prompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eA_Button, UILocalization.kPromptForfeitOpponent));
            }
            else
            {
                prompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eB_Button, UILocalization.kPromptQuit));
            }

            ManagerSingleton<PromptsManager>.Instance.Set(prompts, true);
        }

        protected void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, GameFramework.Device device)
        {
            // Only the local controlling device is heard. Start closes the menu for the pauser,
            // while Select lets the non-pauser forfeit when forfeit is allowed.
            if (device == LocalControllingDevice)
            {
                if (input == UIFocusController.GenericInputs.Start && isDown && IsPauser)
                {
                    OnBackSelected(device, true);
                }
                else if (_isForfeitAllowed && input == UIFocusController.GenericInputs.Select && isDown && !IsPauser)
                {
                    DispatchEvent(UIEventID.eForfeitRankedMatch, device);
                }
            }
        }

        protected void OnBackInput(bool isDown, GameFramework.Device device)
        {
            // A back press from the primary device closes the menu. Otherwise, a non-pauser on the
            // local controlling device in a multiplayer game without forfeit sends a quit request.
            if (isDown && device == PrimaryDevice)
            {
                OnBackSelected(device, true);
            }
            else if (!_isForfeitAllowed && isDown && !IsPauser
                && ManagerSingleton<GlobalData>.Instance.GameSetup.IsMultiplayer
                && device == LocalControllingDevice)
            {
                DispatchEvent(UIEventID.eNavQuit, device);
            }
        }

        public void CloseFriendlyOpponentPauseMenu(GameFramework.Device device)
        {
            OnBackSelected(device, true);
        }

        public override void Destroy()
        {
            // Unsubscribe before dropping the reference, so the variables component no longer
            // calls into a destroyed view.
            _menuVariables.OnAnimationFinished -= OnAnimationFinished;
            _menuVariables = null;

            ResetPauseMenu();

            base.Destroy();
        }

        public void PrepForTransitionToControllerScreen()
        {
            _transitionToControllerScreen = true;
        }
        #endregion

        public void SetPauseMenuPanel(GameFramework.Device device, eTeam team)
        {
            _menuVariables.GamerTag.text = string.Empty;
            // The logo texture is indexed by the team info's Id, so the texture array must be
            // ordered by that Id.
            _menuVariables.TeamLogo.mainTexture = ManagerSingleton<UITextureManager>.Instance.TeamLogoTextures[(int)ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).Id];
            _menuVariables.TeamLogoBackground.color = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).Color;
        }

        public void SetPauseMenu(List<CommonButtonData> data)
        {
            // Any previous list is torn down first, so repeated calls do not leave old handlers
            // attached.
            ResetPauseMenu();

            _scrollList = new UIScrollList<CommonButtonData>(_menuVariables.MenuContainer, _menuVariables.PauseMenuRenderer, kNumberOfVisibleItems, kButtonDelta, false);
            // Empty data skips SetData; the loop below then does nothing and _nav stays empty.
            if (data.Count > 0)
            {
                _scrollList.SetData(data);
            }
            _scrollList.OnScrollListEvent += OnScrollListEvent;

            _nav = new List<List<GameObject>>();
            for (int i = 0; i < data.Count; ++i)
            {
                if (data[i].IsLocked)
                {
                    // Locked buttons are dimmed and lose their collider so they cannot be clicked,
                    // and they are kept out of _nav.
                    _scrollList.Renderers[i].GetComponent<UIObjectAlpha>().Alpha = kLowAlpha;
                    _scrollList.Renderers[i].GetComponent<Collider>().enabled = false;
                }
                else
                {
                    _nav.Add(new List<GameObject>() { _scrollList.Renderers[i].gameObject });
                }
            }

            ManagerSingleton<SellariaUIManager>.Instance.UpdateFonts();
        }

        public void SetPauseMenuFocus(int btnId)
        {
        }

        /// <summary>
        /// Does nothing when no list exists, so Hide, Destroy and SetPauseMenu can all call it. The
        /// handler is removed before Reset, so events raised during Reset do not reach this view.
        /// </summary>
        protected void ResetPauseMenu()
        {
            if (_scrollList != null)
            {
                _scrollList.OnScrollListEvent -= OnScrollListEvent;
                _scrollList.Reset();
                _scrollList = null;
            }
        }

        /// <summary>
        /// obj carries the item index into the list's Data and Renderers. Focus changes only
        /// recolour that item's label, while selection forwards the button data to OnItemSelected.
        /// </summary>
        protected void OnScrollListEvent(eScrollListEvents scrollListEvent, UIScrollList<CommonButtonData> scrollList, GameFramework.Device device, object obj)
        {
            switch (scrollListEvent)
            {
                case eScrollListEvents.ItemSelected:
                    CommonButtonData data = _scrollList.Data[(int)obj];
                    OnItemSelected(data, device, false, false, true);
                    break;
                case eScrollListEvents.ItemFocused:
                    _scrollList.Renderers[(int)obj].GetComponentInChildren<UILabel>().color = ManagerSingleton<MenuColors>.Instance.FocusTextColor;
                    break;
                case eScrollListEvents.ItemUnfocused:
                    _scrollList.Renderers[(int)obj].GetComponentInChildren<UILabel>().color = ManagerSingleton<MenuColors>.Instance.UnFocusTextColor;
                    break;
                default:
                    break;
            }
        }

    }
}
