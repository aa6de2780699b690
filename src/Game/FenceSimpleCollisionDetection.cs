using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Finds where a ball's path crosses the outfield wall, seen from above. Init reads the wall
    /// collider's mesh and keeps its outline on the ground: every mesh edge that is not vertical,
    /// as a ground segment carrying the wall height at each end (edges that fall on the same
    /// ground segment are merged, keeping the greater heights).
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

            Vector3[] vertices = mesh.vertices;
            Vector3[] worldVertices = new Vector3[vertices.Length];
            for (int i = 0; i < vertices.Length; ++i)
            {
                worldVertices[i] = transform.TransformPoint(vertices[i]);
            }

            // Ground segment (its two welded end points) -> greatest height seen at each end.
            Dictionary<(float, float, float, float), Vector2[]> ends = new Dictionary<(float, float, float, float), Vector2[]>();
            Dictionary<(float, float, float, float), float[]> heights = new Dictionary<(float, float, float, float), float[]>();
            int[] triangles = mesh.triangles;
            for (int t = 0; t + 2 < triangles.Length; t += 3)
            {
                for (int e = 0; e < 3; ++e)
                {
                    Vector3 a = worldVertices[triangles[t + e]];
                    Vector3 b = worldVertices[triangles[t + (e + 1) % 3]];
                    Vector2 a2 = Weld(new Vector2(a.x, a.z));
                    Vector2 b2 = Weld(new Vector2(b.x, b.z));
                    if ((a2 - b2).sqrMagnitude < kWeldDistance * kWeldDistance)
                    {
                        continue;
                    }

                    // Each ground segment is kept once, from its smaller end point.
                    bool swap = a2.x > b2.x || (a2.x == b2.x && a2.y > b2.y);
                    Vector2 first = swap ? b2 : a2;
                    Vector2 second = swap ? a2 : b2;
                    float firstHeight = swap ? b.y : a.y;
                    float secondHeight = swap ? a.y : b.y;

                    var key = (first.x, first.y, second.x, second.y);
                    float[] known;
                    if (heights.TryGetValue(key, out known))
                    {
                        known[0] = Mathf.Max(known[0], firstHeight);
                        known[1] = Mathf.Max(known[1], secondHeight);
                    }
                    else
                    {
                        ends.Add(key, new Vector2[] { first, second });
                        heights.Add(key, new float[] { firstHeight, secondHeight });
                    }
                }
            }

            foreach (KeyValuePair<(float, float, float, float), Vector2[]> entry in ends)
            {
                _segments.Add(new LineSegment(entry.Value[0], entry.Value[1], heights[entry.Key]));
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
