using UnityEngine;
using System.Collections;

public class TouchController : MonoBehaviour
{
    bool enableDeceleration = false, moveToFinger = false;
    float previousMousePosition;
    int controllType;

    #region MonoBehaviour
    void Awake ()
    {
        // These static events hold this instance until OnDestroy unsubscribes, so each
        // subscription here must keep its pair there.
        EasyTouch.On_TouchUp += On_TouchUp;
        EasyTouch.On_TouchDown += On_TouchDown;
        MenuController.OnChange += MenuController_OnChange;
    }

    void MenuController_OnChange (MenuController.ControllType newControll)
    {
    // Stored one above the enum value, so the checks for 3, 4 and 5 below match enum values 2, 3
    // and 4. Until the first change event it stays 0 and On_TouchDown ignores every touch.
    controllType = (int)(newControll + 1); //controll type as int
    }

    void OnDestroy ()
    {
        EasyTouch.On_TouchUp -= On_TouchUp;
        EasyTouch.On_TouchDown -= On_TouchDown;
        MenuController.OnChange -= MenuController_OnChange;
    }
    #endregion

    void On_TouchDown (Gesture gesture)
    { 
        if(gesture.pickedObject && gesture.pickedObject.tag == "TouchController"){
       // here we decide with what controll we move
        if(controllType == 3 || controllType == 4 || controllType == 5)
        {

            //change speed without touch
            PlaygroundController.instance.SpeedUp();

            //disable decrease after first moves
            enableDeceleration = false;

            if (controllType == 4 || controllType == 5)
            {
                MovingDirection moveDirection = MovingDirection.None;

                // Finger world x minus player x, so the player steers toward the finger. With the
                // finger at 2 and the player at 0.5 this gives 1.5, and so Right. Within 0.1 either
                // way the direction stays None.
                float moveAmount = Camera.main.ScreenToWorldPoint(gesture.position).x - PlayerController.Instance.transform.position.x;
              
                //if player touch into toch zone
                if (controllType == 5)
                {
                    //when move finger more than 5 pixels move player to finger
                    if (Mathf.Abs(gesture.deltaPosition.x) > 5f)
                    {
                        // Latches once the finger moves over 5 pixels, and clears only when the
                        // player comes within 0.1 of the finger.
                        moveToFinger = true;
                    }
                    if (moveToFinger) {
                        if (Mathf.Abs(moveAmount) > 0.1f) {
                        moveDirection = moveAmount > 0f ? MovingDirection.Right : MovingDirection.Left;
                        }
                        //if change position to minimal - stop moving
                        else moveToFinger = false;
                    }
                }
                else if (Mathf.Abs(moveAmount) > 0.1f) {
                    moveDirection = moveAmount > 0f ? MovingDirection.Right : MovingDirection.Left;
                }

                PlayerController.Instance.Moving(moveDirection);
                previousMousePosition = Input.mousePosition.x;
            }
        }
    }
    }

    void On_TouchUp (Gesture gesture)
    {
        //when stop touching reset speed (for controll according text)
        if (gesture.pickedObject != null)
            if (MenuController.currentControll == MenuController.ControllType.Contr3 || MenuController.currentControll == MenuController.ControllType.Contr4 || MenuController.currentControll == MenuController.ControllType.Contr5) {
                if (gesture.pickedObject.tag == "TouchController")
                {
                    enableDeceleration = true;
                    // Lowers speed each frame until velocity reaches 0 or the next touch down
                    // clears enableDeceleration.
                    StartCoroutine(StartDeceleration());
                }
            }
    }

    IEnumerator StartDeceleration ()
    {
        while (WorldMove.instance.GetVelosity() > 0 && enableDeceleration) {
            PlaygroundController.instance.SpeedDown();
            yield return null;
        }
    }
}
