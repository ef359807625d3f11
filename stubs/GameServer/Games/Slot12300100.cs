// Server stand-in: the table logic of game 12300100 (9-line slot with the dice gamble and the Mary bonus ring).
using System;
using System.Collections.Generic;
using Game_12300100;

namespace GameServer
{
    /// <summary>
    /// The random numbers of a new table: seeded from GAMESERVER_SEED when it is set (repeatable runs), else fresh.
    /// </summary>
    public static class TableRandom
    {
        public static Random New()
        {
            int seed;
            return int.TryParse(Environment.GetEnvironmentVariable("GAMESERVER_SEED"), out seed) ? new Random(seed) : new Random();
        }
    }

    /// <summary>
    /// One player's slot table (the game seats one). Requests come on main 180 (150/1 and 180/1 ask for the scene);
    /// every answer goes on 180 with an ASS_GAME_TYPE. Money lives in the account: the stake is taken at the spin,
    /// a win stays pending (open to the gamble) until it is collected, gambled away or the player leaves.
    /// Money convention of CMD_S_PlayGame_Result: the client takes the stake off nPlayerMoney itself when the win
    /// is above 0, so the wallet before the stake goes out with a win and the wallet after it without.
    /// </summary>
    public class Slot12300100
    {
        public const uint GameID = 12300100;
        public const int Lines = 9;
        public const byte Wild = 9;             //stands for any icon on a line
        public const byte BonusIcon = 8;        //3 or more anywhere, with a win, open the Mary ring
        public const int BetMaxTimes = 100;     //bet limits per line: room base .. base * BetMaxTimes
        public const int HeTimes = 5;           //a right 和 (sum 7) pays the score × 5; 大 / 小 pay × 2
        public const int ItemMultiply = 2;      //Mary: the landing icon among the four pays total bet × 2 per match
        public const int SameIconMultiply = 20; //Mary: four equal centre icons pay total bet × 20
        public const int HistoryCount = 10;

        const uint Game = (uint)MainID_t.MDM_GR_GAME;

        // Icon weights of a cell (icons 1..9) and line pays per bet for 3, 4, 5 in a row.
        static readonly int[] Weights = { 0, 16, 15, 14, 13, 12, 10, 8, 7, 5 };
        static readonly int[,] Pays =
        {
            { 0, 0, 0 },
            { 5, 15, 30 }, { 8, 20, 45 }, { 10, 25, 60 }, { 15, 30, 90 }, { 18, 45, 120 },
            { 25, 60, 180 }, { 30, 90, 300 }, { 45, 150, 450 }, { 75, 300, 1500 },
        };

        readonly int userID;
        readonly Random random;
        public readonly int BetMin, BetMax;

        /// <summary>
        /// (assistantID, body) on main 180 to the player.
        /// </summary>
        public Action<uint, byte[]> Send = (a, b) => { };
        /// <summary>
        /// The player's wallet in the account, and a change of it (the room hears of it).
        /// </summary>
        public Func<int> GetMoney = () => 0;
        public Action<int> ChangeMoney = d => { };

        bool sceneSent;
        int lineCount = Lines;
        int betPerLine;
        int pendingWin;             //main-game win not yet collected
        bool bonusDue;              //the last spin opened the Mary ring (180/155 expected)
        bool inBonus;
        int bonusRemain, bonusWin, bonusPosition;
        byte[] ring = new byte[24];
        bool inGamble;
        int gambleScore;            //score at stake in the gamble
        readonly List<byte> history = new List<byte>();
        byte[] lastGrid = new byte[15];

        public Slot12300100(int userID, int roomBase, Random random)
        {
            this.userID = userID;
            this.random = random;
            BetMin = Math.Max(1, roomBase);
            BetMax = BetMin * BetMaxTimes;
            betPerLine = BetMin;
            for (int i = 0; i < lastGrid.Length; i++)
            {
                lastGrid[i] = (byte)(i % 9 + 1);
            }
        }

