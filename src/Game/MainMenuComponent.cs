/*
 * Drives one front-end main menu screen: either the play menu (exhibition, season, postseason) or
 * the extras menu, chosen once at construction. Enter sets global menu state, builds the main menu
 * buttons, and restores focus or a submenu based on the context the player came from. It also
 * subscribes to UI, popup and network events, and Leave undoes those subscriptions. Button
 * selections arrive through OnUICallback, which sets the game mode and progress state and then
 * opens a submenu, shows a popup through DisplayPopup, or requests a game-flow context transition.
 * Popup answers return through OnPopupFeedback, and a roster-update coroutine gates the online
 * submenu through the canEnterOnlineMenu flag.
 */
using GameFramework;
using static GameFramework.Task;
using System;
using System.Collections;
using UnityEngine;
using GFAsyncLib;
using GFContextLib;
using GameFramework.debug;
using GameFramework.debug.control;

namespace Game
{
	public class MainMenuComponent : MultiplayerManagerCallbackListenerComponent, IRosterUpdateListener
	{
		/// <summary>
		/// Addresses opened in the platform browser by the extras menu's about, terms, additional
		/// terms and privacy entries in HandleMainMenuSelection.
		/// </summary>
		private static readonly string playBallVideoURL = "http://m.sportsleague.example/video/v1000000000/";
		private static readonly string termsOfUseURL = "http://m.sportsleague.example/help/terms";
		private static readonly string additionalTermsURL = "http://m.sportsleague.example/promo/fantasy/games-eula";
		private static readonly string privacyPolicyURL = "http://m.sportsleague.example/help/privacy";

		/// <summary>
		/// Which play-menu section owns the open submenu; NoSelection means none is open.
		/// HandleBackInput uses it to choose between closing a submenu and leaving the screen.
		/// HandleSubMenuSelection uses it to interpret a submenu Uid, and the submenu builders pass
		/// it on to the view.
		/// </summary>
		private MainMenuComponent.ePlayMainMenuSection _mainSection; //currently chosen section/menu

		/// <summary>
		/// Set false when the intro animation complete event arrives and back to true on Leave, so
		/// each new entry starts out initializing again.
		/// </summary>
		private bool _initializing = true;

		// Roster update order
		private bool canEnterOnlineMenu = false;

		/// <summary>
		/// True builds and handles the play sections, false the extras sections; it is fixed for
		/// the life of the instance and checked by every menu builder and handler.
		/// </summary>
		private bool _usePlayMenu;
		/// <summary>
		/// Response callback handed over by the most recent AskPermissionRosterUpdate call.
		/// OnPopupFeedback invokes it with true or false once the player answers one of the three
		/// ask-roster popups. A new request overwrites it.
		/// </summary>
		private Action<bool> rosterUpdateResponseCallback;
		/// <summary>
		/// Both progress properties are read through the shared session on every access rather than
		/// cached, so they reflect whatever the session currently holds.
		/// </summary>
		Season CurrentSeason { get { return ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason; } }
		Postseason CurrentStandalonePostseason { get { return ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason; } }

		/// <summary>
		/// Debug page created in Enter and kept here so that Leave removes the very same object
		/// from the debug menu.
		/// </summary>
		private ObjectPage networkDebugMenuPage;

		/// <summary>
		/// The usePlayMenu flag selects which menu this instance builds; the task counts and run
		/// scope go straight to the base component unchanged.
		/// </summary>
		public MainMenuComponent(bool usePlayMenu)
			: base(new GFContextLib.GFContextComponent.ActionTaskCount(0u, 0u, 1u, 1u, 0u, 0u), GFContextLib.GFContextRunScope.eRunWhenActive)
		{
			_usePlayMenu = usePlayMenu;
		}

		/// <summary>
		/// Runs each time the context becomes active and completes synchronously by returning the
		/// shared done task. Its subscriptions to multiplayer, view, focus-controller and popup
		/// events are matched one-for-one by the removals in Leave.
		/// </summary>
		protected override GFAsyncLib.GFAsyncTask Enter(uint aActionTask)
		{
			GameFramework.debug.Log.XboxSystem("Entered Main Menu");

			// Make this menu available from various other parts of the system
			ManagerSingleton<GlobalData>.Instance.GamePhase = eGamePhase.IN_MENUS;

			// Prevent this from happening until we finish our first entry to main menus
			Utils.HasEnteredMainMenuLoadingFlow = false;

			// (for now) set presence per device
			for (uint i = 0; i < 4; ++i)
			{
				// Slots 0 to 3 are all visited: the main user's device gets the menus presence and
				// every other slot gets idle. For example, with the main user on device 2, slot 2
				// shows menus and slots 0, 1 and 3 show idle.
				if (i == (uint)ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device)
				{
					Utils.SetPresenceMenus(i);
				}
				else
				{
					Utils.SetPresenceIdle(i);
				}
			}
			

			// validate our out of game model
			ManagerSingleton<BallGameModel>.Instance.ValidateOutOfGame();
			ManagerSingleton<SimulationManager>.Instance.ValidateRegistration(1);

			// Reset the online game flag on the Multiplayer Manager
			ManagerSingleton<MultiplayerManager>.Instance.ResetOnlineGameFlag();

			// debug networking page
			CreateNetworkDebugMenu();
			// These handlers leave the menu for a ranked or friendly match as soon as the
			// multiplayer manager reports a connection.
			ManagerSingleton<MultiplayerManager>.Instance.onPlayerConnected += OnPlayerConnected;
			ManagerSingleton<MultiplayerManager>.Instance.onConnectedToServer += OnConnectedToServer;

			//Register UI callbacks
			UIScreenFactory.MainMenuViewInstance.OnUIScreenViewEvent += OnUICallback;
			UIScreenViewMgr.Instance.FocusController.OnInputGenericReceived += OnInputGenericReceived;

			//Set Screen state first to play animations.
			ManagerSingleton<FrontEndSceneManager>.Instance.SetFrontEndState(FrontEndSceneManager.eAnimationList.DoorsOpen, false);
			// Builds the buttons and restores focus or a submenu from the previous context; this
			// happens before base.Enter runs.
			InitScreen();

			// A win outro still playing from a finished game is stopped before the menu music
			// check.
			if (ManagerSingleton<AudioScripts>.Instance.IsMusicPlaying(ManagerSingleton<AudioScripts>.Instance.MusicGameOutroWin.AudioID))
			{
				ManagerSingleton<AudioScripts>.Instance.MusicGameOutroWin.Stop();
			}

			// Play Menu Music if it is not already playing
			if (!ManagerSingleton<AudioScripts>.Instance.IsMusicPlaying(ManagerSingleton<AudioScripts>.Instance.MusicMenus.AudioID))
			{
				ManagerSingleton<AudioScripts>.Instance.MusicMenus.Play();
			}

			// The base component's entry runs only after the screen is built, and its returned
			// task is not awaited here.
			base.Enter(aActionTask);

			((MenuContext)this.Context).PopupUserFeedbackComponent.onTransitionCompleted += OnPopupFeedback;

			// Cleared on each entry so the online submenu stays closed until a roster check in
			// this visit reports NoUpdateNeeded or the RosterUpdated popup is acknowledged.
			canEnterOnlineMenu = false;
			return AsyncTaskMgr.DoneInstance;
		}

