// Stand-in for the Unity engine: not the engine.
namespace UnityEngine
{
    /// <summary>
    /// Perspective camera looking along its transform's forward, over a Screen-sized view.
    /// Screen points are in pixels from the bottom-left; z of a screen point is the depth along forward.
    /// </summary>
    public class Camera : Behaviour
    {
        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private float m_NearClipPlane = 0.3f;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (var camera in FindObjectsOfType<Camera>())
                    if (camera.enabled && camera.gameObject.CompareTag("MainCamera"))
                        return camera;
                return null;
            }
        }

        public float nearClipPlane { get => m_NearClipPlane; set => m_NearClipPlane = value; }
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        private float TanHalfFov => (float)System.Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 view = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float t = TanHalfFov;
            float x = view.x / (view.z * t * aspect);
            float y = view.y / (view.z * t);
            return new Vector3((x + 1f) * 0.5f * pixelWidth, (y + 1f) * 0.5f * pixelHeight, view.z);
        }

        /// <summary>The ray starts on the near plane, as in Unity.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float t = TanHalfFov;
            var dir = new Vector3((position.x / pixelWidth * 2f - 1f) * t * aspect, (position.y / pixelHeight * 2f - 1f) * t, 1f);
            return new Ray(transform.position + transform.rotation * (dir * m_NearClipPlane), transform.rotation * dir);
        }
    }
}
