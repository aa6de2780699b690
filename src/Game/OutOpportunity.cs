/*
 * Estimates whether a fielder can put a given runner out and how: by tagging him, by running to
 * his base, or by throwing there. A constructor picks the target base, which is the forced base on
 * a force play. ComputeOutNow then gets the runner, run and throw times from the AIManager timing
 * cache, compares them against difficulty limits and records the out type, out time and lead.
 * Until ComputeOutNow runs, results keep their constructor values. Static helpers expose the same
 * timing queries, and the Compare methods order opportunities for sorting.
 */
using System;
using UnityEngine;
using GameFramework;

namespace Game
{
	public class OutOpportunity
	{
		/// <summary>
		/// These three times are set only by ComputeOutNow and read zero until then.
		/// </summary>
		private float _timeFielderRunToBase;
		private float _timeFielderThrowToBase;
		private float _timeRunnerToBase;

		protected OutOpportunity()
		{
		}

		public OutOpportunity(Runner runner, Fielder fielder)
		{
			TargetRunner = runner;
			Fielder = fielder;
			OutType = eOutType.None;
			// ke_None marks a runner with no forced base, so any other value makes this a force
			// play.
			ForceOut = runner.ForcedBaseType != eBaseType.ke_None;
			OutcomeIsClose = false;
			// Infinite out times mean no out has been found yet, which puts such opportunities
			// last under CompareRunnerLead and CompareOutLead.
			OutTime = float.PositiveInfinity;
			OutLeadTime = float.PositiveInfinity;
			// Use the runner's current base if he has no target base, otherwise his target base.
			Base tempBase = (runner.TargetBaseLocation == eThrowLocation.ke_None) ? runner.CurrentBase : runner.TargetBase;
			TargetBase = ForceOut ? ManagerSingleton<BallGameModel>.Instance.Bases[(int)runner.ForcedBaseType] : tempBase;
		}

		// For RunDownOutOpportunity
		public OutOpportunity(Runner runner, Fielder fielder, eBaseType targetBase, eOutType outType)
		{
			// Unlike the other constructor, this one leaves ForceOut false and OutTime and
			// OutLeadTime at zero rather than infinity, and it takes the base straight from the
			// enum index into the model's Bases.
			Fielder = fielder;
			TargetRunner = runner;
			TargetBase = ManagerSingleton<BallGameModel>.Instance.Bases[(int)targetBase];
			OutType = outType;
		}

		/// <summary>
		/// Set only on the tag path of ComputeOutNow.
		/// </summary>
		public virtual float RunnerLead { get; private set; }

		public virtual Fielder Fielder { get; private set; }

		public virtual Runner TargetRunner { get; private set; }

		public virtual bool ForceOut { get; private set; }

		public virtual Base TargetBase { get; private set; }

		public virtual bool OutcomeIsClose { get; private set; }

		public virtual eOutType OutType { get; private set; }

		public virtual TagInfo Tag { get; private set; }

		public virtual float OutTime { get; private set; }

		public virtual float CatchAnimTime { get; private set; }

		public virtual float OutLeadTime { get; private set; }

		public virtual float TimeFielderRunToBase
		{
			get { return _timeFielderRunToBase; }
		}

		public virtual float TimeFielderThrowToBase
		{
			get { return _timeFielderThrowToBase; }
		}

		public virtual float TimeRunnerToBase
		{
			get { return _timeRunnerToBase; }
		}

