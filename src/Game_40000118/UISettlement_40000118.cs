/*
 * Round-results panel showing money won, the remaining money and per-fish counts, with a 20-second
 * countdown that closes it automatically. Continue, Close and the timeout all fade the panel out,
 * then destroy it through GameManager_40000118. Exit quits the game. While the panel exists, the
 * static ReSetMyMoney delegate lets other code update the remaining-money label.
 */
using UnityEngine;
using System.Security;

namespace Game_40000118
{
	public class UISettlement_40000118 : MonoBehaviour
	{
		#region attribute

		private int CloseTime = 20;
		public UILabel[] UILbl_FishJieSuan;
		public UILabel UILbl_CloseTime;
		public UILabel UILbl_WinMoney;
		public UILabel UILbl_MyMoney;//本局剩余金额
		public UILabel UILbl_Waiting;

		public UIButton UIBtn_Continue;
		public UIButton UIBtn_Exit;
		public UIButton UIBtn_Close;
		public AssetBundle assetBundle;
		
		#endregion
	
		// Use this for initialization
		void Start ()
		{
			UILbl_CloseTime.text = CloseTime.ToString();
			// Ticks once per second, starting one second after Start.
			InvokeRepeating("InvokeClose", 1.0f, 1.0f);
			
			EventDelegate.Set(UIBtn_Continue.onClick, OnBtnContinue);
			EventDelegate.Set(UIBtn_Exit.onClick, OnBtnExitGame);
			EventDelegate.Set(UIBtn_Close.onClick, OnBtnContinue);
			// Set in Start and cleared in OnDestroy, so it is null before Start and after the
			// panel is gone, and callers must check it.
			ReSetMyMoney = new mydelegate(ReSetMyMoney_);
		}
		
		void OnDestroy()
		{
			ReSetMyMoney = null;
			if(assetBundle)
			{
				assetBundle.Unload(true);
				assetBundle = null;
			}
		}
		
		public static mydelegate ReSetMyMoney = null;
		
		
		private void InvokeClose()
		{
			// Counts 20 down to 0 over 20 ticks; the 21st tick, about 21 seconds in, closes the
			// panel.
			if(CloseTime <= 0)
			{
				CancelInvoke("InvokeClose");
				OnBtnContinue();
			}else
			{
				CloseTime--;
				UILbl_CloseTime.text = CloseTime.ToString();
			}
		}

		public void ShowInfo(int winMoney, int mytotalMoney, uint[] settleInfos)
		{
			UILbl_WinMoney.text = winMoney.ToString();
			UILbl_MyMoney.text = mytotalMoney.ToString();
			// The waiting text is hidden once the results arrive.
			UILbl_Waiting.gameObject.SetActive(false);
			
			// Stops at the shorter of the two arrays, so extra counts or extra labels are ignored.
			for(int i = 0; i < settleInfos.Length && i < UILbl_FishJieSuan.Length ; i++)
			{
				UILbl_FishJieSuan[i].text = "x" + settleInfos[i].ToString();
			}
		}

		void ReSetMyMoney_(int mytotalMoney)
		{
			UILbl_MyMoney.text = mytotalMoney.ToString();
		}
		
		public void OnBtnClose()
		{
			GameManager_40000118.Instance.DestroyGameObject(this.gameObject);
		}

		private void OnBtnExitGame()
		{
			NetWServer.Instance.GameManager.GameBase_QuitGame ();
		}
		
		void OnBtnContinue()
		{
			TweenAlpha TA = GetComponent<TweenAlpha>();
			TA.PlayReverse();
			TA.SetOnFinished(OnBtnClose);
		}
	}
}
