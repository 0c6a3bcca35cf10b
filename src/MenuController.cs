/*
 * Keeps the chosen control scheme in a static field, announces changes through OnChange, and shows
 * the speed buttons and touch controller only for the first two schemes. A separate touch-control
 * toggle is stored in PlayerPrefs and defaults to enabled when no value is saved.
 */
using UnityEngine;

public class MenuController: BaseController
{
	public enum ControllType
	{
		Contr1, Contr2, Contr3, Contr4, Contr5
	}

    public delegate void Controlls(ControllType newControll);
	public static event Controlls OnChange;
	public static ControllType currentControll = ControllType.Contr4;

	public void EnableControll(ControllType controllToEnable)
	{
		currentControll = controllToEnable;
		if (OnChange != null)
		OnChange(currentControll);

		// Relies on enum order: only Contr1 and Contr2 compare below Contr3.
		if(currentControll < ControllType.Contr3)
		{
			buttonSpeedDown.SetActive(true);
			buttonSpeedUp.SetActive(true);
			touchController.SetActive(true);
		}
		else
		{
			buttonSpeedDown.SetActive(false);
			buttonSpeedUp.SetActive(false);
			touchController.SetActive(false);
		}
	}

	public GameObject buttonSpeedUp;
	public GameObject buttonSpeedDown;
	public GameObject touchController;

    public static MenuController Instance;

    int touch_control;

    public bool IsTouchControlEnabled
    {
        get { return touch_control == 1; }
    }

    void Awake()
    {
        Instance = this;
    }

    public void EnableTouchControl(bool enable)
    {
        touch_control = enable ? 1 : 0;
        PlayerPrefs.SetInt("touch_control_enabled", touch_control);
    }


    // Use this for initialization
    public void Start()
    {
        // Reapplies the scheme already held in the static field, which also raises OnChange.
        EnableControll(currentControll);
        touch_control = PlayerPrefs.GetInt("touch_control_enabled", 1);
    }
}
