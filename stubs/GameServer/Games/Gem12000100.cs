// Server stand-in: the table logic of game 12000100 (gem cascade: boards of three levels, clears, drills, treasure, pool).
using System;
using System.Collections.Generic;

namespace GameServer
{
    /// <summary>
    /// One player's gem table (the game seats one). Requests come on main 180 (150/1 and 180/1 ask for the scene).
    /// A drop (54) takes the stake (points × lines) and plays a board of the level (4×4, 5×5, 6×6): column queues
    /// fill it, groups of equal gems of at least level + 3 clear (paid by the client's score table × points × lines
    /// / 10), drills clear alone and count toward the level's meter; the board falls and refills until nothing
    /// clears. Win and stake go to the account at once. When the level's drills are complete the answer to the
    /// drop's 56 is the treasure (57), paid at once; 58 then opens the next level (after 3 comes 1 again).
    /// </summary>
    public class Gem12000100
    {
        public const uint GameID = 12000100;
        public const int PointsMaxTimes = 20;       //points run from the room base to base × 20
        public const int LinesMax = 5;
        public const byte Drill = 6;                //GameDefine_12000100.SpecialType.ST_CONTROLWND
        public const int QueueBytes = 240;          //Game_PlayInfo.bStone
        public const int StartPool = 100000;
        // Drills that empty a level's meter (40 px a drill on the 100 px meters of levels 1-2, 26 px on level 3).
        public static readonly int[] DrillsPerLevel = { 0, 3, 3, 4 };
        // Treasure values as multiples of the stake (points × lines).
        static readonly int[] RewardTimes = { 1, 1, 1, 2, 3 };
        // Gem types 1..5 by weight.
        static readonly int[] Weights = { 0, 30, 25, 20, 15, 10 };

        // GameUIManager_12000100.InitScoreTable: per level 11 group sizes (level + 3 .. level + 13) × 5 gem types.
        public static readonly int[,] ScoreTable =
        {
            { 2, 4, 5, 10, 20 }, { 4, 5, 10, 30, 50 }, { 5, 10, 20, 50, 100 }, { 8, 20, 40, 60, 500 },
            { 10, 30, 80, 100, 1000 }, { 20, 50, 160, 750, 2000 }, { 30, 100, 500, 1000, 5000 },
            { 50, 250, 1000, 10000, 20000 }, { 100, 500, 2000, 20000, 50000 }, { 200, 750, 5000, 50000, 60000 },
            { 400, 800, 6000, 60000, 80000 },
            { 2, 4, 5, 10, 20 }, { 4, 5, 10, 30, 50 }, { 5, 10, 20, 50, 100 }, { 8, 20, 40, 60, 500 },
            { 10, 30, 80, 100, 1000 }, { 20, 50, 160, 750, 2000 }, { 30, 100, 500, 1000, 5000 },
            { 50, 250, 1000, 10000, 20000 }, { 100, 500, 2000, 20000, 50000 }, { 200, 750, 5000, 50000, 80000 },
            { 450, 1000, 7000, 70000, 100000 },
            { 2, 4, 5, 10, 20 }, { 4, 5, 10, 30, 50 }, { 5, 10, 20, 50, 100 }, { 8, 20, 40, 60, 500 },
            { 10, 30, 80, 100, 1000 }, { 20, 50, 160, 750, 2000 }, { 30, 100, 500, 1000, 5000 },
            { 50, 250, 1000, 10000, 20000 }, { 100, 500, 2000, 20000, 50000 }, { 200, 750, 5000, 50000, 100000 },
            { 500, 1200, 8000, 80000, 100000 },
        };

        static readonly object poolLock = new object();
        static int pool = StartPool;
        // Level and drills kept by "keep and leave" (KeepStateExit 1), by user.
        static readonly Dictionary<int, int[]> kept = new Dictionary<int, int[]>();

        const uint Game = (uint)MainID_t.MDM_GR_GAME;

        readonly int userID;
        readonly Random random;
        public readonly int RoomBase;
        readonly int minMoney;

