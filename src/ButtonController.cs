/*
 * A sprite button driven by touch events from InputBase. A touch down takes focus through
 * InputManager and shows the pressed sprite. Moves switch between the pressed and released sprites
 * depending on whether the point is still over the collider. A touch up over the collider plays
 * the click sound and runs the action chosen by type, mostly through the PlaygroundController,
 * MenuController, BillingManager or MyAchievement instances.
 */
using UnityEngine;
using OBTAVEL.IAP;

public class ButtonController : InputBase
{
	public enum Button {
		Sounds,
		Music,
		Play,
		Settings,
		Pause,
		Resume,
		Menu,
		Restart,
		Purchase,
		SpeedUp,
		SpeedDown,
		PlayerMoveLeft,
		PlayerMoveRight,
		OtherGames,
		Achieve,
		touchAchieve,
		Rate,
        ControlSwitcher,
        EnableTurnByAccel,
        EnableTurnByTouch,
        EnableAccelByButtons,
        EnableAccelByTap,
        SelectControll,
    }

	/// <summary>
	/// Chooses which action OnButtonPress runs on release, and which speed call OnTouchMove makes.
	/// </summary>
	public Button type;
	/// <summary>
	/// Index 0 is the released look and index 1 is the pressed look. For radio buttons, indexes 2
	/// and 3 are the released and pressed looks while is_enabled is false.
	/// </summary>
	public Sprite[] sprites;
	public bool radio = false;
	public bool is_enabled = true;

	SpriteRenderer button_renderer;

	void Awake() {
		button_renderer = gameObject.GetComponent<SpriteRenderer>();
	}

	void OnEnable() {
		Init();
	}

    public void Init () {
		// Only a radio ControlSwitcher reads the current touch-control setting on each enable, so
		// its sprite matches MenuController before ButtonUp draws it.
		if (radio && type == Button.ControlSwitcher) {
			SwitchRadio(MenuController.Instance.IsTouchControlEnabled);
		}
		ButtonUp();
	}

	public  void SetButtonState(bool enable) {
		is_enabled = enable;
		ButtonUp();
	}

	void SwitchRadio(bool enable) {
		is_enabled = enable;
	}

    public void ControlButton()
    {
        // The button state is set from the flag read back after toggling, so the sprite follows
        // the value MenuController holds.
        MenuController.Instance.EnableTouchControl(!MenuController.Instance.IsTouchControlEnabled);
        SetButtonState(MenuController.Instance.IsTouchControlEnabled);
    }

    public void PlayButton() {
		PlaygroundController.instance.ShowMap();
	}

	public void MenuButton() {
		PlaygroundController.instance.Menu();
	}

	public void PauseButton() {
		PlaygroundController.instance.Pause();
	}

	public void ResumeButton() {
		PlaygroundController.instance.Continue();
	}

	public void RestartButton() {
		PlaygroundController.instance.ShowMap();
	}

	public void MoveLeft() {
		Debug.Log("Left");
	}

	public void MoveRight() {
		Debug.Log("Right");
	}

	public void SpeedUpButton() {
		PlaygroundController.instance.SpeedUp();
	}

	public void SpeedDownButton() {
		PlaygroundController.instance.SpeedDown();
	}

	public void PurchaseButton() {
		BillingManager.Purchase(Products.SKU_ADMOB);
	}

	public void OtherGamesButton() {
		Application.OpenURL("");
	}

	public void ShowAchieve()
	{
		PlaygroundController.instance.ShowMyAchieve(false);
	}

	public void TouchAchieve()
	{
		MyAchievement.Instance.TouchAchivment();
	}

	public void OnButtonPress() {
		OBTAVEL.ButtonClickSound.Play();

		// SpeedUp and SpeedDown do nothing on release because they act in OnTouchMove. Types with
		// no case, such as Sounds or Settings, only play the click sound.
		switch(type) {
			case Button.Play	:	PlayButton();	break;
			case Button.Menu	:	MenuButton();	break;
			case Button.Pause	:	PauseButton();	break;
			case Button.Resume	:	ResumeButton();	break;
			case Button.Restart	:	RestartButton();	break;
			case Button.Purchase :	PurchaseButton();	break;
			case Button.SpeedUp:	break;
			case Button.SpeedDown:	break;
			case Button.PlayerMoveLeft:	MoveLeft();	break;
			case Button.PlayerMoveRight:	MoveRight();	break;
			case Button.OtherGames:	OtherGamesButton();	break;
			case Button.Achieve:	ShowAchieve();	break;
			case Button.touchAchieve: TouchAchieve(); break;
            case Button.ControlSwitcher: ControlButton(); break;

        }
	}

	public void ButtonDown() {
		if (radio) {
			if (sprites.Length > 0) {
				// With three sprites, a disabled radio button shows sprite 1 when pressed, because
				// sprite 3 is missing.
				button_renderer.sprite = is_enabled ? sprites[1] : sprites.Length > 3 ? sprites[3] : sprites[1];
			}
		} else if (sprites.Length > 0 && button_renderer != null) {
			button_renderer.sprite = sprites[1];
		}
	}

	public void ButtonUp() {
		if (radio) {
			if (sprites.Length > 0) {
                // A disabled radio button with two or fewer sprites shows sprite 1 on release,
                // so it keeps its pressed look.
                button_renderer.sprite = is_enabled ? sprites[0] : sprites.Length > 2 ? sprites[2] : sprites[1];
			}
		} else if (sprites.Length > 0 && button_renderer != null) {
			button_renderer.sprite = sprites[0];
		}
	}

	public override bool OnTouchDown(Vector2 point) {
		focus = true;
		// Focus is registered here. OnTouchUp removes it and fires the action only when focus was
		// set by this touch-down.
		InputManager.Instance.SetFocus(GetComponent<InputBase>());
		ButtonDown();
		return true;
	}

	public override bool OnTouchUp(Vector2 point) {
		if (focus) {
			focus = false;
			InputManager.Instance.RemoveFocus(GetComponent<InputBase>());
			ButtonUp();
			// The action runs only if the release point is still inside the collider, so dragging
			// off before lifting cancels the press.
			if (this.gameObject.GetComponent<Collider2D>().OverlapPoint(point)) {
				OnButtonPress();
			}
		}
		return true;
	}

	public override bool OnTouchMove(Vector2 point) {
		// Speed buttons call their action on every move event, whether or not they hold focus.
		switch(type) {
			case Button.SpeedUp:		SpeedUpButton();	break;
			case Button.SpeedDown:	SpeedDownButton();	break;
		}

		if (focus) {
			if (this.gameObject.GetComponent<Collider2D>().OverlapPoint(point)) {
				ButtonDown();
			} else {
				ButtonUp();
			}
		}

		return true;
	}

	public override bool OnTouchExit(Vector2 point) {
		// Clears focus without RemoveFocus or OnButtonPress, so a later touch-up fires nothing.
		focus = false;
		ButtonUp();
		return true;
	}

}
