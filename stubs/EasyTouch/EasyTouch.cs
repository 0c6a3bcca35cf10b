// Stand-in for the EasyTouch plugin: touch-down and touch-up events read from Input each frame.
using UnityEngine;

/// <summary>
/// One finger's touch as the EasyTouch events report it.
/// </summary>
public class Gesture
{
    /// <summary>Object of the 2D collider under the finger, or null.</summary>
    public GameObject pickedObject;
    /// <summary>Finger position in screen pixels.</summary>
    public Vector2 position;
    /// <summary>Pixels moved since the last frame.</summary>
    public Vector2 deltaPosition;
}

/// <summary>
/// Reads the touches in its Update: On_TouchDown fires every frame a finger is down,
/// On_TouchUp the frame it lifts. A scene needs one active instance for the events to fire.
/// </summary>
public class EasyTouch : MonoBehaviour
{
    public delegate void TouchDownHandler(Gesture gesture);

    public delegate void TouchUpHandler(Gesture gesture);

    public static event TouchDownHandler On_TouchDown;

    public static event TouchUpHandler On_TouchUp;

    void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            switch (touch.phase)
            {
                case TouchPhase.Began:
                case TouchPhase.Moved:
                case TouchPhase.Stationary:
                    On_TouchDown?.Invoke(MakeGesture(touch));
                    break;
                case TouchPhase.Ended:
                    On_TouchUp?.Invoke(MakeGesture(touch));
                    break;
            }
        }
    }

    static Gesture MakeGesture(Touch touch)
    {
        Gesture gesture = new Gesture();
        gesture.position = touch.position;
        gesture.deltaPosition = touch.deltaPosition;
        gesture.pickedObject = PickObject(touch.position);
        return gesture;
    }

    /// <summary>
    /// The object whose 2D collider lies under a screen point, on any layer; null when none or
    /// when there is no main camera.
    /// </summary>
    static GameObject PickObject(Vector2 screen_position)
    {
        Camera camera = Camera.main;
        if (!camera)
        {
            return null;
        }
        RaycastHit2D hit = Physics2D.Raycast(camera.ScreenToWorldPoint(screen_position), Vector2.zero, float.PositiveInfinity, -1);
        return hit ? hit.collider.gameObject : null;
    }
}
