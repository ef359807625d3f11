/*
 * Animates a stacked-coin win display for a player: a coin column grows upward, then a money label
 * in a red or green box appears. InitData resets progress, turns the payout rate into a stack
 * height in 6-pixel steps (at most 30), and starts the animation. Update raises the stack at 150
 * pixels per second until it reaches the target height. It then hides the column, shows and places
 * the label, and sizes the box to the text. HideObject starts the fade, and when the fade finishes
 * DestroyMoney disables this component and calls the player group's ShowMoney.
 */
using UnityEngine;

namespace Game_40000108
{
    public class UIMoneyEffect_40000108 : MonoBehaviour
    {
        public UILabel UILbl_Money;
        public UISprite UISprite_MoneyBox;
        public UISprite UISprite_Money;
        public Transform Trans_MoneyAnimation;

        private bool IsStartMove = false;   //是否开启
        private bool IsUp = false;
        private float MoveSpeed = 150f;

        private float CurrentY = 0f;
        private int CurrentRateNum = 0;
        private int TotalRateNum = 0;

        private int TotalMoneyNum = 0;

        private UIPlayerGroup_40000108 PlayerGun_;

        void Awake()
        {
            // The label stays hidden until the stack reaches its full height.
            UILbl_Money.gameObject.SetActive(false); //关闭显示 等下打开
        }

        public void SetDepth(int depth)
        {
            // The box is drawn one depth below the label so the text stays on top.
            UILbl_Money.depth = depth;
            UISprite_MoneyBox.depth = depth - 1;
        }

        public void InitData(int totalMoney, int rateNum, bool isRed, bool isUp, UIPlayerGroup_40000108 PlayerGun)
        {
            PlayerGun_ = PlayerGun;
            CurrentY = 0;
            CurrentRateNum = 0;

            IsUp = isUp;
            // Uses integer division. A rate of 60 gives (60+40)/10 = 10 steps, 150 gives 350/20 =
            // 17, and 400 gives 1200/40 = 30.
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

            // For example, a rate of 1000 gives 45 steps, which is capped to 30, so the stack is
            // at most 180 pixels tall.
            if (TotalRateNum > 30)
            {
                TotalRateNum = 30;
            }

            UISprite_MoneyBox.spriteName = isRed ? "UI_PlayerMoneyRed" : "UI_PlayerMoneyGreen";

            TotalMoneyNum = totalMoney;
            IsStartMove = true;
        }

        //移动完成后开始渐变消失
        public void HideObject()
        {
            GetComponent<TweenAlpha>().enabled = true;
            GetComponent<TweenAlpha>().SetOnFinished(DestroyMoney);
        }

        void Update()
        {
            if (!IsStartMove)　//如果还没开始就不显示
            {
                return;
            }

            // Once the target is reached, Update stops here, so the completion block runs only
            // once.
            if (CurrentRateNum >= TotalRateNum)
            {
                return;
            }

            CurrentY += Time.deltaTime * MoveSpeed;

            // The cast applies to CurrentY before the division, so the stack grows in whole steps.
            // For example, CurrentY 20 gives 3 steps and an 18-pixel sprite, while the animation
            // transform moves smoothly 15 pixels above CurrentY.
            CurrentRateNum = (int)CurrentY / 6;

            UISprite_Money.SetDimensions(32, CurrentRateNum * 6);
            Trans_MoneyAnimation.localPosition = new Vector3(Trans_MoneyAnimation.localPosition.x, CurrentY + 15, Trans_MoneyAnimation.localPosition.z);


            if (CurrentRateNum >= TotalRateNum)
            {
                Trans_MoneyAnimation.gameObject.SetActive(false);

                UILbl_Money.gameObject.SetActive(true);
                // With IsUp the label sits 20 pixels above the top of the stack; otherwise it sits
                // 3 pixels below the top.
                if (IsUp)
                {
                    UILbl_Money.transform.localPosition = new Vector3(0, CurrentRateNum * 6 + 20, 0);
                }
                else
                {
                    UILbl_Money.transform.localPosition = new Vector3(0, CurrentRateNum * 6 - 3, 0);
                }
                UILbl_Money.text = TotalMoneyNum.ToString();


                // The box is 8 pixels wider than the text and 18 pixels high.
                UISprite_MoneyBox.SetDimensions(UILbl_Money.width + 8, 18);
            }
        }

        void DestroyMoney()
        {
            // Disabling the component stops Update; the GameObject itself is not destroyed here.
            this.enabled = false;
            PlayerGun_.ShowMoney();
        }


    }
}
