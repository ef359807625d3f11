/*
 * Sound and music settings panel. Start waits for the end of the first frame, wires the buttons,
 * and loads the sliders from the GameSet volumes. It then snaps both volumes to 0 or 1 and shows
 * the matching on/off buttons. Finishing a slider drag or pressing OK stores both slider values.
 * The on/off buttons set a volume to 0 or 1 and store that value. Both paths save to PlayerPrefs
 * and GameSet. Closing fades the panel out and lets Loading destroy it.
 */
using System.Collections;

using UnityEngine;

namespace Game_42000106
{
    public class UIGameSet_42000106 : MonoBehaviour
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

        // Use this for initialization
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



            // OnBtnConfirm reads both sliders, so the OK button and slider callbacks need them
            // assigned.
            if (Slider_BGMusic != null && Slider_GameMusic != null)
            {
                Debug.LogError("   GameMusicVolume:" + GameSet.GameMusicVolume + "  BGMusicVolume:" + GameSet.BGMusicVolume);
                Slider_GameMusic.value = GameSet.GameMusicVolume;
                Slider_BGMusic.value = GameSet.BGMusicVolume;
                // onDragFinished fires when the handle is released. Both handlers save both
                // sliders through OnBtnConfirm.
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

            // Any nonzero volume becomes 1 and zero stays 0, so 0.4 becomes 1. The sliders keep
            // the values they were given above. These snapped values are not written to
            // PlayerPrefs here.
            GameSet.GameMusicVolume = GameSet.GameMusicVolume > 0 ? 1 : 0;
            GameSet.BGMusicVolume = GameSet.BGMusicVolume > 0 ? 1 : 0;

            RefreshUI(true);
            RefreshUI(false);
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
        /// Writes both slider values to their PlayerPrefs keys, mirrors them into GameSet, then
        /// asks the game manager to reapply the background volume.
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

        // Update is called once per frame
        void Update()
        {
        }

        public void OnClosePress()
        {
            // Without a TweenAlpha the panel is destroyed at once. Either way, Loading performs
            // the destroy.
            TweenAlpha tweenAlpha = GetComponent<TweenAlpha>();
            if (tweenAlpha != null)
            {
                tweenAlpha.PlayReverse();
                tweenAlpha.SetOnFinished(() =>
                {
                    Loading.Instance.DestroyGameObject(this.gameObject);
                });
            }
            else
            {
                Loading.Instance.DestroyGameObject(this.gameObject);
            }
        }



        /// <summary>
        /// Each on/off handler sets a volume to exactly 0 or 1, swaps its button pair and stores
        /// the value. The sliders are not moved to match.
        /// </summary>
        private void Click_CloseMusic()
        {
            GameSet.BGMusicVolume = 0;
            RefreshUI(true);
            SaveData(true);
        }

        private void Click_OpenMusic()
        {
            GameSet.BGMusicVolume =1;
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
            GameSet.GameMusicVolume =1;
            RefreshUI(false);
            SaveData(false);

        }

        /// <summary>
        /// The close button shows while the volume is 1 and the open button while it is 0. Any
        /// other value, such as 0.5 from a slider, hides both. All four buttons must be assigned,
        /// since they are used here without null checks.
        /// </summary>
        private void RefreshUI(bool _is_music)
        {
            if (_is_music)
            {
                btn_music_close.gameObject.SetActive(GameSet.BGMusicVolume == 1);
                btn_music_open.gameObject.SetActive(GameSet.BGMusicVolume == 0);
            }
            else
            {
                btn_sound_close.gameObject.SetActive(GameSet.GameMusicVolume == 1);
                btn_sound_open.gameObject.SetActive(GameSet.GameMusicVolume == 0);
            }
        }

        /// <summary>
        /// Only the music branch asks the game manager to reapply the volume. The sound value is
        /// only written to PlayerPrefs.
        /// </summary>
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
                PlayerPrefs.SetFloat(GameSet.Key_GameMusicVolume, GameSet.GameMusicVolume);
                if (Slider_GameMusic != null) Slider_GameMusic.value = GameSet.GameMusicVolume;
            }
        }
    }
}
