using UnityEngine;

namespace Game
{
	/// <summary>
	/// 2D helpers for placing screen-space markers.
	/// </summary>
	public static class VectorTools
	{
		/// <summary>
		/// Drops z: the x and y of a screen position.
		/// </summary>
		public static Vector2 Vector3ToXYVector2(Vector3 vector)
		{
			return new Vector2(vector.x, vector.y);
		}

		/// <summary>
		/// Angle of the direction in degrees, counter-clockwise from the +x axis, in [0, 360).
		/// </summary>
		public static float GetAbsoluteAngle(Vector2 direction)
		{
			float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
			return angle < 0.0f ? angle + 360.0f : angle;
		}

		/// <summary>
		/// Finds where the segment from start to end crosses the rectangle whose corners are given
		/// in order around it (corner1 to corner2 to corner3 to corner4 and back). When several
		/// edges are crossed, the crossing nearest to start is kept. Returns false, with the
		/// intersection left at start, when the segment crosses no edge.
		/// </summary>
		public static bool RectangleLineSegmentIntersect(Vector2 start, Vector2 end, Vector2 corner1, Vector2 corner2, Vector2 corner3, Vector2 corner4, out Vector2 intersection)
		{
			Vector2[] corners = { corner1, corner2, corner3, corner4 };
			bool found = false;
			float bestT = float.MaxValue;
			intersection = start;

			for (int i = 0; i < corners.Length; ++i)
			{
				float t;
				if (SegmentIntersect(start, end, corners[i], corners[(i + 1) % corners.Length], out t) && t < bestT)
				{
					bestT = t;
					intersection = start + (end - start) * t;
					found = true;
				}
			}
			return found;
		}

		/// <summary>
		/// Segments p1-p2 and q1-q2 cross when both parameters lie in [0, 1]; t is the position
		/// of the crossing along p1-p2. Parallel segments never cross.
		/// </summary>
		private static bool SegmentIntersect(Vector2 p1, Vector2 p2, Vector2 q1, Vector2 q2, out float t)
		{
			Vector2 r = p2 - p1;
			Vector2 s = q2 - q1;
			float denominator = r.x * s.y - r.y * s.x;
			t = 0.0f;

			if (Mathf.Approximately(denominator, 0.0f))
			{
				return false;
			}

			Vector2 qp = q1 - p1;
			t = (qp.x * s.y - qp.y * s.x) / denominator;
			float u = (qp.x * r.y - qp.y * r.x) / denominator;
			return t >= 0.0f && t <= 1.0f && u >= 0.0f && u <= 1.0f;
		}
	}
}
