/*
 * Holds the game-ready step until the game can start, through a master async task that Enter
 * returns. An all-AI matchup picks each side's first available pitcher and terminates the task at
 * once. A new game installs the pitchers chosen in GameSetup and sets _sessionEnded. A continued
 * game wipes the screen, shows the GameReady popup and waits for its feedback. A forced end or an
 * unready non-demo session also sets the flag. Run turns that flag into task termination, and
 * Leave unsubscribes and resets the state.
 */
using UnityEngine;
using System.Collections.Generic;
using GFContextLib;
using GFAsyncLib;
using GameFramework;

namespace Game
{
	public class GameReadyComponent : GFContextComponent
	{
		private GFMasterAsyncTask _prepareGameTask;
		private List<GameFramework.Device> _deviceThatHasSelected = new List<GameFramework.Device>();
		/// <summary>
		/// Set by InitScreen, by GameReady popup feedback or by a forced end. Run resets it before
		/// terminating the task, so each setting triggers one termination.
		/// </summary>
		private bool _sessionEnded;
		private float _targetTime;

		public GameReadyComponent() : base(new ActionTaskCount(0u, 0u, 1u, 1u, 0u, 0u), GFContextRunScope.eRunWhenEntering)
		{
		}

		/// <summary>
		/// True when the context's device equals GameFramework.Device.LocalUserCount.
		/// </summary>
		private bool IsObserver
		{
			get
			{
				return this.GetMainUserDevice() == GameFramework.Device.LocalUserCount;
			}
		}

		protected override GFAsyncTask Enter(uint aActionTask)
		{
			this._sessionEnded = false;
			this._prepareGameTask = new GFMasterAsyncTask(this.AsyncTaskMgr);
			ManagerSingleton<BootManager>.Instance.OnForceContextEnd += new System.Action(this.OnForceContextEnd);
			((MenuContext)this.Context).PopupUserFeedbackComponent.onTransitionCompleted += new System.Action<PopupTransitionMap.ePopupTransition, PopupButtonData, GameFramework.Device>(this.OnPopupFeedback);

			// Demo mode proceeds even when the session is not ready. Any other mode with an
			// unready session ends through the same flag a forced end uses.
			if (!ManagerSingleton<GlobalData>.Instance.Session.IsReady && ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Demo)
			{
				this.OnForceContextEnd();
			}
			else
			{
				this.InitScreen();
			}

			base.Enter(aActionTask);
			// Enter returns the master task created above, which this component ends through
			// TerminateTask.
			return this._prepareGameTask;
		}

		protected override void Run(float aDeltaTime)
		{
			// _prepareGameTask is null after Leave, so a flag set after leaving has no effect.
			if (this._prepareGameTask != null && this._sessionEnded)
			{
				this._sessionEnded = false;
				this._prepareGameTask.TerminateTask(true);
			}

			base.Run(aDeltaTime);
		}

		protected override GFAsyncTask Leave(uint aActionTask)
		{
			base.Leave(aActionTask);
			ManagerSingleton<BootManager>.Instance.OnForceContextEnd -= new System.Action(this.OnForceContextEnd);
			((MenuContext)this.Context).PopupUserFeedbackComponent.onTransitionCompleted -= new System.Action<PopupTransitionMap.ePopupTransition, PopupButtonData, GameFramework.Device>(this.OnPopupFeedback);
			this._deviceThatHasSelected.Clear();
			this._prepareGameTask = null;
			this._sessionEnded = false;
			// Substitution button presses are allowed again each time this step is left.
			ManagerSingleton<BallGameModel>.Instance.IsSubstitutionButtonPressAllowed = true;

			return AsyncTaskMgr.DoneInstance;
		}

		protected void DisplayPopup(PopupTransitionMap.ePopupTransition popupType)
		{
			GFContextMgr.ContextTransition contextTransition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition(1u, (uint)popupType, ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device, true);
			((MenuContext)this.Context).PopupUserFeedbackComponent.RunTransition(contextTransition, popupType);
		}

		protected void OnPopupFeedback(PopupTransitionMap.ePopupTransition transitionId, PopupButtonData popupData, GameFramework.Device device)
		{
			switch (transitionId)
			{
				case PopupTransitionMap.ePopupTransition.GameReady:
					this._sessionEnded = true;
					break;
			}
		}

