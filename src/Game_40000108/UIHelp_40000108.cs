/*
 * Drives the help panel: a close button, two toggles that show or hide the control page and the
 * fish page, and a toggle for opening help at start. Start wires the handlers and then sets the
 * start toggle from GameSet.IsOpenHelpOnStart. Closing plays the TweenAlpha fade in reverse and
 * destroys the panel through Loading when the fade finishes.
 */
using UnityEngine;
namespace Game_40000108
{
    public class UIHelp_40000108 : MonoBehaviour
    {
        public GameObject FishBG;
        public GameObject ControlBG;
        public UIButton UIBtn_Close;
        public UIToggle UIToggle_Control;
        public UIToggle UIToggle_Key;
        public UIToggle UIToggle_IsStartOpen;



        void Start()
        {
            if (UIBtn_Close)
            {
                EventDelegate.Set(UIBtn_Close.onClick, OnBtnClosePress);
            }
            if (UIToggle_Control)
            {
                EventDelegate.Set(UIToggle_Control.onChange, OnToggleControlChange);
            }
            if (UIToggle_Key)
            {
                EventDelegate.Set(UIToggle_Key.onChange, OnToggleFishChange);
            }
            if (UIToggle_IsStartOpen)
            {
                EventDelegate.Set(UIToggle_IsStartOpen.onChange, OnToggleStartOpenChange);
            }
            if (UIToggle_IsStartOpen)
            {
                UIToggle_IsStartOpen.value = GameSet.IsOpenHelpOnStart;
            }

        }


        public void DestroyGameObject()
        {
            Loading.Instance.DestroyGameObject(gameObject);
        }

        /// <summary>
        /// Requires a TweenAlpha on this object, because its result is used without a null check.
        /// </summary>
        void OnBtnClosePress()
        {
            GetComponent<TweenAlpha>().PlayReverse();
            GetComponent<TweenAlpha>().SetOnFinished(DestroyGameObject);
        }

        /// <summary>
        /// The control page's visibility follows the toggle state directly.
        /// </summary>
        void OnToggleControlChange()
        {
            if (UIToggle_Control.value)
            {
                ControlBG.SetActive(true);
            }
            else
            {
                ControlBG.SetActive(false);
            }
        }

        /// <summary>
        /// The fish page is driven by UIToggle_Key.
        /// </summary>
        void OnToggleFishChange()
        {
            if (UIToggle_Key.value)
            {
                FishBG.SetActive(true);
            }
            else
            {
                FishBG.SetActive(false);
            }
        }

        void OnToggleStartOpenChange()
        {
            // Stored as 1 or 0 and copied into GameSet, so the current session uses the new
            // setting without reading PlayerPrefs again.
            PlayerPrefs.SetInt(GameSet.Key_IsOpenHelpOnStart, UIToggle_IsStartOpen.value ? 1 : 0);
            GameSet.IsOpenHelpOnStart = UIToggle_IsStartOpen.value;
        }
    }
}
