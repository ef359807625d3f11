/*
 * Settings panel whose two sliders edit the sound manager's volumes: Awake finds the widgets,
 * wires their callbacks and seeds the sliders from the manager. Closing destroys the panel.
 */
using UnityEngine;

public class UIGameSet11000100 : MonoBehaviour
{
    GameObject btnClose;
    UISlider sliderSound;
    UISlider sliderMusic;
    // Use this for initialization
    void Awake()
    {
        ConfigUI();
        Init();
    }

    private void ConfigUI()
    {
        btnClose = transform.Find("Button_Close").gameObject;
        sliderSound = transform.Find("Slider_Sound").GetComponent<UISlider>();
        sliderMusic = transform.Find("Slider_Music").GetComponent<UISlider>();

    }

    private void Init()
    {
        UIEventListener.Get(btnClose).onClick = OnClose;

        // The sound slider only affects effects played later. The music slider also updates the
        // music that is already playing.
        sliderSound.onChange.Add(new EventDelegate(OnChangeSound));
        sliderMusic.onChange.Add(new EventDelegate(OnChangeMusic));

        sliderMusic.value = UISoundMgr11000100.Instance.MusicVolume;
        sliderSound.value = UISoundMgr11000100.Instance.SoundVolume;
    }

    private void OnClose(GameObject go)
    {
        Destroy(gameObject);
    }

    void OnChangeSound()
    {
        UISoundMgr11000100.Instance.SoundVolume = sliderSound.value;
    }

    void OnChangeMusic()
    {
        UISoundMgr11000100.Instance.MusicVolume = sliderMusic.value;
        UISoundMgr11000100.Instance.SetBgmVolume(sliderMusic.value);
    }

}
