/*
 * Spawns traffic cars into a two-by-four grid of side and place slots until a randomly drawn count
 * is visible, updates each visible car, and retires cars that move beyond the hide distance. One
 * bot car runs separately: it is clamped at both ends of the range and given new speeds there.
 * Init must run before MyUpdate, because Init allocates the slot grid and draws the first count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrafficController : MonoBehaviour
{
    public List<CarController> cars;
    public CarController botCar;


    private int currentVisibleCar;
    private int visibleCar;
    private float currentTimeAdd;
    private float timeAdd;
    private Vector3 myVector;
    private int distance;
    private float zDistance;
    /// <summary>
    /// Slot occupancy indexed [side, place], true while a visible car holds that slot.
    /// </summary>
    private bool[,] position;

    public static TrafficController Instance;

    bool wait;

    #region MonoBehaviour
    void Awake ()
    {
        Instance = this;
    }
    #endregion
    public void Init ()
    {
        currentVisibleCar = 0;
        visibleCar = 0;
        currentTimeAdd = 0;
        timeAdd = 0;
        myVector = new Vector3();
        foreach (CarController car in cars) {
            car.Hide();
        }

        position = new bool[2, 4];
        getCountVisibleCar();
        distance = MyConstants.distanceHide;

        if (!botCar.isShow()) {
            botCar.Show(UnityEngine.Random.Range(0, 2), UnityEngine.Random.Range(0, 4));
            this.StartCoroutine(botCar.SpeedChanger());
        }
    }

    public void MyUpdate ()
    {
        // At most one spawn attempt is made per frame. If the car is already shown, the slot is
        // taken or the road marks clash, nothing spawns and a later frame tries again.
        if (currentVisibleCar < visibleCar) {

            int randomCarIndex = UnityEngine.Random.Range(0, cars.Count);
            if (!cars[randomCarIndex].isShow()) {

                int side = UnityEngine.Random.Range(0, 2);
                int place = UnityEngine.Random.Range(0, 4);

                if (!position[side, place]) {
                    cars[randomCarIndex].Show(side, place);

                    // The car is shown first so CheckRoadMarks tests it at its spawn spot. When
                    // that returns true the car is hidden again and the slot stays free.
                    if (!cars[randomCarIndex].CheckRoadMarks()) {
                        position[side, place] = true;
                        currentVisibleCar++;
                    }
                    else {
                        cars[randomCarIndex].Hide();
                    }
                }
            }
        }

        foreach (CarController car in cars) {
            if (car.isShow()) {
                car.MyUpdate();
                if (car.GetCurrentPos().y > MyConstants.distanceHide || car.GetCurrentPos().y < -MyConstants.distanceHide) {
                    currentVisibleCar--;

                    // GetShowPos carries the side in x and the place in y, so these indices free
                    // the slot the car spawned in.
                    int numberOfSide = (int)car.GetShowPos().x;
                    int numberOfPlace = (int)car.GetShowPos().y;

                    position[numberOfSide, numberOfPlace] = false;
                    car.Hide();
                    // The target is redrawn on every exit, so it can fall below currentVisibleCar.
                    // Spawning then pauses until more cars leave.
                    getCountVisibleCar();
                }
            }
        }

        botCar.MyUpdate();
        if(botCar.GetCurrentPos().y < -MyConstants.distanceHide){
            botCar.transform.position = botCar.transform.position.SetY(-MyConstants.distanceHide);
            wait = true;
        }else if(botCar.GetCurrentPos().y > MyConstants.distanceHide){
            botCar.transform.position = botCar.transform.position.SetY(MyConstants.distanceHide);
            botCar.ChangeSpeed(true);
        }else if(botCar.GetCurrentPos().y > -MyConstants.distanceHide && wait){
            botCar.ChangeSpeed(UnityEngine.Random.Range(0,2)!=0);
            wait = false;
        }else if(botCar.GetCurrentPos().y < MyConstants.distanceHide && wait){
            botCar.ChangeSpeed(true);
            wait = false;
        }
    }



    private void getCountVisibleCar ()
    {
        // Random.Range on ints excludes the maximum, so the count lies from visibleCarMin to
        // visibleCarMax minus one.
        visibleCar = UnityEngine.Random.Range(MyConstants.visibleCarMin, MyConstants.visibleCarMax);
    }
}
