/*
 * Help window with two toggles that show or hide its help panels, and a third toggle that sets
 * whether help opens on start. Start wires the handlers and loads the third toggle's value from
 * GameSet, and changes to that toggle are written to PlayerPrefs and GameSet. Closing reverses the
 * fade and destroys the window through GameManager_42000116 when the fade ends.
 */
using UnityEngine;

namespace Game_42000116
{
    /// <summary>
    /// 帮助窗口
    /// </summary>
    public class UIHelp_42000116 : MonoBehaviour
    {
        /// <summary>
        /// 鱼背景
        /// </summary>
        public GameObject FishBG;

        /// <summary>
        /// 操作背景
        /// </summary>
        public GameObject ControlBG;

        /// <summary>
        /// 关闭按钮
        /// </summary>
        public UIButton UIBtn_Close;

        /// <summary>
        /// 操作说明按钮
        /// </summary>
        public UIToggle UIToggle_Control;

        /// <summary>
        /// 操作键盘按钮
        /// </summary>
        public UIToggle UIToggle_Key;

        /// <summary>
        /// 是否开始显示帮助界面按钮
        /// </summary>
        public UIToggle UIToggle_IsStartOpen;

        public AssetBundle assetBundle;


        // Use this for initialization
        void Start()
        {
            if (UIBtn_Close)
            {
                EventDelegate.Set(UIBtn_Close.onClick, new EventDelegate.Callback(OnBtnClosePress));
            }

            if (UIToggle_Control)
            {
                EventDelegate.Set(UIToggle_Control.onChange, new EventDelegate.Callback(OnToggleControlChange));
            }

            if (UIToggle_Key)
            {
                // The key toggle drives FishBG, and the control toggle drives ControlBG.
                EventDelegate.Set(UIToggle_Key.onChange, new EventDelegate.Callback(OnToggleFishChange));
            }

            if (UIToggle_IsStartOpen)
            {
                EventDelegate.Set(UIToggle_IsStartOpen.onChange, new EventDelegate.Callback(OnToggleStartOpenChange));
            }

            // The handler is attached before the stored value is loaded. If the toggle reports
            // this change, the handler only writes the same value back.
            if (UIToggle_IsStartOpen)
            {
                UIToggle_IsStartOpen.value = GameSet.IsOpenHelpOnStart;
            }
        }

        /// <summary>
        /// 销毁本窗口
        /// </summary>
        public void DestroyGameObject()
        {
            GameManager_42000116.Instance.DestroyGameObject(this.gameObject);
        }

        /// <summary>
        /// 按下关闭按钮
        /// </summary>
        public void OnBtnClosePress()
        {
            // PlayReverse runs the opening fade backwards, which fades the window out.
            GetComponent<TweenAlpha>().PlayReverse();
            // The destroy replaces any earlier finish callbacks on the fade.
            GetComponent<TweenAlpha>().SetOnFinished(new EventDelegate.Callback(DestroyGameObject));
        }

        /// <summary>
        /// 按下操作说明Toggle
        /// </summary>
        void OnToggleControlChange()
        {
            // The panel's active state mirrors the toggle.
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
        /// 按下操作键盘Toggle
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

        /// <summary>
        /// 按下“是否开启开始帮助”按钮
        /// </summary>
        void OnToggleStartOpenChange()
        {
            // The setting is saved as 1 or 0, and also copied to GameSet for code that reads it at
            // runtime.
            PlayerPrefs.SetInt(GameSet.Key_IsOpenHelpOnStart,
                 UIToggle_IsStartOpen.value ? 1 : 0);
            GameSet.IsOpenHelpOnStart =
                 UIToggle_IsStartOpen.value;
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
