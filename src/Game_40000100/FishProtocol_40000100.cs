/*
 * Messages and message IDs of game 40000100 (no UnityEngine, so the server stand-in can link it).
 * The layouts are the shared fish layout of Game_40000108/FishProtocol_40000108.cs (a superset of
 * what the ten fish games read), so one server serves every fish game.
 * Shared types (HitSubFishItem, CMD_C_HitFish, tagFishTracePoint, tagFishBaseCfgItem, S->C-only
 * messages and the sub IDs) are in Game_Fish/FishProtocol.cs.
 */
using Game_Fish;

namespace Game_40000100
{
    /// <summary>
    /// 鱼的种类（byte 常量，GameUIManager 也直接与 btFishKind 比较；与服务器的种类号、预制体的序号一致：预制体有 1-29 和 31）.
    /// 17-27 are the big fish (24/25 carry FishKindGroup1 fish in every slot, 26/27 a centre fish of
    /// FishKindGroup1 and slots of FishKindGroup2). The special kinds take the prefab slots left:
    /// 28 海胆炸弹, 29 全屏炸弹 (its second sprite is the explosion), 31 红色炸弹 (a red FishKindGroup1
    /// fish inside, kills every fish of that kind and starts the 百发百中 rings). 30 has no prefab: the
    /// red fish is drawn with the prefab of its FishKindGroup1 kind. 定屏 (freeze) uses kind 23.
    /// </summary>
    public static class FishConst
    {
        public const byte BUTTFISH_KIND_NONE = 0;
        public const byte BUTTFISH_KIND_9 = 9;
        public const byte BUTTFISH_KIND_16 = 16;
        public const byte BUTTFISH_KIND_17 = 17;
        public const byte BUTTFISH_KIND_18 = 18;
        public const byte BUTTFISH_KIND_19 = 19;
        public const byte BUTTFISH_KIND_20 = 20;
        public const byte BUTTFISH_KIND_21 = 21;
        public const byte BUTTFISH_KIND_22 = 22;
        public const byte BUTTFISH_KIND_23 = 23;
        public const byte BUTTFISH_KIND_24 = 24;
        public const byte BUTTFISH_KIND_25 = 25;
        public const byte BUTTFISH_KIND_26 = 26;
        public const byte BUTTFISH_KIND_27 = 27;
        public const byte BUTTFISH_KIND_BINGDONG = 23;        //定屏
        public const byte BUTTFISH_KIND_BIGBOMB = 28;         //海胆炸弹
        public const byte BUTTFISH_KIND_BIGBOMB_NEW = 29;     //全屏炸弹
        public const byte BUTTFISH_KIND_REDFISH = 30;         //红鱼（杀死同类鱼）
        public const byte BUTTFISH_KIND_RED_BOMB = 31;        //红色炸弹（百发百中）
    }

    /// <summary>
    /// 炮弹类型（UIPlayerGroup.PowerFlag 的值，与 GameTypeData.PowerType 相同）
    /// </summary>
    public enum GunBulletType : byte
    {
        enNormal = 0,
        enEnergy = 1,
        enBomb = 2,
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
    /// 局部炸弹炸死的鱼（客户端->服务器 0x1000000D），后跟 nListCount 个 uint 鱼ID
    /// </summary>
    public struct CMD_C_PartBombKilledList
    {
        public uint dwBombFishID;
        public short nListCount;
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
}
