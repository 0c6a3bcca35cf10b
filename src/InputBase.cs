/*
 * Base component for touch targets. InputManager passes touch phases to these virtual handlers,
 * which do nothing and return false unless a subclass overrides them.
 */
using UnityEngine;

public class InputBase : MonoBehaviour
{
	protected bool focus;
	public bool multitouch;

	public bool IsFocused()
	{
		return focus;
	}

	public bool IsMutitouch
	{
		get { return multitouch; }
	}

	public virtual bool OnTouchDown(Vector2 point)
	{
		return false;
	}

	public virtual bool OnTouchUp(Vector2 point)
	{
		return false;
	}

	public virtual bool OnTouchMove(Vector2 point)
	{
		return false;
	}

	public virtual bool OnTouchExit(Vector2 point)
	{
		return false;
	}
}