		// Calculate out time based on the given information
		public void ComputeOutNow()
		{
			// With no target base nothing is computed and every result keeps its constructor
			// value.
			if (TargetBase != null)
			{
				Vector2 runnerPosition = TargetRunner.GetXZPosition();
				// A blocked runner never gets to his base (as Runner.TimeToBase has it): a throw or a
				// run there puts him out however far away the fielder is.
				_timeRunnerToBase = TargetRunner.IsBlocked ? float.PositiveInfinity : GetRunnerToBaseTime(runnerPosition);

				Vector3 catchPosition;
				// This starts as a direct throw from the fielder's current spot, and the height of
				// catchPosition picks the catch animation whose event time is read below.
				_timeFielderThrowToBase = GetThrowTimeWithThrowAnimTime(Fielder, TargetBase, out catchPosition);

				eCatchHeight catchHeight = CatchSolver.GetClosestCatchHeight(catchPosition.y, eCatchType.General, false, Fielder.IsOutfielder());

				CatchAnimTime = AnimationData.GetCatchEventTime(Fielder, catchHeight, eCatchRunSpeed.Stand, false);
				
				// Need to re-evaluate how long a throw will take if the target base isn't covered already by FielderDispatcher
				if (!ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.IsBaseCovered(TargetBase.BaseType))
				{
					Fielder receiver;
					// An uncovered base needs a receiver to get there first, so the time becomes
					// the leading throw to the nearest fielder plus his run to the base; with no
					// receiver the throw is ruled out.
					receiver = FielderDispatcher.GetClosestFielderToABaseForThrow(Fielder, TargetBase.BaseType);
					if (receiver == null)
					{
						_timeFielderThrowToBase = float.PositiveInfinity;
					}
					else
					{
						bool canThrow;
						_timeFielderThrowToBase = CalculateLeadingThrowTimeToBase(Fielder, receiver, TargetBase, out canThrow);

						// If we can't make the throw, then we can't make the out
						if (!canThrow)
						{
							_timeFielderThrowToBase = float.PositiveInfinity;
						}
					}
				}
				_timeFielderRunToBase = GetFielderRunTime();

				// These are the close-play limits, and home plate swaps in its own pair below. A
				// lead above maxSafeTime counts as the runner being safe, and a lead between
				// maxOutTime and maxSafeTime counts as close.
				float maxSafeTime = ManagerSingleton<BallGameModel>.Instance.GetAiDifficultyValue(eDifficultyConstantType.eClosePlaySafeLimit);
				float maxOutTime = ManagerSingleton<BallGameModel>.Instance.GetAiDifficultyValue(eDifficultyConstantType.eClosePlayOutLimit);

				TagInfo currentTagInfo = TagCalculator.ComputeTag(Fielder, TargetRunner, true);

				// The tag path needs a play that is not a force, a blocked runner, a computed tag
				// and the fielder within the tag radius. Its out time is the tag's own time, and
				// the lead is left infinite.
				if (!ForceOut && TargetRunner.IsBlocked && currentTagInfo != null && CanCreateTagOut(currentTagInfo.TagPosition))
				{
					RunnerLead = TargetRunner.GetRunnerLeadOnTag(currentTagInfo);
					OutType = eOutType.TagRunner;
					Tag = currentTagInfo;
					OutTime = currentTagInfo.Time;
					OutLeadTime = float.PositiveInfinity;
				}
				else
				{
					if (TargetBase.BaseType == eBaseType.ke_HomePlate)
					{
						maxSafeTime = ManagerSingleton<BallGameModel>.Instance.GetAiDifficultyValue(eDifficultyConstantType.eOutOpportunityThrowToHomeCloseSafeTime);
						maxOutTime = ManagerSingleton<BallGameModel>.Instance.GetAiDifficultyValue(eDifficultyConstantType.eOutOpportunityThrowToHomeCloseOutTime);
					}
				
					// Each lead is fielder time minus runner time, so a positive lead means the
					// runner arrives first. For a blocked runner the runner time is infinite and
					// both leads are negative infinity, so neither can exceed the safe limit.
					float leadFromRunning = _timeFielderRunToBase - _timeRunnerToBase;
					float leadFromThrowing = _timeFielderThrowToBase - _timeRunnerToBase;

					// There is no out when the catch animation alone outlasts the throw, or when
					// the runner beats both the run and the throw by more than maxSafeTime.
					// Example: a runner time of 3.0 s, a run of 3.4 s and a throw of 2.8 s give
					// leads of 0.4 and -0.2; with a safe limit of 0.3 an out is still possible.
					if (CatchAnimTime > _timeFielderThrowToBase ||
					    leadFromRunning > maxSafeTime && leadFromThrowing > maxSafeTime)
					{
						OutTime = float.PositiveInfinity;
						OutType = eOutType.None;
						OutLeadTime = float.PositiveInfinity;
					}
					else if (_timeFielderRunToBase <= _timeFielderThrowToBase)
					{
						// This branch is reached when running is at least as fast as throwing, so
						// a tie goes to the run.
						OutTime = _timeFielderRunToBase;
						OutType = eOutType.RunToBase;
						OutLeadTime = TimeFielderRunToBase - _timeRunnerToBase;
					}
					else
					{
						// Continuing the example, the 3.4 s run is slower than the 2.8 s throw, so
						// this branch sets OutTime to 2.8 and OutLeadTime to -0.2.
						OutTime = _timeFielderThrowToBase;
						OutType = eOutType.ThrowToBase;
						OutLeadTime = _timeFielderThrowToBase - _timeRunnerToBase;
					}

					// This is evaluated for all three outcomes. A lead strictly between maxOutTime
					// and maxSafeTime on either option makes the play close; the example's -0.2
					// with an out limit of -0.3 is close. A runner time of zero or less, such as a
					// rundown's -1, is never close.
					OutcomeIsClose = _timeRunnerToBase > 0 &&
					                 (leadFromRunning < maxSafeTime && leadFromRunning > maxOutTime ||
					                  leadFromThrowing < maxSafeTime && leadFromThrowing > maxOutTime);
				}
			}
		}

