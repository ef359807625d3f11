/*
 * Help panel with two page toggles and a show-on-start option. Start wires the close button and
 * toggles, then sets the start-open toggle from GameSet.IsOpenHelpOnStart. Closing fades the panel
 * in reverse, and when that ends DestroyGameObject hands the panel to GameManager for removal.
 */
using UnityEngine;

namespace Game_42000106
{
    public class UIHelp_42000106 : MonoBehaviour
    {
        public GameObject FishBG;
        public GameObject ControlBG;
        public UIButton UIBtn_Close;
        public UIToggle UIToggle_Control;
        public UIToggle UIToggle_Key;
        public UIToggle UIToggle_IsStartOpen;
        // Use this for initialization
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
			TweenAlpha tweenAlpha =  GetComponent<TweenAlpha>();
			if(tweenAlpha != null)
			{
				tweenAlpha.PlayReverse ();
				tweenAlpha.SetOnFinished(()=>{
					// The panel is destroyed only after the reverse fade finishes.
					GameManager_42000106.Instance.DestroyGameObject(this.gameObject);
				});
			}
			else
			{
				GameManager_42000106.Instance.DestroyGameObject(this.gameObject);
			}
		}

        /// <summary>
        /// When this fade ends, DestroyGameObject finds the TweenAlpha again, plays it in reverse
        /// and replaces the finish callback with the GameManager destroy.
        /// </summary>
        void OnBtnClosePress()
        {
            GetComponent<TweenAlpha>().PlayReverse();
            GetComponent<TweenAlpha>().SetOnFinished(DestroyGameObject);
        }

        /// <summary>
        /// Each page toggle shows its background while checked and hides it otherwise. As wired,
        /// UIToggle_Key drives FishBG and UIToggle_Control drives ControlBG.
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
            // The flag is stored as 1 for true and 0 for false, and GameSet is updated so the
            // change applies within the same session.
            PlayerPrefs.SetInt(GameSet.Key_IsOpenHelpOnStart, (UIToggle_IsStartOpen.value?1:0));
            GameSet.IsOpenHelpOnStart = UIToggle_IsStartOpen.value;
        }
    }
}
