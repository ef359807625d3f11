/*
 * Shows a rising coin stack for a player's win. InitData picks a stack height from the rate, and
 * Update grows the stack until that height is reached. It then shows the amount label above or
 * below the stack in a red or green box. HideObject fades the effect out and then calls the player
 * group's ShowMoney.
 */
using UnityEngine;

namespace Game_40000114
{
	public class UIMoneyEffect_40000114 : MonoBehaviour {

		public UILabel UILbl_Money;
		public UISprite UISprite_MoneyBox;
		public UISprite UISprite_Money;
		public Transform Trans_MoneyAnimation;
		bool IsStartMove;
		bool IsUp;
		float MoveSpeed = 150;
		float CurrentY;
		int CurrentRateNum;
		int TotalRateNum;
		int TotalMoneyNum;
		UIPlayerGroup_40000114 PlayerGun_;
		// Use this for initialization
		void Awake()
		{
			UILbl_Money.gameObject.SetActive(false);
		}

		public void SetDepth(int depth)
		{
			UILbl_Money.depth = depth;
			UISprite_MoneyBox.depth = depth-1;
		}
		
		public void InitData(int totalMoney,int rateNum,bool isRed,bool isUp,UIPlayerGroup_40000114 PlayerGun)
		{
			PlayerGun_ = PlayerGun;
			CurrentY=0;
			CurrentRateNum =0;
			IsUp = isUp;
			// The stack grows by fewer segments per unit of rate as the rate rises, and it caps at
			// 30. For example, rate 60 gives (60+40)/10 = 10, rate 150 gives 350/20 = 17, and rate
			// 1000 gives 1800/40 = 45, which is capped to 30.
			if(rateNum<100)
			{
				TotalRateNum = (rateNum+40)/10;
			}
			else if(rateNum<200)
			{
				TotalRateNum = (rateNum+200)/20;
			}
			else 
			{
				TotalRateNum = (rateNum+800)/40;
			}
			if(TotalRateNum>30)
			{
				TotalRateNum = 30;
			}
			UISprite_MoneyBox.spriteName = isRed?"UI_PlayerMoneyRed":"UI_PlayerMoneyGreen";
			TotalMoneyNum = totalMoney;
			IsStartMove=true;
		}

		public void HideObject()
		{
			GetComponent<TweenAlpha>().enabled=true;
			GetComponent<TweenAlpha>().SetOnFinished(DestroyMoney);
		}

		void Update()
		{
			if(!IsStartMove)
				return;

			if(CurrentRateNum>=TotalRateNum)
				return;
			
			CurrentY += Time.deltaTime*MoveSpeed;
			// Each segment is 6 pixels tall. At 150 pixels per second, a 10-segment stack takes
			// 0.4 seconds to grow.
			CurrentRateNum = (int)CurrentY/6;
			UISprite_Money.SetDimensions(26, CurrentRateNum * 6);
			Trans_MoneyAnimation.localPosition = new Vector3(Trans_MoneyAnimation.localPosition.x, CurrentY+15, Trans_MoneyAnimation.localPosition.z);

			if(CurrentRateNum>=TotalRateNum)
			{
				Trans_MoneyAnimation.gameObject.SetActive(false);
				UILbl_Money.gameObject.SetActive(true);
				if(IsUp)
				{
					UILbl_Money.transform.localPosition = new Vector3(0,CurrentRateNum*6+20,0);
				}
				else
				{
					UILbl_Money.transform.localPosition = new Vector3(0,CurrentRateNum*6-3,0);
				}
				UILbl_Money.text = TotalMoneyNum.ToString();
				UISprite_MoneyBox.SetDimensions(UILbl_Money.width + 8, 18);
			}
		}
		
		void DestroyMoney()
		{
			enabled=false;
			PlayerGun_.ShowMoney();
		}

	}
}
