using BehaviorDesigner.Runtime.Tasks;
using GameFramework;
using System;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// This will start the Catch animation
	/// </summary>
	[TaskCategory("Fielder/Animations")]
	[TaskDescription("Start the catch animation")]
	public class CatchAnimAction : AbstractFielderAction
	{
		/// <summary>
		/// These flags are copied from CatchData when the animation starts. They decide later
		/// whether the ball is attached or moved between hands.
		/// </summary>
		private bool _missCatch = false;
		private bool _errorCatch = false;
		private bool _bareHandedCatch = false;
		private bool _onAnimCatchEventCalled = false;

		private TaskStatus _status;

		private CatchData _catchData = null;
		private float distance;
		private Vector2 motion = Vector2.zero;
		private Vector2 motionDirection = Vector2.zero;
		private Vector2 targetPosition = Vector2.zero;
		private float animationSpeed = 0f;

        /// <summary>
        /// Method executed once before further execution of the task's event functions.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();

            // The status stays Inactive until the catch root-motion state is actually playing, so
            // the tree is held while the animator transitions.
            _status = TaskStatus.Inactive;
			_fielder.Mecanim.SetBool(DefAnimHelper.IsTurning, false);

			_bareHandedCatch = false;
			_errorCatch = false;
			_missCatch = false;
			_onAnimCatchEventCalled = false;
			_catchData = null;

			motion = Vector2.zero;
			motionDirection = Vector2.zero;
			targetPosition = Vector2.zero;
			distance = 0f;

			animationSpeed = 0f;

            // This may set the status to Failure when there is no CatchData. In that case OnUpdate
            // only returns that status.
            StartCatchAnimation();
        }

        /// <summary>
        /// Method called at each frame.
        /// </summary>
        /// <returns>The status of the task when passed.</returns>
        public override TaskStatus OnUpdate()
        {
			base.OnUpdate();

			// If the animation event is late, the catch is forced once the play time reaches
			// CatchTime. _onAnimCatchEventCalled makes sure it only runs once.
			if (_catchData != null && _catchData.CatchTime <= ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime)
			{
				OnAnimCatchBall(null);
			}

			// Check to see if the transition is finished for the movement
			if (_status == TaskStatus.Inactive)
			{
				if (_fielder.IsAnimPlaying(DefAnimHelper.CatchRootMotionHash))
				{
					_status = TaskStatus.Running;
				}
			}
			else if (_status == TaskStatus.Running)
			{
				if (_fielder.IsAnimPlaying(DefAnimHelper.CatchRootMotionHash))
				{
					// The manual move runs for moving catches and for diving catches that are not
					// misses. Leading throws and wall catches keep root motion instead.
					if (animationSpeed > 0f ||
						_catchData.Type == eCatchType.Diving && !_catchData.MissCatch)
					{
						if (	!_catchData.IsLeadingThrow 
							&&	!_catchData.IsWallCatch)
						{
							_fielder.Mecanim.applyRootMotion = false;

							float deltaTime = ManagerSingleton<SimulationManager>.Instance.DeltaTime;              
							Vector2 displacement = this.motionDirection * this.animationSpeed * deltaTime;
							Vector2 fielderPosition = _fielder.GetXZPosition();
							Vector2 newPosition = fielderPosition + displacement;

							Vector2 targetDisplacement = (this.targetPosition - fielderPosition);

							// A step is taken only while it still heads toward the target
							// (positive dot), so the fielder never passes it. A collision or the
							// fence stops the slide for the rest of the animation.
							if (Vector2.Dot(targetDisplacement, displacement) > 0 &&
								!_fielder.IsColliding &&
								!_fielder.IsNearTheFence)
							{
								_fielder.ResetLocalTransform();
								_fielder.SetPosition_XZ(newPosition.ToVector3XZ());
							}
							else
							{
								this.animationSpeed = 0f;
								this.motionDirection = Vector2.zero;
							}
						}
					}
				}

			}
			return _status;
        }

		/// <summary>
		/// Reset the state to the action is reusable
		/// </summary>
		public void Reset()
		{
			// Both animation event handlers are unsubscribed so a reused task does not receive
			// callbacks from an earlier catch.
			if (_fielder != null)
			{
				_fielder.AnimationEventDispatcher.OnCatchBallAnimEvent -= OnAnimCatchBall;
				_fielder.AnimationEventDispatcher.OnThrowSwitchHandsAnimEvent -= OnThrowSwitchHands;
			}

			_status = TaskStatus.Failure;
		}

		private void OnAnimCatchBall(AnimationEvent animationEvent)
		{
			if (!_onAnimCatchEventCalled)
			{
				// This flag keeps the catch from running twice when both the event and the
				// CatchTime fallback fire.
				_onAnimCatchEventCalled = true;

				// Root motion is given back to the animator after the scripted slide, except
				// against a collider or the fence.
				if (!_fielder.IsColliding && !_fielder.IsNearTheFence)
				{
					_fielder.Mecanim.applyRootMotion = true;
				}

				_status = TaskStatus.Success;
				_fielder.AnimationEventDispatcher.OnCatchBallAnimEvent -= OnAnimCatchBall;
        
				// If it is a barehand throw, then we don't need to change the hand, so move the ball while there is time
				if (_bareHandedCatch)
				{
					_fielder.FielderBT.SetIsThrowTransitionReady(true);
					_fielder.Mecanim.ResetTrigger(DefAnimHelper.IsBarehand);

					if (!_missCatch && !_errorCatch)
					{
						ManagerSingleton<BallGameModel>.Instance.Baseball.AttachToOwner(true);
					}
				}
				else
				{
					// Need to switch hands, so wait for the animation event to return with OnThrowSwitchHands
					_fielder.AnimationEventDispatcher.OnThrowSwitchHandsAnimEvent += OnThrowSwitchHands;
				}

				ErrorOrSuccessCatch();
			}
		}

		private void ErrorOrSuccessCatch()
		{
			// A miss or an error goes through the failure path. Both paths clear the catches and
			// the catch data.
			if (_catchData.IsError || _catchData.MissCatch)
			{
				ErrorCatchAction();
			}
			else
			{
				SuccessCatchAction();
			}
		}

		private void SuccessCatchAction()
		{
			// Remove any event listeners related to updating the ball when a catch has been reached
			_fielder.ResetCatches();
			// The catch data is read here before SetCatchData(null) below clears it.
			ManagerSingleton<BallGameModel>.Instance.DispatchBallCaught(_fielder, _fielder.FielderBT.GetCatchData().IsBarehanded);
			_fielder.FielderBT.SetCatchData(null);
			_fielder.Mecanim.SetBool(DefAnimHelper.bHasBallHash, true);
			if (_fielder.runDownCoverInfo == null)
			{
				// Reset our boolean so we stop moving
				_fielder.FielderBT.ResetMovement();
			}
		}

		private void ErrorCatchAction()
		{
			bool isHandOff = false;
			bool causesStealAttempt = false;
			bool shouldRelayInfield = true;
			// Redirect the ball thrown to 1st or 3rd base, otherwise it will make the runners redirect
			int subTrajectoryIndex = 0;

			if (_catchData.MissCatch)
			{
				// Ball is on a miss catch trajectory so skip until we reach the first cusp.
				if (ManagerSingleton<BallGameModel>.Instance.Baseball != null && ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory != null)
				{
					// The index after the current sub-trajectory is passed on, so the ball carries
					// on from the next cusp.
					subTrajectoryIndex = ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory.GetSubTrajectoryIndex(ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime) + 1;
				}
			}
			else
			{
				// Fielder had the ball and botched the throw, the runners will be forced to run due to getting a hand off, and
				// the ball will cause a steal attempt if the ball hits the ground
				causesStealAttempt = true;
				isHandOff = true;
			}

			if (_catchData.Type == eCatchType.Diving)
			{
				// For diving catches, the ball is dead when dropped
				// We could throw the ball, but the error simulation only truly works
				// for when the ball bounces into the ground, so kill it here
				causesStealAttempt = false;
			}

			// Remove any event listeners related to updating the ball when a catch has been reached
			_fielder.ResetCatches();
			_fielder.FielderBT.SetCatchData(null);    
			// shouldRelayInfield is always true here.
			ManagerSingleton<BallGameModel>.Instance.DispatchCatchFailed(_fielder, isHandOff, causesStealAttempt, shouldRelayInfield, subTrajectoryIndex);     
		}

		private void OnThrowSwitchHands(AnimationEvent animationEvent)
		{
			// Check if the character was tagging a runner
			bool isTagReady = false;

			// we're in a tag branch
			if (_fielder.CurrentBT.CurrentBranch == eBTBranchType.Tag)
			{
				// In a base tag, the throw is not readied and the hands are not switched, so the
				// fielder stays in the tag.
				TagData tagData = _fielder.FielderBT.GetTagData();
				// do we have tag data and this is a tag destined for a base.
				// this check allows us to modify the standard behavior so catchers
				// can tag a player above themselves for the tag up tutorial 
				if (tagData != null && tagData.IsBaseTag)
				{
					isTagReady = true;
				}
			}
			if (!isTagReady)
			{
				_fielder.FielderBT.SetIsThrowTransitionReady(true);
				// swap the ball hands
				if (!_missCatch && !_errorCatch)
				{
					ManagerSingleton<BallGameModel>.Instance.Baseball.SwitchHands();
				}
			}

			// This handler unsubscribes itself so it fires only once per catch.
			_fielder.AnimationEventDispatcher.OnThrowSwitchHandsAnimEvent -= OnThrowSwitchHands;
			_fielder.Mecanim.ResetTrigger(DefAnimHelper.IsCatchHash);
			_status = TaskStatus.Success;
		}

        /// <summary>
        /// Set the result of the wallcatch, and the parameters
        /// </summary>
        private void SetWallCatch(eCatchHeight height, eCatchSide side, eCatchType catchType, bool isWallCatch, int wallHeight, int wallDistance, int wallCatchSide)
        {
            _fielder.SetCatch(height, side, catchType);
            _fielder.Mecanim.SetInt(DefAnimHelper.WallHeight, wallHeight);
            _fielder.Mecanim.SetInt(DefAnimHelper.WallDistance, wallDistance);
            _fielder.Mecanim.SetInt(DefAnimHelper.WallCatchSide, wallCatchSide);
        }

        private void StartCatchAnimation()
        {          
            // Everything below depends on CatchData. Without it, the task fails and no handlers
            // are subscribed.
            _catchData = _fielder.FielderBT.GetCatchData();
            if (_catchData == null)
            {
                Debug.LogWarning("Could not get the CatchData from the behavior tree");
                _status = TaskStatus.Failure;
                return;
            }

			// If the guy's moving, we need to switch to locomotion instant
            if (_fielder.Mecanim.GetCurrentAnimatorStateInfo(0).fullPathHash != DefAnimHelper.LocomotionStateHash || _fielder.Mecanim.GetNextAnimatorStateInfo(0).fullPathHash != 0)
            {
                _fielder.PlayAnim(DefAnimHelper.AnimType.LocomotionStateInstant);
            }

			// Copy over some data
			_bareHandedCatch = _catchData.IsBarehanded;
			_missCatch = _catchData.MissCatch;
			_errorCatch = _catchData.IsError;

            // Leading throws, misses and wall catches are driven by root motion. Every other catch
            // is moved by OnUpdate.
            if(_catchData.IsLeadingThrow ||
               _catchData.MissCatch ||			   
               _catchData.IsWallCatch)
            {
                _fielder.Mecanim.applyRootMotion = true;
            }
            else
            {
                _fielder.Mecanim.applyRootMotion = false;
            }

			// Transit to the appropriate state
			_fielder.SetRunningAnimationSpeed(_fielder.ActualMoveSpeed);

			// Convert it
			eCatchRunSpeed runSpeed = eCatchRunSpeedExt.MoveSpeedToEnumSpeed(_fielder.ActualMoveSpeed);
			eCatchType catchType = _catchData.Type;
            if (catchType == eCatchType.Chasing )
            {
                // If at a good speed to try to get a catch, use the "General" one
                catchType = eCatchType.General;
            }

			// Base catch side, which can be overwritten by catch modification
			eCatchSide catchSide = _catchData.Side;

			// Catch forward direction
			Vector3 catchForward = _fielder.GetTransform_Forward();

			// For a leading throw the fielder keeps the current facing.
			if (!_catchData.IsLeadingThrow)
			{
				// Default catch forward direction is the forward direction
				if (runSpeed > eCatchRunSpeed.Stand || _catchData.Type == eCatchType.Diving ||
					(_catchData.Type == eCatchType.Reaching && _catchData.Side == eCatchSide.Middle && _catchData.Height < eCatchHeight.Reaching))
				{
					// Force to middle so the animation only turns towards the ball at the end (and not the whole distance)
					catchSide = eCatchSide.Middle;
					// For moving, diving or low middle reaches, the fielder faces the point where
					// the ball will be at the catch. Otherwise the fielder faces the ball's
					// current position.
					catchForward = _catchData.BallPositionAtCatch - _fielder.GetPosition();
				}
				else
				{
					catchForward = ManagerSingleton<BallGameModel>.Instance.Baseball.GetPosition() - _fielder.GetPosition();
				}

				if (_fielder.runDownCoverInfo == null)
				{
					// Reset our boolean so we stop moving
					_fielder.FielderBT.ResetMovement();
				}

				// Make the character face the direction we wish to have
				_fielder.FaceDirection_XZ(catchForward);
			}

			if (_catchData.IsWallCatch)
			{
				// If we don't have a run speed and a wall distance assigned, it means we missed the catch while on the wall, stole the ball off the wall from another player, and now 
				// have to catch it standing up on the wall. We need to figure out the orientation of the wall near the fielder to ensure they look correctly at the wall. We will
				// use the collision line segments and figure out which one matters
				if (_catchData.RunningSpeed == eCatchRunSpeed.None && _catchData.WallDistance == 0)
				{
					LineSegment line = ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory.FirstFenceEvent.CollidingEdge;
					// The two ends of the fence edge are ranked by distance from the world origin.
					// The fielder faces from the farther end toward the closer one, flipped for a
					// right-handed throw side.
					float sqrMagVertice0 = (line.Vertices[0] - Vector3.zero).sqrMagnitude;
					float sqrMagVertice1 = (line.Vertices[1] - Vector3.zero).sqrMagnitude;
					Vector3 closerVertice;
					Vector3 fartherVertice;

					if (sqrMagVertice0 < sqrMagVertice1)
					{
						closerVertice = line.Vertices[0];
						fartherVertice = line.Vertices[1];
					}
					else
					{
						closerVertice = line.Vertices[1];
						fartherVertice = line.Vertices[0];
					}
					catchForward = (closerVertice - fartherVertice).normalized;
                    
					// Invert the direction if they are right handed
					if (_fielder.PlayerData.ThrowSide == eHandedness.Right)
					{
						catchForward = catchForward * -1;
					}
                    
					_fielder.FaceDirection_XZ(catchForward);
				}

                SetWallCatch(_catchData.Height, _catchData.Side, _catchData.Type, _catchData.IsWallCatch, _catchData.WallHeight, _catchData.WallDistance, _catchData.WallCatchSide);
                _fielder.PlayAnim(DefAnimHelper.AnimType.WallCatch);
            }
            else
            {
                _fielder.SetCatch(_catchData.Height, catchSide, _catchData.Type);

                if (_fielder.IsShuffleStep && _catchData.MissCatch && _catchData.Height == eCatchHeight.Reaching && _catchData.Side == eCatchSide.Middle)
                {
                    _fielder.PlayAnim(DefAnimHelper.AnimType.MissCatch);
                }
                else if (_catchData.IsBarehanded)
                {
                    _fielder.PlayAnim(DefAnimHelper.AnimType.Barehand);
                }
                else
                {
                    _fielder.PlayAnim(DefAnimHelper.AnimType.Catch);
                }
            }

			// On this level 2 fix, we want to delay the bahavior tree from unblocking so the guy finishes the animation.
			// We want to avoid the guy stop being in a catch stance and start transitionning to a throw stance while he hasn't finished moving
			AnimationData.Data data = AnimationData.GetCatchAnimData(_fielder, catchType, _catchData.Height, catchSide, runSpeed, _catchData.IsBarehanded);
			if(data != null)
			{
				// Stores the allowed transition time of the catch animation. Without animation
				// data the previous value is kept.
				_fielder.LastBehaviorTreeAnimationEndTime = data.AllowedTransitionTime;
			}

			// Start the movement, except if it's a leading throw
			// And the animation won't be interrupted
			if (!_catchData.IsLeadingThrow && !_catchData.MissCatch)
			{
				// Apply the movement
				if (	(_catchData.RunningSpeed > eCatchRunSpeed.None ||
						(_catchData.RunningSpeed == eCatchRunSpeed.None && _catchData.Type == eCatchType.Reaching && _catchData.Height < eCatchHeight.Reaching)
						) && !_catchData.Stationnary ||
					(_catchData.Type == eCatchType.Diving))
				{
					// Moving catches only!
					this.targetPosition = _catchData.FielderCatchPosition;
					this.motion = this.targetPosition - _fielder.GetXZPosition();
					this.distance = this.motion.magnitude;

					// Avoid overshooting
					if (this.distance > 0.1f && _catchData.AnimTime > 0f)
					{
						this.motionDirection = this.motion / this.distance;
						this.animationSpeed = this.distance / _catchData.AnimTime;
					}
				}
			}
   
			// Set the ball for a catch sound, THIS MUST BE DONE BEFORE WE SET THE AT BAT PARAM OR THE DIVE SOUND WILL FAIL TO PLAY!!!!
			if (!_catchData.MissCatch)
			{
				ManagerSingleton<BallGameModel>.Instance.Baseball.CatchData = _catchData;
			}

			// Disable until the throw animation triggers the hand swapping
			_fielder.FielderBT.SetIsThrowTransitionReady(false);

			// Wait until the animation has a chance to register that the catch trigger became true before unblocking the behavior tree
			_status = TaskStatus.Running;

			// The handler is subscribed last, after the status is Running, so an early event
			// cannot be overwritten by the setup above.
			_fielder.AnimationEventDispatcher.OnCatchBallAnimEvent += OnAnimCatchBall;
        }
	} 
}
