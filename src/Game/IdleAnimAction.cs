/*
 * Drives a fielder's idle animation blend value so that fielders do not all hold the same idle.
 * Nearly all the work happens in OnStart: it puts the fielder in idle, reads the extreme-foul and
 * no-doubter flags from BallGameModel, and may pick a new delay and a starting blend. It then
 * advances a timer by one frame and, once the delay is up, moves the blend toward a target over
 * _timeToBlend seconds. OnUpdate only switches root motion off and succeeds, so the timer and
 * blend move forward only as often as the tree starts this task again; the fields carry that
 * progress between starts.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace Game
{
	[TaskDescription("Start the Pitch animation")]
	[TaskCategory("Fielder/Animations")]
	public class IdleAnimAction : AbstractFielderAction
	{
		/// <summary>
		/// The second baseman picks one of these two values at random, and the shortstop takes the
		/// other one, so the two middle infielders show different idles.
		/// </summary>
		private readonly float	_firstShortStopIdleBlendValue	= 0.0f;
		private readonly float	_secondShortStopIdleBlendValue	= 0.8f;
		
		/// <summary>
		/// Delay before the next blend starts, and the time that has passed toward it.
		/// </summary>
		private float			_timeToUpdateIdleAnim;
		private float			_currentTimeToUpdateIdleAnim;
		/// <summary>
		/// Length of one blend, in seconds.
		/// </summary>
		private readonly float	_timeToBlend					= 2.0f;
		
		private bool			_startBlendingIdle				= false;
		private bool			_initialIdleBlendFactorSet		= false;
		private float			_currentInterpolationTime		= 0.0f;
		private float			_idleBlendFactorToReach			= 0.0f;
		private float			_initialIdleBlendFactor			= 0.0f;
		private float			_currentIdleBlendValue;

		/// <summary>
		/// These flags make an extreme foul or a no-doubter reset the delay once, not on every
		/// start.
		/// </summary>
		private bool			_hasUpdatedIdleForExtremeFoul	= false;
		private bool			_hasUpdatedIdleForNoDoubter		= false;
		private bool			_extremeFoulIdle				= false;
		private bool			_isNoDoubter					= false;
		
		public override void OnStart()
		{			
			base.OnStart();
				
			_fielder.SetIdle();
			_fielder.SendMovementValuesToMovementManager();

			_extremeFoulIdle = BallGameModel.Instance.IsExtremeFoul;
			_isNoDoubter = BallGameModel.Instance.IsNoDoubter;

			// A foul that is already set when this task starts counts as handled, so the block
			// below does not give it a shorter delay.
			_hasUpdatedIdleForExtremeFoul = BallGameModel.Instance.IsExtremeFoul;

			// RunAnimAction raises the need-to-update flag on every update, so the idle timing
			// resets only when the fielder comes back from running.
			if (_fielder.HasBall || BallGameModel.Instance.WasBallHit)
			{
				// NOTE: once interpolation has happened, we need to wait for ball to reset its state before retriggering it
				// (49_000005 was not playing an anim because we were retriggering during the same frame the ball was reset
				if (_fielder.FielderBT.NeedsToUpdateIdleTime())
				{
					if (!_extremeFoulIdle && !_isNoDoubter)
					{
						// Example: with an update time of 3 and a random maximum of 2, the delay
						// falls between 3 and 5 seconds.
						_timeToUpdateIdleAnim = _fielder.FielderConstants.IdleAnimationUpdateTime + UnityEngine.Random.Range (0.0f, _fielder.FielderConstants.IdleAnimationUpdateTimeRandMax);

						// Clear the flag so later starts keep counting toward this delay until the
						// fielder runs again.
						_fielder.FielderBT.SetNeedToUpdateIdleTime(false);

						_startBlendingIdle = false;
						_currentTimeToUpdateIdleAnim = 0.0f;
						_idleBlendFactorToReach = 0f;

						SetIdleBlendValue(0.0f);
						_currentIdleBlendValue = 0.0f;

						if (!_initialIdleBlendFactorSet)
						{
							// In this branch the fielder has the ball or the ball was hit, and no
							// foul is flagged, so GetIdleBlendFactor returns 0 here.
							_initialIdleBlendFactor = GetIdleBlendFactor();
							SetIdleBlendValue(_initialIdleBlendFactor);
						}
					}
					else
					{
						// After a foul or a no-doubter, skip the sync step below so that it does
						// not overwrite the blend.
						_initialIdleBlendFactorSet = true;
					}					
				}
			}

			if (!_extremeFoulIdle && BallGameModel.Instance.IsExtremeFoul)
			{
				_extremeFoulIdle = true;
				_hasUpdatedIdleForExtremeFoul = false;
			}

			if ((_extremeFoulIdle && !_hasUpdatedIdleForExtremeFoul) || (_isNoDoubter && !_hasUpdatedIdleForNoDoubter))
			{
				_hasUpdatedIdleForExtremeFoul = true;
				_hasUpdatedIdleForNoDoubter = true;

				// This delay has no base time, only the random part, so the fielder reacts to the
				// foul or no-doubter sooner than usual.
				_timeToUpdateIdleAnim = UnityEngine.Random.Range (0.0f, _fielder.FielderConstants.IdleAnimationUpdateTimeRandMax);

				_currentTimeToUpdateIdleAnim = 0.0f;
			}

			// Until the fielder's own blend matches the stored starting factor, push that factor
			// to the fielder again on each start.
			if (!_initialIdleBlendFactorSet)
			{
				float currentValue = _fielder.GetCurrentIdleBlendValue();
				if (_initialIdleBlendFactor == currentValue)
				{
					_initialIdleBlendFactorSet = true;
				} 
				else if(_initialIdleBlendFactor != currentValue)
				{
					SetIdleBlendValue(_initialIdleBlendFactor);

					if (currentValue == _initialIdleBlendFactor)
					{
						_initialIdleBlendFactorSet = true;
					}
				}
			}
	
			// Time.deltaTime is added once per start, so the delay is counted in the frames on
			// which this task starts.
			_currentTimeToUpdateIdleAnim += Time.deltaTime;

			if (!_startBlendingIdle && _currentTimeToUpdateIdleAnim >= _timeToUpdateIdleAnim)
			{
				_currentTimeToUpdateIdleAnim = 0.0f;

				_currentInterpolationTime = 0.0f;

				_startBlendingIdle = true;

				_idleBlendFactorToReach = GetTargetIdleBlendFactor();		
				// A zero target means no blend is needed, and the timer has already been reset for
				// the next attempt.
				if (_idleBlendFactorToReach == 0f)
				{
					// We have no need to blend, human being will always play their idle
					_startBlendingIdle = false;
				}
			}
			if (_startBlendingIdle) // is true if this idler is blending to a non-0 value
			{
				float interpolant = 0.0f;

				_currentInterpolationTime += Time.deltaTime;
				if (_currentInterpolationTime >= _timeToBlend)
				{
					_startBlendingIdle = false;
					// An infinite delay stops any further blend until OnStart sets a new delay.
					_timeToUpdateIdleAnim = float.PositiveInfinity;
					interpolant = _idleBlendFactorToReach;
				} 
				else
				{
					// The start point is the last value that was written, so each step covers a
					// fraction of the remaining distance. Example, from 0 toward 2: at 0.5 s the
					// fraction is 0.25 and the value becomes 0.5; at 1 s the fraction is 0.5 and
					// the value becomes 1.25.
					interpolant = Mathf.Lerp (_currentIdleBlendValue, _idleBlendFactorToReach, Mathf.Clamp01(_currentInterpolationTime / _timeToBlend));
				}				
				
				SetIdleBlendValue(interpolant);
			}
		}			
		
		/// <summary>
		/// This task finishes in a single update.
		/// </summary>
		public override TaskStatus OnUpdate()
		{
			_fielder.Mecanim.applyRootMotion = false;
			return TaskStatus.Success;
		}

		/// <summary>
		/// Checks run in order: a foul or no-doubter gives a random value from 2 to 3, holding the
		/// ball gives 1, an infielder gives 0, a fielder with no current action gives 2 to 3, and
		/// any other case gives 0. The field is also set as a side effect.
		/// </summary>
		private float GetTargetIdleBlendFactor ()
		{
			if (_extremeFoulIdle || _isNoDoubter)
			{
				return _idleBlendFactorToReach = UnityEngine.Random.Range(2.0f, 3.0f);
			}

			if (_fielder.HasBall)
			{ 
				return _idleBlendFactorToReach = 1f;
			}
			if (_fielder.IsInfielder ())
			{
				return 0f;
			}
			if (_fielder.CurrentAction == null)
			{
				return _idleBlendFactorToReach = UnityEngine.Random.Range(2.0f, 3.0f);
			}

			return 0f;
		}

		/// <summary>
		/// Outfielders get 1.5 to 2, the middle infielders get one of the two shortstop values, and
		/// any other position gets a random value from 0 to 1. While the fielder has the ball or
		/// the ball was hit, the result is 0 unless a foul is flagged.
		/// </summary>
		private float GetIdleBlendFactor ()
		{

			if (_fielder.HasBall || BallGameModel.Instance.WasBallHit) {
				if (!_extremeFoulIdle)
				{
					return 0.0f;
				}
			}

			if (_fielder.IsOutfielder ()) 
			{
				return UnityEngine.Random.Range(1.5f, 2.0f);
			}

			if (_fielder.DefensivePosition == eDefensePosition.ke_SecondBase) 
			{
				// Random.Range on ints leaves out the upper bound, so this is a coin flip between
				// 0 and 1.
				return (UnityEngine.Random.Range(0, 2) == 0 ? _firstShortStopIdleBlendValue : _secondShortStopIdleBlendValue);
			}

			if (_fielder.DefensivePosition == eDefensePosition.ke_Shortstop)
			{
				Fielder secondBase = BallGameModel.Instance.FielderCollection.Get(eDefensePosition.ke_SecondBase);
				// A second baseman below 0.5 holds the 0.0 value, so the shortstop takes 0.8, and
				// the other way round.
				bool secondBasemanIdleFirstShortStop = (secondBase.GetCurrentIdleBlendValue() < 0.5f);

				return (secondBasemanIdleFirstShortStop ? _secondShortStopIdleBlendValue : _firstShortStopIdleBlendValue);
			}

			return UnityEngine.Random.Range (0.0f, 1.0f);
		}

		public void SetIdleBlendValue (float blendValue)
		{
			_fielder.SetIdleBlendValue(blendValue, true);
			// Keeps a copy of the value that the lerp in OnStart starts from.
			_currentIdleBlendValue = blendValue;
		}
	}
}
