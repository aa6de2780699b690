using System;
using GameFramework;
using UnityEngine;

namespace Game
{
	[Serializable]
	public class AiPitchData : PitchData
	{
		/// <summary>
		/// Picks a target and a pitcher rubber offset at construction; with straight pitching
		/// forced, both are replaced by the strike-zone centre and zero.
		/// </summary>
		public AiPitchData(PitchData pitch, eAiPitchType pitchType, bool inStrikeZone,
			eHandedness pitcherHandedness, eZoneDifficulty zoneDifficulty,
			ePitchSide side, bool doubleCurve) : base(pitch)
		{
			DoubleCurve = doubleCurve;
			PitchTarget = ComputePitchTarget(inStrikeZone, pitcherHandedness, zoneDifficulty, side);
			PitcherTargetOffset = ComputePitcherOffset(PitchTarget, pitchType.GetCurveType(), pitcherHandedness);
			if (ManagerSingleton<BallGameModel>.Instance.AlwaysPitchStraight)
			{
				// No batter and no strike zone so just aim for where the strike zone should be
				BoxCollider strikeZone = ManagerSingleton<BallGameModel>.Instance.StrikeZoneCollider;
				PitchTarget = strikeZone.transform.position.ToVector2XZ();
				PitcherTargetOffset = 0.0f;
			}
		}

		public Vector2 PitchTarget { get; private set; }
		public float PitcherTargetOffset { get; private set; }
		public bool DoubleCurve { get; private set; }

		/// <summary>
		/// Returns [min, max] distance from zone centre. In zone: easy is 0 to totalWidth minus the
		/// hard band, hard is that band up to the edge. Out of zone: hard is the first band past
		/// the edge, easy lies beyond it.
		/// </summary>
		public static float[] GetZoneLimits(float strikeZoneHalfWidth, bool inStrikeZone, eZoneDifficulty zoneDifficulty)
		{
			var constants = ManagerSingleton<BallGameModel>.Instance.AiPitcherConstants;
			float batterHalfWidth = ManagerSingleton<BallGameModel>.Instance.Baseball.BattingViewRadius;
			var totalWidth = strikeZoneHalfWidth + batterHalfWidth;

			float[] zoneLimits = new float[2];

			if(inStrikeZone)
			{
				if(zoneDifficulty == eZoneDifficulty.Easy)
				{
					zoneLimits[0] = 0.0f;
					zoneLimits[1] = totalWidth - constants.PitchTargetInZoneHardZoneWidth;
				}
				else
				{
					zoneLimits[0] = totalWidth - constants.PitchTargetInZoneHardZoneWidth;
					zoneLimits[1] = totalWidth;
				}
			}
			else
			{
				if(zoneDifficulty == eZoneDifficulty.Easy)
				{
					zoneLimits[0] = totalWidth + constants.PitchTargetOutZoneHardZoneWidth;
					// With totalWidth 0.5, out-hard 0.1 and out-easy 0.2, easy balls land between
					// 0.6 and 0.8.
					zoneLimits[1] = zoneLimits[0] + constants.PitchTargetOutZoneEasyZoneWidth;
				}
				else
				{
					zoneLimits[0] = totalWidth;
					zoneLimits[1] = totalWidth + constants.PitchTargetOutZoneHardZoneWidth;
				}
			}

			return zoneLimits;
		}

