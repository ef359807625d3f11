/*
 * Shows a win as a coin stack that grows upward and is then replaced by a labelled amount box.
 * InitData turns the bet rate into a stack height and starts Update, which grows the stack at 150
 * pixels per second in 6-pixel steps until it reaches that height. HideObject later fades the
 * effect out and tells the owning player group to show its money.
 */
namespace Game_40000110
{
    using UnityEngine;

    public class UIMoneyEffect_40000110 : MonoBehaviour
    {
        public UILabel UILbl_Money;
        public UISprite UISprite_MoneyBox;
        public UISprite UISprite_Money;
        public Transform Trans_MoneyAnimation;

        private bool IsStartMove;
        private bool IsUp;
        private float CurrentY;
        private float MoveSpeed = 150f;
        private int CurrentRateNum;
        private int TotalRateNum;
        private int TotalMoneyNum;

        private UIPlayerGroup_40000110 PlayerGun_;
        void Awake()
        {
            // The amount stays hidden until the stack finishes growing.
            UILbl_Money.gameObject.SetActive(false);
        }

        public void SetDepth(int depth)
        {
            UILbl_Money.depth = depth;
            // The box is one depth below the label so the text draws over it.
            UISprite_MoneyBox.depth = depth - 1;
        }

        public void InitData(int totalMoney, int rateNum, bool isRed, bool isUp, UIPlayerGroup_40000110 PlayerGun)
        {
            PlayerGun_ = PlayerGun;
            CurrentY = 0;
            CurrentRateNum = 0;
            IsUp = isUp;
            // Heights are whole steps of 6 pixels each. Rate 50 gives (50+40)/10 = 9 steps, rate
            // 150 gives (150+200)/20 = 17, and rate 400 gives (400+800)/40 = 30. The cap keeps the
            // stack at 30 steps, or 180 pixels, at most.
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
                TotalRateNum = ((rateNum) + 800) / 40;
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
            if (!IsStartMove)
            {
                return;
            }
            if (CurrentRateNum >= TotalRateNum)
                return;
            CurrentY += Time.deltaTime * MoveSpeed;
            // For example, 9 steps finish once CurrentY passes 54, after about 0.36 seconds. The
            // coin animation rides 15 pixels above the stack top.
            CurrentRateNum = (int)(CurrentY / 6);
            UISprite_Money.SetDimensions(32, CurrentRateNum * 6);
            Trans_MoneyAnimation.localPosition = new Vector3(Trans_MoneyAnimation.localPosition.x, CurrentY + 15, Trans_MoneyAnimation.localPosition.z);

            if (CurrentRateNum >= TotalRateNum)
            {
                Trans_MoneyAnimation.gameObject.SetActive(false);
                UILbl_Money.gameObject.SetActive(true);

                if (IsUp)
                {
                    // The label sits 20 pixels above the stack top when IsUp is set, and 3 pixels
                    // below it otherwise.
                    UILbl_Money.transform.localPosition = new Vector3(0, CurrentRateNum * 6 + 20, 0);
                }
                else
                {
                    UILbl_Money.transform.localPosition = new Vector3(0, CurrentRateNum * 6 - 3, 0);
                }
                UILbl_Money.text = TotalMoneyNum.ToString();
                UISprite_MoneyBox.SetDimensions(UILbl_Money.width + 8, 18);
            }
        }

        private void DestroyMoney()
        {
            enabled = false;
            PlayerGun_.ShowMoney();
        }

    }
}
