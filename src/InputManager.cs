/*
 * Reads touches each frame, raycasts them against 2D colliders on touchInputMask and forwards the
 * phase to the InputBase of the object that was hit. Objects registered with SetFocus also get
 * touch 0 wherever the finger is, but only while their IsFocused is true. The manager tracks touch
 * 0's world position and its per-frame delta. A lock flag stops all processing. Release,
 * subscribed to SceneLoaderBase.OnScreenObscured, clears both the focus list and the lock.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTAVEL.SceneManagement;

public class InputManager : MonoBehaviour
{
    public static InputManager Instance;
	public LayerMask touchInputMask;
	
	List<InputBase> 	focused;
    Vector2 touchPosition;
    Vector2 prevTouchPosition;
    Vector2 deltaPosition;

    private bool lockTouchListener;
			
	void Awake()
	{
        Instance = this;
		focused = new List<InputBase>();
		lockTouchListener = false;
		touchPosition = new Vector2();
		deltaPosition = new Vector2();
		prevTouchPosition = new Vector2();
        SceneLoaderBase.OnScreenObscured += Release;
    }

    void OnDestroy()
    {
        SceneLoaderBase.OnScreenObscured -= Release;
    }

    public void Release()
	{
		focused.Clear();
		lockTouchListener = false;
	}

	public void LockListener(bool _lock)
	{
		lockTouchListener = _lock;
	}

	public bool IsListenerLocked()
	{
		return lockTouchListener;
	}

	public Vector2 GetTouchPosition()
	{
		return touchPosition;
	}
    public Vector2 GetDeltaPosition()
    {
        return deltaPosition;
    }

    public bool HasFocusedObjects()
	{
		return focused.Count > 0;
	}

	public void SetFocus(InputBase _focus)
	{
		focused.Add(_focus);
	}

	public void RemoveFocus(InputBase _focus)
	{
		focused.Remove(_focus);
	}

	public void ClearFocus()
	{
		focused.Clear();
	}

	void CheckTouch(TouchPhase phase, Vector3 position, bool multitouch = false)
	{
		Vector3 point = Camera.main.ScreenToWorldPoint(position);
		// A ray with zero direction acts as a point query and returns the collider under the touch
		// point.
		RaycastHit2D hit = Physics2D.Raycast(point, Vector2.zero, 20, touchInputMask);
		if(hit.collider != null)
		{	
			GameObject gObj = hit.transform.gameObject;
			InputBase input = gObj.GetComponent<InputBase>();

			if(input)
			{
				// Touch 0 arrives here with multitouch false and reaches any target. The extra
				// touches reach only targets that set multitouch.
				if(input.multitouch && multitouch || multitouch == false)
				    Touch(input, phase, hit.point);					
			}
		}
	}

	bool Touch(InputBase input, TouchPhase phase, Vector2 point, bool focus = false)
	{
		bool touched = false;
		// focus selects the audience. The raycast path passes false, so focused objects ignore it,
		// and FocusedItems passes true, which reaches only focused objects.
		if(input != null && input.IsFocused() == focus)
		{
			if(phase == TouchPhase.Began)
			{
				touched = input.OnTouchDown(point);
			}

			if(phase == TouchPhase.Ended)
			{
				touched = input.OnTouchUp(point);
			}

			if(phase == TouchPhase.Moved || phase == TouchPhase.Stationary)
			{
				touched = input.OnTouchMove(point);
			}
			
			if(phase == TouchPhase.Canceled)
			{
				touched = input.OnTouchExit(point);
			}
		}
		
		return touched;
	}

	void FocusedItems()
	{
		// With no touch the phase stays Began, so the focused loop below is skipped.
		TouchPhase phase = TouchPhase.Began;
		Vector3 position = new Vector3();
		if(Input.touchCount > 0)
		{
			Touch _touch = Input.GetTouch(0);
			phase = _touch.phase;
			position = _touch.position;
		}
		position = Camera.main.ScreenToWorldPoint(position);

		if(phase != TouchPhase.Began)
		for(int i = focused.Count - 1; i >= 0; i--)
		{
			InputBase input = focused[i];
			Touch(input, phase, position, true);
		}
	}

	public void Update()
	{
        // Copied before the lock check. While locked, deltaPosition keeps its last value because
        // the method returns before recomputing it.
        prevTouchPosition = touchPosition;

        if (lockTouchListener)
			return;

		FocusedItems();

		if(Input.touchCount > 0)
		{
			Touch _touch = Input.GetTouch(0);
            CheckTouch(_touch.phase, _touch.position);		

			touchPosition = Camera.main.ScreenToWorldPoint(_touch.position);
            // A new touch resets prev, so the jump from the last finger position is not reported
            // as delta. For example, a lift at (0,0) followed by a touch at (5,0) gives delta 0,
            // not 5.
            if (_touch.phase ==TouchPhase.Began)
            {
                prevTouchPosition = touchPosition;
            }
        }

        // Touch 0 went through the single-touch check above, so an object with multitouch set
        // gets the other touches here.
        for (int i = 1; i < Input.touchCount; i++)
		{
			Touch _touch = Input.GetTouch(i);
			CheckTouch(_touch.phase, _touch.position, true);
		}
        
	    deltaPosition = touchPosition - prevTouchPosition;

    }
}
