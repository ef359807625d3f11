/*
 * Payout counter that rises above a player's seat. InitData turns the bet rate into a stack height
 * of up to 30 steps, picks a red or green box and starts. Update grows the stack sprite 6 pixels
 * per step at 150 units per second. When the stack is full, Update replaces the animation with a
 * label showing the total. HideObject fades the counter and then tells the owning player group to
 * show its money.
 */
using UnityEngine;

namespace Game_42000106
{
    public class UIMoneyEffect_42000106 : MonoBehaviour
    {
        public UILabel UILbl_Money;
        public UISprite UISprite_MoneyBox;
        public UISprite UISprite_Money;
        public Transform Trans_MoneyAnimation;
        bool IsStartMove = false;
        bool IsUp = false;
        float MoveSpeed = 150f;
        float CurrentY = 0;
        int CurrentRateNum;
        int TotalRateNum;
        int TotalMoneyNum;
        UIPlayerGroup_42000106 PlayerGun_;

        void Awake()
        {
            // The amount label stays hidden until the stack finishes growing.
            UILbl_Money.gameObject.SetActive(false);
        }

        /// <summary>
        /// 设置深度
        /// </summary>
        /// <param name="depth"></param>
        public void SetDepth(int depth)
        {
            UILbl_Money.depth = depth;
            // The box sits one depth below the label so the number draws on top of it.
            UISprite_MoneyBox.depth = depth - 1;
        }

        /// <summary>
        /// Examples of the step count: rate 50 gives (50+40)/10 = 9, rate 150 gives (150+200)/20 =
        /// 17, and rate 500 gives 1300/40 = 32, which is capped at 30. Integer division drops
        /// remainders, and a full stack is 30 × 6 = 180 pixels tall.
        /// </summary>
        public void InitData(int totalMoney,int rateNum, bool isRed, bool isUp,UIPlayerGroup_42000106 PlayerGun)
        {
            PlayerGun_ = PlayerGun;
            CurrentY = 0;
            CurrentRateNum = 0;
            IsUp = isUp;
            if (rateNum < 100)
            {
                TotalRateNum = (rateNum + 40)/10;
            }
            else if(rateNum<200)
            {
                TotalRateNum = (rateNum + 200) / 20;
            }
            else
            {
                TotalRateNum = (rateNum + 800) / 40;
            }
            if (TotalRateNum > 30)
            {
                TotalRateNum = 30;
            }
            UISprite_MoneyBox.spriteName = isRed ? "UI_PlayerMoneyRed" : "UI_PlayerMoneyGreen";
            TotalMoneyNum = totalMoney;
            IsStartMove = true;
        }

        public void HideObject()
        {
            GetComponent<TweenAlpha>().enabled = true;
            GetComponent<TweenAlpha>().SetOnFinished(DestroyMoney);
        }

        void Update()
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
            // The cast applies before the division. For example, CurrentY 40.7 gives 40/6 = 6
            // steps, which is a 36-pixel sprite.
            CurrentRateNum =(int) CurrentY / 6;
            UISprite_Money.SetDimensions(32, (int)CurrentRateNum * 6);
            // The animation rides 15 units above the unrounded growth height.
            Trans_MoneyAnimation.localPosition = new Vector3(Trans_MoneyAnimation.localPosition.x, CurrentY+15, Trans_MoneyAnimation.localPosition.z);
            if (CurrentRateNum >= TotalRateNum)
            {
                Trans_MoneyAnimation.gameObject.SetActive(false);
                UILbl_Money.gameObject.SetActive(true);
                // With IsUp the label sits 20 units above the stack top; otherwise it sits 3 units
                // below it.
                if (IsUp)
                {
                    UILbl_Money.transform.localPosition = new Vector3(0, CurrentRateNum * 6 + 20, 0);
                }
                else
                {
                    UILbl_Money.transform.localPosition = new Vector3(0, CurrentRateNum * 6 - 3, 0);
                }
                UILbl_Money.text = TotalMoneyNum.ToString();
                // The box is resized after the text is set, so its width comes from the new number
                // plus 8 and its height is a fixed 18.
                UISprite_MoneyBox.SetDimensions(UILbl_Money.width + 8, 18);
            }
        }

        void DestroyMoney()
        {
            // DestroyMoney disables only this component, not the object. It needs the PlayerGun_
            // set by InitData, so HideObject must follow InitData.
            this.enabled = false;
            PlayerGun_.ShowMoney(); 
        }
    }
}
