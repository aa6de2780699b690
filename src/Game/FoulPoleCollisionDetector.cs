using UnityEngine;
using GameFramework;
namespace Game
{
    /// <summary>
    /// Foul pole collision detector.
    /// Bounces the ball off the foul pole and awards a ground rule double or a home run
    /// when the ball hits the foul pole in fair territory.
    /// </summary>
    public class FoulPoleCollisionDetector : MonoBehaviour
    {
        private static readonly string BASEBALL_LAYER_NAME = "Baseball";
        /// <summary>
        /// The ball keeps 30 percent of its speed after the bounce.
        /// </summary>
        private static readonly float FOUL_POLE_RESTITUTION = 0.3f;

        void OnCollisionEnter(Collision col)
        {
            if (col.collider != null)
            {
                Baseball baseball = col.collider.gameObject.GetComponent<Baseball>();
                if ((baseball != null) &&
                    (col.collider.gameObject.layer == LayerMask.NameToLayer(BASEBALL_LAYER_NAME)))
                {
                	// Determine Reflect Vector For Ball Bounce
                    ManagerSingleton<BallGameModel>.Instance.ResetAllCatches();
                    ManagerSingleton<AudioScripts>.Instance.GameplayBallBounceFoulPole.Play(baseball.Velocity.magnitude);
                    // Velocity is scaled before reflecting, so the bounce leaves along the
                    // mirrored direction at reduced speed.
                    Vector3 bounceVector = Vector3.Reflect(FOUL_POLE_RESTITUTION * baseball.Velocity, col.contacts[0].normal);
                    
                    // Always count ball hit foul pole as home run, unless one of this is true:
                    // 1. If this is already a home run or groundrule double, do nothing because it's already counted
                    // 2. If a fielder caught the ball (foul ball), foul pole homerun will not count
                    if (!baseball.IsGroundRuleDouble && !ManagerSingleton<BallGameModel>.Instance.IsBallFoul)
                    {
                        baseball.IsFoulPoleHomeRun = true;
                    }

                    // this sets the trajectory taking into account of the foul pole's restitution
                    baseball.Trajectory = new BaseballTrajectory(
                        baseball.GetPosition(),
                        bounceVector,
                        ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime,
                        Physics.gravity.y,
                        baseball.Constants,
                        false,
                        false,
                        null,
                        baseball.Constants.GetMaxCatchHeight(eCatchZoneType.Jump),
                        false,
                        Vector3.zero,
                        false);

					// Award ball game model result if foul pole applies	
                    if (!ManagerSingleton<BallGameModel>.Instance.IsBallFoul)
                    {
                        if (!baseball.IsHomeRun && !baseball.IsGroundRuleDouble)
                        {
                            // A ball that already landed in play before reaching the pole gives a
                            // ground rule double, otherwise a home run.
                            if (baseball.BounceDetector.FellInPlay)
                            {
                                ManagerSingleton<BallGameModel>.Instance.DispatchGroundRuleDouble();
                            }
                            else
                            {
                                AtBat atBat = ManagerSingleton<BallGameModel>.Instance.CurrentAtBat;
                                // The at-bat result is set to ball in play only if none is set
                                // yet, so the home run has a play to attach to.
                                if (atBat.Result == AtBat.AtBatResult.None)
                                {
                                    atBat.ApplyPlayResult(PlayResult.BallInPlay);
                                }
                                ManagerSingleton<BallGameModel>.Instance.DispatchHomeRun();
                            }
                        }
                        else
                        {
                            // A ball already marked home run or double only makes the dead-ball
                            // state home run, once.
                            if (ManagerSingleton<BallGameModel>.Instance.DeadBallType != eDeadBallType.HomeRun)
                            {
                                ManagerSingleton<BallGameModel>.Instance.DispatchBallDead(eDeadBallType.HomeRun);
                            }
                        }
                    }
                }
            }
        }
    }
}