        /// <summary>
        /// (assistantID, body) on main 180 to the player.
        /// </summary>
        public Action<uint, byte[]> Send = (a, b) => { };
        /// <summary>
        /// The player's wallet in the account, and a change of it (the room hears of it).
        /// </summary>
        public Func<int> GetMoney = () => 0;
        public Action<int> ChangeMoney = d => { };
        /// <summary>
        /// The changes so far may be shown in the hall's wallet now (a drop has been shown, a level ends, the player
        /// leaves): the client's own labels count the drop while it plays, so the room hears of it only afterwards.
        /// </summary>
        public Action Settled = () => { };

        bool sceneSent;
        int points, lines = 1;
        int level = 1, drills;
        int visitWin;               //uGameCurWinPoint: this visit's points, never below 0
        bool treasureOpen;          //57 sent, 58 expected

        public Gem12000100(int userID, int roomBase, int minMoney, Random random)
        {
            this.userID = userID;
            this.random = random;
            this.minMoney = minMoney;
            RoomBase = roomBase > 0 ? roomBase : 100;
            points = RoomBase;
            lock (kept)
            {
                int[] k;
                if (kept.TryGetValue(userID, out k))
                {
                    level = k[0];
                    drills = k[1];
                }
            }
        }

        public int Level
        {
            get { return level; }
        }

        public static int Pool
        {
            get { lock (poolLock) return pool; }
        }

        /// <summary>
        /// A game message of the player (main 150 or 180).
        /// </summary>
        public void Handle(uint mainID, uint assistantID, byte[] body)
        {
            if (assistantID == 1 && (mainID == 150 || mainID == Game))
            {
                if (!sceneSent)
                {
                    sceneSent = true;
                    SendScene();
                }
                return;
            }
            if (mainID != Game)
            {
                return;
            }
            switch (assistantID)
            {
                case (uint)GameDefine_12000100.ASS_DZPK_MESSAGE.MSG_C2S_GAME_SET_BEILV:
                    SetBet(DataParse.BytesToStruct<GameDefine_12000100.SetGameDataInfo>(Fit<GameDefine_12000100.SetGameDataInfo>(body)));
                    break;
                case (uint)GameDefine_12000100.ASS_DZPK_MESSAGE.MSG_C2S_GAME_GET_DATA:
                    Drop();
                    break;
                case (uint)GameDefine_12000100.ASS_DZPK_MESSAGE.MSG_C2S_GAME_NOTE_DATA:
                    Shown();
                    break;
                case (uint)GameDefine_12000100.ASS_DZPK_MESSAGE.MSG_C2S_GAME_WELL_CLEAR:
                    NextLevel();
                    break;
                case (uint)GameDefine_12000100.ASS_DZPK_MESSAGE.MSG_C2S_GAME_QUIT_REQUEST:
                    Quit(DataParse.BytesToStruct<GameDefine_12000100.KeepStateExit>(Fit<GameDefine_12000100.KeepStateExit>(body)).bState);
                    break;
                case 72:
                    SendUpdate();
                    break;
            }
        }

        static byte[] Fit<T>(byte[] body)
        {
            byte[] b = new byte[DataParse.GetStructLength<T>()];
            if (body != null)
            {
                Array.Copy(body, b, Math.Min(b.Length, body.Length));
            }
            return b;
        }

        int Money
        {
            get { return GetMoney(); }
        }

        bool Pay(int delta)
        {
            if (GetMoney() + delta < 0)
            {
                return false;
            }
            ChangeMoney(delta);
            return true;
        }

        void SendScene()
        {
            GameDefine_12000100.GameStation_2 s = new GameDefine_12000100.GameStation_2();
            s.iRoomBase = RoomBase;
            s.uCurSelBeiLv = points;
            s.uCurSelNum = lines;
            s.uGameGuan = level;
            s.uCurZuanCount = drills;
            s.uGameRewardCount = Pool;
            s.iUserMoney = Money;
            s.uGameCurWinPoint = visitWin;
            s.uDuoBaoMinMony = minMoney;
            Send(2, DataParse.StructToBytes(s));
        }

        void SendUpdate()
        {
            GameDefine_12000100.GameUpdateInfo u = new GameDefine_12000100.GameUpdateInfo();
            u.uCurSelBeiLv = points;
            u.uCurSelNum = lines;
            u.uUserMoney = Money;
            u.uGameCurWinPoint = visitWin;
            Send(61, DataParse.StructToBytes(u));
        }

