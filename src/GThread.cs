/*
 * Holds the state of one tween run by GTransitions: target object and cached components, start and
 * end values, timing, pause flag and one-shot callbacks.
 */
using UnityEngine;

public class GThreadParams
{
	public Vector2   position;
	public Vector2   scale;
	public float     rotation;
	public Color     color;
}

public class GThread
{
	public GameObject 		    obj;
	public Transform            transform;
    public SpriteRenderer       renderer;
	public GThreadParams 		from;
	public GThreadParams 		to;
	public int 					id;
	public float				duration;
	public float                delay;
	public float 				time;
	public bool 		        pause;
	public TRANSITION_TYPE 		type;
	public Callback 			onStart;
	public Callback 			onEnd;
}
