/*
 * Does the same as LookItem but reports to a PlayManager2 found on the object named "PlayManager".
 * Looking at the object scales it up, and looking away scales it down, only in learning mode at
 * the equipment-showing level.
 */
using UnityEngine;


public class LookItem2 : MonoBehaviour
{
    private enum Items { machine, grinder, cup, milk, pitcher, filter, beans };

    bool isScaleUp;
    PlayManager2 playMgrScr;

    // Use this for initialization
    void Start()
    {
        playMgrScr = GameObject.Find("PlayManager").GetComponent<PlayManager2>();
    }

    public void OnLookItem(bool isLookAt)
    {
        Debug.Log(name + " " + isLookAt);
        // Recorded on both look-at and look-away events, so the last tag remains after the gaze
        // leaves.
        playMgrScr.pointedItem = tag;

        if (playMgrScr.gameMode == PlayManager2.GameMode.LEARNING
            && playMgrScr.gameLevel == (int)PlayManager2.E_LEARNINGMODE.SHOW_COFFEE_STUFF)
        {
            SetDeviceScaleUp(isLookAt);
        }
    }

    void SetDeviceScaleUp(bool isLookAt)
    {
        if (isLookAt == true)
        {
            if (isScaleUp == false)
            {
                gameObject.GetComponent<Animation>().Play("scaleup");
                // The flag keeps repeated look events from replaying the same animation.
                isScaleUp = true;
            }
        }
        else
        {
            if (isScaleUp == true)
            {
                gameObject.GetComponent<Animation>().Play("scaledown");
                isScaleUp = false;
            }
        }
    }
}
