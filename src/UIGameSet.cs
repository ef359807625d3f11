/*
 * Runs the sound settings dialog. The Start coroutine waits for the end of the first frame, then
 * wires whichever of the three buttons are assigned and loads both sliders from GameSet. Ending a
 * drag on either slider, or pressing OK, saves both values at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIGameSet : MonoBehaviour {

    public UISlider Slider_GameMusic;
    public UISlider Slider_BGMusic;
    public UIButton UIBtn_BackGround;
    public UIButton UIBtn_Close;
    public UIButton UIBtn_Ok;

    // Use this for initialization
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        if (UIBtn_BackGround)
        {
            EventDelegate.Set(UIBtn_BackGround.onClick, OnClosePress);
        }
        if (UIBtn_Close)
        {
            EventDelegate.Set(UIBtn_Close.onClick, OnClosePress);
        }
        if (UIBtn_Ok)
        {
            EventDelegate.Set(UIBtn_Ok.onClick, OnBtnConfirm);
        }

        Debug.LogError("   GameMusicVolume:" + GameSet.GameMusicVolume + "  BGMusicVolume:" + GameSet.BGMusicVolume);

        Slider_GameMusic.value = GameSet.GameMusicVolume;
        Slider_BGMusic.value = GameSet.BGMusicVolume;
        Slider_GameMusic.onDragFinished = OnSliderGameMusicFinish;
        Slider_BGMusic.onDragFinished = OnSliderMusicFinish;
	}

    private void OnSliderGameMusicFinish()
    {
        OnBtnConfirm();
    }
    private void OnSliderMusicFinish()
    {
        OnBtnConfirm();
    }
    /// <summary>
    /// 确定设置
    /// </summary>
    private void OnBtnConfirm()
    {
        // Both volumes go to PlayerPrefs and to GameSet. Inside a game the game manager resets its
        // background volume; otherwise Loading restarts background music at the new level.
        PlayerPrefs.SetFloat(GameSet.Key_GameMusicVolume, Slider_GameMusic.value);
        PlayerPrefs.SetFloat(GameSet.Key_BGMusicVolume, Slider_BGMusic.value);
        GameSet.BGMusicVolume = Slider_BGMusic.value;
        GameSet.GameMusicVolume = Slider_GameMusic.value;

        Debug.LogError("   GameMusicVolume:" + GameSet.GameMusicVolume + "  BGMusicVolume:" + GameSet.BGMusicVolume);

        if (NetWServer.Instance.GameManager != null) NetWServer.Instance.GameManager.Action_ResetBGVolume();
        else Loading.Instance.StartCoroutine(Loading.Instance.PlayBGMusic(GameSet.BGMusicVolume));
    }
    
    /// <summary>
    /// 关闭窗口
    /// </summary>
    public void OnClosePress()
    {
        // With a TweenAlpha the window fades out in reverse and is destroyed when the tween
        // finishes. Without one it is destroyed at once.
        TweenAlpha alpha = GetComponent<TweenAlpha>();
        if (alpha != null)
        {
            alpha.PlayReverse();
            alpha.SetOnFinished(() =>
            {
                Loading.Instance.DestroyGameObject(this.gameObject);
            });
        }
        else
        {
            Loading.Instance.DestroyGameObject(this.gameObject);
        }
    }
}
