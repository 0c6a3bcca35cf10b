/*
 * Keeps the control-setting toggles, three saved flags and MenuController.currentControll in step.
 * Steering is accelerometer, touch or mixed; acceleration is buttons or tap. Each Enable method
 * acts only when passed true: it turns its toggle on and its rivals off, and makes the chosen
 * toggle non-interactable so it can't be clicked off. Init reads the flags from PlayerPrefs and
 * applies them, and every change ends in EnableNewControll, which picks the control type and saves
 * the flags.
 */
using OBTAVEL;
using UnityEngine;
using UnityEngine.UI;

public class ControllsManager : MonoBehaviour
{
	public static ControllsManager instance;

	public Toggle turnByAccel, turnByTouch, accelByButton, accelByTap, mixedTurn;

	public bool isEnabledTurnByTouch = true, isEnabledAccelByTap = true, isEnabledMixedTurn = true;

	private void Awake()
	{
		if (instance == null)
			instance = this;

        Init();
    }

    public void Init()
    {
        // Missing keys read as 1, so a first run starts in mixed steering.
        isEnabledTurnByTouch = PlayerPrefs.GetInt("isEnabledTurnByTouch", 1) == 1;
        isEnabledAccelByTap = PlayerPrefs.GetInt("isEnabledAccelByTap", 1) == 1;
        isEnabledMixedTurn = PlayerPrefs.GetInt("isEnabledMixedTurn", 1) == 1;

        // Mixed mode leaves the acceleration toggles as they are; the two false calls change
        // nothing, since each Enable method ignores false.
        if (isEnabledMixedTurn)
        {
            EnableMixedTurn(true);
            EnableTurnByAccel(false);
            EnableTurnByTouch(false);
        }
        else
        {
            // Exactly one of each pair gets true, so one steering and one acceleration mode end up
            // selected.
            EnableTurnByAccel(!isEnabledTurnByTouch);
            EnableTurnByTouch(isEnabledTurnByTouch);
            EnableAccelByButtons(!isEnabledAccelByTap);
            EnableAccelByTap(isEnabledAccelByTap);
        }
    }

    /// <summary>
    /// Accelerometer steering has no flag of its own: it is the state where the touch and mixed
    /// flags are both false.
    /// </summary>
    public void EnableTurnByAccel(bool value)
	{
		if (value)
		{
			isEnabledTurnByTouch = false;
			isEnabledMixedTurn = false;

			turnByAccel.isOn = true;
			turnByTouch.isOn = false;
			mixedTurn.isOn = false;

			turnByAccel.interactable = false;
			turnByTouch.interactable = true;
			mixedTurn.interactable = true;

			EnableNewControll();
		}
	}

	public void EnableTurnByTouch(bool value)
	{
		if (value)
		{
			isEnabledTurnByTouch = true;
			isEnabledMixedTurn = false;

			turnByTouch.isOn = true;
			turnByAccel.isOn = false;
			mixedTurn.isOn = false;

			turnByTouch.interactable = false;
			turnByAccel.interactable = true;
			mixedTurn.interactable = true;

            EnableNewControll();
        }
    }

	public void EnableMixedTurn(bool value)
	{
		if (value)
		{
			isEnabledTurnByTouch = false;
			isEnabledMixedTurn = true;

			turnByTouch.isOn = false;
			turnByAccel.isOn = false;
			mixedTurn.isOn = true;

			turnByTouch.interactable = true;
			turnByAccel.interactable = true;
			mixedTurn.interactable = false;

			EnableNewControll();
		}
	}

	/// <summary>
	/// Tap and buttons share the single isEnabledAccelByTap flag; false means buttons.
	/// </summary>
	public void EnableAccelByButtons(bool value)
	{
		if (value)
		{
			isEnabledAccelByTap = false;

			accelByButton.isOn = true;
			accelByTap.isOn = false;

			accelByButton.interactable = false;
			accelByTap.interactable = true;

            EnableNewControll();
        }
    }

	public void EnableAccelByTap(bool value)
	{
		if (value)
		{
            isEnabledAccelByTap = true;

            accelByButton.isOn = false;
			accelByTap.isOn = true;

			accelByButton.interactable = true;
			accelByTap.interactable = false;

            EnableNewControll();
        }
    }

    /// <summary>
    /// Mixed wins over the acceleration choice (Contr5). Otherwise touch+tap gives Contr4,
    /// touch+buttons Contr1, accelerometer+buttons Contr2 and accelerometer+tap Contr3. Saving here
    /// persists every mode change at once.
    /// </summary>
    private void EnableNewControll()
    {
        if (isEnabledMixedTurn)
            MenuController.currentControll = MenuController.ControllType.Contr5;
        else
        if (isEnabledAccelByTap && isEnabledTurnByTouch)
            MenuController.currentControll = MenuController.ControllType.Contr4;
        else
        if (!isEnabledAccelByTap && isEnabledTurnByTouch)
            MenuController.currentControll = MenuController.ControllType.Contr1;
        else
        if (!isEnabledAccelByTap && !isEnabledTurnByTouch)
            MenuController.currentControll = MenuController.ControllType.Contr2;
        else
            MenuController.currentControll = MenuController.ControllType.Contr3;

        PlayerPrefs.SetInt("isEnabledMixedTurn", isEnabledMixedTurn ? 1 : 0);
        PlayerPrefs.SetInt("isEnabledAccelByTap", isEnabledAccelByTap ? 1 : 0);
        PlayerPrefs.SetInt("isEnabledTurnByTouch", isEnabledTurnByTouch ? 1 : 0);
    }
}
