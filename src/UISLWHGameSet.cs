/*
 * Volume settings dialog. Init loads both sliders from GameSet. Every slider change writes both
 * values back to GameSet, asks the game UI manager to reapply the volume, and saves both to
 * PlayerPrefs. Confirm saves once more and closes; cancel and close only hide the panel, so
 * changes already applied by dragging stay.
 */
using UnityEngine;

public class UISLWHGameSet : MonoBehaviour
{
    public UIButton UIBtn_Confrim;
    public UIButton UIBtn_Cancel;
    public UIButton UIBtn_Close;

    public UISlider Slider_BGVolume;
    public UISlider Slider_GameVolume;

    void Start()
    {
        // Sliders are set before their change handlers are registered, so loading them does not
        // trigger a save.
        Init();

        EventDelegate.Set(UIBtn_Confrim.onClick, OnBtnConfirmPress);
        EventDelegate.Set(UIBtn_Cancel.onClick, OnBtnCancelPress);
        EventDelegate.Set(UIBtn_Close.onClick, OnBtnClosePress);
        EventDelegate.Set(Slider_BGVolume.onChange, OnDragFinished);
        EventDelegate.Set(Slider_GameVolume.onChange, OnDragFinished);
    }

    public void Init()
    {
        Slider_BGVolume.value = GameSet.BGMusicVolume;
        Slider_GameVolume.value = GameSet.GameMusicVolume;
    }

    public void OnDragFinished()
    {
        GameSet.BGMusicVolume = Slider_BGVolume.value;
        GameSet.GameMusicVolume = Slider_GameVolume.value;

        // Skipped when no game UI manager exists, while the values are still stored and saved.
        if (null != GameUIManager_10905800.Instance)
        {
            GameUIManager_10905800.Instance.UpdateVolume();
        }

        PlayerPrefs.SetFloat(GameSet.Key_GameMusicVolume, GameSet.GameMusicVolume);
        PlayerPrefs.SetFloat(GameSet.Key_BGMusicVolume, GameSet.BGMusicVolume);
    }

    private void OnBtnConfirmPress()
    {
        OnDragFinished();
        HideHelp();
    }

    private void OnBtnCancelPress()
    {
        HideHelp();
    }

    private void OnBtnClosePress()
    {
        HideHelp();
    }

    public void HideHelp()
    {
        gameObject.SetActive(false);
    }

    public void DestroyGameObject()
    {
        GameManager_10905800.Instance.DestroyGameObject(gameObject);
    }
}