		public override string ToString()
		{
			return string.Format("TargetBase: {0}, Fielder: {1}, timeRunnerToBase: {2}, TimeFielderRunToBase: {3}, TimeFielderThrowToBase: {4}, OutTime: {5}, OutType: {6} , ForceOut: {7}, Runner Safe at Base: {8}", TargetBase.BaseType, Fielder.DefensivePosition, _timeRunnerToBase, _timeFielderRunToBase, _timeFielderThrowToBase, OutTime, OutType, ForceOut, TargetRunner.IsSafeAtCurrentBase);
		}
		
		/// <summary>
		/// Comparing the squared distance with the squared radius gives the same answer as
		/// comparing plain distances, without taking a square root.
		/// </summary>
		private bool CanCreateTagOut(Vector2 tagPosition)
		{
			// The fielder must be close enough to the runner to be able to create a tag
			return Fielder.GetXZPosition().SqrDistanceTo(tagPosition) <= Fielder.FielderConstants.AiTagDetectionRadius * Fielder.FielderConstants.AiTagDetectionRadius;
		}
		
		/// <summary>
		/// The runner's current XZ position is used when no position is given.
		/// </summary>
		public static float GetRunnerToBaseTime(Runner runner, Base targetBase, Vector2? runnerPosition = null)
		{
			if (!runnerPosition.HasValue)
			{
				return ManagerSingleton<AIManager>.Instance.TimingCache.GetRunnerToBaseTime(runner, runner.GetXZPosition(), targetBase);
			}
			else
			{
				return ManagerSingleton<AIManager>.Instance.TimingCache.GetRunnerToBaseTime(runner, runnerPosition.Value, targetBase);
			}
		}
		
		/// <summary>
		/// ComputeOutNow times the runner through this overload, so a subclass can measure that
		/// time its own way, as RunDownOutOpportunity does.
		/// </summary>
		protected virtual float GetRunnerToBaseTime(Vector2 runnerPosition)
		{
			return GetRunnerToBaseTime(TargetRunner, TargetBase, runnerPosition);
		}

		private Vector2 GetRunnerPositionAtTime(float elapsedTime)
		{
			return ManagerSingleton<AIManager>.Instance.TimingCache.GetRunnerPositionAtTime(TargetRunner, elapsedTime);
		}

