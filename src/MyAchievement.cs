/*
 * Scales an achievement panel in and out with DOTween and, once the panel is open, turns hero
 * portraits from grey to color one at a time according to distance travelled. SetCountOpenHeroes
 * converts meters into a count of unlocked heroes. Show scales the panel up and then calls
 * ShowHero. Hide scales it down, greys the heroes again, and then either resumes play or, when
 * gameOver is set, marks the level not completed and shows the game-over screen. The static
 * MyConstants.anim flag is shared with other panels, while the instance anim flag stops a tap from
 * hiding the panel until the hero reveal finishes.
 */
using UnityEngine;
using DG.Tweening;
using OBTAVEL;

public class MyAchievement : MonoBehaviour, IExternalLinkView
{
    public bool IsStatic
    {
        get{ return false; }
    }

    /// <summary>
    /// Distance at which every hero is unlocked; below it the unlocked count grows linearly with
    /// meters.
    /// </summary>
    private int maxMeters = 5000;
    private float timeShowNewPerson = 1f;

	public static MyAchievement Instance;

	public GameObject table;

    /// <summary>
    /// Indexed in parallel with heroesGrey and heroesColor; HideHero walks every entry here and
    /// reads heroesGrey at the same index, so heroesGrey needs at least this many sprites.
    /// </summary>
    public SpriteRenderer[] cuurrentHeroes;
    public Sprite[] heroesGrey;
    public Sprite[] heroesColor;
    public GameObject friendGhost;

    /// <summary>
    /// Count last announced by ShowNewPerson; when it differs from countOpenHero, the next
    /// ShowNewPerson call plays the ghost animation.
    /// </summary>
    private int oldCountOpenHero;
    private int countOpenHero;

    /// <summary>
    /// True from Hide until ShowHero's sequence completes; while it is true, Update and
    /// TouchAchivment do not hide the panel.
    /// </summary>
    public bool anim;
    public bool animPlay;
    public bool gameOver;

    public bool show = true;

    private void Awake()
    {
		Instance = this;
    }

	void Update () {
        
        // Any touch or left click hides the panel once the reveal is idle; Hide sets anim again,
        // so this cannot retrigger every frame.
        if (anim == false && (Input.touchCount > 0 || Input.GetMouseButtonDown(0) == true))
        {
			Hide (0.2f);
        }
	}

	public void TouchAchivment() {
        if (anim == false)
        {
			Hide (0.2f);
        }
}

	public void Show(float time)
	{
        if (MyConstants.anim == true)
        {
            return;
        }

		show = true;

		MyConstants.anim = true;
		// The shared MyConstants.anim flag blocks other panels from animating until this scale-in
		// completes; hero reveal starts only afterwards, and clears anim when it ends.
		transform.DOScale(new Vector3(1, 1, 1), time).SetEase(Ease.InOutElastic).OnComplete(() => {
			MyConstants.anim = false;
            ShowHero();
		});
		// Registered while shown; Hide and OnDestroy remove the link.
		ExternalLinksManager.AddLink(this);
	}

	public void Hide(float time)
	{
		show = false;

        // Only ShowHero clears this, so taps stay ignored after hiding until the panel is shown
        // and revealed again.
        anim = true; 
	
        MyConstants.anim = true;

        // Both branches scale to zero and grey the heroes; they differ only in what runs after the
        // tween completes.
        if (!gameOver) 
		{
			transform.DOScale (Vector3.zero, time).SetEase (Ease.InOutElastic).OnComplete (() => {
				HideHero ();
				MyConstants.anim = false;           
				PlaygroundController.instance.Continue ();
			});
		} 
		else 
		{
			transform.DOScale (Vector3.zero, time).SetEase (Ease.InOutElastic).OnComplete (() => {
				HideHero();
				MyConstants.anim = false;
				GameSettings.SetNotCompletedLevel (WorldMove.instance.currentLevel);
				PlaygroundController.instance.ShowGameOverInfinit ();
			});
		}
        ExternalLinksManager.DeleteLink(this);
    }

    /// <summary>
    /// Appends one 0.3 s shake per unlocked hero and swaps its sprite to color as that shake
    /// starts. For example, three unlocked heroes play one after another for about 0.9 s, and then
    /// anim is cleared.
    /// </summary>
    private void ShowHero ()
    {
        Sequence mySequence = DOTween.Sequence();
        for(int x = 0; x < countOpenHero; x++)
        {
            // Per-iteration locals let each OnStart closure keep its own renderer and sprite.
            SpriteRenderer sr = cuurrentHeroes[x];
            Sprite s = heroesColor[x];
            Transform tHeroe = cuurrentHeroes[x].GetComponent<Transform>();
            tHeroe.localScale = Vector3.one;
            mySequence.Append(tHeroe.DOShakeScale(0.3f, 1, 10, 90).OnStart(() => {
                SetSprite(sr, s);
            }));
        }
        mySequence.OnComplete(() => {
            anim = false;
        });
        // With no unlocked heroes, anim is cleared here directly rather than waiting on the empty
        // sequence.
        if(countOpenHero == 0)
        {
            anim = false;
        }
    }

    delegate void myDelegate(SpriteRenderer obj, Sprite sprite);

    private void SetSprite(SpriteRenderer sr, Sprite s)
    {
        sr.sprite = s;
    }

    /// <summary>
    /// If the count changed since the last call, shows the newest hero on friendGhost and records
    /// the count. Otherwise it recomputes the count from countMeters, so a newly unlocked hero
    /// appears on the following call.
    /// </summary>
    public void ShowNewPerson(float countMeters)
    {
        if(oldCountOpenHero != countOpenHero)
        {
            oldCountOpenHero = countOpenHero;

            friendGhost.GetComponent<SpriteRenderer>().sprite = heroesColor[countOpenHero - 1];
            friendGhost.transform.DOShakeScale(timeShowNewPerson, 1, 10, 90).OnComplete(() => {
                // Shrinks and moves to the local origin at the same time, then parks the ghost at
                // local x 4 with full scale and no sprite, ready for the next hero.
                friendGhost.transform.DOScale(Vector3.zero, timeShowNewPerson);                         
                friendGhost.transform.DOLocalMove(Vector3.zero, timeShowNewPerson).OnComplete(()=>{
                    friendGhost.GetComponent<SpriteRenderer>().sprite = null;
                    friendGhost.transform.localPosition = Vector3.right * 4f;
                    friendGhost.transform.localScale = Vector3.one;
                });
            });
        }
        else
        {                
            SetCountOpenHeroes(countMeters);
        }
    }

    private void HideHero ()
    {
        for(int x = 0; x < cuurrentHeroes.Length; x++)
        {
            cuurrentHeroes[x].sprite = heroesGrey[x];
        }
    }

    /// <summary>
    /// Example: with 5 color sprites, 2600 m gives f = 0.52 and (int)2.6 = 2 heroes; 5000 m or more
    /// gives all 5.
    /// </summary>
    public void SetCountOpenHeroes (float countMeters)
    {
        float f = countMeters / maxMeters;

        if (f >= 1)
        {
            countOpenHero = heroesColor.Length;
        }
        else
        {
            countOpenHero = (int)(heroesColor.Length * f);
        }
    }

    /// <summary>
    /// Zeroing both counters together means no ghost plays until a new hero is unlocked.
    /// </summary>
    public void ResetSelf()
    {
        gameOver = false;
        countOpenHero = 0;
        oldCountOpenHero = 0;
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

    /// <summary>
    /// Unlike Show(float), this only toggles the object's active state.
    /// </summary>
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
