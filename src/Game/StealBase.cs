/*
 * Runs a steal attempt toward the runner's next base. The constructor computes a jump delay from
 * the player's stealing attribute, or from the editor override, and sets the target and speed.
 * Each tick, user or AI, first counts the delay down. After that it runs the base AI movement, and
 * on the first tick where the leadoff is complete it calls StartRun once. OnTargetReached is
 * forwarded to the runner from construction until Stop.
 */
using UnityEngine;
using System;
using GameFramework;

namespace Game
{
	public class StealBase : RunnerAction 
    {
        #region Constructor

        /// <summary>
        /// The play location comes from the BallGameModel singleton rather than from a parameter.
        /// </summary>
        public StealBase(Runner runner, float runSpeed, RunnerController runnerController, Action onFinishedCallback)
            : base(runner, ManagerSingleton<BallGameModel>.Instance.PlayLocation, runnerController, onFinishedCallback)
        {
            _hasTriggeredRun = false;
            ActionTarget = runner.NextBase.GetXZPosition();
            runner.SetMaxMovingSpeed(runSpeed);

            // use attribute editor to set the clock
            AttributeEditorContext context = ManagerSingleton<BallGameModel>.Instance.AttributeContext;
			float stealingAttribute = runner.PlayerData.BattingStats.StealingAttribute;

            // While the override is on, every steal uses the same value regardless of the player.
            if (context.RunnerStealOverride)
			{
                stealingAttribute = context.RunnerStealOverrideValue;
			}

            // With a jump time of 0.3 and ticks of 0.1, three ticks only subtract. The tick that
            // finds no time left is the first to move, so the tick that crosses zero never moves.
            _timeRemainingToStart = context.GetStealJumpTime(stealingAttribute);

            // As RunToBase: a runner who reaches the base without his approach (a base held as
            // blocked, as home is while a fly out is possible) touches it there.
            OnTargetReached += Runner.OnTargetReached;
        }
        
        #endregion
        
        #region BaseRunnerAction overrides

        public override void Stop()
        {
            base.Stop();
            OnTargetReached -= Runner.OnTargetReached;
        }

        protected override void ExecuteUser_Impl(float deltaTime)
        {
            ExecuteAI_Impl(deltaTime);
        }

        protected override void ExecuteAI_Impl(float deltaTime)
        {
            if (_timeRemainingToStart > 0.0f)
            {
                _timeRemainingToStart -= deltaTime;
            }
            else
            {
                base.ExecuteAI_Impl(deltaTime);

                // StartRun waits for the leadoff to finish, and the flag keeps it from firing
                // again on later ticks.
                if (!_hasTriggeredRun)
                {
                    if (Runner.IsLeadoffComplete)
                    {
                        Runner.StartRun();
                        _hasTriggeredRun = true;
                    }

                }
            }
        }

        #endregion

        #region Private/Protected Fields

        private float _timeRemainingToStart = 0.0f;
        private bool _hasTriggeredRun = false;
        protected eActionType _actionType = eActionType.StealBase;
        #endregion
		
	}
}
