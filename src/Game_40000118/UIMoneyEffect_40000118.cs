/*
 * Animates a stack of coins growing upward for a player, with its height set by the rate value,
 * then shows the total in a red or green box above it. InitData resets the state and starts the
 * growth. Update raises the stack until it reaches full height, then hides the animation and
 * reveals the label. HideObject plays the fade; when the fade ends, this component is disabled and
 * ShowMoney is called on the owning player group.
 */
using UnityEngine;

namespace Game_40000118
{
	public class UIMoneyEffect_40000118 : MonoBehaviour
	{
		#region attribute

		public UILabel UILbl_Money;
		public UISprite UISprite_MoneyBox;
		public UISprite UISprite_Money;
		public Transform Trans_MoneyAnimation;
		
		/// <summary>
		/// Stack growth in pixels per second.
		/// </summary>
		float MoveSpeed = 150f;
		bool IsStartMove = false;

		bool IsUp = false;
		float CurrentY = 0;
		int CurrentRateNum = 0;
		
		int TotalRateNum = 0;
		int TotalMoneyNum = 0;
		UIPlayerGroup_40000118 PlayerGun_;

		#endregion
	
		// Use this for initialization
		void Awake()
		{
			UILbl_Money.gameObject.SetActive (false);
		}
		
		public void SetDepth(int depth)
		{
			this.UILbl_Money.depth = depth;
			// The box sits one depth below the label so the number is drawn on top.
			this.UISprite_MoneyBox.depth = depth-1;
		}
		
		public void InitData(int totalMoney, int rateNum, bool isRed, bool isUp, UIPlayerGroup_40000118 PlayerGun)
		{
			PlayerGun_ = PlayerGun;
			CurrentY = 0;
			CurrentRateNum = 0;
			IsUp = isUp;

			//根据金额显示长度
			if(rateNum < 100)
			{
				TotalRateNum = (rateNum + 40)/ 10;
			}else if(rateNum < 200)
			{
				TotalRateNum = (rateNum + 200)/ 20;
			}else{
				TotalRateNum = (rateNum + 800)/ 40;
			}
			// Caps the stack at 30 steps, or 180 pixels; every rate from 400 up reaches the cap.
			if(TotalRateNum > 30)
			{
				TotalRateNum = 30;
			}
			
			UISprite_MoneyBox.spriteName = isRed? "UI_PlayerMoneyRed": "UI_PlayerMoneyGreen";
		
			TotalMoneyNum = totalMoney;
			
			IsStartMove = true;
		}
		
		public void HideObject()
		{
			this.GetComponent<TweenAlpha>().enabled  = true;
			this.GetComponent<TweenAlpha>().SetOnFinished(DestroyMoney);
		}
		
		// Update is called once per frame
		void Update ()
		{
			if(!IsStartMove)
			{
				return;
			}
			
			if(CurrentRateNum >= TotalRateNum)
			{
				return;
			}
			
			CurrentY += Time.deltaTime * MoveSpeed;
			// The cast applies before the division, so the height moves in whole 6-pixel steps:
			// CurrentY 20.5 gives 20/6 = 3 steps, or 18 pixels.
			CurrentRateNum = (int)CurrentY/6;
			UISprite_Money.SetDimensions(26, CurrentRateNum * 6);
			
			// The coin animation rides 15 pixels above the current stack top.
			Trans_MoneyAnimation.localPosition = new Vector3(Trans_MoneyAnimation.localPosition.x, CurrentY + 15, Trans_MoneyAnimation.localPosition.z);
			if(CurrentRateNum >= TotalRateNum)
			{
				Trans_MoneyAnimation.gameObject.SetActive(false);
				UILbl_Money.gameObject.SetActive (true);
				if(IsUp)
				{
					// The label goes 20 pixels above the stack top when IsUp is set, and otherwise
					// 3 below it.
					UILbl_Money.transform.localPosition = new Vector3(0, CurrentRateNum * 6+20, 0);
				}else{
					UILbl_Money.transform.localPosition = new Vector3(0, CurrentRateNum * 6-3, 0);
				}
				UILbl_Money.text = TotalMoneyNum.ToString();
				// The box width follows the label's rendered width plus 8 pixels.
				UISprite_MoneyBox.SetDimensions(UILbl_Money.width + 8,18);
			}
		}
		
		void DestroyMoney()
		{
			// Disabling stops Update; the object itself is not destroyed here.
			this.enabled = false;
			PlayerGun_.ShowMoney();
		}
	}
}
