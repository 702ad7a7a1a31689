// Stand-in for the Unity engine: Camera, an orthographic view mapping world units to screen pixels.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public float orthographicSize { get; set; } = 5f;

        /// <summary>Screen (0,0) is the bottom-left pixel; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float pixelsPerUnit = Screen.height / (2f * orthographicSize);
            return new Vector3((position.x - eye.x) * pixelsPerUnit + Screen.width / 2f,
                (position.y - eye.y) * pixelsPerUnit + Screen.height / 2f, position.z - eye.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            return new Vector3((position.x - Screen.width / 2f) * unitsPerPixel + eye.x,
                (position.y - Screen.height / 2f) * unitsPerPixel + eye.y, position.z + eye.z);
        }
    }
}
