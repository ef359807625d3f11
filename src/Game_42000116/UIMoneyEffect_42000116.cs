/*
 * Plays a growing money column for a player. InitData sets the amount, the box color, the owner
 * and the target step count. Update then lengthens the coin sprite each frame until that many
 * 6-unit steps are reached. At that point the animation hides and a label with the total appears.
 * HideObject fades the object with its TweenAlpha, and when the fade ends DestroyMoney disables
 * this script and calls ShowMoney on the player group passed to InitData.
 */
using UnityEngine;

namespace Game_42000116
{
    public class UIMoneyEffect_42000116 : MonoBehaviour
    {
        public UILabel UILbl_Money;
        public UISprite UISprite_MoneyBox;
        public UISprite UISprite_Money; 
        public Transform Trans_MoneyAnimation;

        /// <summary>
        /// Growth speed in local units per second; each step is 6 units tall.
        /// </summary>
        float MoveSpeed = 150;
        bool IsStartMove = false;
 
        private bool IsUp;

        private float CurrentY = 0;

        private int CurrentRateNum = 0;
        private int TotalRateNum = 0;
        private int TotalMoneyNum = 0;

        private UIPlayerGroup_42000116 PlayerGun_ = null;
    
        void Awake()
        {
            // The label stays hidden until the column finishes growing.
            UILbl_Money.gameObject.SetActive(false);
        }

        public void SetDepth(int depth)
        {
            UILbl_Money.depth = depth;
            // The box sits one depth below the label so the text draws on top.
            UISprite_MoneyBox.depth = depth-1;
        }

        public void InitData(int totalMoney, int rateNum, bool isRed, bool isUp, UIPlayerGroup_42000116 PlayerGun)
        {
            PlayerGun_ = PlayerGun;

            CurrentY = 0f;
            CurrentRateNum = 0;
            IsUp = isUp;

            // Step count rises more slowly for larger rates: rate 60 gives (60+40)/10 = 10, rate
            // 150 gives (150+200)/20 = 17, and rate 400 gives (400+800)/40 = 30.
            if (rateNum < 100)
            {
                TotalRateNum = (rateNum + 40) / 10;
            }
            else if (rateNum < 200)
            {
                TotalRateNum = (rateNum + 200) / 20;
            }
            else
            { 
                TotalRateNum = (rateNum + 800) / 40;
            }
            // Capped at 30 steps, which means a column at most 180 units tall.
            if (TotalRateNum > 30)
            {
                TotalRateNum = 30;
            }

            //改变钱的颜色
            UISprite_MoneyBox.spriteName = isRed ? "UI_PlayerMoneyRed" : "UI_PlayerMoneyGreen"; 
            TotalMoneyNum = totalMoney;
            // Set last, so Update starts only after every field above is ready.
            IsStartMove = true;
        }

        public void HideObject()
        {
            GetComponent<TweenAlpha>().enabled = true;
            GetComponent<TweenAlpha>().SetOnFinished(DestroyMoney);
            
        }
        void Update()
        {
            if (!IsStartMove)
            {
                return;
            }
            
            if (CurrentRateNum >= TotalRateNum)
            { 
                return;
            } 

            CurrentY += Time.deltaTime * MoveSpeed;
            // Integer step count; at MoveSpeed 150 a new step is added about every 0.04 seconds.
            CurrentRateNum = (int)CurrentY / 6;


            UISprite_Money.SetDimensions(26, CurrentRateNum * 6);

            // The animation rides 15 units above the current column height.
            Trans_MoneyAnimation.localPosition = new Vector3(Trans_MoneyAnimation.localPosition.x, CurrentY + 15 , Trans_MoneyAnimation.localPosition.z);

            // Runs only on the frame the target is reached, since the early return above stops
            // Update on every later frame.
            if (CurrentRateNum >= TotalRateNum)
            {
                Trans_MoneyAnimation.gameObject.SetActive(false);
                UILbl_Money.gameObject.SetActive(true);
                if (IsUp)
                {
                    UILbl_Money.transform.localPosition = new Vector3(0, CurrentRateNum * 6 + 20, 0);
                }
                else
                {
                    UILbl_Money.transform.localPosition = new Vector3(0, CurrentRateNum * 6 - 3, 0);
                }
                
                UILbl_Money.text = TotalMoneyNum.ToString();

                // The box width follows the label text width plus 8.
                UISprite_MoneyBox.SetDimensions(UILbl_Money.width + 8, 18);
            }

        }


        void DestroyMoney()
        {
            this.enabled = false;
            // PlayerGun_ comes from InitData, so InitData must have run before the fade ends.
            PlayerGun_.ShowMoney();
        }
 
    }
}
