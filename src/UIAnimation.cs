/*
 * Shows one animation object by index, restarts every sprite animation under it, and schedules
 * StopAnimation after the given time. Indexes shown since the last stop are kept in mlistIndex, so
 * calling StartAnimation again adds to the shown set and pushes the timeout back. The timed stop
 * hides all of them and calls the stored callback.
 */
using UnityEngine;
using System.Collections.Generic;
using GF.ParallelLoadResource;

public class UIAnimation : MonoBehaviour
{
    public UnityEngine.GameObject[] Obj_Animation;
    public delegate void TimeOutEvent();
    private TimeOutEvent OnTimeOut;
    List<int> mlistIndex = new List<int>();
    public void StartAnimation(int BetIndex, float time, TimeOutEvent timeOutEvent)
    {
        OnTimeOut = null;
        if (null != timeOutEvent)
        {
            OnTimeOut = timeOutEvent;
        }
         // Out-of-range indexes still replace the callback and restart the timer but show nothing.
         if (0 <= BetIndex && BetIndex < Obj_Animation.Length)
        {
            mlistIndex.Add(BetIndex);
            Obj_Animation[BetIndex].SetActive(true);
            UISpriteAnimation[] obj = Obj_Animation[BetIndex].GetComponentsInChildren<UISpriteAnimation>();
            if (null != obj)
            {
                for (int i = 0; i < obj.Length; i++)
                {
                    obj[i].gameObject.SetActive(true);
                    obj[i].enabled = true;
                    obj[i].ResetToBeginning();
                }
                
            }
        }

        CancelInvoke("StopAnimation");
        Invoke("StopAnimation", time);
    }

    public void StopAnimation()
    {
        for (int i = 0; i < mlistIndex.Count; i++)
        {
            Obj_Animation[mlistIndex[i]].SetActive(false);
        }
        mlistIndex.Clear();
        if (null != OnTimeOut)
        {
            OnTimeOut();
        }
    }
    /// <summary>
    /// Hides just this index; the callback runs even when that index was not shown.
    /// </summary>
    public void StopAnimation(int BetIndex)
    {
        if (mlistIndex.Contains(BetIndex))
        {
            Obj_Animation[BetIndex].SetActive(false);
            mlistIndex.Remove(BetIndex);
        }
        if (null != OnTimeOut)
        {
            OnTimeOut();
        }
    }
}
