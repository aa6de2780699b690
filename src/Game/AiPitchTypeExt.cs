/*
 * Classifies AI pitch kinds by lateral break and speed class, maps a break or speed class back to
 * candidate pitch lists, and reads per-break distance limits from the game model's AI pitcher
 * constants. Forward maps return None for any unlisted pitch. Reverse maps build a new list on
 * every call, so callers may modify it, and fall back to a one-item Sinker list. The reverse break
 * map gives one shared list for all three sided breaks, so it is not an exact inverse of
 * GetCurveType: Cutter maps to GloveSideLight, yet the ThrowingSide list also holds Cutter.
 */
using System.Collections.Generic;

namespace Game
{
	public static class AiPitchTypeExt
	{
		public static eCurveType GetCurveType(this eAiPitchType pitchType)
		{
			// Splitter and both knuckleballs count as straight (None); only Slider gets the heavy
			// glove-side break.
			switch (pitchType)
			{
				case eAiPitchType.FourSeamFastBall:
				case eAiPitchType.Changeup:
				case eAiPitchType.Sinker:
				case eAiPitchType.SlowKnuckleball:
				case eAiPitchType.MediumKnuckleball:
				case eAiPitchType.Splitter:
					return eCurveType.None;
				case eAiPitchType.Cutter:
				case eAiPitchType.Curveball:
					return eCurveType.GloveSideLight;
				case eAiPitchType.Slider:
					return eCurveType.GloveSideHeavy;
				case eAiPitchType.TwoSeamFastBall:
					return eCurveType.ThrowingSide;
				default:
					return eCurveType.None;
			}
		}

		public static PitchSpeedType GetSpeedType(this eAiPitchType pitchType)
		{
			// Each pitch listed here falls in one speed class, and the groups match the lists
			// GetPitchTypes(PitchSpeedType) returns; an unlisted value yields None.
			switch (pitchType)
			{
				case eAiPitchType.FourSeamFastBall:
				case eAiPitchType.TwoSeamFastBall:
				case eAiPitchType.Cutter:
				case eAiPitchType.Sinker:
					return PitchSpeedType.Fast;
				case eAiPitchType.Changeup:
				case eAiPitchType.Slider:
				case eAiPitchType.Curveball:
				case eAiPitchType.MediumKnuckleball:
				case eAiPitchType.Splitter:
					return PitchSpeedType.Medium;
				case eAiPitchType.SlowKnuckleball:
					return PitchSpeedType.Slow;
				default:
					return PitchSpeedType.None;
			}
		}

		public static List<eAiPitchType> GetPitchTypes(this PitchSpeedType speedType)
		{
			List<eAiPitchType> types = new List<eAiPitchType>();
			// PitchSpeedType.None or any other unlisted value reaches default and yields just
			// Sinker, so the returned list is never empty.
			switch (speedType)
			{
				case PitchSpeedType.Fast:
					types.Add(eAiPitchType.FourSeamFastBall);
					types.Add(eAiPitchType.TwoSeamFastBall);
					types.Add(eAiPitchType.Cutter);
					types.Add(eAiPitchType.Sinker);
					break;
				case PitchSpeedType.Medium:
					types.Add(eAiPitchType.Changeup);
					types.Add(eAiPitchType.Slider);
					types.Add(eAiPitchType.Splitter);
					types.Add(eAiPitchType.MediumKnuckleball);
					types.Add(eAiPitchType.Curveball);
					break;
				case PitchSpeedType.Slow:
					types.Add(eAiPitchType.SlowKnuckleball);
					break;
				default:
					types.Add(eAiPitchType.Sinker);
					break;
			}
			return types;
		}

		public static List<eAiPitchType> GetPitchTypes(this eCurveType curveType)
		{
			List<eAiPitchType> types = new List<eAiPitchType>();
			// None lists the same six straight pitches that GetCurveType maps to None, in a
			// different order.
			switch (curveType)
			{
				case eCurveType.None:
					types.Add(eAiPitchType.FourSeamFastBall);
					types.Add(eAiPitchType.Changeup);
					types.Add(eAiPitchType.SlowKnuckleball);
					types.Add(eAiPitchType.MediumKnuckleball);
					types.Add(eAiPitchType.Sinker);
					types.Add(eAiPitchType.Splitter);
					break;
				case eCurveType.ThrowingSide:
				case eCurveType.GloveSideLight:
				case eCurveType.GloveSideHeavy:
					types.Add(eAiPitchType.Curveball);
					types.Add(eAiPitchType.Cutter);
					types.Add(eAiPitchType.Slider);
					types.Add(eAiPitchType.TwoSeamFastBall);
					break;
				default:
					types.Add(eAiPitchType.Sinker);
					break;
			}
			return types;
		}

		public static float GetMaxOutsideStrikeZoneTargetDistance(this eCurveType curveType)
		{
			// The constants object is fetched from the model on every call, so no value is held
			// between calls; an unlisted break returns 0.
			AIPitcherConstants aiPitcherConstants = ManagerSingleton<BallGameModel>.Instance.AiPitcherConstants;
			switch (curveType)
			{
				case eCurveType.None:
					return aiPitcherConstants.NoCurveOutsideZoneMaxDist;
				case eCurveType.ThrowingSide:
					return aiPitcherConstants.ThrowSideCurveOutsideZoneMaxDist;
				case eCurveType.GloveSideLight:
					return aiPitcherConstants.GloveSideLightCurveOutsideZoneMaxDist;
				case eCurveType.GloveSideHeavy:
					return aiPitcherConstants.GloveSideHeavyCurveOutsideZoneMaxDist;
				default:
					return 0f;
			}
		}

		public static float GetMinCurveDistance(this eCurveType curveType)
		{
			AIPitcherConstants aiPitcherConstants = ManagerSingleton<BallGameModel>.Instance.AiPitcherConstants;
			// A straight pitch has no minimum break, so None returns 0 just like the default case.
			switch (curveType)
			{
				case eCurveType.None:
					return 0f;
				case eCurveType.ThrowingSide:
					return aiPitcherConstants.ThrowSideCurveMinCurveDist;
				case eCurveType.GloveSideLight:
					return aiPitcherConstants.GloveSideLightCurveMinCurveDist;
				case eCurveType.GloveSideHeavy:
					return aiPitcherConstants.GloveSideHeavyCurveMinCurveDist;
				default:
					return 0f;
			}
		}
	}
}
