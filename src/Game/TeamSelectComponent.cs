/*
 * Runs the team selection screen that sits between a mode-entry context and the next step of the
 * game flow. Enter maps the previous context to a mode, hooks view and popup events, and closes
 * the front-end doors. A coroutine chain then waits for the doors and loads data, and InitScreen
 * builds the team lists and side mapping. Player picks land in PlayersDataReady, indexed by
 * PlayingUser. When "next" is pressed, OnMobilePlayersReady writes them into GlobalData.GameSetup
 * and leaves after the outro animation. Run polls the online connection every frame and ticks the
 * ranked-search timeout, while the overridden listener methods adapt connection events for ranked
 * and friendly play.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using GameFramework;
using GFAsyncLib;
using GFContextLib;
using Game.EventData;

namespace Game
{
	/// <summary>
	/// A component of the team selection context that outlives a single visit, so Enter re-arms
	/// every per-visit flag. The previous context given to the constructor decides the mode, which
	/// team lists are built, whether ranked network events are hooked, and which context the screen
	/// moves to next.
	/// </summary>
	public class TeamSelectComponent : MultiplayerManagerCallbackListenerComponent
	{
		#region Members
		
		/// <summary>
		/// Derived in Enter from _prevContext and read by InitScreen and ReturnToPreviousContext. A
		/// previous context that Enter's switch doesn't list, such as eSeasonModeContext, leaves
		/// the mode unchanged, which is None on a fresh instance.
		/// </summary>
		public enum TeamSelectMode
		{
			None = 0,
			Exhibition,
			StartNewSeason,
			SeasonPreGame,
			OnlineRanked,
			OnlineFriendly
		};

		#region Constants
		
		protected const int _minInning				= 1;
		protected const int _maxInning				= 9;
		
		/// <summary>
		/// Used by InitScreen as the inning count for an exhibition game in trial mode.
		/// </summary>
		protected const int kInningCountOnTrialGame = 3;
		
		/// <summary>
		/// Length of the TimerTask that StartRankedMatchProcess builds. Run feeds it aDeltaTime,
		/// and once it has accumulated 30 the sequence calls PopupNoOpponentFound.
		/// </summary>
		protected const float kDelayBeforeTimeOut	= 30.0f;

		#endregion

		/// <summary>
		/// Set only by Enter's switch on _prevContext.
		/// </summary>
		private TeamSelectMode			_teamSelectMode;
		/// <summary>
		/// Read nowhere in the code shown here; it compares the mode against StartNewSeason.
		/// </summary>
		private bool StartingNewSeason
		{
			get { return TeamSelectMode.StartNewSeason == _teamSelectMode; }
		}
		
		/// <summary>
		/// Fixed for the component's lifetime by the constructor. Almost every branch below
		/// switches on it, so Enter and Leave, for example, agree on whether the ranked handlers
		/// were added.
		/// </summary>
		protected GameFlowContextMgr.ContextUid _prevContext;
		
		/// <summary>
		/// Index into kMobilePossibleInningCount that SetGameLength reads. With the default 0 it
		/// yields 3 innings.
		/// </summary>
		protected int					_mobileGameLenghtPage;
		/// <summary>
		/// Holds the eSeasonType chosen in the season-length popup as an int, which
		/// ConfigureNewFranchise casts back for Franchise.Setup. InitScreen zeroes it for the
		/// season mode context.
		/// </summary>
		protected int					_seasonLengthIndex;
		protected int					_inningCount				= 9;							// Default 9
		/// <summary>
		/// Maps a page index to innings: 0 gives 3, 1 gives 6, 2 gives 9. Any other index throws in
		/// SetGameLength.
		/// </summary>
		protected readonly int[]		kMobilePossibleInningCount	= { 3, 6, 9 };		
		
		/// <summary>
		/// Non-null only while a ranked opponent search is pending. Run ticks it, and it is dropped
		/// when it succeeds, in StopRankedMatchProcess, and in Clean.
		/// </summary>
		protected Task					_timeOutTask;

		/// <summary>
		/// One slot per PlayingUser cast to int, so Player1 is read at index 0. A null slot means
		/// that player isn't ready. eItemSelection fills a slot, ePlayerUnready clears it, and
		/// InitScreen and Clean reset both. Several exit paths read slot 0's Device, so they rely
		/// on the check that it is set.
		/// </summary>
		protected TeamSelectionData[]	PlayersDataReady			= new TeamSelectionData[2];

		/// <summary>
		/// Raised by InitScreen when a friendly guest finds itself not connected. Run consumes it
		/// once, after the view has finished setup.
		/// </summary>
		private bool					_shouldLeaveDueToError;
		/// <summary>
		/// Latch that limits disconnection handling in Run to once per visit. The error path also
		/// sets it, so the two branches never show two popups for the same visit.
		/// </summary>
		private bool					_disconnected;
		/// <summary>
		/// Becomes true on the first frame a connection is seen. Until then a missing connection is
		/// not treated as a drop.
		/// </summary>
		private bool					_hasClientConnected;
		/// <summary>
		/// Set by Leave so that Run stops its connection and timeout checks while the context is
		/// going away.
		/// </summary>
		private bool					_leaving;
		/// <summary>
		/// True once a ranked-mode invite has passed every check in GenericOnInviteAccept. It keeps
		/// the ranked search running on unready, skips DelayConnection's RPC, and lets
		/// GenericOnConnectedToSomeone finish the connection. Enter and a failed connection clear
		/// it.
		/// </summary>
		private bool                    _acceptedInviteWhileOnRanked;
		
		/// <summary>
		/// Exists only between Enter and Leave of a ranked visit.
		/// </summary>
		private GameFramework.debug.control.ObjectPage networkRankedDebugMenuPage;

		#endregion

		#region Accessors

		/// <summary>
		/// The property has the same name as its type. Under C# name lookup, GlobalData.Session
		/// reads the singleton instance, while GlobalData.eDisconnectionStatus still names the
		/// nested type.
		/// </summary>
		private GlobalData  GlobalData		{ get { return ManagerSingleton<GlobalData>.Instance; } }
		
		#endregion
	
		/// <summary>
		/// Keeps the previous context. The ActionTaskCount values and the run scope go straight to
		/// the base listener component.
		/// </summary>
		public TeamSelectComponent(GameFlowContextMgr.ContextUid prevContext)
			: base(new GFContextComponent.ActionTaskCount(0, 0, 1, 1, 0, 0), GFContextRunScope.eRunWhenEntered)
		{
			_prevContext			= prevContext;
		}

		/// <summary>
		/// Returns a completed task at once. Real setup continues in coroutines, so IsInitialized,
		/// SetupFinished and the player slots are not ready when Enter returns.
		/// </summary>
		protected override GFAsyncTask Enter(uint aActionTask)
		{
			GameFramework.debug.Log.XboxSystem("Entered TeamSelect Menu");
			// These flags persist across visits, so they are reset here before any handler or
			// coroutine can read them.
			_leaving								= false;
			ManagerSingleton<MultiplayerManager>.Instance.SkipBarrier 		= false;
			Utils.HasEnteredMainMenuLoadingFlow	= false;
			_disconnected							= false;
			_hasClientConnected						= false;
			_shouldLeaveDueToError					= false;

			// Cleared so the LoadData condition started later waits until InitScreen has rebuilt
			// the view and set it back to true.
			UIScreenFactory.TeamSelectionViewInstance.IsInitialized			= false;
			_acceptedInviteWhileOnRanked = false;		
			
			ManagerSingleton<MultiplayerManager>.Instance.DisableInputForLoading(false);

			// The ranked and friendly cases also fix GameSetup.GameMode now. OnMobilePlayersReady
			// sets it again when both players are ready.
			switch(_prevContext)
			{
				case GameFlowContextMgr.ContextUid.eExhibitionModeContext:
					_teamSelectMode = TeamSelectMode.Exhibition;
					break;
				
				case GameFlowContextMgr.ContextUid.eNewFranchiseContext:
				case GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModeContext:
					_teamSelectMode = TeamSelectMode.StartNewSeason;
					break;
		
				case GameFlowContextMgr.ContextUid.eFranchiseTeamSelectDisplayContext:
				case GameFlowContextMgr.ContextUid.eStandAlonePostSeasonSelectDisplayContext:
					_teamSelectMode = TeamSelectMode.SeasonPreGame;
					break;
				
				case GameFlowContextMgr.ContextUid.eRankedModeContext:
					_teamSelectMode = TeamSelectMode.OnlineRanked;
					ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode	= eGameMode.Ranked;
					break;
				
				case GameFlowContextMgr.ContextUid.eFriendlyModeContext:
					_teamSelectMode = TeamSelectMode.OnlineFriendly;
					ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode	= eGameMode.Friendly;
					break;
			}

			// Both handlers listen to the same view event. DisplayPopup removes only OnUICallback,
			// so screen input is ignored under a popup, while OnNetworkUICallback keeps receiving
			// selections and roster sync.
			UIScreenFactory.TeamSelectionViewInstance.OnUIScreenViewEvent 	+= OnUICallback;
			UIScreenFactory.TeamSelectionViewInstance.OnUIScreenViewEvent 	+= OnNetworkUICallback;

			((TeamSelectContext)Context).PopupUserFeedbackComponent.onTransitionCompleted		+= OnPopupFeedback;

			// Leave removes these handlers under the same condition. Changing one check without
			// the other would leave MultiplayerManager events pointing at this component.
			if( _prevContext == GameFlowContextMgr.ContextUid.eRankedModeContext)
			{
				ManagerSingleton<MultiplayerManager>.Instance.onPlayerConnected				+= OnPlayerConnected;
				ManagerSingleton<MultiplayerManager>.Instance.onConnectedToServer				+= OnConnectedToServer;
				
				CreateNetworkRankedDebugMenu();
			}

			// Starts the doors animation that the coroutine below polls for through DoorsClosed.
			ManagerSingleton<FrontEndSceneManager>.Instance.SetFrontEndState(FrontEndSceneManager.eAnimationList.DoorsClose, false);
			
			base.Enter(aActionTask);

			// Hosted on SimulationDataManager. A StopAllCoroutines on that manager, which several
			// exits call, also cancels this wait and the LoadData chain if they are still running.
			ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine( WaitForFrontEndSceneDoorsToClose() );

			return AsyncTaskMgr.DoneInstance;
		}

		/// <summary>
		/// Polls once per frame until the doors report closed. It then starts LoadData with
		/// InitScreen, a readiness condition (UI textures loaded and the view's IsInitialized,
		/// which InitScreen sets last), and the view's intro animation method.
		/// </summary>
		private IEnumerator WaitForFrontEndSceneDoorsToClose()
		{
			while( !ManagerSingleton<FrontEndSceneManager>.Instance.DoorsClosed )
			{
				yield return null;
			}

			ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine( LoadData( InitScreen,
                                                                              		() => ManagerSingleton<UITextureManager>.Instance.AssetsLoaded && UIScreenFactory.TeamSelectionViewInstance.IsInitialized,
                                                                              		UIScreenFactory.TeamSelectionViewInstance.PlayIntroAnimations ) );
		}
		
		/// <summary>
		/// Mirrors Enter: it detaches the same handlers, then clears the player slots and any
		/// pending timeout so the next visit starts empty.
		/// </summary>
		protected override GFAsyncTask Leave(uint aActionTask)
		{
			_leaving	= true;
			GameFramework.debug.Log.XboxSystem("Leave TeamSelect Menu");

			UIScreenFactory.TeamSelectionViewInstance.OnUIScreenViewEvent 	-= OnUICallback;
			UIScreenFactory.TeamSelectionViewInstance.OnUIScreenViewEvent 	-= OnNetworkUICallback;
		
			((TeamSelectContext)Context).PopupUserFeedbackComponent.onTransitionCompleted		-= OnPopupFeedback;
			
			if( _prevContext == GameFlowContextMgr.ContextUid.eRankedModeContext )
			{
				ManagerSingleton<MultiplayerManager>.Instance.onPlayerConnected				-= OnPlayerConnected;
				ManagerSingleton<MultiplayerManager>.Instance.onConnectedToServer				-= OnConnectedToServer;
				
				DestroyNetworkRankedDebugMenu();
			}

			base.Leave(aActionTask);

            // Every exit path of this component leaves BothPlayersReady set on the shared view.
            UIScreenFactory.TeamSelectionViewInstance.BothPlayersReady = true;

			Clean();

			return AsyncTaskMgr.DoneInstance;
		}

		/// <summary>
		/// Nulls both readiness slots and drops the timeout task. Without this, a stale selection
		/// could satisfy the readiness checks on the next visit.
		/// </summary>
		private void Clean()
		{
			for( int i = 0; i < 2; ++i )
				PlayersDataReady[i]						= null;
			
			_timeOutTask								= null;
		}
		
		/// <summary>
		/// Called as the outro callback of the season pre-game branch in OnMobilePlayersReady,
		/// after slot 0 was checked to be set. A previous context not listed here requests no
		/// transition at all.
		/// </summary>
		private void LeaveTeamSelectByContext()
		{
			switch( _prevContext )
			{
				case GameFlowContextMgr.ContextUid.eExhibitionModeContext:
                    UIScreenFactory.TeamSelectionViewInstance.BothPlayersReady = true;
					ContextMgr.RequestContextTransition(18, 0, Context.UserData, true);
					break;
				case GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModeContext:
                    UIScreenFactory.TeamSelectionViewInstance.BothPlayersReady = true;
					ContextMgr.RequestContextTransition(13, 0, PlayersDataReady[0].Device, true); //GameOptions
					break;
				case GameFlowContextMgr.ContextUid.eFranchiseTeamSelectDisplayContext:
					ContextMgr.RequestContextTransition(50, 0, PlayersDataReady[0].Device, true); //Franchise
					break;
				case GameFlowContextMgr.ContextUid.eStandAlonePostSeasonSelectDisplayContext:
					ContextMgr.RequestContextTransition(49, 0, PlayersDataReady[0].Device, true); //Standalonepostseason
					break;
			}
		}	

		/// <summary> Update the component.</summary>
		protected override void Run(float aDeltaTime)
		{
			// Every check below is skipped while leaving and until the view reports SetupFinished.
			// The view's Execute and base.Run still run every frame.
			if( !_leaving && UIScreenFactory.TeamSelectionViewInstance.SetupFinished)
			{
				// Handled here instead of in InitScreen so the popup appears only once the view
				// has finished setup. Setting _disconnected also stops the drop check below from
				// firing a second popup in the same visit.
				if( _shouldLeaveDueToError )
				{
					GameFramework.debug.Log.Network("_shouldLeaveDueToError == true");
					ClosePopUp();
					_shouldLeaveDueToError			= false;
					_disconnected					= true;
					// Core.IsUserSignedIn with the flag true chooses which of the two
					// host-connection-failure popups appears.
					DisplayPopup(Core.IsUserSignedIn((uint)UIScreenFactory.TeamSelectionViewInstance.PrimaryDevice, true) ? PopupTransitionMap.ePopupTransition.HostConnectionFailed :
				                                                                                                          	PopupTransitionMap.ePopupTransition.HostConnectionFailedNoInternet);
				}

				if( !_hasClientConnected && MultiplayerManager.IsConnected) {
					_hasClientConnected = true;
				}
				
				// A drop is reported only for an online game whose connection was seen at least
				// once, and only once per visit. Example: a guest that never connects keeps
				// _hasClientConnected false, so no disconnection popup appears from here.
				if( _hasClientConnected && MultiplayerManager.IsOnlineGame && !MultiplayerManager.IsConnected && !_disconnected ) {
					_disconnected			= true;

					// A non-None status means the disconnection was requested locally, as
					// StopFriendlyConnection does, so the status is reset instead of showing a
					// popup.
					if( ManagerSingleton<GlobalData>.Instance.DisconnectionStatus == GlobalData.eDisconnectionStatus.None)
					{
						HandleDisconnection();
					}
					else
					{
						ManagerSingleton<GlobalData>.Instance.ResetDisconnectionType();
					}
				}

				// The sequence runs its timer and then the no-opponent popup. Once Execute reports
				// success the task is dropped, so it cannot fire twice.
				if( _timeOutTask != null )
				{
					Task.Status status						= _timeOutTask.Execute(aDeltaTime);
					if( status == Task.Status.Succeeded )
						_timeOutTask						= null;
				}
			}

			UIScreenFactory.TeamSelectionViewInstance.Execute();
			base.Run(aDeltaTime);
		}

		/// <summary>
		/// Last step of the ranked timeout sequence. It stops the search before asking whether to
		/// retry, and OnPopupFeedback handles the answer.
		/// </summary>
		protected void PopupNoOpponentFound()
		{
			StopRankedMatchProcess();
			DisplayPopup(PopupTransitionMap.ePopupTransition.RankedOpponentNotFound); //ASK IF USER WANTS TO RETRY
		}

		/// <summary>
		/// Removes OnUICallback so screen input is ignored while the popup is up. OnPopupFeedback
		/// adds it back on cancel, retry and negative answers. Removing a handler that isn't
		/// attached does nothing in C#, so nested popups are harmless here.
		/// </summary>
		protected void DisplayPopup(PopupTransitionMap.ePopupTransition popupType)
		{
			UIScreenFactory.TeamSelectionViewInstance.OnUIScreenViewEvent 						-= OnUICallback;
			// The returned transition is handed to the feedback component, which later raises
			// onTransitionCompleted and so reaches OnPopupFeedback with the player's answer.
			GFContextMgr.ContextTransition popupTransition			= ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition(1, (uint)popupType, Context.UserData, true);
			((TeamSelectContext)Context).PopupUserFeedbackComponent.RunTransition(popupTransition, popupType);
		}

		/// <summary>
		/// Unlike DisplayPopup, this leaves OnUICallback attached and gets no answer through
		/// OnPopupFeedback.
		/// </summary>
		protected void DisplayGameOptions(Device device)
		{
			ManagerSingleton<PromptsManager>.Instance.Clear();
			ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition(2, 0, device, true);
		}		
		
		/// <summary>
		/// Flags the roster as modified, then picks the lineup transition from the previous
		/// context. Other contexts only set the flag.
		/// </summary>
		private void EnterModifyLineupContext()
		{
			ManagerSingleton<GlobalData>.Instance.ModifiedRoster	= true;
			
			switch( _prevContext )
			{
				case GameFlowContextMgr.ContextUid.eSeasonModeContext:
					ContextMgr.RequestContextTransition(42, 0, PlayersDataReady[0].Device, true); //SelectModifiedSeason
					break;
				case GameFlowContextMgr.ContextUid.eExhibitionModeContext:
					ContextMgr.RequestContextTransition(41, 0, PlayersDataReady[0].Device, true); //SelectModifiedExhibition
					break;
				case GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModeContext:
					ContextMgr.RequestContextTransition(43, 0, PlayersDataReady[0].Device, true); //SelectModifiedStandAlone
					break;
				case GameFlowContextMgr.ContextUid.eNewFranchiseContext:
					ContextMgr.RequestContextTransition(46, 0, PlayersDataReady[0].Device, true); //Modified Franchise
					break;
			}
		}	
		
		/// <summary>
		/// Blocks view input and starts the outro, then polls each frame until it finishes before
		/// invoking the callback. Callers stop SimulationDataManager's coroutines first so that no
		/// other wait from this screen runs at the same time.
		/// </summary>
		IEnumerator DelayForOutroThenExit(System.Action callback)
		{
			UIScreenFactory.TeamSelectionViewInstance.BlockAllInput();
			UIScreenFactory.TeamSelectionViewInstance.PlayOutroAnimations();
			while(!UIScreenFactory.TeamSelectionViewInstance.OutroAnimFinished)
				yield return null;
			
			callback();
		}

		/// <summary>
		/// Does not start the outro itself. Callers that need it call PlayOutroAnimations right
		/// after starting this coroutine.
		/// </summary>
		IEnumerator DelayForOutroThenReturn(object obj)
		{
			while(!UIScreenFactory.TeamSelectionViewInstance.OutroAnimFinished)
				yield return null;
			
			ReturnToPreviousContext(obj);
		}

		/// <summary>
		/// obj is cast to UIScreenView, so callers pass either the team selection view or the
		/// object carried by the nav-back event. Season pre-game returns to lineup editing, and
		/// every other mode returns to the front end.
		/// </summary>
		private void ReturnToPreviousContext(object obj)
		{
			UIScreenFactory.TeamSelectionViewInstance.BothPlayersReady 				= true;
			UIScreenFactory.TeamSelectionViewInstance.NeedToQuit 					= true;

			switch( _teamSelectMode ) 
			{
				case TeamSelectMode.SeasonPreGame:
					ContextMgr.RequestContextTransition(23, 0, ((UIScreenView)obj).PrimaryDevice, true); // Modify Lineup
					break;
				default:
					// Need to indicate the roster select context that it's no longer coming from team select for
					// a custom match (Exhibition)
					TeamSelectionView.BlackboardData.ShouldUse = false;
					// Closes the doors again before the front-end transition, as Enter does on the
					// way in.
					ManagerSingleton<FrontEndSceneManager>.Instance.SetFrontEndState(FrontEndSceneManager.eAnimationList.DoorsClose, false);

				ContextMgr.RequestContextTransition(4, 0, ((UIScreenView)obj).PrimaryDevice, true); // FrontEnd
					break;
			}
		}
		
		/// <summary>
		/// Flags the roster as modified and requests the next context. Offline modes pass slot 0's
		/// device, online modes pass the context's user data. A previous context not listed, such
		/// as season pre-game, only sets the flag.
		/// </summary>
		private void EnterNextContext()
		{
			ManagerSingleton<GlobalData>.Instance.ModifiedRoster	= true;
			
			switch( _prevContext )
			{
				case GameFlowContextMgr.ContextUid.eExhibitionModeContext:
					// Exhibition progress is seeded from player 1's team and the current roster
					// type and size before the lineup context opens.
					GlobalData.Session.MainUser.GameProgress.Exhibition.Setup(PlayersDataReady[0].TeamData.Team, GlobalData.Session.MainUser.Options.RosterType, ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Exhibition.RosterSize);
					ContextMgr.RequestContextTransition(47, 0, PlayersDataReady[0].Device, true); //Modify Lineup
					break;
				case GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModeContext:
					ContextMgr.RequestContextTransition(23, 0, PlayersDataReady[0].Device, true); //Modify Lineup
					break;
				case GameFlowContextMgr.ContextUid.eNewFranchiseContext:
					ContextMgr.RequestContextTransition(23, 0, PlayersDataReady[0].Device, true); //Modify Lineup
					break;
				case GameFlowContextMgr.ContextUid.eFriendlyModeContext:
					ContextMgr.RequestContextTransition(70, 0, Context.UserData, true); //Create/Join Match
					break;
				case GameFlowContextMgr.ContextUid.eRankedModeContext:
					ContextMgr.RequestContextTransition(69, 0, Context.UserData, true); //Create/Join Match										
					break;			
			}
		}

		/// <summary>
		/// Reached from the season-length popup. The franchise is set up with player 1's team and
		/// the roster size of the franchise's current season, then the flow moves on through
		/// EnterNextContext.
		/// </summary>
		private void ConfigureNewFranchise(eSeasonType seasonLength)
		{
			_seasonLengthIndex				= (int)seasonLength;

			GlobalData.Session.MainUser.GameProgress.Franchise.Setup((eSeasonType)_seasonLengthIndex, PlayersDataReady[0].TeamData.Team, GlobalData.Session.MainUser.Options.RosterType, ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.RosterSize);
			EnterNextContext();
			
			UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eStartGame);
		}
		
		/// <summary>
		/// Routes popup answers by popup type. Answers that don't re-add OnUICallback leave screen
		/// input detached, which suits the branches that exit the screen.
		/// </summary>
		protected void OnPopupFeedback(PopupTransitionMap.ePopupTransition transitionId, PopupButtonData popupData, Device device) 
		{
			switch (transitionId)
			{
				// Choice1 to Choice3 map to a full, half and short season. Cancel restores screen
				// input so another team can be picked.
				case PopupTransitionMap.ePopupTransition.SeasonLength:
				{
					switch(popupData.Type)
					{
						case PopupButtonData.eButtonType.Choice1:
						{
							ConfigureNewFranchise(eSeasonType.Full);
							break;
						}
						case PopupButtonData.eButtonType.Choice2:
						{
							ConfigureNewFranchise(eSeasonType.Half);
							break;
						}
						case PopupButtonData.eButtonType.Choice3:
						{
							ConfigureNewFranchise(eSeasonType.Short);
							break;
						}
						case PopupButtonData.eButtonType.Cancel:
						{
							UIScreenFactory.TeamSelectionViewInstance.OnUIScreenViewEvent		+= OnUICallback;
							break;
						}
					}
					break;
				}
				case PopupTransitionMap.ePopupTransition.RankedOpponentNotFound:
				{
					switch(popupData.Type)
					{
						// Retry restores input and restarts both the search and a fresh timeout.
						case PopupButtonData.eButtonType.PositiveAnswer:
						{
							UIScreenFactory.TeamSelectionViewInstance.OnUIScreenViewEvent		+= OnUICallback;
							StartRankedMatchProcess();
							break;
						}
						case PopupButtonData.eButtonType.NegativeAnswer:
						{
							// Order matters: other coroutines are stopped, then the return waits
							// for the outro, which is only started at the end, after selection
							// data is reset and focus is turned off.
							ManagerSingleton<SimulationDataManager>.Instance.StopAllCoroutines();
							ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(DelayForOutroThenReturn(UIScreenFactory.TeamSelectionViewInstance));
							ManagerSingleton<GlobalData>.Instance.GameSetup.ResetTeamSelectionData();
							UIScreenViewMgr.Instance.FocusController.Deactivate();
							UIScreenFactory.TeamSelectionViewInstance.PlayOutroAnimations();
							
							break;
						}
					}
					break;
				}
				// Each of these session-ending popups shares one answer handling: a positive
				// answer tears the session down, and a negative one only restores screen input.
				case PopupTransitionMap.ePopupTransition.HostCloseFriendlySession:
				case PopupTransitionMap.ePopupTransition.FriendlySessionClosedByHost:
				case PopupTransitionMap.ePopupTransition.GuestQuitFriendlySession:
				case PopupTransitionMap.ePopupTransition.FriendlySessionQuittedByGuest:
				case PopupTransitionMap.ePopupTransition.FriendlySessionUnavailable:
				case PopupTransitionMap.ePopupTransition.FriendlySessionUnavailableAutoDecline:
				case PopupTransitionMap.ePopupTransition.FriendlyDualDisconnectionTeamSelect:
				case PopupTransitionMap.ePopupTransition.RankedDisconnectionInFrontEnd:
				{
					switch(popupData.Type)
					{	
						case PopupButtonData.eButtonType.PositiveAnswer:
						{
							// The peer is notified only while the game is online, players are
							// synced and the link is still up.
							if( MultiplayerManager.IsOnlineGame &&
							    UIScreenFactory.TeamSelectionViewInstance.ArePlayerSynced &&
							    MultiplayerManager.IsConnected )
							{
								 // The bool argument is true only when the answered popup is
								 // HostCloseFriendlySession.
								 ManagerSingleton<MultiplayerManager>.Instance.GetComponent<NetworkView>().RPC("RPC_TeamSelection_DisplayPopupFriendlySessionTerminated", RPCMode.Others, transitionId == PopupTransitionMap.ePopupTransition.HostCloseFriendlySession);
							}
							
							ManagerSingleton<MultiplayerManager>.Instance.SetHostTerminating();
							
							// Started on GlobalData rather than SimulationDataManager, so the
							// StopAllCoroutines calls on SimulationDataManager, including the one
							// inside DelayDisconnection, do not cancel it. IsHost is read now, at
							// answer time.
							ManagerSingleton<GlobalData>.Instance.StartCoroutine(DelayDisconnection(device, MultiplayerManager.IsHost));
							break;
						}
						case PopupButtonData.eButtonType.NegativeAnswer:
						{
							UIScreenFactory.TeamSelectionViewInstance.OnUIScreenViewEvent		+= OnUICallback;
							break;
						}
					}
					break;
				}
			}
		}

		/// <summary>
		/// Waits one frame, records who asked for the disconnection and starts tearing the
		/// connection down. Because a status is recorded, Run later resets it instead of showing a
		/// drop popup. It returns through the outro only when a main user exists and is signed in
		/// (flag false).
		/// </summary>
		IEnumerator DelayDisconnection(Device device, bool isHost)
		{
			yield return 0;
			GlobalData.eDisconnectionStatus disconnectionStatus = isHost ? GlobalData.eDisconnectionStatus.RequestedByHost : GlobalData.eDisconnectionStatus.RequestedByGuest;
			StopFriendlyConnection(disconnectionStatus);

			UIScreenFactory.TeamSelectionViewInstance.BothPlayersReady 				= true;
			UIScreenFactory.TeamSelectionViewInstance.NeedToQuit 					= true;

			if(ManagerSingleton<GlobalData>.Instance.Session.MainUser != null &&
				Core.IsUserSignedIn((uint)ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device, false))
			{
				ManagerSingleton<SimulationDataManager>.Instance.StopAllCoroutines();
				ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(DelayForOutroThenReturn(UIScreenFactory.TeamSelectionViewInstance));
				ManagerSingleton<GlobalData>.Instance.GameSetup.ResetTeamSelectionData();
				UIScreenViewMgr.Instance.FocusController.Deactivate();
				UIScreenFactory.TeamSelectionViewInstance.PlayOutroAnimations();
			}

		}

		/// <summary>
		/// Builds the timeout sequence before asking MultiplayerManager to search with the main
		/// user's device, and switches the view into its searching state.
		/// </summary>
		private void StartRankedMatchProcess()
		{
			_timeOutTask				= new TaskSequence(
														new TimerTask (kDelayBeforeTimeOut, true),
                                         				new DelegateTask(() => { PopupNoOpponentFound(); })
			);
			
			ManagerSingleton<MultiplayerManager>.Instance.StartRankedMatch((uint)ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device, 0, 100);
			UIScreenFactory.TeamSelectionViewInstance.ToggleSearch_RankedOpponent();
		}
		
		/// <summary>
		/// Dropping the task cancels the timeout, because Run only ticks a non-null task. The
		/// search and its UI state are ended as well.
		/// </summary>
		private void StopRankedMatchProcess()
		{
			_timeOutTask				= null;
			
			ManagerSingleton<MultiplayerManager>.Instance.StopRankedMatch();
			UIScreenFactory.TeamSelectionViewInstance.EndSearch_RankedOpponent();
		}
		
		/// <summary>
		/// Stays attached while popups are shown, so selections and roster sync are still recorded.
		/// </summary>
		private void OnNetworkUICallback(UIEventID eventId, object obj)
		{
			switch(eventId)
			{
				// Both handlers are removed before the outro so no late event can change the
				// player slots while the screen is exiting.
				case UIEventID.eOnlineRostersSynced:
					GameFramework.debug.Log.Network("Online Rosters Synced");
		
					UIScreenFactory.TeamSelectionViewInstance.OnUIScreenViewEvent			-= OnUICallback;
					UIScreenFactory.TeamSelectionViewInstance.OnUIScreenViewEvent 			-= OnNetworkUICallback;
		               		
					ManagerSingleton<SimulationDataManager>.Instance.StopAllCoroutines();
					ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(DelayForOutroThenExit(() => { EnterNextContext(); }));
		         	UIScreenViewMgr.Instance.FocusController.Deactivate();
		         	UIScreenFactory.TeamSelectionViewInstance.PlayOutroAnimations();
					break;
				
				// obj must be ItemSelectionData whose Object is TeamSelectionData. A new pick for
				// the same player overwrites that player's slot, and player 1's team is also
				// copied to GlobalData.userTeam.
				case UIEventID.eItemSelection:
					ItemSelectionData 		itemSelectionData		= (ItemSelectionData)obj;
					TeamSelectionData 		teamSelectionData		= itemSelectionData.Object as TeamSelectionData;
					PlayersDataReady[(int)teamSelectionData.PlayingUser]		= teamSelectionData;

					if( teamSelectionData.PlayingUser == PlayingUser.Player1 )
					{
						ManagerSingleton<GlobalData>.Instance.userTeam = teamSelectionData.TeamData.Team;
					}
					break;
			}
		}
		
		/// <summary>
		/// Handles screen input. It is detached while a popup is up and during exits.
		/// </summary>
		private void OnUICallback(UIEventID eventId, object obj)
		{
			switch(eventId)
			{
				case UIEventID.ePlayerJoined:
					TeamSelectionView 		teamSelection		= (TeamSelectionView)obj;
					Utils.SetPresenceMenus((uint)teamSelection.GetPlayingUserDevice(PlayingUser.Player2));
				break;	
			
				case UIEventID.eMobileTeamSelectNextPressed:
					OnMobilePlayersReady();
					break;
			
				case UIEventID.eTeamSideUpdated:
					// The payload is an object array holding the playing user first and the team
					// side second.
					PlayingUser			teamSidePlayingUser			= (PlayingUser)(int)((object[])obj)[0];
					TeamSide			teamSide					= (TeamSide)(int)((object[])obj)[1];
		
					UIScreenFactory.TeamSelectionViewInstance.SetTeamSidePlayingUser(teamSide, teamSidePlayingUser);
					break;
				
				case UIEventID.eNavBack:
					NavigateBackward(obj);
					break;
			
				// Clearing the slot makes that player not ready again. In ranked mode, unless an
				// invite was accepted, it also cancels the opponent search and its timeout.
				case UIEventID.ePlayerUnready:
					PlayingUser			unreadyPlayingUser			= (PlayingUser)obj;
					PlayersDataReady[(int)unreadyPlayingUser]		= null;
					UISound.Play(UISound.SoundType.eBack, UISound.SoundEvent.eUnready);
			        
					if( _prevContext == GameFlowContextMgr.ContextUid.eRankedModeContext && !_acceptedInviteWhileOnRanked )
					{
						StopRankedMatchProcess();
					}
					break;
				
				case UIEventID.eLeaderboardRequest:
					Device targetDevice = (Device)obj;
					ContextMgr.RequestContextTransition(15, 0, targetDevice, true);
					break;
				
				case UIEventID.eOnlineWarningPopup:
					PopupTransitionMap.ePopupTransition popupType	= (PopupTransitionMap.ePopupTransition)obj;
					DisplayPopup(popupType);	
					break;
				
				case UIEventID.eOpenGameOptions:
					DisplayGameOptions((Device)obj);
					UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eOpen);
					break;
			}
		}
		
		/// <summary>
		/// The online and exhibition contexts require both slots. New franchise and the standalone
		/// post-season mode need only slot 0. The season pre-game contexts need slot 0 and take the
		/// opponent from the active season.
		/// </summary>
		private void OnMobilePlayersReady()
		{
			switch (_prevContext)
			{	
				case GameFlowContextMgr.ContextUid.eRankedModeContext:
				case GameFlowContextMgr.ContextUid.eFriendlyModeContext:
				case GameFlowContextMgr.ContextUid.eExhibitionModeContext:
					if(PlayersDataReady[0] != null && PlayersDataReady[1] != null )
					{
						// Stored by screen side. InitScreen reads these on a later visit to rotate
						// the lists to the same teams.
						ManagerSingleton<GlobalData>.Instance.GameSetup.TeamSelectLeftTeam		= PlayersDataReady[0].TeamData.Team;
						ManagerSingleton<GlobalData>.Instance.GameSetup.TeamSelectRightTeam		= PlayersDataReady[1].TeamData.Team;
										
						// teamSideTeamSelectData is built Home first, then Away, and read with
						// (int)teamSide below. Example: if the home user is Player2 and slot 0
						// holds Player1, the home entry is slot 1 and the away entry is slot 0.
						PlayingUser homeUser = UIScreenFactory.TeamSelectionViewInstance.GetPlayingUserForTeamSide(TeamSide.Home);
						PlayingUser awayUser = UIScreenFactory.TeamSelectionViewInstance.GetPlayingUserForTeamSide(TeamSide.Away);
										
						TeamSelectionData[] teamSideTeamSelectData =
						{ 	
							PlayersDataReady[0].PlayingUser == homeUser ? PlayersDataReady[0] : PlayersDataReady[1],
							PlayersDataReady[0].PlayingUser == awayUser ? PlayersDataReady[0] : PlayersDataReady[1]
						};

						// The blackboard keeps teams and uniforms per player slot, plus
						// IsLeftSideHome, so InitScreen can restore both teams and the side
						// mapping when an exhibition screen is shown again.
						for( int i = 0; i < 2; ++i )
						{
							TeamSelectionView.BlackboardData.Teams[i]			= PlayersDataReady[(int)i].TeamData.Team;
							TeamSelectionView.BlackboardData.UniformIndices[i]	= PlayersDataReady[(int)i].UniformSelectedIndex;
						}
						TeamSelectionView.BlackboardData.IsLeftSideHome	= homeUser == PlayingUser.Player1;
						TeamSelectionView.BlackboardData.ShouldUse		= true;
						
						// Ranked starts from Current, other modes from the user's option. For
						// ranked and friendly the value is then replaced by whether a downloadable
						// roster exists, and that result is written back into the user's options.
						eRosterType rosterType = (eRosterType)((_prevContext == GameFlowContextMgr.ContextUid.eRankedModeContext) ? (int)eRosterType.Current : (int)(ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RosterType));
						
						if (_prevContext == GameFlowContextMgr.ContextUid.eRankedModeContext ||
						    _prevContext == GameFlowContextMgr.ContextUid.eFriendlyModeContext)
						{
							if(RosterUtils.HasDownloadableRoster)
							{
								rosterType = eRosterType.Current;
							}
							else
							{
								rosterType = eRosterType.Original;
							}
							ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RosterType			= rosterType;
						}
							
						if( _prevContext ==GameFlowContextMgr.ContextUid.eRankedModeContext )
						{
							GameFramework.debug.Log.UI("Ranked Team Selection");
						}
						else if( _prevContext ==GameFlowContextMgr.ContextUid.eFriendlyModeContext )
						{
							GameFramework.debug.Log.UI("Friendly Team Selection");
						}
						else
						{
							GameFramework.debug.Log.UI("Exhibition Team Selection");
						}
						GameFramework.debug.Log.UI("-----------------------");
		
						// The home team's DH rule is used for both sides. Alumni content is
						// applied only to sides played by a non-AI device, and only when it is
						// unlocked.
						bool dhSetting = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(teamSideTeamSelectData[(int)TeamSide.Home].TeamData.Team).UsesDH;
						bool isAlumniOn = Singleton<GameContentAcessibilityManager>.Instance.IsContentUnlocked(eUnlockableContentType.AlumniDLC);

						for( TeamSide teamSide = TeamSide.Home ; teamSide < TeamSide.Count; ++teamSide )                        
						{
		                      TeamSelectionData setup = teamSideTeamSelectData[(int)teamSide];
		
							int teamUniformID;
							User userReference = GlobalData.Session.FindUser(setup.Device);
		                      ManagerSingleton<GlobalData>.Instance.GameSetup.SetUser(teamSide, setup.PlayingUser, userReference);
							ManagerSingleton<GlobalData>.Instance.GameSetup.SetTeam(teamSide, setup.TeamData.Team, rosterType, dhSetting, setup.Device != GameFramework.Device.Ai && isAlumniOn);	
							
							// Ranked uses the Home uniform index for all-star teams and the side's
							// index otherwise, for example (int)TeamSide.Away for a regular away
							// team. Other modes use the player's pick, or index 0 for an all-star
							// team.
							if( _prevContext == GameFlowContextMgr.ContextUid.eRankedModeContext )
							{
								teamUniformID = eTeamExtension.IsAllStar(setup.TeamData.Team) ? (int)TeamSide.Home : (int)teamSide;
							}
							else
							{
								teamUniformID = setup.TeamData.Team.IsAllStar() == false ? setup.UniformSelectedIndex : 0;
							}
							
							ManagerSingleton<GlobalData>.Instance.GameSetup.SetUniform(teamSide, setup.TeamData.UniformsData[teamUniformID].Uniform);
		
							GameFramework.debug.Log.UI("-->home Player: " + UIScreenFactory.TeamSelectionViewInstance.GetPlayingUserForTeamSide(TeamSide.Home));
							GameFramework.debug.Log.UI("-->away Player: " + UIScreenFactory.TeamSelectionViewInstance.GetPlayingUserForTeamSide(TeamSide.Away));
							GameFramework.debug.Log.UI("Team Side: " + teamSide);
							GameFramework.debug.Log.UI("PlayingUser: " + setup.PlayingUser);
							GameFramework.debug.Log.UI("Device: " + setup.Device);
							GameFramework.debug.Log.UI("Team: " + setup.TeamData.Team);
							GameFramework.debug.Log.UI("Uniform: " + setup.TeamData.UniformsData[teamUniformID].Uniform);
							GameFramework.debug.Log.UI("\n");
						}
		                
						ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode = (_prevContext == GameFlowContextMgr.ContextUid.eExhibitionModeContext) 	? eGameMode.Exhibition :
																			(_prevContext == GameFlowContextMgr.ContextUid.eRankedModeContext) 		? eGameMode.Ranked :
																			eGameMode.Friendly;
		                
						GameFramework.debug.Log.UI("Inning Num: " + ManagerSingleton<GlobalData>.Instance.GameSetup.NbInnings);
						GameFramework.debug.Log.UI("Game Mode: " + ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode);
		
						// The handlers are removed and the coroutines stopped before the outro, so
						// the screen cannot react again while exiting. EnterNextContext then runs
						// from the outro callback.
						UIScreenFactory.TeamSelectionViewInstance.OnUIScreenViewEvent			-= OnUICallback;
						UIScreenFactory.TeamSelectionViewInstance.OnUIScreenViewEvent 			-= OnNetworkUICallback;
		                
						ManagerSingleton<SimulationDataManager>.Instance.StopAllCoroutines();
		                ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(DelayForOutroThenExit(() => { EnterNextContext(); }));
		                
						UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eReady);
					}
					else
					{
						UISound.Play(UISound.SoundType.eError, UISound.SoundEvent.eGeneric);
					}
					break;
				
				// Only player 1's pick is needed. The season-length popup follows, and its answer
				// continues in OnPopupFeedback through ConfigureNewFranchise.
				case GameFlowContextMgr.ContextUid.eNewFranchiseContext:
					if(PlayersDataReady[0] != null)
					{
						UIScreenFactory.TeamSelectionViewInstance.BothPlayersReady = true;
						DisplayPopup(PopupTransitionMap.ePopupTransition.SeasonLength);
					}
					break;
				
				// Needs only player 1's team. SetupSeason runs the season setup coroutine and then
				// moves on.
				case GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModeContext:
					if(PlayersDataReady[0] != null)
					{
						ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(SetupSeason());
					}
					break;
					
				// The matchup comes from the active season. Player 1 takes the side of the
				// season's user team and the AI takes the other side.
				case GameFlowContextMgr.ContextUid.eFranchiseTeamSelectDisplayContext:
				case GameFlowContextMgr.ContextUid.eStandAlonePostSeasonSelectDisplayContext:
				{
					if(PlayersDataReady[0] == null)
					{
						break;
					}
					UIScreenFactory.TeamSelectionViewInstance.BothPlayersReady				= true;
					
					ISeason currentSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason;
					
					bool dhSetting = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(currentSeason.HomeTeam).UsesDH;
					bool isAlumniOn = Singleton<GameContentAcessibilityManager>.Instance.IsContentUnlocked(eUnlockableContentType.AlumniDLC);

					// The user is home when the season's user team equals its home team.
					TeamSide			headToHeadUserSide			= currentSeason.CurrentUserTeam == currentSeason.HomeTeam ? TeamSide.Home : TeamSide.Away;
					TeamSide			CPUUserSide					= headToHeadUserSide.OtherSide();
		
					ManagerSingleton<GlobalData>.Instance.GameSetup.SetUser(headToHeadUserSide, PlayingUser.Player1, ManagerSingleton<GlobalData>.Instance.Session.FindUser(ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device));
					ManagerSingleton<GlobalData>.Instance.GameSetup.SetUser(CPUUserSide, PlayingUser.Player2, ManagerSingleton<GlobalData>.Instance.Session.FindUser(Device.Ai));
					
					// The user's uniform comes from their selected index. The CPU side uses the
					// index derived just below.
					ManagerSingleton<GlobalData>.Instance.GameSetup.SetUniform(headToHeadUserSide, PlayersDataReady[0].TeamData.UniformsData[PlayersDataReady[0].UniformSelectedIndex].Uniform);
						
					eTeam teamToUse = eTeam.None;
					
					if(CPUUserSide == TeamSide.Home)
					{
						teamToUse = currentSeason.HomeTeam;
					}
					else
					{
						teamToUse = currentSeason.AwayTeam;
					}
	
					// Example: a regular CPU team on the away side gets index (int)TeamSide.Away,
					// while an all-star CPU team gets the Home index on either side.
					int teamUniformID = eTeamExtension.IsAllStar(teamToUse) ? (int)TeamSide.Home : (int)CPUUserSide;
					
					ManagerSingleton<GlobalData>.Instance.GameSetup.SetUniform(CPUUserSide,	eTeamExtension.GetUniformMenuData(teamToUse, ManagerSingleton<SimulationDataManager>.Instance.UniformsBank)[teamUniformID].Uniform);
		
					eRosterType rosterType = ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RosterType;
					
					// Both teams come from the season, and alumni content applies only to the
					// user's side.
					ManagerSingleton<GlobalData>.Instance.GameSetup.SetTeam(TeamSide.Home, currentSeason.HomeTeam, rosterType, dhSetting, isAlumniOn && headToHeadUserSide == TeamSide.Home);	
					ManagerSingleton<GlobalData>.Instance.GameSetup.SetTeam(TeamSide.Away, currentSeason.AwayTeam, rosterType, dhSetting, isAlumniOn && headToHeadUserSide == TeamSide.Away);
							
					UIScreenFactory.TeamSelectionViewInstance.OnUIScreenViewEvent			-= OnUICallback;
					UIScreenFactory.TeamSelectionViewInstance.OnUIScreenViewEvent 			-= OnNetworkUICallback;
						
					ManagerSingleton<SimulationDataManager>.Instance.StopAllCoroutines();
					// Leaves through LeaveTeamSelectByContext, not EnterNextContext, so the flow
					// returns to the season screen for these contexts.
					ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(DelayForOutroThenExit(() => { LeaveTeamSelectByContext(); }));
						
					UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eReady);
					
					break;
				}
			}
		}		
		
		/// <summary>
		/// Detaches both handlers, then yields the season Setup coroutine, so Unity resumes here
		/// only after it completes, before moving on through EnterNextContext. It does not play the
		/// outro.
		/// </summary>
		IEnumerator SetupSeason()
		{
			GlobalData.Session.MainUser.GameProgress.StandalonePostseason.Clear();
		
			UIScreenFactory.TeamSelectionViewInstance.OnUIScreenViewEvent					-= OnUICallback;
			UIScreenFactory.TeamSelectionViewInstance.OnUIScreenViewEvent 					-= OnNetworkUICallback;
	
			yield return ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(GlobalData.Session.MainUser.GameProgress.StandalonePostseason.Setup(PlayersDataReady[0].TeamData.Team, ManagerSingleton<GlobalData>.Instance.RosterSize, ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RosterType));
	
			EnterNextContext();
		}
		
		#region Initialization
		
		/// <summary>
		/// Runs inside LoadData after the doors close. It rebuilds the slots, picks devices and
		/// names, builds and rotates the team lists, configures the view and side mapping, and sets
		/// IsInitialized last to release LoadData's wait.
		/// </summary>
		private void InitScreen()
		{
			PlayersDataReady				= new TeamSelectionData[2];
			
			// Get Players
			Device deviceP1;
			Device deviceP2;
			string playerName1;
			string playerName2;

			// For a guest of an online friendly game that is not connected, the error is only
			// flagged here. Run shows the popup once setup has finished.
			if (_prevContext == GameFlowContextMgr.ContextUid.eFriendlyModeContext)
			{
				deviceP1                = (Device)Context.UserData;
				deviceP2                = Device.LocalUserCount;

				if( !MultiplayerManager.IsConnected && MultiplayerManager.IsOnlineGame && MultiplayerManager.IsHost == false)
				{
					_shouldLeaveDueToError = true;
				}
				
				playerName1 = GetPlayerName(deviceP1, PlayingUser.Player1);
				playerName2	= GetPlayerName(deviceP2, PlayingUser.Player2);
			}
			else if (_prevContext == GameFlowContextMgr.ContextUid.eRankedModeContext)
			{
	              deviceP1                = (Device)Context.UserData;
	              deviceP2                = Device.LocalUserCount;
	              
	          playerName1 = GetPlayerName(deviceP1, PlayingUser.Player1);
				playerName2	= GetPlayerName(deviceP2, PlayingUser.Player2);
			}
			else
			{
				// Offline modes give player 2 an invalid device but name that side from the AI
				// device, so it shows the CPU name.
				deviceP1                = (Device)Context.UserData;
				deviceP2                = Device.Invalid;

				playerName1				= GetPlayerName(deviceP1, PlayingUser.Player1);
				playerName2				= GetPlayerName(Device.Ai, PlayingUser.Player2);
			}

			List<TeamData> leftTeamdData			= new List<TeamData>();
			List<TeamData> rightTeamdData			= new List<TeamData>();
			
			// In several modes both sides share one list instance, but the rotation below builds
			// separate lists. StartNewSeason has no right-side teams, and a mode of None leaves
			// both lists empty.
			switch(_teamSelectMode)
			{
				case TeamSelectMode.Exhibition:
					leftTeamdData					= CreateTeamDB(eTeamExtension.GetAllTeams());
					rightTeamdData					= leftTeamdData;
					break;
		
				case TeamSelectMode.StartNewSeason:
					leftTeamdData					= CreateTeamDB(eTeamExtension.GetAllTeamsExceptAllStars());
					rightTeamdData					= new List<TeamData>();
					break;
		
				case TeamSelectMode.SeasonPreGame:
					ISeason				activeSeason		= ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason;
					
					leftTeamdData							= new List<TeamData> {	CreateTeamDataEntry(0, activeSeason.CurrentUserTeam) };
					rightTeamdData							= new List<TeamData> {	CreateTeamDataEntry(0, activeSeason.CompTeam) };

					break;
				
				case TeamSelectMode.OnlineRanked:
					ManagerSingleton<GlobalData>.Instance.RosterSize				= 25;
					leftTeamdData					= CreateTeamDB(eTeamExtension.GetAllTeamsExceptAllStars());
					rightTeamdData					= leftTeamdData;
					break;
				
				case TeamSelectMode.OnlineFriendly:
					leftTeamdData					= CreateTeamDB(eTeamExtension.GetAllTeams());
					rightTeamdData					= leftTeamdData;
					break;
			}
			
			// Without blackboard data only the left team is preset, from the favourite team. The
			// right side keeps whatever GameSetup already holds.
			if(TeamSelectionView.BlackboardData.ShouldUse)
			{
				ManagerSingleton<GlobalData>.Instance.GameSetup.TeamSelectLeftTeam			= TeamSelectionView.BlackboardData.Teams[0];
				ManagerSingleton<GlobalData>.Instance.GameSetup.TeamSelectRightTeam			= TeamSelectionView.BlackboardData.Teams[1];
			}
			else
			{
				ManagerSingleton<GlobalData>.Instance.GameSetup.TeamSelectLeftTeam			= GlobalData.Session.MainUser.Options.FavoriteTeam;
			}

			// FindIndex returns -1 for a missing team, and Skip(-1) and Take(-1) then keep the
			// list unchanged. Example: [A,B,C,D] with C selected gives index 2, so the list
			// becomes [C,D] followed by [A,B], which is [C,D,A,B].
			int leftIndex			= leftTeamdData.FindIndex(t => t.Team == ManagerSingleton<GlobalData>.Instance.GameSetup.TeamSelectLeftTeam);
			int rightIndex			= rightTeamdData.FindIndex(t => t.Team == ManagerSingleton<GlobalData>.Instance.GameSetup.TeamSelectRightTeam);

			List<TeamData> leftRear			= leftTeamdData.Skip(leftIndex).ToList();
			List<TeamData> rightRear		= rightTeamdData.Skip(rightIndex).ToList();
			List<TeamData> leftFront		= leftTeamdData.Take(leftIndex).ToList();
			List<TeamData> rightFront		= rightTeamdData.Take(rightIndex).ToList();

			leftTeamdData					= leftRear.Concat(leftFront).ToList();
			rightTeamdData					= rightRear.Concat(rightFront).ToList();
		
			UIScreenFactory.TeamSelectionViewInstance.Setup(UILocalization.kTeamSelection, _prevContext, leftTeamdData, deviceP1, playerName1, rightTeamdData, deviceP2, playerName2);

			// Exhibition takes its inning count from SetGameLength. The season mode context only
			// resets the season length index.
			if (_prevContext == GameFlowContextMgr.ContextUid.eExhibitionModeContext)
			{
				if(Singleton<GameContentAcessibilityManager>.Instance.IsTrialMode)
				{
					_inningCount		= kInningCountOnTrialGame;
				}

				SetGameLength(Device.Invalid);
			}
			else if (_prevContext == GameFlowContextMgr.ContextUid.eSeasonModeContext)
			{
				_seasonLengthIndex = 0;
			}
			
			// Cleared because the exit paths set NeedToQuit on the shared view before leaving.
			UIScreenFactory.TeamSelectionViewInstance.NeedToQuit	= false;

			// Only an exhibition with blackboard data restores the earlier side mapping. Otherwise
			// Player2 starts at home, and the ranked network callbacks may remap the sides later.
			if(TeamSelectionView.BlackboardData.ShouldUse && _prevContext == GameFlowContextMgr.ContextUid.eExhibitionModeContext)
			{
				if( TeamSelectionView.BlackboardData.IsLeftSideHome )
				{
					UIScreenFactory.TeamSelectionViewInstance.SetTeamSidePlayingUser(TeamSide.Home, PlayingUser.Player1);
					UIScreenFactory.TeamSelectionViewInstance.SetTeamSidePlayingUser(TeamSide.Away, PlayingUser.Player2);
				}
				else
				{
					UIScreenFactory.TeamSelectionViewInstance.SetTeamSidePlayingUser(TeamSide.Home, PlayingUser.Player2);
					UIScreenFactory.TeamSelectionViewInstance.SetTeamSidePlayingUser(TeamSide.Away, PlayingUser.Player1);
				}	
			}
			else
			{
				UIScreenFactory.TeamSelectionViewInstance.SetTeamSidePlayingUser(TeamSide.Home, PlayingUser.Player2);
				UIScreenFactory.TeamSelectionViewInstance.SetTeamSidePlayingUser(TeamSide.Away, PlayingUser.Player1);
			}
			
			UIScreenFactory.TeamSelectionViewInstance.IsInitialized						= true;
		}

		/// <summary>
		/// The AI device gets the CPU name. Any other device gets P1 or P2 by playing user alone.
		/// </summary>
		private string GetPlayerName(Device device, PlayingUser playingUser)
		{
			string		playerName				= string.Empty;
			
			if (device == Device.Ai)
			{
				playerName							= UILocalization.kCPUName;
			}
			else
			{
				playerName							= playingUser == PlayingUser.Player1 ? UILocalization.kP1 : UILocalization.kP2;
			}
			
			return playerName;
		}

		/// <summary>
		/// The result depends only on _mobileGameLenghtPage. Example: page 1 sets 6 innings.
		/// </summary>
		private void SetGameLength(Device device)
		{
			_inningCount			= kMobilePossibleInningCount[_mobileGameLenghtPage];
		}

		/// <summary>
		/// Skips None and the two listed all-star values, sorts the remaining teams by name, then
		/// appends whichever of those two appear in the input, in list order. Sorted entries keep
		/// their index from the input list, while appended entries take their position in the
		/// result.
		/// </summary>
		private List<TeamData> CreateTeamDB(List<eTeam> teamsToUse)
		{	
			List<eTeam>	allStarTeams				= new List<eTeam>() 	{ eTeam.NormalTeamCount, eTeam.NL_AllStar };
			List<TeamData> returnValue				= new List<TeamData>();
			for (int i = 0; i < teamsToUse.Count; i++)
			{
				eTeam currentTeam			= teamsToUse[i];

				if (currentTeam == eTeam.None || allStarTeams.Contains(currentTeam))
				{
					continue;
				}
				
				TeamData newEntry			= CreateTeamDataEntry(i, currentTeam);
				returnValue.Add(newEntry);

			}

			// OrderBy keeps the input order for teams with equal names.
			returnValue						= returnValue.OrderBy( team => team.TeamName ).ToList();

			foreach(eTeam currentTeam in allStarTeams)
			{
				if(teamsToUse.Contains(currentTeam))
				{
					TeamData newEntry			= CreateTeamDataEntry(returnValue.Count, currentTeam);
					returnValue.Add(newEntry);
				}
			}
			return returnValue;
		}
		
		/// <summary>
		/// In trial mode every team except the two listed is marked locked. The logo path joins the
		/// configured prefix, the team abbreviation and the small-logo suffix.
		/// </summary>
		private TeamData CreateTeamDataEntry(int index, eTeam currentTeam)
		{
			bool			lockedInTrial				= false;

			if (Singleton<GameContentAcessibilityManager>.Instance.IsTrialMode)
			{
				lockedInTrial							= !(currentTeam == eTeam.StLouis || currentTeam == eTeam.Boston);
			}

			CYVERATeamInfo		teamInfo					= ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(currentTeam);

			return new TeamData(index, 
			                    currentTeam,
			                    teamInfo,
			                    UIConfig.TeamLogoPrefixPath + teamInfo.Abbreviation + UIConfig.TeamSmallLogoSuffixPath,
			                    eTeamExtension.GetUniformMenuData(currentTeam, ManagerSingleton<SimulationDataManager>.Instance.UniformsBank), 
			                    lockedInTrial);
		}

		#endregion		
		
		
	    #region Network Callbacks
	    
		/// <summary>
		/// Subscribed only for ranked. On this event player 1 is put on the away side, and the
		/// selection is sent to the peer after a delay.
		/// </summary>
		private void OnPlayerConnected()
		{
			UIScreenFactory.TeamSelectionViewInstance.SetTeamSidePlayingUser(TeamSide.Home, PlayingUser.Player2);
			UIScreenFactory.TeamSelectionViewInstance.SetTeamSidePlayingUser(TeamSide.Away, PlayingUser.Player1);
			ManagerSingleton<GlobalData>.Instance.StartCoroutine(DelayConnection());
		}
		
		/// <summary>
		/// The mirror of OnPlayerConnected: here player 1 is put on the home side before the
		/// delayed send.
		/// </summary>
		private void OnConnectedToServer()
		{
			UIScreenFactory.TeamSelectionViewInstance.SetTeamSidePlayingUser(TeamSide.Home, PlayingUser.Player1);
			UIScreenFactory.TeamSelectionViewInstance.SetTeamSidePlayingUser(TeamSide.Away, PlayingUser.Player2);
              ManagerSingleton<GlobalData>.Instance.StartCoroutine(DelayConnection());
          }
          
		/// <summary>
		/// Waits one second of game time, then sends player 1's team, the main user's name and the
		/// uniform index to the other peers. Nothing is sent once a ranked invite was accepted, and
		/// a missing selection is only logged.
		/// </summary>
		IEnumerator DelayConnection()
		{
			yield return new WaitForSeconds(1.0f);
			
			if(PlayersDataReady == null || _acceptedInviteWhileOnRanked)
			{
				yield break;
			}

			if( PlayersDataReady[(int)PlayingUser.Player1] != null )
			{
				if( PlayersDataReady[(int)PlayingUser.Player1].TeamData != null )
				{
					eTeam teamSelected = PlayersDataReady[(int)PlayingUser.Player1].TeamData.Team;
					string gamerTag = MenuComponent.GetMainUserName();
					int uniform = PlayersDataReady[(int)PlayingUser.Player1].UniformSelectedIndex;
					
					ManagerSingleton<MultiplayerManager>.Instance.GetComponent<NetworkView>().RPC("RPC_TeamSelection_SetRankedOpponentTeamSelection", RPCMode.Others, (int)teamSelected, gamerTag, uniform);
				}
				else
				{
					GameFramework.debug.Log.Network("TeamSelectComponent::DelayConnection - PlayersDataReady[(int)PlayingUser.Player1].TeamData is null.  Find out why and how to fix it.");
				}
				
			}
			else
			{
				GameFramework.debug.Log.Network("TeamSelectComponent::DelayConnection - PlayersDataReady[(int)PlayingUser.Player1] is null.  Find out why and how to fix it.");
			}
		}

		/// <summary>
		/// Friendly play asks for confirmation, choosing the host or guest popup from who created
		/// the lobby. Other modes reset the selection data and return once the outro finishes.
		/// </summary>
		private void NavigateBackward(object obj)
		{
			if(_prevContext == GameFlowContextMgr.ContextUid.eFriendlyModeContext)
			{
				if(ManagerSingleton<GlobalData>.Instance.GameSetup.IsFriendlyLobbyCreator)
				{
					DisplayPopup(PopupTransitionMap.ePopupTransition.HostCloseFriendlySession);	
				}
				else
				{
					DisplayPopup(PopupTransitionMap.ePopupTransition.GuestQuitFriendlySession);	
				}
			}
			else
			{
				ManagerSingleton<SimulationDataManager>.Instance.StopAllCoroutines();
				ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(DelayForOutroThenReturn(obj));
				ManagerSingleton<GlobalData>.Instance.GameSetup.ResetTeamSelectionData();
			}
		}

		/// <summary>
		/// Records the status before starting teardown, so the drop seen later in Run is recognised
		/// as requested and is not reported.
		/// </summary>
		private void StopFriendlyConnection(GlobalData.eDisconnectionStatus status)
		{
			ManagerSingleton<GlobalData>.Instance.DisconnectionStatus			= status;
			ManagerSingleton<MultiplayerManager>.Instance.StartDestroyConnection();
		}
		
		#endregion
		
		#region MultiplayerManagerCallbackListener Methods
		
		/// <summary>
		/// Also used by HandleDisconnection and DeconnectionForNoServices to pick the user whose
		/// sign-in is checked.
		/// </summary>
		protected override Device GetDevice()
		{
			return UIScreenFactory.TeamSelectionViewInstance.PrimaryDevice;
		}

		/// <summary>
		/// For friendly play only the non-host forwards to the base handling, without setting the
		/// view flags. For ranked play nothing happens until an invite is accepted. Every other
		/// case sets the exit flags first.
		/// </summary>
		protected override void GenericOnConnectedToSomeone()
		{
			GameFramework.debug.Log.Network("TeamSelectComponent.GenericOnConnectedToSomeone, PrevContext: " + _prevContext + ": invite accepted on ranked: " + _acceptedInviteWhileOnRanked);
			
			if(_prevContext == GameFlowContextMgr.ContextUid.eFriendlyModeContext)
			{
				if(!MultiplayerManager.IsHost)
				{
					base.GenericOnConnectedToSomeone();
				}
			}
			else if( _prevContext == GameFlowContextMgr.ContextUid.eRankedModeContext && !_acceptedInviteWhileOnRanked )
			{
				//DON'T DO ANYTHING BECAUSE WE HAVEN'T ACCEPTED PLAYING TEAM SELECT / RANKED MATCH YET
			}
			else
			{	
				FinishGenericOnConnectedToSomeone();
			}
		}
		
		private void FinishGenericOnConnectedToSomeone()
		{
			UIScreenFactory.TeamSelectionViewInstance.BothPlayersReady 				= true;
			UIScreenFactory.TeamSelectionViewInstance.NeedToQuit 					= true;
			base.GenericOnConnectedToSomeone();
		}
		
		/// <summary>
		/// Outside ranked play, input is re-enabled and an error-specific popup is shown, with the
		/// auto-decline popup as fallback. In ranked play only the accepted-invite flag is cleared,
		/// so the ranked search logic applies again.
		/// </summary>
		protected override void GenericOnFailedToConnect(ConnectionError errorCode)
		{
			if(_prevContext != GameFlowContextMgr.ContextUid.eRankedModeContext)
			{
				ReactivateInputs();
				if( ! ShowPopupForConnectionError(errorCode) )
				{	
					DisplayPopUp(PopupTransitionMap.ePopupTransition.FriendlySessionUnavailableAutoDecline );
				}
			}
			else
			{
				_acceptedInviteWhileOnRanked = false;
			}
		}

		/// <summary>
		/// In ranked play the invite passes through four checks in order: updated version, parental
		/// control, multiplayer permission, then trial mode. Each rejection clears the invite index
		/// so the player can be invited again. Only an invite that passes all four sets the flag.
		/// </summary>
		protected override void GenericOnInviteAccept()
		{
			GameFramework.debug.Log.Network("TeamSelectComponent.GenericOnInviteAccept");
			
			Device device = Device.Invalid;
			
			if( _prevContext == GameFlowContextMgr.ContextUid.eRankedModeContext )
			{
				if ( ! Core.IsVersionUpdated())
				{
					// The ClearInviteUserIndex() call is to reset the invite state in the multiplayer manager so that it can possibly be invited later if this play declines the offer, for not updating.
					ManagerSingleton<MultiplayerManager>.Instance.ClearInviteUserIndex();
				}
				else if(Core.IsRestrictedByParentalControl(6))
				{
					DisplayPopUp(PopupTransitionMap.ePopupTransition.ParentalControlEnabled);
					ManagerSingleton<MultiplayerManager>.Instance.ClearInviteUserIndex();
				}
				else if (!Core.IsMultiplayerAllowed(device)) //if we are able to check if any of the signed in profiles on the console arent allowed
				{
					ManagerSingleton<MultiplayerManager>.Instance.ClearInviteUserIndex();
				}
				else if(Singleton<GameContentAcessibilityManager>.Instance.IsTrialMode)
				{
					DisplayPopUp( PopupTransitionMap.ePopupTransition.FriendlyCannotAcceptWhileTrial );
					ManagerSingleton<MultiplayerManager>.Instance.ClearInviteUserIndex();
				}
				else
				{
					_acceptedInviteWhileOnRanked = true;
				}
			}
			else
			{
				base.GenericOnInviteAccept();
			}
		}
		
		/// <summary>
		/// Connection checks apply only to the online contexts, and only once the view has finished
		/// setup.
		/// </summary>
		protected override bool ShouldCheckIfConnected()
        {
			return (_prevContext == GameFlowContextMgr.ContextUid.eRankedModeContext ||
			        _prevContext == GameFlowContextMgr.ContextUid.eFriendlyModeContext) &&
				    UIScreenFactory.TeamSelectionViewInstance.SetupFinished;
        }
        
        /// <summary>
        /// After the base handling, any ranked search and its timeout are stopped.
        /// </summary>
        protected override void DisconnectedFromLive()
		{
			base.DisconnectedFromLive();
			StopRankedMatchProcess();
		}
		
		private void ClosePopUp()
		{
			ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextEnd();
		}
	 
		/// <summary>
		/// Closes any open popup first. A user signed in without the online flag gets NoInternet,
		/// and a user signed in neither way gets NeedAccesToOnlineService. Online users get a
		/// friendly or ranked disconnection popup.
		/// </summary>
		private void HandleDisconnection()
		{	
			ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextEnd();
			
			if(!Core.IsUserSignedIn((uint)GetDevice(), true))
			{
				if(Core.IsUserSignedIn((uint)GetDevice(), false))
				{
					DisplayPopUp(PopupTransitionMap.ePopupTransition.NoInternet);
				}
				else
				{
					DisplayPopUp(PopupTransitionMap.ePopupTransition.NeedAccesToOnlineService);
				}
			}
			else
			{
				if(_prevContext == GameFlowContextMgr.ContextUid.eFriendlyModeContext)
				{
	            	// The terminated-session flag on the view is used once: it is cleared here and
	            	// picks the host-closed or guest-quit popup from TerminatedByHost.
	            	if(UIScreenFactory.TeamSelectionViewInstance.ShowFriendlySessionTerminatedPopup)
		            {
			            UIScreenFactory.TeamSelectionViewInstance.ShowFriendlySessionTerminatedPopup = false;
		            	PopupTransitionMap.ePopupTransition disconnectionTransition = UIScreenFactory.TeamSelectionViewInstance.TerminatedByHost ? PopupTransitionMap.ePopupTransition.FriendlySessionClosedByHost : PopupTransitionMap.ePopupTransition.FriendlySessionQuittedByGuest;
						DisplayPopup(disconnectionTransition);
		            }
	            	else
	            	{
	                	DisplayPopUp(PopupTransitionMap.ePopupTransition.FriendlyDualDisconnectionTeamSelect);
	            	}
	            }
	            else
	            {
	            	DisplayPopUp(PopupTransitionMap.ePopupTransition.RankedDisconnectionInFrontEnd);
	            }
			}
		}

		/// <summary>
		/// In ranked play the search and any popup are closed first. In online play with a
		/// signed-in main user, a message box is shown and the screen returns through the outro.
		/// </summary>
		protected override void HandleGenericDisconnection()
		{
			GameFramework.debug.Log.Network("TeamSelectComponent.HandleGenericDisconnection");
			if(_prevContext == GameFlowContextMgr.ContextUid.eRankedModeContext)
			{
				StopRankedMatchProcess();
				ClosePopUp();
	              }
			
	        if(_prevContext == GameFlowContextMgr.ContextUid.eFriendlyModeContext ||
			   _prevContext == GameFlowContextMgr.ContextUid.eRankedModeContext)
			{
				if(ManagerSingleton<GlobalData>.Instance.Session.MainUser != null &&
				   Core.IsUserSignedIn((uint)ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device, false))
				{
					Core.MessageBox(UILocalization.kOnlineDisabledTitle, UILocalization.kRanked_Disconnected_TeamSelect);
					ManagerSingleton<SimulationDataManager>.Instance.StopAllCoroutines();
					ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(DelayForOutroThenReturn(UIScreenFactory.TeamSelectionViewInstance));
					ManagerSingleton<GlobalData>.Instance.GameSetup.ResetTeamSelectionData();
					UIScreenViewMgr.Instance.FocusController.Deactivate();
					UIScreenFactory.TeamSelectionViewInstance.PlayOutroAnimations();
				}
			}
	    }
		
		/// <summary>
		/// Sets the exit flags and requests transition 4, the same id ReturnToPreviousContext uses
		/// for the front end.
		/// </summary>
		protected override void DeconnectionForNoServices () {
			UIScreenFactory.TeamSelectionViewInstance.BothPlayersReady 				= true;
			UIScreenFactory.TeamSelectionViewInstance.NeedToQuit 					= true;
			ContextMgr.RequestContextTransition(4, 0, GetDevice(), true);
		}
		
		#endregion
	    
		
		#region Debug Methods
		
		/// <summary>
		/// Adds a debug menu page for the MultiplayerManager instance. Only ranked visits create
		/// it, and Leave removes it.
		/// </summary>
		private void CreateNetworkRankedDebugMenu()
		{
			networkRankedDebugMenuPage				= new GameFramework.debug.control.ObjectPage("Network Ranked", ManagerSingleton<MultiplayerManager>.Instance);
			ManagerSingleton<GameFramework.debug.DebugMenu>.Instance.Add(networkRankedDebugMenuPage);
		}
		
		/// <summary>
		/// Removes the page and hides the debug menu.
		/// </summary>
		private void DestroyNetworkRankedDebugMenu()
		{
			ManagerSingleton<GameFramework.debug.DebugMenu>.Instance.Remove(networkRankedDebugMenuPage);
			ManagerSingleton<GameFramework.debug.DebugMenu>.Instance.Hide();
		}
		
		#endregion
	}
}
