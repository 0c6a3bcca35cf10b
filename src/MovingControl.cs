/*
 * Starts the player moving in this control's direction on press, from EventSystem pointer
 * callbacks or InputManager touches. On release it stops the player only if the player still moves
 * that way, so another pressed control keeps working.
 */
using UnityEngine;

public class MovingControl : InputBase {
    public MovingDirection direction;

	public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData) {
		PlayerController.Instance.Moving (direction);
	}

	public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData) {
		if (direction == PlayerController.Instance.CurrentDirection)
				PlayerController.Instance.StopMoving ();
	}

	public override bool OnTouchDown(Vector2 point)
	{
		PlayerController.Instance.Moving(direction);
		
		return true;
	}

	public override bool OnTouchUp(Vector2 point)
	{
		if (direction == PlayerController.Instance.CurrentDirection)
			PlayerController.Instance.StopMoving();

		return true;
	}
}
