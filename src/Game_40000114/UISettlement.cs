/*
 * Shows the settlement window with the win amount, balance and per-fish figures, and closes it on
 * its own after a countdown. Continue and Close both fade the window out and then destroy it; Exit
 * leaves the game. After Start, the static ReSetMyMoney delegate lets player groups update the
 * shown balance, and OnDestroy clears it.
 */
using UnityEngine;
using Game_40000114;

public delegate void mydelegate(int mytotalMoney); 


namespace Game_40000114
{
	public class UISettlement_40000114 : MonoBehaviour
	{

		public UILabel[] UILbl_FishJieSuan;
		public UILabel UILbl_CloseTime;
		public UILabel UILbl_WinMoney;
		public UILabel UILbl_MyMoney;
		public UILabel UILbl_Waiting;

		public UIButton UIBtn_Continue;
		public UIButton UIBtn_Exit;
		public UIButton UIBtn_Close;//多余关闭按钮

		int CloseTime = 20;


		public static mydelegate ReSetMyMoney = null;

		// Use this for initialization
		void Start ()
		{
			this.UILbl_CloseTime.text = CloseTime.ToString();
			// Ticks once per second after a 1 second delay. The label counts from 20 down to 0,
			// and the tick after 0 continues, about 21 seconds in all.
			this.InvokeRepeating ("InvokeClose", 1, 1);

			EventDelegate.Set(UIBtn_Continue.onClick, OnBtnContinue);
			EventDelegate.Set(UIBtn_Exit.onClick, OnBtnExitGame);
			EventDelegate.Set(UIBtn_Close.onClick, OnBtnContinue);
			ReSetMyMoney = new mydelegate(ReSetMyMoney_);
		}
        void OnDestroy() {
            ReSetMyMoney = null;
        }
		
		//按实践进行倒计时
		private void InvokeClose()
		{
			if (this.CloseTime <= 0)
			{
				this.CancelInvoke("InvokeClose");
				OnBtnContinue();
			}
			else
			{
				this.CloseTime--;
				this.UILbl_CloseTime.text =this.CloseTime.ToString();
			}
		}
		/// <summary>
		/// 显示结算窗口的信息
		/// </summary>
		/// <param name="winMoney">赢取的金额</param>
		/// <param name="mytotalMoney">个人总额</param>
		/// <param name="settleInfos">排名靠前的玩家信息</param>
		public void ShowInfo(int winMoney, int mytotalMoney, uint[] settleInfos)
		{
            //显示用户金额
			this.UILbl_WinMoney.text = winMoney.ToString();
			this.UILbl_MyMoney.text = mytotalMoney.ToString();
			this.UILbl_Waiting.gameObject.SetActive (false);

            //显示鱼的赔率
			for (int i = 0; i < settleInfos.Length && i < this.UILbl_FishJieSuan.Length; i++)
			{
				this.UILbl_FishJieSuan[i].text = "x" + settleInfos[i].ToString();
			}
		}


		//金币显示
		void ReSetMyMoney_ (int mytotalMoney) 
		{
			this.UILbl_MyMoney.text = mytotalMoney.ToString();
		}
		/// <summary>
		/// 关闭结算窗口.
		/// </summary>
		public void OnBtnClose()
        {
            GameManager_40000114.Instance.DestroyGameObject(this.gameObject);
		}
        
        //退出游戏
		void OnBtnExitGame()
		{
            NetWServer.Instance.GameManager.GameBase_QuitGame();//离开游戏
		}
		
		//点击继续游戏
		void OnBtnContinue()
		{
			TweenAlpha alpha = this.GetComponent<TweenAlpha> ();
			// The window is destroyed through OnBtnClose only after the reversed fade finishes.
			alpha.PlayReverse ();//关闭动画
			alpha.SetOnFinished(new EventDelegate.Callback(OnBtnClose));
		}
		
	}
}
