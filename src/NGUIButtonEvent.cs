using UnityEngine;
using System;

/// <summary>
/// 监听按钮事件
/// </summary>
public class NGUIButtonEvent : MonoBehaviour
{

	public delegate void ButtonEvent();	

	/// <summary>
	/// 按钮激活事件
	/// </summary>
	public ButtonEvent OnActived;
    /// <summary>
    /// 动作生效之后的事件
    /// </summary>
    public ButtonEvent OnTriggerActivedAfter;

    /// <summary>
    /// 执行过快按钮后事件
    /// </summary>
    public ButtonEvent OnQuickClick;

    /// <summary>
    /// 按下按钮之前
    /// </summary>
    public ButtonEvent OnPressBefore;
    /// <summary>
    /// 按下按钮之后
    /// </summary>
    public ButtonEvent OnPressAfter;


    //上一次点击时间
    private DateTime m_BeginTime;

    /// <summary>
    /// 点击按钮间隔允许的时间,单位：秒
    /// </summary>
    [HideInInspector]
    public int IntervalSecond;

    /// <summary>
    /// 是否能快速点击按钮,默认允许快速点击
    /// </summary>
    [HideInInspector]
    public bool CanQuickClick = true;
	
	
	//按钮激活
	private void OnClick()
	{
        //控制是否可以快速点击
        if (!CanQuickClick)
        {
            // A DateTime that was never set has Year 1, so the first click is never throttled.
            if (m_BeginTime.Year != 1)
            {
                // The cast truncates. With IntervalSecond 2, a click 1.9 s after the last counts
                // as 1 and goes to OnQuickClick.
                int timeSeconds = (int)(DateTime.Now - m_BeginTime).TotalSeconds;

                //快速点击后，执行一段时间再触发事件，否则触发quick事件
                if(timeSeconds < IntervalSecond)
                {
                    if (OnQuickClick != null)
                    {
                        OnQuickClick.Invoke();
                    }

                    return;
                }
            }

            // The time is stored only for clicks that pass, so repeated quick clicks do not push
            // the allowed time further out.
            m_BeginTime = DateTime.Now;
        }

        if (OnActived != null)
        {
            OnActived.Invoke();

            // Runs only when OnActived has a handler.
            if(OnTriggerActivedAfter != null)
            {
                OnTriggerActivedAfter.Invoke();
            }
        }
	}


    /// <summary>
    /// Invokes OnActived with no quick-click check, only when quick clicking is allowed.
    /// </summary>
    private void OnMouseDown()
    {
        if (CanQuickClick && OnActived != null)
        {
            OnActived.Invoke();
        }
    }

    /// <summary>
    /// 按下和放开的时候
    /// </summary>
    /// <param name="pressed"></param>
    public void OnPress(bool pressed)
    {
        if (pressed)
        {
            if (OnPressBefore != null)
            {
                OnPressBefore.Invoke();
            }
        }
        else
        {
            if (OnPressAfter != null)
            {
                OnPressAfter.Invoke();
            }
        }
    }

  
}
