/*
 * 森林舞会 (10905800) message IDs, constants and the wire structs that SLWHStruct.cs does not hold.
 * No UnityEngine here: the server stand-in links this file (with SLWHStruct.cs) so both ends share
 * one layout. Every game message from the server comes on main ID 180 and is told apart by its
 * assistant ID alone (GameManager_10905800.HandleData).
 */

/// <summary>
/// 游戏配置
/// </summary>
public static class GameConfig_10905800
{
    public const int GS_WAIT_BET = 20;          //等待下注
    public const int GS_WAIT_PRISE = 21;        //等待开奖
    public const int GS_WAIT_ACCOUNTS = 22;     //结算

    public const int BET_ZONE_COUNT = 15;       //下注区域数，与 SLWHStruct 的 MyType(15) 相同
    public const int CHIP_COUNT = 6;            //筹码个数，与 SLWHStruct 的 MyType(6) 相同

    public const int MDM_GM_GAME_NOTIFY = (int)GameMessageMainID.MainID_Control;               //游戏消息
    public const int ASS_GM_USER_BET = (int)GameMessageAssID.UserBet_ASSID;                   //下注 UserBetReq
    public const int ASS_GM_CONTINUE_BET = 61;          //续押 UserContinueBetReq
    public const int ASS_GM_CANCEL_BET = 62;            //取消下注，无消息体
}

/// <summary>
/// 主消息ID
/// </summary>
public enum GameMessageMainID
{
    MainID_GameInfo = 150,      //游戏状态请求
    MainID_Prize = 180,         //奖池请求
    MainID_Control = 180,       //游戏操作
}

/// <summary>
/// 辅助消息ID (dwAssistantID)
/// </summary>
public enum GameMessageAssID
{
    GameStationReq_ASSID = 1,   //C->S 请求游戏状态
    EnterGameScene_ASSID = 2,   //S->C GameStation + 状态尾部
    NotyfyUserBet_ASSID = 51,   //S->C 开始下注 NoteUserBet
    NotifyRequest_ASSID = 52,   //S->C 不处理
    NotifyBetInfo_ASSID = 53,   //S->C 下注变化 UserChangeBet
    OpenPrise_ASSID = 54,       //S->C 开奖 OpenPrise
    GameAccounts_ASSID = 55,    //S->C 结算 GameAccounts
    GameStatistics = 56,        //S->C 开奖统计 GameStatistics
    UsersBet_ASSID = 57,        //S->C 每个座位的下注 long[]
    RelValueRsp_ASSID = 58,     //S->C 超端: 4 字节 + UserBetIterm[]
    SuperApplyRsp_ASSID = 59,   //S->C 超端申请回复: 4 字节 + ControlInfo + int
    UserBet_ASSID = 60,         //C->S 下注 UserBetReq (= GameConfig_10905800.ASS_GM_USER_BET)
}

/// <summary>
/// 奖池消息ID (主ID MainID_Prize)
/// </summary>
public enum PrizeAssID
{
    PrizeRelValueReq_ASSID = 63,    //C->S 请求奖池/超端数据
}

/// <summary>
/// GM 消息ID
/// </summary>
public enum MessageGameAssistID
{
    ASS_GM_TONG_CHEN_YUAN_YOU_XI = 64,  //游戏内gm列表
}

/// <summary>
/// 庄和闲 (chZXHIndex, 下注区 12 + n)
/// </summary>
public enum BetType
{
    Z = 0,
    Heart = 1,
    X = 2,
}

/// <summary>
/// 颜色 (chPriseIndex % 3)
/// </summary>
public enum BetColor
{
    Red = 0,
    Green = 1,
    Yellow = 2,
}

/// <summary>
/// 动物 (chPriseIndex / 3)
/// </summary>
public enum BetAnimalType
{
    Lion = 0,
    Panda = 1,
    Monkye = 2,
    Rabbit = 3,
}

/// <summary>
/// 开奖记录的特殊奖 (RecordIterm.special)
/// </summary>
public enum TypePrize
{
    Big = 1,            //闲鱼翻倍
    BigLeopard = 2,     //大三元
    BigLeopardXHX = 3,  //大四喜
}

/// <summary>
/// 开奖 (GS_WAIT_PRISE)
/// </summary>
public struct OpenPrise
{
    public byte bStation;       //游戏状态 21
    public int iLeaveTime;      //剩余时间 毫秒
    public byte chPriseIndex;   //开奖区域 动物*3+颜色，255 无
    public byte chZXHIndex;     //庄和闲 0-2
    public byte chAnimalIndex;  //开奖动物所在的盘子 0-23
    public byte chColorIndex;   //开奖颜色所在的灯板 0-23
    public int nChunYuBase;     //翻倍倍数 >=1
    public int nAnimalLight;    //大三元 -1 无
    public int nColorLight;     //大四喜 -1 无
}

/// <summary>
/// 结算 (GS_WAIT_ACCOUNTS)
/// </summary>
public struct GameAccounts
{
    public byte bStation;       //游戏状态 22
    public byte chPriseIndex;
    public byte chZXHIndex;
    public byte chAnimalIndex;
    public byte chColorIndex;
    public int nChunYuBase;
    public int nAnimalLight;
    public int nColorLight;
    public int nUserMoney;      //结算后玩家身上的钱
    public int nPoint;          //本局得分
}

/// <summary>
/// 下注请求
/// </summary>
public struct UserBetReq
{
    public int nDeskStation;    //玩家
    public int nBetIndex;       //下注区域 0-14
    public int nMoney;          //下注金额，负数为撤注
}