        public int PendingWin
        {
            get { return pendingWin; }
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
                case 151: Spin(DataParse.BytesToStruct<CMD_C_Player_PlayGame>(Fit<CMD_C_Player_PlayGame>(body))); break;
                case 152: Collect(); break;
                case 153: IntoGamble(DataParse.BytesToStruct<CMD_C_Into_Gamble>(Fit<CMD_C_Into_Gamble>(body)).byGambleType); break;
                case 154: PlayGamble(DataParse.BytesToStruct<CMD_C_Play_Gamble>(Fit<CMD_C_Play_Gamble>(body)).byPlayerChoose); break;
                case 155: IntoBonus(); break;
                case 156: BonusStep(); break;
                case 157: BonusFinish(); break;
                case 158: Leave(); break;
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
            GameStation_Play s = new GameStation_Play();
            s.byGameStation = (byte)GameState.GAMESTATION_PLAY;
            s.bySubGameStation = (byte)SubState.Play;
            s.nBetLineCount = lineCount;
            s.nPlayerMoney = Money;
            s.nWinScore = 0;
            s.byGameResult = (byte[])lastGrid.Clone();
            s.nBetMinLimit = BetMin;
            s.nBetMaxLimit = BetMax;
            Send((uint)ASS_GAME_TYPE.SUB_S_GAME_SCENE, DataParse.StructToBytes(s));
        }

        /// <summary>
        /// 151: lines 1-9, bet within the limits and on hand; a pending win is collected first.
        /// An unplayable spin is answered with the score message, which puts the client back to its buttons.
        /// </summary>
        void Spin(CMD_C_Player_PlayGame req)
        {
            if (inBonus || bonusDue || inGamble)
            {
                return;
            }
            SettlePending();
            int stake = req.nLineCount * req.nPlayerBet;
            if (req.nLineCount < 1 || req.nLineCount > Lines || req.nPlayerBet < BetMin || req.nPlayerBet > BetMax || !Pay(-stake))
            {
                SendScore(0);
                return;
            }
            lineCount = req.nLineCount;
            betPerLine = req.nPlayerBet;

            CMD_S_PlayGame_Result r = new CMD_S_PlayGame_Result();
            r.byGameResult = new byte[15];
            for (int i = 0; i < 15; i++)
            {
                r.byGameResult[i] = DrawIcon();
            }
            r.byWinLine = new byte[Lines];
            r.byLineData = new byte[Lines * 5];
            r.nLineWinScore = new int[Lines];
            int win = Evaluate(r.byGameResult, lineCount, betPerLine, r.byWinLine, r.byLineData, r.nLineWinScore);
            int bonusIcons = 0;
            foreach (byte b in r.byGameResult)
            {
                if (b == BonusIcon)
                {
                    bonusIcons++;
                }
            }
            bonusDue = win > 0 && bonusIcons >= 3;
            bonusRemain = bonusDue ? bonusIcons - 2 : 0;
            pendingWin = win;
            lastGrid = (byte[])r.byGameResult.Clone();
            r.nTotalWinScore = win;
            r.nPlayerBet = betPerLine;
            r.nLineCount = lineCount;
            r.nPlayerMoney = win > 0 ? Money + stake : Money;
            r.byGameSubStatus = (byte)(bonusDue ? SubState.Bonus : SubState.Play);
            Log.Write("slot " + userID + " spin lines " + lineCount + " bet " + betPerLine + " win " + win + (bonusDue ? " bonus " + bonusRemain : "") + " money " + Money);
            Send((uint)ASS_GAME_TYPE.CMD_S_PLAYGAME_RESULT, DataParse.StructToBytes(r));
        }

        byte DrawIcon()
        {
            int total = 0;
            for (int i = 1; i < Weights.Length; i++)
            {
                total += Weights[i];
            }
            int n = random.Next(total);
            for (int i = 1; i < Weights.Length; i++)
            {
                n -= Weights[i];
                if (n < 0)
                {
                    return (byte)i;
                }
            }
            return 1;
        }

