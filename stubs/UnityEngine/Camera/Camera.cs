// Stand-in for the Unity engine: Camera. Keeps its settings and converts between screen, viewport and world
// space as the engine does (orthographic by default, the usual set-up of a 2D game; perspective also works).
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] private bool m_Orthographic = true;
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private float m_NearClipPlane = 0.3f;
        [SerializeField] private Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        [SerializeField] private int m_CullingMask = -1;
        [SerializeField] private float m_Depth;
        [SerializeField] private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        [SerializeField] private RenderTexture m_TargetTexture;

        /// <summary>The first enabled camera tagged MainCamera on an active object, or null.</summary>
        public static Camera main
        {
            get
            {
                return Engine.FindObjects(typeof(Camera), false).Cast<Camera>()
                    .FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera"));
            }
        }

        public bool orthographic
        {
            get { return m_Orthographic; }
            set { m_Orthographic = value; }
        }

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        public float nearClipPlane
        {
            get { return m_NearClipPlane; }
            set { m_NearClipPlane = value; }
        }

        public int cullingMask
        {
            get { return m_CullingMask; }
            set { m_CullingMask = value; }
        }

        public float depth
        {
            get { return m_Depth; }
            set { m_Depth = value; }
        }

        public RenderTexture targetTexture
        {
            get { return m_TargetTexture; }
            set { m_TargetTexture = value; }
        }

        private float TargetWidth
        {
            get { return m_TargetTexture != null ? m_TargetTexture.width : Screen.width; }
        }

        private float TargetHeight
        {
            get { return m_TargetTexture != null ? m_TargetTexture.height : Screen.height; }
        }

        /// <summary>The part of the screen (or target texture) drawn to, in pixels.</summary>
        public Rect pixelRect
        {
            get { return new Rect(m_Rect.x * TargetWidth, m_Rect.y * TargetHeight, m_Rect.width * TargetWidth, m_Rect.height * TargetHeight); }
        }

        public float aspect
        {
            get
            {
                Rect r = pixelRect;
                return r.height > 0f ? r.width / r.height : 1f;
            }
        }

        /// <summary>Renders one frame into the target; nothing is drawn by the stand-in.</summary>
        public void Render()
        {
        }

        /// <summary>Half the height of the view, in world units, at the given distance in front of the camera.</summary>
        private float HalfHeightAt(float distance)
        {
            return m_Orthographic ? m_OrthographicSize : distance * Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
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

        /// <summary>A viewport point (0..1, z = distance in front of the camera) to world space.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            float halfH = HalfHeightAt(position.z);
            float halfW = halfH * aspect;
            float ox = (position.x * 2f - 1f) * halfW;
            float oy = (position.y * 2f - 1f) * halfH;
            return t.position + t.right * ox + t.up * oy + t.forward * position.z;
        }

        /// <summary>A world point to viewport space (0..1); z is its distance in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 d = position - t.position;
            float z = Vector3.Dot(d, t.forward);
            float halfH = HalfHeightAt(z);
            float halfW = halfH * aspect;
            float ox = Vector3.Dot(d, t.right);
            float oy = Vector3.Dot(d, t.up);
            return new Vector3(halfW != 0f ? ox / halfW * 0.5f + 0.5f : 0.5f, halfH != 0f ? oy / halfH * 0.5f + 0.5f : 0.5f, z);
        }

        /// <summary>A screen point (pixels, z = distance in front of the camera) to world space.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        /// <summary>The ray from the near plane through a screen point, along the view.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
            if (m_Orthographic) return new Ray(near, transform.forward);
            return new Ray(near, (near - transform.position).normalized);
        }
    }
}
