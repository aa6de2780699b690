/*
 * Hit calculation contract with chained signatures: the HitQuality from GetHitQuality is an input
 * to GetHitType, and both results feed GetHitVelocity, which also returns two angles through out
 * parameters.
 */
using UnityEngine;
namespace Game
{
	public interface IHitCalculator
	{
		eHitType GetHitType(BattingStats battingStats, HitQuality hitQuality, Runner runner);

		HitQuality GetHitQuality(Baseball ball, Runner runner, Vector2 swingVector, Vector2 contactPoint, Vector2 batBegin, Vector2 batEnd);

		Vector3 GetHitVelocity(Baseball ball, Runner runner, Vector2 batBegin, Vector2 batEnd, HitQuality hitQuality, eHitType hitType, HitDirection aimedDirection, out float horizontalAngel, out float verticalAngle, BatHitInfo info);
	}
}
