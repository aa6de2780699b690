/*
 * Ends the game. Entering unpauses the simulation, fills the last game's statistics, subscribes
 * LeaveGame to the model's game-finished event and schedules the scoreboard camera transition with
 * a delay chosen by how the game ended. That transition tells the other peers to show the end
 * scoreboard, wipes to black, sinks the players and umpires, switches to the scoreboard camera
 * with win music and reveals the end-of-game scoreboard. Leaving cancels the pending transition,
 * closes an open multiplayer connection and reports the outro done.
 */
using System;
using UnityEngine;

namespace Game
{
	public class BallGameStateOutro : BallGameState
	{
    private const string kWinLeaderboardKey = "Wins";
    private const string kWinPercentageLeaderboardKey = "WinPercentage";
    private const string kHomeRunsLeaderboardKey = "HomeRuns";
    private const string kRunsLeaderboardKey = "Runs";
    private const string kStolenBasesLeaderboardKey = "StolenBases";
    private const string kBattingAverageLeaderboardKey = "BattingAverage";
    private const string kERALeaderboardKey = "Era";
    private const string kStrikeoutsLeaderboardKey = "Strikeouts";

		[SerializeField]
		private float _leaveGameDurationDelay;

		[SerializeField]
		private float _scoreboardCameraTransitionDelay;

		private DelayedCallbackMockup _scoreboardCameraTransitionCallback;

    /// <summary>
    /// Example: with a ForfeitMessageDisplayTime of 3, this gives 4.5.
    /// </summary>
    private float _leaveGameDurationDelayForfeitEnding
    {
      get { return ManagerSingleton<BallGameModel>.Instance.RankConstants.ForfeitMessageDisplayTime + 1.5f; }
    }

    private float _leaveGameDurationDelayForfeitOnDisconnectEnding
    {
      get { return ManagerSingleton<BallGameModel>.Instance.RankConstants.ForfeitMessageDisplayTime; }
    }

    private float _scoreboardCameraTransitionDelayForfeitEnding
    {
      get { return ManagerSingleton<BallGameModel>.Instance.RankConstants.ForfeitMessageDisplayTime; }
    }

		public override eBallGameState Type
		{
			get { return eBallGameState.Outro; }
		}


		public override bool In()
		{
			bool returnValue = base.In();
			ManagerSingleton<SimulationManager>.Instance.SetPause(false);
			// Statistics are filled first because the forfeit type read next comes from them.
			ManagerSingleton<BallGameModel>.Instance.FillLastGameStatistics();

		    var lastGameStatistics = ManagerSingleton<GlobalData>.Instance.LastGameStatistics;
		    var forfeitType = lastGameStatistics.GetForfeitType();

            ManagerSingleton<BallGameModel>.Instance.OnGameFinished += LeaveGame;
		    
		    // A disconnection forfeit seen by a network observer shows the scoreboard with no
		    // delay.
		    if ((forfeitType == BallGameModel.eForfeitType.Disconnected) && ManagerSingleton<BallGameModel>.Instance.IsNetworkObserver)
		    {
                _scoreboardCameraTransitionCallback = new DelayedCallbackMockup(0, OnScoreboardCameraTransition);
		    }
		    else if ((forfeitType == BallGameModel.eForfeitType.ExceedAutomaticPitchLimit) ||
               (forfeitType == BallGameModel.eForfeitType.ExceedPauseTimerLimit))
		    {
		      // The forfeits that show a message (automatic pitch and pause limits) wait the time it is shown.
		      _scoreboardCameraTransitionCallback = new DelayedCallbackMockup(_scoreboardCameraTransitionDelayForfeitEnding, OnScoreboardCameraTransition);
		    }
		    else
		    {
		      // Normal endings and the remaining forfeit types use the inspector delay.
		      _scoreboardCameraTransitionCallback = new DelayedCallbackMockup(_scoreboardCameraTransitionDelay, OnScoreboardCameraTransition);
		    }
      
			Model.DispatchOutroStarted();
			return returnValue;
		}


		public override void Out()
		{
			base.Out();
      // Unsubscribed on leaving so a later game-finished event cannot reach this state.
      ManagerSingleton<BallGameModel>.Instance.OnGameFinished -= LeaveGame;
      
			if (_scoreboardCameraTransitionCallback != null)
			{
				_scoreboardCameraTransitionCallback.Dispose();
				_scoreboardCameraTransitionCallback = null;
			}

			// Marks the disconnection as a normal game over before tearing the connection down.
			if (MultiplayerManager.IsConnected)
			{
				ManagerSingleton<GlobalData>.Instance.DisconnectionStatus = GlobalData.eDisconnectionStatus.NormalGameOver;
				ManagerSingleton<MultiplayerManager>.Instance.StartDestroyConnection();
			}

			// The outro-done dispatch is skipped when the model singleton is no longer valid.
			if (ManagerSingleton<BallGameModel>.IsValid())
			{
				Model.DispatchOutroDone();
			}
		}
		
		public void LeaveGame()
		{
			// Expects the callback created in In to still be set, that is, the game-finished event
			// to arrive before Out.
			_scoreboardCameraTransitionCallback.Dispose();
			_scoreboardCameraTransitionCallback = null;
			
			ManagerSingleton<BallGameModel>.Instance.DispatchLeaveGame();
		}
		
		#region Callbacks


		private void OnScoreboardCameraTransition()
		{
			// Asks the other peers over RPC to show the end-of-game scoreboard before this side
			// starts its wipe.
			ManagerSingleton<BallGameModel>.Instance.SendServerToClientRPC("RPC_HudView_ShowEndOfGameScoreboard", RPCMode.Others);
			
			// Slide the players and umpires down BEFORE we wipe to black
			ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay(
          0.0f, BladeScreenWipe.eWipeState.Closed,
          () =>
          {
            // move players underneath stadium
            ManagerSingleton<BallGameModel>.Instance.FielderCollection.ForEach(x => x.SetPosition(new Vector3(x.GetPosition().x, x.GetPosition().y - 100, x.GetPosition().z)));

            // move players underneath stadium
            ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ForEach(x => x.SetPosition(new Vector3(x.GetPosition().x, x.GetPosition().y - 100, x.GetPosition().z)));

            // move umpires underneath stadium
            
            
            ManagerSingleton<BallGameModel>.Instance.UmpireCollection.ForEach(x => x.SetPosition(new Vector3(x.GetPosition().x, x.GetPosition().y - 100, x.GetPosition().z)));
            ManagerSingleton<BallGameModel>.Instance.IsPauseButtonPressAllowed = false;
            ManagerSingleton<CameraManager>.Instance.ChangeMode(CameraMode.Scoreboard, -1);
            
            // The win outro music plays on every ending, forfeits included.
            ManagerSingleton<AudioScripts>.Instance.MusicGameOutroWin.Play();

            ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay(
              0.0f, BladeScreenWipe.eWipeState.Outro,
              () =>
              {
				  // Unlike the other wipe steps, the HUD is checked for null before the scoreboard
				  // is shown and animated.
				  if (UIScreenFactory.HUDMenuViewInstance != null) 
				  {
					UIScreenFactory.HUDMenuViewInstance.SetScoreBoardVisibility(true);
				    UIScreenFactory.HUDMenuViewInstance.PlayScreenAnimation(HUDVariables.eAnimationControllerType.MidInningScoreboard, HUDVariables.eAnimationList.EndOfGameScoreboardIntro);
				  }
              });
          });
		}
		#endregion
	}
}
