/*
 * Drives one road segment that cycles between an open phase lasting time and a closed phase
 * lasting timeAnim; Init sets these durations by road type. MyUdate, called from outside each
 * frame, advances the timer, colors the traffic lights, switches phase through StartAnim, EndAnim
 * and Open, and enables the colliders only while closed. It also places random small barriers from
 * WorldMove's shared list into free lanes, and Hide returns them.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Spine.Unity;
using Random = UnityEngine.Random;

public class RoadController : MonoBehaviour
{
    /// <summary>
    /// True during the closed phase; the colliders follow it.
    /// </summary>
    public bool anim;
    private float currentTime;

    private Vector3 Vector = Vector3.zero;
    private float time;
    private float timeAnim;

    /// <summary>
    /// One flag per lane, set by addBarriers and cleared only by cleanBarriers.
    /// </summary>
    private bool[] position = new bool[4];

    /// <summary>
    /// Scales the distance the crossing objects travel; trains use 2.
    /// </summary>
    private float factor = 1f;
    /// <summary>
    /// Set to the negation of Open's argument; Init uses it for the barriers and colliders.
    /// </summary>
    public bool ON;

    public BoxCollider2D check;

    public List<Transform> objList;
    public List<Transform> objListAnim;

    /// <summary>
    /// Endpoints come in pairs (0-1, 2-3, ...), so both lists need an even count; line also sets
    /// how many objects cross.
    /// </summary>
    public List<Transform> line;
    public List<Transform> lineCheking;
    private bool showBarrier;
    private Sequence animwent;
    public List<MyTrafficLight> trafficLight;

    public List<MyBarrier> barrier;

    public List<MyBridge> bridge;

    public enum RoadType
    {
        none,
        train,
        intersection,
        crosswalk,
        bridge,
        drawbridge
    }

    public RoadType currentRoadType;

    /// <summary>
    /// Each typed road has a 50% chance of small barriers. Only train and drawbridge initialize
    /// their own barrier list with ON, and all traffic lights start green.
    /// </summary>
    public void Init()
    {
        switch (currentRoadType)
        {
            case RoadType.train:

                time = MyConstants.TRAIN_Time;
                timeAnim = MyConstants.TRAIN_Time_Anim;
                factor = 2;
                if (Random.Range(0f, 1f) < 0.5f)
                {
                    addBarriers();
                }
                foreach (MyBarrier item in barrier)
                {
                    item.Init(ON);
                }


                break;
            case RoadType.bridge:
                // The bridge gets huge durations, so in practice it never leaves the open phase.
                time = 1e18f;
                timeAnim = 1e15f;
                if (Random.Range(0f, 1f) < 0.5f)
                {
                    addBarriers();
                }
           
                break;
            case RoadType.crosswalk:

                time = MyConstants.CROSSWALK_Time;
                timeAnim = MyConstants.CROSSWALK_Time_Anim;
                if (Random.Range(0f, 1f) < 0.5f)
                {
                    addBarriers();
                }
                break;
            case RoadType.intersection:

                time = MyConstants.INRERSECTION_Time;
                timeAnim = MyConstants.INRERSECTION_Time_Anim;
                if (Random.Range(0f, 1f) < 0.5f)
                {
                    addBarriers();
                }
                break;
            case RoadType.drawbridge:

                time = MyConstants.DRAWBRIDGE_Time;
                timeAnim = MyConstants.DRAWBRIDGE_Time_Anim;
                if (Random.Range(0f, 1f) < 0.5f)
                {
                    addBarriers();
                }
                foreach (MyBarrier item in barrier)
                {
                    item.Init(ON);
                }
                break;
        }

        if (trafficLight.Count > 0)
        {
            for (int j = 0; j < trafficLight.Count; j++)
            {
                trafficLight[j].setColor("green");
            }
        }
        if(GetComponent<Collider2D>())
        {

            GetComponent<Collider2D>().enabled = ON;
            if (check)
            {

                check.enabled = ON;
            }
        }
    }

    /// <summary>
    /// Random.Range with ints excludes the maximum, so with four lanes tMin is 1 or 2. Each barrier
    /// takes a random free lane and a random inactive small barrier, both found by retrying. It is
    /// reparented to this road and placed at the lane's x and at a y between 6 and 7.5.
    /// </summary>
    public void addBarriers()
    {
        int tMin = Random.Range(1, position.Length - 1);

        for (int j = 0; j < tMin; j++)
        {
            int k = Random.Range(0, position.Length);
            while (position[k])
            {
                k = Random.Range(0, position.Length);
            }

            position[k] = true;

            int smallbarrier = Random.Range(0, WorldMove.instance.SmallBarrier.Count);
            while (WorldMove.instance.SmallBarrier[smallbarrier].isActive())
            {
                smallbarrier = Random.Range(0, WorldMove.instance.SmallBarrier.Count);
            }

            WorldMove.instance.SmallBarrier[smallbarrier].Show();
            WorldMove.instance.SmallBarrier[smallbarrier].gameObject.transform.SetParent(this.transform);
            WorldMove.instance.SmallBarrier[smallbarrier].SetPositionX(MyConstants.line[k]);
            WorldMove.instance.SmallBarrier[smallbarrier].SetPositionY(Random.Range(6f, 7.5f));
        }
    }

    /// <summary>
    /// Frees every lane, then sends the barriers parented to this road back to WorldMove's parent
    /// and hides them.
    /// </summary>
    public void cleanBarriers()
    {
        for (int j = 0; j < position.Length; j++)
        {
            position[j] = false;
        }

        for (int j = 0; j < WorldMove.instance.SmallBarrier.Count; j++)
        {

            if (this.transform == WorldMove.instance.SmallBarrier[j].GetParent())
            {
                WorldMove.instance.SmallBarrier[j].gameObject.transform.SetParent(WorldMove.instance.parentSmallBarrier);
                WorldMove.instance.SmallBarrier[j].Hide();
            }
        }
    }

    public void MyUdate()
    {
        // All three at zero means Init has not run for this road, so it runs here.
        if (currentTime == 0 && time == 0 && timeAnim == 0)
        {
            Init();
        }
        currentTime += Time.deltaTime;

        // Closed phase: red, yellow from 90% of timeAnim, then reopen with the timer reset. With
        // timeAnim 10, the light is red until 9 s, yellow from 9 to 10 s, and the road opens at 10
        // s.
        if (anim)
        {
            SetColorTrafficLight("red");
            if (currentTime >= timeAnim * 0.9f)
            {
                SetColorTrafficLight("yellow");
            }
            if (currentTime >= timeAnim)
            {
                currentTime = 0;
                anim = false;
                EndAnim();
                Open(true);
            }
        }
        else
        {
            SetColorTrafficLight("green");
            if (currentTime >= time * 0.9f)
            {
                SetColorTrafficLight("yellow");
            }

            // The open phase can outlast time: it closes only on the first frame when no car
            // crosses the checking lines.
            if (currentTime >= time && ChackCarInRoad() == false)
            {
                currentTime = 0f;

                anim = true;
                StartAnim();
                Open(false);
              }
        }
        if (GetComponent<Collider2D>())
        {
            GetComponent<Collider2D>().enabled = anim;
            if (check)
            {
                check.enabled = anim;
            }
        }

        // The bridge collider stays enabled regardless of phase.
        if (currentRoadType == RoadType.bridge)
        {
            GetComponent<Collider2D>().enabled = true;
        }


        for (int i = 0; i < line.Count; i += 2)
        {
            Debug.DrawLine(line[i].position,
                line[i + 1].position, Color.white);
        }
        for (int i = 0; i < lineCheking.Count; i += 2)
        {
            Debug.DrawLine(lineCheking[i].position,
                lineCheking[i + 1].position, Color.cyan);
        }
    }

    /// <summary>
    /// Linecasts each endpoint pair against the "Cars" layer only and stops at the first hit.
    /// </summary>
    private bool ChackCarInRoad()
    {
        for (int i = 0; i < lineCheking.Count; i += 2)
        {
            if (Physics2D.Linecast(lineCheking[i].position,
                lineCheking[i + 1].position,
                1 << LayerMask.NameToLayer("Cars")))
            {

                return true;
            }
        }
        return false;
    }

    private void SetColorTrafficLight(string str)
    {
        if (trafficLight.Count > 0)
        {
            for (int j = 0; j < trafficLight.Count; j++)
            {
                trafficLight[j].setColor(str);
            }
        }
    }

    /// <summary>
    /// Passing true opens barriers and bridges and clears ON; false closes them and sets ON. Road
    /// types other than train and drawbridge only change ON.
    /// </summary>
    public void Open(bool on)
    {
        ON = !on;
        switch (currentRoadType)
        {
            case RoadType.train:
                for (int j = 0; j < barrier.Count; j++)
                {
                    if (on)
                    {
                        barrier[j].OpenBarrier();
                    }
                    else
                    {
                        barrier[j].CloseBarrier();
                    }
                }
                break;
            case RoadType.drawbridge:
                for (int j = 0; j < bridge.Count; j++)
                {
                    if (on)
                    {
                        bridge[j].OpenBridge();
                    }
                    else
                    {
                        bridge[j].CloseBridge();
                    }
                }
                for (int j = 0; j < barrier.Count; j++)
                {
                    if (on)
                    {
                        barrier[j].OpenBarrier();
                    }
                    else
                    {
                        barrier[j].CloseBarrier();
                    }
                }
                break;
        }

    }

    /// <summary>
    /// Activates line.Count / 2, rounded up, distinct objects from objList: four points give 2 and
    /// five give 3. objList must hold at least that many, since picking repeats until an unused one
    /// comes up. Each object gets a random skin named "4" to "8", faces a random side by flipping
    /// scale x, and moves to ±roadWidht × factor over 90% of timeAnim.
    /// </summary>
    public void StartAnim()
    {
        if (objList.Count == 0)
        {
            return;
        }
        objListAnim.Clear();

        for (int i = 0; i < line.Count * 0.5f; i++)
        {
            Transform trans = objList[Random.Range(0, objList.Count)];
            while (objListAnim.Contains(trans))
            {
                trans = objList[Random.Range(0, objList.Count)];
            }
            trans.gameObject.SetActive(true);
            if (trans.GetComponentsInChildren<SkeletonAnimation>().Length > 0)
            {
                foreach (SkeletonAnimation iSkell in trans.GetComponentsInChildren<SkeletonAnimation>())
                {
                    iSkell.skeleton.SetSkin(Random.Range(4, 9).ToString());
                }
            }
            objListAnim.Add(trans);
            int minus = Random.Range(0, 2) == 0 ? -1 : 1;
            Vector = trans.localScale;
            Vector.x *= minus;
            trans.localScale = Vector;
            trans.DOLocalMoveX(MyConstants.roadWidht * minus * factor,
                timeAnim * 0.9f);
        }
    }

    /// <summary>
    /// Undoes StartAnim for every object: x goes back to 0, scale x is made positive, and the
    /// object is deactivated.
    /// </summary>
    public void EndAnim()
    {
        objListAnim.Clear();

        for (int i = 0; i < objList.Count; i++)
        {
            Vector = objList[i].localPosition;
            Vector.x = 0;
            objList[i].localPosition = Vector;
            Vector = objList[i].localScale;
            Vector.x *= Vector.x < 0 ? -1 : 1;
            objList[i].localScale = Vector;
            objList[i].gameObject.SetActive(false);
        }
    }

    public void Show()
    {
        Init();
    }

    public void Hide()
    {
        cleanBarriers();
    }
}
