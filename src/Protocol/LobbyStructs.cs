/*
 * Wire structs of the lobby server (Z): login, register, room lists, levels, VIP, pushes.
 * Layout: DataParse (public fields in order, packed, little-endian, arrays sized by MyType).
 * Strings are UTF-8 in fixed byte arrays (CommonManager.StringToByteArray / ByteArrayToString).
 */

//---------------- 登录 / 注册 ----------------

/// <summary>
/// 用户名登录 (MDM_GP_LON, ASS_GP_LON_LOGONBYNAME)
/// </summary>
public struct MSG_GP_S_LogonByNameStruct
{
    public int gsqPs;               //区域ID (混服时), 否则 -1
    [MyType(61)]
    public byte[] szName;           //登录名
    [MyType(50)]
    public byte[] szMD5Pass;        //MD5 密码 (小写 16 进制)
    public uint uRoomVer;           //版本 4
    [MyType(64)]
    public byte[] szMathineCode;    //机器码
    [MyType(128)]
    public byte[] TML_SN;           //设备号_平台
}

/// <summary>
/// 登录成功 (MDM_GP_LON, ASS_GP_LON_LOGONSUCCESS)
/// </summary>
public struct MSG_GP_R_LogonResult
{
    public byte bBoy;               //1 男
    public int dwMoney;             //游戏币
    public int dwBank;              //银行
    [MyType(128)]
    public byte[] TML_SN;
    public int dwTreasure;          //元宝
    public int dwUserID;
    public int dwFascination;       //魅力
    public int bLogoID;             //头像
    [MyType(61)]
    public byte[] nickName;
    [MyType(61)]
    public byte[] szName;
    [MyType(50)]
    public byte[] szMD5Pass;        //登录房间时原样发送 (MSG_GR_S_RoomLogon.szMD5Pass)
    public int iExperience;
    public int iGameLevel;
    public int iExchangeBill;       //奖券
    [MyType(61)]
    public byte[] cTitle;           //称号
    public int iCutRoomID;          //断线房间
    public int dwMasterPower;
    public byte byNeedCertifyCellPhone;
    public int iMaxLevelExp;
    public int iVipLevel;
    public int iVipFace;
    public int iVipAnimation;
    public byte byCeritfiyFlag;
    public int iUserCertifyMoney;
    public int iSignupMatchID;
    public int iSignupRoomID;
    public int iCurMatchID;
}

/// <summary>
/// 密码错误 (ASS_GP_LOGONBYNAME, dwHandleCode ERR_GP_LONGIN_PASS_ERROR)
/// </summary>
public struct MSG_GP_R_Logon_Failed
{
    public int iPwdErrChance;       //剩余次数
}

/// <summary>
/// 地区和代理 (MDM_GP_LON, ASS_GP_LOGONORDER)
/// </summary>
public struct MSG_GP_UserAreaInfo
{
    public int uAreaID;
    public int uAgencyID;
    public int uRemain;
}

/// <summary>
/// 注册 (100/11)
/// </summary>
public struct MSG_C_REG_QUICK
{
    public byte bBoy;               //1 男
    [MyType(20)]
    public byte[] szName;
    [MyType(20)]
    public byte[] nickName;
    [MyType(50)]
    public byte[] szMD5Pass;
    [MyType(128)]
    public byte[] szToken;          //设备号_平台
    public int iAreaID;
    public int iWBFlag;             //推荐码 (代理)

    public MSG_C_REG_QUICK(int size) : this()
    {
        szName = new byte[20];
        nickName = new byte[20];
        szMD5Pass = new byte[50];
        szToken = new byte[128];
    }
}

//---------------- 房间列表 / 等级 ----------------

public struct MSG_GP_GetRoomItem
{
    public uint uKindID;
    public uint uNameID;            //游戏ID
    public uint uSortID;
}

/// <summary>
/// 请求一个游戏的房间列表 (MDM_GP_LIST, ASS_GP_LIST_ROOMSCORELIST)
/// </summary>
public struct MSG_GP_GETROOMList1
{
    public MSG_GP_GetRoomItem sItem;

