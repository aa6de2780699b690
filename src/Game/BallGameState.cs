/*
 * Base for every ball game state, reaching the shared model, the simulation executer and the event
 * receiver through the owning BallGameStateMachine. Entering any state first writes its Type to
 * the shared model's State, so code reading the model sees the current state.
 */
using System;
using UnityEngine;

namespace Game
{
  [RequireComponent(typeof(BallGameStateMachine))]
  public abstract class BallGameState : State
  {
    #region Methods

    public abstract eBallGameState Type { get; }

    protected BallGameModel Model
    {
      get { return (GetSM() as BallGameStateMachine).Model; }
    }

    protected IExecute Executer
    {
      get { return (GetSM() as BallGameStateMachine).Executer; }
    }

    protected void SendEvent(BallGameEventList.eEvents ballGameEvent)
    {
      (GetSM() as BallGameStateMachine).EventReceiver.SendEvent(ballGameEvent);
    }

    public override bool In()
    {
      ManagerSingleton<BallGameModel>.Instance.State = Type;
      return base.In();
    }

    #endregion
  }
}
