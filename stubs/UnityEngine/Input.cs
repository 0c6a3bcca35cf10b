// Stand-in for the Unity engine (UnityEngine): Input, Touch, TouchPhase.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    /// <summary>One finger on the screen during a frame.</summary>
    public struct Touch
    {
        /// <summary>
        /// This Touch carries only these four values; Unity's Touch also has tapCount, deltaTime,
        /// pressure and radius, among others.
        /// </summary>
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Touches, mouse and keys fed by UnityHost; phases change once per frame.</summary>
    public static class Input
    {
        private static readonly Touch[] no_touches = new Touch[0];
        internal static Touch[] current = no_touches;

        // Host side: where the finger is and what happened since the last frame.
        internal static bool host_down;
        internal static Vector2 host_position;
        internal static bool pending_down;
        internal static bool pending_up;
        internal static Vector2 last_position;
        internal static Vector3 accel = new Vector3(0f, 0f, -1f);

        /// <summary>
        /// This is never more than one, because BeginFrame builds at most one touch, with fingerId
        /// 0; Unity reports every finger on the screen.
        /// </summary>
        public static int touchCount => current.Length;

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= current.Length)
            {
                throw new System.ArgumentException("Index out of bounds.");
            }
            return current[index];
        }

        public static Vector3 acceleration => accel;
        public static Vector3 mousePosition => new Vector3(last_position.x, last_position.y, 0f);

        /// <summary>Touch 0 simulates mouse button 0.</summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && current.Length > 0 && current[0].phase == TouchPhase.Began;

        /// <summary>Start of a frame: turns what the host did into touch phases.</summary>
        internal static void BeginFrame()
        {
            if (current.Length > 0 && (current[0].phase == TouchPhase.Ended || current[0].phase == TouchPhase.Canceled))
            {
                current = no_touches;
            }
            if (current.Length == 0)
            {
                if (pending_down)
                {
                    pending_down = false;
                    last_position = host_position;
                    current = new[] { new Touch { fingerId = 0, position = host_position, deltaPosition = Vector2.zero, phase = TouchPhase.Began } };
                }
                else
                {
                    pending_up = false;
                }
                return;
            }
            Vector2 delta = host_position - last_position;
            TouchPhase phase = pending_up ? TouchPhase.Ended : delta.sqrMagnitude > 0f ? TouchPhase.Moved : TouchPhase.Stationary;
            pending_up = false;
            last_position = host_position;
            current = new[] { new Touch { fingerId = 0, position = host_position, deltaPosition = delta, phase = phase } };
        }

        internal static void Reset()
        {
            current = no_touches;
            host_down = false;
            pending_down = false;
            pending_up = false;
            host_position = Vector2.zero;
            last_position = Vector2.zero;
            accel = new Vector3(0f, 0f, -1f);
        }
    }
}
