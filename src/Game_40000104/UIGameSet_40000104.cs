/*
 * Runs the in-game settings panel for background music and sound effects. Start wires the buttons
 * and sliders, snaps both volumes to fully on or off, and shows the matching toggle buttons. The
 * sliders and the OK button copy slider values into GameSet and PlayerPrefs. The toggle buttons
 * set one volume, refresh their pair and save just that value. Background volume changes are
 * pushed out through Action_ResetBGVolume, and closing fades the panel out if it has a TweenAlpha
 * before removing it.
 */
namespace Game_40000104
{
    using FF;
    using System.Collections;
    using UnityEngine;

    public class UIGameSet_40000104 : MonoBehaviour
    {
        /// <summary>
        /// This is the shared "on" value for background music. RefreshUI compares against it
        /// exactly, so a toggle shows only when the volume equals 0 or this value.
        /// </summary>
        private static float bg_music_max_volume = 1f;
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

        private IEnumerator Start()
        {
            yield return new WaitForEndOfFrame();
            if (UIBtn_BackGround)
            {
                // EventDelegate.Set replaces any handlers already on the button, so the background
                // and the close button both do nothing but close the panel.
                EventDelegate.Set(UIBtn_BackGround.onClick, new EventDelegate.Callback(OnClosePress));
            }
            if (UIBtn_Close)
            {
                EventDelegate.Set(UIBtn_Close.onClick, new EventDelegate.Callback(OnClosePress));
            }
            if (UIBtn_Ok)
            {
                EventDelegate.Set(UIBtn_Ok.onClick, new EventDelegate.Callback(OnBtnConfirm));
            }
            if (Slider_BGMusic != null && Slider_GameMusic != null)
            {
                Debug.LogError("   GameMusicVolume:" + GameSet.GameMusicVolume + "  BGMusicVolume:" + GameSet.BGMusicVolume);
                Slider_GameMusic.value = GameSet.GameMusicVolume;
                Slider_BGMusic.value = GameSet.BGMusicVolume;
                // Values are saved when a drag ends, not on every value change.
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
            // StartSetMusic runs before RefreshUI so that each volume is exactly 0 or its maximum
            // and one button of each pair is visible. RefreshUI uses all four toggle buttons
            // without null checks, so all four must be assigned.
            StartSetMusic();
            RefreshUI(true);
            RefreshUI(false);
        }

        public static void StartSetMusic()
        {
            // Any positive volume becomes full; for example, 0.4 becomes 1 and 0 stays 0.
            GameSet.GameMusicVolume = GameSet.GameMusicVolume > 0f ? 1 : 0;
            GameSet.BGMusicVolume = GameSet.BGMusicVolume > 0f ? bg_music_max_volume : 0f;
            NetWServer.Instance.GameManager.Action_ResetBGVolume();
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
        /// Reads both sliders, so both must be assigned whenever the OK button is wired; Start
        /// checks them only before seeding their values.
        /// </summary>
        private void OnBtnConfirm()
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
            TweenAlpha a = base.GetComponent<TweenAlpha>();
            if (a != null)
            {
                // Plays the fade backwards and destroys the panel only when the fade finishes;
                // without a TweenAlpha the panel is destroyed at once.
                a.PlayReverse();
                a.SetOnFinished(() => Loading.Instance.DestroyGameObject(gameObject));
            }
            else
            {
                Loading.Instance.DestroyGameObject(gameObject);
            }
        }

        private void Click_CloseMusic()
        {
            GameSet.BGMusicVolume = 0f;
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
            GameSet.GameMusicVolume = 0f;
            RefreshUI(false);
            SaveData(false);
        }

        private void Click_OpenSound()
        {
            GameSet.GameMusicVolume = 1f;
            RefreshUI(false);
            SaveData(false);
        }

        private void RefreshUI(bool _is_music)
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

        private void SaveData(bool _is_music)
        {
            if (_is_music)
            {
                // Only the music path pushes the change out through Action_ResetBGVolume.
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

        private void OnDestroy()
        {
            if (assetBundle)
            {
                // Unload(true) also unloads the objects already loaded from the bundle.
                assetBundle.Unload(true);
                assetBundle = null;
            }
        }
    }
}
