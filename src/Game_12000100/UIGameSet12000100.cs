using UnityEngine;

/// <summary>
/// Settings window of game 12000100 (Set_group), like UIGameSet: the background-music and sound
/// volumes, saved when a drag ends and applied to the running game (a volume of 0 turns it off).
/// </summary>
public class UIGameSet12000100 : MonoBehaviour
{
    public UISlider Slider_GameMusic;
    public UISlider Slider_BGMusic;
    public UIButton UIBtn_Close;

    void Start()
    {
        EventDelegate.Set(UIBtn_Close.onClick, OnClosePress);
        Slider_GameMusic.value = GameSet.GameMusicVolume;
        Slider_BGMusic.value = GameSet.BGMusicVolume;
        Slider_GameMusic.onDragFinished = OnSliderGameMusicFinish;
        Slider_BGMusic.onDragFinished = OnSliderBGMusicFinish;
    }

    private void OnSliderBGMusicFinish()
    {
        float fVolume = Slider_BGMusic.value;
        PlayerPrefs.SetFloat(GameSet.Key_BGMusicVolume, fVolume);
        GameSet.BGMusicVolume = fVolume;
        GameStation_12000100.Instance.IsBgMusicOpen = fVolume > 0;
        GameUIManager_12000100.Instance.ResetBgMusicVolume(fVolume <= 0);
    }

    private void OnSliderGameMusicFinish()
    {
        float fVolume = Slider_GameMusic.value;
        PlayerPrefs.SetFloat(GameSet.Key_GameMusicVolume, fVolume);
        GameSet.GameMusicVolume = fVolume;
        GameStation_12000100.Instance.IsMusicOpen = fVolume > 0;
        GameUIManager_12000100.Instance.ResetMusicVolume(fVolume <= 0);
    }

    private void OnClosePress()
    {
        Destroy(gameObject);
    }
}
