/*
 * Rotates a barrier's stick between down (0°) and raised (80° on Z): instantly in Init, and over
 * half a second in OpenBarrier and CloseBarrier.
 */
using UnityEngine;
using DG.Tweening;

public class MyBarrier : MonoBehaviour {

	public Transform stick;
	Vector3 endRot = new Vector3(0,0, 80);
	Vector3 StartRot = new Vector3 (0, 0, 0);

	/// <summary>
	/// A zero duration snaps the stick; false raises it and true lowers it.
	/// </summary>
	public void Init(bool on)
	{
		if (on == false) {
			stick.DOLocalRotate(endRot, 0);
		} else {
			stick.DOLocalRotate(StartRot, 0);
		}
	}

	public void OpenBarrier()
	{
		stick.DOLocalRotate(endRot, 0.5f);
	}

	public void CloseBarrier()
	{
		stick.DOLocalRotate(StartRot, 0.5f);
	}
}
