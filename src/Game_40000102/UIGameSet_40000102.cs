/*
 * Settings panel for background music and sound effect volume. Start waits one frame and then
 * wires the close, confirm, slider and on/off buttons. It snaps both stored volumes to full or
 * zero and shows the matching toggle buttons. Ending a slider drag or pressing confirm saves both
 * slider values to PlayerPrefs and GameSet. Each toggle button sets one volume to zero or its
 * maximum, refreshes its pair of buttons and saves that value. Background volume changes are
 * pushed to the game manager through Action_ResetBGVolume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game_40000102
{
    public class UIGameSet_40000102 : MonoBehaviour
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

        IEnumerator Start()
        {
            yield return new WaitForEndOfFrame();
            if (UIBtn_BackGround)
            {
                // EventDelegate.Set replaces any handlers already on onClick instead of adding to
                // them.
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


            // The sliders are wired only when both exist, because OnBtnConfirm reads both values.
            if (Slider_BGMusic != null && Slider_GameMusic != null)
            {
                Debug.LogError("   GameMusicVolume:" + GameSet.GameMusicVolume + "  BGMusicVolume:" + GameSet.BGMusicVolume);
                Slider_GameMusic.value = GameSet.GameMusicVolume;
                Slider_BGMusic.value = GameSet.BGMusicVolume ;
                Slider_GameMusic.onDragFinished = OnSliderGameMusicFinish;
                Slider_BGMusic.onDragFinished = OnSliderMusicFinish;
            }

            if (btn_music_close != null)
            {
                EventDelegate.Set(btn_music_close.onClick, (Click_CloseMusic));
            }

            if (btn_music_open != null)
            {
                EventDelegate.Set(btn_music_open.onClick, (Click_OpenMusic));
            }

            if (btn_sound_close != null)
            {
                EventDelegate.Set(btn_sound_close.onClick, (Click_CloseSound));
            }

            if (btn_sound_open != null)
            {
                EventDelegate.Set(btn_sound_open.onClick, (Click_OpenSound));
            }

            // This runs after the sliders took the stored values. A stored 0.4 therefore stays on
            // the slider while GameSet becomes 1. RefreshUI must come after it, so the toggles
            // compare against the snapped values.
            StartSetMusic();
            RefreshUI(true);
            RefreshUI(false);
        }

        static float bg_music_max_volume = 1.0f;

        public static void StartSetMusic()
        {
            // Any positive volume becomes full: a stored 0.3 becomes 1, and 0 stays 0.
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

        void OnBtnConfirm()
        {
            // Both sliders are written, whichever one was dragged.
            PlayerPrefs.SetFloat(GameSet.Key_GameMusicVolume, Slider_GameMusic.value);
            PlayerPrefs.SetFloat(GameSet.Key_BGMusicVolume, Slider_BGMusic.value);
            GameSet.BGMusicVolume = Slider_BGMusic.value ;
            GameSet.GameMusicVolume = Slider_GameMusic.value;
            Debug.LogError("   GameMusicVolume:" + GameSet.GameMusicVolume + "  BGMusicVolume:" + GameSet.BGMusicVolume);

            NetWServer.Instance.GameManager.Action_ResetBGVolume();
        }

        public void OnClosePress()
        {
            // With a TweenAlpha, the panel fades out by playing the tween in reverse and is
            // destroyed when the fade finishes. Without one, it is destroyed at once.
            TweenAlpha tweenAlpha = GetComponent<TweenAlpha>();
            if (tweenAlpha != null)
            {
                tweenAlpha.PlayReverse();
                tweenAlpha.SetOnFinished(delegate ()
                {
                    Loading.Instance.DestroyGameObject(gameObject);
                });
            }
            else
            {
                Loading.Instance.DestroyGameObject(gameObject);
            }
        }

        /// <summary>
        /// 关闭声音
        /// </summary>
        void Click_CloseMusic()
        {
            GameSet.BGMusicVolume = 0;
            RefreshUI(true);
            SaveData(true);
        }

        /// <summary>
        /// 打开声音
        /// </summary>
        void Click_OpenMusic()
        {
            GameSet.BGMusicVolume = bg_music_max_volume;
            RefreshUI(true);
            SaveData(true);
        }

        /// <summary>
        /// 关闭音效
        /// </summary>
        void Click_CloseSound()
        {
            GameSet.GameMusicVolume = 0;
            RefreshUI(false);
            SaveData(false);
        }

        /// <summary>
        /// 打开音效
        /// </summary>
        void Click_OpenSound()
        {
            GameSet.GameMusicVolume = 1;
            RefreshUI(false);
            SaveData(false);
        }

        /// <summary>
        /// 刷新UI
        /// </summary>
        /// <param name="_is_music"> true音乐，false音效</param>
        void RefreshUI(bool _is_music)
        {
            if (_is_music)
            {
                // Exact float equality holds for the values the toggles and StartSetMusic assign.
                // A slider value in between, such as 0.5, hides both buttons.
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
        /// 存储数据
        /// </summary>
        void SaveData(bool _is_music)
        {
            if (_is_music)
            {
                PlayerPrefs.SetFloat(GameSet.Key_BGMusicVolume, GameSet.BGMusicVolume);
                if (Slider_BGMusic != null) Slider_BGMusic.value = GameSet.BGMusicVolume;
                // Only the background music branch notifies the game manager. The effects branch
                // just stores the value and moves the slider.
                NetWServer.Instance.GameManager.Action_ResetBGVolume();
            }
            else
            {
                PlayerPrefs.SetFloat(GameSet.Key_GameMusicVolume, GameSet.GameMusicVolume);
                if (Slider_GameMusic != null) Slider_GameMusic.value = GameSet.GameMusicVolume;
            }
        }
        private void OnDestroy()
        {
            if (assetBundle)
            {
                // Passing true also unloads the objects that were loaded from the bundle.
                assetBundle.Unload(true);
                assetBundle = null;
            }
        }


    }
}
