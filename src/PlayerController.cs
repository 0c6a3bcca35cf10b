/*
 * Moves the player sideways through a Rigidbody2D and reacts to obstacle triggers. Input comes
 * from Moving and StopMoving, from the accelerometer, or both, depending on MenuController's
 * control type. MyUpdate, called by other code rather than by Unity, scales the sideways speed by
 * world velocity and stops outward motion beyond x ±1.8. Triggers lead to SlowDown, Hit with
 * Accident, Die, or a paving flag. Init must run before MyUpdate because it fetches the
 * Rigidbody2D, Animator and WorldMove.
 */
using UnityEngine;
using DG.Tweening;
using OBTAVEL;

public class PlayerController : MonoBehaviour
{
	public static PlayerController Instance;

	public AudioClip sound_jump;
	public AudioClip sound_accident;
	public AudioClip sound_puddle;

	Vector3 MyVector;
	private Animator anim;
	private float factor;                       // Фактор скорости в зависимости от начальной (скорость мира, говоря проще), 
	private float moving_factor;                // Фактор движения
	private float speed = 4f;
	/// <summary>
	/// Half-width of the x range the player may move outward within.
	/// </summary>
	private float whith = 1.8f;
	private float side_moving_speed = 2f;
	private bool paving;

	private WorldMove world;
	private Rigidbody2D body;

	public GameObject starsObject;

    public bool slowDown;
    public bool onHit;

    public float hitTime = 3f;

    MovingDirection direction = MovingDirection.None;
    public MovingDirection CurrentDirection
    {
        get
        {
            return direction;
        }
    }

    private void Awake ()
	{
		Instance = this;
	}

    public void Init()
    {
        onHit = false;
        starsObject.SetActive(false);
        transform.position = new Vector3(MyConstants.line[2], 0.2f, -0.02f);
        body = GetComponent<Rigidbody2D>();
        body.isKinematic = false;
        foreach (var item in GetComponentsInChildren<SpriteRenderer>())
        {
            if(item.gameObject.tag == "playerShadow")
            {
                item.DOFade(0.5f, 0.2f);
            }
            else
            {
                item.DOFade(1f, 0.2f);
            }
        }

        MyVector = transform.position;
        // Z is derived from y so the player sorts in depth with the cars.
        MyVector.z = PlaygroundController.calcZpositionCar(transform.position.y);
        transform.position = MyVector;

        world = WorldMove.instance;
        // Takes the first Animator found on this object or its children.
        anim = GetComponentsInChildren<Animator>()[0];
        moving_factor = 0.0f;
        direction = MovingDirection.None;
    }

    // Пришла команда на движение
    public void Moving(MovingDirection _direction)
    {
        direction = _direction;
        if (direction == MovingDirection.Left) moving_factor = -1;
        else if (direction == MovingDirection.Right) moving_factor = 1;
        else
        {
            moving_factor = 0f;
        }
    }

    // Команда прекратить движение
    public void StopMoving()
    {
        moving_factor = 0f;
        direction = MovingDirection.None;
    }

    public void Pause ()
	{
		body.velocity = Vector2.zero;
	}

	public void MyUpdate()
	{
        if (PlaygroundController.instance.PAUSE == true)
		{
			body.velocity = Vector2.zero;
			return;
		}

		// Example: a world velocity of 1.5 divided by maxSpeed 3 gives 0.5, so a button move runs
		// at 2 × 1 × 0.5 = 1.
		factor = world.GetVelosity() / MyConstants.maxSpeed;

        // This control type lets button input override tilt while a direction is held.
        if (MenuController.currentControll == MenuController.ControllType.Contr5)
        {
            Debug.Log("moving factor: " + moving_factor);

            if (moving_factor != 0f)
            {
                body.velocity = new Vector2(side_moving_speed * moving_factor * factor, 0);
            }
            else
            {
                body.velocity = new Vector2(Input.acceleration.x * speed * factor, 0);
            }
        }
        else if (MenuController.currentControll == MenuController.ControllType.Contr1 ||
                 MenuController.currentControll == MenuController.ControllType.Contr4)
        {
            body.velocity = new Vector2(side_moving_speed * moving_factor * factor, 0);
        }
        else if (MenuController.currentControll == MenuController.ControllType.Contr2 ||
                 MenuController.currentControll == MenuController.ControllType.Contr3)
        {
            body.velocity = new Vector2(Input.acceleration.x * speed * factor, 0);
        }

        // Only motion further outward is stopped. At x 1.9, moving right is zeroed but moving left
        // is kept.
        if (body.velocity.x > 0) {
            if (transform.position.x >= whith) {
                body.velocity = new Vector2(0, 0);
            }
        } else {
            if (transform.position.x <= -whith) {
                body.velocity = new Vector2(0, 0);
            }
        }

        // paving is set by a trigger and cleared here, so the faster animation lasts for one
        // MyUpdate before returning to speed 1.
        if (paving) {
            anim.speed = 1.5f + WorldMove.instance.GetVelosity();
            paving = false;
        } else {
            anim.speed = 1f;
        }
	}
    
