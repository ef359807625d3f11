// Server stand-in: table logic of game 10905800 (animal and colour roulette), timed rounds per desk.
using System;
using System.Collections.Generic;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// Rounds run while anyone sits at the desk: betting (20) → draw (21) → settlement (22) → betting ...
    /// Each round has a fresh plate layout and multipliers. Bets are checked against the wallet and the limits and
    /// are taken from the wallet at settlement together with the payout (the client shows wallet minus bets until
    /// then). A repeat (UserContinueBetReq) sets the seat's bets to the ones sent. The draw is picked here with
    /// weights 1/multiplier; specials: 大三元 (every colour of the animal), 大四喜 (every animal of the colour),
    /// or a multiplier (闲鱼翻倍) on the exact zone.
    /// </summary>
    public class Table_10905800 : ITableGame
    {
        public static int BetMs = 9000;
        public static int DrawMs = 4000;
        public static int AccountsMs = 2000;
        public const int ZoneLimit = 1000000;       //a seat's bet on one zone, times the room's base point
        public const int TableLimit = 10000000;     //the desk's bet on one zone, times the room's base point
        const int Zones = GameConfig_10905800.BET_ZONE_COUNT;
        const uint Main = (uint)MainID_t.MDM_GR_GAME;

        static readonly int[] AnimalBase = { 40, 20, 10, 5 };      //Lion, Panda, Monkey, Rabbit
        static readonly int[] ColourExtra = { 6, 3, 0 };           //Red, Green, Yellow
        static readonly int[] ZxhBase = { 2, 8, 2 };               //庄 和 闲
        static readonly int[] ChipUnits = { 1, 10, 100, 1000, 5000, 10000 };

        readonly Random random = new Random();
        TableDesk desk;
        Timer timer;
        byte station;                       //0 idle, else 20/21/22
        DateTime phaseEnd;
        int point = 1;
        byte[] bases = new byte[Zones];
        byte[] colours = new byte[24];
        byte[] animals = new byte[24];
        int[] chips = new int[GameConfig_10905800.CHIP_COUNT];
        readonly Dictionary<int, long[]> bets = new Dictionary<int, long[]>();     //user ID → bet per zone
        readonly Dictionary<int, Account> bettors = new Dictionary<int, Account>();
        OpenPrise prize;
        readonly Dictionary<int, GameAccounts> results = new Dictionary<int, GameAccounts>();
        readonly List<RecordIterm> records = new List<RecordIterm>();
        readonly int[] prizeCount = new int[12];
        int gameCount;

        public void Start(TableDesk desk)
        {
            this.desk = desk;
            point = Math.Max(1, desk.Room.Def.BasePoint);
            for (int i = 0; i < chips.Length; i++)
            {
                chips[i] = ChipUnits[i] * point;
            }
            NewLayout();
            timer = new Timer(Tick);
        }

        public void UserSit(WUser user)
        {
            if (station == 0)
            {
                BeginBetting();
            }
        }

        public void UserUp(WUser user)
        {
            //bets placed during betting are given back; after that they stay in the round and are settled
            if (station == GameConfig_10905800.GS_WAIT_BET && bets.ContainsKey(user.UserID))
            {
                bets.Remove(user.UserID);
                bettors.Remove(user.UserID);
                UserChangeBet snap = Change(user, 0, -1, 0);
                snap.MyBet = new long[Zones];
                desk.SendDesk(Main, (uint)GameMessageAssID.NotifyBetInfo_ASSID, DataParse.StructToBytes(snap));
                SendUsersBet();
            }
        }

        public void HandleMessage(WUser user, NetMessageHead head, byte[] body)
        {
            if (head.dwMainID == (uint)GameMessageMainID.MainID_GameInfo && head.dwAssistantID == (uint)GameMessageAssID.GameStationReq_ASSID)
            {
                SendStation(user);
            }
            else if (head.dwMainID == Main && head.dwAssistantID == GameConfig_10905800.ASS_GM_USER_BET)
            {
                Bet(user, DataParse.BytesToStruct<UserBetReq>(body));
            }
            else if (head.dwMainID == Main && head.dwAssistantID == GameConfig_10905800.ASS_GM_CONTINUE_BET)
            {
                Repeat(user, DataParse.BytesToStruct<UserContinueBetReq>(body));
            }
            else if (head.dwMainID == Main && head.dwAssistantID == GameConfig_10905800.ASS_GM_CANCEL_BET)
            {
                Cancel(user);
            }
            //PrizeRelValueReq (the GM/"super" data) gets no answer: no user here is a GM
        }

        //---------------- rounds ----------------

        void Tick(object state)
        {
            lock (desk.Lock)
            {
                if (station == GameConfig_10905800.GS_WAIT_BET)
                {
                    Draw();
                }
                else if (station == GameConfig_10905800.GS_WAIT_PRISE)
                {
                    Settle();
                }
                else if (station == GameConfig_10905800.GS_WAIT_ACCOUNTS)
                {
                    if (desk.UserCount > 0)
                    {
                        BeginBetting();
                    }
                    else
                    {
                        station = 0;
                    }
                }
            }
        }

        void Next(byte newStation, int ms)
        {
            station = newStation;
            phaseEnd = DateTime.UtcNow.AddMilliseconds(ms);
            timer.Change(ms, Timeout.Infinite);
        }

        int LeaveMs
        {
            get { return Math.Max(0, (int)(phaseEnd - DateTime.UtcNow).TotalMilliseconds); }
        }

        void NewLayout()
        {
            for (int a = 0; a < 4; a++)
            {
                for (int c = 0; c < 3; c++)
                {
                    bases[a * 3 + c] = (byte)(AnimalBase[a] + ColourExtra[c] * (a + 1) / 2 + random.Next(0, 3));
                }
            }
            for (int k = 0; k < 3; k++)
            {
                bases[12 + k] = (byte)ZxhBase[k];
            }
            //every animal and every colour at least once
            for (int i = 0; i < 24; i++)
            {
                animals[i] = (byte)(i < 4 ? i : random.Next(0, 4));
                colours[i] = (byte)(i < 3 ? i : random.Next(0, 3));
            }
            Shuffle(animals);
            Shuffle(colours);
        }

        void Shuffle(byte[] list)
        {
            for (int i = list.Length - 1; i > 0; i--)
            {
                int j = random.Next(0, i + 1);
                byte t = list[i];
                list[i] = list[j];
                list[j] = t;
            }
        }

        void BeginBetting()
        {
            NewLayout();
            bets.Clear();
            bettors.Clear();
            results.Clear();
            Next(GameConfig_10905800.GS_WAIT_BET, BetMs);
            NoteUserBet note = new NoteUserBet();
            note.bStation = station;
            note.nLeave = BetMs;
            note.Base = bases;
            note.Chips = chips;
            note.byColor = colours;
            note.byAnimal = animals;
            desk.SendDesk(Main, (uint)GameMessageAssID.NotyfyUserBet_ASSID, DataParse.StructToBytes(note));
        }

        int Pick(int[] weights)
        {
            int total = 0;
            foreach (int w in weights)
            {
                total += w;
            }
            int r = random.Next(0, total);
            for (int i = 0; i < weights.Length; i++)
            {
                r -= weights[i];
                if (r < 0)
                {
                    return i;
                }
            }
            return weights.Length - 1;
        }

        int PlateOf(byte[] layout, int value)
        {
            List<int> found = new List<int>();
            for (int i = 0; i < layout.Length; i++)
            {
                if (layout[i] == value)
                {
                    found.Add(i);
                }
            }
            return found[random.Next(0, found.Count)];
        }

        void Draw()
        {
            int[] w = new int[12];
            for (int i = 0; i < 12; i++)
            {
                w[i] = 100000 / Math.Max(1, (int)bases[i]);
            }
            int zone = Pick(w);
            int a = zone / 3;
            int c = zone % 3;
            int zxh = Pick(new int[] { 100000 / bases[12], 100000 / bases[13], 100000 / bases[14] });
            prize = new OpenPrise();
            prize.bStation = GameConfig_10905800.GS_WAIT_PRISE;
            prize.iLeaveTime = DrawMs;
            prize.chPriseIndex = (byte)zone;
            prize.chZXHIndex = (byte)zxh;
            prize.chAnimalIndex = (byte)PlateOf(animals, a);
            prize.chColorIndex = (byte)PlateOf(colours, c);
            prize.nChunYuBase = 1;
            prize.nAnimalLight = -1;
            prize.nColorLight = -1;
            int special = random.Next(0, 100);
            if (special < 5)
            {
                prize.nAnimalLight = a;         //大三元
            }
            else if (special < 10)
            {
                prize.nColorLight = c;          //大四喜
            }
            else if (special < 20)
            {
                prize.nChunYuBase = random.Next(2, 4);
            }
            Next(GameConfig_10905800.GS_WAIT_PRISE, DrawMs);
            desk.SendDesk(Main, (uint)GameMessageAssID.OpenPrise_ASSID, DataParse.StructToBytes(prize));
            Log.Write("10905800 desk " + desk.DeskNo + " draw: zone " + zone + " zxh " + zxh + " x" + prize.nChunYuBase
                + " animalLight " + prize.nAnimalLight + " colourLight " + prize.nColorLight);
        }

        /// <summary>
        /// Payout of one seat's bets: the winning zones times their multipliers.
        /// </summary>
        public static long Payout(long[] bet, byte[] bases, OpenPrise p)
        {
            int a = p.chPriseIndex / 3;
            int c = p.chPriseIndex % 3;
            long pay = 0;
            for (int i = 0; i < 12; i++)
            {
                if (p.nAnimalLight >= 0 ? i / 3 == a : p.nColorLight >= 0 ? i % 3 == c : i == p.chPriseIndex)
                {
                    pay += bet[i] * bases[i] * (p.nAnimalLight < 0 && p.nColorLight < 0 ? p.nChunYuBase : 1);
                }
            }
            pay += bet[12 + p.chZXHIndex] * bases[12 + p.chZXHIndex];
            return pay;
        }

        void Settle()
        {
            int a = prize.chPriseIndex / 3;
            int c = prize.chPriseIndex % 3;
            int special = prize.nChunYuBase > 1 ? (int)TypePrize.Big : prize.nAnimalLight >= 0 ? (int)TypePrize.BigLeopard
                : prize.nColorLight >= 0 ? (int)TypePrize.BigLeopardXHX : 0;
            records.Add(new RecordIterm(a, c, prize.chZXHIndex, special));
            if (records.Count > 20)
            {
                records.RemoveAt(0);
            }
            prizeCount[prize.chPriseIndex]++;
            gameCount++;
            Next(GameConfig_10905800.GS_WAIT_ACCOUNTS, AccountsMs);

            foreach (KeyValuePair<int, long[]> kv in bets)
            {
                long total = 0;
                foreach (long b in kv.Value)
                {
                    total += b;
                }
                int win = (int)(Payout(kv.Value, bases, prize) - total);
                desk.ChangeMoney(bettors[kv.Key], win);
                results[kv.Key] = Accounts(bettors[kv.Key], win);
                Log.Write("10905800 desk " + desk.DeskNo + " user " + kv.Key + " bet " + total + " win " + win + " money " + bettors[kv.Key].Money);
            }
            foreach (WUser u in desk.Seats)
            {
                if (u != null)
                {
                    desk.Send(u, Main, (uint)GameMessageAssID.GameAccounts_ASSID, DataParse.StructToBytes(AccountsOf(u)));
                }
            }
            GameStatistics st = new GameStatistics(0);
            Array.Copy(prizeCount, st.m_PrizesCount, 12);
            st.m_CurGameCount = gameCount;
            desk.SendDesk(Main, (uint)GameMessageAssID.GameStatistics, DataParse.StructToBytes(st));
        }

        GameAccounts Accounts(Account a, int win)
        {
            GameAccounts r = new GameAccounts();
            r.bStation = GameConfig_10905800.GS_WAIT_ACCOUNTS;
            r.chPriseIndex = prize.chPriseIndex;
            r.chZXHIndex = prize.chZXHIndex;
            r.chAnimalIndex = prize.chAnimalIndex;
            r.chColorIndex = prize.chColorIndex;
            r.nChunYuBase = prize.nChunYuBase;
            r.nAnimalLight = prize.nAnimalLight;
            r.nColorLight = prize.nColorLight;
            r.nUserMoney = a.Money;
            r.nPoint = win;
            return r;
        }

        GameAccounts AccountsOf(WUser u)
        {
            GameAccounts r;
            return results.TryGetValue(u.UserID, out r) ? r : Accounts(u.Account, 0);
        }

        //---------------- bets ----------------

        long[] BetsOf(WUser u)
        {
            long[] b;
            return bets.TryGetValue(u.UserID, out b) ? b : new long[Zones];
        }

        long[] TotalBets()
        {
            long[] total = new long[Zones];
            foreach (long[] b in bets.Values)
            {
                for (int i = 0; i < Zones; i++)
                {
                    total[i] += b[i];
                }
            }
            return total;
        }

        static long Sum(long[] b)
        {
            long s = 0;
            foreach (long x in b)
            {
                s += x;
            }
            return s;
        }

        UserChangeBet Change(WUser u, int result, int type, int delta)
        {
            UserChangeBet c = new UserChangeBet();
            c.nResult = result;
            c.nType = type;
            c.nDeskStation = u.Station;
            c.nUserChangMoney = delta;
            c.nUserID = u.UserID;
            c.MyBet = BetsOf(u);
            c.TotalBet = TotalBets();
            return c;
        }

        /// <summary>
        /// 0 = the bets fit the wallet and the limits, 1 = not enough money, 2 = above a limit.
        /// </summary>
        int Check(WUser u, long[] mine)
        {
            long[] total = TotalBets();
            long[] old = BetsOf(u);
            for (int i = 0; i < Zones; i++)
            {
                if (mine[i] < 0)
                {
                    return 2;
                }
                if (mine[i] > (long)ZoneLimit * point || total[i] - old[i] + mine[i] > (long)TableLimit * point)
                {
                    return 2;
                }
            }
            return Sum(mine) > u.Account.Money ? 1 : 0;
        }

        void SetBets(WUser u, long[] mine)
        {
            bets[u.UserID] = mine;
            bettors[u.UserID] = u.Account;
        }

        void Bet(WUser u, UserBetReq req)
        {
            if (station != GameConfig_10905800.GS_WAIT_BET || req.nBetIndex < 0 || req.nBetIndex >= Zones || req.nMoney == 0)
            {
                return;
            }
            long[] mine = (long[])BetsOf(u).Clone();
            mine[req.nBetIndex] += req.nMoney;
            int result = Check(u, mine);
            if (result != 0)
            {
                desk.Send(u, Main, (uint)GameMessageAssID.NotifyBetInfo_ASSID, DataParse.StructToBytes(Change(u, result, req.nBetIndex, 0)));
                return;
            }
            SetBets(u, mine);
            desk.SendDesk(Main, (uint)GameMessageAssID.NotifyBetInfo_ASSID, DataParse.StructToBytes(Change(u, 0, req.nBetIndex, req.nMoney)));
            SendUsersBet();
        }

        void Repeat(WUser u, UserContinueBetReq req)
        {
            if (station != GameConfig_10905800.GS_WAIT_BET || req.MyBet == null)
            {
                return;
            }
            long[] mine = (long[])req.MyBet.Clone();
            int result = Check(u, mine);
            if (result != 0)
            {
                desk.Send(u, Main, (uint)GameMessageAssID.NotifyBetInfo_ASSID, DataParse.StructToBytes(Change(u, result, -1, 0)));
                return;
            }
            SetBets(u, mine);
            desk.SendDesk(Main, (uint)GameMessageAssID.NotifyBetInfo_ASSID, DataParse.StructToBytes(Change(u, 0, -1, 0)));
            SendUsersBet();
        }

        void Cancel(WUser u)
        {
            if (station != GameConfig_10905800.GS_WAIT_BET)
            {
                return;
            }
            bets.Remove(u.UserID);
            bettors.Remove(u.UserID);
            desk.SendDesk(Main, (uint)GameMessageAssID.NotifyBetInfo_ASSID, DataParse.StructToBytes(Change(u, 0, -1, 0)));
            SendUsersBet();
        }

        /// <summary>
        /// Each seat's total bet (long per seat), for the heads that glow.
        /// </summary>
        void SendUsersBet()
        {
            byte[] body = new byte[desk.Seats.Length * 8];
            for (int i = 0; i < desk.Seats.Length; i++)
            {
                if (desk.Seats[i] != null)
                {
                    BitConverter.GetBytes(Sum(BetsOf(desk.Seats[i]))).CopyTo(body, i * 8);
                }
            }
            desk.SendDesk(Main, (uint)GameMessageAssID.UsersBet_ASSID, body);
        }

        /// <summary>
        /// The scene: GameStation, then this seat's bets (UserChangeBet, nType -1), then the draw or the settlement.
        /// </summary>
        void SendStation(WUser u)
        {
            GameStation gs = new GameStation();
            gs.bStation = station == 0 ? (byte)GameConfig_10905800.GS_WAIT_BET : station;
            gs.iLeaveTime = LeaveMs;
            gs.byBase = bases;
            gs.byColor = colours;
            gs.byAnimal = animals;
            gs.Chips = chips;
            gs.byRecordCount = (byte)records.Count;
            gs.stRecord = records.ToArray();
            List<byte> body = new List<byte>(DataParse.StructToBytes(gs));
            body.AddRange(DataParse.StructToBytes(Change(u, 0, -1, 0)));
            if (gs.bStation == GameConfig_10905800.GS_WAIT_PRISE)
            {
                OpenPrise p = prize;
                p.iLeaveTime = LeaveMs;
                body.AddRange(DataParse.StructToBytes(p));
            }
            else if (gs.bStation == GameConfig_10905800.GS_WAIT_ACCOUNTS)
            {
                body.AddRange(DataParse.StructToBytes(AccountsOf(u)));
            }
            desk.Send(u, (uint)MainID_t.MDM_GR_GAME, (uint)GameMessageAssID.EnterGameScene_ASSID, body.ToArray());
        }
    }
}
