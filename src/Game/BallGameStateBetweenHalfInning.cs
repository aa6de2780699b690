/*
 * Runs the pause between half innings. Entering schedules a delayed callback that closes the
 * screen wipe and then, once it is closed, sinks every fielder, runner and umpire 100 units down.
 * That callback also switches the camera to the scoreboard, starts the half-inning music and
 * schedules the model's scoreboard transition-out. Once the model reports that transition
 * finished, Execute changes the half inning and raises BetweenHalfInningCompleted, which the state
 * machine handles on a later tick. Leaving disposes both pending callbacks.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Game
{
  public class BallGameStateBetweenHalfInning : BallGameState
  {
    #region Fields

    /// <summary>
    /// Wait between the screen wipe closing and asking the model to transition the scoreboard out.
    /// </summary>
    [SerializeField] private float _halfInningDurationDelay = 4.0f;

    /// <summary>
    /// Wait after entering this state before the scoreboard camera transition starts.
    /// </summary>
    [SerializeField] private float _scoreboardCameraTransitionDelay = 1.0f;

    /// <summary>
    /// Assigned only inside the wipe callback, so it is still null if Out runs before that callback
    /// fires.
    /// </summary>
    private DelayedCallbackMockup _halfInningDoneCallback;

    private DelayedCallbackMockup _scoreboardCameraTransitionCallback;

    private List<Fielder> _fielders;
    private List<Umpire> _umpires;
    private List<Runner> _runners;

    #endregion

    #region Methods

    public override eBallGameState Type { get { return eBallGameState.BetweenHalfInning; } }

    public override bool In()
    {
      bool returnValue = base.In();
      // Recreated on every entry, which is why Out can dispose it without a null check.
      _scoreboardCameraTransitionCallback = new DelayedCallbackMockup(_scoreboardCameraTransitionDelay, OnScoreboardCameraTransition);
      Model.DispatchBetweenHalfInningStarted();
      return returnValue;
    }


    public override void Out()
    {
      base.Out();
      _halfInningDoneCallback?.Dispose();
      _scoreboardCameraTransitionCallback.Dispose();
    }

    public override bool Execute()
    {
      bool Value =  base.Execute();
      // The flag is cleared before handling so the half inning changes only once per scoreboard
      // transition.
      if(Model.ScoreboardTransitionOutComplete){
        Model.ScoreboardTransitionOutComplete = false;
        OnHalfInningDone();
      }
      return Value;
    }
    #endregion

    #region Callbacks

    private void OnHalfInningDone()
    {
      // The half inning is changed before the event goes out, so it is already updated when the
      // state machine reads the event at the start of its next tick.
      Model.ChangeHalfInning();
      SendEvent(BallGameEventList.eEvents.BetweenHalfInningCompleted);
    }

    private void OnScoreboardCameraTransition()
    {
      Model.TriggerScreenWipeOnClient();
      // Substitutions are blocked from the moment the wipe starts.
      ManagerSingleton<BallGameModel>.Instance.IsSubstitutionButtonPressAllowed = false;

      // Slide the players and umpires down BEFORE we wipe to black
      ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay(
          0.0f, BladeScreenWipe.eWipeState.Closed,
          () =>
          {
            // move players underneath stadium
            if (ManagerSingleton<BallGameModel>.Instance != null && ManagerSingleton<BallGameModel>.Instance.FielderCollection != null)
            {
              // Only the height changes: a fielder at (10, 0, 30) moves to (10, -100, 30); runners
              // and umpires below get the same shift.
              ManagerSingleton<BallGameModel>.Instance.FielderCollection.ForEach(x => x.SetPosition(new Vector3(x.GetPosition().x, x.GetPosition().y - 100, x.GetPosition().z)));
            }

          // move players underneath stadium
            if (ManagerSingleton<BallGameModel>.Instance != null && ManagerSingleton<BallGameModel>.Instance.RunnerCollection != null)
            {
              ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ForEach(x => x.SetPosition(new Vector3(x.GetPosition().x, x.GetPosition().y - 100, x.GetPosition().z)));
            }

          // move umpires underneath stadium
            
            if (ManagerSingleton<BallGameModel>.Instance != null && ManagerSingleton<BallGameModel>.Instance.UmpireCollection != null)
            {
              ManagerSingleton<BallGameModel>.Instance.UmpireCollection.ForEach(x => x.SetPosition(new Vector3(x.GetPosition().x, x.GetPosition().y - 100, x.GetPosition().z)));
            }

            // The countdown toward the scoreboard transition-out starts only once the screen is
            // closed, not on state entry.
            _halfInningDoneCallback = new DelayedCallbackMockup(_halfInningDurationDelay, Model.TransitionOutScoreboard);
            ManagerSingleton<BallGameModel>.Instance.IsPauseButtonPressAllowed = false;
            ManagerSingleton<CameraManager>.Instance.ChangeMode(CameraMode.Scoreboard, -1);
            ManagerSingleton<AudioScripts>.Instance.MusicHalfInnings.Play();

            ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay(
              0.0f, BladeScreenWipe.eWipeState.Outro,
              () =>
              {
                 // Plays the mid-inning scoreboard intro from the outro wipe's callback.
                 UIScreenFactory.HUDMenuViewInstance.PlayScreenAnimation(HUDVariables.eAnimationControllerType.MidInningScoreboard, HUDVariables.eAnimationList.MidInningScoreboardIntro);
              });
          });
    }

    #endregion
  }
}
