/*
 * Scales an object up when the player looks at it and back down when the look ends, but only while
 * PlayManager is in the learning level that shows the coffee equipment. It also records the
 * object's tag as the item currently pointed at.
 */
using UnityEngine;


public class LookItem : MonoBehaviour
{
    private enum Items { machine, grinder, cup, milk, pitcher, filter, beans };

    bool isScaleUp;
    PlayManager playMgrScr;

    // Use this for initialization
    void Start ()
    {
        playMgrScr = GameObject.Find("PlayManager").GetComponent<PlayManager>();
	}

    public void OnLookItem(bool isLookAt)
    {
        Debug.Log(name + " " + isLookAt);
        // Recorded on both look-at and look-away events, so the last tag remains after the gaze
        // leaves.
        playMgrScr.pointedItem = tag;

        if (playMgrScr.gameMode == PlayManager.GameMode.LEARNING
            && playMgrScr.gameLevel == (int)PlayManager.E_LEARNINGMODE.SHOW_COFFEE_STUFF)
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