    public MSG_GP_GETROOMList1(int size) : this()
    {
        sItem = new MSG_GP_GetRoomItem();
    }
}

/// <summary>
/// 房间列表回复的头，后接 ComRoomInfo[]
/// </summary>
public struct MSG_GP_SR_GetRoomStruct
{
    public uint uNameID;            //游戏ID
    public uint uRoomCount;         //房间数
}

public struct ComRoomInfo
{
    public uint uComType;
    public uint uKindID;
    public uint uNameID;            //游戏ID
    public int uRoomID;
    public uint uPeopleCount;
    public uint uDeskPeople;        //每桌人数
    public uint uDeskCount;         //桌子数
    public uint uServicePort;
    public uint szServiceIP;
    [MyType(61)]
    public byte[] szGameRoomName;
    public uint uVirtualUser;
    public int uVirtualGameTime;
    public uint uVer;
    public uint dwRoomRule;         //Constant.GRR_*
    public byte bVIPRoom;
    public int iLessPoint;
    public int iBasePoint;
    public int iLessMoney2Enter;
    public int iMaxMoney2Enter;
    public uint uBattleRoomID;
    public uint uBattleIndex;
    public int iMatchID;
    public int iMatchTpye;
    public int iContestType;
    public int iContesPropID;
    public int iContesPropCount;
    public int iContesMoney;
    public int iContestID;
    public int iContestMaxPeople;
    public int iContestStatus;
    [MyType(10)]
    public uint[] szProxySrvIP;     //代理服务器 IP (NetSocket.GetIPByBytes)
    public int iRoomLevel;
}

/// <summary>
/// 游戏名 (CommonManager.GetGameNameByGameList)
/// </summary>
public struct ComNameInfo
{
    public uint uNameID;
    [MyType(61)]
    public byte[] szGameName;
}

public struct Msg_LevelReq
{
    public int iUserID;
}

public struct MSG_LEVEL_ITEM
{
    public int iLevel;
    public int iExpVal;             //升到该级需要的经验
}

public struct MSG_LEVEL_RELATE_GRADE_ITEM
{
    public int iGrade;
    public int iMinLevel;
    public int iMaxLevel;
    [MyType(32)]
    public byte[] szGradeName;
}

public struct MSG_LEVEL_REWARDITEM
{
    public int iLevel;
    public int iRewardType;         //1 游戏币 2 奖券 4 元宝
    public int iRewardCount;
}

//---------------- VIP ----------------

public struct MSG_C_REFRASH_VIP_INFO_REQ
{
    public int iUserID;
}

public struct MSG_C_OPEN_VIP_GOLDSPREE_REQ
{
    public int iUserID;
}

public struct MSG_C_OPEN_VIP_DIAMONDSPREE_REQ
{
    public int iUserID;
}

public struct MSG_S_REFRASH_VIP_INFO_RSP
{
    public int iUserID;
    public int iVipLevel;
    public int iLevelTreasure;
    public byte ucGoldSpreeStatus;      //0 黄金礼包可领
    public byte ucDiamonSpreeStatus;    //0 钻石礼包可领
    public int iNextLevelTreasure;
    public int iRechangeNum;
    public int iNexVipLevel;
    public int iDiamondTrearsure;       //钻石礼包花费元宝
    public int iDiamondRewardMomey;     //钻石礼包获得游戏币
}

/// <summary>
/// 黄金礼包结果，iResult 0 时后接 REWARD_GOLD_SPRESS_ITERM[]
/// </summary>
public struct MSG_S_OPEN_VIP_GOLDSPREE_RSP
{
    public int iResult;
}

public struct REWARD_GOLD_SPRESS_ITERM
{
    public int iRewardType;         //1 银行 2 奖券 4 元宝
    public int iRewardAmount;
    public int iPropID;
}

public struct MSG_S_OPEN_VIP_DIAMONDSPREE_RSP
{
    public int iResult;
    public int iRewardMoney;
    public int iDeductionTrearsure;
}