    /// <summary>
    /// Raises slowDown for 0.4 s and tells the car it touched to speed up.
    /// </summary>
    public void SlowDown(CarController carRef)
    {
        slowDown = true;

        DOVirtual.DelayedCall(0.4f, () => {
            slowDown = false;
        });

        carRef.SpeedUp();
    }

    /// <summary>
    /// Stars show for hitTime seconds. Each call schedules its own reset, so an earlier call's
    /// reset also clears a later hit.
    /// </summary>
    public void Hit()
    {
        onHit = true;
        starsObject.SetActive(true);
        
        DOVirtual.DelayedCall(hitTime, ()=> {
            onHit = false;
            starsObject.SetActive(false);
        });
    }

    // Прыжок
    public void Jump ()
	{
		// GetComponentInChildren<Transform>() yields this object's own Transform, and enumerating
		// it visits the direct children. Each shadow child drops 1.5 units and rises back, 0.3 s
		// each way.
		foreach (Transform obj in transform.GetComponentInChildren<Transform>()) {
			if (obj.gameObject.tag == "playerShadow") {
				AudioController.PlaySound(Instance.sound_jump, StreamGroup.FX);
				obj.DOLocalMoveY (obj.localPosition.y - 1.5f, 0.3f).OnComplete(()=>{
					obj.DOLocalMoveY (obj.localPosition.y + 1.5f, 0.3f);
				});
			}
		}
	}

	public void Die()
	{
		PlaygroundController.instance.ShowMyAchieve(true);
	}

	// Авария
	public void Accident ()
	{
		// Any renderer still fading means the last accident is not over yet.
		bool animation = false;
		foreach (SpriteRenderer obj in GetComponentsInChildren<SpriteRenderer>()) {
			animation = animation || DOTween.IsTweening(obj);
		}
		if (animation == false) {
			PlaygroundController.instance.Accident();
			body.isKinematic = true;
			AudioController.PlaySound(sound_accident, StreamGroup.FX);
			foreach (SpriteRenderer obj in GetComponentsInChildren<SpriteRenderer>()) {
				// Each renderer blinks to transparent six times, 0.5 s each, while the body stays
				// kinematic. Each renderer's completion restores all renderers: 0.5 alpha for the
				// shadow and 1 for the rest.
				obj.DOFade (0.0f, 0.5f).SetLoops(6).OnComplete(()=>{
					body.isKinematic = false;
					foreach (SpriteRenderer o in GetComponentsInChildren<SpriteRenderer>()) {
						if (o.gameObject.tag == "playerShadow") {
							o.DOFade(0.5f, 0.2f );
						}else{
							o.DOFade(1f, 0.2f );
						}
					}
				});
			}
        }
	}

    public void CleanTween ()
    {
        // Completes every active DOTween tween, not only the player's.
        DOTween.CompleteAll();
    }

	public void jumpPaving()
	{
		anim.speed = 1f + WorldMove.instance.GetVelosity();
	}

	void OnCollisionEnter2D (Collision2D coll)
	{

	}

	// Триггер с препятствиями
	void OnTriggerEnter2D (Collider2D coll)
	{
		// Reset on every trigger entry; only a paving collider sets it again.
		paving = false;
		// Car contact only slows the player and returns, skipping every check below.
		if(coll.gameObject.tag == "barrierCar")
		{
			SlowDown(coll.gameObject.GetComponent<CarController>());
			return;
		}

		if(coll.gameObject.tag == "barrier")
		{
			Hit();

            coll.gameObject.GetComponent<SmallBarrier>().OnHit();

			Accident();
        }

		if(coll.gameObject.tag == "roadMarking")
		{
			Hit();

			Accident();
		}

        // Trains and drawbridges end the run by showing the achievement panel.
        if (coll.gameObject.tag == "train"|| coll.gameObject.tag == "drawbridge")
        {
            Die();
        }
		if(coll.gameObject.tag == "paving")
		{
			paving = true;
		}
    }
}
