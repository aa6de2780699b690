using UnityEngine;

namespace Game
{
    /// <summary>
    /// Base-running control of one runner. An AI controller reacts to the play for every runner.
    /// A runner whose offense is played by a person is user controllable: the AI takes his
    /// decisions as for any runner until the user commands him (advance, return or steal); from
    /// then on the AI is overridden and leaves the runner to the user's commands until the next play.
    /// </summary>
    public class RunnerController : Controller
    {
        private readonly Runner _runner;
        private readonly AiRunnerController _aiController;
        private bool _aiOverridden;
        private bool _userCommanded;

        public RunnerController(Runner runner, bool isUserControllable)
        {
            _runner = runner;
            IsUserControllable = isUserControllable;
            _aiController = new AiRunnerController(runner);
        }

        public bool IsUserControllable { get; private set; }

        /// <summary>
        /// True while the AI still takes this runner's decisions, so play events are passed to it.
        /// </summary>
        public bool IsDispatchable { get { return !_aiOverridden; } }

        /// <summary>
        /// True once the user has ordered this runner to advance during the play.
        /// </summary>
        public bool HasAdvanceBaseCommand { get; private set; }

        public override void Reset()
        {
            base.Reset();
            _aiOverridden = false;
            _userCommanded = false;
            HasAdvanceBaseCommand = false;
            _aiController.Reset();
        }

        public override void Dispose()
        {
            base.Dispose();
            _aiController.Dispose();
        }

        /// <summary>
        /// The AI reacts first, then the runner's current action moves him on: as the AI drives
        /// it, or as the user does once the AI is overridden (as the batter controllers run the
        /// batter's action).
        /// </summary>
        public void Execute(float deltaTime)
        {
            if (IsDispatchable)
            {
                _aiController.Update(deltaTime);
            }

            if (_runner.CurrentAction != null)
            {
                if (IsDispatchable)
                {
                    _runner.CurrentAction.ExecuteAI(deltaTime);
                }
                else
                {
                    _runner.CurrentAction.ExecuteUser(deltaTime);
                }
            }
        }

        /// <summary>
        /// Hands a user controllable runner over to the user for the rest of the play once the
        /// user has commanded him; before that, and for an AI runner, the AI keeps him.
        /// </summary>
        public void OverrideAi()
        {
            if (IsUserControllable && _userCommanded)
            {
                _aiOverridden = true;
            }
        }

        #region User commands
        public void UserAdvanceToBase()
        {
            _userCommanded = true;
            HasAdvanceBaseCommand = true;
            ManagerSingleton<BallGameModel>.Instance.RunnerDispatcher.DispatchInputCommandReceived(_runner);
            ManagerSingleton<BallGameModel>.Instance.DispatchRunToNextBase(_runner, true, false, false);
        }

        /// <summary>
        /// Sends the runner back to the base it last touched.
        /// </summary>
        public void UserReturnToBase()
        {
            _userCommanded = true;
            HasAdvanceBaseCommand = false;
            ManagerSingleton<BallGameModel>.Instance.RunnerDispatcher.DispatchInputCommandReceived(_runner);
            ManagerSingleton<BallGameModel>.Instance.DispatchReturnToPreviousBase(_runner, _runner.CurrentBase.Type, true);
        }

        public void UserStealBase()
        {
            _userCommanded = true;
            HasAdvanceBaseCommand = true;
            ManagerSingleton<BallGameModel>.Instance.RunnerDispatcher.DispatchInputCommandReceived(_runner);
            ManagerSingleton<BallGameModel>.Instance.DispatchStealAttempt(_runner.NextBase.BaseType, _runner, true);
        }
        #endregion

        #region AI decisions
        /// <summary>
        /// The AI steals only for runners nobody controls; a user steals with the controls.
        /// </summary>
        public bool ShouldSteal()
        {
            return !IsUserControllable && _aiController.ShouldSteal();
        }

        public void OnBallHit(eHitType hitType)
        {
            if (IsDispatchable)
            {
                _aiController.OnBallHit(hitType);
            }
        }

        /// <summary>
        /// The catch ends the runner's wait for it (at his base or halfway): the AI may then send
        /// him back to tag up or on. On a fly ball's catch a runner standing on his start base has
        /// tagged it, so he is not forced back to it.
        /// </summary>
        public void OnBallCaught(Fielder ballCatcher, bool isFlyBall)
        {
            if (isFlyBall)
            {
                _runner.UpdateTaggedStartBaseAfterCatch();
            }
            EndWaitForCatch();
            if (IsDispatchable)
            {
                _aiController.OnBallCaught(ballCatcher, isFlyBall);
            }
        }

        /// <summary>
        /// A ball that lands is no longer caught in the air: the runner waiting for the catch may
        /// run.
        /// </summary>
        public void OnBallTouchedGround()
        {
            EndWaitForCatch();
            _aiController.OnBallTouchedGround();
        }

        private void EndWaitForCatch()
        {
            _runner.StatusFlags.ClearFlag((uint)Runner.eStatusFlags.WaitingForCatch);
        }

        public void OnBallThrown(eThrowLocation throwLocation, eThrowType throwType)
        {
            _aiController.OnBallThrown(throwLocation, throwType);
        }

        public void OnCatchFailed(bool isError, Fielder failedCatcher)
        {
            _aiController.OnCatchFailed(isError, failedCatcher);
        }

        public void OnOverthrow(eThrowLocation throwLocation, Vector3 ballVelocity)
        {
            _aiController.OnOverthrow(throwLocation, ballVelocity);
        }

        public void OnInfieldFly()
        {
            _aiController.OnInfieldFly();
        }

        public void OnPickOff()
        {
            if (IsDispatchable)
            {
                _aiController.OnPickOff();
            }
        }

        public void OnApproachBase()
        {
            _aiController.OnApproachBase();
        }

        public void OnRunnerReachedHalfwayToBase()
        {
            if (IsDispatchable)
            {
                _aiController.OnRunnerReachedHalfWayToTarget();
            }
        }
        #endregion
    }
}
