// Stand-in for the Unity engine (UnityEngine): orthographic Camera.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Orthographic camera looking down -z from its position (rotation ignored).</summary>
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;

        /// <summary>First active, enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Engine.FindAll<Camera>())
                {
                    if (camera.gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public static Camera[] allCameras => new List<Camera>(Engine.FindAll<Camera>()).ToArray();
        public static int allCamerasCount => allCameras.Length;

        private float HalfHeight => orthographicSize;
        private float HalfWidth => orthographicSize * Screen.width / Screen.height;

        /// <summary>Screen pixels to world; z of the result = camera z + position.z.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(
                c.x + (position.x / Screen.width * 2f - 1f) * HalfWidth,
                c.y + (position.y / Screen.height * 2f - 1f) * HalfHeight,
                c.z + position.z);
        }

        /// <summary>World to screen pixels; z of the result = distance from the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(
                ((position.x - c.x) / HalfWidth + 1f) / 2f * Screen.width,
                ((position.y - c.y) / HalfHeight + 1f) / 2f * Screen.height,
                position.z - c.z);
        }
    }
}
