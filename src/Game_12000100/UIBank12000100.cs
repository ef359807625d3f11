/// <summary>
/// Bank window of game 12000100 (Bank_group): the in-game bank withdrawal of UIGameBank, found by
/// HallManager.FlashUserInfo to show the new amounts.
/// </summary>
public class UIBank12000100 : UIGameBank
{
    public static UIBank12000100 Instance
    {
        get { return FindObjectOfType(typeof(UIBank12000100)) as UIBank12000100; }
    }

    public void RefreshUI()
    {
        ShowBankMoneyInfo();
    }
}
