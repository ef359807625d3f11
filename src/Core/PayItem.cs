/// <summary>
/// One recharge amount of a pay list (web service Pay_Money).
/// </summary>
public class PayItem
{
    public int ID;
    public int Value;     //金额
    public int Wallet;    //得到的游戏币
}
