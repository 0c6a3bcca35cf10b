/*
 * Toggles a slide-out panel: ShowMenu flips sliderShown and plays one DOTween sequence that spins
 * Rotator and slides Slider along x, clearing isMoving when it ends. OnEsc closes the panel when
 * it is shown and reports whether it did.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GoToGameScript : MonoBehaviour
{
	private bool isMoving = false;

	public RectTransform Slider, Rotator;
	private Sequence seq;
	private bool sliderShown = true;
	public Vector2 sliderOffset = new Vector2(-8.5f, 0f);
	public float sliderDeuration = 0.5f;

	private void Start()
	{
		isMoving = false;
		sliderShown = true;
		if (Rotator != null)
			Rotator.localRotation = Quaternion.identity;
		if (Slider != null)
			Slider.localPosition = Vector3.right * Slider.sizeDelta.x;
	}

	public void ShowMenu()
	{
		// A press mid-animation kills the old sequence, and the new one starts from wherever the
		// rotator and slider stopped.
		if (seq != null && isMoving)
			seq.Kill();

		sliderShown = !sliderShown;
		isMoving = true;
		seq = DOTween.Sequence();

		if (Rotator != null)
		{
			// LocalAxisAdd adds a full 360° turn when showing, ending at the same angle, and adds
			// nothing when hiding.
			seq.Join(Rotator.DOLocalRotate(sliderShown ? new Vector3(0f, 0f, 360f) : Vector3.zero, sliderDeuration, RotateMode.LocalAxisAdd));
		}
			
		
			if (Slider != null)
		{
			Vector2 offset = sliderShown ? Vector2.zero : sliderOffset;
			// Joined to seq, so a second press kills it too and seq's callback waits for the slide.
			seq.Join(Slider.DOLocalMoveX(sliderShown ? Slider.rect.width : 0f, sliderDeuration).SetEase(Ease.OutBack, 3.0f, 1.4f));
		}
		seq.AppendCallback(StopMoving);


	}

	void StopMoving()
	{
		isMoving = false;
	}

	public bool OnEsc()
	{
		if (sliderShown)
		{
			ShowMenu();
			return true;
		}
		else
			return false;
	}
}
