using UnityEngine;

namespace Game
{
	/// <summary>
	/// The running state while a BaseballTrajectory is built piece by piece: where and when the
	/// next piece starts, with what velocity, the restitutions of the last surface touched, and
	/// the fence event found for the piece being built.
	/// </summary>
	public class TrajectoryCalculationContext
	{
		public TrajectoryCalculationContext(Vector3 startPosition, Vector3 startVelocity, float startTime, float gravity,
			float hRestitution, float vRestitution, float rollDeceleration, BallPhysicsContext ballPhysicContext,
			Vector3 offsetVelocity, bool trajectoryForThrow)
		{
			StartPosition = startPosition;
			StartVelocity = startVelocity;
			StartTime = startTime;
			Gravity = gravity;
			HRestitution = hRestitution;
			VRestitution = vRestitution;
			RollDeceleration = rollDeceleration;
			this.ballPhysicContext = ballPhysicContext;
			OffsetVelocity = offsetVelocity;
			TrajectoryForThrow = trajectoryForThrow;
		}

		public BallPhysicsContext ballPhysicContext;

		public Vector3 StartPosition { get; set; }

		public Vector3 StartVelocity { get; set; }

		/// <summary>
		/// Absolute time at which the next piece starts.
		/// </summary>
		public float StartTime { get; set; }

		public float Gravity { get; private set; }

		public float HRestitution { get; set; }

		public float VRestitution { get; set; }

		public float RollDeceleration { get; private set; }

		public Vector3 OffsetVelocity { get; private set; }

		public bool TrajectoryForThrow { get; private set; }

		/// <summary>
		/// The fence crossing found for the piece being built, or null.
		/// </summary>
		public FenceEvent FenceEvent { get; set; }

		public bool FenceValid { get { return FenceEvent != null; } }

		/// <summary>
		/// Absolute time of the fence event; only meaningful while FenceValid.
		/// </summary>
		public float FenceTime { get { return FenceEvent.Time; } }

		/// <summary>
		/// The start position brought down to the ground.
		/// </summary>
		public Vector3 StartPositionGround { get { return new Vector3(StartPosition.x, 0.0f, StartPosition.z); } }

		public Vector2 StartHorizontalVelocity { get { return new Vector2(StartVelocity.x, StartVelocity.z); } }
	}
}
