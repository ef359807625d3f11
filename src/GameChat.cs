//聊天内容信息
public class ChatMessage
{
    /// <summary>
    /// Plain data holder; strings stay null until assigned.
    /// </summary>
    public string Message;
    public string SendUserNickName;
    public string SendUserName;
    public bool SendUserSex;    //true男 false 女
    //麻将新增
    public int iMaqType;        //聊天消息类型
    public int iTalkShowStopTimes;  //广而告之停留时间

    public int LabaType;//喇叭类型
}
//聊天配置信息
public class ChatMessageConfig
{
    /// <summary>
    /// Key identifies the entry. Both message variants and Yuyin stay null until set.
    /// </summary>
    public string Key;
    public string ManMsg;
    public string WomMsg;
    public string Yuyin;
}

//道具配置信息
public class PropInfo
{
    /// <summary>
    /// Plain data from configuration; nothing here checks prices or ranges.
    /// </summary>
    public int Propid; //道具ID
    public int Version; //版本号
    public int TimeType; //一段时间内类型数目
    public int Proptype; //道具类型 0 => 点数  1 =>局数
    public int Price; //原价
    public int Vipprice; //Vip价格
    public string Propname; //道具名
    public int MoneyType; //钱币类型 0 => 金币  1 =>宝石
    public int ValidTime; //有效期间
    public int PropActionAttrib; //道具是否执行判断标识
    public string Intro; //道具描述
    public int PropSex; ///道具扩展
    public int IsHot; ///道具扩展
    public int IsNew; ///道具扩展
    public int PresentGold; //道具扩展，当在减负则此道具效果
}
