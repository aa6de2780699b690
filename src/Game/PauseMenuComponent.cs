/*
 * Runs the in-game pause menu as a context component. Enter hooks the UI, boot, multiplayer and
 * popup-feedback events, builds the buttons, may start the ranked timer and toggles the pause
 * effect. Leave unhooks the same events and toggles the effect back. A selected button either
 * closes the menu, opens a substitution context, opens the options popup, or raises a confirmation
 * popup whose answer comes back through OnPopupFeedback. Run polls the popup flow manager to see
 * when the options popup has opened and closed. In Friendly and Ranked modes, closing waits in a
 * coroutine guarded by _closing; in other modes the context ends at once.
 */
using GFAsyncLib;
using GFContextLib;
using GameFramework;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace Game {
	public class PauseMenuComponent : GFContextComponent {
		/// <summary>
		/// The values are the Uid stored in each CommonButtonData, and OnUICallback casts the
		/// selected Uid back to this enum to pick a handler.
		/// </summary>
		public enum eOptionsList : int
		{
			Resume = 0,
			Substitution,
			Options,
			SaveAndQuit,
			QuitGame,
			Help
		}

		/// <summary>
		/// HandleOptionClick sets Triggered. Run then moves to Open once the popup flow has a
		/// current context, moves to Closed when it is back to eNoContext, acts on the closure and
		/// parks at Count. Count means no options popup is being tracked.
		/// </summary>
		public enum eOptionsPopupState : int
		{
			Triggered = 0,
			Open,
			Closed,
			Count
		}

		/// <summary>
		/// Compared with the manager's previous and next context uid, so the ranked timer starts
		/// only when there is no previous context and stops only when there is no next one.
		/// </summary>
		private const uint kNoContextUid = 0;

		/// <summary>
		/// Set from PauseMenuView.IsPauser in InitScreen. Only the pauser gets menu buttons, and
		/// only a non-pauser runs the ranked countdown.
		/// </summary>
		private bool _isPauser = false;
		private IndependantMenuView _independantMenuView = null;
		/// <summary>
		/// _targetTime and _closing are the deadline and flag for ClosePauseMenuCoroutine. Enter
		/// and Leave reset _closing to false, so a coroutine still waiting sees false and exits
		/// without ending the context.
		/// </summary>
		private float _targetTime = 0;
		private bool _closing = false;
		private eOptionsPopupState _optionsPopupState = eOptionsPopupState.Count;

		/// <summary>
		/// Read through the GlobalData singleton on every access, so it always reflects the current
		/// setup.
		/// </summary>
		private GameSetup GameSetup { get { return ManagerSingleton<GlobalData>.Instance.GameSetup; } }

		#region states
		/// <summary>
		/// Needs an object tagged UIIndependantMenu in the scene at construction time, because the
		/// found view is dereferenced directly here and used by the timer and forfeit methods.
		/// </summary>
		public PauseMenuComponent() : base( new ActionTaskCount( 0, 0, 1, 1, 0, 0 ), GFContextRunScope.eRunWhenActive ) {
			_independantMenuView = GameObject.FindGameObjectWithTag ("UIIndependantMenu").GetComponentInChildren<IndependantMenuView> ();
		}
		/// <summary>
		/// These button objects are reused on every InitScreen. Of their fields, only
		/// _substitutionButtonData.IsLocked is changed after construction.
		/// </summary>
		private CommonButtonData _resumeButtonData = new CommonButtonData ()
		{
			Uid = (int)eOptionsList.Resume,
			Label = UILocalization.kPauseMenuResumeLabel,
			IsLocked = false,
		};
		private CommonButtonData _substitutionButtonData = new CommonButtonData ()
		{
			Uid = (int)eOptionsList.Substitution,
			Label = UILocalization.kPauseMenuSubstitutionLabel,
			IsLocked = false,
		};
		private CommonButtonData _optionsButtonData = new CommonButtonData ()
		{
			Uid = (int)eOptionsList.Options,
			Label = UILocalization.kPauseMenuOptionsLabel,
			IsLocked = false,
		};
		private CommonButtonData _saveAndQuitData = new CommonButtonData ()
		{
			Uid = (int)eOptionsList.SaveAndQuit,
			Label = UILocalization.kPauseMenuSaveAndQuitLabel,
			IsLocked = false,
		};
		private CommonButtonData _quitButtonData = new CommonButtonData ()
		{
			Uid = (int)eOptionsList.QuitGame,
			Label = UILocalization.kPauseMenuQuitGameLabel,
			IsLocked = false,
		};

		protected override GFAsyncTask Enter(uint aActionTask) {
			UIScreenFactory.PauseMenuViewInstance.OnUIScreenViewEvent += OnUICallback;

			ManagerSingleton<BootManager>.Instance.OnForceContextEnd += OnForceContextEnd;

		    // The multiplayer handlers are hooked only in Friendly and Ranked. Leave tests the
		    // same condition to unhook them, so the game mode must not change while this context
		    // is active.
		    if (GameSetup.GameMode == eGameMode.Friendly || GameSetup.GameMode == eGameMode.Ranked)
		    {
		        MultiplayerManager.Instance.onFriendClosePauseMenu += OnFriendClosePauseMenu;
		        MultiplayerManager.Instance.onFriendTransitFromPauseToPlayerSubstitution += OnFriendTransitFromPauseToPlayerSubstitution;

                MultiplayerManager.Instance.onRankedOpponentTimerOver += OnRankedOpponentTimerOver;
                MultiplayerManager.Instance.onRankedOpponentTimerUpdate += OnRankedOpponentTimerUpdate;
		    }

			// This is a hard cast, so it throws if the owning context is not a PauseMenuContext.
			// OnPopupFeedback receives the answers to popups started through this context's
			// PopupUserFeedbackComponent.
			PauseMenuContext pauseContext = (PauseMenuContext)Context;
			pauseContext.PopupUserFeedbackComponent.onTransitionCompleted += OnPopupFeedback;

			_independantMenuView.onShowForfeitPrompt += ShowForfeitPrompt;

			InitScreen ();

			_closing = false;

			// Starts the timer only on first entry, when there is no previous context. Coming back
			// from a substitution or controls screen has a previous context, so the timer is not
			// restarted.
			if (GameSetup.GameMode == eGameMode.Ranked && ContextMgr.PreviousContextUid == kNoContextUid)
			{
				StartRankedTimer();
			}

			// Called once here and once in Leave, so the two toggles must stay paired.
			PauseComponent.togglePauseStateEffect();

			return base.Enter (aActionTask);
		}

		protected override GFAsyncTask Leave(uint aActionTask) {

			UIScreenFactory.PauseMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;

			ManagerSingleton<BootManager>.Instance.OnForceContextEnd -= OnForceContextEnd;

		    if (GameSetup.GameMode == eGameMode.Friendly || GameSetup.GameMode == eGameMode.Ranked)
		    {
		        MultiplayerManager.Instance.onFriendClosePauseMenu -= OnFriendClosePauseMenu;
		        MultiplayerManager.Instance.onFriendTransitFromPauseToPlayerSubstitution -= OnFriendTransitFromPauseToPlayerSubstitution;

                MultiplayerManager.Instance.onRankedOpponentTimerOver -= OnRankedOpponentTimerOver;
                MultiplayerManager.Instance.onRankedOpponentTimerUpdate -= OnRankedOpponentTimerUpdate;

		        // Stops the timer only when the pause flow ends with no next context, not when
		        // moving to a sibling screen.
		        if (GameSetup.GameMode == eGameMode.Ranked && ContextMgr.NextContextUid == kNoContextUid)
		        {
		            StopRankedTimer();
		        }
		    }

			// These lines restore state so that pausing is allowed again after the menu goes away.
			PauseComponent.SkipPauseEntryBarrier = false;

			PauseMenuContext pauseContext = (PauseMenuContext)Context;
			pauseContext.PopupUserFeedbackComponent.onTransitionCompleted -= OnPopupFeedback;

			_independantMenuView.onShowForfeitPrompt -= ShowForfeitPrompt;

			ManagerSingleton<BallGameModel>.Instance.IsPauseButtonPressAllowed = true;

			_closing = false;

			PauseComponent.togglePauseStateEffect();


			return base.Leave (aActionTask);
		}
		#endregion

		protected override void Run(float aDeltaTime) {

			base.Run ( aDeltaTime );

			switch( _optionsPopupState ) {
			case eOptionsPopupState.Triggered:
				// Waits for the popup to actually appear. Checking for eNoContext straight away
				// would treat a not-yet-opened popup as already closed.
				if( ContextSystem.GetContextMgr<PopupFlowContextMgr>().CurrentContextUid != (uint)PopupFlowContextMgr.ContextUid.eNoContext) {
					_optionsPopupState = eOptionsPopupState.Open;
				}
				break;
			case eOptionsPopupState.Open:
				if( ContextSystem.GetContextMgr<PopupFlowContextMgr>().CurrentContextUid == (uint)PopupFlowContextMgr.ContextUid.eNoContext) {
					_optionsPopupState = eOptionsPopupState.Closed;
				}
				break;
			case eOptionsPopupState.Closed:
				// After the options popup closes, either go on to the controller screen with this
				// context's user data, or redraw the prompts that HandleOptionClick cleared.
				if (UIScreenFactory.PauseMenuViewInstance.TransitionToControllerScreen) {
					object userData = Context.UserData;
					ContextMgr.RequestContextTransition((uint)PauseMenuFlowContextMgr.ContextUid.eControlsInGameContext, 
						(uint)GFContextMgr.ContextTransitionId.eDefault, userData);
				}
				else {
					UIScreenFactory.PauseMenuViewInstance.SetPrompts();
				}
				// Count returns the machine to idle, so this branch runs once per options popup.
				_optionsPopupState = eOptionsPopupState.Count;
				break;
			default:
				break;
			}
				
		}

        /// <summary>
        /// The remote player closed their menu: any open popup is ended first, then this menu
        /// closes too.
        /// </summary>
        private void OnFriendClosePauseMenu()
        {
            ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextEnd();
            ClosePauseMenu();
        }

        /// <summary>
        /// Passes Device.LocalUserCount as the device. The handlers here compare against that value
        /// before sending an RPC, so a remotely triggered action is not echoed back.
        /// </summary>
        private void OnFriendTransitFromPauseToPlayerSubstitution(bool pitcherSelection)
        {
            ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextEnd();
            OpenPlayerSubstitutionMenu(Device.LocalUserCount, pitcherSelection);
        }

        #region Ranked timer

	    private void OnRankedOpponentTimerUpdate(int seconds)
        {
            _independantMenuView.SetRankedTimer(seconds, true);
        }

        private void OnRankedOpponentTimerOver()
        {
            _independantMenuView.SetForfeitMessage(UILocalization.kRanked_ForfeitRisk);
            _independantMenuView.SetForfeitMessageVisibility(true);
        }

        #endregion

        #region Popups

        /// <summary>
        /// In multiplayer the popup belongs to the session's main user device; otherwise it belongs
        /// to this context's UserData. The returned transition is handed to the feedback component,
        /// which reports the answer to OnPopupFeedback.
        /// </summary>
        protected void DisplayPopup(PopupTransitionMap.ePopupTransition popupType) {

		    var device = (ManagerSingleton<GlobalData>.Instance.GameSetup.IsMultiplayer) ? ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device : Context.UserData;
			var transition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext,
				(uint)popupType, device);
			
			MenuContext context = Context as MenuContext;
			context.PopupUserFeedbackComponent.RunTransition( transition, popupType );
		}

		/// <summary>
		/// Handles answers to the quit and save-and-quit popups. A negative answer re-subscribes
		/// OnUICallback, which HandleQuitClick and HandleSaveAndQuitClick removed before showing
		/// the popup, so the menu takes input again.
		/// </summary>
		protected void OnPopupFeedback( PopupTransitionMap.ePopupTransition transitionId, PopupButtonData popupData, Device device)
		{
			if (transitionId == PopupTransitionMap.ePopupTransition.QuitGame 
				|| transitionId == PopupTransitionMap.ePopupTransition.PauserQuitRankedSession)
			{
				if (popupData.Type == PopupButtonData.eButtonType.PositiveAnswer) 
				{
					// On a confirmed quit, the in-progress game is cleared for Exhibition,
					// Franchise and Postseason before saving, so that game cannot be resumed
					// later.
					ClosePauseMenu ();
					ManagerSingleton<SimulationManager>.Instance.SetPause (true);
					ManagerSingleton<BallGameModel>.Instance.GameOverType = BallGameModel.eGameOverType.QuitGame;
					Utils.HasEnteredMainMenuLoadingFlow = true;
					if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Exhibition) 
					{
						ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Exhibition.DisableAutosave ();
						ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Exhibition.ResetGameInProgress ();
					}
					else if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Franchise) 
					{
						ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.DisableAutosave ();
						ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.ResetGameInProgress ();
					} 
					else if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Postseason) 
					{
						ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.DisableAutosave ();
						ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.ResetGameInProgress ();
					}

					ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveGameProgressData ();

					if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Friendly)
					{
						// In Ranked, the opponent is told and the match is forfeited as a
						// disconnect, but only when connected and the answer came from a real
						// device. Other non-Friendly modes wipe the screen and then go to the main
						// menu.
						if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Ranked)
						{
							// Send "Opponent has left"
							if (MultiplayerManager.IsConnected && device != GameFramework.Device.LocalUserCount)
							{
								MultiplayerManager.Instance.SendRPC("RPC_PauseMenuComponent_OpponentLeft", RPCMode.Others);
                                ManagerSingleton<GlobalData>.Instance.StartCoroutine(DelayDisconnection(device));
								ManagerSingleton<BallGameModel>.Instance.ForceForfeit(BallGameModel.eForfeitType.Disconnected, true);
							}
						}
						else
						{
							ManagerSingleton<BallGameModel>.Instance.OnQuitFromMenu();
							ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay( 0, BladeScreenWipe.eWipeState.Closed, () => {
								ContextSystem.GetContextMgr<GameFlowContextMgr>().RequestContextTransition( (uint)GameFlowContextMgr.ContextUid.eMainMenuContextPlay,
									(uint)GFContextMgr.ContextTransitionId.eDefault, ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device);
							});
						}
					} 
					else 
					{
						// Send "Opponent has left"
						if (MultiplayerManager.IsConnected && device != GameFramework.Device.LocalUserCount) {
							// In Friendly mode the menu does no navigation here;
							// DelayDisconnection stops the match and returns to the main menu.
							MultiplayerManager.Instance.SendRPC ("RPC_PauseMenuComponent_OpponentLeft", RPCMode.Others);
                            ManagerSingleton<GlobalData>.Instance.StartCoroutine(DelayDisconnection(device));
						}
					}
				}
				else 
				{
					UIScreenFactory.PauseMenuViewInstance.OnUIScreenViewEvent += OnUICallback;
				}
			} 
			else if( transitionId == PopupTransitionMap.ePopupTransition.SaveAndQuitGame ) 
			{
				// Save and quit first records the autosave time and caches the game in progress,
				// then saves, then disables autosave for the offline modes.
				if (popupData.Type == PopupButtonData.eButtonType.PositiveAnswer)
				{
					ClosePauseMenu ();
					Utils.HasEnteredMainMenuLoadingFlow = true;
					ManagerSingleton<BallGameModel>.Instance.GameOverType = BallGameModel.eGameOverType.QuitGame;
					ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.UpdateAutosaveTime (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode);
					ManagerSingleton<BallGameModel>.Instance.CacheGameInProgress ();
					ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveGameProgressData ();
					if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Exhibition) 
					{
						ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Exhibition.DisableAutosave ();
					} 
					else if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Franchise) 
					{
						ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.DisableAutosave ();
					} 
					else if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Postseason) 
					{
						ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.DisableAutosave ();
					}

					if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Friendly)
					{
						if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Ranked)
						{
							// Send "Opponent has left"
							if (MultiplayerManager.IsConnected && device != GameFramework.Device.LocalUserCount)
							{
								MultiplayerManager.Instance.SendRPC("RPC_PauseMenuComponent_OpponentLeft", RPCMode.Others);
                                ManagerSingleton<GlobalData>.Instance.StartCoroutine(DelayDisconnection(device));
								// In Ranked this transition happens only inside the
								// connected-and-real-device check; other non-Friendly modes reach
								// the leaderboard after a screen wipe.
								ContextSystem.GetContextMgr<GameFlowContextMgr>().RequestContextTransition( (uint)GameFlowContextMgr.ContextUid.eLeaderboardContext,
									(uint)GFContextMgr.ContextTransitionId.eDefault, device);
							}
						}
						else
						{
							ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay( 0, BladeScreenWipe.eWipeState.Closed, () => {
								ContextSystem.GetContextMgr<GameFlowContextMgr>().RequestContextTransition( (uint)GameFlowContextMgr.ContextUid.eLeaderboardContext,
									(uint)GFContextMgr.ContextTransitionId.eDefault, ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device);
							});
						}
					} 
					else 
					{
						// Send "Opponent has left"
						if (MultiplayerManager.IsConnected && device != GameFramework.Device.LocalUserCount) {
							MultiplayerManager.Instance.SendRPC ("RPC_PauseMenuComponent_OpponentLeft", RPCMode.Others);
                            ManagerSingleton<GlobalData>.Instance.StartCoroutine(DelayDisconnection(device));
						}
					}
				}
				else 
				{
					UIScreenFactory.PauseMenuViewInstance.OnUIScreenViewEvent += OnUICallback;
				}
			}
		}

		#endregion

		/// <summary>
		/// Waits one frame before stopping the match. Friendly sets its disconnection status, stops
		/// the match and wipes to the main menu. Every other mode is treated as ranked.
		/// </summary>
		private IEnumerator DelayDisconnection(Device device)
		{
			yield return 0;

			if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Friendly) {
				ManagerSingleton<GlobalData>.Instance.DisconnectionStatus = GlobalData.eDisconnectionStatus.RequestedByUserInFriendly;
				MultiplayerManager.Instance.StopFriendlyMatch ();
				ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay( 0, BladeScreenWipe.eWipeState.Closed, () => {
					ContextSystem.GetContextMgr<GameFlowContextMgr>().RequestContextTransition( (uint)GameFlowContextMgr.ContextUid.eMainMenuContextPlay,
						(uint)GFContextMgr.ContextTransitionId.eDefault, ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device);
				});

			} else {

				ManagerSingleton<GlobalData>.Instance.DisconnectionStatus = GlobalData.eDisconnectionStatus.RequestedByUserInRanked;
				MultiplayerManager.Instance.StopRankedMatch ();
			} 
		}

		private void OnUICallback(UIEventID eventId, object obj)
		{
			// Every UI event first clears focus for Device.UnityInputDevice1, before it is
			// dispatched.
			UIScreenViewMgr.Instance.FocusController.SetFocus(null, Device.UnityInputDevice1, true, false);
			switch (eventId)
			{
			case UIEventID.eLeaderboardShowGamerCard:
				ManagerSingleton<MultiplayerManager>.Instance.ShowGamerCard( (Device)obj );
				break;
			case UIEventID.eItemSelection:
				
				Game.EventData.ItemSelectionData itemSelData = (Game.EventData.ItemSelectionData)obj;

				CommonButtonData data = itemSelData.Object as CommonButtonData;
				eOptionsList selection = (eOptionsList)data.Uid;
				Device fromDevice = itemSelData.Device;

				switch (selection)
				{
				case eOptionsList.Resume:
					// The peer is told only when connected and the selection came from a device
					// other than LocalUserCount, so closing in response to a remote request does
					// not send the request back.
					if (MultiplayerManager.IsConnected && fromDevice != GameFramework.Device.LocalUserCount)
					{
						MultiplayerManager.Instance.SendRPC("RPC_PauseMenuComponent_ClosePauseMenu", RPCMode.Others);
					}

					ClosePauseMenu();

					break;

				case eOptionsList.SaveAndQuit:
					HandleSaveAndQuitClick(fromDevice);
					break;

				case eOptionsList.Substitution:
					HandleSubstitutionClick(fromDevice);
					break;

				case eOptionsList.Options:
					HandleOptionClick(fromDevice);
					break;

				case eOptionsList.QuitGame:
					HandleQuitClick(fromDevice);
					break;

				default:
					break;
				}
				break;

			case UIEventID.eNavBack:
				{
					if (MultiplayerManager.IsConnected && (Device)obj != GameFramework.Device.LocalUserCount)
					{
						MultiplayerManager.Instance.SendRPC("RPC_PauseMenuComponent_ClosePauseMenu", RPCMode.Others);
					}

					ClosePauseMenu();

					break;
				}

			case UIEventID.eNavQuit:
				HandleQuitClick( (Device)obj );
				break;

			// Closes the menu and forces a forfeit for exceeding the pause limit. It then tells
			// the peer to close its menu under the same device check as Resume.
			case UIEventID.eForfeitRankedMatch:

				ClosePauseMenu();
				ManagerSingleton<BallGameModel>.Instance.ForceForfeit(BallGameModel.eForfeitType.ExceedPauseTimerLimit, false);

				if (MultiplayerManager.IsConnected && (Device)obj != GameFramework.Device.LocalUserCount)
				{
					MultiplayerManager.Instance.SendRPC("RPC_PauseMenuComponent_ClosePauseMenu", RPCMode.Others);
				}

				break;

			default:
				break;
			}
		}

		private void OpenPlayerSubstitutionMenu(Device device, bool pitcherSelection) {
			// A pitcher selection opens the pitcher context; anything else opens the batter
			// context. The device goes in the first slot of the user-data array.
			PauseMenuFlowContextMgr.ContextUid contextUid = ( pitcherSelection) ?
				PauseMenuFlowContextMgr.ContextUid.ePitcherSelectContext : PauseMenuFlowContextMgr.ContextUid.eBatterSelectContext;

			ContextMgr.RequestContextTransition( (uint)contextUid, (uint)GFContextMgr.ContextTransitionId.eDefault, 
				new System.Object[] { device, null }, true );
		}

		/// <summary>
		/// Friendly and Ranked go through the delayed coroutine unless skipCoroutine is set, and
		/// _closing stops a second coroutine from starting while one waits. All other cases unhook
		/// the UI and end the context at once.
		/// </summary>
		private void ClosePauseMenu(bool skipCoroutine = false)
		{
			if (!skipCoroutine && (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Friendly || ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Ranked))
			{
				if (!_closing) 
				{
					ManagerSingleton<BallGameModel>.Instance.StartCoroutine(ClosePauseMenuCoroutine());
				}
			}
			else 
			{
				UIScreenFactory.PauseMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;
				ContextMgr.RequestContextEnd();
			}					
		}

		/// <summary>
		/// Disables menu input and focus and shows the fetching icon. It then waits until Time.time
		/// reaches the deadline or _closing is cleared. For example, at time 10 with a delay of 2,
		/// it waits until time 12.
		/// </summary>
		private IEnumerator ClosePauseMenuCoroutine()
		{
			UIScreenFactory.PauseMenuViewInstance.DeactivateInputs();
			UIScreenViewMgr.Instance.FocusController.Deactivate ();

			_targetTime = Time.time + UIConfig.TimeDelayOnMenuCloseOnline;
			_closing = true;
			IndependantMenuView menuView = GameObject.FindGameObjectWithTag ("UIIndependantMenu").GetComponentInChildren<IndependantMenuView> ();
			menuView.ShowFetchingLeaderboardIcon(true);
			while(_closing && Time.time < _targetTime) {
				yield return 0;
			}

			// If the view is gone or the context is already leaving, the coroutine stops without
			// touching the menu.
			if( UIScreenFactory.PauseMenuViewInstance == null
				|| EnterStatus == GFContextLib.GFContextEnterStatus.eLeaving)
				yield break;

			menuView.ShowFetchingLeaderboardIcon(false);

			// _closing is false only if Enter or Leave reset it during the wait; in that case the
			// context is not ended a second time.
			if (!_closing)
				yield break;

			UIScreenFactory.PauseMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;
			UIScreenViewMgr.Instance.FocusController.Activate ();
			ContextMgr.RequestContextEnd();
		}

		/// <summary>
		/// Unhooks menu input while the confirmation popup is open. Ranked uses its own popup
		/// transition, so OnPopupFeedback can tell the two apart.
		/// </summary>
		private void HandleQuitClick(Device fromDevice)
		{
			UIScreenFactory.PauseMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;

			PopupTransitionMap.ePopupTransition quitTransition = 
				(GameSetup.GameMode == eGameMode.Ranked) ? PopupTransitionMap.ePopupTransition.PauserQuitRankedSession : PopupTransitionMap.ePopupTransition.QuitGame;
			DisplayPopup( quitTransition );
		}

		/// <summary>
		/// Works like DisplayPopup, except the popup always belongs to the selecting device, and it
		/// needs a PauseMenuContext rather than a MenuContext.
		/// </summary>
		private void HandleSaveAndQuitClick(Device device)
		{
			UIScreenFactory.PauseMenuViewInstance.OnUIScreenViewEvent -= OnUICallback; 
			PopupTransitionMap.ePopupTransition saveAndQuitTransition = PopupTransitionMap.ePopupTransition.SaveAndQuitGame;

			var transition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext,
				(uint)saveAndQuitTransition, device);
			PauseMenuContext context = Context as PauseMenuContext;
			context.PopupUserFeedbackComponent.RunTransition( transition, saveAndQuitTransition );

		}

		private void HandleOptionClick(Device fromDevice)
		{
			// Run watches the popup flow from here. Prompts are cleared now and restored in the
			// Closed state unless the flow continues to the controls screen.
			_optionsPopupState = eOptionsPopupState.Triggered;
			ManagerSingleton<PromptsManager>.Instance.Clear();
			ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.ePauseOptionsPopupContext,
				(uint)GFContextMgr.ContextTransitionId.eDefault, fromDevice);
		}

		private void HandleSubstitutionClick(Device fromDevice)
		{
			// When the timing is not valid nothing happens and the menu stays subscribed. The
			// defending user gets the pitcher screen; any other device gets the batter screen.
			bool isValidSubstitutionTiming = ManagerSingleton<BallGameModel>.Instance.IsValidSubstitutionTiming;
			
			if (isValidSubstitutionTiming)
			{
				UIScreenFactory.PauseMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;
				PauseMenuFlowContextMgr.ContextUid contextUid = ( fromDevice == GameSetup.GetUserDefense().Device) ?
					PauseMenuFlowContextMgr.ContextUid.ePitcherSelectContext : PauseMenuFlowContextMgr.ContextUid.eBatterSelectContext;

				ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().RequestContextTransition( (uint)contextUid, (uint)GFContextMgr.ContextTransitionId.eDefault, 
					new System.Object[] { fromDevice, null }, false);
			}


		}

		private void StartRankedTimer()
		{
			// Both sides show the timer, but only the non-pauser counts it down. The pauser sees
			// updates through OnRankedOpponentTimerUpdate.
			_independantMenuView.SetRankedTimerVisibility (true);

			if (!_isPauser)
			{
				_independantMenuView.StartRankedTimer();
			}
		}

		private void StopRankedTimer()
		{
			_independantMenuView.SetRankedTimerVisibility (false);
			_independantMenuView.SetForfeitMessageVisibility (false);

			if (!_isPauser)
			{
				_independantMenuView.StopRankedTimer();
			}
		}

		private void InitScreen()
		{
			// The panel uses the home team when the context device is the home user's device, and
			// the away team otherwise, even when the device matches neither side.
			_isPauser = PauseMenuView.IsPauser;

			Device device = (Device)Context.UserData;
			Device homeDevice = GameSetup.GetUser(TeamSide.Home).Device;
			Device awayDevice = GameSetup.GetUser(TeamSide.Away).Device;

			bool localPause = device == awayDevice || device == homeDevice;
			eTeam team = ( device == GameSetup.GetUser(TeamSide.Home).Device) ? GameSetup.GetTeam(TeamSide.Home) : GameSetup.GetTeam(TeamSide.Away);
			UIScreenFactory.PauseMenuViewInstance.SetPauseMenuPanel( device, team );

			List<CommonButtonData> options = new List<CommonButtonData>();

			// Only the pauser gets buttons and focus; the other player's menu keeps no option
			// list.
			if( _isPauser )
			{
				options.Add( _resumeButtonData );

                // Stays true unless the selecting user is not on defense and the current batter is
                // a pitcher with no available pitchers. For example, if a pitcher is batting and
                // GetAvailablePitchers() returns 0, it becomes false and the Substitution button
                // is locked.
                bool disablePitcherSubChange = true;
                if(device != GameSetup.GetUserDefense().Device)
                {
                    // Look for the batters and see if he is a pitcher. If that is the case, check if there is no available pitchers
                    LineupCard offenseLineup = ManagerSingleton<BallGameModel>.Instance.GetOffenseLineup();
                    Runner batter = ManagerSingleton<BallGameModel>.Instance.CurrentBatter;
                    if (batter != null)
                    {
                        bool isPitcher = batter.GamePlayerData.PlayerData.NaturalPosition.IsPitcher();

                        if (isPitcher && offenseLineup.GetAvailablePitchers().Count == 0)
                        {
                            disablePitcherSubChange = false;
                        }
                    }
                }

			    _substitutionButtonData.IsLocked = !ManagerSingleton<BallGameModel>.Instance.IsValidSubstitutionTiming || !disablePitcherSubChange;
				options.Add( _substitutionButtonData );

				options.Add(_optionsButtonData);

				// Only Franchise, Postseason and Exhibition offer Save and Quit, which matches the
				// modes whose progress OnPopupFeedback saves. Every other mode gets plain Quit.
				if( ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Franchise 
				   || ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Postseason
				   || ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Exhibition)
				{
					options.Add( _saveAndQuitData );
				}
				else 
				{
					options.Add( _quitButtonData );
				}

				UIScreenFactory.PauseMenuViewInstance.SetPauseMenu( options );
				// Focus index 0 is the first button, Resume. On return from batter or pitcher
				// select, focus goes to Substitution, which is index 1 in the list built above.
				int focusId = 0;
				switch( ContextMgr.PreviousContextUid ) 
				{
				case (uint)PauseMenuFlowContextMgr.ContextUid.eBatterSelectContext:
				case (uint)PauseMenuFlowContextMgr.ContextUid.ePitcherSelectContext:
					focusId = GetButtonId(options, eOptionsList.Substitution );
					break;
				default:
					break;
				}
				UIScreenFactory.PauseMenuViewInstance.SetPauseMenuFocus(focusId);
			}
		}

		/// <summary>
		/// Returns the list index of the first button whose Uid matches, or 0 when none does, which
		/// leaves focus on the first button.
		/// </summary>
		private int GetButtonId(List<CommonButtonData> buttons, eOptionsList buttonType)
		{
			int result = 0;

			for (int i = 0; i < buttons.Count; ++i)
			{
				if (buttons[i].Uid == (uint)buttonType)
					return i;
			}

			return result;
		}

		/// <summary>
		/// A forced end first closes any popup, then ends the context at once, with no delay even
		/// online.
		/// </summary>
		private void OnForceContextEnd()
		{
			ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextEnd();
			ClosePauseMenu (true);
		}

		private void ShowForfeitPrompt()
		{
			UIScreenFactory.PauseMenuViewInstance.SetForfeitPromptEnable (true);
		}
	}
}
