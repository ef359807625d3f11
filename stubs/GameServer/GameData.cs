// Server stand-in: the games, their rooms (rooms.txt), the level table and the VIP table.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GameServer
{
    public class GameDef
    {
        public uint GameID;
        public string Name;
    }

    /// <summary>
    /// One line of rooms.txt.
    /// </summary>
    public class RoomDef
    {
        public uint GameID;
        public int RoomID;
        public int Level;
        public uint DeskPeople;
        public uint DeskCount;
        public int LessMoney;
        public int MaxMoney;
        public int BasePoint;
        public uint Rules;
        public string Name;
    }

    public class GameData
    {
        /// <summary>
        /// The games the project has (jjgamelist_hot.xml / alljjgamelist_hot.xml).
        /// </summary>
        public readonly List<GameDef> Games = new List<GameDef>
        {
            new GameDef { GameID = 10905800, Name = "森林舞会" },
            new GameDef { GameID = 11000100, Name = "石头剪刀布" },
            new GameDef { GameID = 12000100, Name = "连环夺宝" },
            new GameDef { GameID = 12300100, Name = "九线拉霸" },
            new GameDef { GameID = 40000100, Name = "捕鱼一" },
            new GameDef { GameID = 40000102, Name = "捕鱼二" },
            new GameDef { GameID = 40000104, Name = "捕鱼三" },
            new GameDef { GameID = 40000108, Name = "捕鱼四" },
            new GameDef { GameID = 40000110, Name = "捕鱼五" },
            new GameDef { GameID = 40000112, Name = "捕鱼六" },
            new GameDef { GameID = 40000114, Name = "捕鱼七" },
            new GameDef { GameID = 40000118, Name = "捕鱼八" },
            new GameDef { GameID = 42000106, Name = "捕鱼九" },
            new GameDef { GameID = 42000116, Name = "捕鱼十" },
        };

        public readonly List<RoomDef> Rooms = new List<RoomDef>();

        //等级: iExpVal = experience needed to reach the level
        public readonly List<MSG_LEVEL_ITEM> Levels = new List<MSG_LEVEL_ITEM>();
        public readonly List<MSG_LEVEL_REWARDITEM> LevelRewards = new List<MSG_LEVEL_REWARDITEM>();
        public readonly List<MSG_LEVEL_RELATE_GRADE_ITEM> LevelGrades = new List<MSG_LEVEL_RELATE_GRADE_ITEM>();

        //VIP: 元宝 recharged to reach VIP level i
        public static readonly int[] VipRecharge = new int[] { 0, 10, 50, 100, 300, 500, 1000, 2000, 5000, 10000, 20000 };
        public const int DiamondTreasure = 100;        //钻石礼包花费元宝
        public const int DiamondRewardMoney = 150000;  //钻石礼包获得游戏币

        static readonly string[] GradeNames = new string[] { "新手", "熟手", "高手", "大师" };

        public GameData(ServerOptions options)
        {
            LoadRooms(options.RoomsPath);
            for (int level = 1; level <= 30; level++)
            {
                MSG_LEVEL_ITEM item = new MSG_LEVEL_ITEM();
                item.iLevel = level;
                item.iExpVal = 100 * (level - 1) * level;
                Levels.Add(item);
                if (level > 1)
                {
                    MSG_LEVEL_REWARDITEM reward = new MSG_LEVEL_REWARDITEM();
                    reward.iLevel = level;
                    reward.iRewardType = 1;
                    reward.iRewardCount = level * 1000;
                    LevelRewards.Add(reward);
                }
            }
            for (int i = 0; i < GradeNames.Length; i++)
            {
                MSG_LEVEL_RELATE_GRADE_ITEM grade = new MSG_LEVEL_RELATE_GRADE_ITEM();
                grade.iGrade = i + 1;
                grade.iMinLevel = i * 8 + 1;
                grade.iMaxLevel = i == GradeNames.Length - 1 ? 30 : (i + 1) * 8;
                grade.szGradeName = Fixed(GradeNames[i], 32);
                LevelGrades.Add(grade);
            }
        }

        void LoadRooms(string path)
        {
            if (!File.Exists(path))
            {
                Log.Write("no room table " + path);
                return;
            }
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string[] f = line.Split(new char[] { ' ', '\t' }, 10, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length < 10)
                {
                    Log.Write("rooms.txt: bad line " + line);
                    continue;
                }
                RoomDef r = new RoomDef();
                r.GameID = uint.Parse(f[0]);
                r.RoomID = int.Parse(f[1]);
                r.Level = int.Parse(f[2]);
                r.DeskPeople = uint.Parse(f[3]);
                r.DeskCount = uint.Parse(f[4]);
                r.LessMoney = int.Parse(f[5]);
                r.MaxMoney = int.Parse(f[6]);
                r.BasePoint = int.Parse(f[7]);
                r.Rules = ParseRules(f[8]);
                r.Name = f[9].Trim();
                Rooms.Add(r);
            }
        }

        static uint ParseRules(string text)
        {
            uint rules = 0;
            foreach (string name in text.Split('|'))
            {
                switch (name)
                {
                    case "MATCH_REG": rules |= 0x00000001; break;
                    case "VIP_ROOM": rules |= 0x00000002; break;
                    case "PK_ROOM": rules |= 0x00000004; break;
                    case "UNITY3D": rules |= 0x00000008; break;
                    case "AUTO_SIT_DESK": rules |= 0x00000010; break;
                    case "QUEUE_GAME": rules |= 0x00000020; break;
                    case "EXPERCISE_ROOM": rules |= 0x00000040; break;
                    case "-": break;
                    default: throw new FormatException("rooms.txt: unknown room rule " + name);
                }
            }
            return rules;
        }

        public GameDef FindGame(uint gameID)
        {
            foreach (GameDef g in Games)
            {
                if (g.GameID == gameID)
                {
                    return g;
                }
            }
            return null;
        }

        public List<RoomDef> RoomsOf(uint gameID)
        {
            List<RoomDef> list = new List<RoomDef>();
            foreach (RoomDef r in Rooms)
            {
                if (r.GameID == gameID)
                {
                    list.Add(r);
                }
            }
            return list;
        }

        public int LevelOf(int experience)
        {
            int level = 1;
            foreach (MSG_LEVEL_ITEM item in Levels)
            {
                if (experience >= item.iExpVal)
                {
                    level = item.iLevel;
                }
            }
            return level;
        }

        /// <summary>
        /// Experience needed for the next level (the last level's value at the top).
        /// </summary>
        public int MaxExpOf(int level)
        {
            foreach (MSG_LEVEL_ITEM item in Levels)
            {
                if (item.iLevel == level + 1)
                {
                    return item.iExpVal;
                }
            }
            return Levels[Levels.Count - 1].iExpVal;
        }

        public string GradeNameOf(int level)
        {
            foreach (MSG_LEVEL_RELATE_GRADE_ITEM g in LevelGrades)
            {
                if (level >= g.iMinLevel && level <= g.iMaxLevel)
                {
                    return Text(g.szGradeName);
                }
            }
            return string.Empty;
        }

        public static int VipLevelOf(int recharge)
        {
            int level = 0;
            for (int i = 0; i < VipRecharge.Length; i++)
            {
                if (recharge >= VipRecharge[i])
                {
                    level = i;
                }
            }
            return level;
        }

        /// <summary>
        /// UTF-8 text in a fixed byte array (as CommonManager.StringToByteArray).
        /// </summary>
        public static byte[] Fixed(string text, int length)
        {
            byte[] result = new byte[length];
            byte[] b = Encoding.UTF8.GetBytes(text ?? string.Empty);
            Array.Copy(b, result, Math.Min(b.Length, length));
            return result;
        }

        /// <summary>
        /// Fixed byte array back to text, up to the first zero.
        /// </summary>
        public static string Text(byte[] bytes)
        {
            if (bytes == null)
            {
                return string.Empty;
            }
            int n = Array.IndexOf(bytes, (byte)0);
            if (n < 0)
            {
                n = bytes.Length;
            }
            return Encoding.UTF8.GetString(bytes, 0, n).Trim();
        }
    }
}
