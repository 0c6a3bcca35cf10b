/*
 * Moves a menu panel to local x 0 to show it or x 15 to hide it, and registers it with
 * ExternalLinksManager while it is shown. Each move holds MyConstants.anim until its tween
 * completes, and a call made while that flag is set does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using OBTAVEL;

public class MyMenu : MonoBehaviour,IExternalLinkView {

	public bool show = true;

	public static MyMenu Instance;

    public Canvas canvas;

	public bool IsStatic
	{
		get{ return false; }
	}

	void Awake()
	{
		Instance = this;
	}

	public void Show(float time)
	{
        if (MyConstants.anim == true)
        {
            return;
        }
		ExternalLinksManager.AddLink(this);

		show = true;

		MyConstants.anim = true;

        // The tween has zero duration, so the panel jumps to x 0. SetUpdate(true) makes the tween
        // ignore Time.timeScale, so it still runs while time is scaled to 0.
        transform.DOLocalMoveX(0,0, false).SetEase(Ease.InOutElastic).SetUpdate (true).OnComplete(()=> {
            MyConstants.anim = false;
        });
    }

	public void Hide(float time)
	{
        // While another panel is animating, Hide is skipped entirely, leaving the link and show
        // flag unchanged.
        if (MyConstants.anim == true)
        {
            return;
        }
        ExternalLinksManager.DeleteLink(this);
		show = false;

        MyConstants.anim = true;

        transform.DOLocalMoveX(15, 0, false).SetEase(Ease.InOutElastic).SetUpdate (true).OnComplete(()=> {
            MyConstants.anim = false;
        });
    }
    #region IExternalLinkView implementation
    public bool isMyActive ()
    {
        return gameObject.activeSelf;
    }

    public void SetMyActive (bool value)
    {
        gameObject.SetActive(value);
    }

    public void Show (bool param)
    {
        this.gameObject.SetActive (param);
    }
    #endregion

    void OnDestroy()
    {
        ExternalLinksManager.DeleteLink(this);
    }

}
