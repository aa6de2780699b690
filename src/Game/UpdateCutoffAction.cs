/*
 * Moves an AI fielder toward a cutoff point on the line between a base and the spot where the
 * fielder assigned to the play will catch the ball. OnStart reads the cutoff data from the
 * fielder's behavior tree and normalizes its percentage. Each OnUpdate finds the base and the
 * catching fielder and places the cutoff that fraction of the way from the base to the catch
 * position. Once the catching fielder holds the ball, a point within one unit of the nearest base
 * line is pushed off it; GetTwoClosestBasesToCutoffPos supplies that line's endpoints. The task
 * succeeds after handing the point to SetMovementToPosition and fails when no move is needed or an
 * input is missing.
 */
using BehaviorDesigner.Runtime.Tasks;
using GameFramework;
using System;
using System.Linq;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Each frame, update the fielder current cutoff position.
	/// </summary>
	[TaskDescription("Update the cutoff position")]
	[TaskCategory("Fielder/Actions")]
	public class UpdateCutoffAction : AbstractFielderAction
	{
		/// <summary>
		/// Distance, in position units, that a cutoff lying on a base line is pushed away from it.
		/// </summary>
		private static readonly float DISTANCE_FROM_BASELINE = 2.5f;
		/// <summary>
		/// Limit on the dot product of two unit vectors: beyond ±0.98, an angle under about 11.5
		/// degrees, the cutoff counts as running along the base line.
		/// </summary>
		private static readonly float ALMOST_PARALLEL = 0.98f;

		private float _percentDistanceFromBase;
		private CutoffData _cutoffData = null;

		public override void OnStart()
		{
			base.OnStart();

			_cutoffData = _fielder.FielderBT.GetCutoffData();

			_percentDistanceFromBase = _cutoffData.PercentDistanceFromBase;
			// Values above 1 are read as percentages, so 60 becomes 0.6 while 0.6 is kept; exactly
			// 1 means the catch position itself.
			if (_percentDistanceFromBase > 1)
			{
				_percentDistanceFromBase /= 100;
			}
		}

		public override TaskStatus OnUpdate()
		{
			// The task fails while this fielder holds the ball, has no cutoff data or is user
			// controlled.
			if (!_fielder.HasBall && _cutoffData != null && _fielder.IsAIControlled())
			{
				Base baseToCutOff = ManagerSingleton<BallGameModel>.Instance.Bases[(int)_cutoffData.BaseToCutoff];

				// Find returns the first fielder whose defensive position matches the play
				// location; when there is none, or it has no catches, the task fails.
				Fielder fielderCatchingBall = ManagerSingleton<BallGameModel>.Instance.FielderCollection.Find(f => f.DefensivePosition == _cutoffData.PlayLocation);
				if (fielderCatchingBall != null && fielderCatchingBall.HasCatches)
				{
					Vector2 basePos = baseToCutOff.GetXZPosition();
					Vector2 fielderCatchPosition = fielderCatchingBall.GetBestCatchPosition().ToVector2XZ();

					// Calculate cutoff position
					float distanceToBaseLine = basePos.DistanceTo(fielderCatchPosition);
					Vector2 directionToBaseLine = fielderCatchPosition - basePos;

					directionToBaseLine.Normalize();
					// Example: base at (0,0), catch at (30,40), so the distance is 50, the
					// direction is (0.6,0.8) and a fraction of 0.4 gives a cutoff at (12,16).
					Vector2 cutOffPos = basePos + directionToBaseLine * (distanceToBaseLine * _percentDistanceFromBase);

					// Move the cutoff a bit from the baseline if cutoff position collide the lineal
					// Check if cutoff position are on the base line
					Vector2[] baseLineDirections = GetTwoClosestBasesToCutoffPos(cutOffPos);

					Vector2 baseLine = baseLineDirections[1] - baseLineDirections[0];
					// Taking the cutoff relative to bases[0] lets the projection onto baseLine
					// give the nearest point of the line once bases[0] is added back.
					Vector2 baseLineCutoffPos = cutOffPos - baseLineDirections[0];

					// Project cutOffPos into the Baseline
					Vector2 baseLineProjection = baseLineCutoffPos.Project(baseLine);

					Vector2 posOnBaseline = baseLineDirections[0] + baseLineProjection;

					// Sideways gap between the cutoff and the base line; only gaps under 1 trigger
					// the push below.
					float distance = posOnBaseline.DistanceTo(cutOffPos);

					// if the projected pos is the same point as the cutoff original pos
					if (fielderCatchingBall.HasBall)
					{
						float dot = Vector2.Dot(baseLine.normalized, baseLineCutoffPos.normalized);

						if (distance < 1.0f)
						{
							Vector2 direction = Vector2.zero;

							// When the cutoff lies nearly along the line from bases[0], a
							// perpendicular to the base line is used; otherwise the cutoff moves
							// farther out along the line from the catch position through it.
							if (dot < -ALMOST_PARALLEL || dot > ALMOST_PARALLEL)
							{
								direction = baseLine.Rotate(-90);
							}
							else
							{
								direction = cutOffPos - fielderCatchPosition;                                
							}

							direction.Normalize();

							// MOVE the cutoff by DISTANCE_FROM_BASELINE
							cutOffPos += direction * DISTANCE_FROM_BASELINE;
						}
					}

					// Move the fielder to the new cut off position
					Vector2 myPos = _fielder.GetXZPosition();
					// A squared distance under 1e-3, about 0.03 units, counts as already there, so
					// the task fails instead of issuing a move.
					float dist = myPos.SqrDistanceTo(cutOffPos);
					if (dist < 1e-3f)
					{
						return TaskStatus.Failure;
					}

					// The fielder runs to the cutoff at full speed.
					_fielder.MovingSpeed = _fielder.MaxMovingSpeed;
					_fielder.FielderBT.SetMovementToPosition(cutOffPos.ToVector3XZ());
					return TaskStatus.Success;
				}
			}

			return TaskStatus.Failure;
		}

		/// <summary>
		/// GIVEN a position, this function will return an array of two bases on both extremity of the line segment.
		/// </summary>
		/// <returns>Array of two Vector2</returns>
		private Vector2[] GetTwoClosestBasesToCutoffPos(Vector2 cutoffPos)
		{
			Vector2[] bases = new Vector2[2];

			eBaseType closeSegment = eBaseType.ke_None;
			// Starting at infinity means the first base tried becomes the closest until a nearer
			// one appears; the loop steps through the enum values from ke_FirstBase to
			// ke_HomePlate.
			float closestDistance = float.PositiveInfinity;

			float res = 0f;

			// Get closest base first
			for (eBaseType index = eBaseType.ke_FirstBase; index <= eBaseType.ke_HomePlate; ++index)
			{
				res = ManagerSingleton<BallGameModel>.Instance.Bases[(int)index].GetXZPosition().SqrDistanceTo(cutoffPos);
				if (res < closestDistance)
				{
					closestDistance = res;
					closeSegment = index;
				}
			}

			// Then assign the closest cutoff pos.
			// Get closest base second
			float a = 0f;
			float b = 0f;

			Vector2 segment = Vector2.zero;
			Vector2 otherSegment = Vector2.zero;
			
			// Each case picks the closest base's nearer neighbour to form the base line; ties go
			// to the else branch. Example: a point nearest first base and closer to second than to
			// home gives [first, second], and one closer to home gives [home, first].
			switch (closeSegment)
			{
				case eBaseType.ke_FirstBase:
					segment = ManagerSingleton<BallGameModel>.Instance.Bases[(int)eBaseType.ke_SecondBase].GetXZPosition();
					otherSegment = ManagerSingleton<BallGameModel>.Instance.Bases[(int)eBaseType.ke_HomePlate].GetXZPosition();

					a = segment.SqrDistanceTo(cutoffPos);
					b = otherSegment.SqrDistanceTo(cutoffPos);

					if (a < b)
					{
						bases[0] = ManagerSingleton<BallGameModel>.Instance.Bases[(int)eBaseType.ke_FirstBase].GetXZPosition();
						bases[1] = segment;
					}
					else
					{
						bases[0] = otherSegment;
						bases[1] = ManagerSingleton<BallGameModel>.Instance.Bases[(int)eBaseType.ke_FirstBase].GetXZPosition();
					}
					break;

				case eBaseType.ke_SecondBase:
					segment = ManagerSingleton<BallGameModel>.Instance.Bases[(int)eBaseType.ke_ThirdBase].GetXZPosition();
					otherSegment = ManagerSingleton<BallGameModel>.Instance.Bases[(int)eBaseType.ke_FirstBase].GetXZPosition();

					a = segment.SqrDistanceTo(cutoffPos);
					b = otherSegment.SqrDistanceTo(cutoffPos);

					if (a < b)
					{
						bases[0] = segment;
						bases[1] = ManagerSingleton<BallGameModel>.Instance.Bases[(int)eBaseType.ke_SecondBase].GetXZPosition();
					}
					else
					{
						bases[0] = otherSegment;
						bases[1] = ManagerSingleton<BallGameModel>.Instance.Bases[(int)eBaseType.ke_SecondBase].GetXZPosition();
					}
					break;

				case eBaseType.ke_ThirdBase:
					segment = ManagerSingleton<BallGameModel>.Instance.Bases[(int)eBaseType.ke_HomePlate].GetXZPosition();
					otherSegment = ManagerSingleton<BallGameModel>.Instance.Bases[(int)eBaseType.ke_SecondBase].GetXZPosition();

					a = segment.SqrDistanceTo(cutoffPos);
					b = otherSegment.SqrDistanceTo(cutoffPos);

					if (a < b)
					{
						bases[0] = segment;
						bases[1] = ManagerSingleton<BallGameModel>.Instance.Bases[(int)eBaseType.ke_ThirdBase].GetXZPosition();
					}
					else
					{
						bases[0] = ManagerSingleton<BallGameModel>.Instance.Bases[(int)eBaseType.ke_ThirdBase].GetXZPosition();
						bases[1] = otherSegment;
					}
					break;

				case eBaseType.ke_HomePlate:
					segment = ManagerSingleton<BallGameModel>.Instance.Bases[(int)eBaseType.ke_ThirdBase].GetXZPosition();
					otherSegment = ManagerSingleton<BallGameModel>.Instance.Bases[(int)eBaseType.ke_FirstBase].GetXZPosition();

					a = segment.SqrDistanceTo(cutoffPos);
					b = otherSegment.SqrDistanceTo(cutoffPos);

					if (a < b)
					{
						bases[0] = ManagerSingleton<BallGameModel>.Instance.Bases[(int)eBaseType.ke_HomePlate].GetXZPosition();
						bases[1] = segment;
					}
					else
					{
						bases[0] = ManagerSingleton<BallGameModel>.Instance.Bases[(int)eBaseType.ke_HomePlate].GetXZPosition();
						bases[1] = otherSegment;
					}
					break;

				// Any other value logs an error and leaves both endpoints at the zero vector.
				default:
					Debug.LogError("Cutoff encountered an invalid base type");
					break;
			}

			return bases;
		}
	}
}
