/*
 * Settings panel that turns background music and game sound on or off and stores the choice in
 * PlayerPrefs under GameSet's keys. Start wires the buttons and sliders one frame late, snaps both
 * volumes to fully on or off, and shows the matching button for each. Each toggle sets the shared
 * GameSet volume, refreshes its pair of buttons and saves; only background-music changes call
 * Action_ResetBGVolume. Closing fades the panel out before destroying it, and destruction unloads
 * any attached asset bundle.
 */
namespace Game_40000110
{
    using UnityEngine;
    using System.Collections;
    using LitJson;
    using System.Collections.Generic;

    /// <summary>音效设置</summary>
    public class UIGameSet_40000110 : MonoBehaviour
    {
        //声音开关=======================================================
        public UISlider Slider_GameMusic;            // 游戏音量控制
        public UISlider Slider_BGMusic;              // 背景音量控制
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
                // The sliders are filled before StartSetMusic snaps the volumes, so they show the
                // stored values rather than the snapped ones.
                Slider_GameMusic.value = GameSet.GameMusicVolume;
                Slider_BGMusic.value = GameSet.BGMusicVolume;

                Slider_GameMusic.onDragFinished = OnSliderGameMusicFinish;
                Slider_BGMusic.onDragFinished = OnSliderMusicFinish;
            }

            if (btn_music_close != null) { EventDelegate.Set(btn_music_close.onClick, Click_CloseMusic); }
            if (btn_music_open != null) { EventDelegate.Set(btn_music_open.onClick, Click_OpenMusic); }
            if (btn_sound_close != null) { EventDelegate.Set(btn_sound_close.onClick, Click_CloseSound); }
            if (btn_sound_open != null) { EventDelegate.Set(btn_sound_open.onClick, Click_OpenSound); }

            StartSetMusic();
            RefreshUI(true);
            RefreshUI(false);



        }

        /// <summary>
        /// Volume used for background music when it is on. RefreshUI compares against this value to
        /// choose which music button to show.
        /// </summary>
        private static float bg_music_max_volume = 1f;
        public static void StartSetMusic()
        {
            // Any positive volume becomes full and anything else becomes 0. For example, a stored
            // 0.3 becomes 1, so the on/off buttons find an exact match.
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
        /// Saves both slider values, copies them into GameSet and reapplies the background volume.
        /// The Ok button and both slider drag-finished handlers all route here.
        /// </summary>
        private void OnBtnConfirm()
        {
            PlayerPrefs.SetFloat(GameSet.Key_GameMusicVolume, Slider_GameMusic.value);
            PlayerPrefs.SetFloat(GameSet.Key_BGMusicVolume, Slider_BGMusic.value);
            GameSet.BGMusicVolume = Slider_BGMusic.value;
            GameSet.GameMusicVolume = Slider_GameMusic.value;
            RefreshUI(true);
            RefreshUI(false);
            Debug.LogError("   GameMusicVolume:" + GameSet.GameMusicVolume + "  BGMusicVolume:" + GameSet.BGMusicVolume);
            NetWServer.Instance.GameManager.Action_ResetBGVolume();
        }



        #region 关闭
        /// <summary>点击关闭按钮，关闭界面 </summary>
        public void OnClosePress()
        {
            TweenAlpha ta = GetComponent<TweenAlpha>();
            if (ta != null)
            {
                // The fade plays backward, and the panel is destroyed only when it finishes.
                // Without a TweenAlpha, the panel is destroyed at once.
                ta.PlayReverse();
                ta.SetOnFinished(() =>
                {
                    Loading.Instance.DestroyGameObject(this.gameObject);
                });
            }
            else
                Loading.Instance.DestroyGameObject(this.gameObject);
        }
        #endregion

        private void Click_CloseMusic()
        {
            GameSet.BGMusicVolume = 0;
            RefreshUI(true);
            SaveData(true);
        }

        private void Click_OpenMusic()
        {
            GameSet.BGMusicVolume = bg_music_max_volume;
            RefreshUI(true);
            SaveData(true);
        }

        private void Click_CloseSound()
        {
            GameSet.GameMusicVolume = 0;
            RefreshUI(false);
            SaveData(false);
        }

        private void Click_OpenSound()
        {
            GameSet.GameMusicVolume = 1;
            RefreshUI(false);
            SaveData(false);
        }

        private void RefreshUI(bool _is_music)
        {
            // Shows the close button while a sound is on and the open button while it is off. A
            // value between 0 and the maximum, such as 0.5 from a slider, hides both buttons.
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

        private void SaveData(bool _is_music)
        {
            if (_is_music)
            {
                PlayerPrefs.SetFloat(GameSet.Key_BGMusicVolume, GameSet.BGMusicVolume);
                if (Slider_BGMusic != null) Slider_BGMusic.value = GameSet.BGMusicVolume;
                NetWServer.Instance.GameManager.Action_ResetBGVolume();
            }
            else
            {
                // Game sound is only saved here; no volume reset is issued for it.
                PlayerPrefs.SetFloat(GameSet.Key_GameMusicVolume, GameSet.GameMusicVolume);
                if (Slider_GameMusic != null) Slider_GameMusic.value = GameSet.GameMusicVolume;
            }
        }

        void OnDestroy()
        {
            if (assetBundle)
            {
                // Passing true also unloads assets already loaded from the bundle.
                assetBundle.Unload(true);
                assetBundle = null;
            }
        }
    }
}
