/*
 * Works out, for one fielder and a ball trajectory split into sub-trajectories, which catch
 * animations fit, over which time windows, from where and at what risk. It also picks a fielder
 * from those results. GetCatchesList keeps the sub-trajectories FilterUnreachableTrajectories
 * passes and builds a CatchTiming and catch-type groups for each. GetPossibleCatches then runs
 * each group through GetCatchesFromRange, which finds reachable times in the group's radius and
 * height band. ResolveCatchForAnimation matches animations and checks arrival time. Results are
 * ordered, extended with chase or fake catches, rewritten near fences and cut past the fence,
 * using radii, heights, play time and animation data read from ManagerSingleton instances at call
 * time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using GameFramework;
using GameFramework.Math;
using GameFramework.Math.Float;

namespace Game{

	/// <summary>
	/// Every field and method here is static; the nested CatchSolvingParams,
	/// CatchRangeSolvingParams and CatchTiming objects carry the per-query state from method to
	/// method.
	/// </summary>
	public class CatchSolver
	{
		/// <summary>
		/// Used as a body radius: the wall and fake-catch code push positions this far out along
		/// the fence normal, and ModifyForWallCatches drops an outside wall catch whose fielder
		/// spot is more than the animation radius plus twice this value from the ball.
		/// </summary>
		public static readonly float kCapsuleRadius=0.5f;
		/// <summary>
		/// Number of average simulation frames GetCatchRanges takes off the available time, on top
		/// of reaction delay and animation time; with 1 and an average frame of 1/60 s, about 0.017
		/// s is removed.
		/// </summary>
		public static readonly float kBufferFramesCount=1.0f;

		/// <summary>
		/// Passed as the miss list of groups that have no miss candidates; GetCatchesFromRange
		/// returns null at once for an empty list, so the miss pass adds nothing.
		/// </summary>
		static List<CatchSolvingParams> kEmptyCatchList=new List<CatchSolvingParams>();
		/// <summary>
		/// Candidates are tried in list order and their results appended in that order, so within a
		/// group Run results come before Jog before Stand.
		/// </summary>
		static List<CatchSolvingParams> kDiveCatchList=new List<CatchSolvingParams>(){
			new CatchSolvingParams(eCatchType.Diving,eCatchSide.Middle, eCatchRunSpeed.Run, false),
			new CatchSolvingParams(eCatchType.Diving,eCatchSide.Middle, eCatchRunSpeed.Jog,false),
			new CatchSolvingParams(eCatchType.Diving,eCatchSide.Middle, eCatchRunSpeed.Stand,false),
		};
		static List<CatchSolvingParams> kMissDiveCatchList=new List<CatchSolvingParams>(){
			new CatchSolvingParams(eCatchType.Diving,eCatchSide.Middle, eCatchRunSpeed.Run, true),
			new CatchSolvingParams(eCatchType.Diving,eCatchSide.Middle, eCatchRunSpeed.Jog, true),
			new CatchSolvingParams(eCatchType.Diving,eCatchSide.Middle, eCatchRunSpeed.Stand, true),
		};
		/// <summary>
		/// Side catches (Left, Right) are listed with Stand only; the moving reaches use the Middle
		/// side.
		/// </summary>
		static List<CatchSolvingParams> kReachCatchList=new List<CatchSolvingParams>(){
			new CatchSolvingParams(eCatchType.Reaching,eCatchSide.Middle, eCatchRunSpeed.Run, false),
			new CatchSolvingParams(eCatchType.Reaching,eCatchSide.Middle, eCatchRunSpeed.Jog, false),
			new CatchSolvingParams(eCatchType.Reaching,eCatchSide.Middle, eCatchRunSpeed.Stand, false),
			new CatchSolvingParams(eCatchType.Reaching,eCatchSide.Left, eCatchRunSpeed.Stand, false),
			new CatchSolvingParams(eCatchType.Reaching,eCatchSide.Right, eCatchRunSpeed.Stand, false),
		};
		static List<CatchSolvingParams> kMissReachCatchList=new List<CatchSolvingParams>(){
			new CatchSolvingParams(eCatchType.Reaching,eCatchSide.Middle, eCatchRunSpeed.Run, true),
			new CatchSolvingParams(eCatchType.Reaching,eCatchSide.Middle, eCatchRunSpeed.Jog, true),
			new CatchSolvingParams(eCatchType.Reaching,eCatchSide.Middle, eCatchRunSpeed.Stand, true),
			new CatchSolvingParams(eCatchType.Reaching,eCatchSide.Left, eCatchRunSpeed.Stand, true),
			new CatchSolvingParams(eCatchType.Reaching,eCatchSide.Right, eCatchRunSpeed.Stand, true),
		};
		/// <summary>
		/// Built with fixedPosition true, so ResolveCatchForAnimation accepts these only when the
		/// ball at the window start is no more than 0.1 beyond maxCatchReach from where the pitcher
		/// stands, with no movement timing.
		/// </summary>
		static List<CatchSolvingParams> kPitcherComebackerCatchList=new List<CatchSolvingParams>(){
			new CatchSolvingParams(eCatchType.Comebacker,eCatchSide.Middle, eCatchRunSpeed.Stand, false, true),
			new CatchSolvingParams(eCatchType.Comebacker,eCatchSide.Left, eCatchRunSpeed.Stand, false, true),
			new CatchSolvingParams(eCatchType.Comebacker,eCatchSide.Right, eCatchRunSpeed.Stand, false, true),
		};
		static List<CatchSolvingParams> kGeneralCatchList=new List<CatchSolvingParams>(){
			new CatchSolvingParams(eCatchType.General,eCatchSide.Middle, eCatchRunSpeed.Run, false),
			new CatchSolvingParams(eCatchType.General,eCatchSide.Middle, eCatchRunSpeed.Jog, false),
			new CatchSolvingParams(eCatchType.General,eCatchSide.Middle, eCatchRunSpeed.Stand, false),
			new CatchSolvingParams(eCatchType.General,eCatchSide.Left, eCatchRunSpeed.Stand, false),
			new CatchSolvingParams(eCatchType.General,eCatchSide.Right, eCatchRunSpeed.Stand, false),
		};
		/// <summary>
		/// Standing, fixed-position General catches that GetCatchesForThrow uses so a receiver can
		/// take a thrown ball without moving.
		/// </summary>
		static List<CatchSolvingParams> kThrowCatchList=new List<CatchSolvingParams>(){
			new CatchSolvingParams(eCatchType.General,eCatchSide.Middle, eCatchRunSpeed.Stand, false, true),
			new CatchSolvingParams(eCatchType.General,eCatchSide.Left, eCatchRunSpeed.Stand, false, true),
			new CatchSolvingParams(eCatchType.General,eCatchSide.Right, eCatchRunSpeed.Stand, false, true),
		};
		/// <summary>
		/// Jumping has a single Middle, standing candidate; the miss variant below is matched at
		/// the Jump height level only (see GetHeightList).
		/// </summary>
		static List<CatchSolvingParams> kJumpCatchList=new List<CatchSolvingParams>(){
			new CatchSolvingParams(eCatchType.Jumping,eCatchSide.Middle, eCatchRunSpeed.Stand, false),
		};
		static List<CatchSolvingParams> kMissJumpCatchList=new List<CatchSolvingParams>(){
			new CatchSolvingParams(eCatchType.Jumping,eCatchSide.Middle, eCatchRunSpeed.Stand, true),
		};
			

		/// <summary>
		/// One catch candidate: the type, side and run speed used to look up an animation, plus
		/// whether it is an intentional miss and whether the fielder must catch from where he
		/// stands.
		/// </summary>
		private class CatchSolvingParams{
			public eCatchType CatchType=eCatchType.None;
			public eCatchSide Side=eCatchSide.None;
			public eCatchRunSpeed Speed=eCatchRunSpeed.None;
			public bool MovingCatch=false;
			public bool MissCatch=false;
			public bool FixedPosition=false;

			public CatchSolvingParams(eCatchType catchType, eCatchSide catchSide, eCatchRunSpeed speed, bool missCatch, bool fixedPosition){
				CatchType=catchType;
				Side=catchSide;
				Speed=speed;
				// Depends on the declaration order of eCatchRunSpeed: any speed above Stand counts
				// as a moving catch. Non-moving candidates are then refused any relocation wait in
				// ResolveCatchForAnimation, and the flag feeds the standing-catch risk bonus.
				MovingCatch = speed > eCatchRunSpeed.Stand;
				MissCatch=missCatch;
				FixedPosition=fixedPosition;
			}

			/// <summary>
			/// Leaves FixedPosition false, so candidates built with this overload go through the
			/// movement-timing checks.
			/// </summary>
			public CatchSolvingParams(eCatchType catchType, eCatchSide catchSide, eCatchRunSpeed speed, bool missCatch){
				CatchType=catchType;
				Speed=speed;
				MovingCatch = speed > eCatchRunSpeed.Stand;
				Side=catchSide;
				MissCatch=missCatch;
			}

			public override string ToString ()
			{
				return "CatchType: " + CatchType + " Speed: " + Speed  + " MovingCatch: " + MovingCatch + " Side: " + Side.ToString() + " MissCatch: " + MissCatch;
			}

			/// <summary>
			/// True only when the trajectory allows a bare-handed catch and the candidate is a
			/// Middle Chasing or General catch; the flag selects the animation and is stored on the
			/// resulting CatchTypeRange.
			/// </summary>
			public bool IsBareHandedCatch(BaseballSubTrajectory ballTrajectory){
				if (ballTrajectory.trajectory.IsBarehandedCatchPossible) {
					if (Side == eCatchSide.Middle && (CatchType == eCatchType.Chasing || CatchType == eCatchType.General))
						return true;
				}
				return false;
			}

		}

		/// <summary>
		/// A catch-type group: one type with its regular and miss candidate lists and the radii
		/// they are searched in, read once from FielderConstants at construction.
		/// </summary>
		class CatchRangeSolvingParams{
			public eCatchType CatchType;
			public float RangeDistance;
			List<CatchSolvingParams> CatchesToCheck;
			/// <summary>
			/// When true, GetCatchesFromRange tests a circle around the fielder's current spot
			/// instead of movement-based windows. GetPossibleCatches also keeps going past a null
			/// result from this group if it reported reachable heights.
			/// </summary>
			public bool Stationnary=false;

			List<CatchSolvingParams> MissCatchesToCheck;
			public float MissRangeDistance;

			public CatchRangeSolvingParams(eCatchType catchType, bool isOutfielder, bool stationnary, List<CatchSolvingParams> catchesToCheck, List<CatchSolvingParams> missCatchesToCheck){
				CatchType=catchType;
				Stationnary = stationnary;
				// The regular radius passes false for both the miss and outfielder arguments,
				// while the miss radius below uses the miss radius for this fielder's role.
				RangeDistance = ManagerSingleton<BallGameModel>.Instance.FielderConstants.GetCatchRadius(catchType, false, false);
				MissRangeDistance = ManagerSingleton<BallGameModel>.Instance.FielderConstants.GetCatchRadius(catchType, true, isOutfielder);
				CatchesToCheck=catchesToCheck;
				MissCatchesToCheck=missCatchesToCheck;
			}
			/// <summary>
			/// Gets the catches for this catch group.
			/// </summary>
			/// <returns>The catches.</returns>
			/// <param name="ballTrajectory">Ball trajectory.</param>
			/// <param name="fielder">Fielder.</param>
			/// <param name="timing">Timing.</param>
			public List<CatchTypeRange> GetCatches(BaseballSubTrajectory ballTrajectory, Fielder fielder, CatchTiming timing, AnimationData animDataList, int trajectoryIndex, float firstTrajectoryStartTime, bool returnFirstFound, out bool solutionFound){
				
				solutionFound=false;
				// Regular candidates are searched within RangeDistance first, so their results sit
				// ahead of any miss results in the returned list.
				List<CatchTypeRange> catchs=CatchSolver.GetCatchesFromRange(CatchType, false, ballTrajectory, fielder, timing, animDataList, trajectoryIndex, RangeDistance, CatchesToCheck,returnFirstFound, Stationnary, out solutionFound);
				// The miss pass runs unless returnFirstFound was asked for and the regular pass
				// already produced catches; solutionFound is then overwritten by the miss pass, so
				// it reports whichever pass ran last.
				if( !returnFirstFound || catchs==null || catchs.Count <=0){

					List<CatchTypeRange> missCatchs=CatchSolver.GetCatchesFromRange(CatchType, true, ballTrajectory, fielder, timing, animDataList, trajectoryIndex, MissRangeDistance, MissCatchesToCheck,returnFirstFound, Stationnary, out solutionFound);
					if( missCatchs != null && missCatchs.Count>0){
							
						// The regular pass returns null when no window was within range, in which
						// case the miss list becomes the result as is.
						if(catchs==null){
							catchs=missCatchs;
						}else{
							catchs.AddRange(missCatchs.ToArray());
						}
					} 
				}
				// Null only when both passes returned null, which GetPossibleCatches treats as the
				// ball never coming within this group's radius.
				return catchs;
			}

			public override string ToString ()
			{
				return "Range Solving params : " + CatchType + " Range of " + RangeDistance + " " ;
			}
		}
	
		/// <summary>
		/// Turns absolute play times into the relative values the solvers use. Example: current
		/// 2.0, trajectory start 1.0, sub-trajectory start 3.0, duration 0.5 and delay 0.4 give
		/// TotalElapseTime 1.0, ElapseTimeToSubTrajStart 0, AvailableTimeAtCurrentTrajStart 1.0,
		/// CumulativeDuration 2.5, delay left 0.4 and MovementTime 1.0 + 0.5 - 0.4 = 1.1.
		/// </summary>
		public class CatchTiming
		{
			public float ElapseTimeToSubTrajStart;
			public float TotalElapseTime;
			public float CumulativeDuration;
			public float AvailableTimeAtCurrentTrajStart;
			public float FielderReactionDelay;
			public float FielderReactionDelayLeftAtStartOfTrajectory;
			public float MovementTime;
			public float ElapseTimeAtTheStartOfTraj;

			public CatchTiming (float currentTime, float trajectoryStartTime, float subTrajectoryStartTime, float subTrajectoryDuration, float fielderReactionDelay)
			{
				FielderReactionDelay=fielderReactionDelay;
				TotalElapseTime = currentTime - trajectoryStartTime;
				ElapseTimeToSubTrajStart = currentTime - subTrajectoryStartTime;
				ElapseTimeToSubTrajStart = ElapseTimeToSubTrajStart < 0 ? 0 : ElapseTimeToSubTrajStart;
				// Example: current time 3.5 with the sub-trajectory starting at 3.0 and a 0.4
				// delay gives 0.5 elapsed, so the delay left below is 0.4 - 0.5, clamped to 0.
				ElapseTimeAtTheStartOfTraj =  currentTime - subTrajectoryStartTime;

				FielderReactionDelayLeftAtStartOfTrajectory = (ElapseTimeAtTheStartOfTraj > 0 ? fielderReactionDelay - ElapseTimeAtTheStartOfTraj : fielderReactionDelay);
				FielderReactionDelayLeftAtStartOfTrajectory = Mathf.Max (0, FielderReactionDelayLeftAtStartOfTrajectory);
				ElapseTimeAtTheStartOfTraj = ElapseTimeAtTheStartOfTraj < 0 ? 0 : ElapseTimeAtTheStartOfTraj;
			
				CumulativeDuration = (subTrajectoryStartTime - trajectoryStartTime) + subTrajectoryDuration;
				// Time from now until this sub-trajectory starts; it goes negative once the
				// sub-trajectory has started.
				AvailableTimeAtCurrentTrajStart = (subTrajectoryStartTime - trajectoryStartTime) - TotalElapseTime;

				float fielderReactionDelay_=Mathf.Max(0, fielderReactionDelay);
				// Time the fielder can move before the sub-trajectory ends, after the reaction
				// delay; a negative delay counts as 0 and the result never goes below 0.
				MovementTime=Mathf.Max(0, AvailableTimeAtCurrentTrajStart + subTrajectoryDuration - fielderReactionDelay_ );
			}

			/// <summary>
			/// Copies every field except ElapseTimeAtTheStartOfTraj and
			/// FielderReactionDelayLeftAtStartOfTrajectory, which stay at 0 in the copy.
			/// </summary>
			public CatchTiming(CatchTiming copyVal){
				ElapseTimeToSubTrajStart = copyVal.ElapseTimeToSubTrajStart;
				TotalElapseTime = copyVal.TotalElapseTime;
				CumulativeDuration = copyVal.CumulativeDuration;
				AvailableTimeAtCurrentTrajStart = copyVal.AvailableTimeAtCurrentTrajStart;
				FielderReactionDelay = copyVal.FielderReactionDelay;
				MovementTime = copyVal.MovementTime;
			}

			public override string ToString ()
			{
				return string.Format ("Timing : TotalElapseTime = {0},  CumulativeDuration = {1}, AvailableTimeAtCurrentTrajStart = {2}, FielderReactionDelay = {3}, MovementTime = {4}",
				                      TotalElapseTime, CumulativeDuration, AvailableTimeAtCurrentTrajStart, FielderReactionDelay, MovementTime);
			}
		}
	
		/// <summary>
		/// Compare the risk for catch.
		/// </summary>
		class CatchSorter:
			IComparer<CatchTypeRange>
		{
			/// <summary>
			/// Orders by SafestRisk, highest first. On equal risk a General catch goes before any
			/// other type, and two General catches go by ascending Speed enum value. Other ties
			/// compare equal, and List.Sort does not keep their input order.
			/// </summary>
			public int Compare (CatchTypeRange x, CatchTypeRange y)
			{
				if (x.SafestRisk > y.SafestRisk) 
					return -1;
				else if (x.SafestRisk == y.SafestRisk) 
				{
					if (x.CatchType == eCatchType.General) {
						if (y.CatchType == eCatchType.General) {
							if (x.Speed < y.Speed)
								return -1;
							else if (x.Speed == y.Speed)
								return 0;
							else
								return 1;
						} else
							return -1;
					} else if (y.CatchType == eCatchType.General)
						return 1;
					else 
						return 0;
				} else
					return 1;
			}
		}

		/// <summary>
		/// Higher values sort first in CatchSorter and FindBestCatcherFromPosition. The base comes
		/// from the type (Comebacker 500 down to Chasing 0, and 0 for types not listed), then +1
		/// for a standing General catch on sub-trajectory 0, +20 for the Middle side, and ×10 for a
		/// real catch. Example: General, Middle, index 0, standing, not a miss gives (400 + 1 + 20)
		/// × 10 = 4210; the same catch while running gives 4200.
		/// </summary>
		public static int GetCatchRiskValue (eCatchType type, eCatchSide side, int trajIndex, bool missCatch, bool runningCatch)
		{
			int riskValue = 0;
			switch (type) {
			case eCatchType.Comebacker:
				riskValue = 500;
				break;
			case eCatchType.General:
				riskValue = 400;
				if (trajIndex == 0 && !runningCatch)// The first and sedond catch risk are altered by a small diff if the ball is stationnary
					riskValue++;
				break;
			case eCatchType.Reaching:
				riskValue = 300;
				break;
			case eCatchType.Diving:
				riskValue = 200;
				break;
			case eCatchType.Jumping:
				riskValue = 100;
				break;
			case eCatchType.Chasing:
				riskValue = 0;
				break;
			}
			if (side == eCatchSide.Middle)
				riskValue += 20;
				
			// A real catch of any type but Chasing outranks every miss: the lowest such real value
			// is an off-centre Jumping catch at 1000, the highest miss a Middle Comebacker at 520.
			if (!missCatch)
				riskValue *= 10;
			return riskValue;
		}

		/// <summary>
		/// Returns time ranges where the ball is out of reach (above a height limit)
		/// </summary>
		/// <param name="heightLimit">Height limit.</param>
		/// <param name="trajectoryTime">Trajectory time.</param>
		/// <param name="ballTrajectory">Ball trajectory.</param>
		public static List<TimeRange> GetOutOfReachMinimalHeight (float heightLimit, float trajectoryTime, BaseballSubTrajectory ballTrajectory)
		{
			float maxHeight = ballTrajectory.GetMaxHeight ();
			List<TimeRange> ranges = null;
			float minTime, maxTime;
			if (maxHeight.AreLessThanOrEqual (heightLimit)) { // the ball never reaches under the limit, everything it's ok
				List<TimeRange> catchRange=new List<TimeRange>();
				catchRange.Add(new TimeRange(0,ballTrajectory.duration));
				return catchRange;
			}

			// The crossing times are used as offsets within [0, duration] of this sub-trajectory.
			uint nbSolutions=ballTrajectory.trajectory.Solve (heightLimit, out minTime, out maxTime);

			if (nbSolutions == 2) {
				ranges = new List<TimeRange> (2);
				if (minTime.AreGreaterThanOrEqual (0))
					ranges.Add (new TimeRange (0, minTime));
				if (maxTime.AreGreaterThanOrEqual (0))
					ranges.Add (new TimeRange (maxTime, ballTrajectory.duration));
			}else if (nbSolutions == 1) {
				ranges = new List<TimeRange> (2);
				if ((minTime-0.0001f).AreGreaterThanOrEqual (0))
					ranges.Add (new TimeRange (0, minTime - 0.0001f));
				if ((maxTime + 0.0001f).AreGreaterThanOrEqual (0))
					ranges.Add (new TimeRange (maxTime + 0.0001f, ballTrajectory.duration));
			} 
			return ranges;
		}

		/// <summary>
		/// Returns the time range where the ball is at its maximum height
		/// </summary>
		/// <returns>The out of reach maximum height.</returns>
		/// <param name="heightLimit">Height limit.</param>
		/// <param name="trajectoryTime">Trajectory time.</param>
		/// <param name="ballTrajectory">Ball trajectory.</param>
		public static TimeRange GetOutOfReachMaximumHeight (float heightLimit, float trajectoryTime, BaseballSubTrajectory ballTrajectory)
		{
			float maxHeight = ballTrajectory.GetMaxHeight ();
			if (maxHeight.AreLessThanOrEqual (heightLimit)) { // the ball never reaches under the limit, everything it's ok
				return null;
			}
			float minTime, maxTime;
			uint nbSolutions=ballTrajectory.trajectory.Solve (heightLimit, out minTime, out maxTime);

			if (nbSolutions == 2) {
				if (minTime < 0)
					minTime = 0;
				return new TimeRange (minTime, maxTime);
			}else if (nbSolutions == 1) {
				float time=Mathf.Max (minTime, maxTime);
				if (time < 0)
					time = 0;
				return new TimeRange (time, time);
			}
			return null;

		}

		/// <summary>
		/// Gets the time ranges of the trajectory that has a specific height
		/// </summary>
		/// <returns>The time ranges limited with height.</returns>
		/// <param name="minCatchHeight">Minimum catch height.</param>
		/// <param name="maxCatchHeight">Max catch height.</param>
		/// <param name="ballTrajectory">Ball trajectory.</param>
		/// <param name="solutionsRanges">Solutions ranges.</param>
		public static List<TimeRange> GetTimeRangesLimitedWithHeight (float minCatchHeight, float maxCatchHeight, BaseballSubTrajectory ballTrajectory, List<TimeRange> solutionsRanges, bool debug=false)
		{
			List<TimeRange> reachHeightTimeRanges = new List<TimeRange> ();
			// A minimum of 0 or below excludes nothing for low balls, so ground-level bands keep
			// every low time.
			if (minCatchHeight > 0) {
				List<TimeRange> outOfReachRanges = GetOutOfReachMinimalHeight (minCatchHeight, ballTrajectory.duration, ballTrajectory);
				if (outOfReachRanges != null)
					reachHeightTimeRanges.AddRange (outOfReachRanges.ToArray ());

			}
			{
				TimeRange outOfReachMaximumHeight = GetOutOfReachMaximumHeight (maxCatchHeight, ballTrajectory.duration, ballTrajectory);
				if (outOfReachMaximumHeight != null)
					reachHeightTimeRanges.Add (outOfReachMaximumHeight);
			}
			// Overlapping spans are merged before being subtracted one by one from the solution
			// windows.
			TimeRange.MergeOverlapingRanges (ref reachHeightTimeRanges);
			TimeRange exCludeRange = null;
			for (int i = 0; i < reachHeightTimeRanges.Count; i++) {
				exCludeRange = reachHeightTimeRanges [i];
				solutionsRanges = TimeRange.Exclude (exCludeRange, solutionsRanges);
			}
			return solutionsRanges;

		}

		/// <summary>
		/// Cuts everything before value, taking the first range's start as the lower bound of the
		/// cut; nothing changes when the list is empty or its first range starts after value.
		/// Example: [0.2, 0.6], [0.9, 1.3] with value 0.4 excludes [0.2, 0.4].
		/// </summary>
		private static List<TimeRange> ExcludeLessThan (List<TimeRange> solutions, float value)
		{
			int ballTrajectoryRangesCount = solutions.Count;
			if (ballTrajectoryRangesCount == 0 || solutions [0].MinTime > value)
				return solutions;
			TimeRange tooLowRange = new TimeRange (solutions [0].MinTime, value);
			return TimeRange.Exclude (tooLowRange, solutions); 
		}

		/// <summary>
		/// Cuts from value up to the first range's end; nothing changes when the list is empty or
		/// that first range ends before value. Example: [0.2, 0.6] with value 0.5 excludes [0.5,
		/// 0.6].
		/// </summary>
		private static List<TimeRange> ExcludeGreaterThan (List<TimeRange> solutions, float value)
		{
			int ballTrajectoryRangesCount = solutions.Count;
			if (ballTrajectoryRangesCount == 0 || solutions [0].MaxTime < value)
				return solutions;
			TimeRange tooLowRange = new TimeRange (value, solutions [0].MaxTime);
			return TimeRange.Exclude (tooLowRange, solutions); 
		}

		/// <summary>
		/// Returns the times in this sub-trajectory, relative to its start, at which the fielder
		/// can be within catchMaxRange of the ball. Time after the fielder reaches top speed is
		/// checked at top speed with no acceleration. When that point falls inside this
		/// sub-trajectory, the earlier part is checked again with acceleration from the current
		/// speed, and the windows are merged. runningCatch reports the last query made.
		/// </summary>
		static List<TimeRange> GetCatchRanges (BaseballSubTrajectory ballTrajectory, CatchTiming timing, float fielderAcceleration, float fielderStartSpeed, float fielderTopSpeed, Vector2 fielderPos, float catchMaxRange, float animationTime, out bool runningCatch,bool debug)
		{
	
			List<TimeRange> allranges=new List<TimeRange>(3);// Just for memory optimisation
			runningCatch=true;
			float timeToAccelerate = MovementUtils.AccelerateTime (fielderAcceleration, fielderStartSpeed, fielderTopSpeed);
			float fielderReactionDelay=timing.FielderReactionDelay;
			// Time until the sub-trajectory starts, less reaction delay, average animation time
			// and the frame buffer. Example: 1.0 s ahead, 0.3 delay, 0.4 animation and a 1/60
			// frame leave about 0.28 s.
			float availableTime=timing.AvailableTimeAtCurrentTrajStart - (fielderReactionDelay+animationTime+kBufferFramesCount * ManagerSingleton<SimulationManager>.Instance.DeltaTimeAverage);

			// Offset into this sub-trajectory at which the fielder reaches top speed: with the
			// sub-trajectory 0.2 s away and 0.8 s needed to accelerate, it is 0.6. It is clamped
			// to 0 when acceleration ends before the sub-trajectory starts.
			float startTime = -timing.AvailableTimeAtCurrentTrajStart + timeToAccelerate;

			startTime = startTime < 0 ? 0 : startTime;

			bool movingCatch;
			List<TimeRange> movingRanges=ballTrajectory.GetCatchRanges (catchMaxRange, timing.ElapseTimeAtTheStartOfTraj, startTime, ballTrajectory.duration , 0, fielderTopSpeed, fielderPos, availableTime, out runningCatch, out movingCatch, debug);
			// Null is returned only when the top-speed query found no window and flagged no moving
			// catch.
			if (movingRanges == null && movingCatch==false)
				return null;
			allranges.AddRange (movingRanges.ToArray ());

			// The acceleration query spans from -availableTime to startTime and runs only when
			// acceleration ends inside this sub-trajectory and the first query flagged a moving
			// catch.
			if (startTime > 0 && movingCatch==true) {
				// Get the stationnary part of the traj
				List<TimeRange> stationnaryRanges=ballTrajectory.GetCatchRanges (catchMaxRange, timing.ElapseTimeAtTheStartOfTraj, -availableTime, startTime, fielderAcceleration, fielderStartSpeed, fielderPos, availableTime, out runningCatch, out movingCatch, debug);
				if (stationnaryRanges != null)
					allranges.AddRange (stationnaryRanges.ToArray ());
			} 
	
			TimeRange.MergeOverlapingRanges (ref allranges);
			return allranges;
		}

		/// <summary>
		/// Builds one end of a catch window at play time `time`: the ball position there and the
		/// fielder spot, which is his current spot for stationary catches and otherwise the spot
		/// that puts the animation's catching joint on the ball. It adds the trigger time (time -
		/// EventTime), a third time that adds AllowedTransitionTime to the trigger, and the risk
		/// value. Example: time 3.0, EventTime 0.4 and AllowedTransitionTime 0.1 give 2.6 and 2.7.
		/// </summary>
		public static CatchDetails GetCatchDetail(Fielder fielder, eCatchType catchType, bool runningCatch, eCatchSide side, AnimationData.Data animData, float time, int trajIndex, BaseballSubTrajectory ballTrajectory, bool missCatch, bool stationaryCatch){
			Vector3 ballpos = ballTrajectory.GetPosition (time);
			Vector2 fielderpos=fielder.GetXZPosition();
			if(!stationaryCatch)
				fielderpos = GetFielderCatchPositionFromJoint(catchType, animData, ballpos, fielder.GetXZPosition()) ;	
			int risk= GetCatchRiskValue(catchType, side, trajIndex, missCatch, runningCatch);
			return new CatchDetails( fielderpos,  ballpos,  time,
				time-animData.EventTime,
				time-animData.EventTime+animData.AllowedTransitionTime, 
				risk
			);
		}

		/// <summary>
		/// Gives the horizontal distance band for a catch type. The bands are stacked: General,
		/// Chasing and Comebacker run from 0 to the General radius, and Reaching starts just past
		/// the General radius. Miss Reaching starts past the Reaching radius, Diving past the miss
		/// Reaching radius and miss Diving past the Diving radius. The 0.00001 offsets keep
		/// neighbouring bands from sharing a boundary; Jumping runs from 0 and other types get -1
		/// for both.
		/// </summary>
		public static void GetCatchReachRange (eCatchType catchType, bool missCatch, bool isOutfielder, out float minCatchReach ,
											out float maxCatchReach)
		{
			minCatchReach = -1;
			maxCatchReach = -1;
			FielderConstants fc=ManagerSingleton<BallGameModel>.Instance.FielderConstants;
			if ( catchType == eCatchType.General || catchType==eCatchType.Chasing || catchType==eCatchType.Comebacker) {
				minCatchReach = 0;
				// The third argument here is true for outfielders.
				maxCatchReach = fc.GetCatchRadius (eCatchType.General, false, isOutfielder);

			} else if (catchType == eCatchType.Reaching) {
				if (!missCatch) {
					minCatchReach = fc.GetCatchRadius (eCatchType.General, false, false)+0.00001f;
					maxCatchReach = fc.GetCatchRadius (eCatchType.Reaching, false, false);
				} else {
					minCatchReach = fc.GetCatchRadius (eCatchType.Reaching, false, isOutfielder)+0.00001f;
					maxCatchReach = fc.GetCatchRadius (eCatchType.Reaching, true, isOutfielder);
				}

			} else if (catchType == eCatchType.Diving) {
				if (!missCatch) {
					minCatchReach = fc.GetCatchRadius (eCatchType.Reaching, true, isOutfielder)+0.00001f;
					maxCatchReach = fc.GetCatchRadius (eCatchType.Diving, false, false);
				} else {
					minCatchReach = fc.GetCatchRadius (eCatchType.Diving, false, isOutfielder)+0.00001f;
					maxCatchReach = fc.GetCatchRadius (eCatchType.Diving, true, isOutfielder);
				}

			} else if (catchType == eCatchType.Jumping) {
				minCatchReach = 0;
				maxCatchReach = fc.GetCatchRadius (eCatchType.Jumping, false, false);
			}

		}

		/// <summary>
		/// Gives the height-level band for a catch type as enum bounds; missCatch does not change
		/// the result, and other types get None for both.
		/// </summary>
		public static void GetCatchCatchHeights (eCatchType catchType, bool missCatch, out eCatchHeight minHeight,
			out eCatchHeight maxHeight)
		{
			minHeight = eCatchHeight.None;
			maxHeight = eCatchHeight.None;
			if ( catchType == eCatchType.General || catchType==eCatchType.Chasing || catchType==eCatchType.Comebacker) {
				minHeight=eCatchHeight.Ground;
				maxHeight=eCatchHeight.High;

			} else if (catchType == eCatchType.Reaching) {
				minHeight=eCatchHeight.Ground;
				maxHeight=eCatchHeight.Reaching;

			} else if (catchType == eCatchType.Diving) {
				minHeight=eCatchHeight.Ground;
				maxHeight=eCatchHeight.Low;

			} else if (catchType == eCatchType.Jumping) {
				minHeight=eCatchHeight.Jump;
				maxHeight=eCatchHeight.Jump;
			}

		}

		/// <summary>
		/// Clamps a height to the type's band: above its top height returns its top level, below
		/// its bottom returns its bottom level, and otherwise the nearest level overall. The float
		/// band is always taken for a regular catch, while the level band is asked with missCatch.
		/// </summary>
		public static eCatchHeight GetClosestCatchHeight (float heightValue, eCatchType catchType, bool missCatch, bool isOutfielder)
		{
			float minCatchHeight, maxCatchHeight;
			GetCatchHeightRange (catchType, false, isOutfielder, out minCatchHeight, out maxCatchHeight);
			eCatchHeight minCatchCatchHeight, maxCatchCatchHeight;
			GetCatchCatchHeights (catchType, missCatch, out minCatchCatchHeight, out maxCatchCatchHeight);
			if (heightValue > maxCatchHeight) {
				return maxCatchCatchHeight;
			} else if (heightValue < minCatchHeight) {
				return minCatchCatchHeight;

			} else {
				return GetClosestCatchHeight (heightValue);
			}

		}
		/// <summary>
		/// Maps a height to the nearest catch level by walking the levels in enum order from height
		/// 0. Each level spans from the previous level's top height to its own; the lower half of
		/// the span returns the previous level, the upper half the current one. Example: with
		/// Ground topping at 0.3 and the next level at 0.9, 0.5 lies under the midpoint 0.6 and
		/// gives Ground, while 0.7 gives the next level. Negative heights, or heights above the
		/// last level's top, log an error and return None.
		/// </summary>
		public static eCatchHeight GetClosestCatchHeight(float height){
			float maxHeightDiveCatch_Ground=0;
			eCatchHeight prev=eCatchHeight.Ground;
			FielderConstants fc=ManagerSingleton<BallGameModel>.Instance.FielderConstants;
			for(eCatchHeight  cur=eCatchHeight.Ground; cur < eCatchHeight.Count; cur=cur+1){
				float heightMax=fc.GetMaxCatchHeight(cur,false,false);
				float midHeight=(Mathf.Abs(heightMax-maxHeightDiveCatch_Ground)*0.5f);
				float closestHeight = maxHeightDiveCatch_Ground+midHeight;
				if (height.AreGreaterThanOrEqual(maxHeightDiveCatch_Ground) && height  < closestHeight ){
					return prev;
				}else if(height.AreGreaterThanOrEqual(closestHeight) && height.AreLessThanOrEqual(heightMax)){
					return cur;
				}
				prev=cur;
				maxHeightDiveCatch_Ground=heightMax;
			}
			UnityEngine.Debug.LogError("Couldn't find a CatchHeigh !!!");
			return eCatchHeight.None;
		}

		/// <summary>
		/// The bands differ from GetCatchCatchHeights here: a regular Jumping catch accepts
		/// Reaching up to Jump, a miss Reaching accepts Low up to Jump, and a miss Jumping accepts
		/// any level. Other types return false.
		/// </summary>
		public static bool IsCatchHeightWithinRange(eCatchType catchType, eCatchHeight catchHeight, bool missCatch){
			int catchHeightInt=(int)catchHeight;
			if ( catchType == eCatchType.General || catchType==eCatchType.Chasing || catchType==eCatchType.Comebacker) {
				return catchHeightInt>=(int)eCatchHeight.Ground && catchHeightInt<=(int)eCatchHeight.High;

			} else if (catchType == eCatchType.Reaching) {

				if(!missCatch)
					return catchHeightInt>=(int)eCatchHeight.Ground && catchHeightInt<=(int)eCatchHeight.Reaching;
				else
					return catchHeightInt>=(int)eCatchHeight.Low && catchHeightInt<=(int)eCatchHeight.Jump;

			} else if (catchType == eCatchType.Diving) {
				return catchHeightInt>=(int)eCatchHeight.Ground && catchHeightInt<=(int)eCatchHeight.Low;

			} else if (catchType == eCatchType.Jumping) {
				
				if(!missCatch)
					return  catchHeightInt>=(int)eCatchHeight.Reaching && catchHeightInt<=(int)eCatchHeight.Jump;
				else // it's the target height of the ball for the jump miss
					return  true;
			}

			return false;
		}

		/// <summary>
		/// Horizontal distance check against the radius FielderConstants gives for this type, miss
		/// flag and fielder role; a distance equal to the radius counts as inside.
		/// </summary>
		public static bool IsDistanceWithinCatchRadius(Vector2 fielderPos2d, Vector2 ballPos2d, eCatchType catchType, bool missCatch, bool isOutfielder){
			float distance=(fielderPos2d - ballPos2d).magnitude;
			float catchRadius=ManagerSingleton<BallGameModel>.Instance.FielderConstants.GetCatchRadius(catchType, missCatch, isOutfielder);
			return distance.AreLessThanOrEqual(catchRadius);
		}

		public static bool IsHeightWithinRange(float height, eCatchType catchType, bool missCatch, bool isOutfielder){
			float minCatchHeight, maxCatchHeight;
			GetCatchHeightRange (catchType, missCatch, isOutfielder, out minCatchHeight, out maxCatchHeight);
			return height.AreGreaterThanOrEqual(minCatchHeight) && height.AreLessThanOrEqual(maxCatchHeight);
		}

		/// <summary>
		/// Gives the ball-height band for a catch type from per-level maximum heights in
		/// FielderConstants. Regular bands start at 0, while miss Reaching starts just above the
		/// Low top, regular Jumping just above the Reaching top and miss Jumping just above the
		/// Jump top. Jump and miss bands therefore sit on top of the regular ones; other types get
		/// -1 for both.
		/// </summary>
		public static void GetCatchHeightRange (eCatchType catchType, bool missCatch, bool isOutfielder, out float minCatchHeight,
											out float maxCatchHeight)
		{
			FielderConstants fc=ManagerSingleton<BallGameModel>.Instance.FielderConstants;
			minCatchHeight = -1;
			maxCatchHeight = -1;
			if ( catchType == eCatchType.General || catchType==eCatchType.Chasing || catchType==eCatchType.Comebacker) {
				minCatchHeight = 0;
				maxCatchHeight = fc.GetMaxCatchHeight (eCatchHeight.High, false, false);

			} else if (catchType == eCatchType.Reaching) {
				if (!missCatch) {
					minCatchHeight = 0;
					maxCatchHeight = fc.GetMaxCatchHeight (eCatchHeight.Reaching, false, false);
				} else {
					minCatchHeight = fc.GetMaxCatchHeight (eCatchHeight.Low, false, false)+0.00001f;
					maxCatchHeight = fc.GetMaxCatchHeight (eCatchHeight.Reaching, missCatch, isOutfielder);
				}

			} else if (catchType == eCatchType.Diving) {
				minCatchHeight = 0;
				maxCatchHeight = fc.GetMaxCatchHeight (eCatchHeight.Low, false, false);

			} else if (catchType == eCatchType.Jumping) {
				if (!missCatch) {
					minCatchHeight = fc.GetMaxCatchHeight (eCatchHeight.Reaching, false, false)+0.00001f;
					maxCatchHeight = fc.GetMaxCatchHeight (eCatchHeight.Jump, false, false);
				} else {
					minCatchHeight = fc.GetMaxCatchHeight (eCatchHeight.Jump, false, false)+0.00001f;
					maxCatchHeight = fc.GetMaxCatchHeight (eCatchHeight.Jump, true, isOutfielder);
				}
			}

		}

		private static bool AdjustCatchDetails(ref CatchDetails range, BaseballSubTrajectory trajectory, Fielder fielder){
			bool adjusted=true;
			float distanceToDo=(range.FielderPosition - fielder.GetXZPosition()).magnitude;
			float distanceCoveringTime, distanceCoveringTimeAccelerating;
			MovementUtils.TimeToCoverDistance (fielder.ActualMoveSpeed, fielder.MaxMovingSpeed, distanceToDo, out distanceCoveringTime, out distanceCoveringTimeAccelerating);
			return adjusted;
		}

		/// <summary>
		/// Places the fielder so the animation's catching joint ends on the ball. The recorded
		/// fielder-to-ball direction is rotated onto the real, flattened one; the joint's recorded
		/// translation is taken off in that frame, and the result is rotated back. Example: a ball
		/// 3 straight ahead, with the animation aligned and the joint ending 0.8 forward, gives a
		/// spot 2.2 toward the ball.
		/// </summary>
		public static Vector2 GetFielderCatchPositionFromJoint(eCatchType catchType, AnimationData.Data animData, Vector3 ballCatchPosition, Vector2 fielderPos){
			Vector3 fielderToBall = ballCatchPosition.WithY(0) - fielderPos.ToVector3XZ();
			Vector3 animFielderToBall = animData.FielderToBallDirection;
			Quaternion rotation = Quaternion.FromToRotation(animFielderToBall, fielderToBall);
			Vector3 localFielderToBall = Quaternion.Inverse(rotation) * fielderToBall;
			Vector3 localFielderOffset = localFielderToBall - animData.FielderToJointTranslationAfterAnimation;
			return fielderPos + (rotation * localFielderOffset).ToVector2XZ();
		}

		private static Vector2 GetFielderCatchPosition(AnimationData.Data animData, eCatchType catchType, bool runningCatch, bool middleCatch, Vector2 fielderStartPos2D, Vector3 ballCatchPosition){
			Vector2 fielderCatchPos = GetFielderCatchPositionFromJoint(catchType, animData, ballCatchPosition, fielderStartPos2D);
			return fielderCatchPos;
		}

		/// <summary>
		/// Lists the height levels to try for one window. A miss jump uses Jump only; otherwise it
		/// takes every enum value from the level nearest the lower end height up to the level
		/// nearest the higher one, kept where it lies in the type's band. Only the two window ends
		/// are sampled. Example: ends mapping to values 1 and 3 with a band of 0 to 2 give 1 and 2.
		/// </summary>
		private static List<eCatchHeight> GetHeightList(BaseballSubTrajectory ballTrajectory, eCatchType catchType, Vector3 posMin, Vector3 posMax, bool missCatch, bool isOutFielder, TimeRange range){
			List<eCatchHeight> heights=new List<eCatchHeight>();
			if (missCatch && catchType == eCatchType.Jumping) {
				heights.Add (eCatchHeight.Jump);
			} else {
				eCatchHeight minCatchCatchHeight, maxCatchCatchHeight;
				GetCatchCatchHeights (catchType, missCatch, out minCatchCatchHeight, out maxCatchCatchHeight);
				float minBallHeight = Mathf.Min (posMin.y, posMax.y);
				float maxBallHeight = Mathf.Max (posMin.y, posMax.y);
				eCatchHeight minBallCatchHeight = GetClosestCatchHeight (minBallHeight);
				eCatchHeight maxBallCatchHeight = GetClosestCatchHeight (maxBallHeight);
				for (int h = (int)minBallCatchHeight; h <= (int)maxBallCatchHeight; h++) {
					if (h >= (int)minCatchCatchHeight && h <= (int)maxCatchCatchHeight)
						heights.Add ((eCatchHeight)h);
				}
			}
			return heights;
		}

		/// <summary>
		/// Turns the time windows for one candidate into CatchTypeRange results. For each window
		/// and each height level, it looks up an animation, finds the catch spots for the window
		/// start and end, and takes the point on that segment closest to the fielder. A
		/// fixed-position candidate needs the ball within reach of where he stands. Others need the
		/// run plus reaction delay plus EventTime to fit before the ball arrives, or a later start
		/// inside the window. Each accepted result gets two details, at the window's start and end.
		/// </summary>
		private static List<CatchTypeRange> ResolveCatchForAnimation (Fielder fielder, CatchTiming timing, int trajectoryIndex, BaseballSubTrajectory ballTrajectory, AnimationData animDataList, CatchSolvingParams catchParams, List<TimeRange> catchRanges,bool rangeRunningCatch)
		{
			List<CatchTypeRange> solutionCatches = new List<CatchTypeRange> ();
			// An empty window list yields an empty list rather than null, which
			// GetCatchesFromRange then simply skips.
			if( catchRanges.Count ==0){
				return solutionCatches;
			}
			bool bareHand = catchParams.IsBareHandedCatch (ballTrajectory);

			// Comebackers ignore the fielder's reaction delay, so only run and animation time
			// count for them.
			float fielderReactionDelay = 0;
			if (catchParams.CatchType != eCatchType.Comebacker) {
				fielderReactionDelay = fielder.FielderReactionDelay;
			}

			float moveTime=0;
			float movingTimeToAccelerate=0;
			MovementUtils.GetMovementAccelerationTime (fielder, out moveTime, out movingTimeToAccelerate);

			float minCatchReach, maxCatchReach;
			GetCatchReachRange (catchParams.CatchType, catchParams.MissCatch, fielder.IsOutfielder (), out minCatchReach,
			                                out maxCatchReach);
			TimeRange range=null;
			for (int j = 0; j < catchRanges.Count; j++) {
				range = catchRanges [j];
				// Window bounds are offsets from the sub-trajectory start, so the trajectory's own
				// GetPosition is used here, while the details below add StartTime to get play
				// time.
				Vector3 ballPos = ballTrajectory.trajectory.GetPosition (range.MinTime);
				Vector3 ballMaxPos = ballTrajectory.trajectory.GetPosition (range.MaxTime);

				List<eCatchHeight> solvableHeights=GetHeightList(ballTrajectory, catchParams.CatchType, ballPos, ballMaxPos, catchParams.MissCatch, fielder.IsOutfielder (),range);

				for (int k = 0; k < solvableHeights.Count; k++) {
					eCatchHeight catchHeight = solvableHeights [k];
					List<AnimationData.ConditionsInfo> conditionsInfo = AnimationData.GetTransitionConditionsValues (catchParams.Speed,
					                                                                                             catchHeight, catchParams.Side, catchParams.CatchType, bareHand);
					AnimationData.Data animationData = AnimationData.GetAnimationData (animDataList.ControllerType,
					                                                                    animDataList.DataList, conditionsInfo, AnimationData.eAnimationGroups.Catch);
					// A height level with no matching animation is skipped; the other levels of
					// the same window are still tried.
					if (animationData == null)
						continue;
				
					float animationCatchTime = animationData.EventTime;
					Vector2 fielderCatchPos = GetFielderCatchPositionFromJoint (catchParams.CatchType, animationData, ballPos, fielder.GetXZPosition ());
					Vector2 fielderCatchPosMax = GetFielderCatchPositionFromJoint (catchParams.CatchType, animationData, ballMaxPos, fielder.GetXZPosition ());
				
					LineSegment catchableSegment = new LineSegment (fielderCatchPos, fielderCatchPosMax);
					Vector2 closestPointOnTheFielderSegment = catchableSegment.ClosestPoint (fielder.GetXZPosition (),0.00001f);
					Vector2 closestPointOfTheFielder=closestPointOnTheFielderSegment;

					float cachedRellocationMaxTimeRequired = 0;
					if (catchParams.FixedPosition) {
						// The fixed-position check uses the ball's position at the window start,
						// not the animation-derived spot; being more than 0.1 beyond maxCatchReach
						// rejects this level.
						float distanceToDo = (fielder.GetXZPosition () - ballPos.ToVector2XZ ()).magnitude - maxCatchReach;
						if (distanceToDo > 0.1f) {
							continue;
						}
					} else {
						float distanceToDo = (fielder.GetXZPosition () - closestPointOfTheFielder).magnitude - maxCatchReach;
						float moveSpeed= 0;
						// Stand and Walk plan the approach at the fielder's full moving speed, Jog
						// and Run at the speed the fielder maps that gait to; any other value
						// leaves 0.
						switch (catchParams.Speed) {
						case eCatchRunSpeed.Stand:
						case eCatchRunSpeed.Walk:
							{
							moveSpeed=fielder.MaxMovingSpeed;
							}
							break;
						case  eCatchRunSpeed.Jog:
							{
							moveSpeed=fielder.AnimRunSpeedToMaxMoveSpeed(catchParams.Speed);
							}
							break;
						case eCatchRunSpeed.Run:
							{
							moveSpeed=fielder.AnimRunSpeedToMaxMoveSpeed(catchParams.Speed);
							}
							break;
						}

						float distanceCoveringTime = 0, distanceCoveringTimeAccelerating=0;
						// Gaps of 0.1 or less count as no movement, leaving the covering time at
						// 0.
						if(distanceToDo>0.1f){
							MovementUtils.TimeToCoverDistance (fielder.ActualMoveSpeed, moveSpeed, distanceToDo, out distanceCoveringTime, out distanceCoveringTimeAccelerating);
						}
						float fielderSolutionTime = distanceCoveringTime + fielderReactionDelay + animationData.EventTime;
						// Time from now until the ball reaches the window start.
						float availableTime= timing.AvailableTimeAtCurrentTrajStart + range.MinTime;//(Tmov + Tri)
						float timeDiff = (availableTime - fielderSolutionTime);

						// requiredACTime is how much later than the window start the fielder can
						// be ready. Example: a window start 0.2 s into a sub-trajectory that is
						// 0.5 s away gives 0.7 s available; a 0.6 s run, 0.3 s delay and 0.4 s
						// EventTime need 1.3 s, so 0.6 s is required.
						float requiredACTime = Mathf.Max (0, -timeDiff);
						// The check is redone once at the later ball position, with the run
						// measured to the catch spot there. Continuing the example, with the ball
						// at 0.8 s and a 0.7 s run, 1.4 s is needed against 1.3 s available, and
						// 0.1 s stays required.
						if (requiredACTime > 0) {// after rellocation                                   Ba(t)-F0 + D(Tmov + Tri)
							
							Vector3 ballPos2 = ballTrajectory.trajectory.GetPosition ( range.MinTime - timeDiff);
							Vector2 fielderCatchPos2 = GetFielderCatchPositionFromJoint (catchParams.CatchType, animationData, ballPos2, fielder.GetXZPosition ());
							float distanceToDo2 = (fielder.GetXZPosition () - fielderCatchPos2).magnitude - maxCatchReach;
							float distanceCoveringTime2 = 0, distanceCoveringTimeAccelerating2=0;;
							if(distanceToDo2>0.1f){
								MovementUtils.TimeToCoverDistance (fielder.ActualMoveSpeed, moveSpeed, distanceToDo2, out distanceCoveringTime2, out distanceCoveringTimeAccelerating2);
							}

							float fielderSolutionTime2 = distanceCoveringTime2 + fielderReactionDelay + animationData.EventTime;
							float availableTime2 = timing.AvailableTimeAtCurrentTrajStart + range.MinTime - timeDiff;
							timeDiff = availableTime2 - fielderSolutionTime2;
							requiredACTime = Mathf.Max (0, -timeDiff);
						}
						// Rejected when the remaining shortfall is longer than the whole
						// sub-trajectory, or when a non-moving candidate would need any wait at
						// all.
						if (requiredACTime > ballTrajectory.duration || (!catchParams.MovingCatch && requiredACTime>0)) {
							continue;
						}
						cachedRellocationMaxTimeRequired = requiredACTime;
					}

					// The window start moves later by the shortfall (0.1 s in the example), and
					// the candidate is kept only if the window still has positive length.
					if (range.MinTime + cachedRellocationMaxTimeRequired < range.MaxTime) {
						// Trim last frame of trajectory, in relation to the reachable catch window
						range.SetTimeRange (range.MinTime + cachedRellocationMaxTimeRequired, range.MaxTime);

						// The result records the fielder's current spot as its start position,
						// together with the chosen height level.
						CatchTypeRange catchTypeRange = new CatchTypeRange (animationData.Id, catchParams.CatchType,
						                                           trajectoryIndex,
						                                           animationCatchTime,
						                                           animationData.AnimationRadiusXZ,
						                                           catchParams.Side,
						                                           fielder.GetXZPosition (),
														catchParams.Speed,
						                                           catchParams.MissCatch,
						                                           bareHand,
						                                           catchParams.FixedPosition,
						                                           catchHeight);

						// MovingCatch is passed as runningCatch, so it decides the +1 risk bonus
						// for standing General catches; times become play time by adding
						// StartTime.
						catchTypeRange.AddCatchDetails (GetCatchDetail (fielder, catchParams.CatchType, catchParams.MovingCatch, catchParams.Side,
						                                            animationData, ballTrajectory.StartTime + range.MinTime, trajectoryIndex, ballTrajectory, catchParams.MissCatch, catchParams.FixedPosition));
						catchTypeRange.AddCatchDetails (GetCatchDetail (fielder, catchParams.CatchType, catchParams.MovingCatch, catchParams.Side,
						                                            animationData, ballTrajectory.StartTime + range.MaxTime, trajectoryIndex, ballTrajectory, catchParams.MissCatch, catchParams.FixedPosition));

						solutionCatches.Add (catchTypeRange);
					}
				
				}
			}
			return solutionCatches;
		}

		/// <summary>
		/// On sub-trajectory 0 the catches are sorted in place by CatchSorter. Later
		/// sub-trajectories are ordered by MinTime and then split so regular catches come first,
		/// then dives, then intentional misses, each group keeping its time order. Example: a miss
		/// at 1.0, a dive at 1.2 and a General catch at 1.5 end up General, dive, miss.
		/// </summary>
		public static void OrderList (ref List<CatchTypeRange> catches, int trajectoryIndex)
		{
			if (trajectoryIndex == 0) {
				catches.Sort (new CatchSorter ());
			} else {
				List<CatchTypeRange> catchs = catches.OrderBy (x => x.MinTime).ToList ();
				List<CatchTypeRange> missCatches = new List<CatchTypeRange> (), divesCatches = new List<CatchTypeRange> ();
				catches.Clear ();
				for (int i = 0; i < catchs.Count; i++) {
					if (catchs [i].IntentionalMiss)
						missCatches.Add (catchs [i]);
					else if (catchs [i].CatchType == eCatchType.Diving)
						divesCatches.Add (catchs [i]);
					else
						catches.Add (catchs [i]);

				}
				catches.AddRange (divesCatches);
				catches.AddRange (missCatches);
			}

		}

		/// <summary>
		/// Returns the sub-trajectory indexes worth solving for this fielder, judging reach with
		/// the Run, ground, Middle dive animation's EventTime and the miss dive reach. Index 0
		/// counts as reachable when it is dynamic ballistic and neither the start index nor the
		/// current play time is past it. The last index is always added. The delay is the fielder's
		/// reaction delay when positive, otherwise the time left until ErrorEndTime.
		/// </summary>
		public static List<int> FilterUnreachableTrajectories (Fielder fielder, AnimationData animDataList, BaseballTrajectory trajectory, int startIndex)
		{
			int currentSubTrajIndex = trajectory.GetSubTrajectoryIndex (ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime);

			HashSet<int> reachableTrajIndex = new HashSet<int> ();

			// Test dive catch, check if the distance is in their catch reachability, 
			List<AnimationData.ConditionsInfo> conditionsInfo = AnimationData.GetTransitionConditionsValues (eCatchRunSpeed.Run,
				                                                                eCatchHeight.Ground, eCatchSide.Middle, eCatchType.Diving, false);
			AnimationData.Data animationData = AnimationData.GetAnimationData (animDataList.ControllerType, animDataList.DataList,
				conditionsInfo, AnimationData.eAnimationGroups.Catch);
			float animationCatchTime= animationData.EventTime;
			float minCatchReach, maxCatchReach;

			GetCatchReachRange (eCatchType.Diving, true, fielder.IsOutfielder (), out minCatchReach,
				                            out maxCatchReach);

			int endIndex = trajectory.SubTrajectory.Count - 1;
			// the current sub trajectory is always reachable -could be not for extreme pitch, but this fix it
			if (startIndex <= 0 && currentSubTrajIndex<=0 && trajectory.SubTrajectory [0].IsDynamicBallistic) {
				reachableTrajIndex.Add (0);
				// Index 0 is already settled, so the scan starts from index 1.
				startIndex = 1;
			}

			float delay = 0;
			if (fielder.FielderReactionDelay > 0) {
				delay = fielder.FielderReactionDelay;
			} else if (fielder.ErrorEndTime > ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime) {
				delay = fielder.ErrorEndTime - ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
			}


			// we could have miss balls appearing after a deflected ball, in such a case we check until the deflection
			if (trajectory.FenceEventCount>1) {
				// With more than one fence event, the indexes are checked in segments, each ending
				// at the sub-trajectory of one event, so the end of a reachable run in one segment
				// does not stop the next segment. When a segment would start past the last index,
				// the loop stops with only the last index left.
				int fenceEndIndex=trajectory.SubTrajectory.Count - 1;
				for (int i = 0; i < trajectory.FenceEventCount; i++) {
					float curEventTime = trajectory.GetFenceEvent (i).Time;
					endIndex = trajectory.GetSubTrajectoryIndex (curEventTime);

					AddReachableTrajectoryIndexes (fielder, startIndex, endIndex, trajectory, animationCatchTime, maxCatchReach, delay, ref reachableTrajIndex);
					startIndex = endIndex + 1;
					endIndex = fenceEndIndex;
					if(startIndex > endIndex){
						startIndex = endIndex;
						break;
					}
				}
			}
			// Covers the remaining segment, or the whole start-to-last span when there are fewer
			// than two fence events.
			AddReachableTrajectoryIndexes (fielder, startIndex, endIndex, trajectory, animationCatchTime, maxCatchReach, delay, ref reachableTrajIndex);

			// last sub traj
			int lastSubTrajIndex = trajectory.SubTrajectory.Count - 1;
			if (!reachableTrajIndex.Contains (lastSubTrajIndex))
				reachableTrajIndex.Add (lastSubTrajIndex);

			return reachableTrajIndex.ToList();
		}

		/// <summary>
		/// Adds to result each index from startIndex to endIndex that the fielder could get to,
		/// stopping at the first unreachable index after a reachable one. An index counts when
		/// movement time is left after the animation time, when its sub-trajectory is a point, or
		/// when TrajectoryUtil.IsTrajectoryReachable accepts its start-to-end segment against his
		/// position within coverable distance plus animation radius. The trajectory's last index is
		/// not added here.
		/// </summary>
		private static void AddReachableTrajectoryIndexes (Fielder fielder, int startIndex, int endIndex, BaseballTrajectory trajectory, float animTime, float animRadius, float delay, ref HashSet<int> result)
		{
			float curTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;

			int subTrajCount = trajectory.SubTrajectory.Count - 1;
			if (startIndex > subTrajCount)
				startIndex = subTrajCount;
			
			BaseballSubTrajectory bst = trajectory.SubTrajectory [startIndex];
			float bstStartTime = bst.StartTime;

			BaseballSubTrajectory est = trajectory.SubTrajectory [endIndex];
			float estEndTime = est.StartTime;

			// Measured from the first index's start to the last index's start, and passed as the
			// duration in every index's timing.
			float subTrajectoryDuration = estEndTime - bstStartTime;
			float v0 = fielder.ActualMoveSpeed;
			float Xmax, distanceWithDeceleration;
			Vector2 F0 = fielder.GetXZPosition ();
			bool willBeReachableAtPreviousTraj = false;
			for (int i = startIndex; i <= endIndex; i++) {
				BaseballSubTrajectory bst2 = trajectory.SubTrajectory [i];
				CatchTiming timing = new CatchTiming (curTime, trajectory.StartTime, bst2.StartTime, subTrajectoryDuration, delay);

				// Example: MovementTime 1.1 and an animation time of 0.4 leave 0.7, which alone
				// marks the index reachable.
				float movementTime = timing.MovementTime - animTime;

				MovementUtils.DistanceCoveredInTime (v0, fielder.MaxMovingSpeed, movementTime, out Xmax, out distanceWithDeceleration);

				if (movementTime > 0 || bst2.IsPoint || TrajectoryUtil.IsTrajectoryReachable (bst2.StartPosition.ToVector2XZ (), bst2.EndPosition.ToVector2XZ (),
					                                   F0, Xmax + animRadius)) {
					willBeReachableAtPreviousTraj = true;
					if (i < subTrajCount && !result.Contains (i))
						result.Add (i);
					
				} else if(willBeReachableAtPreviousTraj==true) {
					break;
				}
			}
		}
	
		/// <summary>
		/// Gets the closest catche's SQR distance to position
		/// </summary>
		/// <returns>The closest catch sqr distance in list.</returns>
		/// <param name="referencePos">Reference position.</param>
		/// <param name="list">List.</param>
		public static float GetClosestCatchSqrDistanceInList (Vector2 referencePos, List<CatchTypeRange> list)
		{
			if (list.Count == 0)
				return float.PositiveInfinity;
			if (list.Count == 1) {
				return (list [0].MinDetail.BallPosition.ToVector2XZ () - referencePos).sqrMagnitude;
			}
			float minDist = float.PositiveInfinity;
			for (int i = 0; i < list.Count; i++) {
				float dist = (list [i].MinDetail.BallPosition.ToVector2XZ () - referencePos).sqrMagnitude;
				if (dist < minDist) {
					minDist = dist;
				}
			}
			return minDist;
		}

		/// <summary>
		/// Gets the out of list with closest time.
		/// </summary>
		/// <returns>The best time in list.</returns>
		/// <param name="list">List.</param>
		public static CatchTypeRange GetBestTimeInList (List<CatchTypeRange> list)
		{
			if (list.Count == 0)
				return null;
			if (list.Count == 1) {
				return list [0];
			}
			list = list.OrderBy (x => x.BestCatchTime).ToList ();
			return list [0];
		}
	
		/// <summary>
		/// Gets the catch ranges from the baseball trajectory.
		/// </summary>
		/// <returns>The catches from range.</returns>
		/// <param name="catchType">Catch type.</param>
		/// <param name="missCatch">If set to <c>true</c> miss catch.</param>
		/// <param name="ballTrajectory">Ball trajectory.</param>
		/// <param name="fielder">Fielder.</param>
		/// <param name="timing">Timing.</param>
		/// <param name="animDataList">Animationd data list.</param>
		/// <param name="trajectoryIndex">Trajectory index.</param>
		/// <param name="rangeRadius">Range radius.</param>
		/// <param name="catchParamsList">Catche parameters list.</param>
		private static List<CatchTypeRange> GetCatchesFromRange (eCatchType catchType, bool missCatch, BaseballSubTrajectory ballTrajectory, Fielder fielder,
			                                          CatchTiming timing, AnimationData animDataList, int trajectoryIndex, float rangeRadius, List<CatchSolvingParams> catchParamsList, bool returnFirstFound,
			                                          bool stationnary, out bool foundSolutions)
		{
			foundSolutions=false;
			// An empty candidate list, such as kEmptyCatchList used as a miss list, returns null
			// before any geometry is computed.
			if (catchParamsList.Count == 0)
				return null;

			bool rangeRunningCatch=false;
			float animationTime = ManagerSingleton<AIManager>.Instance.GetAverageAnimTime (catchType);

			List<TimeRange> fielderCatchRange = null;
		
			// Stationary groups use a circle of rangeRadius around the fielder's current spot over
			// the whole sub-trajectory; other groups use the movement-based windows from
			// GetCatchRanges.
			if (stationnary)
				fielderCatchRange = TrajectoryUtil.Get2DCollisionTimeAcceleratedTrajectoryWithCircle (0, 
					ballTrajectory.trajectory.Duration, fielder.GetXZPosition (), rangeRadius, ballTrajectory.trajectory.HorizontalAcceleration, 
					ballTrajectory.trajectory.HorizontalVelocity, ballTrajectory.StartPosition);
			else 
			{
				fielderCatchRange = GetCatchRanges (ballTrajectory, timing, fielder.Acceleration, fielder.ActualMoveSpeed, fielder.MaxMovingSpeed, fielder.GetXZPosition (), rangeRadius, animationTime, out rangeRunningCatch,fielder.DebugCatches);
			}	
			if (fielderCatchRange != null && fielderCatchRange.Count > 0) {
				float heightMin, heightMax;
				GetCatchHeightRange (catchType, missCatch, fielder.IsOutfielder (), out heightMin, out heightMax);
				List<TimeRange> reachRange = GetTimeRangesLimitedWithHeight (heightMin, heightMax, 
					             ballTrajectory, fielderCatchRange,fielder.DebugCatches);

				// Reported to the caller as true once any time survives the height filter, even if
				// no animation then matches.
				foundSolutions = reachRange != null && reachRange.Count() > 0;
				List<CatchTypeRange> catchsRanges = new List<CatchTypeRange> ();
				for (int i = 0; i < catchParamsList.Count; i++) {
					CatchSolvingParams solvingParams = catchParamsList [i];
					List<CatchTypeRange> catches = ResolveCatchForAnimation (fielder, timing, trajectoryIndex, ballTrajectory, animDataList, solvingParams, reachRange,rangeRunningCatch);
					if (catches != null && catches.Count > 0)
						catchsRanges.AddRange (catches.ToArray ());
				}
				// An empty list here, not null, means windows existed but no candidate resolved;
				// null is kept for no window at all.
				return catchsRanges;
			}
			return null;
		}
	
		/// <summary>
		/// Runs the catch-type groups in the order GetRangeParams gives, gathers their catches and
		/// orders them with OrderList. A point sub-trajectory is handled apart: chase catches at
		/// four speeds when the global trajectory does not end outside, otherwise one fake catch at
		/// the first fence time, with null results removed.
		/// </summary>
		private static List<CatchTypeRange> GetPossibleCatches (List<CatchRangeSolvingParams> rangeParams, 
            BaseballSubTrajectory ballTrajectory, Fielder fielder, CatchTiming timing, AnimationData animDataList, int trajectoryIndex, float firstTrajectoryStartTime,bool returnFirstFound)
		{

			List<CatchTypeRange> foundCatches=new List<CatchTypeRange>();
			// is horizontal, thus no catch
			if (ballTrajectory.trajectory.GetTrajectoryType != eTrajectoryType.Point) {
				for (int i = 0; i < rangeParams.Count; i++) {
					if (rangeParams[i].CatchType == eCatchType.Comebacker) {
						// A comebacker group is skipped when the ball moves horizontally slower
						// than the comebacker velocity limit or peaks above the comebacker height
						// limit.
						if (ballTrajectory.trajectory.HorizontalVelocity.magnitude < ManagerSingleton<BallGameModel>.Instance.FielderConstants.Comebackers.VelocityLowerLimit
						|| ballTrajectory.trajectory.GetMaxHeight() > ManagerSingleton<BallGameModel>.Instance.FielderConstants.Comebackers.HeightUpperLimit) {
							 continue;
						}
					}
					bool foundSolutions = false;
					List<CatchTypeRange> catches = rangeParams [i].GetCatches (ballTrajectory, fielder, timing, animDataList, trajectoryIndex, firstTrajectoryStartTime, returnFirstFound, out foundSolutions);
					// Null means neither pass of the group found a window; the search stops there,
					// except after a stationary group that reported reachable heights.
					if (catches == null) {
						// a stationnary range that found reachable heights lets the following catches in the list be checked
						if (!foundSolutions || !rangeParams[i].Stationnary)
							break;
					}
					else if (catches.Count > 0) {
						foundCatches.AddRange (catches.ToArray ());
						// On later sub-trajectories, one non-dive group with catches is enough
						// when only the first find is wanted and a bare-handed catch is not
						// possible.
						if(returnFirstFound && trajectoryIndex>0 && rangeParams[i].CatchType!=eCatchType.Diving && ballTrajectory.trajectory.IsBarehandedCatchPossible==false){
							// No needs to check catchs after the current in only ne catch is required to be found for the trajectory
							break;
						}
					}
				}
			
				OrderList (ref foundCatches, trajectoryIndex);
				return foundCatches;
			}else{
				if(!ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory.TerminateOutside){
					CatchTypeRange catchTypeRange = SolveCatchForChase (fielder, eCatchRunSpeed.Run, animDataList, trajectoryIndex, ballTrajectory);		                                      		
					foundCatches.Add (catchTypeRange);

					catchTypeRange = SolveCatchForChase (fielder, eCatchRunSpeed.Jog, animDataList, trajectoryIndex, ballTrajectory);
					foundCatches.Add (catchTypeRange);

					catchTypeRange = SolveCatchForChase (fielder, eCatchRunSpeed.Walk, animDataList, trajectoryIndex, ballTrajectory);
					foundCatches.Add (catchTypeRange);

					catchTypeRange = SolveCatchForChase (fielder, eCatchRunSpeed.Stand, animDataList, trajectoryIndex, ballTrajectory);		                                      		
					foundCatches.Add (catchTypeRange);
				}else{
					CatchTypeRange catchTypeRange=CreateFakeCatch(fielder, eCatchRunSpeed.Run, trajectoryIndex, ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory.FirstFenceTime, ballTrajectory);
					foundCatches.Add(catchTypeRange);
				}
				foundCatches.RemoveAll(x => x == null);
				return foundCatches;
			}

		}
	
		/// <summary>
		/// Builds the groups for one sub-trajectory in search order. Comebacker comes first for a
		/// pitcher on a hit (stationary, fixed position, no miss candidates), then Diving when the
		/// horizontal ball speed is above DiveCatchMinimalBallSpeed, then Reaching, General and
		/// Jumping. Speeds are compared squared: a minimum of 10 compares sqrMagnitude against 100.
		/// </summary>
		static List<CatchRangeSolvingParams> GetRangeParams (Fielder fielder, BaseballSubTrajectory baseballTrajectory,int trajIndex, bool returnFirstFound, bool onHit)
		{
			List<CatchRangeSolvingParams> catchTypeRanges = new List<CatchRangeSolvingParams> (3);
			bool isOutfielder = fielder.IsOutfielder ();

			if(fielder.IsPitcher() && onHit )
			  catchTypeRanges.Add (new CatchRangeSolvingParams (eCatchType.Comebacker,
					false, true, kPitcherComebackerCatchList, kEmptyCatchList ));
			if (baseballTrajectory.trajectory.HorizontalVelocity.sqrMagnitude >
			    (ManagerSingleton<BallGameModel>.Instance.FielderConstants.DiveCatchMinimalBallSpeed * ManagerSingleton<BallGameModel>.Instance.FielderConstants.DiveCatchMinimalBallSpeed)) {
				// Outfielders get no miss dives after sub-trajectory 0.
				catchTypeRanges.Add (new CatchRangeSolvingParams (eCatchType.Diving,
					isOutfielder, false, kDiveCatchList, (isOutfielder && trajIndex>0?kEmptyCatchList:kMissDiveCatchList)));
			}
			catchTypeRanges.Add (new CatchRangeSolvingParams (eCatchType.Reaching,
				isOutfielder, false, kReachCatchList, kMissReachCatchList));

			catchTypeRanges.Add (new CatchRangeSolvingParams (eCatchType.General,
				isOutfielder, false, kGeneralCatchList, kEmptyCatchList));

			catchTypeRanges.Add (new CatchRangeSolvingParams (eCatchType.Jumping,
				isOutfielder, false, kJumpCatchList, kMissJumpCatchList));

			return catchTypeRanges;
		}
	
		/// <summary>
		/// Gets the first catch that is found ordered by priority (general catch > dive > catch intent miss)
		/// </summary>
		/// <returns>The first best catch.</returns>
		/// <param name="fielder">Fielder.</param>
		/// <param name="baseballTrajectory">Baseball trajectory.</param>
		/// <param name="amountOfTrajToCheck">Amount of traj to check.</param>
		public static CatchTypeRange GetFirstBestCatch (Fielder fielder, BaseballTrajectory baseballTrajectory, int amountOfTrajToCheck, int startTrajectoryIndex)
		{
			// Asks for the first-found catches without the comebacker group; the
			// amountOfTrajToCheck passed here is replaced by 1 inside GetCatchesList.
			List<CatchTypeRange> foundCatches=GetCatchesList(fielder,baseballTrajectory, amountOfTrajToCheck, startTrajectoryIndex, true, false);
			return foundCatches[0];
		}

		/// <summary>
		/// Finds where a fielder can receive a throw without moving: one stationary General group
		/// of standing fixed-position candidates, zero reaction delay, and sub-trajectories checked
		/// in order from index 0. The first sub-trajectory with any catch returns its list; null
		/// when none has one.
		/// </summary>
		public static List<CatchTypeRange> GetCatchesForThrow (Fielder fielder, BaseballTrajectory baseballTrajectory)
		{

			string controllerName = fielder.Mecanim.Animator.runtimeAnimatorController.ToString ();
			AnimationData animDataList = ManagerSingleton<AIManager>.Instance.GetDataForController (controllerName);
			float firstTrajectoryStartTime = baseballTrajectory.StartTime;

			List<CatchRangeSolvingParams> catchTypeRanges =new List<CatchRangeSolvingParams> (1){
		 	  new CatchRangeSolvingParams(eCatchType.General,fielder.IsOutfielder (), true, kThrowCatchList, kEmptyCatchList)
			};

			BaseballSubTrajectory baseballTraj = null;
			for (int index = 0, count = baseballTrajectory.SubTrajectory.Count; index < count; index++) {

				baseballTraj = baseballTrajectory.SubTrajectory [index];

				CatchTiming timing = new CatchTiming (ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime, firstTrajectoryStartTime, baseballTraj.StartTime, baseballTraj.duration, 0);

				List<CatchTypeRange> foundCatches = GetPossibleCatches (catchTypeRanges, baseballTraj, fielder, timing, animDataList, index, firstTrajectoryStartTime, true);
				if (foundCatches.Count > 0)  // A not risky catch has been found for this trajectory, we should return only this one
					// because the priority of catch should be handle by the fielder behavior main logic shouldn't be handle here
					return foundCatches;
			}
			return null;
		}

		/// <summary>
		/// Builds a fielder's full catch list, solving reachable sub-trajectories in the order
		/// given and stopping at a point sub-trajectory. With returnFirstFound, a catch on index 0
		/// ends the search, and so does a first find that is not a dive. A non-dive find on a later
		/// index then goes in front when its BestCatchTime is within 2 s of the first find's, else
		/// at the back. Without it, up to two further sub-trajectories are appended after the
		/// first. Chase or fake catches, the wall rewrite and the fence cut follow.
		/// </summary>
		public static List<CatchTypeRange> GetCatchesList (Fielder fielder, BaseballTrajectory baseballTrajectory,int amountOfTrajToCheck, int startTrajectoryIndex, bool returnFirstFound, bool onHit)
		{
			
			List<CatchTypeRange> foundCatches=new List<CatchTypeRange>();
			
			// The caller's value is overridden: 1 further sub-trajectory when only the first find
			// is wanted, 2 otherwise.
			amountOfTrajToCheck = returnFirstFound?1:2;

			if (baseballTrajectory != null) {
				float fielderReactionDelay = 0;
				// Same delay rule as FilterUnreachableTrajectories: reaction delay when positive,
				// else the time left until ErrorEndTime, else 0.
				if (fielder.FielderReactionDelay > 0) {
					fielderReactionDelay = fielder.FielderReactionDelay;
				} else if (fielder.ErrorEndTime > ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime) {
					fielderReactionDelay = fielder.ErrorEndTime - ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
				}


				string controllerName = fielder.Mecanim.Animator.runtimeAnimatorController.ToString ();
				AnimationData animDataList = ManagerSingleton<AIManager>.Instance.GetDataForController (controllerName);

				List<int> reachableTrajectoryIndex = FilterUnreachableTrajectories (fielder, animDataList, baseballTrajectory, startTrajectoryIndex);

				int count = reachableTrajectoryIndex.Count;
				if (count > 0) {
					float firstTrajectoryStartTime = baseballTrajectory.StartTime;
					List<CatchTypeRange> firstFoundCatches = null;
					int addedFoundCatchesTrajectories=0;// counter for traj with reachable catches
					int trajectory=0;
					for (int j = 0; j < count; j++) {
						trajectory = reachableTrajectoryIndex[j];
						BaseballSubTrajectory baseballTraj = baseballTrajectory.SubTrajectory [trajectory];
						if (baseballTraj.IsPoint) // end of the trajectory
							break;
						// Timing is relative to now, so a sub-trajectory already under way gets a
						// negative available time.
						CatchTiming timing = new CatchTiming (ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime, firstTrajectoryStartTime, baseballTraj.StartTime, baseballTraj.duration, fielderReactionDelay);
						List<CatchRangeSolvingParams> rangeParams = GetRangeParams (fielder, baseballTraj, trajectory, returnFirstFound, onHit);
						List<CatchTypeRange> foundCatchesInTraj = GetPossibleCatches (rangeParams, baseballTraj, fielder, timing, animDataList, trajectory, firstTrajectoryStartTime, returnFirstFound);
						if (foundCatchesInTraj.Count > 0) {
							if(trajectory==0 && returnFirstFound){// Fielder capable of catching it without movement AND no further search is required
								foundCatches.AddRange (foundCatchesInTraj.ToArray());
								break;
							}
							else if (firstFoundCatches == null) {// first traj with catch
								firstFoundCatches = foundCatchesInTraj;
								foundCatches.AddRange (foundCatchesInTraj.ToArray ());
								if(returnFirstFound && firstFoundCatches[0].CatchType!=eCatchType.Diving)
									break;// Don't search further, We want it only if it's here!
								addedFoundCatchesTrajectories++;
							} else if (addedFoundCatchesTrajectories <= amountOfTrajToCheck) {
								// Don't add trajectory to catches if it's not reachable early enough
								if(returnFirstFound){

									if(foundCatchesInTraj[0].CatchType!=eCatchType.Diving){

										float diffAbs = foundCatchesInTraj[0].BestCatchTime - firstFoundCatches[0].BestCatchTime;
										// Example: the first find is best at 3.0 and this one at
										// 4.5, a difference of 1.5, so these catches go to the
										// front.
										if(diffAbs<=2){
											foundCatches.InsertRange (0,foundCatchesInTraj.ToArray());
										}else{
											foundCatches.AddRange (foundCatchesInTraj.ToArray());
										}
										addedFoundCatchesTrajectories++;
									}
								}else{
									foundCatches.AddRange (foundCatchesInTraj.ToArray());
									addedFoundCatchesTrajectories++;
								}
							} else {
								break;
							}
						}
					}

					if(foundCatches==null || foundCatches.Count ==0){
						if(firstFoundCatches!=null && firstFoundCatches.Count>0){
							if(foundCatches==null)
								foundCatches=firstFoundCatches;
							else
								foundCatches.AddRange(firstFoundCatches.ToArray());
						}
					}

					trajectory = baseballTrajectory.SubTrajectory.Count - 1;
					BaseballSubTrajectory baseballTraj2 = baseballTrajectory.SubTrajectory [trajectory];
					// Chase catches use the last sub-trajectory whichever indexes were solved;
					// SolveCatchForChase can return null, and nulls are removed below.
					if (!ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory.TerminateOutside) {
						CatchTypeRange catchTypeRange = SolveCatchForChase (fielder, eCatchRunSpeed.Run, animDataList, trajectory, baseballTraj2);		                                      		
						foundCatches.Add (catchTypeRange);

						catchTypeRange = SolveCatchForChase (fielder, eCatchRunSpeed.Jog, animDataList, trajectory, baseballTraj2);
						foundCatches.Add (catchTypeRange);

						catchTypeRange = SolveCatchForChase (fielder, eCatchRunSpeed.Walk, animDataList, trajectory, baseballTraj2);
						foundCatches.Add (catchTypeRange);

						catchTypeRange = SolveCatchForChase (fielder, eCatchRunSpeed.Stand, animDataList, trajectory, baseballTraj2);		                                      		
						foundCatches.Add (catchTypeRange);

					}else{
						CatchTypeRange catchTypeRange=CreateFakeCatch(fielder, eCatchRunSpeed.Run, trajectory, ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory.FirstFenceTime, baseballTraj2);
						foundCatches.Add(catchTypeRange);
					}
				}
			}
			// The wall rewrite runs before the fence cut, so catches it marks as wall catches
			// survive RemoveCatchesBeyondTheWall.
			foundCatches.RemoveAll(x => x == null);
			ModifyForWallCatches(fielder, ref foundCatches);
			RemoveCatchesBeyondTheWall(baseballTrajectory, ref foundCatches);

			return foundCatches;
		}

		/// <summary>
		/// When the ball ends outside, drops catches starting after FirstFenceTime but keeps Fake
		/// and wall catches. Example: with the fence at 4.0, a General catch starting at 4.2 is
		/// removed while a wall catch at 4.2 stays.
		/// </summary>
		private static void RemoveCatchesBeyondTheWall(BaseballTrajectory trajectory, ref List<CatchTypeRange> foundCatches){
			if(trajectory.TerminateOutside){
				float fenceDist=trajectory.FirstFenceTime;
				foundCatches.RemoveAll(x => x.MinTime > fenceDist && x.CatchType != eCatchType.Fake && x.IsWallCatch==false);
			}

		}

		/// <summary>
		/// Replaces catches on sub-trajectory 0 with wall-catch animations when the first bounce
		/// lands close to the fence, or when the ball meets the fence during sub-trajectory 0 and
		/// either collides with it or ends outside. Fence data comes from the global Baseball
		/// trajectory. A catch on a later sub-trajectory, or an outside wall catch too far from the
		/// ball, ends the whole pass; other failures skip only that catch.
		/// </summary>
		private static void ModifyForWallCatches(Fielder fielder, ref List<CatchTypeRange> foundCatches){

			BaseballTrajectory traj=ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory;
			float closestDist=0;
			if(traj.FirstFenceEvent!=null){
				// This is the ground distance from the first bounce to the first fence
				// contact. It is compared with RunningWallCatchDistance.
				closestDist=(traj.GetPosition(traj.FirstBounceTime).ToVector2XZ() - traj.GetPosition(traj.FirstFenceTime).ToVector2XZ()).magnitude;
			}
			// Wall Distance check, Distance to bounce point
			if (closestDist > 0 && closestDist < ManagerSingleton<BallGameModel>.Instance.FielderConstants.RunningWallCatchDistance ||
				traj.FirstFenceEvent != null && (traj.FirstFenceEvent.Collide || traj.TerminateOutside) && traj.GetSubTrajectoryIndex (traj.FirstFenceTime) == 0) {

				// Wall height is rounded to one decimal, halves away from zero, before the split:
				// 0 for a wall at most LowWallMaxHeight, 1 above it.
				float distToWall=(float)System.Math.Round(traj.FirstFenceEvent.WallHeight,1, System.MidpointRounding.AwayFromZero);
				int wallHeight = distToWall <= ManagerSingleton<BallGameModel>.Instance.FielderConstants.WallCatches.LowWallMaxHeight ? 0 : 1;

				// Target spot on the field side: the ball's fence point pushed out by the capsule
				// radius along the fence normal, flattened to the ground.
				Vector3 pointClosestOnTrajectoryToWall = (traj.FirstFenceEvent.Normal * kCapsuleRadius) + traj.GetPosition (traj.FirstFenceTime);
				pointClosestOnTrajectoryToWall=pointClosestOnTrajectoryToWall.WithY(0);
				// Fixed at 1 here; it goes into the animation lookup and is stored on the catch.
				int wallSide = 1;
				for (int i = 0; i < foundCatches.Count; i++) {
					CatchTypeRange catchTypeRange = foundCatches [i];
					if (catchTypeRange.TrajectoryIndex != 0)// There is another trajectory before, we could be able to catch the ball there without the fielder touching the wall
						return;// so no early catch should be triggered here
					if(catchTypeRange.IntentionalMiss)
						continue;

					if (traj.TerminateOutside && traj.GetSubTrajectoryIndex (traj.FirstFenceTime) == 0) {
						// This moves the existing catch's MinDetail before validation, and the
						// change stays on it even when the checks below skip the catch.
						catchTypeRange.MinDetail.FielderPosition = pointClosestOnTrajectoryToWall.ToVector2XZ ();
					}


					eCatchRunSpeed catchSpeed;
					eCatchHeight catchHeight;
					eCatchSide catchSide;
					eCatchType catchType;
					int wallDistanceCheck;
					if (ValidateWallCatch (catchTypeRange, traj, wallHeight, out catchSpeed, out catchHeight, out catchSide, out catchType, out wallDistanceCheck) == false)
						continue;

					List<AnimationData.ConditionsInfo> conditionsInfo = AnimationData.GetTransitionConditionsValues (catchSpeed,
						catchHeight, catchSide, catchType, wallHeight, wallDistanceCheck, wallSide);
					AnimationData animDataList = ManagerSingleton<AIManager>.Instance.GetDataForController (fielder.Mecanim.Animator.runtimeAnimatorController.ToString ());
					AnimationData.Data animationData = AnimationData.GetAnimationData (animDataList.ControllerType,
						animDataList.DataList, conditionsInfo, AnimationData.eAnimationGroups.Catch);
					// Only an animation whose id contains WallCatch_ qualifies; otherwise the
					// original catch is left in place.
					if (animationData == null || !animationData.Id.Contains ("WallCatch_"))
						continue;

					float wallCatchTime;
					Vector2 wallCatchPos;
					float wallTrigTime;
					Vector3 wallCatchBallPos;
					eCatchType wallCatchType;
					CalculateNewCatchDetails (animationData, catchType, traj, wallHeight, out wallCatchTime, out wallCatchPos, out wallTrigTime, out wallCatchBallPos, out wallCatchType);

					// For an outside ball, a fielder spot more than the animation radius plus two
					// capsule radii from the ball ends the pass.
					if (traj.TerminateOutside) {
						float dist = (wallCatchBallPos.ToVector2XZ () - wallCatchPos).magnitude;
						if (dist > animationData.AnimationRadiusXZ + kCapsuleRadius * 2)
							return;
					}

					//used if we have found the first trajectory OOB or the trajectory isnt terminating outside but we catch it close to an obstacle
					// we need to reset all values
					catchTypeRange = new CatchTypeRange (animationData.Id, catchType, 0,
						animationData.EventTime,
						animationData.AnimationRadiusXZ,
						catchSide,
						catchTypeRange.StartPosition, // Fake catch

						catchSpeed,
						false,  // Intentional miss
						false, // bareHanded
						false,  // Stationnary Catch
						catchHeight
					);

					bool isMoving = catchSpeed == eCatchRunSpeed.Jog || catchSpeed == eCatchRunSpeed.Run;
					// Window length in frames depends on the wall distance code: code 2 at an
					// average frame of 1/60 s gives 10/60, about 0.17 s.
					float buffer = ManagerSingleton<SimulationManager>.Instance.DeltaTimeAverage * GetWallCatchMaxTimeBuffer(wallDistanceCheck);
					// Both details share the spot and ball position; the end detail is the start
					// shifted by the buffer, and the risk is that of a real catch on
					// sub-trajectory 0.
					CatchDetails details1 = new CatchDetails (wallCatchPos,  wallCatchBallPos, wallCatchTime, 
						wallTrigTime,
						wallCatchTime + animationData.AllowedTransitionTime - animationData.EventTime ,
						GetCatchRiskValue(catchType, catchSide, 0, false ,isMoving));

					CatchDetails details2 = new CatchDetails (wallCatchPos, wallCatchBallPos, wallCatchTime+buffer, 
						wallTrigTime + buffer,
						wallCatchTime +buffer+ animationData.AllowedTransitionTime - animationData.EventTime,
						GetCatchRiskValue(catchType, catchSide, 0, false ,isMoving));

					catchTypeRange.OverrideMinDetail (details1);
					catchTypeRange.OverrideMaxDetail (details2);
					catchTypeRange.IsWallCatch=true;
					catchTypeRange.WallDistance=wallDistanceCheck;
					catchTypeRange.WallCatchSide=wallSide;
					foundCatches [i] = catchTypeRange;
				}
			}
		}

		/// <summary>
		/// Frames of tolerance per wall distance code: 5 for codes 0 and 3, 10 for code 2, and 15
		/// for any other code, including 1, 4 and -1.
		/// </summary>
		private static float GetWallCatchMaxTimeBuffer(int wallDistanceCheck){

			float timeMaxBuffer;

			switch (wallDistanceCheck) {
			case 0:
			case 3:
				timeMaxBuffer=5f;
				break;
			

			case 2:
				timeMaxBuffer=10f;
				break;

			default:
				timeMaxBuffer=15f;
				break; 

			}

			return timeMaxBuffer;

		}

		/// <summary>
		/// Finds when the first sub-trajectory is at the animation's joint height, takes the later
		/// of the two solutions and adds the current play time to get the catch time. From that it
		/// derives the ball position and the trigger time (catch time minus EventTime). For an
		/// outside ball, the fielder spot is the ball's ground position pushed along the fence
		/// normal by the capsule radius plus the ball's ground distance from the fence point;
		/// otherwise it is the ball's ground position.
		/// </summary>
		private static void CalculateNewCatchDetails(AnimationData.Data animData, eCatchType type, BaseballTrajectory traj, int wallHeight, out float newCatchTime, out Vector2 newFielderPos, 
			out float newAnimTrig, out Vector3 newBallPos, out eCatchType catchType){
			catchType = type;
			newCatchTime = traj.EndTime;
			float heightOaCatch = animData.JointHeight;
			float t, t2;
			traj.SubTrajectory [0].trajectory.Solve (heightOaCatch, out t, out t2);

			newCatchTime = Mathf.Max (t, t2) + ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;

			newBallPos = traj.GetPosition(newCatchTime);

			newAnimTrig = newCatchTime - animData.EventTime;

			if (traj.TerminateOutside) {
                float distanceToBall = (newBallPos.ToVector2XZ() - traj.GetPosition(traj.FirstFenceTime).ToVector2XZ()).magnitude;
				newFielderPos = ((traj.FirstFenceEvent.Normal * (kCapsuleRadius + distanceToBall)).ToVector2XZ () + newBallPos.ToVector2XZ());
			} else {
				newFielderPos = newBallPos.ToVector2XZ ();
			}
		}

		// Filtering all the catch possiblities to only keep wall catches
		private static bool ValidateWallCatch(CatchTypeRange currentCatch, BaseballTrajectory traj, int wallHeight, out eCatchRunSpeed runningSpeed, out eCatchHeight height, 
			out eCatchSide side, out eCatchType catchType, out int wallDistance){
			// Chooses speed, height level, type and a wall distance code for the wall animation
			// lookup, and returns whether a wall catch applies. Codes: 0 standing and 3 moving at
			// a low wall with the ball out and the fence on sub-trajectory 0; 1 running jump at a
			// high wall; 2 moving Medium or High catch at a high wall with the ball staying in; 4
			// moving at a high wall with the fence on a later sub-trajectory. Defaults are the
			// catch's own values with the Middle side.
			side = eCatchSide.Middle;
			wallDistance = -1;
			height = currentCatch.CatchHeight;
			catchType = currentCatch.CatchType;
			runningSpeed = currentCatch.Speed;

			// The outer branch is taken when the ball ends outside or meets the fence on
			// sub-trajectory 0; the inner branch below needs both.
			if (traj.TerminateOutside || traj.GetSubTrajectoryIndex (traj.FirstFenceTime) == 0) // If Trajectory terminates OOB
			{

				if (traj.TerminateOutside && traj.GetSubTrajectoryIndex (traj.FirstFenceTime) == 0) {// if outside play
					if (wallHeight == 0) { //Low
						height = eCatchHeight.Medium;
						if (currentCatch.MovingCatch) { // Moving character
							wallDistance = 3;
						} else { // Not moving character
							runningSpeed = eCatchRunSpeed.Stand;
							wallDistance = 0;
						}

						if (wallDistance != 0 && wallDistance != 3)
							return false;

						catchType = eCatchType.General;
						return true;
					} else {					// High
						if (currentCatch.MovingCatch) {
							runningSpeed = eCatchRunSpeed.Run;
							height = eCatchHeight.Jump;
							wallDistance = 1;
							catchType=eCatchType.Jumping;
							return true;
						} else // not going to ba a jump, need a MCT for that
							return false;
					}
				} else { // if not outside play
					if (wallHeight == 0) {
						return false;
					} else { // Trajectory does not terminate outside but goes high against wall
						runningSpeed = eCatchRunSpeed.Run;
						catchType = currentCatch.CatchType;
						height= currentCatch.CatchHeight;
						// Reaching and General are both turned into a Medium General catch against
						// a high wall.
						if (catchType == eCatchType.Reaching || catchType == eCatchType.General) {
							catchType = eCatchType.General;
							height = eCatchHeight.Medium;
						}
						if (currentCatch.MovingCatch) {
							if (height == eCatchHeight.Medium || height == eCatchHeight.High) {
								wallDistance = 2;
							} else if (height == eCatchHeight.Jump) {
								wallDistance = 1;
								catchType=eCatchType.Jumping;
								height=eCatchHeight.Jump;
							} else {
								wallDistance = -1;
							}

							if (wallDistance == -1)
								return false;

							return true;
						}
						return false;
					}
				}
			} else { // If no OOB play 
				if (wallHeight == 1) { // High wall
					if (currentCatch.MovingCatch) { // Moving character
						wallDistance = 4;
						catchType = eCatchType.General;
						height = eCatchHeight.Medium;
						runningSpeed = eCatchRunSpeed.Run;
						return true;
					} else // not moving character
						return false;
				} else // Low wall
					return false;
			}
		}

		/// <summary>
		/// Finds the bestest catcher for the whole gamut from time
		/// </summary>
		/// <returns>The bestest catcher from time.</returns>
		/// <param name="fielders">Fielders.</param>
		public static Fielder FindBestCatcherFromTime(List<Fielder> fielders) {
			Fielder fielder=null;
			float minTime=float.PositiveInfinity;
			for (int i=0; i<fielders.Count; i++) {
				Fielder fielderI=fielders[i];
				if(fielderI.HasCatches){
					CatchTypeRange catchTypeRange=GetBestTimeInList(fielderI.Catches);
					if(fielder == null || catchTypeRange.BestCatchTime < minTime){
						fielder=fielderI;
						minTime=catchTypeRange.BestCatchTime;
					}
				}
			}
            return fielder;
		}

		/// <summary>
		/// Gets the fielder which is Best suited to catch the ball based on risk values and position
		/// </summary>
		/// <returns>The best catcher from position.</returns>
		/// <param name="fielders">Fielders.</param>
		/// 
		public static Fielder FindBestCatcherFromPosition (List<Fielder> fielders)
		{
			//Find the best non-fake catch
			List<Fielder> catchChoices = fielders.FindAll(x => x.BestCatch != null
				&& x.BestCatch.TrajectoryIndex == 0);
			
			List <Fielder> sortedCatchChoices = catchChoices.OrderByDescending(x => x.BestCatch.SafestRisk).ToList();
			
			Fielder resultCatcher = null;
			if (sortedCatchChoices.Count > 0) {
				resultCatcher = sortedCatchChoices[0];
				
				if(sortedCatchChoices.Count > 1) {
					for(int i = 1; i < sortedCatchChoices.Count; i++) {
						Fielder nextChoice = sortedCatchChoices[i];

						if(nextChoice.IsBetterCatcherThan(resultCatcher)) {
							resultCatcher = nextChoice;
						
						}
					}
				}
			} else {
				List<Fielder> fielderChoices = fielders.FindAll(x => x.BestCatch != null
					&& x.BestCatch.CatchType == eCatchType.Fake);
				
				if(fielderChoices.Count > 0) {
					float minDist = float.PositiveInfinity;
					Fielder closest = null;
					
					for(int i = 0; i < fielderChoices.Count; i++) {
						float dist = (fielderChoices[i].GetXZPosition() - fielderChoices[i].GetBestCatchPosition().ToVector2XZ()).sqrMagnitude;
						if(dist < minDist) {
							minDist = dist;
							closest = fielderChoices[i];
						}
					}
					
					resultCatcher = closest;
				} else {
					resultCatcher=FindBestCatcherFromTime(fielders);
				}
			}
			return resultCatcher;
		}


		/// <summary>
		/// Recomputes every fielder's catches from sub-trajectory 0; only the first find is sought
		/// unless the ball ends outside.
		/// </summary>
		public static void AssignCatches (List<Fielder> fielders, BaseballTrajectory trajectory, bool onHit)
		{
			for (int i=0; i<fielders.Count; i++) {
				Fielder fielder=fielders[i];
				fielder.SetCatches(GetCatchesList(fielder, trajectory, 3, 0, !trajectory.TerminateOutside, onHit));
			}
		}

		/// <summary>
		/// Builds a placeholder Fake catch at the fence. The spot is the ball's ground position at
		/// fenceEventTime pushed along the fence normal by the capsule radius. Its time is now plus
		/// the time to run to within a capsule radius of that ball position, but not before the
		/// sub-trajectory starts: now 2.0, a 1.5 run and a start at 3.0 give 3.5. The risk is 0.
		/// </summary>
		public static CatchTypeRange CreateFakeCatch(Fielder fielder, eCatchRunSpeed speed, int trajectoryIndex, float fenceEventTime, BaseballSubTrajectory ballTrajectory){
			eCatchSide catchSide = eCatchSide.Middle;
			eCatchType catchType = eCatchType.Fake;
			Vector2 fielderPos = fielder.GetXZPosition();
			CatchTypeRange range = new CatchTypeRange ("FakeCatch", catchType, trajectoryIndex, 0, 0, catchSide, fielderPos, speed,
				false, true, false, eCatchHeight.Ground); //id, catchType, trajectoryIndex, eventTime, animationRadiusXZ, catchSide, startPos, speed, missCatch, bareHanded, fixedPosition, catch height

			Vector3 ballPos = ballTrajectory.GetPosition(fenceEventTime);
			Vector2 trajectoryVec = ballPos.ToVector2XZ();
			Vector2 outOfBoundsNormToVector2 = (ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory.FirstFenceEvent.Normal).ToVector2XZ();
			Vector2 startingPos = trajectoryVec + (outOfBoundsNormToVector2.normalized * kCapsuleRadius);

			float dist = ((fielderPos - ballPos.ToVector2XZ()).magnitude)-kCapsuleRadius;
			float moveTime, accelTime;
			float speedFielder = fielder.AnimRunSpeedToMaxMoveSpeed(speed);

			MovementUtils.TimeToCoverDistance (fielder.ActualMoveSpeed, speedFielder, dist, out moveTime, out accelTime);

			float eventTime = Mathf.Max(ballTrajectory.StartTime, ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime + moveTime);

			CatchDetails fakeDetail = new CatchDetails (startingPos, ballPos, eventTime, 
				                          eventTime, 
				                          eventTime, 0f);

			// Second catch detail that goes to infinity, for sorting
			CatchDetails bestCatchDetail = new CatchDetails (startingPos, ballPos, float.PositiveInfinity,
				                               float.PositiveInfinity,
				                               float.PositiveInfinity, 0f);
			
			range.AddCatchDetails (fakeDetail);
			range.AddCatchDetails (bestCatchDetail);
	
			return range;
		}

		/// <summary>
		/// Builds a Chasing catch at the sub-trajectory's end position for one gait, using the
		/// ground, Middle, bare-handed General animation for that speed. Moving gaits take now plus
		/// the full run time at that gait's speed, while Stand takes now plus only the acceleration
		/// time at full speed; both are held back to the sub-trajectory start. Logs an error and
		/// returns null when no animation matches.
		/// </summary>
		public static CatchTypeRange SolveCatchForChase (Fielder fielder, eCatchRunSpeed speed, AnimationData animDataList, int trajectoryIndex, BaseballSubTrajectory ballTrajectory)
		{
			eCatchSide catchSide = eCatchSide.Middle;
			eCatchType catchType = eCatchType.Chasing;
			eCatchHeight catchHeight = eCatchHeight.Ground;
			List<AnimationData.ConditionsInfo> conditionsInfo = AnimationData.GetTransitionConditionsValues (speed,
				                                                                                      catchHeight, catchSide, eCatchType.General, true);
			AnimationData.Data animationData = AnimationData.GetAnimationData (animDataList.ControllerType,
				                                                                    animDataList.DataList, conditionsInfo, AnimationData.eAnimationGroups.Catch);
			if (animationData == null) {
				Debug.LogError ("Could not find an animation for the chase catch.");
				return null;
			}
			float animationCatchTime = animationData.EventTime;

			float minCatchHeight, maxCatchHeight;
			GetCatchHeightRange (catchType, false, fielder.IsOutfielder (), out minCatchHeight, out maxCatchHeight);

			float minCatchReach, maxCatchReach;

			GetCatchReachRange (catchType, false, fielder.IsOutfielder (), out minCatchReach,
			                                out maxCatchReach);
			
			Vector2 fielderPos = fielder.GetXZPosition();
			CatchTypeRange range = new CatchTypeRange (animationData.Id, catchType, trajectoryIndex, animationCatchTime, 
				                           animationData.AnimationRadiusXZ, catchSide, fielderPos, speed,
				                           false, true, false, eCatchHeight.Ground);
			
			float dist = (fielderPos - ballTrajectory.EndPosition.ToVector2XZ()).magnitude;
			float moveTime, accelTime;
			float eventTime;

			if (speed != eCatchRunSpeed.Stand) {
				float speedFielder = fielder.AnimRunSpeedToMaxMoveSpeed(speed);
				MovementUtils.TimeToCoverDistance (fielder.ActualMoveSpeed, speedFielder, dist, out moveTime, out accelTime);

				eventTime = Mathf.Max(ballTrajectory.StartTime, ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime + moveTime);
			} else {
				MovementUtils.TimeToCoverDistance (fielder.ActualMoveSpeed, fielder.MaxMovingSpeed, dist, out moveTime, out accelTime);
				eventTime = Mathf.Max(ballTrajectory.StartTime, ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime + accelTime);
			}
			// Both details pass stationaryCatch false, so the spot is where the animation's joint
			// meets the ball at that time.
			range.AddCatchDetails (GetCatchDetail (fielder, catchType, true, catchSide, animationData,
			                                             eventTime, trajectoryIndex, ballTrajectory, false, false));

			range.AddCatchDetails (GetCatchDetail (fielder, catchType, true, catchSide, animationData,
				float.PositiveInfinity, trajectoryIndex, ballTrajectory, false, false));

			return range;
		}
	}

}
