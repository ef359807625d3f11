/*
 * Wire structs of the room server (W): room logon, users, desks, seats, live events, arena.
 * A desk number or seat of 255 means "none".
 */

/// <summary>
/// 登录房间 (MDM_REGISTER, ASS_GR_LOGON_BY_NAMEID)
/// </summary>
public struct MSG_GR_S_RoomLogon
{
    public uint uNameID;            //游戏ID
    public int dwUserID;
    public uint uRoomVer;           //4
    public uint uGameVer;
    [MyType(50)]
    public byte[] szMD5Pass;        //登录回复中的 szMD5Pass

    public MSG_GR_S_RoomLogon(int size) : this()
    {
        szMD5Pass = new byte[50];
    }
}

/// <summary>
/// 房间用户 (ASS_GR_ONLINE_USER / ASS_GR_NETCUT_USER: UserInfoStruct[]; ASS_GR_USER_COME)
/// </summary>
public struct UserInfoStruct
{
    public int dwUserID;
    public int bMember;             //VIP 等级
    public byte bDeskNO;
    public byte bDeskStation;
    public byte bUserState;         //20/21 游戏中
    public byte bBoy;               //1 男
    public int dwMoney;
    public int dwBank;
    public int dwFascination;
    public uint bLogoID;
    [MyType(61)]
    public byte[] nickName;
    [MyType(61)]
    public byte[] szName;
    public int dwExperience;
    public int bGameMaster;
    public uint uWinCount;
    public uint uLostCount;
    public uint uMidCount;
    public int dwPoint;
    public int nMedalID;
    public int iActiveVal;
    public int iSunshineVal;
    [MyType(20)]
    public int[] arrPerformaceInLevel;
    [MyType(128)]
    public byte[] szSignature;
    public long tmAvoidWar;
    public int iLevel;
    public int iVipLevel;
    public int iVipFace;
    public int iVipAnimation;
    public int iCurUseCarLevel;
}

/// <summary>
/// 桌主 (ASS_GR_DESK_STATION: MSG_GR_DeskStation[])
/// </summary>
public struct MSG_GR_DeskStation
{
    public byte bDeskNo;
    public uint uOwnerUserID;
}

/// <summary>
/// 擂台桌子 (ASS_GR_DESK_STATION2: MSG_GR_DeskStation2[])
/// </summary>
public struct MSG_GR_DeskStation2
{
    public byte bDeskNo;
    public byte bHavePass;          //大于 0 有密码
    [MyType(61)]
    public byte[] szDeskName;       //擂主昵称
    public int nMoney;              //擂金
    public int nEndTime;            //结束时间 (Unix 秒)
    public uint uOwnerUserID;
    public int nAgencyID;
}

/// <summary>
/// 坐下/起来/状态 (MDM_GR_STATUS: ASS_GR_USER_SIT, _WAIT, _UP, _WAIT_UP, _WAITLEFT, _STATUS)
/// </summary>
public struct MSG_GR_R_UserSit
{
    public int dwUserID;
    public byte bUserState;
    public byte bDeskIndex;
    public byte bDeskStation;
    public byte bIsDeskOwner;       //1 桌主
}

/// <summary>
/// 请求坐下 (102/2)
/// </summary>
public struct MSG_GR_S_UserSit
{
    public byte bDeskIndex;
    public byte bDeskStation;
    [MyType(61)]
    public byte[] szPassword;       //桌子密码

    public MSG_GR_S_UserSit(int size) : this()
    {
        szPassword = new byte[61];
    }
}

/// <summary>
/// 同意游戏 (MDM_GR_USER, ASS_GR_USER_SIT)
/// </summary>
public struct MSG_GR_R_UserAgree
{
    public byte bDeskNO;
    public byte bDeskStation;
    public byte bAgreeGame;
}

/// <summary>
/// 用户断线 (ASS_GR_USER_CUT)
/// </summary>
public struct MSG_GR_R_UserCut
{
    public int dwUserID;
}

/// <summary>
/// 用户积分变化 (ASS_GR_USERPOINT), deltas
/// </summary>
public struct MSG_GR_R_UserPoint
{
    public int dwUserID;
    public int dwMoney;
    public int nExp;
}

