/*
 * Messages, message IDs and enums of game 42000116 (no UnityEngine, so the server stand-in can link it).
 * The fish messages have the shared fish layout (Game_40000108/FishProtocol_40000108.cs); this game adds
 * the cannon type, the competition messages and the chain bomb (ZDX). Shared types (tagFishBaseCfgItem,
 * HitSubFishItem, CMD_C_HitFish, tagFishTracePoint, CMD_S_UserShoot, ...) and the common sub IDs
 * (FishMsgID) are in Game_Fish/FishProtocol.cs.
 */
using Game_Fish;

namespace Game_42000116
{
    /// <summary>
    /// 游戏状态。GameState_FishZhen（场景切换后）为普通状态；GameState_Init 为进入前和不比赛（ChangeSceneOverState）
    /// </summary>
    public enum GameState_42000116
    {
        GameState_Init = 0,
        GameState_FishZhen,         //鱼阵
        GameState_Jiesuan,          //切换场景中（不出鱼、不能射击）
        GameState_FishCompetition,  //比赛
    }

    /// <summary>
    /// 特殊鱼的种类
    /// </summary>
    public enum E_FishType
    {
        Fish20 = 20,
        Fish21_MonsterWave = 21,
        Fish23_GodFoul = 23,
        Fish24_WaterWave = 24,
        Fish25_Station = 25,
        Fish26 = 26,
        Fish29 = 29,
    }

    /// <summary>
    /// 本游戏另有的子消息号（服务器->客户端，主消息号 MDM_GR_GAME）
    /// </summary>
    public static class GameMsgID_42000116
    {
        public const int S_RefreshScore = 0x10000005;       //CMD_S_RefreshScore
        public const int S_CannonChanged = 0x10000032;      //CMD_C_CannonChanged（广播）
        public const int S_GameState = 0x10000040;          //CMD_S_GameState
        public const int S_CompetitionRule = 0x10000041;    //CMD_S_CompetitionRule
        public const int S_CompetitionScores = 0x10000042;  //CMD_S_CompetitionScores
        public const int S_CompetitionOver = 0x10000043;    //CMD_S_CompetitionOver + One_AwardCompetition[nCount]
        public const int S_CompetitionBreakLine = 0x10000044;   //CMD_S_CompetitionBreakLine
        public const int S_HitLhzdxFish = 0x10000046;       //CMD_S_HitLhzdxFish + stLhzdxZhenItem[btZhenCount]
    }

    /// <summary>
    /// 游戏配置（服务器->客户端）
    /// </summary>
    public struct CMD_S_CONFIG_INFO
    {
        public int nCannonLevelValSize;         //炮的等级数量
        [MyType(10)]
        public int[] nCannonLevelValList;       //每一级炮的分值
        [MyType(10)]
        public int[] nCannonShowNumList;        //每一级炮的外观等级
        public int nBulletCountInSereen;        //屏幕内最多子弹数
        public int iClientNotOperateTipTimes;   //多久不操作提示（秒）
        public int iClientExitTimes;            //提示后多久退出（秒）
        public int iClientLessMoneyTip;         //进入时最少需要的分数
        public int iTipBaoJiMoney;              //超过此分数显示爆机提示
        public byte btFixTimes;                 //定屏时间（秒）
        [MyType(40)]
        public tagFishBaseCfgItem[] fishTypeBaseMul;    //下标 鱼种类-1
    }

    /// <summary>
    /// 鱼的路径（服务器->客户端），后跟 nInitCount 个 tagFishTracePoint
    /// </summary>
    public struct CMD_S_FishTrace
    {
        public uint dwFishID;
        public byte btFishKind;
        public byte FishKindGroup1;
        public byte FishKindGroup2;
        public byte FishKindGroup3;
        public byte FishKindGroup4;
        public int iBaseMul;
        public short nInitCount;
    }

    /// <summary>
    /// 一排同路径的鱼，后跟 nPointCount 个 tagFishTracePoint
    /// </summary>
    public struct CMD_S_FishSpecialTrace1
    {
        public int nFishCount;
        public byte btFishKind;
        public uint dwStartFishID;
        public int nFishDistance;
        public short nPointCount;
    }

    /// <summary>
    /// 从中心散开的圈鱼
    /// </summary>
    public struct CMD_S_FishSpecialTrace2
    {
        public uint dwFishID;
        public short nCenterPX;
        public short nCenterPY;
        public byte btFishKind;
        public int nSpead;
        public byte btTotalCircleCount;
        public int nFishCountEveryCircle;
        public uint dwStartFishID;
        public uint dwRedFishID;
    }

