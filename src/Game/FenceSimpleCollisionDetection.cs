using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Finds where a ball's path crosses the outfield wall, seen from above. The wall runs around
    /// home plate (the origin), so Init takes the ground points of the wall collider's mesh,
    /// merges the points that fall on the same ground spot (keeping the greatest height, the top
    /// of the wall), orders them by their direction from home plate and joins each to the next
    /// (and the last to the first where the fence goes round home plate): the wall's outline as
    /// ground segments carrying the wall height at each end.
    /// </summary>
    public class FenceSimpleCollisionDetection : MonoBehaviour
    {
        /// <summary>
        /// Ground points closer than this are the same point of the outline.
        /// </summary>
        private const float kWeldDistance = 0.001f;

        private readonly List<LineSegment> _segments = new List<LineSegment>();

        public void Init()
        {
            _segments.Clear();

            Mesh mesh = null;
            MeshCollider meshCollider = GetComponent<MeshCollider>();
            if (meshCollider != null)
            {
                mesh = meshCollider.sharedMesh;
            }
            if (mesh == null)
            {
                MeshFilter meshFilter = GetComponent<MeshFilter>();
                if (meshFilter != null)
                {
                    mesh = meshFilter.sharedMesh;
                }
            }
            if (mesh == null)
            {
                Debug.LogError(name + ": no wall mesh to build the fence outline from");
                return;
            }

            // Ground spot -> greatest height seen there.
            Dictionary<(float, float), float> heights = new Dictionary<(float, float), float>();
            foreach (Vector3 vertex in mesh.vertices)
            {
                Vector3 world = transform.TransformPoint(vertex);
                Vector2 ground = Weld(new Vector2(world.x, world.z));
                var key = (ground.x, ground.y);
                float known;
                heights[key] = heights.TryGetValue(key, out known) ? Mathf.Max(known, world.y) : world.y;
            }

            List<(float, float)> points = new List<(float, float)>(heights.Keys);
            points.Sort((a, b) => Mathf.Atan2(a.Item2, a.Item1).CompareTo(Mathf.Atan2(b.Item2, b.Item1)));
            for (int i = 0; i + 1 < points.Count; ++i)
            {
                Vector2 start = new Vector2(points[i].Item1, points[i].Item2);
                Vector2 end = new Vector2(points[i + 1].Item1, points[i + 1].Item2);
                _segments.Add(new LineSegment(start, end, new float[] { heights[points[i]], heights[points[i + 1]] }));
            }

            // A fence round the whole field (the foul-ground fences and the backstop with the
            // outfield wall) closes from its last point back to its first; an outline that leaves
            // half a turn or more open round home plate is the outfield wall alone.
            if (points.Count > 2)
            {
                var first = points[0];
                var last = points[points.Count - 1];
                if (Mathf.Atan2(first.Item2, first.Item1) + 2.0f * Mathf.PI - Mathf.Atan2(last.Item2, last.Item1) < Mathf.PI)
                {
                    _segments.Add(new LineSegment(new Vector2(last.Item1, last.Item2), new Vector2(first.Item1, first.Item2), new float[] { heights[last], heights[first] }));
                }
            }
        }

        /// <summary>
        /// The first crossing of the wall by the trajectory (which starts at start) within its first
        /// duration seconds: its time on the trajectory, the wall normal pointing out of the field,
        /// the wall height there and the wall segment. Null when it does not cross.
        /// crossingFence is the wall segment the straight line from start to end crosses nearest
        /// start (null when it crosses none). Thrown and batted balls are tested alike.
        /// </summary>
        public TimeNormalCollision CrossTheFence(Vector2 start, Vector2 end, float duration, ITrajectory trajectory, bool trajectoryForThrow, out LineSegment crossingFence)
        {
            crossingFence = null;
            float nearestAlong = float.PositiveInfinity;

            TimeNormalCollision collision = null;
            for (int i = 0; i < _segments.Count; ++i)
            {
                LineSegment segment = _segments[i];
                Vector2 edgeStart = segment.Vertices2D[0];
                Vector2 edge = segment.Vertices2D[1] - edgeStart;

                // The straight line from start to end.
                Vector2 point;
                float along, onEdge;
                if (VectorTools.LinesIntersect(start, end - start, edgeStart, edge, out point, out along, out onEdge) &&
                    along >= 0.0f && along <= 1.0f && onEdge >= 0.0f && onEdge <= 1.0f && along < nearestAlong)
                {
                    nearestAlong = along;
                    crossingFence = segment;
                }

                // The trajectory itself.
                float time1, time2;
                uint count = MeshEdgesUtils.GetTimeTrajectoryIntersectWithLine(start, trajectory, edgeStart, segment.Vertices2D[1], out time1, out time2);
                for (uint c = 0; c < count; ++c)
                {
                    float time = c == 0 ? time1 : time2;
                    if (time > duration || (collision != null && time >= collision.Time))
                    {
                        continue;
                    }

                    Vector2 position = trajectory.GetPosition2D(time);
                    float ratio = Vector2.Dot(position - edgeStart, edge) / edge.sqrMagnitude;
                    if (ratio < 0.0f || ratio > 1.0f)
                    {
                        continue;
                    }

                    Vector2 normal = new Vector2(-edge.y, edge.x).normalized;
                    if (Vector2.Dot(normal, start - edgeStart) > 0.0f)
                    {
                        normal = -normal;
                    }
                    float height = Mathf.Lerp(segment.Vertices[0].y, segment.Vertices[1].y, ratio);
                    collision = new TimeNormalCollision(time, normal, height, segment);
                }
            }

            return collision;
        }

        private static Vector2 Weld(Vector2 point)
        {
            return new Vector2(Mathf.Round(point.x / kWeldDistance) * kWeldDistance, Mathf.Round(point.y / kWeldDistance) * kWeldDistance);
        }
    }
}
