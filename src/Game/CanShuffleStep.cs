/*
 * Behavior-tree condition that succeeds when a human-controlled fielder may shuffle step under a
 * high hit ball and records the result on the fielder through SetShuffleStep. It rejects a missing
 * ball or trajectory, a hit that reaches a fence during sub-trajectory 0 and terminates outside,
 * and balls that stay below the minimum shuffle-step height. The fielder must then be within the
 * shuffle-step radius of the best high catch's position, with the stick held nearly still, or the
 * d-pad pressed when not yet shuffling.
 */
using BehaviorDesigner.Runtime.Tasks;
using GameFramework;
using GameFramework.Math.Float;
using UnityEngine;

namespace Game
{
    [TaskDescription("Check if a shuffle step is possible")]
    [TaskCategory("Fielder/Conditions")]
    public class CanShuffleStep : AbstractFielderConditional
    {
        /// <summary>
        /// Minimum d-pad magnitude that counts as a press for starting a shuffle step.
        /// </summary>
        private const float DPAD_THRESHOLD_FOR_VALIDITY = 0.1f;

        public override TaskStatus OnUpdate()
        {
            TaskStatus back = TaskStatus.Failure;

            if (ManagerSingleton<BallGameModel>.Instance.Baseball == null || ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory == null ||
                ManagerSingleton<BallGameModel>.Instance.Baseball.IsHit &&
                ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory.FirstFenceEvent != null &&
                ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory.GetSubTrajectoryIndex(ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory.FirstFenceTime) == 0 &&
                ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory.TerminateOutside)
            {
                return back;
            }

            if (ManagerSingleton<BallGameModel>.Instance.Baseball.IsHit &&
                ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory.GetMaxHeight() >= ManagerSingleton<BallGameModel>.Instance.FielderConstants.ShuffleStep.TrajectoryMinHeight)
            {
                // The outer test lets the best catcher through even under AI, but the inner test
                // below still requires human control.
                if (!_fielder.IsAIControlled() || _fielder == ManagerSingleton<BallGameModel>.Instance.BestCatcher)
                {
                    if (_fielder.HasCatches && !_fielder.IsAIControlled())
                    {
                        CatchDetails bestHighCatch = _fielder.GetBestHighCatchDetails();
                        if (bestHighCatch != null)
                        {
                            float dist = bestHighCatch.FielderPosition.DistanceTo(_fielder.GetXZPosition());
                            if (dist <= ManagerSingleton<BallGameModel>.Instance.FielderConstants.ShuffleStep.Radius)
                            {
                                int user = (int)ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense().Device;
                                Vector2 dirFromDpad = InputUtils.GetInputDirection(user, true);
                                // Stick magnitude is capped at 1 and compared with the threshold
                                // given in percent, e.g. a setting of 30 allows magnitudes up to
                                // 0.3.
                                float stickIncParam = Mathf.Min(dirFromDpad.magnitude, 1.0f);

                                // An active shuffle step continues only while the stick stays at
                                // or below the threshold; the d-pad does not keep it going.
                                if (_fielder.IsShuffleStep)
                                {
                                    if (stickIncParam.AreLessThanOrEqual(ManagerSingleton<BallGameModel>.Instance.FielderConstants.ShuffleStep.StickInclinationThreshold * 0.01f, 0.001f))
                                    {
                                        back = TaskStatus.Success;
                                    }
                                }
                                else
                                {
                                    // Starting a shuffle step needs at least UserTimeBeforeCatch
                                    // seconds left before the high catch's animation trigger.
                                    if (bestHighCatch.AnimTriggerTime - ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime >= ManagerSingleton<BallGameModel>.Instance.FielderConstants.ShuffleStep.UserTimeBeforeCatch)
                                    {
                                        if (stickIncParam.AreLessThanOrEqual(ManagerSingleton<BallGameModel>.Instance.FielderConstants.ShuffleStep.StickInclinationThreshold * 0.01f, 0.001f) || 
                                            InputUtils.GetInputDirectionDpad(user).magnitude > DPAD_THRESHOLD_FOR_VALIDITY)
                                            {
                                                back = TaskStatus.Success;
                                            }
                                    }
                                }
                            }
                        }
                        // Writes the result every tick while the human fielder has catches, so the
                        // shuffle step switches off as soon as any condition fails.
                        _fielder.SetShuffleStep(back == TaskStatus.Success);
                    }
                }
            }
            return back;
        }
    }
}
