/*
 * Behavior-tree conditional that, on start, cancels the fielder's rundown when they hold the ball,
 * are not making a rundown throw, and the target runner is out of the rundown, safe at a base or
 * no longer chased.
 */
using GameFramework;
using BehaviorDesigner.Runtime.Tasks;

namespace Game
{
    [TaskDescription("Check if fielder should cancel a rundown")]
    [TaskCategory("Fielder/Conditionals")]
    public class CanFielderDoRundown : AbstractFielderConditional
    {
        #region Public Members
        public CanFielderDoRundown() : base () {}

        public override void OnStart ()
        {
            if (_fielder.runDownCoverInfo != null && _fielder.HasBall)
            {
                if (_fielder.ThrowType != eThrowType.RunDownAttempt)
                {
                    Runner runner = _fielder.runDownCoverInfo.RunDownTarget;
                    // Any one of the three runner or chase conditions is enough to end the
                    // rundown.
                    if (!runner.IsInRunDown || runner.IsSafeAtCurrentBase || !_fielder.IsChasingInRundown)
                    {
                        _fielder.CancelRundown();
                    }
                }
            }
        }
        
        public override TaskStatus OnUpdate()
        {
            // Every update fails, so the cancel check in OnStart is this node's only effect and
            // the tree moves on past it.
            return TaskStatus.Failure;
        }
        #endregion Public Members
    }
}
