/*
 * Runs the sound settings panel, with sliders and on/off buttons for background music and effect
 * volume. Values are saved to PlayerPrefs and applied through Action_ResetBGVolume. Start waits
 * for the end of the first frame, wires the buttons and the slider drag-end callbacks, loads the
 * GameSet volumes into the sliders, snaps both volumes to on or off, and shows the matching
 * buttons. A finished slider drag saves both values. An on/off button sets one volume to 0 or
 * full, refreshes only its own pair of buttons and saves only that volume. Closing fades the panel
 * out if it has a TweenAlpha and then destroys it.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
namespace Game_40000108
{
  public class UIGameSet_40000108 : MonoBehaviour {

        public UISlider Slider_GameMusic;
        public UISlider Slider_BGMusic;

        public UIButton UIBtn_BackGround;
        public UIButton UIBtn_Close;
        public UIButton UIBtn_Ok;

        public UIButton btn_music_close, btn_music_open;
        public UIButton btn_sound_close, btn_sound_open;
        public AssetBundle assetBundle;
        IEnumerator Start()
        {

            yield return new WaitForEndOfFrame();

            if (UIBtn_BackGround)
            {
                // The background and the close button both close the panel.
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


            // Sliders are wired only when both exist, because OnBtnConfirm reads both of them.
            if (Slider_BGMusic != null && Slider_GameMusic != null)
            {
                Debug.LogError("   GameMusicVolume:" + GameSet.GameMusicVolume + "  BGMusicVolume:" + GameSet.BGMusicVolume);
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
            // After StartSetMusic each volume is exactly 0 or full, so each pair shows one button.
            RefreshUI(true);
            RefreshUI(false);
        }
        /// <summary>
        /// Full background volume. It is used when snapping, when music is turned on, and in
        /// RefreshUI's exact comparison.
        /// </summary>
        private static float bg_music_max_volume = 1f;


        /// <summary>
        /// Static, so it can be called without a panel. Any positive volume becomes full and zero
        /// or less becomes 0; for example, a background volume of 0.3 becomes 1. The game is then
        /// told to reapply the background volume.
        /// </summary>
        public static void StartSetMusic()
        {
            //现在只应对游戏界面设置
            GameSet.GameMusicVolume = GameSet.GameMusicVolume > 0 ? 1 : 0;
            GameSet.BGMusicVolume = GameSet.BGMusicVolume > 0 ? bg_music_max_volume : 0;
            NetWServer.Instance.GameManager.Action_ResetBGVolume();
        }

        /// <summary>
        /// Ending a drag on either slider saves both volumes.
        /// </summary>
        private void OnSliderGameMusicFinish()
        {
            OnBtnConfirm();
        }

        private void OnSliderMusicFinish()
        {
            OnBtnConfirm();
        }

        private void OnBtnConfirm()
        {
            // Writes both keys on every call, even if only one slider moved.
            PlayerPrefs.SetFloat(GameSet.Key_GameMusicVolume, Slider_GameMusic.value);
            PlayerPrefs.SetFloat(GameSet.Key_BGMusicVolume, Slider_BGMusic.value);

            GameSet.BGMusicVolume = Slider_BGMusic.value;
            GameSet.GameMusicVolume = Slider_GameMusic.value;
            Debug.LogError("   GameMusicVolume:" + GameSet.GameMusicVolume + "  BGMusicVolume:" + GameSet.BGMusicVolume);
            NetWServer.Instance.GameManager.Action_ResetBGVolume();
        }


        /// <summary>
        /// Without a TweenAlpha the panel is destroyed at once. With one, the fade is played in
        /// reverse and the panel is destroyed when it finishes.
        /// </summary>
        public void OnClosePress()
        {
            TweenAlpha ta = GetComponent<TweenAlpha>();
            if (ta != null)
            {
                ta.PlayReverse();
                ta.SetOnFinished(() => { Loading.Instance.DestroyGameObject(gameObject); });
            }
            else
            {
                Loading.Instance.DestroyGameObject(gameObject);
            }

        }

        /// <summary>
        /// Turning music off or on sets the background volume to 0 or full, shows the opposite
        /// button, and saves and applies the value.
        /// </summary>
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
        /// <summary>
        /// Effect volume is toggled between exactly 0 and 1, which RefreshUI compares against.
        /// </summary>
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

        /// <summary>
        /// The button shown is the one that does the opposite action: the close button while the
        /// volume is full, the open button while it is 0. The comparison is exact, so any other
        /// value hides both buttons.
        /// </summary>
        void RefreshUI(bool _is_music)
        {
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
        /// Only a background change calls Action_ResetBGVolume. An effect change is written to
        /// GameSet and PlayerPrefs only.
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

        /// <summary>
        /// Unload(true) also unloads the objects that were loaded from the bundle.
        /// </summary>
        void OnDestroy()
        {
            if (assetBundle)
            {
                assetBundle.Unload(true);
                assetBundle = null;
            }
        }
    }
}
