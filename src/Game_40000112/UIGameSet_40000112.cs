/*
 * Runs the sound settings panel. After the first frame, Start wires the controls, rounds both
 * stored volumes to full or off, and shows the matching on/off buttons. Slider drags save both
 * slider values. Each on/off button sets one volume to full or zero, refreshes its button pair and
 * saves it. Closing fades the panel out before destroying it, and OnDestroy unloads any attached
 * asset bundle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game_40000112
{
public class UIGameSet_40000112 : MonoBehaviour
{
    public UISlider Slider_GameMusic;
    public UISlider Slider_BGMusic;
    public UIButton UIBtn_BackGround;
    public UIButton UIBtn_Close;
    public UIButton UIBtn_Ok;
    public UIButton btn_music_close;
    public UIButton btn_music_open;
    public UIButton btn_sound_close;
    public UIButton btn_sound_open;

    public AssetBundle assetBundle;
    static float bg_music_max_volume = 1f;

    System.Collections.IEnumerator Start()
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
        if(UIBtn_Ok)
        {
            EventDelegate.Set(UIBtn_Ok.onClick, OnBtnConfirm);
        }

        if (Slider_BGMusic != null && Slider_GameMusic != null)
        {
            Debug.LogError("   GameMusicVolume:" + GameSet.GameMusicVolume + "  BGMusicVolume:" + GameSet.BGMusicVolume);
            // The sliders receive the volumes as stored, and StartSetMusic rounds them only
            // afterwards. So a stored 0.4 shows as 0.4 on the slider here but becomes 1 in
            // GameSet.
            Slider_GameMusic.value = GameSet.GameMusicVolume;
            Slider_BGMusic.value = GameSet.BGMusicVolume;
            Slider_GameMusic.onDragFinished = OnSliderGameMusicFinish;
            Slider_BGMusic.onDragFinished = OnSliderMusicFinish;
        }

        if (btn_music_close != null)
        {
            EventDelegate.Set(btn_music_close.onClick, Click_CloseMusic);
        }
        if (btn_music_open != null)
        {
            EventDelegate.Set(btn_music_open.onClick, Click_OpenMusic);
        }
        if (btn_sound_close != null)
        {
            EventDelegate.Set(btn_sound_close.onClick, Click_CloseSound);
        }
        if (btn_sound_open != null)
        {
            EventDelegate.Set(btn_sound_open.onClick, Click_OpenSound);
        }
        StartSetMusic();
        RefreshUI(true);
        RefreshUI(false);
    }

    /// <summary>
    /// Any positive volume becomes full and zero stays zero. For example, a stored game volume of
    /// 0.3 becomes 1 and a background volume of 0 stays 0. The background volume is then reapplied
    /// through the game manager.
    /// </summary>
    public static void StartSetMusic()
    {
        GameSet.GameMusicVolume = GameSet.GameMusicVolume > 0 ? 1 : 0;
        GameSet.BGMusicVolume = GameSet.BGMusicVolume > 0f ? bg_music_max_volume : 0f;
        NetWServer.Instance.GameManager.Action_ResetBGVolume();
    }

    void OnSliderGameMusicFinish()
    {
        OnBtnConfirm();
    }
    void OnSliderMusicFinish()
    {
        OnBtnConfirm();   
    }
    /// <summary>
    /// Both sliders are saved together whichever one was dragged, and then the background volume is
    /// reapplied.
    /// </summary>
    void OnBtnConfirm()
    {
        PlayerPrefs.SetFloat(GameSet.Key_GameMusicVolume, Slider_GameMusic.value);
        PlayerPrefs.SetFloat(GameSet.Key_BGMusicVolume, Slider_BGMusic.value);
         GameSet.BGMusicVolume = Slider_BGMusic.value;
        GameSet.GameMusicVolume = Slider_GameMusic.value;
        Debug.LogError("   GameMusicVolume:" + GameSet.GameMusicVolume + "  BGMusicVolume:" + GameSet.BGMusicVolume);
        NetWServer.Instance.GameManager.Action_ResetBGVolume();
    }

    public void OnClosePress()
    {
        TweenAlpha tween = GetComponent<TweenAlpha>();
        if (tween != null)
        {
            tween.PlayReverse();
            tween.SetOnFinished(() =>
            {
                Loading.Instance.DestroyGameObject(this.gameObject);
            });
        }
        else
        {
            Loading.Instance.DestroyGameObject(this.gameObject);
        }
    }

    void Click_CloseMusic()
    {
        GameSet.BGMusicVolume = 0f;
        RefreshUI(true);
        SaveData(true);
    }

    void Click_OpenMusic()
    {
        GameSet.BGMusicVolume = bg_music_max_volume;
        RefreshUI(true);
        SaveData(true);
    }

    void Click_CloseSound()
    {
        GameSet.GameMusicVolume = 0f;
        RefreshUI(false);
        SaveData(false);
    }

    void Click_OpenSound()
    {
        GameSet.GameMusicVolume = 1f;
        RefreshUI(false);
        SaveData(false);
    }

    /// <summary>
    /// Each pair shows at most one button: close while the volume is at its maximum, open while it
    /// is 0. A value in between, such as a slider-set 0.5, hides both buttons.
    /// </summary>
    void RefreshUI(bool _is_music)
    {
        if (_is_music)
        {
            btn_music_close.gameObject.SetActive(GameSet.BGMusicVolume == bg_music_max_volume);
            btn_music_open.gameObject.SetActive(GameSet.BGMusicVolume == 0f);
        }
        else
        {
            btn_sound_close.gameObject.SetActive(GameSet.GameMusicVolume == 1f);
            btn_sound_open.gameObject.SetActive(GameSet.GameMusicVolume == 0f);
        }
    }

    /// <summary>
    /// Only the background branch reapplies the volume through the game manager; the game volume is
    /// just saved.
    /// </summary>
    void SaveData(bool _is_music)
    {
        if (_is_music)
        {
            PlayerPrefs.SetFloat(GameSet.Key_BGMusicVolume, GameSet.BGMusicVolume);
            if (Slider_BGMusic != null) Slider_BGMusic.value = GameSet.BGMusicVolume;
            NetWServer.Instance.GameManager.Action_ResetBGVolume();
        }
        else
        {
            PlayerPrefs.SetFloat(GameSet.Key_GameMusicVolume, GameSet.GameMusicVolume);
            if (Slider_GameMusic != null) Slider_GameMusic.value = GameSet.GameMusicVolume;
        }
    }

    void OnDestroy()
   {
        // Unload(true) also destroys assets loaded from the bundle, and the field is cleared so
        // the bundle is not unloaded twice.
        if (assetBundle)
        {
            assetBundle.Unload(true);
            assetBundle = null;
        }
    }
}
}
