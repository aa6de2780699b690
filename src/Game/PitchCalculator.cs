/*
 * A scene singleton that holds the serialized pitch constants, builds PitchData from a pitcher's
 * stats, handedness and stamina, and works out when a drop pitch should begin to fall.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
    public class PitchCalculator : ManagerSingleton<PitchCalculator>
    {
        [SerializeField]
        private PitchConstants _pitchConstants;

		public PitchConstants PitchConstants
		{
			get { return _pitchConstants; }
		}
		
		public PitchData GetRandomPitch(PitchSpeedType type ,Fielder pitcher)
		{
			PitchingStats pitchingStats = pitcher.PlayerData.PitchingStats;
			return new PitchData(type, pitcher.RightHanded, pitcher.GamePlayerData.Stamina, pitchingStats, _pitchConstants);
		}
		
		public float CalculateDropPitchStartTime(Vector3 start, Vector3 ballVelocity)
		{
			// Decide target for drop pitch in ground
			float random = ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextFloat();
			// The target is drawn uniformly between the two drop-pitch range limits.
			float targetY = (_pitchConstants.DropPitchTargetRangeMin +
				(_pitchConstants.DropPitchTargetRangeMax - _pitchConstants.DropPitchTargetRangeMin) * random);
			
			float accel = _pitchConstants.DropPitchDownwardAcceleration;
			
			// Get time until pitch hits ground
			float t1 = Mathf.Sqrt(2.0f * -start.y / accel);
			
			// Get time from pitching plate until drop pitch
			float speed = ballVelocity.ToVector2XZ().magnitude;
			float t2 = targetY / speed;
			
			// Offset by time dropping pitch
			float initialY = ballVelocity.magnitude * t1 + 0.5f * _pitchConstants.DropPitchDownwardAcceleration * t1 * t1;
			
			// holdZ is the horizontal distance covered during t1. Its gap to initialY, divided by
			// the horizontal speed, becomes a time that is taken off t2.
			float holdZ = t1 * speed;
			
			float offsetZ = holdZ - initialY;
			
			float dropTime = offsetZ / speed;
			
			t2 = t2 - dropTime;
			
			return t2;
		}
    }
}