		private Vector2 ComputePitchTarget(bool inStrikeZone, eHandedness pitcherHandedness, eZoneDifficulty zoneDifficulty, ePitchSide pitchSide)
		{
			BoxCollider strikeZone = ManagerSingleton<BallGameModel>.Instance.StrikeZoneCollider;
			Vector2 zoneCenter = strikeZone.transform.TransformPoint(strikeZone.center + Vector3.forward * (strikeZone.size.z * 0.5f)).ToVector2XZ();
			Vector2 zoneRight = strikeZone.transform.right.ToVector2XZ();
			float zoneHalfWidth = strikeZone.size.x * 0.5f;
			float batterHalfWidth = ManagerSingleton<BallGameModel>.Instance.Baseball.BattingViewRadius;

			// Arm side is +1 along the zone's right axis; the opposite side for a right-hander or
			// the same side for a left-hander flips it to -1.
			int pitchSideDir = 1;  // arm side, default
			float[] zoneLimits = GetZoneLimits(zoneHalfWidth, inStrikeZone, zoneDifficulty);

			// factor in handiness (for AI. It turns out that the user selects Right/Left/Arm/Glove side in the UI, not Inside/Outside, funny...)
			if ((pitchSide == ePitchSide.Opposite && pitcherHandedness == eHandedness.Right) ||
				(pitchSide == ePitchSide.PitcherSide && pitcherHandedness == eHandedness.Left))
			{
				pitchSideDir = -1;
			}

			// Pitch's target is a field-handiness direction and distance (range) from the strike zone center.
			// We want to pick a distance the will determine whether the pitch is in the strike zone or not and how hard/easy to hit.
			// Assumption: strike zone x = 0;
			float distanceLimit = UnityEngine.Random.Range(zoneLimits[0], zoneLimits[1]);

			// The limits already include the batter half-width, so the distance is used as is.
			Vector2 pitchTarget = zoneCenter + (zoneRight * pitchSideDir * distanceLimit);
			return pitchTarget;
		}

		private float ComputePitcherOffset(Vector2 target, eCurveType curveType, eHandedness pitcherHandedness)
		{
			// What part of the strike zone is the pitch going towards (-1 = left, 1 = right)?
			float targetRatio = BallController.GetBestRubberRatioForTarget(target);
			// How far would pitcher need to move for this curve?
			float curveDistance = curveType.GetMinCurveDistance();
			// Whats the pitcher's auto-aim width, in meters?
			float pitcherWidth = ManagerSingleton<PitchCalculator>.Instance.PitchConstants.PitcherAutoAimWidthInches * ConversionUtils.kInchToMeter;
			// How far can pitcher move in either direction?
			float maxPitcherMove = ManagerSingleton<BallGameModel>.Instance.FielderConstants.PitcherMaxMoveDistance * 2.0f;
			// How far, in -1 to 1 ratio, can the pitcher move for this curve?
			float curveRatio = curveDistance / (pitcherWidth * maxPitcherMove);

			// Determine which direction the pitcher is allowed to move based on hand by default.
			// Exceptions are optimal aim for points on stike zone and if the pitcher will not be able to move enough to
			// complete the effect of the curve in the chosen direction.
			float minPitcherRatio, maxPitcherRatio;
			// Chooses a rubber ratio in -1 to 1, then scales it by the maximum move distance.
			if (curveType == eCurveType.None)
			{
				// Straights always need to aim exactly at target.
				// We can check against x=0 to see if this is a strike or ball
				minPitcherRatio = maxPitcherRatio = targetRatio;
			}
			else if ((curveType == eCurveType.GloveSideLight || curveType == eCurveType.GloveSideHeavy) && pitcherHandedness == eHandedness.Right ||
					(curveType == eCurveType.ThrowingSide && pitcherHandedness == eHandedness.Left))
			{
				// These curves require the pitcher to move left and the target is not close enough to the middle of
				// the zone, so we have to restrict moving to the right
				minPitcherRatio = -1.0f;
				// Clamped at -1 so that when the curve needs more travel than remains, the pitcher
				// is held at the far left edge.
				maxPitcherRatio = Mathf.Max(-1.0f, targetRatio - curveRatio);
			}
			else
			{
				// Right moving curves
				minPitcherRatio = Mathf.Min(1.0f, targetRatio + curveRatio);
				maxPitcherRatio = 1.0f;
			}

			// Random position inside the allowed range; for a straight pitch min equals max so the
			// result is fixed.
			float positionRatio = UnityEngine.Random.Range(minPitcherRatio, maxPitcherRatio);
			return positionRatio * ManagerSingleton<BallGameModel>.Instance.FielderConstants.PitcherMaxMoveDistance;
		}
	}
}
