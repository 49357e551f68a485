// Stands in for UnityEngine's Camera: settings and a real perspective projection from its transform; no rendering.
using System;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2 }

    public class Camera : Behaviour
    {
        private static Camera s_rendered;

        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        /// <summary>Viewport rect, normalised to the screen.</summary>
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public int cullingMask = -1;
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;

        /// <summary>The first enabled camera on an active GameObject tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.gameObject.activeInHierarchy && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
            set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }

        public float aspect => pixelRect.width / pixelRect.height;

        private Vector3 m_lastPosition, m_velocity;
        private int m_lastFrame = -1;

        /// <summary>World-space speed from the move since the previous frame (when it was asked for then too).</summary>
        public Vector3 velocity
        {
            get
            {
                if (m_lastFrame != Time.frameCount)
                {
                    bool consecutive = m_lastFrame == Time.frameCount - 1 && Time.deltaTime > 0f;
                    m_velocity = consecutive ? (transform.position - m_lastPosition) / Time.deltaTime : Vector3.zero;
                    m_lastPosition = transform.position;
                    m_lastFrame = Time.frameCount;
                }
                return m_velocity;
            }
        }

        /// <summary>Nothing is drawn; Texture2D.ReadPixels takes the colour of the camera rendered last.</summary>
        public void Render() => s_rendered = this;

        /// <summary>The colour ReadPixels reads: the last rendered camera's background, mid grey if that is black.</summary>
        internal static Color RenderedColor()
        {
            Camera camera = s_rendered != null ? s_rendered : main;
            Color c = camera != null ? camera.backgroundColor : Color.black;
            return c.r + c.g + c.b < 0.01f ? new Color(0.5f, 0.5f, 0.5f, 1f) : new Color(c.r, c.g, c.b, 1f);
        }

        // half the view height at distance 1
        private float TanHalfFov => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = TanHalfFov * local.z;
            return new Vector3(0.5f + local.x / (2f * h * aspect), 0.5f + local.y / (2f * h), local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = TanHalfFov * position.z;
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewport(position));

        /// <summary>A ray from the near plane through the viewport point, away from the camera.</summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, origin - transform.position);
        }

        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewport(position));

        private Vector3 ScreenToViewport(Vector3 p)
        {
            Rect r = pixelRect;
            return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z);
        }
    }
}
