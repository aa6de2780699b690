/*
 * Runs a live play. Entering resets the simulation clock, builds fielder and runner dispatcher
 * controllers for the current defense and offense devices, hooks the model's out event and starts
 * the play. Each tick, unless a home run sequence is playing, the controllers execute and a
 * countdown runs while the model says the play can end. Reaching zero, or an out that ends the
 * half inning, asks the model to end the play, which raises PlayCompleted from its callback.
 */
using System;
using UnityEngine;

namespace Game
{
	public class BallGameStatePlay : BallGameState
	{
		/// <summary>
		/// Countdown re-armed by ResetPlayEndTimer on each tick where the play cannot yet end.
		/// </summary>
		private float _endPlayTimer;

		private FielderDispatcherController _fielderDispatcherController;

		private RunnerDispatcherController _runnerDispatcherController;

		/// <summary>
		/// Devices used to build the current controllers, compared on entry to decide whether to
		/// rebuild them.
		/// </summary>
		private GameFramework.Device offenseDevice;
		private GameFramework.Device defenseDevice;

		public override eBallGameState Type { get { return eBallGameState.Play; } }


		public override bool In()
		{
			bool returnValue = base.In();
			Executer.ResetTime();

			GameFramework.Device newOffenseDevice = ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserOffense().Device;
			GameFramework.Device newDefenseDevice = ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense().Device;

			// A controller is rebuilt when missing or when its device changed, and the old one is
			// disposed first.
			if (_fielderDispatcherController == null || newDefenseDevice != defenseDevice)
			{
				if (_fielderDispatcherController != null)
				{
					_fielderDispatcherController.Dispose();
				}

				defenseDevice = newDefenseDevice;
				_fielderDispatcherController = ControllerFactory.CreateFielderDispatcherController(Model.FielderDispatcher, newDefenseDevice);
			}

			if (newOffenseDevice != offenseDevice || _runnerDispatcherController == null)
			{
				if (_runnerDispatcherController != null)
				{
					_runnerDispatcherController.Dispose();
				}

				offenseDevice = newOffenseDevice;
				_runnerDispatcherController = ControllerFactory.CreateRunnerDispatcherController(Model.RunnerDispatcher, newOffenseDevice);
			}

			ManagerSingleton<BallGameModel>.Instance.OnOut += OnOut;
			ManagerSingleton<BallGameModel>.Instance.StartPlay();

			return returnValue;
		}

    public override bool Execute()
    {
      var value = base.Execute();

      var deltaTime = GetSM().DeltaTime;

      // If a Home run happens, we wanna hold off on the dispatchers. We are sending this input to the Admiral instead.
      if (!ManagerSingleton<BallGameModel>.Instance.IsHomeRunSequencePlaying)
      {
        _fielderDispatcherController.Execute(deltaTime);

        _runnerDispatcherController.Execute(deltaTime);

        if (ManagerSingleton<BallGameModel>.Instance.CheckPlayEnd())
        {
          // Example: with a 2.0 timer and ticks of 0.5, the play ends on the fourth consecutive
          // tick where CheckPlayEnd holds; a single tick where it fails restores the full delay.
          _endPlayTimer -= deltaTime;

          if (_endPlayTimer <= 0)
          {
            EndPlay();
          }
        }
        else
        {
          ResetPlayEndTimer();
        }
      }

      return value;
    }

		public override void Out()
		{
			if (ManagerSingleton<BallGameModel>.IsValid())
			{
        if (ManagerSingleton<BallGameModel>.Instance.FielderDispatcher != null)
        {
          ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.ClearFocusedFielder();
        }
        
				ManagerSingleton<BallGameModel>.Instance.OnOut -= OnOut;
			}

			// Both controllers are nulled here, so the next In always builds fresh ones.
			_fielderDispatcherController.Dispose();
			_fielderDispatcherController = null;

			_runnerDispatcherController.Dispose();
			_runnerDispatcherController = null;
		}


    private void OnOut(Runner runner, eOutType outType, int playOutCount)
		{
			// The third out ends the play at once instead of waiting for the countdown.
			if (ManagerSingleton<BallGameModel>.Instance.IsHalfInningOver())
			{
				EndPlay();
			}
		}

		private void EndPlay()
		{
      ManagerSingleton<BallGameModel>.Instance.EndPlay(() =>
      {
          SendEvent(BallGameEventList.eEvents.PlayCompleted);
      });
		}

		/// <summary>
		/// Picks the wait by priority: home run, then fielding mode (split by whether any runners
		/// are active), no-doubter, walk, strikeout, else the default delay.
		/// </summary>
		public void ResetPlayEndTimer()
		{
			if (ManagerSingleton<BallGameModel>.Instance.Baseball.IsHomeRun)
			{
				_endPlayTimer = ManagerSingleton<BallGameModel>.Instance.BattingModeResetDelayHomeRun;
			}
			else if (ManagerSingleton<BallGameModel>.Instance.FieldingMode)
			{
        _endPlayTimer = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners.Empty ?
                        ManagerSingleton<BallGameModel>.Instance.NoRunnersOnResetDelay :
                        ManagerSingleton<BallGameModel>.Instance.RunnersOnResetDelay;
			}
			else if (ManagerSingleton<BallGameModel>.Instance.IsNoDoubter)
			{
				_endPlayTimer = ManagerSingleton<BallGameModel>.Instance.BattingModeResetDelayNoDoubter;
			}
			else if (ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Result == AtBat.AtBatResult.Walk)
			{
				_endPlayTimer = ManagerSingleton<BallGameModel>.Instance.BattingModeResetDelayWalk;
			}
      else if (ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Result == AtBat.AtBatResult.StrikeOut)
      {
          _endPlayTimer = ManagerSingleton<BallGameModel>.Instance.BattingModeResetDelayOut;
      }
      else
      {
        _endPlayTimer = ManagerSingleton<BallGameModel>.Instance.BattingModeResetDelay;
      }
		}
	}
}
