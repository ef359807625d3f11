/*
 * Help panel with two toggles that show or hide the control and fish explanation pages, and a
 * third toggle that sets whether help opens at game start. That choice is kept in GameSet and
 * PlayerPrefs. Closing plays the fade in reverse and then has GameManager_40000118 destroy the
 * panel. An assigned bundle is unloaded on destroy.
 */
using UnityEngine;

namespace Game_40000118
{
	public class UIHelp_40000118 : MonoBehaviour
	{
		#region attribute

		public GameObject FishBG;
		public GameObject ControlBG;
		public UIButton UIBtn_Close;
		public UIToggle UIToggle_Control;
		public UIToggle UIToggle_Key;
		public UIToggle UIToggle_IsStartOpen;
		public AssetBundle assetBundle;
		
		#endregion
	
		// Use this for initialization
		void Start ()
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
				// UIToggle_Key drives FishBG's visibility.
				EventDelegate.Set(UIToggle_Key.onChange, OnToggleFishChange);
			}
			if(UIToggle_IsStartOpen){
				EventDelegate.Set(UIToggle_IsStartOpen.onChange, OnToggleStartOpenChange);
			}
			
			if(UIToggle_IsStartOpen)
			{
				// Shows the saved preference, which is the same value that OnToggleStartOpenChange
				// writes.
				UIToggle_IsStartOpen.value = GameSet.IsOpenHelpOnStart;
			}
		}
		
		public void DestroyGameObject()
		{
			GameManager_40000118.Instance.DestroyGameObject (this.gameObject);
		}
		
		public void OnBtnClosePress()
		{
			GetComponent<TweenAlpha>().PlayReverse();
			GetComponent<TweenAlpha>().SetOnFinished(DestroyGameObject);
		}
		
		private void OnToggleControlChange()
		{
			// ControlBG visibility mirrors the toggle state.
			if (UIToggle_Control.value)
			{
				ControlBG.SetActive(true);
			}
			else
			{
				ControlBG.SetActive(false);
			}
		}
		
		private void OnToggleFishChange()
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
		private void OnToggleStartOpenChange()
		{
			// Saved as 1 or 0 in PlayerPrefs, and GameSet is updated too, so the change applies
			// without reloading the prefs.
			PlayerPrefs.SetInt(GameSet.Key_IsOpenHelpOnStart, UIToggle_IsStartOpen.value ? 1 : 0);
			GameSet.IsOpenHelpOnStart = UIToggle_IsStartOpen.value;
		}
		private void OnDestroy()
		{
			if(assetBundle)
			{
				assetBundle.Unload(true);
				assetBundle = null;
			}
		}
	}
}