        /// <summary>
        /// The first lineCount pay lines (LineDefine_12300100.LineRows) over a row-major grid: a run of 3 or more
        /// from the left of one icon, the wild standing for any (a run of wilds alone pays as wilds).
        /// Marks byWinLine / byLineData (line * 5 + col) and nLineWinScore; returns the total win.
        /// </summary>
        public static int Evaluate(byte[] grid, int lineCount, int bet, byte[] winLine, byte[] lineData, int[] lineWin)
        {
            int total = 0;
            for (int line = 0; line < lineCount && line < Lines; line++)
            {
                byte[] rows = LineDefine_12300100.LineRows[line];
                byte icon = Wild;
                int run = 0;
                for (int col = 0; col < 5; col++)
                {
                    byte c = grid[rows[col] * 5 + col];
                    if (c != Wild)
                    {
                        if (icon == Wild)
                        {
                            icon = c;
                        }
                        else if (c != icon)
                        {
                            break;
                        }
                    }
                    run++;
                }
                if (run < 3)
                {
                    continue;
                }
                int score = Pays[icon, run - 3] * bet;
                winLine[line] = 1;
                for (int col = 0; col < run; col++)
                {
                    lineData[line * 5 + col] = 1;
                }
                lineWin[line] = score;
                total += score;
            }
            return total;
        }

        /// <summary>
        /// 152: the pending win goes into the wallet.
        /// </summary>
        void Collect()
        {
            if (inBonus || bonusDue || inGamble)
            {
                return;
            }
            int win = pendingWin;
            SettlePending();
            SendScore(win);
        }

        void SendScore(int win)
        {
            CMD_S_GameScore_Result r = new CMD_S_GameScore_Result();
            r.nGameScore = win;
            r.nPlayerMoney = Money;
            r.nBetLimitMin = BetMin;
            r.nBetLimitMax = BetMax;
            r.nProfit = win;
            Send((uint)ASS_GAME_TYPE.CMD_S_GAMESCORE_RESULT, DataParse.StructToBytes(r));
        }

        void SettlePending()
        {
            int win = pendingWin + gambleScore + bonusWin;
            pendingWin = 0;
            gambleScore = 0;
            bonusWin = 0;
            if (win > 0)
            {
                Pay(win);
            }
        }

        /// <summary>
        /// 153: type 1 stakes the win × 2 (the other half from the wallet), 2 the win, 3 half of it (the other half
        /// is collected at once). The client offers a rate only while the wallet holds win × rate; so does this.
        /// </summary>
        void IntoGamble(byte type)
        {
            if (pendingWin <= 0 || inBonus || bonusDue || inGamble || type < 1 || type > 3)
            {
                return;
            }
            int win = pendingWin;
            int need = type == 1 ? win * 2 : type == 2 ? win : win / 2;
            if (Money < need)
            {
                return;
            }
            if (type == 1)
            {
                Pay(-win);
                gambleScore = win * 2;
            }
            else if (type == 2)
            {
                gambleScore = win;
            }
            else
            {
                gambleScore = win / 2;
                Pay(win - gambleScore);
            }
            pendingWin = 0;
            inGamble = true;
            CMD_S_Into_Gamble r = new CMD_S_Into_Gamble();
            r.nPlayerBet = gambleScore;
            r.byHistory = History();
            Send((uint)ASS_GAME_TYPE.CMD_S_INTO_GAMBLE, DataParse.StructToBytes(r));
        }

