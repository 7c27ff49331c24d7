// Stand-in for UnityEngine.Camera: a perspective camera on its transform over the stand-in Screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        [SerializeField] private Matrix4x4 _cullingMatrix;
        [SerializeField] private bool _customCulling;

        public static Camera main
        {
            get
            {
                foreach (Object found in StandIn.FindAll(typeof(Camera)))
                {
                    Camera camera = (Camera)found;
                    if (camera.enabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Always the full Screen ratio here; Unity's Camera.aspect can also be set and follows the
        /// camera's own viewport rect.
        /// </summary>
        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public Matrix4x4 projectionMatrix
        {
            get { return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane); }
        }

        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                // Unity's camera space looks down -z, so the view matrix flips z after the inverse pose.
                return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
            }
        }

        public Matrix4x4 cullingMatrix
        {
            get { return _customCulling ? _cullingMatrix : projectionMatrix * worldToCameraMatrix; }
            set
            {
                _cullingMatrix = value;
                _customCulling = true;
            }
        }

        public void ResetCullingMatrix()
        {
            _customCulling = false;
        }

        /// <summary>
        /// Maps across the whole Screen with a perspective frustum only; Unity's conversions use
        /// the camera's pixel rect, which may cover part of the screen, and also handle
        /// orthographic cameras.
        /// </summary>
        private Vector3 LocalDirection(Vector3 aScreen)
        {
            float halfHeight = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = (aScreen.x / Screen.width * 2f - 1f) * halfHeight * aspect;
            float y = (aScreen.y / Screen.height * 2f - 1f) * halfHeight;
            return new Vector3(x, y, 1f);
        }

        public Ray ScreenPointToRay(Vector3 aScreen)
        {
            Vector3 direction = transform.rotation * LocalDirection(aScreen);
            return new Ray(transform.position + direction * nearClipPlane, direction);
        }

        public Vector3 ScreenToWorldPoint(Vector3 aScreen)
        {
            return transform.position + transform.rotation * (LocalDirection(aScreen) * aScreen.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 aWorld)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (aWorld - transform.position);
            float halfHeight = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = (local.x / (local.z * halfHeight * aspect) + 1f) * 0.5f * Screen.width;
            float y = (local.y / (local.z * halfHeight) + 1f) * 0.5f * Screen.height;
            return new Vector3(x, y, local.z);
        }
    }
}