        /// <summary>
        /// 52: points a multiple of the base from base to base × 20, lines 1-5; otherwise the stored ones stay.
        /// </summary>
        void SetBet(GameDefine_12000100.SetGameDataInfo info)
        {
            if (info.GamePoint >= RoomBase && info.GamePoint <= RoomBase * PointsMaxTimes && info.GamePoint % RoomBase == 0
                && info.GameNum >= 1 && info.GameNum <= LinesMax)
            {
                points = info.GamePoint;
                lines = info.GameNum;
            }
            SendUpdate();
        }

        /// <summary>
        /// 54: one drop (55), or 60 when the wallet does not hold the stake.
        /// </summary>
        void Drop()
        {
            if (treasureOpen)
            {
                return;
            }
            int stake = points * lines;
            if (!Pay(-stake))
            {
                Log.Write("gem " + userID + " drop refused: money " + Money + " stake " + stake);
                Send(60, null);
                return;
            }
            lock (poolLock)
            {
                pool += Math.Max(1, stake / 100);
            }
            List<GameDefine_12000100.Game_StoneClearInfo> clears;
            byte[] stones;
            int found;
            int win = Play(level, points, lines, random, out stones, out clears, out found);
            drills += found;
            visitWin = Math.Max(0, visitWin - stake) + win;
            if (win > 0)
            {
                Pay(win);
            }
            GameDefine_12000100.Game_PlayInfo info = new GameDefine_12000100.Game_PlayInfo();
            info.nPond = Pool;
            info.uClearNum = clears.Count;
            info.iGameGuan = level;
            info.bStone = stones;
            List<byte> msg = new List<byte>(DataParse.StructToBytes(info));
            foreach (GameDefine_12000100.Game_StoneClearInfo c in clears)
            {
                msg.AddRange(DataParse.StructToBytes(c));
            }
            Log.Write("gem " + userID + " drop level " + level + " stake " + stake + " clears " + clears.Count + " win " + win + " drills " + drills + " money " + Money);
            Send(55, msg.ToArray());
        }