    /// <summary>
    /// 击中鱼的结果，后跟 nSubFishCount 个 HitSubFishItem
    /// </summary>
    public struct CMD_S_HitFish
    {
        public ushort wChairID;
        public uint dwFishID;
        public byte btFishKind;
        public int iFishScore;
        public byte byCannonLevelIndex;
        public short nCaptureNetX;
        public short nCaptureNetY;
        public byte FishKindGroup1;
        public byte btPropMark;         //炮的状态（GunStatusEnum），0 为不变
        public short nSubFishCount;
    }

    /// <summary>
    /// 开炮（客户端->服务器 0x10000001）
    /// </summary>
    public struct CMD_C_UserShoot
    {
        public byte byCannonLevelIndex;
        public uint dwBulletID;
        public short fAngle;            //角度*10
        public byte btCurCannonType;    //炮的状态
    }

    /// <summary>
    /// 锁定鱼（客户端->服务器 0x10000009）
    /// </summary>
    public struct CMD_C_LockFish
    {
        public byte btLock;
        public uint dwFishID;
    }

    /// <summary>
    /// 代替机器人上报击中（客户端->服务器 0x10000014）
    /// </summary>
    public struct CMD_C_RobotHitFishFromUser
    {
        public byte btRobotChairID;
        public uint dwBulletID;
        public uint dwFishID;
        public short nCaptureNetX;
        public short nCaptureNetY;
    }

    /// <summary>
    /// 炮的状态改变（客户端->服务器 0x10000032，服务器原样广播）
    /// </summary>
    public struct CMD_C_CannonChanged
    {
        public byte btChairID;
        public byte btCurCannonType;
    }

    /// <summary>
    /// 刷新分数（服务器->客户端，回应 0x10000005）
    /// </summary>
    public struct CMD_S_RefreshScore
    {
        public ushort wChairID;
        public int iMoney;
    }

    /// <summary>
    /// 游戏状态（CurGameState 2 = 比赛）；时间为秒
    /// </summary>
    public struct CMD_S_GameState
    {
        public byte CurGameState;
        public int iCompetitionStartTs;
        public int iCompetitionEndTs;
    }

    /// <summary>
    /// 比赛规则
    /// </summary>
    public struct CMD_S_CompetitionRule
    {
        public int iIsOpen;
        public int iWaitComOverTime;
        public int iFirstAward;
        public int iSecondAward;
        public int iThirdAward;
        public int iCompetitionLowScore;
        public int iCompetitionTime;
        public int iExtraScore;
        public int iCompetitionFrameDisPpayTs;
    }

    /// <summary>
    /// 比赛分数
    /// </summary>
    public struct CMD_S_CompetitionScores
    {
        public int iUserID;
        public int iScores;
    }

    /// <summary>
    /// 比赛结束，后跟 nCount 个 One_AwardCompetition
    /// </summary>
    public struct CMD_S_CompetitionOver
    {
        public short nCount;
    }

    /// <summary>
    /// 比赛奖励（一个玩家）
    /// </summary>
    public struct One_AwardCompetition
    {
        public int userID;
        public int rank;
        public int award;
        public int returnBeas;
    }

    /// <summary>
    /// 比赛中断线的玩家
    /// </summary>
    public struct CMD_S_CompetitionBreakLine
    {
        public int iUserID;
    }

    /// <summary>
    /// 连环炸弹鱼（ZDX）被打死（服务器->客户端），后跟 btZhenCount 个 stLhzdxZhenItem；
    /// iFishScore 为炸弹本身和所有被炸死的鱼的总分
    /// </summary>
    public struct CMD_S_HitLhzdxFish
    {
        public byte btChairID;
        public byte btCannonLevelIndex;
        public int iFishScore;
        public uint dwFishID;
        public byte btZhenCount;
    }

    /// <summary>
    /// 炸弹每次爆炸时出现的鱼阵：5 行 8 列共 40 条鱼，btKilledByBomb[i] 为 1 表示第 i 条被炸死
    /// </summary>
    public struct stLhzdxZhenItem
    {
        [MyType(40)]
        public byte[] btKilledByBomb;
        [MyType(40)]
        public byte[] btArrFishKind;
        [MyType(40)]
        public uint[] dwArrFishID;
    }
}