public struct MSG_GR_GAME_SUNSHINE_ACTIVE
{
    public int iUserID;
    public int iActiveVal;
    public int iSunshineVal;
}

public struct MSG_GR_SEND_MONEY_NOTFIY
{
    public int iUserID;
    public int iSendAmount;         //加到银行
}

/// <summary>
/// 百人游戏虚拟桌 (ASS_GR_BJ_VIRTUALDESK); a class: NetWServer keeps null until it arrives
/// </summary>
public class MSG_GR_GAME_BJL_VIRTUAL_DESK
{
    public int iVirtualDeskCount;
    public int iDeskPeopleCount;
}

/// <summary>
/// 聊天 (MDM_GR_NORMAL_TALK, ASS_GR_NORMAL_TALK); a shorter body is zero-padded to this size
/// </summary>
public struct MSG_GR_RS_NormalTalk
{
    public int crColor;             //字体颜色
    public short iLength;           //消息长度
    public int dwSendID;
    public int dwTargetID;
    public int nDefaultIndex;       //常用语序号, 0 为自定义
    [MyType(500)]
    public byte[] szMessage;
}

public struct MSG_GR_VipUserGameSettleCtrlWin
{
    public int iUserID;
    public int iProctype;           //0 输不扣豆 1 赢豆翻倍
}

/// <summary>
/// 升级 (MDM_GR_USERMANAGE, ASS_GR_UpdateLevel)
/// </summary>
public struct MSG_GR_UpdateLevel
{
    public int iUserID;
    public int ilevelVal;           //新等级
    public int iExpValCount;        //经验
    public int iUpgrade;            //大于 0 升级了
}

/// <summary>
/// 修改昵称 (MDM_GR_CHANGE_NICK, ASS_GR_USER_CHANGE_NICK)
/// </summary>
public struct MSG_CHANGE_NICK
{
    public int uUserID;
    public int uBank;
    [MyType(61)]
    public byte[] szNick;
    public int uMoney;
    public int dwExperience;
    public int uLevel;
    public byte byBoy;
    public int iVipLevel;
}

/// <summary>
/// 跑点配置 (MDM_PAODIAN_MSG, ASS_PAODIAN_CONFIG)
/// </summary>
public struct MSG_PaoDian_Config
{
    public int iEverySendMoney;     //每次奖励
    public int iSendSecond;         //间隔秒数
}

/// <summary>
/// 跑点用户数据 (ASS_PAODIAN_USERDATA, dwHandleCode 1 = 发了奖励)
/// </summary>
public struct MSG_PaoDian_UserData
{
    public int iUserID;
    public int iLeftSecond;         //距下次奖励秒数
}

/// <summary>
/// 请求刷新用户信息 (MDM_GR_USER_NICK, ASS_GR_USER_FLASH)
/// </summary>
public struct FlashUserInfo
{
    public int dwUserID;
}

//---------------- 石头剪刀布擂台 ----------------

/// <summary>
/// 解散擂台 (102/21), also the success notice
/// </summary>
public struct MSG_GR_DEL_CRTEATE_DESK
{
    public byte bDeskNo;
}

/// <summary>
/// 擂台配置 (ASS_GR_JianDao_PRIZE_PARA_RES)
/// </summary>
public struct sJianDaoConfig
{
    public int nTax;                //手续费 百分比
    public int nMinMoney;           //最少擂金
}

/// <summary>
/// 战绩回复的头 (ASS_GR_JianDao_PRIZE_PARA_GET), followed by MSG_GET_JianDao_Record[]
/// </summary>
public struct MSG_GET_JianDao_Record_List
{
    public int nCount;              //本包记录数
}

public struct MSG_GET_JianDao_Record
{
    public int nChangeMoney;        //挑战者输赢
    public int nChangeRet;          //挑战者出拳 (Pathe_Hand), 0 无
    public int nOwnerID;
    public int nOwnerRet;           //擂主出拳 (Pathe_Hand), 0 无
    public int nTime;               //Unix 秒
    [MyType(61)]
    public byte[] szChallengeName;
    [MyType(61)]
    public byte[] szOwnerName;
}
