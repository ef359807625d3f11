/*
 * Shows a stack of coins that grows to a height set by a rate and then displays the money amount
 * in a red or green box. InitData maps the rate to a number of coin rows and starts the effect.
 * Update grows UISprite_Money one row at a time and keeps the animation marker at the top of the
 * stack. When the stack is full, it hides the marker and shows the label. Separately, once
 * HideTime's 4.3 seconds pass, it enables a TweenAlpha fade that disables this component when it
 * finishes.
 */
using UnityEngine;

namespace Game_40000102
{
    public class UIMoneyEffect_40000102 : MonoBehaviour
    {
        public UILabel UILbl_Money;
        public UISprite UISprite_MoneyBox;
        public UISprite UISprite_Money;
        public Transform Trans_MoneyAnimation;

        float HideTime = 4.3f;

        bool IsStartMove;

        bool IsUp;

        int CoinHeight = 4;

        int CoinWidth = 24;

        float CurrentY;
        float MoveSpeed = 150;

        int CurrentRateNum;
        int TotalRateNum;
        int TotalMoneyNum;


        private void Awake()
        {
            UILbl_Money.gameObject.SetActive(false);
        }

        public void SetDepth(int depth)
        {
            UILbl_Money.depth = depth;
            UISprite_MoneyBox.depth = depth - 1;
        }

        public void InitData(int totalMoney, int rateNum, bool isRed, bool isUp)
        {
            CurrentY = 0;
            CurrentRateNum = 0;
            IsUp = isUp;

            // Up to 20 maps one row per rate. From 21 to 100 the rate adds one row per 5 above 20,
            // so 60 gives 28. Above 100 it starts at 40 plus one row per 50 above 100, capped at
            // 45, so 300 gives 44. A rate of 0 or less gives no rows, so the label never appears.
            if (rateNum <= 20)
            {
                TotalRateNum = rateNum;
            }
            else if (rateNum > 20 && rateNum <= 100)
            {
                int temp = (rateNum - 20) / 5;
                TotalRateNum = 20 + temp;
            }
            else if (rateNum > 100)
            {
                int temp = (rateNum - 100) / 50;

                TotalRateNum = 40 + temp;
                if (TotalRateNum > 45)
                {
                    TotalRateNum = 45;
                }
            }
            UISprite_MoneyBox.spriteName = isRed ? "UI_PlayerMoneyRed" : "UI_PlayerMoneyGreen";
            TotalMoneyNum = totalMoney;
            IsStartMove = true;
        }



        // Update is called once per frame
        void Update()
        {
            if (!IsStartMove)
                return;

            if(HideTime > 0)
            {
                HideTime -= Time.deltaTime;
                if(HideTime <= 0)
                {
                    GetComponent<TweenAlpha>().enabled = true;
                    GetComponent<TweenAlpha>().SetOnFinished(DestroyMoney);
                }
            }

            // This return comes after the hide timer, so the fade countdown keeps running after
            // the stack is done.
            if (CurrentRateNum >= TotalRateNum)
                return;
            CurrentY += Time.deltaTime * MoveSpeed;

            // Each 4-pixel row takes about 0.027 seconds at 150 pixels per second, so the 45-row
            // maximum fills in about 1.2 seconds.
            CurrentRateNum = (int)CurrentY / CoinHeight;
            UISprite_Money.SetDimensions(CoinWidth, CurrentRateNum * CoinHeight);
            Trans_MoneyAnimation.localPosition = new Vector3(Trans_MoneyAnimation.localPosition.x, CurrentY + 15, Trans_MoneyAnimation.localPosition.z);
            if(CurrentRateNum >= TotalRateNum)
            {
                Trans_MoneyAnimation.gameObject.SetActive(false);
                UILbl_Money.gameObject.SetActive(true);
                if (IsUp)
                {
                    // The label sits 20 pixels above the stack top when IsUp is set, and 3 pixels
                    // below it otherwise.
                    UILbl_Money.transform.localPosition = new Vector3(0, CurrentRateNum * CoinHeight + 20, 0);
                }
                else
                {
                    UILbl_Money.transform.localPosition = new Vector3(0, CurrentRateNum * CoinHeight - 3, 0);
                }
                
                UILbl_Money.text = TotalMoneyNum.ToString();
                // The box is 8 pixels wider than the label text and 18 pixels high.
                UISprite_MoneyBox.SetDimensions(UILbl_Money.width + 8, 18);

            }
        }

        void DestroyMoney()
        {
            // Only this component is disabled; the GameObject stays in the scene.
            enabled = false;
        }
    }
}