        /// <summary>
        /// The board of one drop. stones are the column queues as sent (slot col + k * width); clears the records
        /// in the order the client shows them (equal bIndex = one step); found the drills cleared. Returns the win.
        /// </summary>
        public static int Play(int level, int points, int lines, Random random, out byte[] stones,
            out List<GameDefine_12000100.Game_StoneClearInfo> clears, out int found)
        {
            int w = 3 + level;
            int depth = QueueBytes / w;
            byte[][] queue = new byte[w][];
            for (int c = 0; c < w; c++)
            {
                queue[c] = new byte[depth];
                for (int k = 0; k < depth; k++)
                {
                    queue[c][k] = DrawGem(random);
                }
            }
            // One drill a drop, somewhere on the first board.
            queue[random.Next(w)][random.Next(w)] = Drill;
            stones = new byte[QueueBytes];
            for (int c = 0; c < w; c++)
            {
                for (int k = 0; k < depth; k++)
                {
                    stones[c + k * w] = queue[c][k];
                }
            }

            // board[row, col], row 0 at the bottom; next[col] is the gem waiting above the column (row 6).
            byte[,] board = new byte[w, w];
            byte[] next = new byte[w];
            int[] used = new int[w];
            for (int c = 0; c < w; c++)
            {
                for (int r = 0; r < w; r++)
                {
                    board[r, c] = queue[c][used[c]++];
                }
                next[c] = queue[c][used[c]++];
            }

            clears = new List<GameDefine_12000100.Game_StoneClearInfo>();
            found = 0;
            int win = 0;
            int min = level + 3;
            for (byte step = 0; ; step++)
            {
                List<GameDefine_12000100.Game_StoneClearInfo> now = new List<GameDefine_12000100.Game_StoneClearInfo>();
                bool[,] gone = new bool[w, w];
                bool[,] seen = new bool[w, w];
                for (int r = 0; r < w; r++)
                {
                    for (int c = 0; c < w; c++)
                    {
                        if (board[r, c] == Drill)
                        {
                            gone[r, c] = true;
                            now.Add(Record(step, Drill, new List<int> { r * w + c }));
                        }
                        else if (!seen[r, c])
                        {
                            List<int> group = Group(board, w, r, c, seen);
                            if (group.Count >= min)
                            {
                                group.Sort();
                                foreach (int i in group)
                                {
                                    gone[i / w, i % w] = true;
                                }
                                now.Add(Record(step, board[r, c], group));
                            }
                        }
                    }
                }
                if (now.Count == 0)
                {
                    break;
                }
                // Every cleared cell takes one more gem from its column's queue; stop before a queue runs dry.
                bool fits = true;
                for (int c = 0; c < w; c++)
                {
                    int n = 0;
                    for (int r = 0; r < w; r++)
                    {
                        if (gone[r, c]) n++;
                    }
                    if (used[c] + n > depth) fits = false;
                }
                if (!fits)
                {
                    break;
                }
                foreach (GameDefine_12000100.Game_StoneClearInfo rec in now)
                {
                    if (rec.bStoneType == Drill)
                    {
                        found++;
                    }
                    else
                    {
                        win += Score(level, rec.bClearNum, rec.bStoneType) * points * lines / 10;
                    }
                    clears.Add(rec);
                }
                // The column falls; the waiting gem fills the lowest hole and the queue the waiting place.
                for (int c = 0; c < w; c++)
                {
                    List<byte> stay = new List<byte>();
                    for (int r = 0; r < w; r++)
                    {
                        if (!gone[r, c]) stay.Add(board[r, c]);
                    }
                    for (int r = 0; r < w; r++)
                    {
                        if (r < stay.Count)
                        {
                            board[r, c] = stay[r];
                        }
                        else
                        {
                            board[r, c] = next[c];
                            next[c] = queue[c][used[c]++];
                        }
                    }
                }
            }
            return win;
        }

        /// <summary>
        /// GameUIManager_12000100.GetClearGemSocre: groups above level + 13 pay as level + 13.
        /// </summary>
        public static int Score(int level, int count, int type)
        {
            int n = Math.Min(count, 13 + level);
            return ScoreTable[(level - 1) * 11 + n - (level + 3), type - 1];
        }

        static byte DrawGem(Random random)
        {
            int n = random.Next(100);
            for (int t = 1; t < Weights.Length; t++)
            {
                n -= Weights[t];
                if (n < 0)
                {
                    return (byte)t;
                }
            }
            return 1;
        }

        static List<int> Group(byte[,] board, int w, int r0, int c0, bool[,] seen)
        {
            byte type = board[r0, c0];
            List<int> group = new List<int>();
            Stack<int> open = new Stack<int>();
            seen[r0, c0] = true;
            open.Push(r0 * w + c0);
            while (open.Count > 0)
            {
                int i = open.Pop();
                group.Add(i);
                int r = i / w, c = i % w;
                int[] nr = { r - 1, r + 1, r, r };
                int[] nc = { c, c, c - 1, c + 1 };
                for (int k = 0; k < 4; k++)
                {
                    if (nr[k] >= 0 && nr[k] < w && nc[k] >= 0 && nc[k] < w && !seen[nr[k], nc[k]] && board[nr[k], nc[k]] == type)
                    {
                        seen[nr[k], nc[k]] = true;
                        open.Push(nr[k] * w + nc[k]);
                    }
                }
            }
            return group;
        }

        static GameDefine_12000100.Game_StoneClearInfo Record(byte step, byte type, List<int> cells)
        {
            GameDefine_12000100.Game_StoneClearInfo rec = new GameDefine_12000100.Game_StoneClearInfo();
            rec.bClearNum = (byte)cells.Count;
            rec.bStoneType = type;
            rec.bClearIndex = new byte[36];
            for (int i = 0; i < cells.Count && i < 36; i++)
            {
                rec.bClearIndex[i] = (byte)cells[i];
            }
            rec.bIndex = step;
            return rec;
        }