		#region Roster Update Order
		/// <summary>
		/// Coroutine that runs one RosterUpdateTask to completion, executing it once per frame with
		/// that frame's delta time while its status is Running. The result handler stays subscribed
		/// for the task's lifetime, and the saving icon with its loading label is shown meanwhile.
		/// onFinishCallback, if given, runs after the icon is hidden and before the handler is
		/// unsubscribed.
		/// </summary>
		IEnumerator RunRosterUpdateTask(Action onFinishCallback)
		{
			RosterUpdateTask.SubscribeScreenSpecificRosterUpdateHandler(HandleRosterUpdateTaskOnResult);
			// The menu view is looked up by tag each time, which expects a tagged object with an
			// IndependantMenuView child to exist.
			IndependantMenuView mv = GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
			mv.RequestSavingIcon(true);
			LoadingIcon loadingIcon = mv.SavingIcon.GetComponentInChildren<LoadingIcon>();
			loadingIcon.ShowLoadingLabel = true;
			var t = new RosterUpdateTask(this, true, true);
			var status = GameFramework.Task.Status.Running;
			// Each iteration yields after executing, so even a task that finishes on its first
			// step costs one frame before the icon is hidden.
			while (status == GameFramework.Task.Status.Running) { status = t.Execute(UnityEngine.Time.deltaTime); yield return null; }
			loadingIcon.ShowLoadingLabel = false;
			mv.RequestSavingIcon(false);
			if (onFinishCallback != null)
				onFinishCallback();
			RosterUpdateTask.UnSubscribeScreenSpecificRosterUpdateHandler(HandleRosterUpdateTaskOnResult);
		}

		/// <summary>
		/// Stores the response callback and shows the popup matching the reason; NoLocalRoster and
		/// CheckForNewRoster share the same ask popup. A reason outside the four listed cases shows
		/// nothing, so the stored callback is never answered.
		/// </summary>
		public override void AskPermissionRosterUpdate(eRosterUpdateReason reason, Action<bool> userResponseCallback)
		{
			rosterUpdateResponseCallback = userResponseCallback;
			switch (reason)
			{
				case eRosterUpdateReason.NoLocalRoster:
				case eRosterUpdateReason.CheckForNewRoster:
					DisplayPopup(PopupTransitionMap.ePopupTransition.AskRosterUpdate); break;
				case eRosterUpdateReason.CorruptedLocalRoster:
					DisplayPopup(PopupTransitionMap.ePopupTransition.AskRosterUpdateCorrupted); break;
				case eRosterUpdateReason.InvalidLocalRosterFormat:
					DisplayPopup(PopupTransitionMap.ePopupTransition.AskRosterUpdateInvalid); break;
			}
		}

		/// <summary>
		/// Only shows the downloading popup; the task argument is not read.
		/// </summary>
		public void OnRosterDownloadStart(DownloadFileTask downloadTask)
		{
			DisplayPopup(PopupTransitionMap.ePopupTransition.RosterDownloading);
		}

		/// <summary>
		/// Maps a roster-update result to a popup, or for NoUpdateNeeded directly to
		/// canEnterOnlineMenu. An Error picks the server-offline popup only for RosterServerOffline
		/// and the generic failure popup for every other error, the same popup IncompatibleRoster
		/// uses. The validity, device, version and selection arguments are not read.
		/// </summary>
		void HandleRosterUpdateTaskOnResult(eRosterUpdateResult result, eRosterUpdateError error, bool isRosterValid, int deviceId, int rosterVersion, bool forceRosterSelection)
		{
			switch (result)
			{
				case eRosterUpdateResult.NoUpdateNeeded: canEnterOnlineMenu = true; break;
				case eRosterUpdateResult.RosterUpdated: DisplayPopup(PopupTransitionMap.ePopupTransition.RosterUpdated); break;
				case eRosterUpdateResult.IncompatibleRoster: DisplayPopup(PopupTransitionMap.ePopupTransition.RosterUpdateFailed); break;
				case eRosterUpdateResult.DownloadCancelled: DisplayPopup(PopupTransitionMap.ePopupTransition.CancelRosterDownload); break;
				case eRosterUpdateResult.Error:
					if (error == eRosterUpdateError.RosterServerOffline)
						DisplayPopup(PopupTransitionMap.ePopupTransition.RosterServerOffline);
					else DisplayPopup(PopupTransitionMap.ePopupTransition.RosterUpdateFailed);
					break;
			}
		}
		#endregion Roster Update Order

		/// <summary>
		/// Undoes every subscription Enter made and removes the debug page; like Enter, it
		/// completes immediately.
		/// </summary>
		protected override GFAsyncLib.GFAsyncTask Leave(uint aActionTask)
		{
			base.Leave(aActionTask);
			_initializing = true;

			GameFramework.debug.Log.XboxSystem("Left Main Menu");

			ManagerSingleton<MultiplayerManager>.Instance.onConnectedToServer -= OnConnectedToServer;
			ManagerSingleton<MultiplayerManager>.Instance.onPlayerConnected -= OnPlayerConnected;
			DestroyNetworkDebugMenu();

			//Unregister UI callbacks
			UIScreenFactory.MainMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;
			UIScreenViewMgr.Instance.FocusController.OnInputGenericReceived -= OnInputGenericReceived;

			((MenuContext)this.Context).PopupUserFeedbackComponent.onTransitionCompleted -= OnPopupFeedback;

			return AsyncTaskMgr.DoneInstance;
		}

