/*
 * Shows a won amount as a growing stack of coins followed by a number label. InitData turns the
 * fish rate into a coin count and starts the effect. Update grows the stack upward at a fixed
 * pixel speed until it holds that many coins, then hides the coin animation and shows the amount
 * in a box sized to the text. A separate 4.3 second timer starts the fade-out.
 */
using UnityEngine;
using Debuger;
namespace Game_40000100
{
	public class UIMoneyEffect_40000100 : MonoBehaviour 
	{
        public UILabel UILbl_Money;
        public UISprite UISprite_MoneyBox;
        public UISprite UISprite_Money;
        public Transform Trans_MoneyAnimation;
        bool IsStartMove;

        /// <summary>
        /// Counts down from the first frame after InitData and is not reset by it.
        /// </summary>
        float HideTime = 4.3f;
        int CoinHeight = 4;
        int CoinWidth = 24;
        float MoveSpeed=150;

        float CurrentY;
        int CurrentRateNum;
        int TotalRateNum;
        int TotalMoneyNum;

        private bool IsUp;                  //是否显示在鱼的上方
        void Awake()
        {
            UILbl_Money.gameObject.SetActive(false);
        }
        public void SetDepth(int depth)
        {
            // The box sits one depth below the label so the number draws on top.
            UILbl_Money.depth = depth;
            UISprite_MoneyBox.depth = depth-1;
        }
		//初始化加钱特效
		/// <summary>
		/// Inits the data.
		/// </summary>
		/// <param name="totalMoney">Total money.</param>
		/// <param name="rateNum">Rate number.</param>
		/// <param name="isRed"> 欢乐缤纷 捕鱼  金币背景的颜色  </param>
		public void InitData(int totalMoney,int rateNum,bool isRed,bool isUp)
        {
            CurrentY = 0;
            CurrentRateNum = 0;
            IsUp = isUp;

            // Coin count is one per rate up to 20, one per 5 above that up to 100, then 40 plus
            // one per 50, capped at 45. For example, 60 gives 20+8=28, 100 gives 36, 101 gives 40,
            // 300 gives 44 and 400 is capped at 45. A rate of 0 or less gives no coins, so the
            // stack never grows and the label never appears.
            if (rateNum <= 20)
            {
                TotalRateNum = rateNum;
            }
            else if (rateNum > 20 && rateNum <= 100)
            {
                int nextNum = (rateNum - 20) / 5;
                TotalRateNum = 20 + nextNum;

            }
            else if (rateNum > 100)
            {

                int nextNum = (rateNum - 100) / 50;
                TotalRateNum = 40 + nextNum;
                if (TotalRateNum > 45)
                {
                    TotalRateNum = 45;
                }
            }
            UISprite_MoneyBox.spriteName = isRed?"UI_PlayerMoneyRed" : "UI_PlayerMoneyGreen";
            TotalMoneyNum = totalMoney;
            IsStartMove = true;
        }

        void Update()
        {
            if (!IsStartMove) return;
            if (HideTime > 0)
            {
                HideTime -= Time.deltaTime;
                if (HideTime <= 0)
                {
                    // The fade's finish callback only disables this component; the object itself
                    // stays.
                    GetComponent<TweenAlpha>().enabled = true;
                    GetComponent<TweenAlpha>().SetOnFinished(DestroyMoney);
                }
            }

            if (CurrentRateNum >= TotalRateNum) return;
            CurrentY = CurrentY + Time.deltaTime * MoveSpeed;
            // The cast applies before the division, so each 4 pixels of height adds one coin:
            // after 0.1 s CurrentY is 15, and 3 coins show, 12 pixels tall. One frame can push the
            // count past TotalRateNum.
            CurrentRateNum = (int)CurrentY / CoinHeight;

            //根据Y的增长  改变动画的值
            UISprite_Money.SetDimensions(CoinWidth, CurrentRateNum * CoinHeight);
            Trans_MoneyAnimation.localPosition = new Vector3(Trans_MoneyAnimation.localPosition.x, CurrentY + 15, Trans_MoneyAnimation.localPosition.z);

            if (CurrentRateNum >= TotalRateNum)                 //加钱动画播放结束
            {
                Trans_MoneyAnimation.gameObject.SetActive(false);
                UILbl_Money.gameObject.SetActive(true);

                // The label goes 20 pixels above the stack top when IsUp, else 3 below it. The box
                // is then made 8 pixels wider than the label and 18 high.
                if (IsUp)
                {
                    UILbl_Money.transform.localPosition = new Vector3(0, CurrentRateNum * CoinHeight + 20, 0);
                }
                else
                {
                    UILbl_Money.transform.localPosition = new Vector3(0, CurrentRateNum * CoinHeight - 3, 0);
                }
                UILbl_Money.text = TotalMoneyNum.ToString();
                UISprite_MoneyBox.SetDimensions(UILbl_Money.width + 8, 18);
            }

        }

        #region 销毁
        void DestroyMoney()
        {
            base.enabled = false;
        }

        #endregion
    }
}
