/*
 * Runs simple tweens on scene objects held in one static list. To snapshots the chosen property's
 * current value and queues a thread. Update, called once per frame, advances threads by
 * Time.deltaTime, writes the interpolated value and retires finished ones. Init must run first
 * because it creates the lists. The remaining methods find threads by object or id to drop them,
 * pause them or jump them to the end.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTAVEL.Audio;
using OBTAVEL.SceneManagement;

public static class GTransitions
{
	/// <summary>
	/// Active tweens in creation order. Every loop walks it backwards so that a removal during the
	/// walk leaves the indices still to visit valid.
	/// </summary>
	private static List<GThread> 		threads;
	/// <summary>
	/// Scratch list of onEnd callbacks for a single Update, emptied at the end of that Update.
	/// </summary>
	private static List<Callback> 		callbacks;
	/// <summary>
	/// Last issued id. To increments it before use, so the first thread gets 1.
	/// </summary>
	private static int 					id;

    public static void Init()
	{
		threads = new List<GThread>();
		callbacks = new List<Callback>();
		id = 0;
	}

	public static void Release()
	{
		threads.Clear();
		callbacks.Clear();
		id = 0;
	}

	/// <summary>
	/// Drops every thread on the object without applying its end value or calling onEnd.
	/// </summary>
	public static bool CancelThread(GameObject obj)
	{
		bool result = false;
		for(int i = threads.Count - 1; i >= 0; i--)
		{
			GThread thread = threads[i];
			if(thread.obj == obj)
			{
				threads.RemoveAt(i);
				result = true;
			}
		}
		return result;
	}
		
	public static bool CompleteThread(GameObject obj)
	{
		bool result = false;
		for(int i = threads.Count - 1; i >= 0; i--)
		{
			GThread thread = threads[i];
			if(thread.obj == obj)
			{
				// Setting time to the end lets the next Update write the final value and queue
				// onEnd, even for a paused thread.
				thread.time = thread.duration + thread.delay;
				result = true;
			}
		}
		return result;
	}

    public static void PauseThread(GameObject obj, bool pause)
    {
        for (int i = threads.Count - 1; i >= 0; i--)
        {
            GThread thread = threads[i];
            if (thread.obj == obj)
            {
                thread.pause = pause;
            }
        }
    }
    
    public static bool Cancel(int id)
	{
		bool result = false;
		for(int i = threads.Count - 1; i >= 0; i--)
		{
			GThread thread = threads[i];
			if(thread.id == id)
			{
				threads.RemoveAt(i);
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Only the field of transform that matches type is ever read.
	/// </summary>
	public static void To(GameObject obj, float duration, float delay, GThreadParams transform, TRANSITION_TYPE type, Callback onStart, Callback onEnd)
	{
		id++;

		GThread guiThread = new GThread();
		guiThread.obj = obj;
		guiThread.transform = obj.transform;
        guiThread.renderer = obj.GetComponent<SpriteRenderer>();
			
		guiThread.id = id;
		guiThread.time = 0;
		guiThread.duration = duration;
		guiThread.delay = delay;
		guiThread.type = type;
		guiThread.onStart = onStart;
		guiThread.onEnd = onEnd;
		guiThread.to = transform;
        guiThread.pause = false;

        // from stores only the property that matches type, copied from the object at this moment.
        // The tween therefore starts wherever the object is when To is called.
        guiThread.from = new GThreadParams();
        switch (type)
        {
            case TRANSITION_TYPE.POSITION:
                guiThread.from.position = guiThread.transform.position;
                break;
            case TRANSITION_TYPE.ROTATION:
                guiThread.from.rotation = guiThread.transform.rotation.eulerAngles.z;
                break;
            case TRANSITION_TYPE.SCALE:
                guiThread.from.scale = guiThread.transform.localScale;
                break;
            case TRANSITION_TYPE.COLOR:
                guiThread.from.color = guiThread.renderer.color;
                break;
        }		
				
		threads.Add(guiThread);
	}

	public static void Update()
	{
		for(int i = threads.Count - 1; i >= 0; i--)
		{
			GThread thread = threads[i];
            // A paused thread keeps its elapsed time and does not advance until it is resumed,
            // unless CompleteThread has moved it to the end.
            if (thread.pause && thread.time < thread.duration + thread.delay) continue;
            
            // Destroyed objects compare equal to null in Unity, so their threads are dropped
            // before the transform is touched.
            if (thread.obj == null)
			{
				Debug.Log("WARNING: Transition object with id '" + thread.id + "' doesn`t exist!");
				Cancel(thread.id);
				continue;
			}
		
			thread.time += Time.deltaTime;

			// The delay runs first. With delay 1 nothing changes until time passes 1.
			if(thread.time > thread.delay)
			{							
				// onStart fires on the first frame past the delay and is then cleared, so it runs
				// only once.
				if(thread.onStart != null)
				{
					thread.onStart();
					thread.onStart = null;
				}

				GThreadParams currTransform = new GThreadParams();

				//для завершения потока
				if(thread.time >= thread.duration + thread.delay)
				{
					// At or past the end the exact target values are written, so the last frame
					// lands on them precisely.
					currTransform = thread.to;

				} else
				{
                    switch (thread.type)
                    {
                        case TRANSITION_TYPE.POSITION:
                            // Progress is (time - delay) / duration. For example, time 2, delay 1
                            // and duration 2 give 0.5, halfway.
                            currTransform.position = Vector2.Lerp(thread.from.position, thread.to.position, (thread.time - thread.delay) / thread.duration);
                            break;
                        case TRANSITION_TYPE.ROTATION:
                            currTransform.rotation = Mathf.Lerp(thread.from.rotation, thread.to.rotation, (thread.time - thread.delay) / thread.duration);
                            break;
                        case TRANSITION_TYPE.SCALE:
                            currTransform.scale = Vector2.Lerp(thread.from.scale, thread.to.scale, (thread.time - thread.delay) / thread.duration);
                            break;
                        case TRANSITION_TYPE.COLOR:
                            currTransform.color = Color.Lerp(thread.from.color, thread.to.color, (thread.time - thread.delay) / thread.duration);
                            break;
                    }
				}
                     
                switch (thread.type)
                {
                    case TRANSITION_TYPE.POSITION:
                        // Position and scale keep their current z. Only x and y are tweened.
                        thread.transform.position = new Vector3(currTransform.position.x, currTransform.position.y, thread.transform.position.z);
                        break;
                    case TRANSITION_TYPE.ROTATION:
                        // The rotation is rebuilt around z alone, which drops any x or y rotation.
                        thread.transform.rotation = Quaternion.Euler(new Vector3(0, 0, currTransform.rotation));
                        break;
                    case TRANSITION_TYPE.SCALE:
                        thread.transform.localScale = new Vector3(currTransform.scale.x, currTransform.scale.y, thread.transform.localScale.z);
                        break;
                    case TRANSITION_TYPE.COLOR:
                        thread.renderer.color = currTransform.color;
                        break;
                }
			}
		}
			
		// Runs after stepping, so a thread that reached its end this frame is removed in that same
		// frame.
		for(int i = threads.Count - 1; i >= 0; i--)
		{
			GThread thread = threads[i];
			if(thread.time >= thread.duration + thread.delay)
			{
				if(thread.onEnd != null)
				{
					callbacks.Add(thread.onEnd);
				}
				threads.RemoveAt(i);
			}
		}
			
		// Callbacks were gathered from the highest index down, so this reverse walk runs them in
		// thread creation order. Running them after removal lets an onEnd call To or Cancel
		// without affecting the loops above.
		for(int i = callbacks.Count - 1; i >= 0; i--)
		{
			Callback callback = callbacks[i];
			if(callback != null)
			{
				callback();
			}
		}
		callbacks.Clear();
	}
}
