using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using GameFramework;

namespace Game
{
    /// <summary>
    /// Triggers the catcher's catch when the pitch reaches him.
    /// </summary>
    [TaskCategory("Catcher/Actions")]
	[TaskDescription( "Check when the ball is in range of the catcher and trigger a catch" )]
    public class CatcherCatchPitchAction : AbstractFielderAction
    {
        /// <summary>
        /// Rate at which the catch-side blend moves per second.
        /// </summary>
        private static readonly float _catchSideAdjustmentSpeed     = 1.0f;
        private static readonly string _catcherStateName            = "Catcher_GetUp_NoBall";

        //this distance represents a ballpark distance where the catcher has finished his get up and has his hand ready to catch the ball
        private static readonly float _catcherHandDistance          = 0.2f;

        /// <summary>
        /// Kept across updates and cleared only by Reset, so the blend carries over between pitches
        /// unless Reset is called.
        /// </summary>
        private float _currentCatchSideBlendRatio                   = 0f;
        private float _getUpAnimationTime                           = 0.0f;

        private BehaviorDesigner.Runtime.Tasks.TaskStatus _taskStatus;

        public override void OnAwake()
        {
            base.OnAwake();

            // The get-up exit time comes from animation data keyed by the controller's name. If it
            // is missing, the time stays 0 and a warning is logged.
            string controllerString      = _fielder.Mecanim.Animator.runtimeAnimatorController.ToString();
            AnimationData animData      = ManagerSingleton<AIManager>.Instance.GetDataForController( controllerString );
            AnimationData.Data stateData = animData.GetAnimationData( _catcherStateName );

            if( stateData != null)
            {
                _getUpAnimationTime          = stateData.ExitTime;
            }
            else
            {
                Debug.LogWarning( "Could not find the catch get up animation time, catches could be off" );
            }
        }

        /// <summary>
        /// Failure means keep waiting. Success ends the task when there is nothing left to catch,
        /// such as a pickoff, a hit, or a held ball during a steal.
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            base.OnUpdate();

            // Return success when there is no pitch left to catch.
            if ( ManagerSingleton<BallGameModel>.Instance.PickOff == true )
            {
                // Cancel the current behavior, the catcher's got the ball and there's no point of trying
                // to catch the baseball anymore.
                return TaskStatus.Success;
            }

            if( ManagerSingleton<BallGameModel>.Instance.WasBallPitched == true )
            {
                if ( _fielder.HasBall == true )
                {
                    _fielder.Mecanim.SetBool( DefAnimHelper.bHasBallHash, true );

                    // If this is due to a steal attempt, then skip this task immediately.
                    if (ManagerSingleton<BallGameModel>.Instance.StealAttemptOngoing == true)
                    {
                        return TaskStatus.Success;
                    }
                }
                else
                {
                    // Flattened so the facing and distance tests ignore height.
                    Vector3 catcherToBallVector =  ManagerSingleton<BallGameModel>.Instance.Baseball.transform.position - _fielder.transform.position;
                    catcherToBallVector.y = 0;
                    // Force the get up animation time to the time given by the Mecanim setup.
                    _fielder.LastBehaviorTreeAnimationEndTime = _getUpAnimationTime;

                    // We need to check our state first before evaluating if we should catch or not
                    bool wasBallHit = ManagerSingleton<BallGameModel>.Instance.WasBallHit;
                    if (wasBallHit)
                    {
                        // Cancel the current behavior, the ball was hit and we shouldn't be trying to catch it.
                        return TaskStatus.Success;
                    }
                    else
                    {
                        // we should continue to evaluate for a catch here.
                        
                        if( ManagerSingleton<BallGameModel>.Instance.DeadBallType != eDeadBallType.HitByPitch )
                        {
                            // the ball in is front of the catcher so do catch it
                            if( (Vector3.Dot(catcherToBallVector, _fielder.transform.forward) < 0) || catcherToBallVector.magnitude <= _catcherHandDistance )
                            {
                                // Pitch caught, ball caught, then catch ended. The task returns
                                // Failure so the tree does not advance on a catch.
                                ManagerSingleton<BallGameModel>.Instance.DispatchPitchCaught( _fielder );
                                ManagerSingleton<BallGameModel>.Instance.DispatchBallCaught( _fielder, false );
                                ManagerSingleton<BallGameModel>.Instance.DispatchCatchEnded( _fielder );
                                return TaskStatus.Failure;
                            }
                        }

                        // the ball is still on its way so adjust for catch
                        UpdateCatchSideBlendRatio(catcherToBallVector);
                        
                    }
                   
                }

            }

            // Otherwise, report failure until the ball is here.
            return TaskStatus.Failure;
        }

        /// <summary>
        /// Moves the blend toward the ball's side at a fixed rate, never past the ball's right-axis
        /// offset. Example: blend 0 and offset 0.3 at 1 per second reach 0.3 in 0.3 s.
        /// </summary>
        private void UpdateCatchSideBlendRatio(Vector3 catcherToBall)
        {
            float ballWithCatcherAngle = Vector3.Dot(catcherToBall, _fielder.transform.right);

            // we need a different speed depending on if the ball is in front of the catcher or not.
            // This effectively snaps the ball to be up against the catcher first after the batter hits it.
            if( ballWithCatcherAngle >= 0.0 )
            {
                _currentCatchSideBlendRatio += Time.deltaTime * _catchSideAdjustmentSpeed;
                _currentCatchSideBlendRatio = Mathf.Min( _currentCatchSideBlendRatio , ballWithCatcherAngle );
            }
            else
            {
                _currentCatchSideBlendRatio -= Time.deltaTime * _catchSideAdjustmentSpeed;
                _currentCatchSideBlendRatio = Mathf.Max( _currentCatchSideBlendRatio, ballWithCatcherAngle );
            }

            _fielder.SetCatchSide( _currentCatchSideBlendRatio );

        }

        public void Reset()
        {
            _currentCatchSideBlendRatio = 0;
        }
    }
}
