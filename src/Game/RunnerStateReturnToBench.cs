/*
 * Walks or animates a runner from the field back to its team's dugout as one state of the runner's
 * state machine. In() picks one of three entry modes (a batter who struck out, a runner called
 * out, or any other return) and sets animation parameters, root motion and the
 * _strikeOutAnim/_casualWalkAnim mode flags. Execute() runs transitions first, then updates the
 * active mode and counts down the safe-at-home window. Code steering toward the dugout applies
 * only while neither mode flag is set and a running-tagged animation plays. Within 0.5 units the
 * runner is marked as on the bench, and Out() clears the timer and root motion.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
    public class RunnerStateReturnToBench : RunnerState
    {
        /// <summary>
        /// Starts at 0.4. The called-out branch of In() replaces it with
        /// GetRandomCasualWalkSpeed(0.1f, 0.6f) when the runner is moving, and the casual branch
        /// always does. UpdateCasualWalkAnim reapplies it every frame.
        /// </summary>
        private float _casualWalkSpeed = 0.4f;
        private Vector3 _dugOutPosition;
        /// <summary>
        /// Seconds added up from the state machine's DeltaTime while _isTickingSafeCall is set;
        /// compared against RunningConstants.SafeAtHomeCallTimeAllowed.
        /// </summary>
        private float _timeForSafeAtHomeCounter;
        private bool _strikeOutAnim;
        private bool _casualWalkAnim;
        private bool _isTickingSafeCall;

        public RunnerStateReturnToBench()
        {
        }

        public override bool In()
        {
            bool result = base.In();
            // Both mode flags are cleared before a branch sets one, so a flag from an earlier
            // visit of this state cannot carry over.
            _strikeOutAnim = false;
            _casualWalkAnim = false;
            // The target is looked up once per entry, by team side, and stays fixed for the whole
            // stay in this state.
            _dugOutPosition = ManagerSingleton<BallGameModel>.Instance.Dugouts[Runner.TeamSide];
            if (Runner.IsBatter && ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Result == AtBat.AtBatResult.StrikeOut)
            {
                // The sign of the cross product's y picks the dugout side. Example: at the origin,
                // position plus offset is (1,0,1). With the dugout at (5,0,0), y = 1*5 - 1*0 = 5 >
                // 0, so the side is 1. A left-handed batter then flips it to 0.
                int dugoutSide = 0;
                Vector3 offset = new Vector3(1f, 0f, 1f);
                if (Vector3.Cross(Runner.GetPosition() + offset, _dugOutPosition).y > 0f)
                {
                    dugoutSide = 1;
                }
                if (!ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded)
                {
                    dugoutSide = (dugoutSide == 1 ? 0 : 1);
                }
                Runner.Mecanim.SetInt(OffAnimHelper.OutCountHash, ManagerSingleton<BallGameModel>.Instance.Outs);
                Runner.Mecanim.SetInt(OffAnimHelper.DugOutSideHash, dugoutSide);
                // Example: a swing playing, the half inning ending and side 1 give
                // "StrikeOut.Batter_SwingingStrikeOut_3rd_Dugout1". No swing, inning not over and
                // side 0 give "StrikeOut.Batter_StrikeOut_Dugout0".
                string animParam = "StrikeOut.Batter_";
                if (Runner.IsAnimStatePlaying(OffAnimHelper.SwingStateHash))
                {
                    animParam = string.Concat(animParam, "Swinging");
                }
                animParam = string.Concat(animParam, "StrikeOut");
                if (ManagerSingleton<BallGameModel>.Instance.IsHalfInningOver())
                {
                    animParam = string.Concat(animParam, "_3rd");
                }
                animParam = string.Concat(animParam, "_Dugout", dugoutSide.ToString());
                Runner.SetRandomAnimParam(animParam);
                Runner.PlayAnim(OffAnimHelper.AnimType.StrikeOut);
                // With root motion on and _strikeOutAnim set, the clip moves the runner, and
                // Execute does no code steering until UpdateStrikeOutAnim ends this mode.
                Runner.Mecanim.applyRootMotion = true;
                _strikeOutAnim = true;
                Runner.MovingSpeed = Runner.WalkSpeed;
                Runner.SetRunningAnimationSpeed(Runner.MovingSpeed);
            }
            else if (Runner.ReturnToDugoutReason == Character.eReturnToDugoutReason.Out)
            {
                Runner.PlayAnim(OffAnimHelper.AnimType.RunnerOut);
                // A runner already standing still keeps a playback speed of zero; a moving one
                // gets a casual walk speed.
                if (Runner.MovingSpeed == 0f)
                {
                    Runner.SetRunningAnimationSpeedDirect(0f);
                }
                else
                {
                    _casualWalkSpeed = Runner.GetRandomCasualWalkSpeed(0.1f, 0.6f);
                    Runner.SetRunningAnimationSpeedDirect(_casualWalkSpeed);
                }
                Runner.Mecanim.applyRootMotion = true;
                _casualWalkAnim = true;
            }
            else
            {
                if (!Runner.IsAnimStatePlaying(OffAnimHelper.CasualLocoStateHash))
                {
                    Runner.PlayAnim(OffAnimHelper.AnimType.CasualLocomotionState);
                }
                _casualWalkSpeed = Runner.GetRandomCasualWalkSpeed(0.1f, 0.6f);
                Runner.SetRunningAnimationSpeedDirect(_casualWalkSpeed);
                Runner.Mecanim.applyRootMotion = true;
                _casualWalkAnim = true;
                UpdateDirection();
                // Starts a timer that clears the model-wide ClosePlayRunHasScored flag once
                // SafeAtHomeCallTimeAllowed seconds have passed.
                if (ManagerSingleton<BallGameModel>.Instance.ClosePlayRunHasScored)
                {
                    _timeForSafeAtHomeCounter = 0f;
                    _isTickingSafeCall = true;
                }
            }
            return result;
        }

        public override bool Execute()
        {
            bool result = base.Execute();
            // When a transition fires, the rest of this frame is skipped, including the timer and
            // the bench check.
            if (GetSM().ExecuteTransitions())
            {
                return result;
            }
            if (_strikeOutAnim)
            {
                UpdateStrikeOutAnim();
            }
            else if (_casualWalkAnim)
            {
                UpdateCasualWalkAnim();
            }
            if (_isTickingSafeCall)
            {
                _timeForSafeAtHomeCounter = _timeForSafeAtHomeCounter + GetSM().DeltaTime;
                // Once the allowed time is reached, the shared model flag is cleared and the timer
                // stops.
                if (_timeForSafeAtHomeCounter >= ManagerSingleton<BallGameModel>.Instance.RunningConstants.SafeAtHomeCallTimeAllowed)
                {
                    ManagerSingleton<BallGameModel>.Instance.ClosePlayRunHasScored = false;
                    _isTickingSafeCall = false;
                    _timeForSafeAtHomeCounter = 0f;
                }
            }
            // Distance is measured on the XZ plane only, so height differences are ignored.
            float distanceToDugout = Vector2.Distance(_dugOutPosition.ToVector2XZ(), Runner.GetPosition().ToVector2XZ());
            // Code moves the runner only when neither mode flag is set. On the strikeout path this
            // becomes true in the same call in which UpdateStrikeOutAnim clears _strikeOutAnim.
            if (!IsRootMotionControlled() && Runner.IsAnimPlaying(OffAnimHelper.RunningStateTagHash))
            {
                UpdateDirection();
                // The 0.001 threshold skips a move once the runner is effectively at the dugout
                // position.
                if (Runner.gameObject.activeInHierarchy && distanceToDugout > 0.001f)
                {
                    Runner.MoveToward(_dugOutPosition, Runner.WalkSpeed * GetSM().DeltaTime);
                }
            }
            // IsOnBench is set again on every frame within 0.5 units and is never cleared in this
            // state.
            if (distanceToDugout <= 0.5f)
            {
                Runner.IsOnBench = true;
            }
            return result;
        }

        public override void Out()
        {
            base.Out();
            _timeForSafeAtHomeCounter = 0f;
            _isTickingSafeCall = false;
            // Animation speed and root motion are reset so the next state starts from code-driven
            // movement.
            Runner.SetRunningAnimationSpeed(0f);
            Runner.Mecanim.applyRootMotion = false;
        }

        private bool IsRootMotionControlled()
        {
            // True while either the strikeout or the casual-walk mode is active.
            return (_strikeOutAnim ? true : _casualWalkAnim);
        }

        private void UpdateCasualWalkAnim()
        {
            // Speed and facing are reapplied only while the casual locomotion state is actually
            // playing.
            if (Runner.IsAnimStatePlaying(OffAnimHelper.CasualLocoStateHash))
            {
                Runner.SetRunningAnimationSpeedDirect(_casualWalkSpeed);
                UpdateDirection();
            }
        }

        private void UpdateStrikeOutAnim()
        {
            // Once the strikeout clip hands over to a running-tagged animation, root motion ends
            // and Execute's code steering takes over.
            if (Runner.IsAnimPlaying(OffAnimHelper.RunningStateTagHash))
            {
                StopRootMotionControlled();
            }
        }

        private void StopRootMotionControlled()
        {
            _strikeOutAnim = false;
            Runner.Mecanim.applyRootMotion = false;
            Runner.ClearCurrentAnim();
        }

        private void UpdateDirection()
        {
            // Turns the runner toward the dugout by using the vector from its current position to
            // the dugout.
            Runner.FaceDirection_XZ(_dugOutPosition - Runner.GetPosition());
        }
    }
}
