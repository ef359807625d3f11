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
            // 24-26 全金屏 group fish (26 has no prefab), 27 大四喜.
            { 40000108, new FishGameDef {
                GameID = 40000108, Seats = 6,
                Multiples = Multiples(60, 80, 40, 60, 80, 100, 120),
                SwimKinds = new byte[] { 1, 1, 1, 2, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 27 },
                BombKinds = new byte[] { 21, 22 }, KillKindKind = 23,
                Group1Kinds = new byte[] { 23, 24, 25, 27 }, Group2Kinds = new byte[] { 24, 25 },
                LineKinds = new byte[] { 1, 2, 3, 4, 5 }, ZhenKinds = new byte[] { 1, 2, 3, 6, 8 } } },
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
        };
    }
}