		public static float GetFielderRunTime(Fielder fielder, Base targetBase)
		{
			return ManagerSingleton<AIManager>.Instance.TimingCache.GetFielderRunTime(fielder, targetBase);
		}
		
		public static float GetFielderRunTime(Fielder fielder, Vector2 runPos, Base targetBase)
		{
			return ManagerSingleton<AIManager>.Instance.TimingCache.GetFielderRunTime(fielder, runPos, targetBase);
		}

		private float GetFielderRunTime()
		{
			return GetFielderRunTime(Fielder, TargetBase);
		}

		private float GetRunTimeAtLocation(Fielder catcher, ThrowLocation location)
		{
			return GetRunTimeAtLocation (catcher, location.FieldingPosition);
		}

		/// <summary>
		/// Only the XZ projection of the location is used, and its height is dropped.
		/// </summary>
		private float GetRunTimeAtLocation(Fielder catcher, Vector3 location)
		{
			float runTime = catcher.GetRunTimeToPosition (location.ToVector2XZ ());
			return runTime;
		}

		/// <summary>
		/// Returns the time for the thrower to get the ball to a receiver plus the receiver's run
		/// from the catch point to the base. canThrow turns false only when the leading throw fails
		/// and also reports a zero throw time.
		/// </summary>
		public static float CalculateLeadingThrowTimeToBase(Fielder catcher, Fielder receiver, Base targetBase, out bool canThrow)
		{
			float throwTime = 0.0f;
			canThrow = true;
			Vector2 catchPositionXZ = Vector2.zero;
			Vector3 catchPosition = Vector3.zero;
			AnimationData.Data throwAnimData = null;
			
			// Store off the receiver's information so we can compute the leading throw offline
			float currentMoveSpeed = receiver.ActualMoveSpeed;
			float runAccel = receiver.FielderConstants.FielderRunAcceleration;
			
			float receiverMaxSpeed = receiver.MaxMovingSpeed;

			// receiver is passed by reference, so the speeds read above belong to the fielder
			// passed in even if this call replaces him. catchPositionXZ is also passed by
			// reference and is read afterwards as the catch point.
			bool leadThrown = ComputeThrowDataAction.ComputeLeadingThrow(catcher, ref receiver, ref catchPositionXZ, targetBase, out throwTime, out throwAnimData, false);

			Vector2 throwerPosition;
			// A fielder without the ball throws from the spot where he is expected to catch it.
			if (catcher.HasBall)
			{
				throwerPosition = catcher.GetXZPosition();
			}
			else
			{
				throwerPosition = catcher.GetBestCatchPosition().ToVector2XZ();
			}

			float throwToReceiverTime;
			// If leading throw computation succeeded, then will have a valid throw time. Otherwise, compute and use old distance/speed function
			if (leadThrown)
			{
				throwToReceiverTime = throwTime;
			}
			else
			{
				if (throwTime == 0.0f)
				{
					canThrow = false;
				}
				bool throwSuccess;
				throwToReceiverTime = TimingCache.ComputeThrowTime(catcher, throwerPosition, catchPositionXZ, out catchPosition, out throwSuccess);
			}
			
			// The receiver keeps accelerating from his present speed for the length of the throw,
			// capped at his top speed, and from that speed he covers the distance from the catch
			// point to the base. Example: a 1.2 s throw and a 0.8 s run return 2.0 s.
			float finalRunSpeed = MovementUtils.GetSpeedAtTime(currentMoveSpeed, runAccel, throwToReceiverTime);
			finalRunSpeed = (finalRunSpeed > receiverMaxSpeed) ? receiverMaxSpeed : finalRunSpeed;
			
			float distanceToRunAfterCatch = targetBase.GetXZPosition().DistanceTo(catchPositionXZ);
			
			float catcherRunTime;
			float actualDistance;
			MovementUtils.TimeToCoverDistance(finalRunSpeed, receiverMaxSpeed, distanceToRunAfterCatch, out catcherRunTime, out actualDistance);

			return catcherRunTime + throwToReceiverTime;
		}
		
