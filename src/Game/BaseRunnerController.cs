using UnityEngine;

namespace Game
{
    /// <summary>
    /// Base of the controllers that take base-running decisions for one runner. It receives the
    /// play events the runner must react to (all ignored here), runs its per-frame checks, and
    /// sends run and return orders through the ball game model so every listener sees them.
    /// </summary>
    public abstract class BaseRunnerController : Controller
    {
        private readonly RunnerPerFrameChecks _runnerPerFrameChecks = new RunnerPerFrameChecks();

        protected BaseRunnerController(Runner runner)
        {
            Runner = runner;
            Runner.OnStandingAtBase += OnRunnerStandingAtBase;
        }

        public Runner Runner { get; private set; }

        /// <summary>
        /// Checks run on every Update while the controller lives.
        /// </summary>
        protected RunnerPerFrameChecks RunnerPerFrameChecks { get { return _runnerPerFrameChecks; } }

        public override void Dispose()
        {
            base.Dispose();
            Runner.OnStandingAtBase -= OnRunnerStandingAtBase;
            _runnerPerFrameChecks.Clear();
        }

        public virtual void Update(float deltaTime)
        {
            _runnerPerFrameChecks.Execute();
        }

        /// <summary>
        /// Whether to try stealing the next base on this pitch.
        /// </summary>
        public virtual bool ShouldSteal()
        {
            return false;
        }

        public virtual void OnBallHit(eHitType hitType)
        {
        }

        public virtual void OnBallCaught(Fielder ballCatcher, bool isFlyBall)
        {
        }

        public virtual void OnBallTouchedGround()
        {
        }

        public virtual void OnBallThrown(eThrowLocation throwLocation, eThrowType throwType)
        {
        }

        public virtual void OnCatchFailed(bool isError, Fielder failedCatcher)
        {
        }

        public virtual void OnOverthrow(eThrowLocation throwLocation, Vector3 ballVelocity)
        {
        }

        public virtual void OnInfieldFly()
        {
        }

        public virtual void OnPickOff()
        {
        }

        public virtual void OnApproachBase()
        {
        }

        public virtual void OnRunnerReachedHalfWayToTarget()
        {
        }

        /// <summary>
        /// The runner stopped on a base it is safe at.
        /// </summary>
        public virtual void OnStandingAtBase(Base safeBase)
        {
        }

        protected virtual void RunToNextBase(bool inputDriven = false, bool steal = false, bool veer = false)
        {
            ManagerSingleton<BallGameModel>.Instance.DispatchRunToNextBase(Runner, inputDriven, steal, veer);
        }

        protected virtual void ReturnToPreviousBase(eThrowLocation location, bool inputDriven = false)
        {
            ManagerSingleton<BallGameModel>.Instance.DispatchReturnToPreviousBase(Runner, location, inputDriven);
        }

        private void OnRunnerStandingAtBase(Runner runner, Base safeBase)
        {
            OnStandingAtBase(safeBase);
        }
    }
}
