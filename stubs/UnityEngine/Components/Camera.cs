// Stand-in for Unity's Camera: an orthographic view centred on its transform, turning screen
// pixels into world points and rays and back; it renders nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Unity's default near clip plane; rays start there, in front of the camera.</summary>
        private const float NearClipPlane = 0.3f;

        [SerializeField]
        private float m_OrthographicSize = 5f;

        /// <summary>The first active and enabled camera tagged "MainCamera", else null.</summary>
        public static Camera main
        {
            get
            {
                foreach (var camera in FindObjectsOfType<Camera>())
                {
                    if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>Half the height of the view, in world units.</summary>
        public float orthographicSize
        {
            get
            {
                return m_OrthographicSize;
            }
            set
            {
                m_OrthographicSize = value;
            }
        }

        /// <summary>World units covered by one screen pixel.</summary>
        private float UnitsPerPixel
        {
            get
            {
                return 2f * m_OrthographicSize / Screen.height;
            }
        }

        /// <summary>
        /// The screen centre lies on the camera's position; position.z is the distance in front of
        /// the camera along its forward. The camera's rotation turns the view, its scale does not
        /// (as in Unity, where a camera's view ignores the transform's scale).
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = UnitsPerPixel;
            var local = new Vector3(
                (position.x - Screen.width * 0.5f) * unitsPerPixel,
                (position.y - Screen.height * 0.5f) * unitsPerPixel,
                position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>The inverse of ScreenToWorldPoint: pixels, and z the distance in front.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float unitsPerPixel = UnitsPerPixel;
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(
                local.x / unitsPerPixel + Screen.width * 0.5f,
                local.y / unitsPerPixel + Screen.height * 0.5f,
                local.z);
        }

        /// <summary>
        /// Starts on the near plane under the screen point and runs along the camera's forward, as
        /// rays of an orthographic camera do.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            var origin = ScreenToWorldPoint(new Vector3(position.x, position.y, NearClipPlane));
            return new Ray(origin, transform.rotation * Vector3.forward);
        }
    }
}
