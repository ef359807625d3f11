// Server stand-in: the rock-paper-scissors arena room (11000100): arena desks, records, dissolve, create, and the challenge.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// One arena (擂台) on a desk: the owner's stake is held from creation until a challenge decides it, the owner
    /// dissolves it or it ends. One challenge ends an arena (its result shows the owner's hand).
    /// </summary>
    public class ArenaDesk
    {
        public byte DeskNo;
        public Account Owner;
        public int Stake;
        public int OwnerHand;           //Pathe_Hand
        public string Password = "";    //"" = none
        public int EndTime;             //Unix s
        public Account Challenger;      //null = nobody at the desk
        public bool InfoSent;           //51 sent to this challenger (only the first 150/1 or 180/1 is answered)
        public bool Decided;            //the challenger's hand came or the time ran out
        public Timer Clock;
    }

    /// <summary>
    /// The arena room's own rules. The room server calls in with its lock held: HandleStatus (102/21, 22, 24, 25),
    /// CheckSit / Sat / Up (102/2 at station 0 with the desk's password, standing up) and HandleGame (150/1, 180/1,
    /// 180/54). Money changes go through ChangeMoney (the room server writes the accounts and tells the room).
    /// </summary>
    public class Arena11000100
    {
        public const int Tax = 5;                   //sJianDaoConfig.nTax, percent of the winner's gain
        public const int MinMoney = 100;            //sJianDaoConfig.nMinMoney, least stake
        public const int HandSeconds = 20;          //MSG_S_C_ChampionDeskInfo.nSitDownTimeLimit
        public const int ArenaHours = 24;           //an arena's end time after its creation
        public const int RecordsPerChunk = 10;      //records in one ASS_GR_JianDao_PRIZE_PARA_GET
        public const int RecordsKept = 100;         //records kept by a room
        public const uint SitOther = 4;             //ASS_GR_USER_SIT_RESULT code without a text of its own ("搓桌失败！")

        const uint Status = (uint)MainID_t.MDM_GR_STATUS;
        const uint Game = (uint)MainID_t.MDM_GR_GAME;

        readonly int deskCount;
        readonly object sync;
        readonly Dictionary<byte, ArenaDesk> arenas = new Dictionary<byte, ArenaDesk>();
        readonly Dictionary<byte, int> held = new Dictionary<byte, int>();     //desk -> challenger still seated after the result
        readonly List<MSG_GET_JianDao_Record> records = new List<MSG_GET_JianDao_Record>();
        readonly List<int> challengers = new List<int>();                       //the challenger's ID of each record

        /// <summary>
        /// (userID, mainID, assistantID, handleCode, body) to one user of the room.
        /// </summary>
        public Action<int, uint, uint, uint, byte[]> SendToUser = (u, m, a, h, b) => { };
        /// <summary>
        /// (mainID, assistantID, handleCode, body) to every user of the room.
        /// </summary>
        public Action<uint, uint, uint, byte[]> SendToRoom = (m, a, h, b) => { };
        /// <summary>
        /// Adds a delta to a wallet.
        /// </summary>
        public Action<Account, int> ChangeMoney = (a, d) => a.Money += d;

        /// <summary>
        /// sync: the room server's lock (its calls come with it held; the hand's clock takes it too).
        /// </summary>
        public Arena11000100(int deskCount, object sync)
        {
            this.deskCount = Math.Min(deskCount, 255);
            this.sync = sync;
        }

        static int Now
        {
            get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }

        /// <summary>
        /// MDM_GR_STATUS messages of the arena room; false for the others (sit, up, ...), which the room handles.
        /// </summary>
        public bool HandleStatus(Account user, uint assistantID, byte[] body)
        {
            lock (sync)
            {
                Expire();
                switch (assistantID)
                {
                    case (uint)ASS_GR_USER_MESSAGE.ASS_GR_JianDao_PRIZE_PARA_RES:
                        Config(user);
                        return true;
                    case (uint)ASS_GR_USER_MESSAGE.ASS_GR_JianDao_PRIZE_PARA_GET:
                        Records(user);
                        return true;
                    case (uint)ASS_GR_USER_MESSAGE.ASS_GR_DEL_CRTEATE_DESK:
                        Dissolve(user, DataParse.BytesToStruct<MSG_GR_DEL_CRTEATE_DESK>(body).bDeskNo);
                        return true;
                    case (uint)ASS_GR_USER_MESSAGE.ASS_GR_USER_JianDao_Station2_Result:
                        Create(user, DataParse.BytesToStruct<MSG_GR_JianDao_CreateDesk>(body));
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 102/25 (asked on logon finish): the config, then the arena list (ASS_GR_DESK_STATION2) and busy desks.
        /// </summary>
        void Config(Account user)
        {
            sJianDaoConfig config = new sJianDaoConfig();
            config.nTax = Tax;
            config.nMinMoney = MinMoney;
            SendToUser(user.UserID, Status, (uint)ASS_GR_USER_MESSAGE.ASS_GR_JianDao_PRIZE_PARA_RES, 0, DataParse.StructToBytes(config));
            List<byte> list = new List<byte>();
            foreach (ArenaDesk a in arenas.Values)
            {
                list.AddRange(DataParse.StructToBytes(DeskInfo(a)));
            }
            SendToUser(user.UserID, (uint)MainID_t.MDM_GR_USER_LIST, (uint)AssistantID_t.ASS_GR_DESK_STATION2, 0, list.ToArray());
            foreach (ArenaDesk a in arenas.Values)
            {
                if (a.Challenger != null)
                {
                    SendToUser(user.UserID, (uint)MainID_t.MDM_GR_USER, (uint)AssistantID_t.ASS_GR_USER_SIT_GAME, a.DeskNo, null);
                }
            }
        }

        static MSG_GR_DeskStation2 DeskInfo(ArenaDesk a)
        {
            MSG_GR_DeskStation2 d = new MSG_GR_DeskStation2();
            d.bDeskNo = a.DeskNo;
            d.bHavePass = (byte)(a.Password.Length > 0 ? 1 : 0);
            d.szDeskName = Bytes(a.Owner.NickName);
            d.nMoney = a.Stake;
            d.nEndTime = a.EndTime;
            d.uOwnerUserID = (uint)a.Owner.UserID;
            d.nAgencyID = a.Owner.AgencyID;
            return d;
        }

        /// <summary>
        /// 102/24: the records where the user is owner or challenger, in chunks (handle 2 = the last).
        /// </summary>
        void Records(Account user)
        {
            List<MSG_GET_JianDao_Record> mine = new List<MSG_GET_JianDao_Record>();
            for (int i = 0; i < records.Count; i++)
            {
                if (records[i].nOwnerID == user.UserID || challengers[i] == user.UserID)
                {
                    mine.Add(records[i]);
                }
            }
            int sent = 0;
            do
            {
                int n = Math.Min(RecordsPerChunk, mine.Count - sent);
                MSG_GET_JianDao_Record_List head = new MSG_GET_JianDao_Record_List();
                head.nCount = n;
                List<byte> bytes = new List<byte>(DataParse.StructToBytes(head));
                for (int i = 0; i < n; i++)
                {
                    bytes.AddRange(DataParse.StructToBytes(mine[sent + i]));
                }
                sent += n;
                SendToUser(user.UserID, Status, (uint)ASS_GR_USER_MESSAGE.ASS_GR_JianDao_PRIZE_PARA_GET, sent >= mine.Count ? 2u : 1u, bytes.ToArray());
            }
            while (sent < mine.Count);
        }

        /// <summary>
        /// 102/21: only the owner may dissolve, and not while a challenger sits (ASS_GR_DELETE_DESK_RESULT 1 / 2);
        /// the stake goes back and the room is told (ASS_GR_DEL_CRTEATE_DESK).
        /// </summary>
        void Dissolve(Account user, byte deskNo)
        {
            ArenaDesk a;
            uint code = 0;
            if (!arenas.TryGetValue(deskNo, out a))
            {
                code = 3;
            }
            else if (a.Owner.UserID != user.UserID)
            {
                code = 1;
            }
            else if (a.Challenger != null)
            {
                code = 2;
            }
            if (code != 0)
            {
                SendToUser(user.UserID, Status, (uint)ASS_GR_USER_MESSAGE.ASS_GR_DELETE_DESK_RESULT, code, null);
                return;
            }
            Close(a, a.Stake);
            Log.Write("arena " + deskNo + " dissolved by " + user.Name);
        }

        /// <summary>
        /// 102/22: a stake of at least MinMoney (else 3) on hand (1), a free desk (2), a hand 1-3 (3). The stake is
        /// held at once.
        /// </summary>
        void Create(Account user, MSG_GR_JianDao_CreateDesk msg)
        {
            uint code = 0;
            ArenaDesk a = null;
            if (msg.nOwnerRet < 1 || msg.nOwnerRet > 3 || msg.nMoney < MinMoney)
            {
                code = 3;
            }
            else if (user.Money < msg.nMoney)
            {
                code = 1;
            }
            else
            {
                for (int d = 0; d < deskCount && a == null; d++)
                {
                    if (!arenas.ContainsKey((byte)d) && !held.ContainsKey((byte)d))
                    {
                        a = new ArenaDesk();
                        a.DeskNo = (byte)d;
                    }
                }
                if (a == null)
                {
                    code = 2;
                }
            }
            if (a != null)
            {
                a.Owner = user;
                a.Stake = msg.nMoney;
                a.OwnerHand = msg.nOwnerRet;
                a.Password = Text(msg.szPassword);
                a.EndTime = Now + ArenaHours * 3600;
                arenas[a.DeskNo] = a;
                ChangeMoney(user, -a.Stake);
                SendToRoom((uint)MainID_t.MDM_GR_USER_LIST, (uint)AssistantID_t.ASS_GR_DESK_STATION2, 0, DataParse.StructToBytes(DeskInfo(a)));
                Log.Write("arena " + a.DeskNo + " created by " + user.Name + " stake " + a.Stake);
            }
            SendToUser(user.UserID, Status, (uint)ASS_GR_USER_MESSAGE.ASS_GR_USER_JianDao_Station2_Result, code, null);
        }

        /// <summary>
        /// 102/2 at an arena desk: 0 lets the room seat the user, else the ASS_GR_USER_SIT_RESULT code (NotEnoughExp =
        /// money below the stake, PassError, SitOther = no arena there, one's own, taken, or not station 0).
        /// </summary>
        public uint CheckSit(Account user, MSG_GR_S_UserSit sit)
        {
            lock (sync)
            {
                Expire();
                ArenaDesk a;
                if (!arenas.TryGetValue(sit.bDeskIndex, out a) || a.Owner.UserID == user.UserID || sit.bDeskStation != 0 || a.Challenger != null)
                {
                    return SitOther;
                }
                if (user.Money < a.Stake)
                {
                    return (uint)ERR_GR_SIT_RESULTS.NotEnoughExp;
                }
                if (a.Password.Length > 0 && Text(sit.szPassword) != a.Password)
                {
                    return (uint)ERR_GR_SIT_RESULTS.PassError;
                }
                return 0;
            }
        }

        /// <summary>
        /// The room has seated the challenger: the desk is busy (MDM_GR_USER/ASS_GR_USER_SIT_GAME).
        /// </summary>
        public void Sat(Account user, byte deskNo)
        {
            lock (sync)
            {
                ArenaDesk a;
                if (!arenas.TryGetValue(deskNo, out a))
                {
                    return;
                }
                a.Challenger = user;
                a.InfoSent = false;
                a.Decided = false;
                SendToRoom((uint)MainID_t.MDM_GR_USER, (uint)AssistantID_t.ASS_GR_USER_SIT_GAME, deskNo, null);
            }
        }

        /// <summary>
        /// The user stands up or leaves the room: a challenge without a result is given up; the desk is free again.
        /// </summary>
        public void Up(int userID)
        {
            lock (sync)
            {
                List<byte> freed = new List<byte>();
                foreach (ArenaDesk a in arenas.Values)
                {
                    if (a.Challenger != null && a.Challenger.UserID == userID)
                    {
                        StopClock(a);
                        a.Challenger = null;
                        freed.Add(a.DeskNo);
                    }
                }
                foreach (KeyValuePair<byte, int> h in new List<KeyValuePair<byte, int>>(held))
                {
                    if (h.Value == userID)
                    {
                        held.Remove(h.Key);
                        freed.Add(h.Key);
                    }
                }
                foreach (byte desk in freed)
                {
                    SendToRoom((uint)MainID_t.MDM_GR_USER, (uint)AssistantID_t.ASS_GR_USER_GAME_CANCEL, desk, null);
                }
            }
        }

        /// <summary>
        /// Game messages of a seated challenger: the first 150/1 or 180/1 gets the arena (51) and starts the hand's
        /// clock; 180/54 plays (action 1) or gives up (action 0, answered with 56 so the client leaves).
        /// </summary>
        public void HandleGame(Account user, byte deskNo, uint mainID, uint assistantID, byte[] body)
        {
            lock (sync)
            {
                ArenaDesk a;
                if (!arenas.TryGetValue(deskNo, out a) || a.Challenger != user)
                {
                    if (mainID == Game && assistantID == 54)
                    {
                        GameOver(user.UserID, 0);
                    }
                    return;
                }
                if (assistantID == 1 && (mainID == 150 || mainID == Game))
                {
                    if (a.InfoSent)
                    {
                        return;
                    }
                    a.InfoSent = true;
                    MSG_S_C_ChampionDeskInfo info = new MSG_S_C_ChampionDeskInfo();
                    info.szChampionName = Bytes(a.Owner.NickName);
                    info.nChampionSetMoney = a.Stake;
                    info.nSitDownTimeLimit = HandSeconds;
                    SendToUser(user.UserID, Game, 51, 0, DataParse.StructToBytes(info));
                    // The client leaves by itself when its countdown ends; this catches one that does not.
                    a.Clock = new Timer(state => TimeUp(a, user), null, (HandSeconds + 3) * 1000, Timeout.Infinite);
                    return;
                }
                if (mainID != Game || assistantID != 54)
                {
                    return;
                }
                MSG_C_S_ChallengeInfo msg = DataParse.BytesToStruct<MSG_C_S_ChallengeInfo>(body);
                if (a.Decided || msg.nChallengeAction != 1 || msg.nChallengeRet < 1 || msg.nChallengeRet > 3)
                {
                    GameOver(user.UserID, 0);
                    return;
                }
                Challenge(a, msg.nChallengeRet);
            }
        }

        /// <summary>
        /// Rock (2) beats scissors (1), scissors beats paper (3), paper beats rock; the winner's gain is taxed Tax %.
        /// </summary>
        void Challenge(ArenaDesk a, int hand)
        {
            StopClock(a);
            a.Decided = true;
            int tax = a.Stake * Tax / 100;
            Pathe_Result res;
            if (hand == a.OwnerHand)
            {
                res = Pathe_Result.cai_mean;
            }
            else if (hand == a.OwnerHand % 3 + 1)
            {
                res = Pathe_Result.cai_win;     //2 beats 1, 3 beats 2, 1 beats 3
            }
            else
            {
                res = Pathe_Result.cai_lost;
            }
            int challengerDelta = res == Pathe_Result.cai_win ? a.Stake - tax : res == Pathe_Result.cai_lost ? -a.Stake : 0;
            int ownerBack = res == Pathe_Result.cai_win ? 0 : res == Pathe_Result.cai_lost ? 2 * a.Stake - tax : a.Stake;
            if (challengerDelta != 0)
            {
                ChangeMoney(a.Challenger, challengerDelta);
            }

            MSG_S_C_ChallengeResultInfo r = new MSG_S_C_ChallengeResultInfo();
            r.szChampionName = Bytes(a.Owner.NickName);
            r.szChallengeName = Bytes(a.Challenger.NickName);
            r.nWinLoseMoney = challengerDelta;
            r.enChallengeRes = (int)res;
            r.nChampionRet = a.OwnerHand;
            r.nChallengeRet = hand;
            SendToUser(a.Challenger.UserID, Game, 55, 0, DataParse.StructToBytes(r));

            MSG_GET_JianDao_Record rec = new MSG_GET_JianDao_Record();
            rec.nChangeMoney = challengerDelta;
            rec.nChangeRet = hand;
            rec.nOwnerID = a.Owner.UserID;
            rec.nOwnerRet = a.OwnerHand;
            rec.nTime = Now;
            rec.szChallengeName = Bytes(a.Challenger.NickName);
            rec.szOwnerName = Bytes(a.Owner.NickName);
            records.Add(rec);
            challengers.Add(a.Challenger.UserID);
            if (records.Count > RecordsKept)
            {
                records.RemoveAt(0);
                challengers.RemoveAt(0);
            }
            Log.Write("arena " + a.DeskNo + ": " + a.Challenger.Name + " " + hand + " vs " + a.Owner.Name + " " + a.OwnerHand + " -> " + res + " " + challengerDelta);
            Close(a, ownerBack);
        }

        /// <summary>
        /// No hand in time: 56 with type 1 (the client keeps its screen until Back gives up).
        /// </summary>
        void TimeUp(ArenaDesk a, Account user)
        {
            lock (sync)
            {
                if (a.Challenger != user || a.Decided)
                {
                    return;
                }
                a.Decided = true;
                StopClock(a);
                GameOver(user.UserID, 1);
            }
        }

        void GameOver(int userID, int type)
        {
            MSG_S_C_GAMEOVER over = new MSG_S_C_GAMEOVER();
            over.enGameOverType = type;
            SendToUser(userID, Game, 56, 0, DataParse.StructToBytes(over));
        }

        /// <summary>
        /// Ends an arena: the owner gets back what is due and the room is told; a seated challenger keeps the desk
        /// until he leaves it.
        /// </summary>
        void Close(ArenaDesk a, int ownerBack)
        {
            StopClock(a);
            arenas.Remove(a.DeskNo);
            if (ownerBack != 0)
            {
                ChangeMoney(a.Owner, ownerBack);
            }
            if (a.Challenger != null)
            {
                held[a.DeskNo] = a.Challenger.UserID;
            }
            MSG_GR_DEL_CRTEATE_DESK del = new MSG_GR_DEL_CRTEATE_DESK();
            del.bDeskNo = a.DeskNo;
            SendToRoom(Status, (uint)ASS_GR_USER_MESSAGE.ASS_GR_DEL_CRTEATE_DESK, 0, DataParse.StructToBytes(del));
        }

        /// <summary>
        /// Arenas past their end time without a challenger close with the stake returned.
        /// </summary>
        void Expire()
        {
            int now = Now;
            foreach (ArenaDesk a in new List<ArenaDesk>(arenas.Values))
            {
                if (a.EndTime <= now && a.Challenger == null)
                {
                    Close(a, a.Stake);
                }
            }
        }

        static void StopClock(ArenaDesk a)
        {
            if (a.Clock != null)
            {
                a.Clock.Dispose();
                a.Clock = null;
            }
        }

        static byte[] Bytes(string s)
        {
            byte[] b = new byte[61];
            byte[] text = Encoding.UTF8.GetBytes(s ?? "");
            Array.Copy(text, b, Math.Min(text.Length, 60));
            return b;
        }

        static string Text(byte[] b)
        {
            return b == null ? "" : Encoding.UTF8.GetString(b).TrimEnd('\0').Trim();
        }
    }

    /// <summary>
    /// The arena room's desks: one Arena11000100 a room, shared by its desks. The room server also asks it about
    /// MDM_GR_STATUS messages (Status) and about a sit (CheckSit).
    /// </summary>
    public class Table_11000100 : ITableGame
    {
        static readonly Dictionary<WRoom, Arena11000100> Rooms = new Dictionary<WRoom, Arena11000100>();

        TableDesk desk;
        Arena11000100 arena;

        public void Start(TableDesk desk)
        {
            this.desk = desk;
            lock (Rooms)
            {
                if (!Rooms.TryGetValue(desk.Room, out arena))
                {
                    WRoom room = desk.Room;
                    WServer w = desk.W;
                    arena = new Arena11000100((int)room.Def.DeskCount, w.Lock);
                    arena.SendToUser = (userID, m, a, h, b) =>
                    {
                        WUser u = room.Users.Find(x => x.UserID == userID);
                        if (u != null)
                        {
                            u.Conn.Send(m, a, h, b);
                        }
                    };
                    arena.SendToRoom = (m, a, h, b) => w.SendToRoom(room, m, a, h, b);
                    arena.ChangeMoney = (acc, d) => w.ChangeMoney(acc, d, room);
                    Rooms[room] = arena;
                }
            }
        }

        static Arena11000100 Of(WUser u)
        {
            Arena11000100 a;
            lock (Rooms)
            {
                return u.Room != null && Rooms.TryGetValue(u.Room, out a) ? a : null;
            }
        }

        /// <summary>
        /// The room server's hook for MDM_GR_STATUS: true when the arena room took the message.
        /// </summary>
        public static bool Status(WUser u, uint assistantID, byte[] body)
        {
            Arena11000100 a = Of(u);
            return a != null && a.HandleStatus(u.Account, assistantID, body);
        }

        /// <summary>
        /// The room server's hook before a sit: 0 or the ASS_GR_USER_SIT_RESULT code (0 outside the arena room).
        /// </summary>
        public static uint CheckSit(WUser u, MSG_GR_S_UserSit sit)
        {
            Arena11000100 a = Of(u);
            return a == null ? 0 : a.CheckSit(u.Account, sit);
        }

        public void UserSit(WUser user)
        {
            arena.Sat(user.Account, desk.DeskNo);
        }

        public void UserUp(WUser user)
        {
            arena.Up(user.UserID);
        }

        public void HandleMessage(WUser user, NetMessageHead head, byte[] body)
        {
            arena.HandleGame(user.Account, desk.DeskNo, head.dwMainID, head.dwAssistantID, body);
        }
    }
}
