/// <summary>
/// Side movement asked of the player: by MovingControl buttons, TouchController and PlayerController.
/// </summary>
public enum MovingDirection
{
    None,
    Left,
    Right
}