        /// <summary>
        /// 154: 1 大 / 2 和 / 3 小 on two dice (sum 8-12 大, 7 和, 2-6 小); a right guess doubles the score (和 × 5),
        /// a wrong one loses it. 5 ends the gamble and collects the score.
        /// </summary>
        void PlayGamble(byte choose)
        {
            if (!inGamble)
            {
                return;
            }
            if (choose == 5)
            {
                inGamble = false;
                SettlePending();
                CMD_S_Gamble_Finish f = new CMD_S_Gamble_Finish();
                f.nPlayerMoney = Money;
                f.nPlayerLineCount = lineCount;
                f.nPlayerBetPerLine = betPerLine;
                Send((uint)ASS_GAME_TYPE.CMD_S_GAMBLE_FINISH, DataParse.StructToBytes(f));
                return;
            }
            if (choose < 1 || choose > 3 || gambleScore <= 0)
            {
                return;
            }
            int p1 = random.Next(1, 7);
            int p2 = random.Next(1, 7);
            int sum = p1 + p2;
            byte result = (byte)(sum >= 8 ? EBetValue.BetDa : sum == 7 ? EBetValue.BetHe : EBetValue.BetXiao);
            history.Add(result);
            if (history.Count > HistoryCount)
            {
                history.RemoveAt(0);
            }
            int before = gambleScore;
            gambleScore = choose == result ? gambleScore * (result == (byte)EBetValue.BetHe ? HeTimes : 2) : 0;
            Log.Write("slot " + userID + " gamble " + before + " choose " + choose + " dice " + p1 + "+" + p2 + " score " + gambleScore);
            CMD_S_Gamble_Result r = new CMD_S_Gamble_Result();
            r.nPoint1 = p1;
            r.nPoint2 = p2;
            r.byResultType = result;
            r.byPlayerChooseType = choose;
            r.nPlayerBet = gambleScore;
            r.byHistory = History();
            Send((uint)ASS_GAME_TYPE.CMD_S_GAMBLE_RESULT, DataParse.StructToBytes(r));
        }

        /// <summary>
        /// Oldest first, padded with 0 (the client shows the newest first and skips the 0s).
        /// </summary>
        byte[] History()
        {
            byte[] h = new byte[HistoryCount];
            history.CopyTo(h, 0);
            return h;
        }

        /// <summary>
        /// 155: the ring of 24 (the four corners empty, 255) and its multiples; the steps follow on 156.
        /// </summary>
        void IntoBonus()
        {
            if (!bonusDue)
            {
                return;
            }
            bonusDue = false;
            inBonus = true;
            bonusWin = 0;
            bonusPosition = 0;
            for (int i = 0; i < ring.Length; i++)
            {
                ring[i] = i % 6 == 0 ? (byte)255 : (byte)random.Next(1, 9);
            }
            CMD_S_Into_Bonus r = new CMD_S_Into_Bonus();
            r.nPlayerMoney = Money;
            r.nPlayerMainGameWin = pendingWin;
            r.nPlayerTotalBet = lineCount * betPerLine;
            r.nRemianCount = bonusRemain;
            r.byPositionItem = (byte[])ring.Clone();
            r.nItemMultiply = ItemMultiply;
            r.nSameIconMultiply = SameIconMultiply;
            Send((uint)ASS_GAME_TYPE.CMD_S_INTO_BONUS, DataParse.StructToBytes(r));
        }

