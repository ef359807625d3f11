/*
 * Runs the help panel. Two of its toggles show or hide the control and fish pages, and a third
 * saves whether help opens at game start, both to PlayerPrefs and to GameSet. The close button
 * fades the panel out through its TweenAlpha and then has the game manager destroy it.
 */
using Debuger;
using UnityEngine;

namespace Game_40000114
{
    public class UIHelp_40000114 : MonoBehaviour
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
                EventDelegate.Set(UIToggle_IsStartOpen.onChange,OnToggleStartOpenChange);
            }
            // The value is set after the onChange handler is attached, so this may fire
            // OnToggleStartOpenChange, which rewrites the same stored setting.
            if(UIToggle_IsStartOpen)
            {
                UIToggle_IsStartOpen.value = GameSet.IsOpenHelpOnStart;
            }
            
        }

        public void DestroyGameObject()
        {
            GameManager_40000114.Instance.DestroyGameObject(gameObject);
        }

        public void OnBtnClosePress()
        {
            // Requires a TweenAlpha on this object. The panel is removed only when the reversed
            // fade finishes.
            GetComponent<TweenAlpha>().PlayReverse();
            GetComponent<TweenAlpha>().SetOnFinished(DestroyGameObject);
        }

        void OnToggleControlChange()
        {
            if (UIToggle_Control.value == true)
            {
                ControlBG.SetActive(true);
            }
            else
            {
                ControlBG.SetActive(false);
            }
        }

        void OnToggleFishChange()
        {
            if (UIToggle_Key.value == true)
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
            // The setting is stored as 1 or 0 because PlayerPrefs has no boolean type.
            PlayerPrefs.SetInt(GameSet.Key_IsOpenHelpOnStart , UIToggle_IsStartOpen.value ? 1 :0);
            GameSet.IsOpenHelpOnStart = UIToggle_IsStartOpen.value;
        }
        

    }

}
