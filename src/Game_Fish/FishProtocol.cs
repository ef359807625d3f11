/*
 * Messages and message IDs shared by the fish games (namespace Game_Fish), plus the two protocol
 * types that must sit in a game's own namespace (Game_40000104.HitSubFishItem). No UnityEngine here,
 * so the server stand-in can link this file and both ends agree on the layouts.
 *
 * Layouts follow DataParse: public fields in declaration order, little-endian, arrays sized by MyType.
 * Every fish game sends C->S on main 180 (MsgLogicID_Core) with the sub IDs in Core / FishMsgID, and
 * receives S->C on MDM_GR_GAME with the sub IDs in FishMsgID. The per-game structs (CMD_S_FishTrace,
 * CMD_S_HitFish, CMD_S_CONFIG_INFO, ...) sit in each game's namespace with one shared layout, written
 * out in Game_40000108/FishProtocol_40000108.cs.
 */
using System;

namespace Game_Fish
{
    /// <summary>
    /// 变长消息的拆分：定长的消息头之后跟着若干个定长的项（路径点、子鱼、鱼ID）
    /// </summary>
    public static class FishMsgParse
    {
        /// <summary>
        /// Reads the fixed head T from data and hands back the bytes after it (empty when none).
        /// </summary>
        public static T ReadHead<T>(byte[] data, out byte[] tail)
        {
            int headLength = DataParse.GetStructLength<T>();
            byte[] headBytes = new byte[headLength];
            Array.Copy(data, headBytes, Math.Min(headLength, data.Length));
            tail = new byte[Math.Max(0, data.Length - headLength)];
            if (tail.Length > 0)
            {
                Array.Copy(data, headLength, tail, 0, tail.Length);
            }
            return DataParse.BytesToStruct<T>(headBytes);
        }
    }

    /// <summary>
    /// 逻辑主ID（客户端发往游戏服务器的主消息号）
    /// </summary>
    public static class MsgLogicID
    {
        public const int MsgLogicID_Core = 180;
    }

    /// <summary>
    /// Core 逻辑的子消息号（与其他捕鱼游戏使用的数值相同）
    /// </summary>
    public static class Core
    {
        public const int Core_SubId_HitFish = 0x10000002;
        public const int Core_SubId_EatFish_HitFish = 0x1000000F;
        public const int Core_SubId_RobotHitFishFromUser = 0x10000014;
    }

    /// <summary>
    /// Sub IDs of the fish games, S->C (main MDM_GR_GAME): they echo the number the games send C->S (main 180)
    /// where a client message has one (shoot, hit, settlement, lock), the rest follow.
    /// </summary>
    public static class FishMsgID
    {
        //服务器->客户端
        public const int S_UserShoot = 0x10000001;          //CMD_S_UserShoot
        public const int S_HitFish = 0x10000002;            //CMD_S_HitFish + HitSubFishItem[nSubFishCount]
        public const int S_Settlement = 0x10000003;         //CMD_S_Settlement
        public const int S_LockFish = 0x10000009;           //CMD_S_LockFish
        public const int S_GameConfig = 0x10000020;         //CMD_S_CONFIG_INFO
        public const int S_SceneInfo = 0x10000021;          //CMD_S_SceneInfo
        public const int S_FishTrace = 0x10000022;          //CMD_S_FishTrace + tagFishTracePoint[nInitCount]
        public const int S_FishSpecialTrace1 = 0x10000023;  //CMD_S_FishSpecialTrace1 + tagFishTracePoint[nPointCount]
        public const int S_FishSpecialTrace2 = 0x10000024;  //CMD_S_FishSpecialTrace2
        public const int S_ChangeScene = 0x10000025;        //CMD_S_ChangeScene
        public const int S_FishZhen = 0x10000026;           //CMD_S_FishZhen
        public const int S_PowerChanged = 0x10000027;       //CMD_S_PowerChanged
        public const int S_LiKuiEatConfig = 0x10000028;     //CMD_S_LIKUI_EATFISH_CONFIG
        public const int S_LiKuiEatBroadcast = 0x10000029;  //CMD_S_LIKUI_EATFISH_BROADCAST
    }

