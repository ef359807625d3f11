/*
 * Sound settings window with on and off buttons for background music and for game sound, plus
 * optional sliders. Start wires the controls a frame late, snaps both volumes to off or full, and
 * shows the matching button of each pair. The buttons change GameSet, save one PlayerPrefs key,
 * move the matching slider and, for music, reapply the background volume. Dragging a slider saves and applies both slider
 * values. StartSetMusic does the same snapping and reapplying without the window.
 */
using UnityEngine;
using System.Collections;

namespace Game_42000116
{

    /// <summary>
    /// 设置窗口
    /// </summary>
    public class UIGameSet_42000116 : MonoBehaviour
    {

        /// <summary>
        /// 音乐拖动滚动条
        /// </summary>
        public UISlider Slider_GameMusic;

        /// <summary>
        /// 背景音乐拖动滚动条
        /// </summary>
        public UISlider Slider_BGMusic;

        /// <summary>
        /// 关闭按钮1
        /// </summary>
        public UIButton UIBtn_BackGround;

        /// <summary>
        /// 关闭按钮2
        /// </summary>
        public UIButton UIBtn_Close;

        /// <summary>
        /// OK按钮
        /// </summary>
        public UIButton UIBtn_Ok;

        public UIButton btn_music_close;
        public UIButton btn_music_open;
        public UIButton btn_sound_close;
        public UIButton btn_sound_open;

        public AssetBundle assetBundle;

        /// <summary>
        /// This is full background volume. RefreshUI compares against it exactly, so a volume must
        /// be 0 or this value for a button to show.
        /// </summary>
        static float bg_music_max_volume = 1.0f;

        // Use this for initialization
        IEnumerator Start()
        {
            // Setup waits until the end of the first frame before it wires the controls and reads
            // the volumes.
            yield return new WaitForEndOfFrame();
            if (UIBtn_BackGround)
            {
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

            Debug.LogError("   GameMusicVolume:" + GameSet.GameMusicVolume + "  BGMusicVolume:" + GameSet.BGMusicVolume);

            if (Slider_GameMusic)
            {
                // The sliders get the stored volumes before the snapping below. A stored 0.4
                // therefore shows as 0.4 on the slider while the volume itself becomes full.
                Slider_GameMusic.value = GameSet.GameMusicVolume;
                Slider_GameMusic.onDragFinished = OnSliderGameMusicFinish;
            }

            if (Slider_BGMusic)
            {
                Slider_BGMusic.value = GameSet.BGMusicVolume;
                Slider_BGMusic.onDragFinished = OnSliderMusicFinish;
            }
            if (btn_music_close != null)
                EventDelegate.Set(btn_music_close.onClick, Click_CloseMusic);
            if (btn_music_open != null)
                EventDelegate.Set(btn_music_open.onClick, Click_OpenMusic);
            if (btn_sound_close != null)
                EventDelegate.Set(btn_sound_close.onClick, Click_CloseSound);
            if (btn_sound_open != null)
                EventDelegate.Set(btn_sound_open.onClick, Click_OpenSound);

            // Any volume above 0 becomes full, so each button pair has exactly one button visible.
            GameSet.GameMusicVolume = GameSet.GameMusicVolume > 0 ? 1 : 0;
            GameSet.BGMusicVolume = GameSet.BGMusicVolume > 0 ? bg_music_max_volume : 0;

            RefreshUI(true);
            RefreshUI(false);

        }
        /// <summary>
        /// This is static, so it can run with no window open; it reapplies the background volume
        /// through the game manager.
        /// </summary>
        public static void StartSetMusic()
        {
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
            // Both slider values are saved each time, whichever slider was dragged.
            PlayerPrefs.SetFloat(GameSet.Key_GameMusicVolume, Slider_GameMusic.value);
            PlayerPrefs.SetFloat(GameSet.Key_BGMusicVolume, Slider_BGMusic.value);

            GameSet.BGMusicVolume = Slider_BGMusic.value;
            GameSet.GameMusicVolume = Slider_GameMusic.value;

            Debug.LogError("   GameMusicVolume:" + GameSet.GameMusicVolume + "  BGMusicVolume:" + GameSet.BGMusicVolume);
            //播放背景音乐
            if (NetWServer.Instance.GameManager != null)
            {
                // When a game manager is present it reapplies the background volume; otherwise
                // Loading plays the background music at the new volume.
                NetWServer.Instance.GameManager.Action_ResetBGVolume();
            }
            else
            {
                StartCoroutine(Loading.Instance.PlayBGMusic(GameSet.BGMusicVolume));
            }
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        public void OnClosePress()
        {
            Loading.Instance.DestroyGameObject(this.gameObject);
        }

        void Click_CloseMusic()
        {
            GameSet.BGMusicVolume = 0.0f;
            RefreshUI(true);
            // SaveData(true) also reapplies the background volume.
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
            GameSet.GameMusicVolume = 0.0f;
            RefreshUI(false);
            SaveData(false);
        }

        void Click_OpenSound()
        {
            GameSet.GameMusicVolume = 1.0f;
            RefreshUI(false);
            SaveData(false);
        }
        void RefreshUI(bool _is_music)
        {
            if (_is_music)
            {
                // The close button shows only at full volume, and the open button only at 0.
                btn_music_close.gameObject.SetActive(GameSet.BGMusicVolume == bg_music_max_volume);
                btn_music_open.gameObject.SetActive(GameSet.BGMusicVolume == 0.0f);
            }
            else
            {
                btn_sound_close.gameObject.SetActive(GameSet.GameMusicVolume == 1.0f);
                btn_sound_open.gameObject.SetActive(GameSet.GameMusicVolume == 0.0f);
            }
        }
        void SaveData(bool _is_music)
        {
            if (_is_music)
            {
                PlayerPrefs.SetFloat(GameSet.Key_BGMusicVolume, GameSet.BGMusicVolume);
                if (Slider_BGMusic != null) Slider_BGMusic.value = GameSet.BGMusicVolume;
                // Only music changes are reapplied at once; the game-sound value is just saved and
                // set in GameSet.
                if (NetWServer.Instance.GameManager != null)
                {
                    NetWServer.Instance.GameManager.Action_ResetBGVolume();
                }
                else
                {
                    StartCoroutine(Loading.Instance.PlayBGMusic(GameSet.BGMusicVolume));
                }
            }
            else
            {
                PlayerPrefs.SetFloat(GameSet.Key_GameMusicVolume, GameSet.GameMusicVolume);
                if (Slider_GameMusic != null) Slider_GameMusic.value = GameSet.GameMusicVolume;
            }
        }

        void OnDestroy()
        {
            if (assetBundle)
            {
                // Unloads the bundle, together with its loaded assets, when the window is
                // destroyed.
                assetBundle.Unload(true);
                assetBundle = null;
            }
        }
    }
}
