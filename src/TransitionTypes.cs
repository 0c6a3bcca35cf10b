/// <summary>
/// Callback run by GTransitions when a transition starts or ends.
/// </summary>
public delegate void Callback();

/// <summary>
/// The value a GThread animates.
/// </summary>
public enum TRANSITION_TYPE
{
    POSITION,
    ROTATION,
    SCALE,
    COLOR
}
