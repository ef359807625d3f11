// Server stand-in: the per-game table of the fish games (seats, fish kinds, multiples, special kinds) that FishTable reads.
using System.Collections.Generic;

namespace GameServer
{
    /// <summary>
    /// What differs between the fish games. Kind numbers are the client's prefab slots (Assets_Fish[kind]);
    /// Multiples[kind-1] is the base multiple sent in the configuration (fishTypeBaseMul) and paid on a catch.
    /// </summary>
    public class FishGameDef
    {
        public uint GameID;
        public int Seats = 6;
        public int[] Multiples;         //by kind-1
        public byte[] SwimKinds;        //kinds of the ordinary traces; a kind named twice comes twice as often
        public byte[] BombKinds;        //the client answers a catch of these with the ids of the fish near it (0x1000000D)
        public byte KillKindKind;       //a catch kills every live fish of its FishKindGroup1 (0 = none)
        public byte[] Group1Kinds;      //traces that carry a part fish in FishKindGroup1 (shown on the fish)
        public byte[] Group2Kinds;      //... and in FishKindGroup2
        public byte[] LineKinds;        //kinds of the special lines (CMD_S_FishSpecialTrace1)
        public byte[] ZhenKinds;        //kinds of the formations after a scene change
        public byte LiKuiKind;          //the fish that eats others (0x1000000F), its multiple grows (0 = none)
        public byte EatKindMin, EatKindMax;
        public byte PartMaxKind = 10;   //part fish (FishKindGroup1/2) are drawn from 1..PartMaxKind
        public int SceneCount = 3;      //background pictures
        // 40000118 / 42000116 / 42000106 (fishC: FishCompetition.cs, FishGunStatus.cs, FishTable_40000118.cs, FishTable_42000116.cs)
        public bool Competition;        //the competition (FishCompetition.cs)
        public int BulletsOnScreen = 20;    //a seat's bullets on the screen at most (the config's nBulletCountInSereen)
        public bool CannonStatus;       //cannon statuses: 0x10000032 broadcast, free shots, and the 0x10000005 score reply
        public byte[] GunKinds;         //a catch of GunKinds[i] gives cannon status GunStatuses[i] for GunShots[i] free shots
        public byte[] GunStatuses;
        public int[] GunShots;
        public byte LuckSeatKind;       //a catch of this kind draws a lucky seat that gets LuckSeatMultiple x the cannon value (0 = none)
        public int LuckSeatMultiple;
        public byte LhzdxKind;          //the chain bomb: its catch kills formations of fish (CMD_S_HitLhzdxFish; 0 = none)
        public byte[] FirstKinds;       //the first fish when the first player sits (null: kinds 1..6)
        public byte[] MoreKillKindKinds; //further kinds that kill every live fish of their FishKindGroup1 (FishTable_40000100.cs)
        public byte[] KillAllKinds;     //a catch kills every live fish, paid with it as HitSubFishItem (全屏炸弹)
        public byte FreezeKind;         //a catch stops every live fish for the configuration's btFixTimes (0 = none)
        public byte[] RingKinds;        //a catch sends rings of fish from where it died (CMD_S_FishSpecialTrace2)
        public int PaoDianMoney, PaoDianSeconds;   //online reward (跑点) every PaoDianSeconds seated (0 = none)

        public bool Is(byte[] kinds, byte kind)
        {
            return kinds != null && System.Array.IndexOf(kinds, kind) >= 0;
        }

        public int MultipleOf(byte kind)
        {
            return kind >= 1 && kind <= Multiples.Length ? Multiples[kind - 1] : 0;
        }
    }

    public static class FishGames
    {
        // Ordinary fish 1..20 pay alike in the three games (small, middle, big); the special kinds follow per game.
        static readonly int[] Common = { 2, 2, 3, 4, 5, 6, 7, 8, 9, 10, 12, 15, 18, 20, 25, 30, 35, 40, 50, 100 };

