/*
 * Behavior-tree conditional that succeeds only while the fielder may enter idle: the throw
 * transition is ready, a running-tagged animation plays but not the catcher get-up, there is no
 * shuffle step and no pending catch data, and the half inning is still going on.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace Game
{
    [TaskCategory("Fielder/Conditionals")]
    [TaskDescription("Check if the fielder can enter idle")]
    public class CanFielderIdle : AbstractFielderConditional
    {
        #region Constructor / Destructor
        public CanFielderIdle() : base() {}

        #endregion Constructor / Destructor
        #region Public Methods
        public override TaskStatus OnUpdate()
        {
            if(_fielder.FielderBT.IsThrowTransitionReady()
                && _fielder.IsAnimPlaying(DefAnimHelper.RunningStateTagHash)
                && !_fielder.IsAnimPlaying(DefAnimHelper.CatcherGetUpHash)
                && !_fielder.IsShuffleStep
                && _fielder.FielderBT.GetCatchData() == null
                && !ManagerSingleton<BallGameModel>.Instance.IsHalfInningOver())
            {
                return TaskStatus.Success;   
            }
            return TaskStatus.Failure;
        }

        #endregion Public Methods
    }
}
