/*
 * Fills a slider from 0 to 1 in equal steps. PlayLoading resets the progress and works out the
 * step size, Update adds one step every third frame, and the finish callback runs once when the
 * progress reaches 1.
 */
using System;
using UnityEngine;

/// <summary>
/// 加载进度条
/// </summary>
public class GameUILoading_12300100 : MonoBehaviour
{
    #region 成员
    /// <summary>
    /// 进度条
    /// </summary>
    public UISlider Progress;

    /// <summary>
    /// 当前进度值
    /// </summary>
    private float _currV;

    /// <summary>
    /// 运算叠加量
    /// </summary>
    private float _isAdd;

    /// <summary>
    /// 是否更新进度条标记
    /// </summary>
    private bool _isUpdateProgress;

    /// <summary>
    /// 完成事件
    /// </summary>
    private EventDelegate.Callback _onFinish;
    #endregion

    #region 方法
    /// <summary>
    /// 播放加载
    /// </summary>
    /// <param name="onFinish">完成Callback</param>
    /// <param name="time">时间</param>
    /// <param name="count">次数</param>
    public void PlayLoading(EventDelegate.Callback onFinish, float time = 1.0f, int count = 100)
    {
        _currV = 0.0f;
        _isUpdateProgress = true;

        // The step is 1 / count / time. With count 100 and time 1 the step is 0.01, which takes
        // 100 steps, about 300 frames; with time 2 it is 0.005, which takes 200 steps.
        float tempAdd = (1.0f - _currV) / count;
        tempAdd = tempAdd / time;

        _onFinish = onFinish;
        _isAdd = tempAdd;

        //如果内测界面也有进度条，则让它为0
        if(Progress != null)
        {
            Progress.value = _currV;
        }
    }

    void Update()
    {
        // Nothing advances until PlayLoading sets the flag.
        if(_isUpdateProgress)
        {
            //每3帧进行一次叠加
            if(Time.frameCount % 3 == 0)
            {
                _currV += _isAdd;
                //如果内测界面也有进度条
                if(Progress != null)
                {
                    Progress.value = _currV;
                }
                // Completion is read from the current value, so the callback fires whether or not
                // Progress is assigned, once the value reaches 1.
                if(_currV >= 1.0)
                {
                    // The flag is cleared before the callback runs, so the callback runs once
                    // per PlayLoading call.
                    _isUpdateProgress = false;
                    if(_onFinish != null)
                        _onFinish();
                }
            }
        }
    }
    #endregion
}
