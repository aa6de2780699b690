// Stand-in for UnityEngine.GeometryUtility (engine): frustum planes of a camera and the box-in-frustum
// test, computed from the camera's position, rotation and projection (planes face inward).
namespace UnityEngine
{
    public sealed class GeometryUtility
    {
        /// <summary>Left, right, bottom, top, near, far.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Transform t = camera.transform;
            Vector3 pos = t.position, fwd = t.forward, right = t.right, up = t.up;
            float near = camera.nearClipPlane, far = camera.farClipPlane;
            Plane[] planes = new Plane[6];
            if (camera.orthographic)
            {
                float h = camera.orthographicSize, w = h * camera.aspect;
                planes[0] = new Plane(right, pos - right * w);
                planes[1] = new Plane(-right, pos + right * w);
                planes[2] = new Plane(up, pos - up * h);
                planes[3] = new Plane(-up, pos + up * h);
            }
            else
            {
                // each side plane goes through the camera and an edge of the far rectangle
                Vector3 c = camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, far));
                Vector3 l = camera.ViewportToWorldPoint(new Vector3(0f, 0.5f, far)) - c;
                Vector3 r = camera.ViewportToWorldPoint(new Vector3(1f, 0.5f, far)) - c;
                Vector3 b = camera.ViewportToWorldPoint(new Vector3(0.5f, 0f, far)) - c;
                Vector3 tp = camera.ViewportToWorldPoint(new Vector3(0.5f, 1f, far)) - c;
                planes[0] = new Plane(Vector3.Cross(c + l - pos, up).normalized * -1f, pos);
                planes[1] = new Plane(Vector3.Cross(up, c + r - pos).normalized * -1f, pos);
                planes[2] = new Plane(Vector3.Cross(right, c + b - pos).normalized * -1f, pos);
                planes[3] = new Plane(Vector3.Cross(c + tp - pos, right).normalized * -1f, pos);
            }
            planes[4] = new Plane(fwd, pos + fwd * near);
            planes[5] = new Plane(-fwd, pos + fwd * far);
            return planes;
        }

        /// <summary>True when the box is inside or crosses every plane.</summary>
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 center = bounds.center, extents = bounds.extents;
            foreach (Plane p in planes)
            {
                Vector3 n = p.normal;
                float radius = extents.x * Mathf.Abs(n.x) + extents.y * Mathf.Abs(n.y) + extents.z * Mathf.Abs(n.z);
                if (p.GetDistanceToPoint(center) + radius < 0f) return false;
            }
            return true;
        }
    }
}
