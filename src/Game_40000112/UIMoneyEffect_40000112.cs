/*
 * Shows a payout as a growing coin stack. InitData picks a stack height from the rate. Update
 * grows the money sprite in 6-unit steps at 150 units per second, with an animation riding above
 * it. When the stack is full, Update hides the animation and shows the amount on a label sized
 * into a red or green box. HideObject fades the effect; when the fade ends, the component disables
 * itself and tells the player group to show money.
 */
using UnityEngine;
namespace Game_40000112
{
public class UIMoneyEffect_40000112 : MonoBehaviour
{
    public UILabel UILbl_Money;
    public UISprite UISprite_MoneyBox;
    public UISprite UISprite_Money;
    public Transform Trans_MoneyAnimation;

    bool IsStartMove;
    float MoveSpeed = 150f;
    bool IsUp;
    float CurrentY;
    int CurrentRateNum;
    int TotalRateNum;
    int TotalMoneyNum;
    UIPlayerGroup_40000112 PlayerGun_;
	void Awake () 
	{
        UILbl_Money.gameObject.SetActive(false);
	}
    public void SetDepth(int depth)
    {
        UILbl_Money.depth = depth;
        UISprite_MoneyBox.depth = depth - 1;
    }
    public void InitData(int totalMoney, int rateNum, bool isRed, bool isUp, UIPlayerGroup_40000112 PlayerGun)
    {
        PlayerGun_ = PlayerGun;
        CurrentY = 0;
        CurrentRateNum = 0;
        IsUp = isUp;
        // Stack height in steps grows more slowly for bigger rates and is capped at 30. Rate 50
        // gives (50+40)/10 = 9, rate 150 gives (150+200)/20 = 17, and rate 500 gives (500+800)/40
        // = 32, which is capped to 30.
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
        {
            return;
        }
        CurrentY += Time.deltaTime * MoveSpeed;
        // The truncated height is divided as an integer, so a CurrentY of 40 gives step 6 and a
        // sprite 36 units tall.
        CurrentRateNum = (int)CurrentY / 6;
        UISprite_Money.SetDimensions(26, CurrentRateNum * 6);
        Trans_MoneyAnimation.localPosition = new Vector3(Trans_MoneyAnimation.localPosition.x, CurrentY + 15, Trans_MoneyAnimation.localPosition.z);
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
            UISprite_MoneyBox.SetDimensions(UILbl_Money.width + 8, 18);
        }
    }

    private void DestroyMoney()
    {
        this.enabled = false;
        PlayerGun_.ShowMoney();
    }
}
}
