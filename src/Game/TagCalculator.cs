/*
 * Predicts when and where a fielder can tag a runner on the XZ plane and builds a TagInfo holding
 * the time, the tag kind and both positions. ComputeTag returns null for an untaggable or batting
 * runner, and an immediate Standing tag when the runner is already within reach. Otherwise it
 * picks a calculator by which side is treated as stationary. All the calculators size reach
 * through GetTagRadius, and a tag that cannot happen gets an infinite time.
 */
using UnityEngine;
using GameFramework;


namespace Game
{
	public class TagCalculator
	{
		public static TagInfo ComputeTag (Fielder fielder, Runner runner, bool fielderMoving)
		{
			// Null means no tag at all. This differs from the non-null results with infinite time,
			// which mean a tag is only unreachable.
			if (!runner.IsTaggable)
			{
				return null;
			}

			// The runner counts as stationary if it is blocked, if it stands on its base while not
			// open to a pickoff, or if it has no target base.
			bool runnerNotMoving = runner.IsBlocked || ((runner.IsTouchingCurrentBase && !runner.TaggableForPickoff) || 
			                                            runner.TargetBaseLocation == eThrowLocation.ke_None);
			bool fielderNotMoving = !fielderMoving;
			TagInfo tagInfo = null;

			// A batting runner falls through with tagInfo still null.
			if (!runner.IsBatting)
			{
				if (IsRunnerInTagRadius (fielder, runner))
				{
					tagInfo = new TagInfo (ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime, eTagType.Standing, runner, 
					                       runner.GetXZPosition (), fielder.GetXZPosition ());
				}
				else if (runnerNotMoving && fielderNotMoving)
				{
					tagInfo = ComputeTagWithFielderAndRunnerIdle (fielder, runner);
				}
				else if (runnerNotMoving)
				{
					tagInfo = ComputeTagWithRunnerIdle (fielder, runner);
				}
				else if (fielderNotMoving)
				{
					tagInfo = ComputeTagWithFielderIdle (fielder, runner);
				}
				else
				{
					tagInfo = ComputeTagWithFielderAndRunnerMoving (fielder, runner);
				}
			}

			return tagInfo;
		}

		private static TagInfo ComputeTagWithFielderAndRunnerMoving (Fielder fielder, Runner runner)
		{
			float timeTagged = 0;
			Vector2 fielderPos = fielder.GetXZPosition ();
			
			Vector2 runnerPos = runner.GetXZPosition ();
			// The runner's top speed is used as the length of its velocity vector, so it is
			// modelled as running straight at full speed.
			float radius = runner.MaxMovingSpeed;
			
			float fielderSpeed = fielder.MovementManager.ActualMoveSpeed;
			
			Vector2 runVelocity = runner.GetRunningDirection () * radius;
			float targetTime = runner.TimeToBase (runner.TargetBase);
			
			float currentTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
			
			float angle = Vector3.Angle (runnerPos - fielderPos, runner.ActionTarget3().ToVector2XZ() - runnerPos);
			
			// Absorb is chosen at 170 degrees or more, meaning the runner is heading almost
			// straight at the fielder.
			eTagType tagType = (angle >= 170.0f) ? eTagType.Absorb : eTagType.Running;

			bool intersectionFound = false;
			float step = 0.05f;
			float time = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
			// Steps forward 0.05 seconds at a time. Each step places the runner along its velocity
			// and checks whether the fielder, at its current speed, could cover the gap minus the
			// tag radius by then. For example, a gap of 6, a radius of 1 and a speed of 5 give
			// arrival 1.0 seconds after now.
			while (time <= targetTime)
			{
				Vector2 runnerPositionAtTime = runnerPos + (runVelocity * (time - currentTime));
				float fielderArrivalTime = currentTime + Mathf.Max(0.0f, (runnerPositionAtTime - fielderPos).magnitude - 
				                                                   GetTagRadius(fielder, runner, tagType)) / fielderSpeed;
				
				if (fielderArrivalTime <= time)
				{
					// Backs up one step on a hit, so the reported time is the last step before the
					// fielder could arrive.
					time -= step;
					intersectionFound = true;
                    break;
					
				} 
				else 
				{
					time += step;
				}
			}

			if (intersectionFound)
			{
				timeTagged = time;
			} 
			else 
			{
				timeTagged = float.PositiveInfinity;
			}

			Vector2 tagPositionRunner = runnerPos + runVelocity * (timeTagged - currentTime);
			Vector2 tagPositionFielder = tagPositionRunner - fielderPos;
			// Puts the fielder on the line toward the runner's tag point, short of it by the tag
			// radius. For a gap of 5 and a radius of 1, that is 80% of the way.
			Vector2 fielderPosition = fielderPos + (tagPositionFielder) * (1.0f - GetTagRadius (fielder, runner, eTagType.None) / tagPositionFielder.magnitude);

			return new TagInfo (timeTagged, tagType, runner, tagPositionRunner, fielderPosition);
		}

