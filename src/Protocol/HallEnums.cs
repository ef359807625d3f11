/// <summary>
/// The three links: dispatcher (B), lobby (Z), room (W).
/// </summary>
public enum ServerTypes
{
    B_SERVER = 0,
    Z_SERVER = 1,
    W_SERVER = 2,
}

/// <summary>
/// Recharge method chosen in UIPayByInterface.
/// </summary>
public enum PAYBYWAY
{
    ALIPAY = 0,
    WEIXIN = 1,
    APPSTOREPAY = 2,
    SDK = 3,
    FanWei = 4,
    JTPay = 5,
    CardPay = 6,
}

/// <summary>
/// Currency of a prop (prop.xml moneyType; same numbers as CommonManager.GetMoneyTypeName).
/// </summary>
public enum MoneyTypeEnum
{
    GuangRoomMoney = 0,     //富贵豆 (游戏币)
    Money = 1,              //元宝
    FishScore = 2,          //奖券
}

/// <summary>
/// Event IDs raised through EventManager.Excute(uint, string).
/// </summary>
public enum InterfaceType
{
    NoticeChangeTreasure = 1000,    //银行取钱后，参数为新的游戏币数
}

/// <summary>
/// Marquee kinds for HallManager.StartMaqMsg / HallUIManager.StartMaqMsg.
/// </summary>
public enum ShowMaqMsgType
{
    AllType = 0,
}