        static int[] Multiples(params int[] special)
        {
            int[] m = new int[Common.Length + special.Length];
            Common.CopyTo(m, 0);
            special.CopyTo(m, Common.Length);
            return m;
        }

        public static readonly Dictionary<uint, FishGameDef> Table = new Dictionary<uint, FishGameDef>
        {
            // 21 red fish / 22 百发百中 collect the fish near them, 23 定海神针 kills all of its part kind,
            // 24-26 全金屏 group fish (26 has no prefab), 27 大四喜. The first fish include 23.
            { 40000108, new FishGameDef {
                GameID = 40000108, Seats = 6,
                Multiples = Multiples(60, 80, 40, 60, 80, 100, 120),
                SwimKinds = new byte[] { 1, 1, 1, 2, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 27 },
                BombKinds = new byte[] { 21, 22 }, KillKindKind = 23,
                Group1Kinds = new byte[] { 23, 24, 25, 27 }, Group2Kinds = new byte[] { 24, 25 },
                LineKinds = new byte[] { 1, 2, 3, 4, 5 }, ZhenKinds = new byte[] { 1, 2, 3, 6, 8 },
                FirstKinds = new byte[] { 1, 23, 3, 4, 5, 6 } } },
            // 20 李逵 eats the small fish, 22/23 group fish, 24 kills all of its part kind, 25/27 collect the
            // fish near them, 26 freezes, 28 大四喜.
            { 40000112, new FishGameDef {
                GameID = 40000112, Seats = 6,
                Multiples = Multiples(60, 50, 60, 40, 80, 50, 100, 120),
                SwimKinds = new byte[] { 1, 1, 1, 2, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28 },
                BombKinds = new byte[] { 25, 27 }, KillKindKind = 24,
                Group1Kinds = new byte[] { 22, 23, 24, 28 }, Group2Kinds = new byte[] { 22, 23 },
                LineKinds = new byte[] { 1, 2, 3, 4, 5 }, ZhenKinds = new byte[] { 1, 2, 3, 6, 8 },
                LiKuiKind = 20, EatKindMin = 1, EatKindMax = 10 } },
            // 19/26 collect the fish near them, 20 freezes, 21 kills all of its part kind, 22/23/28 group
            // fish, 29 大四海.
            { 40000114, new FishGameDef {
                GameID = 40000114, Seats = 6,
                Multiples = Multiples(40, 60, 60, 40, 80, 60, 80, 60, 120),
                SwimKinds = new byte[] { 1, 1, 1, 2, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29 },
                BombKinds = new byte[] { 19, 26 }, KillKindKind = 21,
                Group1Kinds = new byte[] { 21, 22, 23, 28, 29 }, Group2Kinds = new byte[] { 22, 23, 28 },
                LineKinds = new byte[] { 1, 2, 3, 4, 5 }, ZhenKinds = new byte[] { 1, 2, 3, 6, 8 } } },
            // 40000118 (4 seats; FishManager_40000118 holds prefabs for kinds 1-33): 21/23/24/25 the specials with a
            // lock-box picture of their own, 30 电磁炮鱼 gives the railgun (one free shot, GunStatusEnum 3), 31 / 32 give
            // the fire / drill cannon (10 free shots), 25 draws a lucky seat (30 x the cannon value). The clients name
            // no other kinds; the specials' multiples are the stand-in's. The first fish include 30 and 25.
            { 40000118, new FishGameDef {
                GameID = 40000118, Seats = 4, BulletsOnScreen = 50,
                Multiples = Multiples(60, 80, 100, 120, 10, 40, 50, 60, 80, 6, 12, 12, 200),
                SwimKinds = new byte[] { 1, 1, 1, 2, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33 },
                LineKinds = new byte[] { 1, 2, 3, 4, 5 }, ZhenKinds = new byte[] { 1, 2, 3, 6, 8 },
                Competition = true, CannonStatus = true,
                GunKinds = new byte[] { 30, 31, 32 }, GunStatuses = new byte[] { 3, 4, 2 }, GunShots = new int[] { 1, 10, 10 },
                LuckSeatKind = 25, LuckSeatMultiple = 30,
                FirstKinds = new byte[] { 1, 30, 3, 25, 5, 6 } } },
            // 42000116 (4 seats; FishManager_42000116 holds prefabs for kinds 1-19 and 26-33, the scene's boss 20-25
            // comes with its own bundle and is not sent): 30 gives the railgun (one free shot), 31 the drill cannon
            // (10 free shots), 27 is the chain bomb (CMD_S_HitLhzdxFish). Four backgrounds. The first fish include 30
            // and 27.
            { 42000116, new FishGameDef {
                GameID = 42000116, Seats = 4, BulletsOnScreen = 50, SceneCount = 4,
                Multiples = Multiples(0, 0, 0, 0, 0, 40, 10, 60, 80, 6, 12, 80, 200),
                SwimKinds = new byte[] { 1, 1, 1, 2, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 26, 27, 28, 29, 30, 31, 32, 33 },
                LineKinds = new byte[] { 1, 2, 3, 4, 5 }, ZhenKinds = new byte[] { 1, 2, 3, 6, 8 },
                Competition = true, CannonStatus = true,
                GunKinds = new byte[] { 30, 31 }, GunStatuses = new byte[] { 3, 2 }, GunShots = new int[] { 1, 10 },
                LhzdxKind = 27,
                FirstKinds = new byte[] { 1, 30, 3, 27, 5, 6 } } },
            // 40000104: 17-19 big fish, 20 (三元, drawn with parts) and 30 红鱼 kill all of their part kind, 21 大三元,
            // 22 大四喜, 23 百发百中 then starts rings (multiple 30, as the ring fish of 40000100/40000102), 25 collects
            // the fish near it, 26 全屏炸弹 kills every fish, 28 龙啸九天, 29 big fish. The first fish include 26 and 23.
            // Unsent: 24 and 27 (their catch is neither shown nor paid by the client: HandleHitFish returns), 31 (the
            // prefab of kind 101, a result kind the client knows but its table does not).
            { 40000104, new FishGameDef {
                GameID = 40000104, Seats = 6,
                Multiples = Multiples(60, 80, 30, 120, 40, 20, 150, 30, 50, 40),
                SwimKinds = new byte[] { 1, 1, 1, 2, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 25, 26, 28, 29, 30 },
                BombKinds = new byte[] { 25 }, KillKindKind = 20, MoreKillKindKinds = new byte[] { 30 }, KillAllKinds = new byte[] { 26 }, RingKinds = new byte[] { 23 },
                Group1Kinds = new byte[] { 20, 30 },
                LineKinds = new byte[] { 1, 2, 3, 4, 5 }, ZhenKinds = new byte[] { 1, 2, 3, 6, 8 },
                FirstKinds = new byte[] { 1, 26, 23, 4, 5, 6 } } },
            // 40000110 (FishKind): 20 银鲨 / 23 金鲨 collect the small fish near them (kind-99 result), 21/22/28/29 group
            // fish (FishKindGroup1 in every slot), 25 兰鲨 kills all of its part kind, 26 大四海胆 dies into its part kind.
            // Unsent: 27 (no prefab).
            { 40000110, new FishGameDef {
                GameID = 40000110, Seats = 6,
                Multiples = new int[] { 2, 2, 3, 4, 5, 6, 7, 8, 9, 10, 12, 15, 18, 20, 25, 30, 35, 40, 50, 30, 60, 80, 20, 120, 40, 100, 0, 40, 60 },
                SwimKinds = new byte[] { 1, 1, 1, 2, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 28, 29 },
                BombKinds = new byte[] { 20, 23 }, KillKindKind = 25,
                Group1Kinds = new byte[] { 21, 22, 25, 26, 28, 29 },
                LineKinds = new byte[] { 1, 2, 3, 4, 5 }, ZhenKinds = new byte[] { 1, 2, 3, 6, 8 },
                FirstKinds = new byte[] { 1, 23, 3, 4, 5, 6 } } },
            // 40000100 (FishConst): 17-22 big fish, 23 定屏 freezes, 24/25 group fish (FishKindGroup1 in every slot),
            // 26/27 group fish (centre FishKindGroup1, slots FishKindGroup2), 28 海胆炸弹, 29 全屏炸弹 kills every fish,
            // 30 红鱼 (drawn as its FishKindGroup1) and 31 红色炸弹 kill all of their part kind, 31 then starts rings.
            // The first fish include 31. An online reward (跑点) every 10 s seated.
            { 40000100, new FishGameDef {
                GameID = 40000100, Seats = 6,
                Multiples = Multiples(60, 80, 40, 60, 80, 100, 120, 50, 150, 40, 30),
                SwimKinds = new byte[] { 1, 1, 1, 2, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 30, 31 },
                KillKindKind = 30, MoreKillKindKinds = new byte[] { 31 }, KillAllKinds = new byte[] { 29 }, FreezeKind = 23, RingKinds = new byte[] { 31 },
                Group1Kinds = new byte[] { 24, 25, 26, 27, 30, 31 }, Group2Kinds = new byte[] { 26, 27 },
                LineKinds = new byte[] { 1, 2, 3, 4, 5 }, ZhenKinds = new byte[] { 1, 2, 3, 6, 8 },
                FirstKinds = new byte[] { 1, 31, 3, 4, 5, 6 }, PaoDianMoney = 100, PaoDianSeconds = 10 } },
            // 40000102: 17-19 small and 21-25 big gold fish (24 悟空), 20 定屏 freezes, 26 粒子弹, 27 全屏炸弹 kills every
            // fish, 28 红色闪电 (drawn as its FishKindGroup1) and 29 黄金闪电 kill all of their part kind, 29 then starts rings.
            // The first fish include 29.
            { 40000102, new FishGameDef {
                GameID = 40000102, Seats = 6,
                Multiples = new int[] { 2, 2, 3, 4, 5, 6, 7, 8, 9, 10, 12, 15, 18, 20, 25, 30, 35, 40, 50, 40, 60, 80, 100, 120, 150, 60, 150, 40, 30 },
                SwimKinds = new byte[] { 1, 1, 1, 2, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 28, 29 },
                KillKindKind = 28, MoreKillKindKinds = new byte[] { 29 }, KillAllKinds = new byte[] { 27 }, FreezeKind = 20, RingKinds = new byte[] { 29 },
                Group1Kinds = new byte[] { 28, 29 },
                LineKinds = new byte[] { 1, 2, 3, 4, 5 }, ZhenKinds = new byte[] { 1, 2, 3, 6, 8 },
                FirstKinds = new byte[] { 1, 29, 3, 4, 5, 6 } } },
            // 42000106 (GameUIManager_42000106): prefabs for kinds 1-22; 19 the bomb that clears the screen, 21 海纳百川
            // kills all of its part kind, 22 大四喜 shows its part kind; 18/20 the bosses (big reward), 14-20 locked with W;
            // the competition (FishCompetition.cs). The first fish include 21.
            { 42000106, new FishGameDef {
                GameID = 42000106, Seats = 6,
                Multiples = Multiples(40, 60),
                SwimKinds = new byte[] { 1, 1, 1, 2, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22 },
                KillKindKind = 21, KillAllKinds = new byte[] { 19 }, Competition = true,
                Group1Kinds = new byte[] { 21, 22 },
                LineKinds = new byte[] { 1, 2, 3, 4, 5 }, ZhenKinds = new byte[] { 1, 2, 3, 6, 8 },
                FirstKinds = new byte[] { 1, 21, 3, 4, 5, 6 } } },
        };
    }
}