		/// <summary>
		/// Adds the chosen throw animation's event time to the timing cache's throw time, with the
		/// animation picked from the target base's position.
		/// </summary>
		public static float GetThrowTimeWithThrowAnimTime(Fielder thrower, Base targetBase, out Vector3 catchPosition)
		{
			// Get the throw animation data
			AnimationData.Data throwAnimData = AnimationData.GetThrowAnimData(thrower, ManagerSingleton<BallGameModel>.Instance.Bases[(int)targetBase.BaseType].GetXZPosition());
			
			return GetThrowTimeAtLocation(thrower, throwAnimData, targetBase, out catchPosition) + throwAnimData.EventTime;
		}
		
		/// <summary>
		/// This gives the same sum but starts the throw from the given thrower position; the
		/// animation lookup does not receive that position.
		/// </summary>
		public static float GetThrowTimeWithThrowAnimTime(Fielder thrower, Vector2 throwerPosition, Base targetBase, out Vector3 catchPosition)
		{
			// Get the throw animation data
			AnimationData.Data throwAnimData = AnimationData.GetThrowAnimData(thrower, ManagerSingleton<BallGameModel>.Instance.Bases[(int)targetBase.BaseType].GetXZPosition());
			
			return GetThrowTimeAtLocation(thrower, throwerPosition, throwAnimData, targetBase, out catchPosition) + throwAnimData.EventTime;
		}
		
		// Compute the throw time to a location based on the travel time of the ball + the time to reach throw position
		public static float GetThrowTimeAtLocation(Fielder thrower, AnimationData.Data throwAnimData, Base baseLocation, out Vector3 catchPosition)
		{
			return ManagerSingleton<AIManager>.Instance.TimingCache.GetThrowTimeAtLocation(thrower, thrower.GetXZPosition(), throwAnimData, baseLocation, out catchPosition);
		}
		
		public static float GetThrowTimeAtLocation(Fielder thrower, Vector2 throwerPosition, AnimationData.Data throwAnimData, Base baseLocation, out Vector3 catchPosition)
		{
			return ManagerSingleton<AIManager>.Instance.TimingCache.GetThrowTimeAtLocation(thrower, throwerPosition, throwAnimData, baseLocation, out catchPosition);
		}

		/// <summary>
		/// None means no out is possible; the other values name how ComputeOutNow expects the out
		/// to be made.
		/// </summary>
		public enum eOutType
		{
			None,
			ThrowToBase,
			RunToBase,
			TagRunner
		}
		
		/// <summary>
		/// These Comparison-shaped methods sort in ascending order. This one orders by OutTime, so
		/// the soonest out comes first and infinite times come last.
		/// </summary>
		public static int CompareRunnerLead(OutOpportunity outA, OutOpportunity outB)
		{
			return outA.OutTime.CompareTo(outB.OutTime);
		}

		public static int CompareOutLead(OutOpportunity outA, OutOpportunity outB)
		{
			return outA.OutLeadTime.CompareTo(outB.OutLeadTime);
		}

		public static int CompareRunnerStartBase(OutOpportunity object1, OutOpportunity object2)
		{
			return ManagerSingleton<BallGameModel>.Instance.RunnerCollection.CompareStartBase(object1.TargetRunner, object2.TargetRunner);
		}

		/// <summary>
		/// An opportunity with no target base compares as equal to any other.
		/// </summary>
		public static int CompareRunnerArrivalTime(OutOpportunity object1, OutOpportunity object2)
		{
			if (object2.TargetBase == null || object1.TargetBase == null)
			{
				return 0;
			}
			
			float runner2Time = object2.TargetRunner.TimeToBase(object2.TargetBase);
			return object1.TargetRunner.TimeToBase(object1.TargetBase).CompareTo(runner2Time);
		}
	}
}
