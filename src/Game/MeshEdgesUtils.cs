using UnityEngine;

namespace Game
{
	/// <summary>
	/// Crossings between the ground track of a trajectory and lines or edges of the ground plane.
	/// A trajectory's ground track is start + v t + a t^2 / 2 (v and a its horizontal velocity and
	/// acceleration); a decelerating one stops where its velocity reaches zero.
	/// </summary>
	public static class MeshEdgesUtils
	{
		private const float kEpsilon = 1e-6f;

		/// <summary>
		/// Which side of the line through lineStart and lineEnd the point lies on: positive on the
		/// left (counterclockwise), negative on the right, 0 on the line.
		/// </summary>
		public static float IsLeft(Vector2 lineStart, Vector2 lineEnd, Vector2 point)
		{
			return (lineEnd.x - lineStart.x) * (point.y - lineStart.y) - (point.x - lineStart.x) * (lineEnd.y - lineStart.y);
		}

		/// <summary>
		/// Times (0 or later) at which the ground track that starts at startPosition crosses the
		/// unbounded line through lineP and lineQ. Returns how many there are (0 to 2); the
		/// earlier one is time1. Unused times are left at -1.
		/// </summary>
		public static uint GetTimeTrajectoryIntersectWithLine(Vector2 startPosition, ITrajectory trajectory, Vector2 lineP, Vector2 lineQ, out float time1, out float time2)
		{
			time1 = -1.0f;
			time2 = -1.0f;

			Vector2 line = lineQ - lineP;
			if (line.sqrMagnitude < kEpsilon)
			{
				return 0;
			}
			// Signed distance to the line, times its length: n . (p(t) - P) with n across the line.
			Vector2 normal = new Vector2(-line.y, line.x);
			float a = 0.5f * Vector2.Dot(normal, trajectory.HorizontalAcceleration);
			float b = Vector2.Dot(normal, trajectory.HorizontalVelocity);
			float c = Vector2.Dot(normal, startPosition - lineP);

			float maxTime = trajectory.IsDecelerating ? trajectory.TimeAtVelocityZero : float.PositiveInfinity;

			float root1, root2;
			uint rootCount = SolveQuadratic(a, b, c, out root1, out root2);

			uint count = 0;
			if (rootCount > 0 && root1 >= 0.0f && root1 <= maxTime)
			{
				time1 = root1;
				++count;
			}
			if (rootCount > 1 && root2 >= 0.0f && root2 <= maxTime)
			{
				if (count == 0)
				{
					time1 = root2;
				}
				else
				{
					time2 = root2;
				}
				++count;
			}
			return count;
		}

		/// <summary>
		/// First time, within the trajectory's duration (or until it stops when it has none), at
		/// which its ground track crosses the segment itself.
		/// </summary>
		public static bool Get2DIntersectionTime(Vector2 startPosition, ITrajectory trajectory, LineSegment segment, out float time, out Vector2 intersection)
		{
			time = float.PositiveInfinity;
			intersection = Vector2.zero;

			float time1, time2;
			uint count = GetTimeTrajectoryIntersectWithLine(startPosition, trajectory, segment.Vertices2D[0], segment.Vertices2D[1], out time1, out time2);

			float maxTime = trajectory.Duration >= 0.0f ? trajectory.Duration : float.PositiveInfinity;
			Vector2 start = segment.Vertices2D[0];
			Vector2 direction = segment.Vertices2D[1] - start;
			float sqrLength = direction.sqrMagnitude;

			for (uint i = 0; i < count; ++i)
			{
				float candidate = i == 0 ? time1 : time2;
				if (candidate > maxTime)
				{
					continue;
				}
				Vector2 position = trajectory.GetPosition2D(candidate);
				float along = Vector2.Dot(position - start, direction) / sqrLength;
				if (along >= 0.0f && along <= 1.0f)
				{
					time = candidate;
					intersection = position;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Real roots of a t^2 + b t + c = 0 in increasing order; a linear or constant equation when
		/// a is 0.
		/// </summary>
		private static uint SolveQuadratic(float a, float b, float c, out float root1, out float root2)
		{
			root1 = 0.0f;
			root2 = 0.0f;
			if (Mathf.Abs(a) < kEpsilon)
			{
				if (Mathf.Abs(b) < kEpsilon)
				{
					return 0;
				}
				root1 = -c / b;
				return 1;
			}

			float discriminant = b * b - 4.0f * a * c;
			if (discriminant < 0.0f)
			{
				return 0;
			}
			float root = Mathf.Sqrt(discriminant);
			float first = (-b - root) / (2.0f * a);
			float second = (-b + root) / (2.0f * a);
			root1 = Mathf.Min(first, second);
			root2 = Mathf.Max(first, second);
			return root > 0.0f ? 2u : 1u;
		}
	}
}