		/// <summary>
		/// Uses a point short of the target base by the slide distance plus its delta, on the
		/// runner's side. Returns true when the fielder can get within tag radius of that point no
		/// later than the runner reaches it.
		/// </summary>
		public static bool CanTagRunnerByNotThrowingToBaseInRundown(Fielder fielder, Runner runner)
		{
			Vector2 fielderPos = fielder.GetXZPosition();

			Vector2 runnerPos = runner.GetXZPosition();
			float runVelocity = runner.MovingSpeed;

			float fielderSpeed = fielder.MovementManager.ActualMoveSpeed;

			Vector2 knownPoint = runner.TargetBase.GetCenterOfBase().ToVector2XZ();

			Vector2 directionOfRunning = (runnerPos - knownPoint).normalized;
			Vector2 destinationPosition = knownPoint + directionOfRunning * (runner.AnimationConstants.SlideDistance + runner.AnimationConstants.SlideDistanceDelta);
			float estimatedTimeToDest = Vector2.Distance(destinationPosition, runnerPos) / runVelocity;

			float estimatedTimeToTag = (Vector2.Distance(destinationPosition, fielderPos) - fielder.FielderConstants.TagRadius) / 
				fielderSpeed;

			if (estimatedTimeToTag <= estimatedTimeToDest)
			{
				return true;
			}

			return false;
		}
		
		private static TagInfo ComputeTagWithFielderIdle (Fielder fielder, Runner runner)
		{
			Vector2 fielderPos = fielder.GetXZPosition();
			Vector2 runnerPos = runner.GetXZPosition();

			Vector2 directionOfRunning = runner.GetRunningDirection();

			float tagTime;
			Vector2 intersectionA, intersectionB;
			// Models the runner's path as a 100-unit segment along its running direction and
			// intersects it with the fielder's tag circle.
			bool intersect = VectorTools.CircleLineSegmentIntersect (fielderPos, GetTagRadius(fielder, runner, eTagType.None), runnerPos, 
			                                                         runnerPos + (directionOfRunning * 100.0f), out intersectionA, out intersectionB) != 0;
			if (intersect)
			{
				// The time is the distance to intersectionA along the running direction, divided
				// by the runner's baserunning speed.
				float dist = (intersectionA - runnerPos).Project(directionOfRunning).magnitude;
				tagTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime + (dist / runner.BaserunningSpeed);
			}
			else
			{
				tagTime = float.PositiveInfinity;
			}
			return new TagInfo ( tagTime, eTagType.Standing, runner, intersectionA, fielder.GetXZPosition());
		}
		
		private static TagInfo ComputeTagWithRunnerIdle (Fielder fielder, Runner runner)
		{
			// The fielder closes the gap minus the tag radius at fielding speed. For example, a
			// gap of 4, a radius of 1 and a speed of 6 give a tag 0.5 seconds from now.
			float dist = (fielder.GetXZPosition () - runner.GetXZPosition ()).magnitude - GetTagRadius (fielder, runner, eTagType.None);
			float tagTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime + dist / fielder.GetFieldingSpeed(false);

			Vector2 runnerFielderV = (runner.GetXZPosition () - fielder.GetXZPosition ());
			// The fielder ends up that distance along the line toward the runner.
			Vector2 fielderPosition = fielder.GetXZPosition () + runnerFielderV.normalized * dist;

			return new TagInfo ( tagTime, eTagType.Running, runner, runner.GetXZPosition (), fielderPosition);
		}
		
		private static TagInfo ComputeTagWithFielderAndRunnerIdle (Fielder fielder, Runner runner)
		{
			// Neither side is moving, so the tag never happens and its time is infinite.
			return new TagInfo ( float.PositiveInfinity, eTagType.Standing, runner, runner.GetXZPosition (), fielder.GetXZPosition ());
		}

		public static bool IsRunnerInTagRadius(Fielder fielder, Runner runner)
		{
			float sqrDist 	= (fielder.GetXZPosition () - runner.GetXZPosition ()).sqrMagnitude;
			float radi 		= GetTagRadius (fielder, runner, eTagType.None);
			// The small epsilon on the squared radius counts a runner sitting exactly on the edge
			// as inside, despite float rounding.
			float sqrRadi 	= radi * radi + 0.001f; // Add in some error

			return sqrDist <= sqrRadi;
		}
		public static float GetTagRadius (Fielder fielder, Runner runner, eTagType tagType = eTagType.None)
		{
			// The slide radius applies to a sliding runner only when the fielder is on a base or
			// standing still, and it takes priority over Absorb. Otherwise the Absorb radius or
			// the plain tag radius is used.
			if (fielder.CurrentTouchingBase != eBaseType.ke_None || !fielder.IsMoving)
			{
				if (runner.IsSliding)
				{
					return fielder.FielderConstants.SlideTagRadius;
				}
			}

			if (tagType == eTagType.Absorb) {
				return fielder.FielderConstants.AbsorbTagRadius;
			}
			
			return fielder.FielderConstants.TagRadius;
		}
	}
}
