using System.Linq;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Game
{
    [TaskCategory("Fielder/Actions")]
    [TaskDescription("Populates catches after the stun end time")]
    public class PopulateCatchesForStunnedFielder : AbstractFielderAction
    {

        /// <summary>
        /// Runs once per stun: the flag is cleared first so later ticks do nothing until the next
        /// stun. A ball caught before the stun ended (the stunned fielder may catch it again
        /// himself) has no trajectory, and there are no catches to repopulate.
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            if (_fielder.WasStunned == true)
            {
                _fielder.WasStunned = false;
                if (ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory == null)
                {
                    return TaskStatus.Success;
                }
                var fieldersFromWedges =
                    AIManager.GetFielderFromWedges(ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory, false,
                        false);
                // Only a fielder still in the ball's wedges can take part in the catch again.
                if (fieldersFromWedges.Contains(_fielder))
                {
                    _fielder.RecalculateCatches();
                    // The best catcher is picked again among all fielders, since the recovered one
                    // may now be faster.
                    ManagerSingleton<BallGameModel>.Instance.BestCatcher =
                        CatchSolver.FindBestCatcherFromTime(ManagerSingleton<BallGameModel>.Instance.FielderCollection.ToList());
                    ManagerSingleton<BallGameModel>.Instance.BestCatcherPosition =
                        ManagerSingleton<BallGameModel>.Instance.BestCatcher.DefensivePosition;
                    if (_fielder == ManagerSingleton<BallGameModel>.Instance.BestCatcher)
                    {
                        ManagerSingleton<BallGameModel>.Instance.BestCatcher.FielderRole.SetAsBestCatcher();
                    }
                    else
                    {
                        _fielder.FielderRole.MoveFielderToBestCatchPosition();
                    }
                    // Playbook roles are reassigned for this fielder after catches change.
                    ManagerSingleton<BallGameModel>.Instance.DispatchReassignPlaybookActions(_fielder);
                }
            }

            return TaskStatus.Success;
        }
    }
}
