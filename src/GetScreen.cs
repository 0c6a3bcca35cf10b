/*
 * Gives the world-space edges and size of the screen as seen by the camera named GUI Camera, or by
 * the main camera when none has that name. The edges come from converting the screen corners (0,0)
 * and (width,height) to world points. Width and height are the differences between those edges.
 */
using UnityEngine;

public static class GetScreen
{
	#region left_rigth_top_bottom
	public static float left
	{
		get
		{
			return ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
		}
	}

	public static float right
	{
		get
		{
			return ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)).x;
		}
	}

	public static float bottom
	{
		get
		{
			return ScreenToWorldPoint(new Vector3(0, 0, 0)).y;
		}
	}

	public static float top
	{
		get
		{
			return ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)).y;
		}
	}
	#endregion

	#region w_h
	public static float width
	{
		get
		{
			return right - left;
		}
	}

	public static float height
	{
		get
		{
			return top - bottom;
		}
	}
	#endregion

	public static Vector3 ScreenToWorldPoint(Vector3 point)
	{
		Camera cam = Camera.main;
		// Scans every camera. If several share the name, the last one found wins.
		for (int i = 0; i < Camera.allCamerasCount; i++)
		{
			if (Camera.allCameras[i].name == cameraName)
			{
				cam = Camera.allCameras[i];
			}
		}
		return cam.ScreenToWorldPoint(point);
	}

	public static Vector2 WorldToScreenPoint(Vector3 point)
	{
		Camera cam = Camera.main;
		for (int i = 0; i < Camera.allCamerasCount; i++)
		{
			if (Camera.allCameras[i].name == cameraName)
			{
				cam = Camera.allCameras[i];
			}
		}
		return cam.WorldToScreenPoint(point);
	}

	private static string cameraName = "GUI Camera";

}
