/*
 * Drives one traffic car. Each MyUpdate first probes nearby objects with 2D linecasts on the Cars
 * layer and picks a Move from which probes hit. It then turns that Move into a target lane and
 * speed and eases the car toward them. Init or Show must run before MyUpdate, since they fetch the
 * WorldMove and TrafficController singletons and roll the speed. The lane index lives in pos.y (0
 * to 3) and CalcLine updates it as the car crosses lanes. ChangeSpeed, Stop and the SpeedChanger
 * coroutine alter speedTMP, the speed the car returns to under Move.none.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Random = UnityEngine.Random;

public class CarController : MonoBehaviour
{
	public static CarController Instance;

	public GameObject shadow;
	private Vector3 MyVector;
	private RaycastHit hit;
	private WorldMove world;
	private float speed;
	/// <summary>
	/// Cruise speed that Move.none copies back into speed after slowdown zeroed it; ChangeSpeed
	/// tweens it, Stop sets it to 0, and isStoped reads it.
	/// </summary>
	private float speedTMP;
	private float currentSpeedX;
	private float currentSpeedY;
	private float worldVelosity;

	public Transform frontLeftSinghtStart;
	public Transform frontLeftSinghtEnd;
	public Transform frontRightSinghtStart;
	public Transform frontRightSinghtEnd;

	public Transform middleLeftSinghtStart;
	public Transform middleLeftSinghtEnd;
	public Transform middleRightSinghtStart;
	public Transform middleRightSinghtEnd;

	public Transform leftSinghtStart;
	public Transform leftSinghtEnd;
	public Transform rightSinghtStart;
	public Transform rightSinghtEnd;

	public Transform StopStart;
	public Transform StopEnd;

	public Transform SinghtStart1;
	public Transform SinghtEnd1;

	public Transform SinghtStart2;
	public Transform SinghtEnd2;

	public bool middleLeft;
	public bool middleRight;

	public bool frontLeft;
	public bool frontRight;

	public bool left;
	public bool right;

	public bool stop;

	public TrafficController Traffic;

	public RaycastHit2D whatIHit;
	public RaycastHit2D whatIHit1;

	public enum Move
	{
		none,
		left,
		right,
		mix,
		slowdown
	}

	public float calcAccelerate;
	private bool speedUp;
	public Move currentMove = Move.none;
	private Vector2 pos;
	/// <summary>
	/// Lane offset (-1, 0 or +1) added to pos.y to pick the target lane's x; CalcLine resets it to
	/// 0 once the car has crossed into a neighbouring lane.
	/// </summary>
	public int changeLine;

	public void Init()
	{
		MyVector = new Vector3();
		world = WorldMove.instance;
		speed = Random.Range(MyConstants.speedMin, MyConstants.speedMax);
		speedTMP = speed;
		pos = new Vector2();
		changeLine = 0;
		Traffic = TrafficController.Instance;
	}

	public void MyUpdate()
	{
		Raycasting();

        // z is recomputed from y every frame through calcZpositionCar, before the car moves.
        MyVector = transform.position;
        MyVector.z = PlaygroundController.calcZpositionCar(transform.position.y);
        transform.position = MyVector;

        worldVelosity = world.GetVelosity();
        // Lerp factor is reset each frame: it stays 0.5 for left, right and mix, and is raised to
        // 1 for slowdown and none.
        calcAccelerate = 0.5f;
		switch (currentMove)
		{
			case Move.left:
				// At the edge lanes (0 for left and mix, 3 for right) the offset stays 0, so pos.y
				// + changeLine never leaves 0–3.
				changeLine = pos.y == 0 ? 0 : -1;
				break;
			case Move.right:
				changeLine = pos.y == 3 ? 0 : 1;
				break;
			case Move.mix:
				changeLine = pos.y == 0 ? 0 : -1;
				break;
			case Move.slowdown:
				speed = 0;
				calcAccelerate = 1;
				break;
			case Move.none:
				calcAccelerate = 1;
				speed = speedTMP;
				changeLine = 0;
				break;
		}
		CalcLine();

		// During slowdown the target x stays on the current lane, even if changeLine is still
		// nonzero from an earlier frame.
		currentSpeedX = currentMove != Move.slowdown ? MyConstants.line[(int)pos.y + changeLine] : MyConstants.line[(int)pos.y];
		// Target y drop is the car's own speed minus the world's scroll speed: speed 5 with
		// worldVelosity 3 lowers the target by 2. A boost uses 1.2 × speedMax instead, and a car
		// at speed 0 has its target raised by worldVelosity.
		currentSpeedY = (speedUp ? MyConstants.speedMax * 1.2f : speed) - worldVelosity;
		MyVector = transform.position;
		MyVector.y -= currentSpeedY;
		MyVector.x = currentSpeedX;

		// Each frame covers only deltaTime × calcAccelerate of the gap, so lane changes (factor
		// 0.5) close it at half the rate of straight driving.
		transform.localPosition = Vector3.Lerp(transform.position, MyVector, Time.deltaTime * calcAccelerate);
	}


	/// <summary>
	/// If this car is standing still the player gets Hit instead; otherwise the car uses the
	/// boosted speed for one second, ended by a DOTween delayed call.
	/// </summary>
	public void SpeedUp()
	{
		if (speed == 0)
			PlayerController.Instance.Hit();
		else
		{
			speedUp = true;
			DOVirtual.DelayedCall(1, () => speedUp = false);
		}
	}

	private void Awake()
	{
		Instance = this;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Resets state through Init, stores side and lane in pos, places the car at the lane's x and
	/// the side's y, then activates it. For side 0 speed is re-rolled below maxSpeedBottom, but
	/// speedTMP keeps the value Init rolled, and Move.none restores that one.
	/// </summary>
	public void Show(int side, int line)
	{
		Init();
		pos = new Vector2(side, line);
		if (side == 0)
			speed = Random.Range(MyConstants.speedMin, MyConstants.maxSpeedBottom);
		transform.position = new Vector3(MyConstants.line[line], MyConstants.side[side], transform.position.z);
		gameObject.SetActive(true);
	}

	public bool isShow()
	{
		return gameObject.activeSelf;
	}

	public Vector3 GetCurrentPos()
	{
		return transform.position;
	}

	public Vector2 GetShowPos()
	{
		return pos;
	}

	/// <summary>
	/// Once x is at least widthLine from the current lane's x, the index moves: x below the lane's
	/// x drops pos.y by one (not below 0), x above raises it (not above 3). Example: pos.y 1 under
	/// Move.right, x passes line[1] + widthLine, so pos.y becomes 2 and changeLine 0, and this
	/// frame targets lane 2.
	/// </summary>
	private void CalcLine()
	{
		var distanceLine = MyConstants.line[(int)pos.y] - transform.position.x;
		if (Mathf.Abs(distanceLine) >= MyConstants.widthLine)
		{
			if (distanceLine > 0)
			{
				pos.y = pos.y == 0 ? pos.y : pos.y - 1;
				changeLine = 0;
			}

			if (distanceLine < 0)
			{
				pos.y = pos.y == 3 ? pos.y : pos.y + 1;
				changeLine = 0;
			}
		}
	}

	/// <summary>
	/// Each probe is a linecast between two child transforms on the Cars layer. The bools record
	/// hits, and whatIHit/whatIHit1 keep the two sight-line hits for CheckColision. The branches
	/// decide from the outer side probes first, then let the middle probes override. The DrawLine
	/// calls only draw the probes for debugging.
	/// </summary>
	private void Raycasting()
	{
		frontLeft = Physics2D.Linecast(frontLeftSinghtStart.position, frontLeftSinghtEnd.position, 1 << LayerMask.NameToLayer("Cars"));
		frontRight = Physics2D.Linecast(frontRightSinghtStart.position, frontRightSinghtEnd.position, 1 << LayerMask.NameToLayer("Cars"));
		middleLeft = Physics2D.Linecast(middleLeftSinghtStart.position, middleLeftSinghtEnd.position, 1 << LayerMask.NameToLayer("Cars"));
		middleRight = Physics2D.Linecast(middleRightSinghtStart.position, middleRightSinghtEnd.position, 1 << LayerMask.NameToLayer("Cars"));
		left = Physics2D.Linecast(leftSinghtStart.position, leftSinghtEnd.position, 1 << LayerMask.NameToLayer("Cars"));
		right = Physics2D.Linecast(rightSinghtStart.position, rightSinghtEnd.position, 1 << LayerMask.NameToLayer("Cars"));
		stop = Physics2D.Linecast(StopStart.position, StopEnd.position, 1 << LayerMask.NameToLayer("Cars"));
		whatIHit = Physics2D.Linecast(SinghtStart1.position, SinghtEnd1.position, 1 << LayerMask.NameToLayer("Cars"));
		whatIHit1 = Physics2D.Linecast(SinghtStart2.position, SinghtEnd2.position, 1 << LayerMask.NameToLayer("Cars"));

		// Both sides blocked: keep the lane, or brake if either front probe hits.
		if (left && right)
		{
			currentMove = Move.none;

			if (frontLeft || frontRight)
				currentMove = Move.slowdown;
		}
		else if (left && !right)
		{
			// Left blocked: dodge right when something is ahead, or brake if middleRight also
			// hits. The middle probes then override: only middleLeft gives right, only middleRight
			// gives slowdown, and both give none.
			currentMove = Move.none;

			if (frontLeft || frontRight)
			{
				currentMove = Move.right;
				if (middleRight)
					currentMove = Move.slowdown;
			}

			if (middleLeft && middleRight)
				currentMove = Move.none;
			else if (middleLeft && !middleRight)
				currentMove = Move.right;
			else if (!middleLeft && middleRight)
				currentMove = Move.slowdown;
		}
		else if (right && !left)
		{
			// Mirror of the left-blocked case, with left and right swapped.
			currentMove = Move.none;

			if (frontLeft || frontRight)
			{
				currentMove = Move.left;
				if (middleLeft)
					currentMove = Move.slowdown;
			}

			if (middleLeft && middleRight)
				currentMove = Move.none;
			else if (middleLeft && !middleRight)
				currentMove = Move.slowdown;
			else if (!middleLeft && middleRight)
				currentMove = Move.left;
		}
		else
		{
			// Sides clear: steer away from whichever front probe hit, with the right-hand one
			// winning (both hit gives left). Any middle hit then replaces the front result by the
			// same rule.
			currentMove = Move.none;

			if (frontLeft || frontRight)
			{
				currentMove = Move.right;
				if (frontRight)
					currentMove = Move.left;
			}

			if (middleLeft || middleRight)
			{
				currentMove = Move.right;
				if (middleRight)
					currentMove = Move.left;
			}
		}

		// A stop-probe hit brakes the car, except when CheckRoadMarks finds a roadMarking, check
		// or barrier on either sight line.
		if (stop && !CheckRoadMarks())
			currentMove = Move.slowdown;

		Debug.DrawLine(frontLeftSinghtStart.position, frontLeftSinghtEnd.position, Color.blue);
		Debug.DrawLine(frontRightSinghtStart.position, frontRightSinghtEnd.position, Color.blue);
		Debug.DrawLine(middleRightSinghtStart.position, middleRightSinghtEnd.position, Color.green);
		Debug.DrawLine(middleLeftSinghtStart.position, middleLeftSinghtEnd.position, Color.green);
		Debug.DrawLine(leftSinghtStart.position, leftSinghtEnd.position, Color.red);
		Debug.DrawLine(rightSinghtStart.position, rightSinghtEnd.position, Color.red);
		Debug.DrawLine(SinghtStart1.position, SinghtEnd1.position, Color.yellow);
		Debug.DrawLine(SinghtStart2.position, SinghtEnd2.position, Color.yellow);
		Debug.DrawLine(StopStart.position, StopEnd.position, Color.red);
	}

	/// <summary>
	/// True only when the first sight line, as cast in the last Raycasting, hit another object
	/// tagged roadMarking or barrier. The second line and the check tag play no part here.
	/// </summary>
	public bool CheckColision()
	{
		return whatIHit.collider && whatIHit.collider.gameObject != gameObject && (whatIHit.collider.gameObject.tag == "roadMarking" || whatIHit.collider.gameObject.tag == "barrier");
	}

	/// <summary>
	/// Casts both sight lines again instead of reusing whatIHit. Hits on this car's own object are
	/// skipped, and either line reaching a roadMarking, check or barrier tag returns true.
	/// </summary>
	public bool CheckRoadMarks()
	{
		RaycastHit2D hit = Physics2D.Linecast(SinghtStart1.position, SinghtEnd1.position, 1 << LayerMask.NameToLayer("Cars"));
		RaycastHit2D hit1 = Physics2D.Linecast(SinghtStart2.position, SinghtEnd2.position, 1 << LayerMask.NameToLayer("Cars"));

		if (hit && hit.collider.gameObject != gameObject)
		{
			if (hit.collider.tag == "roadMarking" || hit.collider.tag == "check" || hit.collider.gameObject.tag == "barrier")
				return true;
		}

		if (hit1 && hit1.collider.gameObject != gameObject)
		{
			if (hit1.collider.tag == "roadMarking" || hit1.collider.tag == "check" || hit1.collider.gameObject.tag == "barrier")
				return true;
		}

		return false;
	}

	/// <summary>
	/// Sets Move.mix and tweens speedTMP over one second to a random target: between itself and
	/// speedMax when speeding up, or between maxSpeed − 1 and itself when slowing.
	/// </summary>
	public void ChangeSpeed(bool speedUp)
	{
		currentMove = Move.mix;

		if (speedUp)
			DOVirtual.Float(speedTMP, Random.Range(speedTMP, MyConstants.speedMax), 1, val => speedTMP = val);
		else
			DOVirtual.Float(speedTMP, Random.Range(MyConstants.maxSpeed - 1, speedTMP), 1, val => speedTMP = val);
	}

	/// <summary>
	/// Zeroing speedTMP keeps the car still even after Move.none restores speed from it, and marks
	/// it stopped for isStoped and SpeedChanger.
	/// </summary>
	public void Stop()
	{
		Debug.Log("Stop");
		speedTMP = 0;
		currentMove = Move.slowdown;
	}

	public bool isStoped()
	{
		return speedTMP == 0;
	}

	/// <summary>
	/// Loops until the coroutine is stopped. timer is an int from 3 to 6, so the first change comes
	/// 3–6 seconds in and later ones 4–7 seconds apart, because the reset pass also waits. Stopped
	/// cars are skipped, and Random.Range(0, 2) gives a coin flip between speeding up and slowing
	/// down.
	/// </summary>
	public IEnumerator SpeedChanger()
	{
		var timer = Random.Range(3, 7);

		while (true)
		{
			// Counts down one step a second, so a change comes every few seconds.
			timer--;

			if (timer < 0)
			{
				timer = Random.Range(3, 7);

				if (!isStoped())
					ChangeSpeed(Random.Range(0, 2) != 0);
			}

			yield return new WaitForSeconds(1);
		}
	}
}