		private void HandleQuitClick(GameFramework.Device fromDevice)
		{
			// Ranked games get the ranked-session quit popup; every other mode gets the plain quit
			// popup.
			PopupTransitionMap.ePopupTransition popupType = (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Ranked) ? PopupTransitionMap.ePopupTransition.QuitGame : PopupTransitionMap.ePopupTransition.QuitRankedSession;
			this.DisplayPopup(popupType);
		}

		private void ClosePopup()
		{
			// A zero CurrentContextUid is taken to mean no popup is open, so nothing is ended
			// then.
			if (ContextSystem.GetContextMgr<PopupFlowContextMgr>().CurrentContextUid != 0u)
			{
				ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextEnd();
			}
		}

		private void OnUICallback(UIEventID eventId, object obj)
		{
			switch (eventId)
			{
				case UIEventID.eNavContinue:
					// Continue ends the wait early while the task is still running. In Demo mode
					// the press falls through to break instead.
					if (this._prepareGameTask != null && !this._prepareGameTask.IsDone && ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Demo)
					{
						UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eGeneric, true);
						_prepareGameTask.TerminateTask(true);
						return;
					}
					break;
				case UIEventID.eNavQuit:
					this.HandleQuitClick((GameFramework.Device)obj);
					break;
				case UIEventID.eForfeitRankedMatch:
					ManagerSingleton<BallGameModel>.Instance.ForceForfeit(BallGameModel.eForfeitType.ExceedPauseTimerLimit, false);
					break;
			}
		}

		private void InitScreen()
		{
			this._deviceThatHasSelected.Clear();
			GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
			LineupCard lineupCard = gameSetup.GetLineupCard(TeamSide.Home);
			LineupCard lineupCard2 = gameSetup.GetLineupCard(TeamSide.Away);
			ManagerSingleton<AudioScripts>.Instance.MusicGameIntro.Play();
			// When both sides are AI, each lineup takes the first entry of GetAvailablePitchers,
			// looked up in its roster type's player list, and the task ends immediately.
			if (gameSetup.GetUser(TeamSide.Home).Device == GameFramework.Device.Ai && gameSetup.GetUser(TeamSide.Away).Device == GameFramework.Device.Ai)
			{
				PlayerData player = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(lineupCard.RosterType).GetPlayer(lineupCard.GetAvailablePitchers()[0].PlayerId);
				lineupCard.ReplacePitcher(player, gameSetup.GetTeam(TeamSide.Home));
				player = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(lineupCard2.RosterType).GetPlayer(lineupCard2.GetAvailablePitchers()[0].PlayerId);
				lineupCard2.ReplacePitcher(player, gameSetup.GetTeam(TeamSide.Away));
				this._prepareGameTask.TerminateTask(true);
			}
			else if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Demo && !ManagerSingleton<GlobalData>.Instance.GameSetup.IsContinuingGameInProgress)
			{
				// New non-demo games use the pitcher indexes stored in GameSetup. Demos and
				// continued games keep their lineups' pitchers.
				PlayerData pitcher = lineupCard.AllPitchers[ManagerSingleton<GlobalData>.Instance.GameSetup.HomeTeamPitcherIndex];
				PlayerData pitcher2 = lineupCard2.AllPitchers[ManagerSingleton<GlobalData>.Instance.GameSetup.AwayTeamPitcherIndex];
				lineupCard.ReplacePitcher(pitcher, gameSetup.GetTeam(TeamSide.Home));
				lineupCard2.ReplacePitcher(pitcher2, gameSetup.GetTeam(TeamSide.Away));
			}
			// A continued game shows the GameReady popup only after the outro wipe.
			// OnPopupFeedback then sets _sessionEnded.
			if (ManagerSingleton<GlobalData>.Instance.GameSetup.IsContinuingGameInProgress)
			{
				ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay(0f, BladeScreenWipe.eWipeState.Outro, delegate
				{
					this.DisplayPopup(PopupTransitionMap.ePopupTransition.GameReady);
				});
				return;
			}
			// Every other case is ready at once, and Run terminates the task on its next call.
			this._sessionEnded = true;
		}

		private GameFramework.Device GetMainUserDevice()
		{
			return (GameFramework.Device)this.Context.UserData;
		}

		private void OnForceContextEnd()
		{
			this._sessionEnded = true;
		}

	}
}
