/*
 * Shows a win as a growing column of coins. InitData turns a rate into a coin count and colours
 * the box. Update then raises the column 6 pixels per coin until it reaches that count, swaps the
 * rising animation for the amount label and sizes the box to fit the label. Separately, a
 * 4.3-second timer starts a TweenAlpha, and when the fade ends this component is disabled.
 */
namespace Game_40000104
{
    using UnityEngine;

    public class UIMoneyEffect_40000104 : MonoBehaviour
    {
        public UILabel UILbl_Money;
        public UISprite UISprite_MoneyBox;
        public UISprite UISprite_Money;
        public Transform Trans_MoneyAnimation;
        private float HideTime = 4.3f;
        private bool IsStartMove;
        private bool IsUp;
        private float MoveSpeed = 150f;
        private float CurrentY;
        private int CurrentRateNum;
        private int TotalRateNum;
        private int TotalMoneyNum;

        private void Awake()
        {
            UILbl_Money.gameObject.SetActive(false);
        }

        public void SetDepth(int depth)
        {
            // The box sits one depth below the label, so the label draws over it.
            UILbl_Money.depth = depth;
            UISprite_MoneyBox.depth = depth - 1;
        }

        public void InitData(int totalMoney, int rateNum, bool isRed, bool isUp)
        {
            CurrentY = 0f;
            CurrentRateNum = 0;
            IsUp = isUp;
            // Coins per rate: one each up to 20, one per 5 above 20 up to 100, and 40 plus one per
            // 50 above 100, capped at 45. For example, 50 gives 26, 300 gives 44 and 400 gives 45;
            // a rate of 0 or less leaves the column empty and the label hidden.
            if (rateNum <= 20)
            {
                TotalRateNum = rateNum;
            }
            else if (rateNum > 20 && rateNum <= 100)
            {
                int a = (rateNum - 20) / 5;
                TotalRateNum = 20 + a;
            }
            else if (rateNum > 100)
            {
                int b = (rateNum - 100) / 50;
                TotalRateNum = 40 + b;
                if (TotalRateNum > 45)
                {
                    TotalRateNum = 45;
                }
            }
            UISprite_MoneyBox.spriteName = isRed ? "UI_PlayerMoneyRed" : "UI_PlayerMoneyGreen";
            TotalMoneyNum = totalMoney;
            IsStartMove = true;
        }

        private void Update()
        {
            if (!IsStartMove)
            {
                return;
            }
            if (HideTime > 0f)
            {
                HideTime -= Time.deltaTime;
                if (HideTime <= 0f)
                {
                    base.GetComponent<TweenAlpha>().enabled = true;
                    base.GetComponent<TweenAlpha>().SetOnFinished(DestroyMoney);
                }
            }
            if (CurrentRateNum >= TotalRateNum)
            {
                return;
            }
            CurrentY += Time.deltaTime * MoveSpeed;
            // The cast applies before the division, so this counts whole coins; at 150 pixels a
            // second, about 25 coins are added each second.
            CurrentRateNum = (int)CurrentY / 6;
            UISprite_Money.SetDimensions(32, CurrentRateNum * 6);
            Trans_MoneyAnimation.localPosition = new Vector3(Trans_MoneyAnimation.localPosition.x, CurrentY + 15f, Trans_MoneyAnimation.localPosition.z);
            if (CurrentRateNum >= TotalRateNum)
            {
                Trans_MoneyAnimation.gameObject.SetActive(false);
                UILbl_Money.gameObject.SetActive(true);
                if (IsUp)
                {
                    // The label goes 20 pixels above the top of the column when IsUp is set, and 3
                    // pixels below it otherwise.
                    UILbl_Money.transform.localPosition = new Vector3(0f, (float)(CurrentRateNum * 6 + 20), 0f);
                }
                else
                {
                    UILbl_Money.transform.localPosition = new Vector3(0f, (float)(CurrentRateNum * 6 - 3), 0f);
                }
                UILbl_Money.text = TotalMoneyNum.ToString();
                UISprite_MoneyBox.SetDimensions(UILbl_Money.width + 8, 18);
            }
        }

        private void DestroyMoney()
        {
            base.enabled = false;
        }
    }
}