public struct MSG_S_OPEN_VIP_RECIVESPREET_RSP
{
    public int iResult;
    public int iVipLevel;
}

public struct PRIVILEGE_ITERM
{
    public int iVipLevel;
    public int iPrivilegeID;
    public int iValue;
}

public struct VIPVirtualPeople
{
    public uint uNameID;
    public int iVirtualPeople;
}

//---------------- 其他 ----------------

public struct MSG_C_GAME_NET_CUT_FINISH_INFO
{
    public int iUserID;
}

/// <summary>
/// 游戏断线后的结束信息 (MDM_LOTTERY, ASS_GR_SYS_ACTIVE_INFO_RSP); szGameDetail 空时没有详情
/// </summary>
public struct MSG_S_GAME_NET_CUT_FINISH_INFO
{
    public int iUserID;
    [MyType(256)]
    public byte[] szGameDetail;
}

/// <summary>
/// 兑换富贵豆结果 (MDM_GR_SELECT, ASS_GR_SELECT_BUY)
/// </summary>
public struct MSG_BuyFuiGuiDou
{
    public int iTreasure;           //花费元宝
    public int iMoney;              //兑换后的游戏币
}

public struct MSG_C_GET_GIVE_MONEY_INFO
{
    public int iUserID;
}

public struct MSG_S_GET_GIVE_MOENY_INFO
{
    public int iUserID;
    public int iUnLockGiveMoney;
    public int iTotalGiveMoney;
}

/// <summary>
/// 网站充值 (MDM_GP_SO, ASS_WEB_RECHAGE)
/// </summary>
public struct ASS_WEB_RECHARGE
{
    public int iUserID;
    public int iTreasureChange;
}

/// <summary>
/// 网站兑换 (MDM_GP_SO, ASS_WEB_EXHANGE)
/// </summary>
public struct MSG_WEB_EXCHANGE
{
    public int iUserID;
    public int iCostExchangBill;
    public int iAddGold;
}

/// <summary>
/// 未读邮件 (MDM_GP_SO, ASS_WEB_EMAIL)
/// </summary>
public struct UnReadEmailNotify
{
    public int iUserID;
    public int iUnReadCount;
}

/// <summary>
/// 用户信息 (Z: MDM_GP_USER/ASS_GP_USER_REFLASH; W: MDM_GR_USER_NICK/ASS_GR_USER_FLASH), absolute values
/// </summary>
public struct MSG_GP_USER_REFLASH
{
    public int dwUserID;
    public int dwBank;
    public int dwMoney;
    public int dwTreasure;
    public int iExperience;
    public int iExchangeBill;
    public int iMaxExpVal;
    public int iLevel;
    public int iVipLevel;
    public int iVipFace;
    public int iVipAnimation;
}

public struct MSG_GR_RS_RANKING
{
    public int nRank;               //0..9
    public int dwUserID;
    [MyType(61)]
    public byte[] szNickName;
    public int iMoney;
}

/// <summary>
/// 跑马灯 (MDM_GP_SERVICE, ASS_GP_CALL_NEW_NOTICE: int + MSG_MAQ_MSG[])
/// </summary>
public struct MSG_MAQ_MSG
{
    public int iAreaID;             //小于 0 为所有区域
    public int iGameID;             //0 不限游戏
    public int iShowType;           //0/2 大厅
    public int iMaqType;
    [MyType(256)]
    public byte[] szMsgContent;
}

/// <summary>
/// 购买道具 (140/3)
/// </summary>
public struct TAG_PROP_BUY
{
    public int dwUserID;
    public int nPropID;
    public int iPropPayMoney;
    public int nPropBuyCount;
    public int iPresentGold;
    public int nIPC;
}

/// <summary>
/// 大厅抽奖奖项
/// </summary>
public struct TagDWRouletteInfo
{
    public int iUIIndex;            //1..10
    public int iGameMoeny;
}

/// <summary>
/// 大厅抽奖结果
/// </summary>
public struct MSG_S_DW_ROULETTE_OPEN_REWARD
{
    public int iUIIndex;
    public int iGameMoeny;
}
