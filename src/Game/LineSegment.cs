using UnityEngine;

namespace Game
{
	/// <summary>
	/// A straight piece of line between two points of the ground plane. Each end may carry a
	/// height (a fence edge does), which Vertices gives back as the y of the 3D points.
	/// </summary>
	public class LineSegment
	{
		public LineSegment(Vector2 start, Vector2 end)
			: this(start, end, new float[2])
		{
		}

		/// <summary>
		/// heights holds the height of the start and of the end.
		/// </summary>
		public LineSegment(Vector2 start, Vector2 end, float[] heights)
		{
			Vertices2D = new Vector2[] { start, end };
			Vertices = new Vector3[]
			{
				new Vector3(start.x, heights[0], start.y),
				new Vector3(end.x, heights[1], end.y)
			};
		}

		/// <summary>
		/// Start and end on the ground plane (x, z).
		/// </summary>
		public Vector2[] Vertices2D { get; private set; }

		/// <summary>
		/// Start and end in 3D, with their heights.
		/// </summary>
		public Vector3[] Vertices { get; private set; }

		/// <summary>
		/// The point of the segment nearest to the given point. A segment shorter than precision
		/// is treated as its start point.
		/// </summary>
		public Vector2 ClosestPoint(Vector2 point, float precision)
		{
			Vector2 start = Vertices2D[0];
			Vector2 direction = Vertices2D[1] - start;
			float sqrLength = direction.sqrMagnitude;
			if (sqrLength <= precision * precision)
			{
				return start;
			}

			float t = Vector2.Dot(point - start, direction) / sqrLength;
			t = Mathf.Clamp01(t);
			return start + direction * t;
		}

		/// <summary>
		/// Squared distance from the point to the nearest point of the segment.
		/// </summary>
		public float SqrDistanceToClosestPoint(Vector2 point, float precision)
		{
			return (point - ClosestPoint(point, precision)).sqrMagnitude;
		}
	}
}
