/*
 * Chooses which fielders should attempt a catch by splitting the field into angular wedges around
 * the strike-zone object's forward direction. The wedge list and start angle come from AIManager.
 * A wedge is picked if either of two trajectory points lies inside it: the start of the last
 * reachable time range, or the subtrajectory's end. The fielder positions of each picked wedge are
 * added once each, in wedge order. GetFielderWithCatches is a separate filter over the whole
 * fielder collection.
 */
using GameFramework;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Selector of defenders used for catching given a trajectory.
	/// </summary>
	public static class CatchFielderSelector
	{

		/// <summary>
		/// One wedge: _angle is its width, added to the previous boundary angle.
		/// _catchFieldersPosition lists the positions sent for balls crossing it.
		/// </summary>
		public class CatchWedge
		{
			[SerializeField]
			public float _angle;

			[SerializeField]
			public List<eDefensePosition> _catchFieldersPosition;

			public CatchWedge() {}
			public CatchWedge(float angle, List<eDefensePosition> positions)
			{
				_angle = angle;
				_catchFieldersPosition = positions;
			}
		}

		/// Given a list of fielders, a trajectory and a catchableHeight, this function returns the fielders assigned to the catch wedges crossed by the trajectory.
		/// When no catch wedges are defined, the given list is returned as is.
		static public List<Fielder> GetFielderListForCatches(List<Fielder> fielders,  BaseballSubTrajectory trajectory, float catchableHeight)
		{
			int catchWedgesCount = ManagerSingleton<AIManager>.Instance.CatchWedges.Count;

			if( catchWedgesCount == 0 )
			{
				// The caller's own list is returned, not a copy.
				return fielders;
			}

			// Guards against adding a fielder twice when its position appears in several wedges.
			HashSet<eDefensePosition> alreadyAdded = new HashSet<eDefensePosition>();
			List<Fielder> fieldersForCatches = new List<Fielder>();

			float t_pos_min, t_pos_max;
			uint numSolutions = trajectory.Solve(0, out t_pos_min, out t_pos_max);

			// Create a time range on which catches will be possible
			float trajectoryTime = Mathf.Max(t_pos_min, t_pos_max);
			List<TimeRange> validTimeRange = new List<TimeRange>();
			List<TimeRange> possibleTRange = new List<TimeRange>() {new TimeRange(0, trajectoryTime)};
			TimeRange unreachableHeightsRange = CatchSolver.GetOutOfReachMaximumHeight(catchableHeight, numSolutions, trajectory);

			if (unreachableHeightsRange != null) {
				validTimeRange.Add(unreachableHeightsRange);
			}

			List<TimeRange> currentRange = possibleTRange;
			foreach (TimeRange unreachableTRange in validTimeRange) {
				// Each interval where the ball is above catchableHeight is removed from the flight
				// window. Despite its name, validTimeRange holds those unreachable intervals.
				currentRange = TimeRange.Exclude(unreachableTRange, currentRange);
			}

			Vector2 strikeZonePosition = trajectory.GetPosition(currentRange[currentRange.Count - 1].MinTime);
			Vector2 endPositionSubtrajectory = trajectory.EndPosition;
			Vector2 sZoneContainerVector = ManagerSingleton<BallGameModel>.Instance.StrikeZoneCollider.gameObject.transform.forward;
			// Boundaries are cumulative. With wedge angles 30 and 40, the wedges span start to
			// start+30 and start+30 to start+70.
			float currentAngle = AIManager.kWedgesStartAngle;
			Vector2 currentWedgeSide = sZoneContainerVector.Rotate(currentAngle);
			Vector2 nextSide;

			for ( int catchWedgesCur = 0; catchWedgesCur < catchWedgesCount; catchWedgesCur++ )
			{
				currentAngle += ManagerSingleton<AIManager>.Instance.CatchWedges[catchWedgesCur]._angle;
				nextSide = sZoneContainerVector.Rotate(currentAngle);

				Debug.DrawLine(Vector3.zero, currentWedgeSide.normalized * 100);
				Debug.DrawLine(Vector3.zero, nextSide.normalized * 100);

				// A point lies between two boundaries when its cross products with them differ in
				// sign. Mathf.Sign returns 1 for zero, so a point exactly on a boundary counts as
				// being on the positive side.
				if(Mathf.Sign(currentWedgeSide.Cross(strikeZonePosition)) != Mathf.Sign(nextSide.Cross(strikeZonePosition)) ||
					Mathf.Sign(currentWedgeSide.Cross(endPositionSubtrajectory)) != Mathf.Sign(nextSide.Cross(endPositionSubtrajectory))) {

					for( int positionCur = 0; positionCur < ManagerSingleton<AIManager>.Instance.CatchWedges[catchWedgesCur]._catchFieldersPosition.Count; positionCur++ )
					{
						eDefensePosition nextFielderPosition = ManagerSingleton<AIManager>.Instance.CatchWedges[catchWedgesCur]._catchFieldersPosition[positionCur];

						if( !alreadyAdded.Contains(nextFielderPosition) )
						{
							alreadyAdded.Add(nextFielderPosition);
							fieldersForCatches.Add(ManagerSingleton<BallGameModel>.Instance.GetFielder(
								nextFielderPosition));
						}
					}
				}

				// The next wedge starts where this one ended.
				currentWedgeSide = nextSide;
			}

			return fieldersForCatches;
		}

		/// <summary>
		/// Kept in a static field so each call to FindAll reuses one delegate instance.
		/// </summary>
		static private Predicate<Fielder> s_FindFieldersWithCatches = delegate(Fielder x) {
			return x.HasCatches;
		};

		static public List<Fielder> GetFielderWithCatches()
		{
			return ManagerSingleton<BallGameModel>.Instance.FielderCollection.FindAll(s_FindFieldersWithCatches);
		}
	}
}
