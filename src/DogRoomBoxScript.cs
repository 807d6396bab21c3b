/*
 * A three-dial colour lock. Each of the three buttons cycles its value through 4..11 and updates
 * that button's sprite and label. When the dials read Purple, Green and Gray (7, 5, 10), further
 * presses are blocked and the box-clear event is started.
 */
using UnityEngine;
using UnityEngine.UI;

public class DogRoomBoxScript : MonoBehaviour
{

    /// <summary>
    /// Each dial starts at 4 (Red) and stays in 4..11, the range that SetBtnNo wraps over and
    /// GetColorText names.
    /// </summary>
    int btn1 = 4;
    int btn2 = 4;
    int btn3 = 4;

    /// <summary>
    /// Cleared once the solution is reached, so any later press returns at once.
    /// </summary>
    bool canPush = true;

    void Start()
    {

    }

    public void OnBtn(int no)
    {
        if (canPush == false)
            return;

        SoundManager.Instance.PlaySE(define.SoundChangeColor, 1f);

        // 画像とテキスト上書き

        int colorNo = 0;
        if (no == 1)
        {
            btn1 = SetBtnNo(btn1);
            colorNo = btn1;
        }
        else if (no == 2)
        {
            btn2 = SetBtnNo(btn2);
            colorNo = btn2;
        }
        else if (no == 3)
        {
            btn3 = SetBtnNo(btn3);
            colorNo = btn3;
        }

        // The child names come from no, and the sprite name pads the value to two digits, e.g.
        // dial value 7 gives "dogroom_closet_07".
        GameObject btnObj = this.transform.FindChild("Button" + no).gameObject;
        SetAtlasSprite.SetSprite(btnObj, "Event/DogroomAtlas2", "dogroom_closet_" + colorNo.ToString("D2"));

        this.transform.FindChild("Text" + no).gameObject.GetComponent<Text>().text = GetColorText(colorNo);

        // 正解なら鍵を開け演出
        if (btn1 == 7 && btn2 == 5 && btn3 == 10)
        {
            // Set before the event request, so taps made while the clear event runs can't trigger
            // it again; the event starts only if SetEvent returns true.
            this.canPush = false;
            if (GameObject.Find("Manager").GetComponent<EventManager>().SetEvent("EVENT_DOGROOM_CLEAR_BOX"))
            {
                GameObject.Find("Manager").GetComponent<EventManager>().StartEvent();
            }
        }
    }

    int SetBtnNo(int no)
    {
        // Example: 11 becomes 12, which wraps back to 4, so the cycle is 4, 5, ..., 11, 4.
        no++;
        if (no > 11)
            no = 4;
        return no;
    }

    string GetColorText(int no)
    {
        if (no == 4)
            return "Red";
        if (no == 5)
            return "Green";
        if (no == 6)
            return "Blue";
        if (no == 7)
            return "Purple";
        if (no == 8)
            return "Yellow";
        if (no == 9)
            return "Black";
        if (no == 10)
            return "Gray";
        if (no == 11)
            return "White";

        return string.Empty;
    }
}
