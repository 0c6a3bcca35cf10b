/*
 * Holds static tuning values shared across the game, plus the global anim flag that panels use so
 * only one show or hide tween runs at a time. Any script can change these values at runtime.
 */
using UnityEngine;

public class MyConstants : MonoBehaviour {

	public static Vector3 vec = Vector3.zero;

	public static float speedstep = 0.1f;
	/// <summary>
	/// PlayerController divides the world velocity by this to get its speed factor.
	/// </summary>
	public static float maxSpeed = 3;
	public static float minSpeed = 0;
	public static float markLenght = 9.4f;

	public static int scoreMultiplier = 10;

    public static float speedMax = 3.5f;
    public static float speedMin = 1;

    public static float maxSpeedBottom = 1.5f;

    public static float widthLine = 0.6f;

    /// <summary>
    /// X centers of the four lanes; PlayerController.Init places the player on line[2], at 0.56.
    /// </summary>
    public static float[] line = new float[] { -1.7f, -0.56f, 0.56f, 1.7f};
    public static float[] side = new float[] { -5f, 5f };

	public static int distanceHide = 6;
	public static int visibleCarMax = 5;
	public  static int visibleCarMin = 3;

	public static float timeAddCarMax = 2.5f;
    public static float timeAddCarMin = 1;

	public static float timeHide = 0.3f;
	public static float timeShow = 0.3f;

	/// <summary>
	/// Set while a panel tween runs. MyAchievement.Show and both MyMenu methods return early while
	/// it is true, and each tween's completion callback clears it.
	/// </summary>
	public static bool anim = false;

	public static int roadWidht = -20;

	public static float TRAIN_Time = 20;
	public static float TRAIN_Time_Anim = 10;

	public static int timeOn = 30;

    public static float INRERSECTION_Time = 20;
    public static float INRERSECTION_Time_Anim = 10;

    public static float CROSSWALK_Time = 10;
    public static float CROSSWALK_Time_Anim = 10;

    public static float DRAWBRIDGE_Time = 10;
    public static float DRAWBRIDGE_Time_Anim = 10;
}
