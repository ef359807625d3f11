/// <summary>
/// 用户银行信息
/// </summary>
public class SUserBankInfo
{
    /// <summary>
    /// All amounts are int, so any value above 2147483647 cannot be held.
    /// </summary>
    public int iExperience;         //个人经验
    public int iMoney;              //金币数
    public int iBank;               //保险柜金额
    public int iTreasure;           //宝石数量（人民币）
    public int iMatchTicket;        //乡镇赛门票数量
    public int iExchangeBill;       //奖券数量
}
/// <summary>
/// 用户基本信息
/// </summary>
public class SUserBaseInfo : SUserBankInfo
{
    /// <summary>
    /// Sent to the web service as uId by JJGameSDKCallBack.
    /// </summary>
    public int uiUserID;                //用户ID
    public uint uiAge;                  //年龄
    public bool bBoy;                   //性别 True 男  False女

    /// <summary>
    /// Nothing here keeps StarTag, BornTag and BloodTag in step with dwBirthday; each is set on its
    /// own.
    /// </summary>
    public long dwBirthday;             //生日魔数

    public int StarTag;                 //星座，根据生日数据计算，计算方法：
    public int BornTag;                 //生肖标记，根据生日数据计算，计算方法
    public int BloodTag;                //血型标记， 根据生日数据计算，计算方法

    public int iGameLevel;              //游戏等级
    public int iImageNO;                //头像编号， 0为默认头像，大于100为自定义头像

    public string szLoginID;            //登陆帐号
    public string szNickName;           //用户昵称

    public string szCountry;            //国家
    public string szProvince;           //省份
    public string szCity;               //城市
    public string szGameSign;           //玩家座右铭
    public string szTitle;              //称号

    public int iDeskNO;                 //桌子号
    public int iDeskStation;            //椅子号
    public int iRoomID;                 //房间ID
    public int iUserState;              //玩家状态

    public int iFascination;            //女巫魅力值
    public int iMasterPower;            //大师魅力值

    public int iWinCount;               //玩家获胜局数
    public int iLostCount;              //玩家失败局数
    public int iDrawCount;              //玩家和局数

    public int iPoint;                  //积分
    public int iShowLevel;              //平衡计分系统等级

    public byte byNeedCertifyCellPhone; //强制实名制认证状态

    public int nMedalID;                //勋章ID 用户VIP、炫富VIP、玩家等级VIP

    /// <summary>
    /// Arrays are null until assigned.
    /// </summary>
    public int[] arrShowID;             //显示ID

    public int iActiveVal;              //活跃度
    public int iSunshineVal;            //阳光值
    public int[] arrPerformaceInLevel;  //每个段位每级的获奖数

    public string szSignature;          //个性签名

    /// <summary>
    /// Stored as a raw long, and no unit is fixed here.
    /// </summary>
    public long tmAvoidWar;             //休战标示 
    public int iCutRoomID;              //掉线玩家房间号

    public byte byCeritfiyFlag;         //实名认证状态
    public int iUserCertifyMoney;       //实名认证获得奖励数额
    public int iMaxExpVal;              //取到的服务器最大积分

    public int iVipLevel;               //高级VIP
    public int iVipFace;                //高级VIP表情
    public int iVipAnimation;           //高级VIP动画

    public int iSignupMatchID;
    public int iSignupRoomID;
    public int iCurMatchID;
    public byte byIsYouke;

    public int iCurUseCarLevel;         //跑马当前使用赛马等级
    public int iTotalGiveMoney;         //已领取累计彩金
    public int iUnlockGiveMoney;        //可领取鲜花数
}
/// <summary>
/// 用户详细信息
/// </summary>
public class SUserDetailInfo : SUserBaseInfo
{
    /// <summary>
    /// szMD5PassWord and szPassWord are separate fields; setting one does not update the other.
    /// </summary>
    public byte[] szMD5PassWord;
    public string szPassWord;
    public string szUserName;       //用户名
    public string TML_SN;
    public int uAreaID;             ///区域ID
    public int uAgencyID;	        ///代理商ID
    public int uRemain;
}
