/*
 * Scrolls a column of pooled road tiles upward at the current velocity, adds up the distance
 * travelled, and ends the level once the target distance is reached. Init fills the platform
 * pools, works out the level and places two starting tiles. MyUpdate then moves each tile, swaps
 * any tile that passes the top for a fresh pooled one, keeps the first two tiles a tile length
 * apart, and attaches the finish line near the end. SetVelosity is the only path that changes
 * speed. Restart and OnQuit deactivate the tiles, and Restart then rebuilds them.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using OBTAVEL;
using OBTAVEL.Audio;
using UnityEngine;

public class WorldMove : MonoBehaviour
{
    public static WorldMove instance;

    public LevelController levelControllerRef;

    public int currentLevel;
    public bool infinitLevel;


    private float velocity;
    private bool moveUp;
    private bool finishLineActivated;
    private Vector3 MyVector;
    public List<Transform> fones;
    private float distance;
    public float distanceToReach;

    public List<SmallBarrier> SmallBarrier;
    public Transform parentSmallBarrier;
    public GameObject finishLine;

    /// <summary>
    /// Non-null while a completion call is pending, which keeps MyUpdate from scheduling a second
    /// one.
    /// </summary>
    private Tween delayedLevelComplete;

    private List<Transform> fonesMove = new List<Transform>();
    private List<Pool> fonePools = new List<Pool>();

    public enum PlatformType
    {
        Simple,
        SmallCrossroad,
        Bridge,
        Crosswalk,
        BigCrossroad,
        Train,
        River
    }

    #region MonoBehaviour

    void Awake()
    {
        instance = this;
    }

    #endregion

    public void Init()
    {
        // Pools are looked up by name for each platform type, so the list index equals the
        // platform id used in Move.
        for (int i = 0; i < LevelController.typesCount; i++)
        {
            fonePools.Add(PoolManager.GetPoolByName("PlatformType" + i));
        }
        // The level follows the last one played: 10 gives 11, which is clamped to 10 with infinite
        // mode on, and 0 or less gives 1.
        currentLevel = BufferManager.GetVar<int>(BufferManagerVars.LastPlayedLevel) + 1;
        if (currentLevel > 10)
        {
            currentLevel = 10;
            infinitLevel = true;
        }
        if (currentLevel < 1) currentLevel = 1;
        if (currentLevel == 1) infinitLevel = false;

        distance = 0;

        distanceToReach = levelControllerRef.GetDistanceToReach(currentLevel);


        MyVector = new Vector3();
        SetVelosity(0);
        fonesMove = new List<Transform>();
        fonesMove.Add(fonePools[0].GetPooledObject(new Vector3(), true).gameObject.transform);
        fonesMove.Add(fonePools[0].GetPooledObject(new Vector3(0, -MyConstants.markLenght, 0), true).gameObject.transform);


        finishLineActivated = false;
        finishLine.transform.parent = null;
        // Unparented and parked two tile lengths below the origin until MyUpdate attaches it.
        finishLine.transform.position = finishLine.transform.position.SetY(-2*MyConstants.markLenght);
    }

    public void Restart()
    {
        distance = 0;
        for(int i = 0; i < fonesMove.Count; i++){
            fonesMove[i].position = Vector3.down*MyConstants.markLenght;
            fonesMove[i].gameObject.SetActive(false);
        }
        fonesMove.Clear();
        Init();
    }

    public void MyUpdate()
    {
        // Distance grows by velocity times scoreMultiplier per second. With velocity 2, multiplier
        // 10 and a 0.02 s frame it gains 0.4.
        distance += velocity * MyConstants.scoreMultiplier * Time.deltaTime;

        // From the end, so a tile that Move swaps out skips none after it.
        for (int i = fonesMove.Count - 1; i >= 0; i--) {
            Move(fonesMove[i]);
        }

        CorectDistance(fonesMove[0], fonesMove[1]);

        if (distance >= distanceToReach && !infinitLevel)
        {
            if (finishLine.transform.position.y > 0f && delayedLevelComplete == null) {
                // playerWin is true when the player has a smaller y than the bot car. The level
                // completes 1.5 s later.
                if(PlayerController.Instance.gameObject.transform.position.y < TrafficController.Instance.botCar.transform.position.y){
                    PlaygroundController.instance.playerWin = true;
                }else{
                    PlaygroundController.instance.playerWin = false;
                }
                delayedLevelComplete = DOVirtual.DelayedCall(1.5f, () => {
                    LevelComplete();   
                    delayedLevelComplete = null;
                });
            }
        }

        // Fifteen distance units before the target, the finish line is placed half a tile below
        // the newest tile and parented to it so it scrolls in. This happens once per Init.
        if(distance > distanceToReach - 15f && !finishLineActivated){
            finishLine.transform.position = finishLine.transform.position.SetY(fonesMove[fonesMove.Count - 1].position.y - MyConstants.markLenght/2);
            finishLine.transform.parent = fonesMove[fonesMove.Count - 1];
            finishLineActivated = true;
        }
    }

    void LevelComplete()
    {
        // The stored best level only rises. The last played level is always set, so the next Init
        // starts one level later.
        if (GameSettings.GetLastCompletedLevel() < currentLevel)
            GameSettings.SetLastCompletedLevel(currentLevel);
        BufferManager.SetVar(BufferManagerVars.LastPlayedLevel, currentLevel);
        PlaygroundController.instance.ShowGameOver();
    }

    void CorectDistance(Transform obj, Transform obj1)
    {
        float distance = Vector3.Distance(obj.position,obj1.position);
        // When the gap differs from a tile length by more than 0.15, the upper tile is snapped to
        // the lower one plus markLenght minus 0.1. With markLenght 10, a gap of 10.2 becomes 9.9.
        if(MyConstants.markLenght + 0.15f < distance || distance < MyConstants.markLenght - 0.15f)
        {
            if (obj.position.y > obj1.position.y) {
                MyVector = obj.position;
                MyVector.y = obj1.position.y + ( MyConstants.markLenght - 0.1f);
                obj.position = MyVector;
            } else {
                MyVector = obj1.position;
                MyVector.y = obj.position.y + ( MyConstants.markLenght - 0.1f);
                obj1.position = MyVector;
            }
        }
    }

    void Move (Transform obj)
    {
        MyVector = obj.position;
        MyVector.y += velocity;
        // Lerping toward a point velocity above, with t = deltaTime, moves the tile velocity ×
        // deltaTime per frame. Velocity 5 in a 0.02 s frame gives 0.1.
        obj.position = Vector3.Lerp(obj.position, MyVector, Time.deltaTime);
        obj.GetComponent<RoadController>().MyUdate();

        if (obj.position.y >= MyConstants.markLenght) {
            MyVector = obj.position;
            MyVector.y = -MyConstants.markLenght;
            obj.position = MyVector;

            GameObject go;
            if (infinitLevel) {
                int level = UnityEngine.Random.Range(0, LevelController.typesCount);
                go = fonePools[level].GetPooledObject(true);
            }
            else
                go = fonePools[levelControllerRef.GetNextPlatformId(currentLevel)].GetPooledObject(true);
            go.transform.position = new Vector3(0, -MyConstants.markLenght, 0);
            go.GetComponent<RoadController>().Show();

            // MyUpdate walks fonesMove from the end, so removing obj and appending the new tile
            // leaves the tiles before obj in place.
            fonesMove.Remove(obj);
            obj.GetComponent<RoadController>().Hide();
            obj.gameObject.SetActive(false);
            fonesMove.Add(go.transform);
        }
    }

    /// <summary>
    /// value is a change, not a new speed. Zero stops the road, and any other value is added and
    /// then clamped to [minSpeed, maxSpeed]. From 9 with a maximum of 10, adding 3 gives 10.
    /// </summary>
    public void SetVelosity (float value)
    {
        if (value == 0) {
            velocity = 0;
        }
        else {
            if (velocity + value >= MyConstants.maxSpeed) {
                velocity = MyConstants.maxSpeed;
            }
            else if (velocity + value <= MyConstants.minSpeed) {
                velocity = MyConstants.minSpeed;
            }
            else {
                velocity += value;
            }
        }
    }

    public float GetVelosity ()
    {
        return velocity;
    }

    public double GetDistance ()
    {
        // Math.Round rounds halves to even, so a distance of 2.5 is reported as 2.
        return Math.Round(distance);
    }

    public void OnQuit ()
    {

        for (int i = 0; i < fonesMove.Count; i++) {
            fonesMove[i].position = Vector3.down*MyConstants.markLenght;
            fonesMove[i].gameObject.SetActive(false);
        }
        fonesMove.Clear();
    }
}
