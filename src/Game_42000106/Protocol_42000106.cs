/*
 * Messages, message IDs and enums of game 42000106 (no UnityEngine, so the server stand-in can link it).
 * The fish messages have the shared fish layout (Game_40000108/FishProtocol_40000108.cs); this game adds
 * the competition messages (the same layouts as 40000118/42000116). Shared types (tagFishBaseCfgItem,
 * HitSubFishItem, CMD_C_HitFish, tagFishTracePoint, CMD_S_UserShoot, ...) and the common sub IDs
 * (FishMsgID) are in Game_Fish/FishProtocol.cs.
 */
using Game_Fish;

namespace Game_42000106
{
    /// <summary>
    /// 游戏状态（GameState_InGame 为普通状态，场景切换后到鱼阵生成前为 GameState_Init）
    /// </summary>
    public enum GameState_42000106
    {
        GameState_Init = 0,
        GameState_InGame,
        GameState_Jiesuan,          //切换场景中（不出鱼、不能射击）
        GameState_FishCompetition,  //比赛
    }

    /// <summary>
    /// 游戏主消息号（客户端->服务器）
    /// </summary>
    public enum MainGameType
    {
        Game1 = 180,
    }

    /// <summary>
    /// 游戏子消息号（客户端->服务器；服务器的广播用同样的号，见 Game_Fish.FishMsgID）
    /// </summary>
    public enum GameMsgS2CSub
    {
        Sub_S_UserHit = 0x10000001,     //开炮
        Sub_S_Sattlement = 0x10000003,  //结算
        Sub_S_LockFish = 0x10000009,    //锁定鱼
    }

    /// <summary>
    /// 炮管数（与 nCannonShowNumList 比较）
    /// </summary>
    public enum SkillsType
    {
        Double = 2,
    }

    /// <summary>
    /// 本游戏另有的子消息号（服务器->客户端，主消息号 MDM_GR_GAME）
    /// </summary>
    public static class GameMsgID_42000106
    {
        public const int S_GameState = 0x10000040;          //CMD_S_GameState
        public const int S_CompetitionRule = 0x10000041;    //CMD_S_CompetitionRule
        public const int S_CompetitionScores = 0x10000042;  //CMD_S_CompetitionScores
        public const int S_CompetitionOver = 0x10000043;    //CMD_S_CompetitionOver + One_AwardCompetition[nCount]
        public const int S_CompetitionBreakLine = 0x10000044;   //CMD_S_CompetitionBreakLine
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
        public int[] nCannonShowNumList;        //每一级炮的炮管数（2 双管，其他三管）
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
        public short nInitCount;        //路径点数量
    }

    /// <summary>
    /// 一排同路径的鱼（服务器->客户端），后跟 nPointCount 个 tagFishTracePoint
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
    /// 从中心（红鱼死亡处）散开的圈鱼（服务器->客户端）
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
    /// 击中鱼的结果（服务器->客户端），后跟 nSubFishCount 个 HitSubFishItem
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
        public byte btPropMark;         //1 能量炮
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
        public byte btCurCannonType;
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
}
