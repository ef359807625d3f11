/*
 * Message box. ShowBoxMsg sets the text and the OK handler, and hooks the close so the box
 * destroys itself through GameManager_40000118. An assigned bundle is unloaded on destroy.
 */
using UnityEngine;


namespace Game_40000118
{
	public class UIShowBox_40000118 : MonoBehaviour
	{
		#region attribute

		public UILabel UILbl_NoteMsg;
		public NGUIButtonEvent NGUIBtn_OK;
		public AssetBundle assetBundle;
	
		#endregion

		// Use this for initialization
		void Start ()
		{
		}

		#region interface
		//显示提示信息
		public void ShowBoxMsg(string msg, NGUIButtonEvent.ButtonEvent confirmEvent, bool isOnlyConfirm)
		{
			NGUIBtn_OK.OnActived = confirmEvent;

			// Closing is hooked separately from confirmEvent, so it does not depend on the handler
			// that is passed in.
			NGUIBtn_OK.OnTriggerActivedAfter = delegate(){

				OnBtnClosePress ();

			};

			UILbl_NoteMsg.text = msg;
		}
		
		private void OnBtnClosePress()
		{
			GameManager_40000118.Instance.DestroyGameObject(this.gameObject);
		}
		void OnDestroy()
		{
			if(assetBundle)
			{
				assetBundle.Unload(true);
				assetBundle = null;
			}
		}
		#endregion
	}
}
