/*
 * Runs the pitcher's pitch animation as a behavior-tree task. OnStart hooks animation events from
 * the fielder and play events from BallGameModel. The first OnUpdate faces home, plays the pitch
 * with root motion and marks PitchStarted. The task then stays Running until a result is recorded,
 * either from OnPitchResult or from a hit once a best catcher is known, and until the post-pitch
 * idle is playing or a comebacker is flagged. A hit by pitch ends it at once. CleanupAction resets
 * the flags and removes the handlers on end, on behavior completion, or through Reset.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace Game
{
	[TaskDescription("Start the Pitch animation")]
	[TaskCategory("Pitcher/Animations")]
	public class PitchAnimAction : AbstractFielderAction
	{
		/// <summary>
		/// Inactive means the pitch animation has not started yet.
		/// </summary>
		private TaskStatus _status;
		private bool _resultRecorded;
		/// <summary>
		/// Set by OnBallHit, and held until BallGameModel names a best catcher.
		/// </summary>
		private bool _ballHitWaitForBestCatcher;

		public PitchAnimAction()
			: base ()
		{
		}

		public void Reset()
		{
			CleanupAction();
		}

		public override void OnStart()
		{
			base.OnStart();

			// The handlers are added on every start; CleanupAction removes them with new delegates
			// to the same methods, which C# matches by target and method.
			_fielder.AnimationEventDispatcher.OnThrowballAnimEvent += new System.Action<AnimationEvent>(OnThrowballAnimEvent);
			_fielder.AnimationEventDispatcher.OnThrowSwitchHandsAnimEvent += new System.Action<AnimationEvent>(OnThrowSwitchHands);
			BallGameModel.Instance.OnBallHit += new System.Action<eHitType, eDefensePosition>(OnBallHit);
			BallGameModel.Instance.OnPitchResult += new System.Action<PlayResult>(OnPitchResult);
			BallGameModel.Instance.OnOffenseEvent += new BallGameModel.OffenseEvent(OnOffenseEvent);

			_status = TaskStatus.Inactive;
		}

		public override TaskStatus OnUpdate()
		{
			base.OnUpdate();

			if (_status == TaskStatus.Inactive)
			{
				// The exit time is recorded only when pitch data is found; otherwise the earlier
				// value stays.
				AnimationData.Data animData = AnimationData.GetPitchAnimData(_fielder);
				if (animData != null)
				{
					_fielder.LastBehaviorTreeAnimationEndTime = animData.ExitTime;
				}

				Vector3 homePlate = BallGameModel.Instance.Bases[3].FieldingPosition;
				
				_fielder.FaceDirection_XZ(homePlate - _fielder.GetPosition());
				_fielder.PlayAnim(DefAnimHelper.AnimType.Pitch);
				_fielder.Mecanim.applyRootMotion = true;
				_fielder.PitchStarted = true;

				_status = TaskStatus.Running;
			}

			if (_ballHitWaitForBestCatcher)
			{
				// While waiting, this forces Running even if a hit by pitch set Success in the
				// same frame.
				_status = TaskStatus.Running;
				if (BallGameModel.Instance.BestCatcher != null) // possibly Home Run... ball may be hit but not determined best catch
				{
					_resultRecorded = true;
					_ballHitWaitForBestCatcher = false;
				}
			}

			// Success needs both a recorded result and either the post-pitch idle or a comebacker.
			if (_fielder.IsAnimPlaying(DefAnimHelper.PostPitchIdleTagHash) || _fielder.PitcherBT.IsComebacker())
			{
				if (_resultRecorded)
				{
					_status = TaskStatus.Success;	// NOTE: end this action to terminate the behaviour and
                                                    // allow the wait time to elapse and get a new pitch going
				}
			}

			return _status;
		}
			
		public override void OnEnd()
		{
			base.OnEnd();
			
			CleanupAction();
		}
		
		public override void OnBehaviorComplete()
		{
			base.OnBehaviorComplete();
			
			CleanupAction();
		}

		private void CleanupAction()
		{
			// Failure marks the task as finished until OnStart sets Inactive again.
			_status = TaskStatus.Failure;
			_resultRecorded = false;
			_ballHitWaitForBestCatcher = false;

			// A disposed fielder has let his animator go (a half inning's end while the pitch
			// runs): he has no animation events left to remove.
			if (_fielder != null && _fielder.AnimationEventDispatcher != null)
			{
				_fielder.AnimationEventDispatcher.OnThrowballAnimEvent -= new System.Action<AnimationEvent>(OnThrowballAnimEvent);
				_fielder.AnimationEventDispatcher.OnThrowSwitchHandsAnimEvent -= new System.Action<AnimationEvent>(OnThrowSwitchHands);
			}
			BallGameModel.Instance.OnBallHit -= new System.Action<eHitType, eDefensePosition>(OnBallHit);
			BallGameModel.Instance.OnPitchResult -= new System.Action<PlayResult>(OnPitchResult);
			BallGameModel.Instance.OnOffenseEvent -= new BallGameModel.OffenseEvent(OnOffenseEvent);
		}
		
		private void OnPitchResult(PlayResult pitchResult)
		{
			_resultRecorded = true;
		}
		
		private void OnBallHit(eHitType hitType, eDefensePosition bestCatcher)
		{
			_ballHitWaitForBestCatcher = true;
			// If the pitcher's best catch is a comebacker catch, flag it so that OnUpdate can end
			// the pitch without waiting for the idle.
			if (_fielder.BestCatch != null && _fielder.HasComebackerCatch())
			{
				_fielder.PitcherBT.SetIsComebacker();
			}
		}
		
		private void OnOffenseEvent(eOffenseEvent offenseEvent, Runner runner, uint runnersOnBase)
		{
			if (offenseEvent == eOffenseEvent.HitByPitch)
			{
				_status = TaskStatus.Success;	// NOTE: end this action to terminate the behaviour and
												// allow the wait time to elapse and get a new pitch going
			}
		}
		
		// animation events
		private void OnThrowballAnimEvent(AnimationEvent animEvent)
		{
			BallGameModel.Instance.DispatchBallPitched();

			// Release sets the time scale from the difficulty; SlowPitch overrides it only when
			// strictly between 0 and 1. Example: 0.5 gives a timeScale of 0.5, while 0 or 1 leaves
			// the difficulty's TimeScale.
			Time.timeScale = BallGameModel.Instance.DifficultyContext.TimeScale;
			if( BallGameModel.Instance.DifficultyContext.SlowPitch > 0 && BallGameModel.Instance.DifficultyContext.SlowPitch < 1 ) {
				Time.timeScale = BallGameModel.Instance.DifficultyContext.SlowPitch;
			}
		}

		private void OnThrowSwitchHands(AnimationEvent animationEvent)
		{
			if (_fielder.HasBall == false)
			{
				return;
			}

			Baseball ball = BallGameModel.Instance.Baseball;
			// The hands are switched only if the ball is not already on the throwing joint.
			if (!ball.IsAttachedToThrowJoint())
			{
				ball.SwitchHands();
			}
		}
	}
}