    /// <summary>
    /// 每种鱼的基础配置（配置消息中的一项，下标为 鱼种类-1）
    /// </summary>
    public struct tagFishBaseCfgItem
    {
        public byte btFishKind;
        public int nBaseMultiple;   //基础倍率
        public int nFishWidth;      //鱼的宽度（屏幕单位）
    }

    /// <summary>
    /// 击中鱼的结果中附带的子鱼（大三元/炸弹等一起死亡的鱼）
    /// </summary>
    public struct HitSubFishItem
    {
        public uint dwFishID;
        public int iFishScore;
    }

    /// <summary>
    /// 子弹击中鱼（客户端->服务器 0x10000002），捕获点为服务器屏幕坐标
    /// </summary>
    public struct CMD_C_HitFish
    {
        public uint dwBulletID;
        public uint dwFishID;
        public short nCaptureNetX;
        public short nCaptureNetY;
    }

    /// <summary>
    /// 鱼路径上的一个点（服务器屏幕坐标 1440x900，左上角为原点；速度、停留时间以 0.01 为单位）
    /// </summary>
    public struct tagFishTracePoint
    {
        public short nPointX;
        public short nPointY;
        public short nSpeed;
        public short nStopTime;
    }

    /// <summary>
    /// 其他玩家（或机器人）开炮的广播
    /// </summary>
    public struct CMD_S_UserShoot
    {
        public ushort wChairID;
        public byte byCannonLevelIndex;
        public uint dwBulletID;
        public short fAngle;            //角度*10
        public byte btIsRobot;          //1 = 机器人子弹
        public ushort wHelperChairID;   //代替机器人上报击中的玩家座位
        public byte btCurCannonType;
    }

    /// <summary>
    /// 锁定/解锁鱼的广播
    /// </summary>
    public struct CMD_S_LockFish
    {
        public ushort wChairID;
        public byte btLock;
        public uint dwFishID;
    }

    /// <summary>
    /// 结算信息：本次赢取、当前总分、每种鱼的捕获数量
    /// </summary>
    public struct CMD_S_Settlement
    {
        public int iWinMoney;
        public int iTotalMoney;
        [MyType(32)]
        public uint[] dwFishCounts;
    }

    /// <summary>
    /// 进入游戏时的场景状态
    /// </summary>
    public struct CMD_S_SceneInfo
    {
        public byte btSceneIndex;   //背景图序号
        public byte btGameState;    //0 普通，1 鱼阵中
    }

    /// <summary>
    /// 切换场景
    /// </summary>
    public struct CMD_S_ChangeScene
    {
        public byte btSceneIndex;
    }

    /// <summary>
    /// 鱼阵：以中心点为圆心的若干圈鱼，鱼的ID从 dwStartFishID 起按 圈*每圈数量+序号 递增。
    /// btZhenType 0 = 从中心向外散开的圈，1 = 先围绕中心旋转 nRotateTime 毫秒再离开的圈。
    /// </summary>
    public struct CMD_S_FishZhen
    {
        public byte btZhenType;
        public short nCenterPX;
        public short nCenterPY;
        public byte btFishKind;
        public int nSpead;                  //*0.01
        public byte btTotalCircleCount;
        public int nFishCountEveryCircle;
        public uint dwStartFishID;
        public int nRotateTime;             //毫秒
        public int nRotateSpeed;            //度/秒
    }

    /// <summary>
    /// 玩家炮台能量状态（0 普通，1 冰，2 火）
    /// </summary>
    public struct CMD_S_PowerChanged
    {
        public ushort wChairID;
        public byte btPowerFlag;
    }
}

namespace Game_40000104
{
    /// <summary>
    /// GameUIManager_40000104 names this type without `using Game_Fish`, so it sits here too (the
    /// same layout as Game_Fish.HitSubFishItem).
    /// </summary>
    public struct HitSubFishItem
    {
        public uint dwFishID;
        public int iFishScore;
    }
}
