/*
 * Empty virtual Init, Process and Release hooks for subclasses to override.
 */
using UnityEngine;

public class BaseController : MonoBehaviour 
{
	public virtual void Init()
    {
    }

    public virtual void Process()
    {
    }

    public virtual void Release()
    {
    }
}
