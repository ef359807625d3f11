/*
 * Runs the scrolling marquee from the queue HallManager.MaqMsgList. StartMaqMsg starts a cycle
 * only while the marquee is hidden. InvokeMaqMsg shows the message at the head of the queue,
 * removes it, and schedules itself again in 12 seconds. When the queue is empty it hides the
 * marquee but keeps rescheduling, so messages added later still appear. GetMessage filters the
 * queue while in certain game rooms. HideZouMaDeng empties the queue and stops the cycle.
 * SetZoumaDengPos moves the group relative to the position captured in Start.
 */
using UnityEngine;
using System;

public class UIZoumadengManager : MonoBehaviour
{

    public GameObject Obj_ZouMaDengGroup;
    public UILabel UILbl_ZouMaDeng;
    int msg_type = 0;
    private Vector3 start_pos;

    // Use this for initialization
    void Start()
    {
        UILbl_ZouMaDeng.transform.localPosition = new Vector3(0, 0, -1);
        Obj_ZouMaDengGroup.SetActive(false);
        // SetZoumaDengPos offsets from this value, so it relies on Start having run.
        start_pos = Obj_ZouMaDengGroup.transform.localPosition;
    }

    public void StartMaqMsg(int _msg_type = 0)
    {
        if (Obj_ZouMaDengGroup.activeInHierarchy == false)
        {
            // Cancels any pending call first so only one self-rescheduling chain runs.
            CancelInvoke("InvokeMaqMsg");
            msg_type = _msg_type;
            InvokeMaqMsg();
        }
    }
    MSG_MAQ_MSG GetMessage()
    {
        if (HallManager.MaqMsgList.Count <= 0)
        {
            // An empty queue gives a new message object rather than null.
            return new MSG_MAQ_MSG();
        }
        MSG_MAQ_MSG msg = HallManager.MaqMsgList[0];
        if (NetWServer.Instance.GameManager != null)
        {
            uint nameID = NetWServer.Instance.CurrentRoomInfo.uNameID;
            // In a game room whose name id is in [40000000, 50000000), only type 21 is shown.
            // Other head entries are removed for good and the search repeats, so a queue of types
            // [5, 21] loses the 5 and returns the 21.
            if (nameID >= 40000000 && nameID < 50000000)
            {
                if (msg.iMaqType == 21)
                {
                    return msg;
                }
                else
                {
                    HallManager.MaqMsgList.RemoveAt(0);
                    return GetMessage();
                }
            }
            else
            {
                return msg;
            }
        }
        else
        {
            return msg;
        }
    }

    public void InvokeMaqMsg()
    {
        if (HallManager.MaqMsgList.Count > 0)
        {
            MSG_MAQ_MSG msg = GetMessage();
            // A message with iMaqType 0 is not shown; it is dropped so it cannot block the head.
            while (msg.iMaqType == 0 && HallManager.MaqMsgList.Count > 0)
            {
                HallManager.MaqMsgList.RemoveAt(0);
                msg = GetMessage();
            }
            if (msg.iMaqType != 0)
            {
                try
                {
                    string result = CommonManager.ByteArrayToString(msg.szMsgContent);
                    int index = 0;
                    string r = string.Empty;
                    while (true)
                    {
                        // Each "<|" marker is followed by one digit that picks a color from
                        // HallManager.MaqColors. An index out of range falls back to "[ffffff]".
                        // The text before the marker is wrapped as color + text + "[-]", and
                        // scanning resumes 5 characters past the marker start. For example,
                        // "abc<|1xy" gives MaqColors[1] + "abc" + "[-]". Text after the last
                        // marker is not added.
                        int temp = result.IndexOf("<|", index);
                        if (temp < 0)
                        {
                            break;
                        }
                        // A non-digit here throws. The catch below logs it, and the message is
                        // still removed.
                        int sub = int.Parse(result.Substring(temp + 2, 1));
                        string str = string.Empty;
                        if (sub >= 0 && sub < HallManager.MaqColors.Length)
                        {
                            str = HallManager.MaqColors[sub];
                        }
                        else
                        {
                            str = "[ffffff]";
                        }
                        string rstr = result.Substring(index, temp - index);
                        r = r + str + rstr + "[-]";
                        index = temp + 5;
                    }
                    // Text with no markers is shown as it is.
                    if (string.IsNullOrEmpty(r))
                        r = result;

                    Obj_ZouMaDengGroup.SetActive(true);
                    UILbl_ZouMaDeng.gameObject.GetComponent<TweenPosition>().enabled = true;
                    // Restarting the tween makes each new message scroll from its start position.
                    UILbl_ZouMaDeng.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
                    UILbl_ZouMaDeng.text = r;
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex.ToString());
                }
                // Removes the message that was just shown, which is still at index 0, whether
                // display succeeded or threw.
                HallManager.MaqMsgList.RemoveAt(0);
            }
        }
        else
        {
            Obj_ZouMaDengGroup.SetActive(false);
        }
        // Reschedules in both branches, which keeps the cycle running while the queue is empty.
        Invoke("InvokeMaqMsg", 12f);
    }

    public void HideZouMaDeng()
    {
        HallManager.MaqMsgList.Clear();
        UILbl_ZouMaDeng.gameObject.GetComponent<TweenPosition>().enabled = false;
        UILbl_ZouMaDeng.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
        Obj_ZouMaDengGroup.SetActive(false);
        CancelInvoke("InvokeMaqMsg");
    }

    public void SetZoumaDengPos(bool _is_enter_game)
    {
        if (_is_enter_game)
        {
            // Inside a game, the marquee sits 20 units below its starting position.
            Obj_ZouMaDengGroup.transform.localPosition = this.start_pos - new Vector3(0.0f, 20.0f, 0.0f);
        }
        else
        {
            Obj_ZouMaDengGroup.transform.localPosition = this.start_pos;
        }
    }
}
