// Stand-in for UnityEngine.Camera (engine): a view of the scene. Nothing is drawn; the settings are held,
// and the projections between world, viewport and screen are computed from the camera's position and
// rotation, its field of view (or orthographic size) and its pixel rectangle on the Screen. Each frame an
// enabled camera "renders" (draws nothing): the scripts on its object get OnPreRender and OnPostRender.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;

        /// <summary>The part of the screen (or target texture) drawn to, in 0..1 viewport units.</summary>
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public RenderTexture targetTexture { get; set; }

        private float TargetWidth => targetTexture != null ? targetTexture.width : Screen.width;
        private float TargetHeight => targetTexture != null ? targetTexture.height : Screen.height;

        public Rect pixelRect => new Rect(rect.x * TargetWidth, rect.y * TargetHeight, rect.width * TargetWidth, rect.height * TargetHeight);

        public int pixelWidth => (int)pixelRect.width;

        public int pixelHeight => (int)pixelRect.height;

        public float aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;

        // ---- the cameras of the scene ----

        /// <summary>The first enabled camera tagged "MainCamera" in the scene.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras)
                    if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>Only set while a camera renders, which never happens here.</summary>
        public static Camera current => null;

        /// <summary>The enabled cameras of active objects in the scene.</summary>
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> result = new List<Camera>();
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                    if (((Camera)o).enabled) result.Add((Camera)o);
                return result.ToArray();
            }
        }

        /// <summary>Nothing is drawn.</summary>
        public void Render() { }

        internal override void OnComponentAdded()
        {
            base.OnComponentAdded();
            // a prefab's camera never renders; its clones register when they are made
            if (!EngineLoop.IsAsset(m_GameObject)) EngineLoop.RegisterEngineBehaviour(this);
        }

        /// <summary>The frame's render of an enabled camera: its object's scripts hear of it.</summary>
        internal override void OnEngineUpdate()
        {
            EngineLoop.SendTo(m_GameObject, "OnPreRender");
            if (m_Enabled) EngineLoop.SendTo(m_GameObject, "OnPostRender");
        }

        // ---- projections ----

        private Vector3 CameraToWorld(Vector3 local) => transform.position + transform.rotation * local;

        private Vector3 WorldToCamera(Vector3 world) => Quaternion.Inverse(transform.rotation) * (world - transform.position);

        private float HalfHeightAt(float distance)
            => orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        /// <summary>x, y in 0..1 across the camera's view, z the distance in front of the camera.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfH = HalfHeightAt(position.z);
            float halfW = halfH * aspect;
            return CameraToWorld(new Vector3((position.x * 2f - 1f) * halfW, (position.y * 2f - 1f) * halfH, position.z));
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = WorldToCamera(position);
            float halfH = HalfHeightAt(local.z);
            float halfW = halfH * aspect;
            if (halfH == 0f || halfW == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3((local.x / halfW + 1f) * 0.5f, (local.y / halfH + 1f) * 0.5f, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.width != 0f ? (position.x - r.x) / r.width : 0f, r.height != 0f ? (position.y - r.y) / r.height : 0f, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));

        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));

        /// <summary>A ray from the near plane through the viewport point.</summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 direction = orthographic ? transform.forward : (near - transform.position).normalized;
            return new Ray(near, direction);
        }

        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));
    }
}
