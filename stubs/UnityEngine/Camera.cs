// Stand-in for Unity's UnityEngine.Camera, written for this project's build. Nothing is drawn:
// a camera keeps its settings and maps screen pixels (Screen.width x Screen.height, origin at the
// bottom left) to world space orthographically, the view being 2 * orthographicSize world units
// high and centred on the camera's position.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] private bool m_Orthographic = true;
        [SerializeField] private float m_OrthographicSize = 5.0f;
        [SerializeField] private float m_FieldOfView = 60.0f;

        /// <summary>The first enabled camera tagged "MainCamera", else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                Camera[] cameras = FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
                return cameras.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cameras.FirstOrDefault();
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

        public float fieldOfView
        {
            get { return m_FieldOfView; }
            set { m_FieldOfView = value; }
        }

        public int pixelWidth
        {
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        private float UnitsPerPixel
        {
            get { return 2.0f * m_OrthographicSize / pixelHeight; }
        }

        /// <summary>A screen point (z: distance in front of the camera) to world space.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float k = UnitsPerPixel;
            return new Vector3(eye.x + (position.x - pixelWidth * 0.5f) * k,
                eye.y + (position.y - pixelHeight * 0.5f) * k,
                eye.z + position.z);
        }

        /// <summary>A world point to screen pixels; z is its distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float k = UnitsPerPixel;
            return new Vector3((position.x - eye.x) / k + pixelWidth * 0.5f,
                (position.y - eye.y) / k + pixelHeight * 0.5f,
                position.z - eye.z);
        }

        /// <summary>A world point to the view's unit square (0,0 bottom left, 1,1 top right); z as for screen points.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 screen = WorldToScreenPoint(position);
            return new Vector3(screen.x / pixelWidth, screen.y / pixelHeight, screen.z);
        }
    }
}