		/// <summary>
		/// Requests the generic popup context with the popup type as its parameter, always for the
		/// main user's device, then runs it through the popup feedback component. The player's
		/// answer comes back to OnPopupFeedback through the onTransitionCompleted subscription made
		/// in Enter.
		/// </summary>
		protected void DisplayPopup(PopupTransitionMap.ePopupTransition popupType)
		{
			GFContextMgr.ContextTransition popupTransition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition(
				(uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext,
				(uint)popupType,
				ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device);

			((MenuContext)this.Context).PopupUserFeedbackComponent.RunTransition(popupTransition, popupType);
		}

		/// <summary>
		/// Dispatches popup results by transition, and any transition not listed is ignored. It
		/// completes flows started elsewhere: the roster-permission callback, the new season and
		/// new postseason overwrite warnings, and the roster-size choice that leads into roster
		/// selection.
		/// </summary>
		protected void OnPopupFeedback(PopupTransitionMap.ePopupTransition transitionId, PopupButtonData popupData, Device device)
		{
			switch (transitionId)
			{
				case PopupTransitionMap.ePopupTransition.RosterUpdated:
					// Acknowledging the RosterUpdated popup is what lets RosterUpdateCallback open
					// the online submenu after an update.
					canEnterOnlineMenu = true;
					break;
				case PopupTransitionMap.ePopupTransition.AskRosterUpdate:
				case PopupTransitionMap.ePopupTransition.AskRosterUpdateCorrupted:
				case PopupTransitionMap.ePopupTransition.AskRosterUpdateInvalid:
					// Only explicit positive or negative answers call the stored callback; any
					// other button type leaves it uncalled.
					if (popupData.Type == PopupButtonData.eButtonType.PositiveAnswer)
					{
						if (this.rosterUpdateResponseCallback != null) rosterUpdateResponseCallback(true);
					}
					else if (popupData.Type == PopupButtonData.eButtonType.NegativeAnswer)
					{
						if (this.rosterUpdateResponseCallback != null) rosterUpdateResponseCallback(false);
					}
					break;
				case PopupTransitionMap.ePopupTransition.NewSeasonOverwriteWarning:
				case PopupTransitionMap.ePopupTransition.NewPostseasonOverwriteWarning:
					// Confirming an overwrite chains straight into the roster-size popup on the
					// device that answered. Declining resubscribes the menu event handler that the
					// submenu selection removed and reactivates focus, returning control to the
					// menu.
					if (popupData.Type == PopupButtonData.eButtonType.PositiveAnswer)
					{
						PopupTransitionMap.ePopupTransition transition = PopupTransitionMap.ePopupTransition.NewSeasonChooseRosterSize;
						GFContextMgr.ContextTransition popupTransition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition(
							(uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext,
							(uint)transition,
							device);

						((MenuContext)this.Context).PopupUserFeedbackComponent.RunTransition(popupTransition, transition);
					}
					else
					{
						UIScreenFactory.MainMenuViewInstance.OnUIScreenViewEvent += OnUICallback;
						UIScreenViewMgr.Instance.FocusController.Activate();
					}
					break;
				case PopupTransitionMap.ePopupTransition.NewSeasonChooseRosterSize:
					// Choice1 sets a 25-player roster and Choice2 a 16-player roster. Any other
					// non-cancel button keeps the previous size but still continues.
					if (popupData.Type == PopupButtonData.eButtonType.Choice1)
					{
						ManagerSingleton<GlobalData>.Instance.RosterSize = 25;
					}
					else if (popupData.Type == PopupButtonData.eButtonType.Choice2)
					{
						ManagerSingleton<GlobalData>.Instance.RosterSize = 16;
					}

					// Continuing routes by the game mode set earlier: Franchise opens the
					// new-franchise roster list, Postseason the postseason roster selection, and
					// any other mode requests nothing. Cancel only resubscribes the menu event
					// handler.
					if (popupData.Type != PopupButtonData.eButtonType.Cancel)
					{
						if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Franchise)
						{
							ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eManageRosterlistNewFranchiseModeContext, 0, device);
						}
						else if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Postseason)
						{
							ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eManageRosterListPostSeasonRosterSelectContext, 0, device);
						}
					}
					else
					{
						UIScreenFactory.MainMenuViewInstance.OnUIScreenViewEvent += OnUICallback;
					}
					break;
			}
		}

		/// <summary>
		/// Restores the menu after a video: refocuses the view, starts the theme music and clears
		/// IsVideoPlaying. OnUICallback checks that flag and ignores every event while a video
		/// plays.
		/// </summary>
		void OnPlayVideoCompleted()
		{
			UIScreenFactory.MainMenuViewInstance.Focus();
			ManagerSingleton<AudioScripts>.Instance.MusicTheme.Play();
			ManagerSingleton<GlobalData>.Instance.IsVideoPlaying = false;
		}

		/// <summary>
		/// Ranked mode gets its own quit-session popup; every other mode uses the generic quit
		/// popup.
		/// </summary>
		void HandleQuitClick(Device fromDevice)
		{
			PopupTransitionMap.ePopupTransition transition =
				(ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Ranked)
				? PopupTransitionMap.ePopupTransition.QuitRankedSession
				: PopupTransitionMap.ePopupTransition.QuitGame;
			DisplayPopup(transition);
		}

		protected override void Run(float aDeltaTime)
		{
			base.Run(aDeltaTime);
		}

		/// <summary>
		/// Rebuilds the main menu and picks what to focus from the context being returned from.
		/// Exhibition, or any context not listed, focuses the first item. From franchise setup it
		/// reopens the season submenu if a season exists, and otherwise focuses the season button.
		/// The season hub reopens the postseason or season submenu by current game mode, and
		/// standalone postseason repeats the franchise check against its own data.
		/// </summary>
		private void InitScreen()
		{
			// Reset first so that a later case sets the section only when a submenu is actually
			// opened; the submenu builders read it, so it must be set before they are called.
			_mainSection = ePlayMainMenuSection.NoSelection;

			SetMainMenu();

			switch(ContextMgr.PreviousContextUid)
			{
				case (uint)GameFlowContextMgr.ContextUid.eExhibitionModeContext:
					UIScreenFactory.MainMenuViewInstance.FocusMainMenu((int)ePlayMainMenuSection.CountStart);
					break;
				case (uint)GameFlowContextMgr.ContextUid.eManageRosterlistNewFranchiseModeContext:
				case (uint)GameFlowContextMgr.ContextUid.eNewFranchiseContext:
					_mainSection = ePlayMainMenuSection.Season;
					if (CurrentSeason.Initialized)
					{
						// CountStart equals NewFranchise, so the reopened submenu focuses the
						// new-franchise entry at index 0.
						SetFranchiseSubMenu(eFranchiseSubSection.CountStart);
					}
					else
					{
						UIScreenFactory.MainMenuViewInstance.FocusMainMenu((int)ePlayMainMenuSection.Season);
					}
					break;
				case (uint)GameFlowContextMgr.ContextUid.eSeasonHubContext:
					if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Postseason)
					{
						_mainSection = ePlayMainMenuSection.PostSeason;
						// For example, a player coming back from a postseason hub lands on the
						// continue entry, index 1 of the postseason submenu.
						SetPostSeasonSubMenu(ePostSesaonSubSection.PostSeason);
					}
					else
					{
						_mainSection = ePlayMainMenuSection.Season;
						SetFranchiseSubMenu(eFranchiseSubSection.ContinueFranchise);
					}
					break;
				case (uint)GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModeContext:
					_mainSection = ePlayMainMenuSection.PostSeason;

					if (CurrentStandalonePostseason.Initialized)
					{
						SetPostSeasonSubMenu(ePostSesaonSubSection.CountStart);
					}
					else
					{
						UIScreenFactory.MainMenuViewInstance.FocusMainMenu((int)ePlayMainMenuSection.PostSeason);
					}
					break;
				default:
					UIScreenFactory.MainMenuViewInstance.FocusMainMenu((int)ePlayMainMenuSection.CountStart);
					break;
			}
		}

		/// <summary>
		/// Maps a section number to its label for the active menu. In the play menu the CountStart
		/// case is the exhibition entry, because Exhibition equals CountStart; in the extras menu
		/// CountStart is Achievements. Numbers outside the listed values return null.
		/// </summary>
		private string GetMainMenuButtonLabel(bool usePlay, int section)
		{
			if (usePlay)
			{
				switch ((ePlayMainMenuSection)section)
				{
					case ePlayMainMenuSection.CountStart:
						return UILocalization.kExhibitionLabel;
					case ePlayMainMenuSection.Season:
						return UILocalization.kSeasonLabel;
					case ePlayMainMenuSection.PostSeason:
						return UILocalization.kPostSeasonTitle;
					default:
						return null;
				}
			}
			else
			{
				switch ((eExtrasMainMenuSection)section)
				{
					case eExtrasMainMenuSection.CountStart:
						return UILocalization.kAchievementsLabel;
					case eExtrasMainMenuSection.Controls:
						return UILocalization.kControls;
					case eExtrasMainMenuSection.Leaderboards:
						return UILocalization.kLeaderboardsLabel;
					case eExtrasMainMenuSection.AboutRBI:
						return UILocalization.kAboutRBI;
					case eExtrasMainMenuSection.TermsOfUse:
						return UILocalization.kTermsOfUse;
					case eExtrasMainMenuSection.AdditionalTerms:
						return UILocalization.kAdditionalTerms;
					case eExtrasMainMenuSection.PrivacyPolicy:
						return UILocalization.kPrivacyPolicy;
					default:
						return null;
				}
			}
		}
		
		private void OnInputGenericReceived(UIFocusController.GenericInputs input, bool isDown, Device device)
		{
		}

		/// <summary>
		/// Entry point for view events; every event is dropped while a video is playing. Item
		/// selections expect ItemSelectionData whose Object is a CommonButtonData. Any other object
		/// becomes null through the as cast, and the handler's Uid read then throws.
		/// </summary>
		private void OnUICallback(UIEventID eventId, object obj)
		{
			if (ManagerSingleton<GlobalData>.Instance.IsVideoPlaying) return;

			switch (eventId)
			{
				case UIEventID.eIntroAnimationComplete:
					// The rate-app popup is offered only after the intro animation has finished.
					_initializing = false;
					RateMyAppPopup ratePopup = new RateMyAppPopup(this.Context, ((MainMenuContext)this.Context).PopupUserFeedbackComponent);
					ratePopup.ShowIfNeeded();
					break;
				case UIEventID.eNavBack:
					// The back event carries the view itself, whose primary device is used for any
					// resulting transition.
					UIScreenView view = (UIScreenView)obj;
					HandleBackInput(view.PrimaryDevice);
					break;
				case UIEventID.eItemSelection:
					Game.EventData.ItemSelectionData data = (Game.EventData.ItemSelectionData)obj;
					CommonButtonData mainButtonData = data.Object as CommonButtonData;
					HandleMainMenuSelection(mainButtonData, data.Device);
					break;
				case UIEventID.eSubMenuItemSelection:
					Game.EventData.ItemSelectionData subMenuData = (Game.EventData.ItemSelectionData)obj;
					CommonButtonData dataSelected = subMenuData.Object as CommonButtonData;
					HandleSubMenuSelection(dataSelected, subMenuData.Device);
					break;
				case UIEventID.eMobileShowLeaderboards:
					break;
			}
		}
		/// <summary>
		/// Back first closes an open play submenu and returns focus to the main button that opened
		/// it, resetting the section. Only when no submenu is open, or in the extras menu, does it
		/// leave for the outer main menu context. For example, with the season submenu open, one
		/// back shows the main menu focused on Season and a second back leaves the screen.
		/// </summary>
		private void HandleBackInput(Device fromDevice)
		{
			if (_usePlayMenu && _mainSection != ePlayMainMenuSection.NoSelection && !UIScreenFactory.MainMenuViewInstance.SubMenuClosed)
			{
				UIScreenFactory.MainMenuViewInstance.ClearSubMenu();
				UIScreenFactory.MainMenuViewInstance.FocusMainMenu((int)_mainSection);
				_mainSection = ePlayMainMenuSection.NoSelection;
			}
			else
			{
				ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eXblaMainMenuFromMainMenuContext, 0, fromDevice);
			}
		}

		/// <summary>
		/// Acts on a main-menu button by its Uid, which SetMainMenu set to the section's enum
		/// value.
		/// </summary>
		private void HandleMainMenuSelection(CommonButtonData dataSelected, Device device)
		{
			if (_usePlayMenu)
			{
				switch (dataSelected.Uid)
				{
					// Exhibition starts directly: mode, autosave and a fresh game-in-progress are
					// all set before the transition.
					case (int)ePlayMainMenuSection.CountStart:
						ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode = eGameMode.Exhibition;
						ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Exhibition.EnableAutosave();
						ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Exhibition.ResetGameInProgress();
						ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eExhibitionModeContext, 0, device);
						break;
					case (int)ePlayMainMenuSection.Season:
						_mainSection = ePlayMainMenuSection.Season;

						// An existing season opens the submenu focused on continue. Without one,
						// the franchise state is prepared and the roster-size popup shows at once.
						// The menu handler stays removed until OnPopupFeedback restores it on
						// cancel.
						if (CurrentSeason.Initialized)
						{
							SetFranchiseSubMenu(eFranchiseSubSection.ContinueFranchise);
						}
						else
						{
							ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode = eGameMode.Franchise;
							ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.EnableAutosave();
							ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.ResetGameInProgress();	
							//Prevent input so we cannot double tap
							UIScreenFactory.MainMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;

							PopupTransitionMap.ePopupTransition transition = PopupTransitionMap.ePopupTransition.NewSeasonChooseRosterSize;
							GFContextMgr.ContextTransition popupTransition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition(
							(uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext,
							(uint)transition,
							device);

							((MenuContext)this.Context).PopupUserFeedbackComponent.RunTransition(popupTransition, transition);
						}
						break;
					case (int)ePlayMainMenuSection.PostSeason:
						_mainSection = ePlayMainMenuSection.PostSeason;

						// Same pattern as the season entry, checked against the standalone
						// postseason.
						if (CurrentStandalonePostseason.Initialized)
						{
							SetPostSeasonSubMenu(ePostSesaonSubSection.PostSeason);
						}
						else
						{
							//Prevent input so we cannot double tap
							UIScreenFactory.MainMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;
							ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode = eGameMode.Postseason;
							ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.EnableAutosave();
							ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.ResetGameInProgress();

							PopupTransitionMap.ePopupTransition transition = PopupTransitionMap.ePopupTransition.NewSeasonChooseRosterSize;
							GFContextMgr.ContextTransition popupTransition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition(
							(uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext,
							(uint)transition,
							device);

							((MenuContext)this.Context).PopupUserFeedbackComponent.RunTransition(popupTransition, transition);
						}
						break;
					default:
						break;
				}
			}
			else
			{
				switch (dataSelected.Uid)
				{
					// Selecting achievements does nothing here.
					case (int)eExtrasMainMenuSection.Achievements:
						break;
					case (int)eExtrasMainMenuSection.Controls:
						// Controls uses the view's primary device from GetDevice rather than the
						// device that made the selection.
						ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eControlsContext, 0, GetDevice());
						break;
					case (int)eExtrasMainMenuSection.Leaderboards:
						// Leaderboards passes three checks in turn: sign-in for the selecting
						// device, an updated game version, and parental controls. The first
						// failure shows its message and stays on the menu. On success the menu
						// handler is removed before the transition and an analytics action is
						// recorded.
						if (!Core.IsUserSignedIn((uint)device, true))
						{
							Core.MessageBox(UILocalization.kOnlineDisabledTitle, UILocalization.kXboxLiveNoLeaderboards);
							break;
						}
						if (!Core.IsVersionUpdated())
						{
							Core.MessageBox(UILocalization.kGameNotUpdatedTitle, UILocalization.kGameNotUpdatedDesc);
							break;
						}
						if (Core.IsRestrictedByParentalControl((int)Core.ePrivileges.ENABLE))
						{
							Core.MessageBox(UILocalization.kOnlineDisabledTitle, UILocalization.kOnlineDisabledParentalControls);
							break;
						}
						UIScreenFactory.MainMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;
						ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eLeaderboardContext, 0, device);
						com.adobe.mobile.ADBMobile.TrackAction("Viewed the leaderboards", null);
						break;
					case (int)eExtrasMainMenuSection.AboutRBI:
						// The four link entries open the browser without leaving the screen; only
						// the about entry records an analytics action.
						UnityEngine.Application.OpenURL(playBallVideoURL);
						com.adobe.mobile.ADBMobile.TrackAction("Watched Play Ball video", null);
						break;
					case (int)eExtrasMainMenuSection.TermsOfUse:
						UnityEngine.Application.OpenURL(termsOfUseURL);
						break;
					case (int)eExtrasMainMenuSection.AdditionalTerms:
						UnityEngine.Application.OpenURL(additionalTermsURL);
						break;
					case (int)eExtrasMainMenuSection.PrivacyPolicy:
						UnityEngine.Application.OpenURL(privacyPolicyURL);
						break;
					default:
						break;
				}
			}
		}
		/// <summary>
		/// Coroutine that waits one frame before setting Ranked mode and requesting the ranked
		/// context.
		/// </summary>
		IEnumerator DelayTransitionToRanked(Device device)
		{
			yield return 0;
			ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode = eGameMode.Ranked;
			ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eRankedModeContext, 0, device);
		}

		/// <summary>
		/// Interprets a submenu button by the section that opened it; with NoSelection or the
		/// exhibition section nothing happens.
		/// </summary>
		private void HandleSubMenuSelection(CommonButtonData dataSelected, Device device)
		{
			switch (_mainSection)
			{
				case ePlayMainMenuSection.Season:
					//Prevent input so we cannot double tap
					UIScreenFactory.MainMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;
					// For the season submenu, the handler removal, mode change and
					// game-in-progress reset all run for both entries before the Uid is examined.
					// A Uid matching neither case leaves the handler removed and requests nothing.
					ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode = eGameMode.Franchise;
					ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.EnableAutosave();
					ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.ResetGameInProgress();
					
					switch (dataSelected.Uid)
					{
						case (int)eFranchiseSubSection.NewFranchise:
							// A new franchise first shows the overwrite warning; OnPopupFeedback
							// then continues to the roster-size popup or restores the menu.
							PopupTransitionMap.ePopupTransition transition = PopupTransitionMap.ePopupTransition.NewSeasonOverwriteWarning;
							GFContextMgr.ContextTransition popupTransition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition(
							(uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext,
							(uint)transition,
							device);
							((MenuContext)this.Context).PopupUserFeedbackComponent.RunTransition(popupTransition, transition);
							break;
						case (int)eFranchiseSubSection.ContinueFranchise:
						ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eSeasonHubContext, 0, device);
							break;
					}					
					break;
				case ePlayMainMenuSection.PostSeason:
					// The postseason submenu also sets mode and resets progress for both entries,
					// but removes the menu handler only for a new postseason, whose warning popup
					// restores it.
					ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode = eGameMode.Postseason;
					ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.EnableAutosave();
					ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.ResetGameInProgress();
					
					switch (dataSelected.Uid)
					{
						case (int)ePostSesaonSubSection.NewPostSeason:
							//Prevent input so we cannot double tap
							UIScreenFactory.MainMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;
							PopupTransitionMap.ePopupTransition transition = PopupTransitionMap.ePopupTransition.NewPostseasonOverwriteWarning;
							GFContextMgr.ContextTransition popupTransition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition(
							(uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext,
							(uint)transition,
							device);
							((MenuContext)this.Context).PopupUserFeedbackComponent.RunTransition(popupTransition, transition);
							break;
						case (int)ePostSesaonSubSection.PostSeason:
						ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eSeasonHubContext, 0, device);
							break;
					}					
					break;
			}
		}

		/// <summary>
		/// Pairs the fetching icon with the focus controller: true shows the icon and deactivates
		/// input, false hides it and reactivates input, so calls must come in matching pairs.
		/// </summary>
		private void DisableInputForLoading(bool disable)
		{
			if (disable)
			{
				IndependantMenuView mv = GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
				mv.ShowFetchingLeaderboardIcon(true);
				UIScreenViewMgr.Instance.FocusController.Deactivate();
			}
			else
			{
				IndependantMenuView mv = GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
				mv.ShowFetchingLeaderboardIcon(false);
				UIScreenViewMgr.Instance.FocusController.Activate();
			}
		}

		private void OnlineSubMenuSelectionCallback(Device device, bool hasOnlineAccess)
		{
		}

		/// <summary>
		/// Input is disabled up front. It is re-enabled here when an access check fails, or by
		/// RosterUpdateCallback once the roster coroutine ends. The coroutine runs on the
		/// simulation data manager rather than on this component.
		/// </summary>
		private void SelectOnlineSubmenu(Device device)
		{
			DisableInputForLoading(true);
			if (!CheckProfileOnlineAccess(device))
			{
				DisableInputForLoading(false);
				return;
			}
			ManagerSingleton<GlobalData>.Instance.GameSetup.RosterDownloadCompletePoupupString = UILocalization.kRosterUpdateResultChooseActive;
			ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(RunRosterUpdateTask(new Action(RosterUpdateCallback)));
		}

		/// <summary>
		/// Opens the online submenu, focused on its first entry, only when the roster check allowed
		/// it and online play is currently permitted; otherwise it only restores input.
		/// </summary>
		void RosterUpdateCallback()
		{
			DisableInputForLoading(false);
			if (canEnterOnlineMenu && Singleton<GameContentAcessibilityManager>.Instance.IsOnlinePlayAllowed)
			{
				SetOnlineSubmenu(eOnlineSubSection.CountStart);
			}
		}

		/// <summary>
		/// Checks run in order and stop at the first failure: sign-in, game version, parental
		/// controls, then multiplayer permission for the device. Only the parental-control failure
		/// shows a message from within this method.
		/// </summary>
		private bool CheckProfileOnlineAccess(Device device)
		{
			if (!CheckUserSignedIn(device))
				return false;
			if (!Core.IsVersionUpdated())
				return false;
			if (Core.IsRestrictedByParentalControl((int)Core.ePrivileges.ENABLE))
			{
				Core.MessageBox(UILocalization.kOnlineDisabledTitle, UILocalization.kOnlineDisabledParentalControls);
				return false;
			}
			if (!Core.IsMultiplayerAllowed(device))
			{
				return false;
			}
			return true;
		}

		private bool CheckUserSignedIn(Device device)
		{
			if (!Core.IsUserSignedIn((uint)device, true))
			{
				DisplaySignInMessage(UILocalization.kNotSignedIn, UILocalization.kNotSignedInNoOnlineSignInNow);
				return false;
			}
			
			return true;
		}

		private void DisplaySignInMessage(string title, string message)
		{

		}

		/// <summary>
		/// Because &amp;&amp; binds tighter than ||, this is true when the user is eliminated, or
		/// when the user's series is at the final level and complete.
		/// </summary>
		private bool IsStandalonePostSeasonFinished()
		{
			Postseason p = CurrentStandalonePostseason;
			return (p.IsUserEliminated
				|| p.GetUserSeries().Level == ePostseasonLevel.WorldSeries
				&& p.GetUserSeries().IsComplete);
		}
		/// <summary>
		/// True only for a completed regular season where the user missed the postseason, was
		/// eliminated, or completed the final series. For example, a completed season with the user
		/// still alive in an earlier round gives false.
		/// </summary>
		private bool IsSeasonFinished()
		{
			Season s = CurrentSeason;
			return (s.Completed
				&& (!s.Postseason.IsUserQualified
					|| s.Postseason.IsUserEliminated
					|| s.Postseason.GetUserSeries().Level == ePostseasonLevel.WorldSeries
					&& s.Postseason.GetUserSeries().IsComplete));
		}

		/// <summary>
		/// Continuing a standalone postseason also requires that its first game has started, not
		/// just that it is initialized.
		/// </summary>
		private bool CanContinueStandalonePostSeason()
		{
			return CurrentStandalonePostseason.Initialized
				&& CurrentStandalonePostseason.GameHasStarted;
		}

		private bool CanContinueSeason()
		{
			return CurrentSeason.Initialized;
		}

		/// <summary>
		/// Builds one visible, unlocked button per section from CountStart up to CountEnd, using
		/// the section number as Uid. The extras menu skips Achievements and Leaderboards, so it
		/// shows five buttons with Uids 1, 3, 4, 5 and 6. The play menu shows three buttons, Uids 0
		/// to 2.
		/// </summary>
		private void SetMainMenu()
		{
			var mainMenuButtonDatas = new System.Collections.Generic.List<CommonButtonData>();
			int menuSection = _usePlayMenu ? (int)ePlayMainMenuSection.CountStart : (int)eExtrasMainMenuSection.CountStart;
			int menuEndSection = _usePlayMenu ? (int)ePlayMainMenuSection.CountEnd : (int)eExtrasMainMenuSection.CountEnd;
			while (menuSection < menuEndSection)
			{
				if (!_usePlayMenu && menuSection == (int)eExtrasMainMenuSection.Achievements)
				{
					++menuSection;
					continue;
				}
				else if (!_usePlayMenu && menuSection == (int)eExtrasMainMenuSection.Leaderboards)
				{
					++menuSection;
					continue;
				}
				var buttonData = new CommonButtonData
				{
					Uid = menuSection,
					Label = GetMainMenuButtonLabel(_usePlayMenu, menuSection),
					IsLocked = false,
					IsVisible = true,
				};
				mainMenuButtonDatas.Add(buttonData);
				++menuSection;
			}
			
			UIScreenFactory.MainMenuViewInstance.SetMainMenuDB(mainMenuButtonDatas, _usePlayMenu);
		}

		/// <summary>
		/// Builds both franchise buttons and passes them, with _mainSection and the index to focus,
		/// to a view coroutine that waits for the intro animation before showing them. New
		/// franchise, matched through its CountStart alias, is never locked; continue stays locked
		/// until the season is initialized.
		/// </summary>
		private void SetFranchiseSubMenu(eFranchiseSubSection franchiseSubSection)
		{
			var franchiseSubMenuButtonDatas = new System.Collections.Generic.List<CommonButtonData>();
			int menuSection = (int)eFranchiseSubSection.CountStart;
			while (menuSection < (int)eFranchiseSubSection.CountEnd)
			{
				string label = string.Empty;
				bool lockFlag = true;

				switch ((eFranchiseSubSection)menuSection)
				{
					case eFranchiseSubSection.ContinueFranchise:
						label = UILocalization.kContinueFranchise;
						lockFlag = !CurrentSeason.Initialized;
						break;
					case eFranchiseSubSection.CountStart:
						label = UILocalization.kNewFranchiseLabel;
						lockFlag = false;
						break;
					default:
						break;
				}

				var buttonData = new CommonButtonData
				{
					Uid = menuSection,
					Label = label,
					IsLocked = lockFlag,
				};

				franchiseSubMenuButtonDatas.Add(buttonData);
				++menuSection;
			}

			ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(
				UIScreenFactory.MainMenuViewInstance.WaitForIntroThenAnimateSubMenu(_mainSection, franchiseSubMenuButtonDatas, (int)franchiseSubSection));
		}

		/// <summary>
		/// Same construction for the postseason submenu; the continue entry is locked unless
		/// CanContinueStandalonePostSeason holds.
		/// </summary>
		private void SetPostSeasonSubMenu(ePostSesaonSubSection subSection)
		{
			var postSeasonSubMenuButtonDatas = new System.Collections.Generic.List<CommonButtonData>();
			int menuSection = (int)ePostSesaonSubSection.CountStart;
			while (menuSection < (int)ePostSesaonSubSection.CountEnd)
			{
				string label = string.Empty;
				bool lockFlag = true;

				switch ((ePostSesaonSubSection)menuSection)
				{
					case ePostSesaonSubSection.PostSeason:
						label = UILocalization.kFullPostSeasonLabel;
						lockFlag = !CanContinueStandalonePostSeason();
						break;
					case ePostSesaonSubSection.CountStart:
						label = UILocalization.kNewPostSeasonLabel;
						lockFlag = false;
						break;
					default:
						break;
				}

				var buttonData = new CommonButtonData
				{
					Uid = menuSection,
					Label = label,
					IsLocked = lockFlag,
				};

				postSeasonSubMenuButtonDatas.Add(buttonData);
				++menuSection;
			}

			ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(
				UIScreenFactory.MainMenuViewInstance.WaitForIntroThenAnimateSubMenu(_mainSection, postSeasonSubMenuButtonDatas, (int)subSection));
		}

		/// <summary>
		/// Returns defaultValue when no season exists, and a fixed finished text when the season is
		/// over. Otherwise it names the next opponent in a home or away format. The opponent comes
		/// from the user's series during the postseason, or from the next scheduled game before it.
		/// </summary>
		private string GetSeasonDescriptionString(string defaultValue)
		{
			if (CanContinueSeason())
			{
				if (IsSeasonFinished())
					return UILocalization.kFullSeasonFinished;

				eTeam myTeam, theirTeam;
				TeamSide mySide;

				if (CurrentSeason.Postseason.Initialized)
				{
					PostseasonSeries postseriesInProgress = CurrentSeason.Postseason.GetUserSeries();
					myTeam = CurrentSeason.Postseason.CurrentUserTeam;

					// The opponent is whichever series team is not the user's: if the user holds
					// home-field advantage it is the other team, otherwise the home-field team.
					theirTeam = postseriesInProgress.HomeFieldAdvantageTeam == myTeam ? postseriesInProgress.OtherTeam : postseriesInProgress.HomeFieldAdvantageTeam;
					// The side comes from who is home in the game indexed by games already played.
					// For example, after two games, if GetTeam returns the user for index 2,
					// mySide is 0 and the home format is chosen.
					mySide = (TeamSide)(postseriesInProgress.GetTeam(TeamSide.Home, postseriesInProgress.GamesPlayed) == myTeam ? 0 : 1);
				}
				else
				{
					GameSchedule scheduleInProgress = CurrentSeason.NextGame;

					myTeam = CurrentSeason.CurrentUserTeam;
					theirTeam = CurrentSeason.CompTeam;

					mySide = (TeamSide)(scheduleInProgress.HomeTeam == myTeam ? 0 : 1);
				}

				string descriptionPattern = mySide == 0 ? UILocalization.kFullSeasonExistingDataDescriptionFormat : UILocalization.kFullSeasonExistingDataAwayDescriptionFormat;
				// The opponent's display name is upper-cased before being placed in the chosen
				// pattern.
				return string.Format(descriptionPattern, ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(theirTeam).Name.ToUpper());
			}

			return defaultValue;
		}

		/// <summary>
		/// Same description logic for the standalone postseason, which reads the user's series
		/// directly without a regular-season branch.
		/// </summary>
		private string GetPostseasonDescriptionString(string defaultValue)
		{
			if (CanContinueStandalonePostSeason())
			{
				if (IsStandalonePostSeasonFinished())
					return UILocalization.kFullPostSeasonFinished;

				PostseasonSeries postseriesInProgress = CurrentStandalonePostseason.GetUserSeries();
				eTeam myTeam = CurrentStandalonePostseason.CurrentUserTeam;
				eTeam theirTeam = postseriesInProgress.HomeFieldAdvantageTeam == myTeam ? postseriesInProgress.OtherTeam : postseriesInProgress.HomeFieldAdvantageTeam;

				TeamSide mySide = (TeamSide)(postseriesInProgress.GetTeam(TeamSide.Home, postseriesInProgress.GamesPlayed) == myTeam ? 0 : 1);

				string descriptionPattern = mySide == 0 ? UILocalization.kFullSeasonExistingDataDescriptionFormat : UILocalization.kFullSeasonExistingDataAwayDescriptionFormat;
				return string.Format(descriptionPattern, ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(theirTeam).Name.ToUpper());
			}

			return defaultValue;
		}

		/// <summary>
		/// Builds the friendly and ranked buttons, both unlocked, and animates them in through the
		/// same view coroutine as the other submenus.
		/// </summary>
		private void SetOnlineSubmenu(eOnlineSubSection onlineSubSection)
		{
			var onlineSubMenuButtonDatas = new System.Collections.Generic.List<CommonButtonData>();
			int menuSection = (int)eOnlineSubSection.CountStart;
			while (menuSection < (int)eOnlineSubSection.CountEnd)
			{
				string label = string.Empty;
				bool lockFlag = false;

				switch ((eOnlineSubSection)menuSection)
				{
					case eOnlineSubSection.Friendly:
						label = UILocalization.kFriendlyMatchLabel;
						lockFlag = false;
						break;
					case eOnlineSubSection.Ranked:
						label = UILocalization.kRankedMatchLabel;
						lockFlag = false;
						break;
					default:
						break;
				}

				var buttonData = new CommonButtonData
				{
					Uid = menuSection,
					Label = label,
					IsLocked = lockFlag,
				};

				onlineSubMenuButtonDatas.Add(buttonData);
				++menuSection;
			}

			ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(
				UIScreenFactory.MainMenuViewInstance.WaitForIntroThenAnimateSubMenu(_mainSection, onlineSubMenuButtonDatas, (int)onlineSubSection));
		}
		
		#region Network
		/// <summary>
		/// Removing the menu and input handlers first stops further selections from competing with
		/// the match transition. The device comes from the context's user data, cast through int.
		/// </summary>
		void OnPlayerConnected()
		{
			UIScreenFactory.MainMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;
			UIScreenViewMgr.Instance.FocusController.OnInputGenericReceived -= OnInputGenericReceived;

			if (MultiplayerManager.IsRankedGame)
			{
				ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eRankedModeContext, 0, (Device)(int)Context.UserData);
			}
			else
			{
				ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eFriendlyModeContext, 0, (Device)(int)Context.UserData);
			}
		}

		/// <summary>
		/// Same routing as OnPlayerConnected, triggered by the connected-to-server event.
		/// </summary>
		void OnConnectedToServer()
		{
			UIScreenFactory.MainMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;
			UIScreenViewMgr.Instance.FocusController.OnInputGenericReceived -= OnInputGenericReceived;

			if (MultiplayerManager.IsRankedGame)
			{
				ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eRankedModeContext, 0, (Device)(int)Context.UserData);
			}
			else
			{
				ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eFriendlyModeContext, 0, (Device)(int)Context.UserData);
			}
		}

		// Friendly match host starting
		void SendFriendInvite()
		{
			// The host-result handlers are attached before HostFriendlyMatch is called, so a
			// result raised during the call still reaches them. The fetching icon and deactivated
			// focus remain until CleanUpAfterFriendInvite.
			GameFramework.debug.Log.Network("MainMenuComponent.SendFriendInvite");
			IndependantMenuView iv = GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
			iv.ShowFetchingLeaderboardIcon(true);
			ManagerSingleton<MultiplayerManager>.Instance.onHostConnected += OnHostCreationDone;
			ManagerSingleton<MultiplayerManager>.Instance.onHostFailed += OnHostFailed;
			UIScreenViewMgr.Instance.FocusController.Deactivate();
			ManagerSingleton<MultiplayerManager>.Instance.HostFriendlyMatch();
		}
		// Cleanup after inviting or hosting a friendly match
		void CleanUpAfterFriendInvite()
		{
			// Reverses SendFriendInvite's icon, subscriptions and input block; the success,
			// failure and invite-cancel paths all call it.
			GameFramework.debug.Log.Network("MainMenuComponent.CleanUpAfterFriendInvite");
			IndependantMenuView iv = GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
			iv.ShowFetchingLeaderboardIcon(false);
			ManagerSingleton<MultiplayerManager>.Instance.onHostConnected -= OnHostCreationDone;
			ManagerSingleton<MultiplayerManager>.Instance.onHostFailed -= OnHostFailed;
			UIScreenViewMgr.Instance.FocusController.Activate();
		}
		// Start a friendly match
		void OnHostCreationDone()
		{
			GameFramework.debug.Log.Network("MainMenuComponent.OnHostCreationDone");
			// Cleanup comes first so the host handlers are detached and input restored before the
			// creator flag is set and the friendly context is requested.
			CleanUpAfterFriendInvite();
			// the one who starts it hosts the match
			ManagerSingleton<GlobalData>.Instance.GameSetup.IsFriendlyLobbyCreator = true;

			ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eFriendlyModeContext, 0, (Device)(int)Context.UserData);
		}
		// Couldn't start a friendly match up
		void OnHostFailed()
		{
			GameFramework.debug.Log.Network("MainMenuComponent.OnHostFailed");
			CleanUpAfterFriendInvite();
			DisplayPopUp(PopupTransitionMap.ePopupTransition.HostConnectionFailed, Device.Invalid, true, false);
		}
		// Cancelled invite screen while hosting a friendly match
		void OnInviteCancelled()
		{
			GameFramework.debug.Log.Network("MainMenuComponent.OnInviteCancelled");
			CleanUpAfterFriendInvite();
		}

		/// <summary>
		/// Reports the view's primary device, which the controls transition uses.
		/// </summary>
		protected override GameFramework.Device GetDevice()
		{
			return UIScreenFactory.MainMenuViewInstance.PrimaryDevice;
		}

		/// <summary>
		/// An open popup, indicated by a non-zero popup context uid, is ended first. Only when no
		/// popup is open is the fetching icon hidden and the back handling run for the main user's
		/// device.
		/// </summary>
		private void HandleInternetDisconnectionOnOnlineSection()
		{
			bool popupHandled = false;
			if (ContextSystem.GetContextMgr<PopupFlowContextMgr>().CurrentContextUid != 0u)
			{
				ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextEnd();
			}
			else
			{
				IndependantMenuView iv = GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
				iv.ShowFetchingLeaderboardIcon(false);
				HandleBackInput(ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device);
				popupHandled = true;
				DisplaySignInMessage(UILocalization.kNotSignedIn, UILocalization.kNotSignedInNoOnlineSignInNow);
			}
			if (popupHandled)
			{
			}
		}
		#endregion

		#region CommandLine

		/// <summary>
		/// Registers a debug page bound to the multiplayer manager; DestroyNetworkDebugMenu removes
		/// that same page and hides the debug menu.
		/// </summary>
		void CreateNetworkDebugMenu()
		{
			networkDebugMenuPage = new ObjectPage("Network", ManagerSingleton<MultiplayerManager>.Instance);
			ManagerSingleton<DebugMenu>.Instance.Add(networkDebugMenuPage);
		}

		void DestroyNetworkDebugMenu()
		{
			ManagerSingleton<DebugMenu>.Instance.Remove(networkDebugMenuPage);
			ManagerSingleton<DebugMenu>.Instance.Hide();
		}

		#endregion CommandLine

		/// <summary>
		/// Values double as button Uids. CountStart and Achievements are both 0, and CountEnd, 7,
		/// bounds the building loop.
		/// </summary>
		public enum eExtrasMainMenuSection
		{
			NoSelection = -1,
			CountStart = 0,
			Achievements = CountStart,
			Controls,
			Leaderboards,
			AboutRBI,
			TermsOfUse,
			AdditionalTerms,
			PrivacyPolicy,
			CountEnd,
		}
		/// <summary>
		/// NewFranchise aliases CountStart at 0 and ContinueFranchise is 1; CountEnd, 2, bounds the
		/// submenu loop.
		/// </summary>
		private enum eFranchiseSubSection
		{
			CountStart = 0,
			NewFranchise = CountStart,
			ContinueFranchise,
			CountEnd
		}
		/// <summary>
		/// Friendly aliases CountStart at 0 and Ranked is 1; CountEnd, 2, bounds the online submenu
		/// loop.
		/// </summary>
		private enum eOnlineSubSection
		{
			CountStart = 0,
			Friendly = CountStart,
			Ranked,
			CountEnd
		}
		public enum eOptionsPopupState
		{
			Triggered,
			Open,
			Closed,
			Count
		}
		private enum eOptionsSubSection
		{
			CountStart = 0,
			Settings = CountStart,
			Achievements,
			Leaderboard,
			Download,
			CountEnd
		}
		/// <summary>
		/// Exhibition shares 0 with CountStart, Season is 1, PostSeason is 2 and CountEnd is 3.
		/// NoSelection, -1, marks that no submenu is open.
		/// </summary>
		public enum ePlayMainMenuSection
		{
			NoSelection = -1,
			CountStart = 0,
			Exhibition = CountStart,
			Season,
			PostSeason,
			CountEnd
		}
		/// <summary>
		/// NewPostSeason aliases CountStart at 0, and the continue entry PostSeason is 1.
		/// </summary>
		private enum ePostSesaonSubSection
		{
			CountStart = 0,
			NewPostSeason = CountStart,
			PostSeason,
			CountEnd
		}
		private enum eSeasonSubSection
		{
			CountStart = 0,
			Season = CountStart,
			PostSeason,
			CountEnd
		}
	}
}