        /// <summary>
        /// 156: the light lands on an icon of the ring; four centre icons are drawn. Each centre icon equal to the
        /// landing one pays total bet × ItemMultiply; four equal ones pay total bet × SameIconMultiply.
        /// </summary>
        void BonusStep()
        {
            if (!inBonus || bonusRemain <= 0)
            {
                return;
            }
            List<int> icons = new List<int>();
            for (int i = 0; i < ring.Length; i++)
            {
                if (ring[i] != 255)
                {
                    icons.Add(i);
                }
            }
            int pos = icons[random.Next(icons.Count)];
            byte landing = ring[pos];
            byte[] four = new byte[4];
            int matches = 0;
            for (int i = 0; i < 4; i++)
            {
                four[i] = (byte)random.Next(1, 9);
                if (four[i] == landing)
                {
                    matches++;
                }
            }
            bool same = four[0] == four[1] && four[1] == four[2] && four[2] == four[3];
            int totalBet = lineCount * betPerLine;
            CMD_S_Bonus_Result r = new CMD_S_Bonus_Result();
            r.nOldPosition = bonusPosition;
            r.nNewPosition = pos;
            r.nBonusItemRate = matches * ItemMultiply;
            r.nFourItemRate = same ? SameIconMultiply : 0;
            r.byFourItemData = four;
            bonusWin += totalBet * (r.nBonusItemRate + r.nFourItemRate);
            bonusRemain--;
            bonusPosition = pos;
            r.nRemianCount = bonusRemain;
            r.nPlayerMoney = Money;
            r.nPlayerBonusTotalWin = bonusWin;
            r.nPlayerTotalBet = totalBet;
            Log.Write("slot " + userID + " bonus at " + pos + " icon " + landing + " four " + string.Join(",", four) + " total " + bonusWin + " remain " + bonusRemain);
            Send((uint)ASS_GAME_TYPE.CMD_S_BONUS_RESULT, DataParse.StructToBytes(r));
        }

        /// <summary>
        /// 157: the bonus win goes into the wallet; the main win stays open to the gamble or collect.
        /// </summary>
        void BonusFinish()
        {
            if (!inBonus)
            {
                return;
            }
            inBonus = false;
            bonusRemain = 0;
            if (bonusWin > 0)
            {
                Pay(bonusWin);
            }
            bonusWin = 0;
            CMD_S_Bonus_Finish r = new CMD_S_Bonus_Finish();
            r.nPlayerMoney = Money;
            r.nPlayerMainGameWin = pendingWin;
            r.nPlayerLineCount = lineCount;
            r.nPlayerBetPerLine = betPerLine;
            Send((uint)ASS_GAME_TYPE.CMD_S_BONUS_FINISH, DataParse.StructToBytes(r));
        }

        /// <summary>
        /// 158, stand-up or a dropped link: whatever is pending (main win, gamble score, bonus win) is paid; the
        /// remaining bonus steps are forfeited.
        /// </summary>
        public void Leave()
        {
            int paid = pendingWin + gambleScore + bonusWin;
            SettlePending();
            bonusDue = false;
            inBonus = false;
            inGamble = false;
            bonusRemain = 0;
            if (paid > 0)
            {
                Log.Write("slot " + userID + " leave pays " + paid + " money " + Money);
            }
        }

        /// <summary>
        /// GameManager_12300100.EGameState (nested in the client's manager, which carries UnityEngine).
        /// </summary>
        enum SubState : byte
        {
            Play = 1,
            Bonus = 2,
            Gamble = 3,
        }
    }

    /// <summary>
    /// The module of 12300100's desks (one seat each): a Slot12300100 for the seated player; its money changes go
    /// to the account and the room.
    /// </summary>
    public class Table_12300100 : ITableGame
    {
        TableDesk desk;
        readonly Dictionary<int, Slot12300100> tables = new Dictionary<int, Slot12300100>();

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
            Slot12300100 t = new Slot12300100(user.UserID, desk.Room.Def.BasePoint, TableRandom.New());
            t.Send = (ass, body) => desk.Send(user, (uint)MainID_t.MDM_GR_GAME, ass, body);
            t.GetMoney = () => user.Account.Money;
            t.ChangeMoney = d => desk.ChangeMoney(user.Account, d);
            tables[user.UserID] = t;
        }

        public void UserUp(WUser user)
        {
            Slot12300100 t;
            if (tables.TryGetValue(user.UserID, out t))
            {
                t.Leave();
                tables.Remove(user.UserID);
            }
        }

        public void HandleMessage(WUser user, NetMessageHead head, byte[] body)
        {
            Slot12300100 t;
            if (tables.TryGetValue(user.UserID, out t))
            {
                t.Handle(head.dwMainID, head.dwAssistantID, body);
            }
        }
    }
}
