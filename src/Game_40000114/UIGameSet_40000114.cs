/*
 * Drives the sound settings panel. At the end of the first frame it wires up the buttons and
 * sliders, loads the stored volumes into the sliders, snaps both volumes to on or off and
 * refreshes the toggle buttons. Slider drags and the confirm button write both slider values to
 * PlayerPrefs and to the shared GameSet volumes. The music and sound toggle buttons set one volume
 * to full or zero, sync its slider and save it. Background music changes are pushed to the game
 * manager's volume reset, and closing fades the panel out before destroying it.
 */
using System.Collections;
using System.Collections.Generic;
using Debuger;
using LitJson;
using Pomelo.DotNetClient;
using UnityEngine;

namespace Game_40000114
{
    public class UIGameSet_40000114 : MonoBehaviour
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

        /// <summary>
        /// This is the full background music volume. RefreshUI compares against it exactly, so the
        /// open and close buttons show only when the volume is exactly this value or zero.
        /// </summary>
        static float bg_music_max_volume = 1;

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
            if (Slider_BGMusic != null && Slider_GameMusic != null)
            {
                Debug.LogError("   GameMusicVolume:" + GameSet.GameMusicVolume + "  BGMusicVolume:" + GameSet.BGMusicVolume);
                Slider_GameMusic.value = GameSet.GameMusicVolume;
                Slider_BGMusic.value = GameSet.BGMusicVolume;
                Slider_GameMusic.onDragFinished = OnSliderGameMusicFinish;
                Slider_BGMusic.onDragFinished = OnSliderMusicFinish;
            }
            if (btn_music_close != null) EventDelegate.Set(btn_music_close.onClick, Click_CloseMusic);
            if (btn_music_open != null) EventDelegate.Set(btn_music_open.onClick, Click_OpenMusic);
            if (btn_sound_close != null) EventDelegate.Set(btn_sound_close.onClick, Click_CloseSound);
            if (btn_sound_open != null) EventDelegate.Set(btn_sound_open.onClick, Click_OpenSound);
            // StartSetMusic runs after the sliders were loaded, so a slider can keep a fractional
            // value while GameSet holds the snapped 0 or 1.
            StartSetMusic();
            RefreshUI(true);
            RefreshUI(false);
        }
        
        public static void StartSetMusic()
        {
            // Snaps any positive volume to full and anything else to off. For example, 0.3 becomes
            // 1 and 0 stays 0, so RefreshUI can then show one button of each pair.
            GameSet.GameMusicVolume = GameSet.GameMusicVolume > 0 ? 1 : 0;
            GameSet.BGMusicVolume = GameSet.BGMusicVolume > 0 ? bg_music_max_volume : 0;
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
        /// Both drag handlers and the confirm button save both sliders at once, whichever slider
        /// was dragged. The game manager is told to reset the background volume only after GameSet
        /// is updated.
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
                // Destruction waits for the reversed alpha tween to finish, so the fade-out
                // completes first.
                tween.SetOnFinished(() => Loading.Instance.DestroyGameObject(gameObject));
            }
            else
            {
                Loading.Instance.DestroyGameObject(gameObject);
            }
        }

        void Click_CloseMusic()
        {
            GameSet.BGMusicVolume = 0;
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
            GameSet.GameMusicVolume = 0;
            RefreshUI(false);
            SaveData(false);
        }
        void Click_OpenSound()
        {
            GameSet.GameMusicVolume = 1;
            RefreshUI(false);
            SaveData(false);
        }

        //_is_music 是否是背景音乐
        void RefreshUI(bool _is_music)
        {
            // One button of each pair shows only when the volume is 0 or full. An in-between
            // slider value, such as 0.5, hides both buttons.
            if (_is_music)
            {
                btn_music_close.gameObject.SetActive(GameSet.BGMusicVolume == bg_music_max_volume);
                btn_music_open.gameObject.SetActive(GameSet.BGMusicVolume == 0);
            }
            else
            {
                btn_sound_close.gameObject.SetActive(GameSet.GameMusicVolume == 1);
                btn_sound_open.gameObject.SetActive(GameSet.GameMusicVolume == 0);
            }
        }

        /// <summary>
        /// Only the music branch notifies the game manager. The sound effect volume is just stored
        /// and mirrored to its slider.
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
            // Unloading with true also releases the objects loaded from the bundle.
            if (assetBundle)
            {
                assetBundle.Unload(true);
                assetBundle = null;
            }
        }
    }
}
