/*
 * Counts down whole seconds on a label. StartClock stores the count and an end time taken from
 * local system time. ReduceTime then reschedules itself each second and clamps the count to the
 * real time left. At zero it shows 00, optionally plays a start effect, and calls the stored
 * callback.
 */
using UnityEngine;
using Game_11000800;

public class UIClock_11000800 : MonoBehaviour
{

    public UILabel Label_ClockTime;

    public delegate void TimeOutEvent();

    private TimeOutEvent OnTimeOut = null;
    private int ClockTime = 0;
    private bool IsAddZero;

    private int EndTime;
    // Use this for initialization
    void Start()
    {
    }

    public void ResetTimeOutEvent()
    {
        OnTimeOut = null;
    }
    public void StartClock(int time, TimeOutEvent timeOutEvent, bool isHide = true, bool isAddZero = false)
    {
        ClockTime = time;
        IsAddZero = isAddZero;
        if (time > 0)
        {
            UpdateLabelClockTime();
        }

        // Cancelling first stops a restarted clock from running two countdown chains.
        CancelInvoke("ReduceTime");
        OnTimeOut = null;
        if (null != timeOutEvent)
        {
            OnTimeOut = timeOutEvent;
        }
        // A zero or negative time starts no countdown and fires no callback; the object is hidden
        // unless isHide is false.
        if (time > 0)
        {
            EndTime = CommonManager.GetLocSystemTime() + time;
            gameObject.SetActive(true);
            Invoke("ReduceTime", 1);
        }
        else if (isHide)
        {

            Debug.LogWarning("SetActive(false);");
            this.gameObject.SetActive(false);
        }
    }

    void ReduceTime()
    {
        ClockTime--;
        int curtime = CommonManager.GetLocSystemTime();
        // If less real time remains, the count follows it: with EndTime-now at 3 and ClockTime at
        // 5, ClockTime becomes 3.
        if ((EndTime - curtime) < ClockTime)
        {
            ClockTime = EndTime - curtime;
        }

        if (ClockTime > 0)
        {
            UpdateLabelClockTime();
            Invoke("ReduceTime", 1);
        }
        else
        {
            Label_ClockTime.text = "00";

            // Clamping can push ClockTime below zero, and then the start effect is skipped.
            if (IsAddZero && ClockTime == 0)
            {
                GameMainView_12200100.Instance.PlayEffect("start");
            }

            if (null != OnTimeOut)
            {
                OnTimeOut();
            }
        }
    }

    public void SetTimeOver()
    {
        Label_ClockTime.text = "00";
    }

    public int GetClockTime()
    {
        return ClockTime;
    }
    void UpdateLabelClockTime()
    {
        // With isAddZero, values under 10 get a leading zero and values 1 to 5 play the countdown
        // sound. Otherwise d2 pads the value to two digits.
        if (IsAddZero && ClockTime < 10)
        {
            Label_ClockTime.text = "0" + ClockTime.ToString();
            if (ClockTime <= 5 &&ClockTime>0)
            {
                //音效
                GameUIManager_11000800.Instance.PlayGameMusic("/Audio/Game/countdown.u3d");
            }
        }
        else
        {
            Label_ClockTime.text = ClockTime.ToString("d2");
        }
    }

}
