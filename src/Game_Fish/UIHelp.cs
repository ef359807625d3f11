using UnityEngine;

namespace Game_Fish
{
    /// <summary>
    /// 帮助界面（40000100/102/104/110 共用）: a close button, two toggles that show or hide the control
    /// page and the fish page, and a toggle for opening help at start. Closing plays the TweenAlpha
    /// fade in reverse and destroys the panel through Loading when the fade finishes.
    /// </summary>
    public class UIHelp : MonoBehaviour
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
                UIToggle_IsStartOpen.value = GameSet.IsOpenHelpOnStart;
            }
        }

        public void DestroyGameObject()
        {
            Loading.Instance.DestroyGameObject(gameObject);
        }

        public void OnBtnClosePress()
        {
            GetComponent<TweenAlpha>().PlayReverse();
            GetComponent<TweenAlpha>().SetOnFinished(DestroyGameObject);
        }

        void OnToggleControlChange()
        {
            ControlBG.SetActive(UIToggle_Control.value);
        }

        void OnToggleFishChange()
        {
            FishBG.SetActive(UIToggle_Key.value);
        }

        void OnToggleStartOpenChange()
        {
            PlayerPrefs.SetInt(GameSet.Key_IsOpenHelpOnStart, UIToggle_IsStartOpen.value ? 1 : 0);
            GameSet.IsOpenHelpOnStart = UIToggle_IsStartOpen.value;
        }
    }
}
