// Server stand-in: the room server (W): room logon, user lists, desks, sit/up, queue, live events, heartbeats,
// and the game messages handed to each desk's table logic (Table.cs, Games/).
using System;
using System.Collections.Generic;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// A player on a W link.
    /// </summary>
    public class WUser
    {
        public Connection Conn;
        public Account Account;
        public WRoom Room;
        public byte DeskNo = 255;
        public byte Station = 255;
        public byte State = 1;          //1 standing, 2 seated (20/21 mark a begun desk in the client)

        public int UserID
        {
            get { return Account.UserID; }
        }
    }

    /// <summary>
    /// One room of rooms.txt: its users, its desks (each with the table logic of the room's game) and its queue.
    /// </summary>
    public class WRoom
    {
        public RoomDef Def;
        public readonly List<WUser> Users = new List<WUser>();
        public readonly List<WUser> Queue = new List<WUser>();
        public TableDesk[] Desks;
    }

    /// <summary>
    /// The client's order: connect → (1, ASS_GP_SERVER_LIST_ROOT) from here → the client logs on (100, 1) →
    /// (100, 2) success, (101, 1) user list, (101, 3) desk owners, (100, 4) finish; or (100, 3) with the error in
    /// the handle code. Then sit (102, 2) / up (102, 1) / queue (102, 11), money refresh (105, 1); game messages
    /// (main 150, 180 and any other main ID not handled here) go to the table logic of the user's desk.
    /// Heartbeats: this server sends (1, 2) every few seconds; the client echoes it, which is not answered.
    /// Handlers of other parts (e.g. the bank, main 107) are registered with Handle.
    /// </summary>
    public class WServer
    {
        const int IdleCloseSeconds = 90;
        const int SitFailed = 4;            //a sit result with no ERR_GR_SIT_RESULTS member: "搓桌失败！"

        readonly Server server;
        public readonly object Lock = new object();
        readonly List<WUser> users = new List<WUser>();
        readonly Dictionary<int, WRoom> rooms = new Dictionary<int, WRoom>();
        readonly List<FrameListener> listeners = new List<FrameListener>();
        readonly Dictionary<int, int> roomPorts = new Dictionary<int, int>();
        readonly Dictionary<uint, Action<WUser, NetMessageHead, byte[]>> handlers = new Dictionary<uint, Action<WUser, NetMessageHead, byte[]>>();
        readonly HashSet<int> droppedUsers = new HashSet<int>();     //--drop-w-after: each user's link drops once
        volatile bool stopped;

        public WServer(Server server)
        {
            this.server = server;
            foreach (RoomDef def in server.Games.Rooms)
            {
                WRoom room = new WRoom();
                room.Def = def;
                room.Desks = new TableDesk[def.DeskCount];
                for (int i = 0; i < room.Desks.Length; i++)
                {
                    room.Desks[i] = new TableDesk(this, room, (byte)i);
                }
                rooms[def.RoomID] = room;
            }
        }

        /// <summary>
        /// Registers the handler of a main ID from a logged-on user (runs under Lock), e.g. the bank (107).
        /// </summary>
        public void Handle(uint mainID, Action<WUser, NetMessageHead, byte[]> handler)
        {
            lock (Lock)
            {
                handlers[mainID] = handler;
            }
        }

        /// <summary>
        /// Listens on the given port (every room; the room is then chosen by game and money) and on one port a room.
        /// </summary>
        public int Start(int port)
        {
            FrameListener main = new FrameListener("W", c => Accept(c, 0));
            int p = main.Start(port);
            listeners.Add(main);
            foreach (WRoom room in rooms.Values)
            {
                int roomID = room.Def.RoomID;
                FrameListener l = new FrameListener("W" + roomID, c => Accept(c, roomID));
                roomPorts[roomID] = l.Start(0);
                listeners.Add(l);
            }
            Thread t = new Thread(HeartBeatLoop);
            t.IsBackground = true;
            t.Name = "W heartbeat";
            t.Start();
            return p;
        }

        /// <summary>
        /// The port of one room (for room lists that name the room's own port); the shared port otherwise.
        /// </summary>
        public int PortOf(int roomID)
        {
            int port;
            return roomPorts.TryGetValue(roomID, out port) ? port : server.Options.WPort;
        }

        /// <summary>
        /// Players in a room (ComRoomInfo.uPeopleCount).
        /// </summary>
        public uint PeopleCount(int roomID)
        {
            lock (Lock)
            {
                WRoom room;
                return rooms.TryGetValue(roomID, out room) ? (uint)room.Users.Count : 0;
            }
        }

        public void Stop()
        {
            stopped = true;
            foreach (FrameListener l in listeners)
            {
                l.Stop();
            }
            List<WUser> list;
            lock (Lock)
            {
                list = new List<WUser>(users);
            }
            foreach (WUser u in list)
            {
                u.Conn.Close();
            }
        }

        void Accept(Connection c, int roomID)
        {
            WUser u = new WUser();
            u.Conn = c;
            c.OnFrame = (conn, head, body) =>
            {
                lock (Lock)
                {
                    HandleFrame(u, roomID, head, body);
                }
            };
            c.OnClosed = conn =>
            {
                lock (Lock)
                {
                    users.Remove(u);
                    if (u.Room != null)
                    {
                        LeaveRoom(u, true);
                    }
                }
                Log.Write(conn.Name + " closed" + (u.Account != null ? " (user " + u.UserID + ")" : ""));
            };
            lock (Lock)
            {
                users.Add(u);
            }
            c.Start();
            Log.Write(c.Name + " connected");
            c.Send((uint)MainID_t.MDM_CONNECT, (uint)AssistantID_t.ASS_GP_SERVER_LIST_ROOT, 0);
        }

        void HeartBeatLoop()
        {
            while (!stopped)
            {
                Thread.Sleep(Math.Max(1, server.Options.HeartBeatSeconds) * 1000);
                List<WUser> list;
                lock (Lock)
                {
                    list = new List<WUser>(users);
                }
                foreach (WUser u in list)
                {
                    if ((DateTime.UtcNow - u.Conn.LastReceive).TotalSeconds > IdleCloseSeconds)
                    {
                        Log.Write(u.Conn.Name + " idle, closing");
                        u.Conn.Close();
                        continue;
                    }
                    u.Conn.Send((uint)MainID_t.MDM_CONNECT, (uint)AssistantID_t.ASS_CONNECT_SUCCESS, 0);
                }
            }
        }

        void HandleFrame(WUser u, int roomID, NetMessageHead head, byte[] body)
        {
            uint main = head.dwMainID;
            uint ass = head.dwAssistantID;
            if (main == (uint)MainID_t.MDM_CONNECT)
            {
                return;     //the client's heartbeat or its echo of ours
            }
            if (main == (uint)MainID_t.MDM_REGISTER && ass == (uint)AssistantID_t.ASS_GR_LOGON_BY_NAMEID)
            {
                Logon(u, roomID, DataParse.BytesToStruct<MSG_GR_S_RoomLogon>(body));
                return;
            }
            if (u.Room == null)
            {
                Log.Write(u.Conn.Name + " not in a room, ignores (" + main + "," + ass + ")");
                return;
            }
            Action<WUser, NetMessageHead, byte[]> handler;
            if (handlers.TryGetValue(main, out handler))
            {
                handler(u, head, body);
            }
            else if (main == (uint)MainID_t.MDM_GR_STATUS && Table_11000100.Status(u, ass, body))
            {
            }
            else if (main == (uint)MainID_t.MDM_GR_STATUS && ass == (uint)ASS_GR_USER_MESSAGE.ASS_GR_USER_SIT)
            {
                Sit(u, DataParse.BytesToStruct<MSG_GR_S_UserSit>(body));
            }
            else if (main == (uint)MainID_t.MDM_GR_STATUS && ass == (uint)ASS_GR_USER_MESSAGE.ASS_GR_USER_UP)
            {
                StandUp(u);
            }
            else if (main == (uint)MainID_t.MDM_GR_STATUS && ass == (uint)ASS_GR_USER_MESSAGE.ASS_GR_JOIN_QUEUE)
            {
                JoinQueue(u);
            }
            else if (main == (uint)MainID_t.MDM_GR_USER_NICK && ass == (uint)AssistantID_t.ASS_GR_USER_FLASH)
            {
                SendToRoom(u.Room, (uint)MainID_t.MDM_GR_USER_NICK, (uint)AssistantID_t.ASS_GR_USER_FLASH, 0, DataParse.StructToBytes(server.Z.UserReflash(u.Account)));
            }
            else if (u.DeskNo != 255)
            {
                //game messages (150, 180, ...) go to the table logic of the user's desk
                u.Room.Desks[u.DeskNo].HandleMessage(u, head, body);
            }
            else
            {
                Log.Write(u.Conn.Name + " not seated, ignores (" + main + "," + ass + ")");
            }
        }

        //---------------- logon ----------------

        /// <summary>
        /// The room of a logon on the shared port (the logon names the game, not the room): as UIRoom.QuickStartGame
        /// picks, the room with the highest entry money below the user's money (within its upper limit); else the
        /// game's lowest room (whose logon then fails on the money).
        /// </summary>
        WRoom PickRoom(uint gameID, int money)
        {
            WRoom best = null;
            WRoom lowest = null;
            foreach (WRoom r in rooms.Values)
            {
                if (r.Def.GameID != gameID)
                {
                    continue;
                }
                if (lowest == null || r.Def.LessMoney < lowest.Def.LessMoney)
                {
                    lowest = r;
                }
                bool fits = money > r.Def.LessMoney && (r.Def.MaxMoney <= 1 || money <= r.Def.MaxMoney);
                if (fits && (best == null || r.Def.LessMoney > best.Def.LessMoney))
                {
                    best = r;
                }
            }
            return best ?? lowest;
        }

        void LogonError(WUser u, uint code, byte[] body = null)
        {
            u.Conn.Send((uint)MainID_t.MDM_REGISTER, (uint)AssistantID_t.ASS_GR_LOGON_ERROR, code, body);
        }

        void Logon(WUser u, int roomID, MSG_GR_S_RoomLogon req)
        {
            if (u.Room != null)
            {
                return;
            }
            Account a = server.Accounts.FindByID(req.dwUserID);
            if (a == null)
            {
                LogonError(u, 2);       //用户不存在
                return;
            }
            if (GameData.Text(req.szMD5Pass) != a.Pass)
            {
                LogonError(u, 3);       //用户密码错误
                return;
            }
            WRoom room;
            if (roomID == 0 || !rooms.TryGetValue(roomID, out room))
            {
                room = PickRoom(req.uNameID, a.Money);
            }
            if (room == null || room.Def.GameID != req.uNameID)
            {
                LogonError(u, 19);      //非法登录房间
                return;
            }
            //already in a room: another room is refused with that room's ID; the same room takes the old link over
            WUser old = users.Find(x => x != u && x.Account != null && x.UserID == a.UserID && x.Room != null);
            if (old != null)
            {
                if (old.Room != room)
                {
                    Log.Write("W logon " + a.Name + ": already in room " + old.Room.Def.RoomID);
                    LogonError(u, 8, BitConverter.GetBytes((uint)old.Room.Def.RoomID));
                    return;
                }
                LeaveRoom(old, true);
                old.Conn.OnClosed = null;
                users.Remove(old);
                old.Conn.Close();
            }
            if (a.Money < room.Def.LessMoney)
            {
                LogonError(u, 14);      //钱不够
                return;
            }
            if (room.Def.MaxMoney > 1 && a.Money > room.Def.MaxMoney && room.Def.LessMoney < room.Def.MaxMoney)
            {
                LogonError(u, 20);      //身上的钱超过房间上限
                return;
            }
            if (room.Users.Count >= room.Def.DeskCount * room.Def.DeskPeople + 100)
            {
                LogonError(u, 10);      //人数已经满
                return;
            }

            u.Account = a;
            u.Room = room;
            room.Users.Add(u);
            u.Conn.Send((uint)MainID_t.MDM_REGISTER, (uint)AssistantID_t.ASS_GR_LOGON_SUCCESS, 0);
            List<byte> list = new List<byte>();
            foreach (WUser x in room.Users)
            {
                list.AddRange(DataParse.StructToBytes(UserInfo(x)));
            }
            u.Conn.Send((uint)MainID_t.MDM_GR_USER_LIST, (uint)AssistantID_t.ASS_GR_ONLINE_USER, 0, list.ToArray());
            List<byte> owners = new List<byte>();
            foreach (TableDesk d in room.Desks)
            {
                MSG_GR_DeskStation ds = new MSG_GR_DeskStation();
                ds.bDeskNo = d.DeskNo;
                owners.AddRange(DataParse.StructToBytes(ds));
            }
            u.Conn.Send((uint)MainID_t.MDM_GR_USER_LIST, (uint)AssistantID_t.ASS_GR_DESK_STATION, 0, owners.ToArray());
            u.Conn.Send((uint)MainID_t.MDM_REGISTER, (uint)AssistantID_t.ASS_GR_LOGON_FINISH, 0);
            SendToRoom(room, (uint)MainID_t.MDM_GR_STATUS, (uint)ASS_GR_USER_MESSAGE.ASS_GR_USER_COME, 0, DataParse.StructToBytes(UserInfo(u)), u);
            Log.Write("W logon " + a.Name + " room " + room.Def.RoomID + " (" + room.Users.Count + " in room)");
        }

        /// <summary>
        /// Leaves the room (link closed or taken over): stands up first, then tells the others.
        /// </summary>
        void LeaveRoom(WUser u, bool cut)
        {
            WRoom room = u.Room;
            room.Queue.Remove(u);
            if (u.DeskNo != 255)
            {
                if (cut)
                {
                    MSG_GR_R_UserCut uc = new MSG_GR_R_UserCut();
                    uc.dwUserID = u.UserID;
                    SendToRoom(room, (uint)MainID_t.MDM_GR_STATUS, (uint)ASS_GR_USER_MESSAGE.ASS_GR_USER_CUT, 0, DataParse.StructToBytes(uc), u);
                }
                StandUp(u);
            }
            room.Users.Remove(u);
            u.Room = null;
            SendToRoom(room, (uint)MainID_t.MDM_GR_STATUS, (uint)ASS_GR_USER_MESSAGE.ASS_GR_USER_LEFT, 0, BitConverter.GetBytes(u.UserID));
            Log.Write("W " + u.Account.Name + " left room " + room.Def.RoomID);
        }

        //---------------- seats ----------------

        void Sit(WUser u, MSG_GR_S_UserSit req)
        {
            WRoom room = u.Room;
            if (u.DeskNo == req.bDeskIndex && u.Station == req.bDeskStation)
            {
                SitResult(u, (uint)ERR_GR_SIT_RESULTS.SITAGAIN);
                return;
            }
            if (req.bDeskIndex >= room.Desks.Length || req.bDeskStation >= room.Def.DeskPeople
                || room.Desks[req.bDeskIndex].Seats[req.bDeskStation] != null)
            {
                SitResult(u, SitFailed);
                return;
            }
            if (u.Account.Money < room.Def.LessMoney)
            {
                SitResult(u, (uint)ERR_GR_SIT_RESULTS.NotEnoughExp);
                return;
            }
            uint arenaCode = Table_11000100.CheckSit(u, req);   //arena desks: stake, password, one challenger
            if (arenaCode != 0) { SitResult(u, arenaCode); return; }
            if (u.DeskNo != 255)
            {
                StandUp(u);
            }
            TakeSeat(u, room.Desks[req.bDeskIndex], req.bDeskStation);
            SendToRoom(room, (uint)MainID_t.MDM_GR_STATUS, (uint)ASS_GR_USER_MESSAGE.ASS_GR_USER_SIT, 0, DataParse.StructToBytes(SitInfo(u)));
            SitResult(u, (uint)ERR_GR_SIT_RESULTS.NET_SIT_SUCCESS);
            room.Desks[u.DeskNo].UserSit(u);
        }

        void SitResult(WUser u, uint code)
        {
            u.Conn.Send((uint)MainID_t.MDM_GR_STATUS, (uint)ASS_GR_USER_MESSAGE.ASS_GR_USER_SIT_RESULT, code);
        }

        void TakeSeat(WUser u, TableDesk desk, byte station)
        {
            int after = server.Options.DropWAfter;
            if (after > 0 && droppedUsers.Add(u.UserID))
            {
                Connection conn = u.Conn;
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    Thread.Sleep(after * 1000);
                    Log.Write("W drops " + conn.Name + " (user " + u.UserID + ")");
                    conn.Close();
                });
            }
            desk.Seats[station] = u;
            u.DeskNo = desk.DeskNo;
            u.Station = station;
            u.State = 2;
            Log.Write("W " + u.Account.Name + " sits at desk " + desk.DeskNo + " seat " + station + " of room " + u.Room.Def.RoomID);
        }

        void StandUp(WUser u)
        {
            u.Room.Queue.Remove(u);
            if (u.DeskNo == 255)
            {
                return;
            }
            TableDesk desk = u.Room.Desks[u.DeskNo];
            desk.UserUp(u);
            MSG_GR_R_UserSit info = SitInfo(u);
            info.bUserState = 1;
            desk.Seats[u.Station] = null;
            u.DeskNo = 255;
            u.Station = 255;
            u.State = 1;
            SendToRoom(u.Room, (uint)MainID_t.MDM_GR_STATUS, (uint)ASS_GR_USER_MESSAGE.ASS_GR_USER_UP, 0, DataParse.StructToBytes(info));
            Log.Write("W " + u.Account.Name + " stands up from desk " + info.bDeskIndex);
        }

        /// <summary>
        /// Auto-sit rooms: the queued user takes a free seat at the fullest desk that has one (the table logic of a
        /// game that needs a full desk plays with the seats it has); no free seat → REQUEUE_TOO_FEW.
        /// </summary>
        void JoinQueue(WUser u)
        {
            WRoom room = u.Room;
            if (u.DeskNo != 255)
            {
                return;
            }
            TableDesk best = null;
            int bestCount = -1;
            foreach (TableDesk d in room.Desks)
            {
                int n = d.UserCount;
                if (n < room.Def.DeskPeople && n > bestCount)
                {
                    best = d;
                    bestCount = n;
                }
            }
            if (best == null)
            {
                u.Conn.Send((uint)MainID_t.MDM_GR_STATUS, (uint)ASS_GR_USER_MESSAGE.ASS_GR_REQUEUE_TOO_FEW, 0);
                return;
            }
            byte station = 0;
            while (best.Seats[station] != null)
            {
                station++;
            }
            TakeSeat(u, best, station);
            byte[] result = new byte[(room.Def.DeskPeople + 1) * 4];
            BitConverter.GetBytes((int)best.DeskNo).CopyTo(result, 0);
            for (int i = 0; i < room.Def.DeskPeople; i++)
            {
                BitConverter.GetBytes(best.Seats[i] != null ? best.Seats[i].UserID : 0).CopyTo(result, (i + 1) * 4);
            }
            byte[] sit = DataParse.StructToBytes(SitInfo(u));
            foreach (WUser x in room.Users)
            {
                //the desk's earlier players learn of the newcomer alone: the queue result would sit them all again
                if (x != u && x.DeskNo == best.DeskNo) x.Conn.Send((uint)MainID_t.MDM_GR_STATUS, (uint)ASS_GR_USER_MESSAGE.ASS_GR_USER_SIT, 0, sit);
                else x.Conn.Send((uint)MainID_t.MDM_GR_STATUS, (uint)ASS_GR_USER_MESSAGE.ASS_GR_REQUEUE_RESULT, 0, result);
            }
            best.UserSit(u);
        }

        //---------------- money ----------------

        /// <summary>
        /// Changes a wallet (bets, payouts), writes the accounts file and tells the room (USERPOINT, a delta).
        /// </summary>
        public void ChangeMoney(Account a, int delta, WRoom room)
        {
            lock (server.Accounts.Lock)
            {
                a.Money += delta;
                server.Accounts.Save();
            }
            if (room != null)
            {
                MSG_GR_R_UserPoint p = new MSG_GR_R_UserPoint();
                p.dwUserID = a.UserID;
                p.dwMoney = delta;
                SendToRoom(room, (uint)MainID_t.MDM_GR_USER, (uint)AssistantID_t.ASS_GR_USERPOINT, 0, DataParse.StructToBytes(p));
            }
        }

        /// <summary>
        /// Sends the absolute money/bank/level of a user to his room (ASS_GR_USER_FLASH), e.g. after a bank change.
        /// Sent from the thread pool, so a caller may hold the accounts' lock (W takes it inside its own).
        /// </summary>
        public void FlashUser(int userID)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                lock (Lock)
                {
                    WUser u = users.Find(x => x.Account != null && x.UserID == userID && x.Room != null);
                    if (u != null)
                    {
                        SendToRoom(u.Room, (uint)MainID_t.MDM_GR_USER_NICK, (uint)AssistantID_t.ASS_GR_USER_FLASH, 0, DataParse.StructToBytes(server.Z.UserReflash(u.Account)));
                    }
                }
            });
        }

        //---------------- sending ----------------

        public void SendToRoom(WRoom room, uint main, uint ass, uint handle, byte[] body, WUser except = null)
        {
            foreach (WUser x in room.Users)
            {
                if (x != except)
                {
                    x.Conn.Send(main, ass, handle, body);
                }
            }
        }

        UserInfoStruct UserInfo(WUser u)
        {
            Account a = u.Account;
            UserInfoStruct s = new UserInfoStruct();
            s.dwUserID = a.UserID;
            s.bMember = GameData.VipLevelOf(a.VipRecharge);
            s.bDeskNO = u.DeskNo;
            s.bDeskStation = u.Station;
            s.bUserState = u.State;
            s.bBoy = (byte)(a.Boy ? 1 : 0);
            s.dwMoney = a.Money;
            s.dwBank = a.Bank;
            s.dwFascination = a.Fascination;
            s.bLogoID = (uint)a.LogoID;
            s.nickName = GameData.Fixed(a.NickName, 61);
            s.szName = GameData.Fixed(a.Name, 61);
            s.dwExperience = a.Experience;
            s.iLevel = server.Games.LevelOf(a.Experience);
            s.iVipLevel = s.bMember;
            return s;
        }

        static MSG_GR_R_UserSit SitInfo(WUser u)
        {
            MSG_GR_R_UserSit s = new MSG_GR_R_UserSit();
            s.dwUserID = u.UserID;
            s.bUserState = u.State;
            s.bDeskIndex = u.DeskNo;
            s.bDeskStation = u.Station;
            return s;
        }
    }
}