        /// <summary>
        /// 56: the drop has been shown. 61 with the money; then the treasure (57) when the level's drills are
        /// complete: one of five values (multiples of the stake) is drawn and paid.
        /// </summary>
        void Shown()
        {
            SendUpdate();
            if (treasureOpen || drills < DrillsPerLevel[level])
            {
                if (!treasureOpen)
                {
                    Settled();
                }
                return;
            }
            treasureOpen = true;
            GameDefine_12000100.RewardInfo r = new GameDefine_12000100.RewardInfo(0);
            int stake = points * lines;
            for (int i = 0; i < r.iRewardVal.Length; i++)
            {
                r.iRewardVal[i] = RewardTimes[i] * stake;
            }
            r.iRewardIndex = random.Next(r.iRewardVal.Length);
            r.bCanSend = 1;
            int reward = r.iRewardVal[r.iRewardIndex];
            Pay(reward);
            visitWin += reward;
            Log.Write("gem " + userID + " treasure level " + level + " reward " + reward + " money " + Money);
            Send(57, DataParse.StructToBytes(r));
        }

        /// <summary>
        /// 58: the treasure has been opened; the next level starts (after 3 comes 1) with an empty meter.
        /// </summary>
        void NextLevel()
        {
            if (!treasureOpen)
            {
                return;
            }
            treasureOpen = false;
            level = level % 3 + 1;
            drills = 0;
            SendUpdate();
            Send(62, null);
            Settled();
        }

        /// <summary>
        /// 63: leave keeping the level and its drills (1) or giving them up (0). The client sends it twice.
        /// </summary>
        void Quit(byte state)
        {
            if (state == 0)
            {
                treasureOpen = false;
                level = 1;
                drills = 0;
            }
            Leave();
        }

        /// <summary>
        /// Stand-up or a dropped link: the level and its drills are kept for the next visit (a treasure already paid
        /// but not opened counts as opened).
        /// </summary>
        public void Leave()
        {
            if (treasureOpen)
            {
                treasureOpen = false;
                level = level % 3 + 1;
                drills = 0;
            }
            lock (kept)
            {
                kept[userID] = new int[] { level, drills };
            }
            Settled();
        }
    }

    /// <summary>
    /// The module of 12000100's desks (one seat each): a Gem12000100 for the seated player. Money changes go to
    /// the account at once; the room hears of them when the table says they are settled.
    /// </summary>
    public class Table_12000100 : ITableGame
    {
        TableDesk desk;
        readonly Dictionary<int, Gem12000100> tables = new Dictionary<int, Gem12000100>();

        public void Start(TableDesk desk)
        {
            this.desk = desk;
        }

        public void UserSit(WUser user)
        {
            if (tables.ContainsKey(user.UserID))
            {
                return;
            }
            Gem12000100 t = new Gem12000100(user.UserID, desk.Room.Def.BasePoint, desk.Room.Def.LessMoney, TableRandom.New());
            int unreported = 0;
            t.Send = (ass, body) => desk.Send(user, (uint)MainID_t.MDM_GR_GAME, ass, body);
            t.GetMoney = () => user.Account.Money;
            t.ChangeMoney = d => { desk.W.ChangeMoney(user.Account, d, null); unreported += d; };
            t.Settled = () =>
            {
                if (unreported != 0)
                {
                    MSG_GR_R_UserPoint p = new MSG_GR_R_UserPoint();
                    p.dwUserID = user.UserID;
                    p.dwMoney = unreported;
                    unreported = 0;
                    desk.W.SendToRoom(desk.Room, (uint)MainID_t.MDM_GR_USER, (uint)AssistantID_t.ASS_GR_USERPOINT, 0, DataParse.StructToBytes(p));
                }
            };
            tables[user.UserID] = t;
        }

        public void UserUp(WUser user)
        {
            Gem12000100 t;
            if (tables.TryGetValue(user.UserID, out t))
            {
                t.Leave();
                tables.Remove(user.UserID);
            }
        }

        public void HandleMessage(WUser user, NetMessageHead head, byte[] body)
        {
            Gem12000100 t;
            if (tables.TryGetValue(user.UserID, out t))
            {
                t.Handle(head.dwMainID, head.dwAssistantID, body);
            }
        }
    }
}
