// Server stand-in: the lobby (Z): connect, login, register, room lists, levels, VIP, game-cut info, heartbeats.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;

namespace GameServer
{
    public class ZSession
    {
        public Connection Conn;
        public int UserID;          //0 until logged in
        public string TML_SN = "";
    }

    /// <summary>
    /// Frames and IDs are the client's own (src/Protocol). The client's order: connect → (1, ASS_NET_TEST)
    /// from here → the client answers (1, 1) → (1, ASS_CONNECT_SUCCESS) → the client logs in or registers.
    /// Heartbeats: this server sends (1, 4) every few seconds; the client answers with (1, 4), which is not
    /// answered again. The genuine-version check (99999, MDM_GR_SYS, version) is never confirmed.
    /// </summary>
    public partial class ZServer
    {
        public const uint MESSAGE_S_Z_CONNECT = 1;      //MessageID.MESSAGE_S_Z_CONNECT, the client's answer to ASS_NET_TEST
        public const int PasswordChances = 3;           //wrong passwords a day before the account is locked for the day
        public const int MaxAccountsPerDevice = 20;     //ERR_GP_REGISTER_REGIST_REACH
        const int KickCloseSeconds = 10;                //a link told ASS_GP_LOGONANOTHER is closed after this, unless the client closes it
        const int IdleCloseSeconds = 90;

        static readonly Regex PhoneRegex = new Regex(@"^1[34578]\d{9}$");

        readonly Server server;
        readonly List<ZSession> sessions = new List<ZSession>();
        FrameListener listener;
        volatile bool stopped;

        /// <summary>
        /// Players in a room (ComRoomInfo.uPeopleCount); the room server may set it.
        /// </summary>
        public Func<int, uint> RoomPeopleCount = roomID => 0;

        public ZServer(Server server)
        {
            this.server = server;
        }

        public int Start(int port)
        {
            listener = new FrameListener("Z", Accept);
            int p = listener.Start(port);
            Thread t = new Thread(HeartBeatLoop);
            t.IsBackground = true;
            t.Name = "Z heartbeat";
            t.Start();
            return p;
        }

        public void Stop()
        {
            stopped = true;
            listener.Stop();
            List<ZSession> list;
            lock (sessions)
            {
                list = new List<ZSession>(sessions);
            }
            foreach (ZSession s in list)
            {
                s.Conn.Close();
            }
        }

        void Accept(Connection c)
        {
            ZSession s = new ZSession();
            s.Conn = c;
            lock (sessions)
            {
                sessions.Add(s);
            }
            c.OnFrame = (conn, head, body) => HandleFrame(s, head, body);
            c.OnClosed = conn =>
            {
                lock (sessions)
                {
                    sessions.Remove(s);
                }
                Log.Write(conn.Name + " closed" + (s.UserID != 0 ? " (user " + s.UserID + ")" : ""));
            };
            c.Start();
            Log.Write(c.Name + " connected");
            c.Send((uint)MDM_CONNECT.MDM_CONNECT, (uint)ASS_CONNECT.ASS_NET_TEST, 0);
        }

        void HeartBeatLoop()
        {
            while (!stopped)
            {
                Thread.Sleep(Math.Max(1, server.Options.HeartBeatSeconds) * 1000);
                List<ZSession> list;
                lock (sessions)
                {
                    list = new List<ZSession>(sessions);
                }
                foreach (ZSession s in list)
                {
                    if ((DateTime.UtcNow - s.Conn.LastReceive).TotalSeconds > IdleCloseSeconds)
                    {
                        Log.Write(s.Conn.Name + " idle, closing");
                        s.Conn.Close();
                        continue;
                    }
                    s.Conn.Send((uint)NetMsgType.DMC_HeatBest, (uint)MessageCodeType.DMC_HeatBest_COPYRIGHT, 0);
                }
            }
        }

        /// <summary>
        /// Sends to every link where the user is logged in (for the other parts of the stand-in).
        /// </summary>
        public void PushToUser(int userID, uint mainID, uint assistantID, uint handleCode, byte[] body)
        {
            foreach (ZSession s in SessionsOf(userID))
            {
                s.Conn.Send(mainID, assistantID, handleCode, body);
            }
        }

        List<ZSession> SessionsOf(int userID)
        {
            List<ZSession> list = new List<ZSession>();
            lock (sessions)
            {
                foreach (ZSession s in sessions)
                {
                    if (userID != 0 && s.UserID == userID)
                    {
                        list.Add(s);
                    }
                }
            }
            return list;
        }

        void HandleFrame(ZSession s, NetMessageHead head, byte[] body)
        {
            uint main = head.dwMainID;
            uint ass = head.dwAssistantID;

            if (main == (uint)MDM_CONNECT.MDM_CONNECT)
            {
                if (ass == MESSAGE_S_Z_CONNECT)
                {
                    s.Conn.Send((uint)MDM_CONNECT.MDM_CONNECT, (uint)ASS_CONNECT.ASS_CONNECT_SUCCESS, 0);
                }
                //(1, DMJ_HeatBest_COPYRIGH): the client's heartbeat, nothing to answer
                if (ass == (uint)MessageCodeType.DMJ_HeatBest_COPYRIGH) ClientHeartBeat(s);     //ZHall.cs
                return;
            }
            if (main == (uint)MDM_GP_LON.MDM_GP_LON)
            {
                if (ass == (uint)ASS_GP_LON.ASS_GP_LON_LOGONBYNAME)
                {
                    Logon(s, DataParse.BytesToStruct<MSG_GP_S_LogonByNameStruct>(body));
                    return;
                }
                if (ass == (uint)ASS_GP_LON.ASS_GP_REGISTER)
                {
                    Register(s, DataParse.BytesToStruct<MSG_C_REG_QUICK>(body));
                    return;
                }
            }
            if (main == (uint)NetMsgType.GC_Login_VERSION)
            {
                //genuine-version check: never confirmed (no GC_Login_RESULTS is sent)
                Log.Write(s.Conn.Name + " version check " + head.dwHandleCode + " (user " + s.UserID + "): not confirmed");
                return;
            }

            Account a = s.UserID != 0 ? server.Accounts.FindByID(s.UserID) : null;
            if (a == null)
            {
                Log.Write(s.Conn.Name + " not logged in, ignores (" + main + "," + ass + ")");
                return;
            }
            if (HandleService(s, a, head, body)) return;     //bank, VIP gifts, props, lottery, marquee: ZServices.cs

            if (main == (uint)MDM_GP_LIST.MDM_GP_LIST && ass == (uint)ASS_GP_LIST.ASS_GP_LIST_ROOMSCORELIST)
            {
                RoomList(s, DataParse.BytesToStruct<MSG_GP_GETROOMList1>(body));
            }
            else if (main == (uint)TagMDM.MDM_GR_LEVEL && ass == (uint)ASS_LEVEL.ASS_LEVELLIST_REQ)
            {
                LevelLists(s);
            }
            else if (main == (uint)MDM_GR_VIP.MDM_GR_VIP && ass == (uint)ASS_GR_VIP.ASS_C_REFRASH_VIP_INFO_REQ)
            {
                s.Conn.Send((uint)MDM_GR_VIP.MDM_GR_VIP, (uint)ASS_GR_VIP.ASS_S_REFRASH_VIP_INFO_RSP, 0, VipInfo(a));
            }
            else if (main == (uint)MDM_GR_LLM.MDM_LOTTERY && ass == (uint)ASS_LLM.ASS_GR_SYS_ACTIVE_INFO)
            {
                CutInfo(s, a);
            }
            else if ((main == (uint)MDM_GP_PROP.MDM_GP_PROP && ass == (uint)ASS_GP_PROP.ASS_GET_GIVE_MONEY_INFO)
                || (main == (uint)MessageCodeType.MDM_GP_USER && ass == (uint)MessageCodeType.ASS_GP_USER_GIVE))
            {
                MSG_S_GET_GIVE_MOENY_INFO info = new MSG_S_GET_GIVE_MOENY_INFO();
                info.iUserID = a.UserID;
                info.iUnLockGiveMoney = a.GiveMoneyUnlocked;
                info.iTotalGiveMoney = a.GiveMoneyTotal;
                s.Conn.Send((uint)MessageCodeType.MDM_GP_USER, (uint)MessageCodeType.ASS_GP_USER_GIVE, 0, info);
            }
            else
            {
                Log.Write(s.Conn.Name + " unhandled (" + main + "," + ass + "," + head.dwHandleCode + ") " + body.Length + " bytes");
            }
        }

        //---------------- 登录 ----------------

        void Logon(ZSession s, MSG_GP_S_LogonByNameStruct req)
        {
            string name = GameData.Text(req.szName);
            string pass = GameData.Text(req.szMD5Pass).ToLowerInvariant();
            AccountStore store = server.Accounts;
            Account a;
            lock (store.Lock)
            {
                a = store.FindByNameOrPhone(name);
                if (a == null)
                {
                    Log.Write("Z logon " + name + ": no such user");
                    s.Conn.Send((uint)MDM_GP_LON.MDM_GP_LON, (uint)ASS_GP_LON.ASS_GP_LOGONBYNAME, (uint)ASS_GP_LON.ERR_GP_USER_NOEXIST);
                    return;
                }
                string today = DateTime.Now.ToString("yyyy-MM-dd");
                if (a.PwdErrDate != today)
                {
                    a.PwdErrCount = 0;
                }
                if (a.PwdErrCount >= PasswordChances)
                {
                    Log.Write("Z logon " + name + ": locked for today");
                    s.Conn.Send((uint)MDM_GP_LON.MDM_GP_LON, (uint)ASS_GP_LON.ASS_GP_LOGONBYNAME, (uint)ASS_GP_LON.ERR_GP_LONGIN_NUMBER_OVER);
                    return;
                }
                if (a.Pass != pass)
                {
                    a.PwdErrCount++;
                    a.PwdErrDate = today;
                    store.Save();
                    Log.Write("Z logon " + name + ": wrong password (" + a.PwdErrCount + ")");
                    if (a.PwdErrCount >= PasswordChances)
                    {
                        s.Conn.Send((uint)MDM_GP_LON.MDM_GP_LON, (uint)ASS_GP_LON.ASS_GP_LOGONBYNAME, (uint)ASS_GP_LON.ERR_GP_LONGIN_NUMBER_OVER);
                    }
                    else
                    {
                        MSG_GP_R_Logon_Failed failed = new MSG_GP_R_Logon_Failed();
                        failed.iPwdErrChance = PasswordChances - a.PwdErrCount;
                        s.Conn.Send((uint)MDM_GP_LON.MDM_GP_LON, (uint)ASS_GP_LON.ASS_GP_LOGONBYNAME, (uint)ASS_GP_LON.ERR_GP_LONGIN_PASS_ERROR, failed);
                    }
                    return;
                }
                if (a.PwdErrCount != 0)
                {
                    a.PwdErrCount = 0;
                    store.Save();
                }
            }
            LogIn(s, a, GameData.Text(req.TML_SN));
        }

        /// <summary>
        /// Another link of the same account is told ASS_GP_LOGONANOTHER (the client then closes it
        /// itself); then the area info and the logon result go to this link.
        /// </summary>
        void LogIn(ZSession s, Account a, string tmlSn)
        {
            foreach (ZSession other in SessionsOf(a.UserID))
            {
                if (other == s)
                {
                    continue;
                }
                other.UserID = 0;
                other.Conn.Send((uint)NetMsgType.MDM_GP_USERLOGON, (uint)NetMsgType.ASS_GP_LOGONANOTHER, 0);
                Log.Write("Z user " + a.UserID + " logged in elsewhere: " + other.Conn.Name + " told so");
                Connection conn = other.Conn;
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    Thread.Sleep(KickCloseSeconds * 1000);
                    conn.Close();
                });
            }
            s.UserID = a.UserID;
            s.TML_SN = tmlSn ?? "";

            MSG_GP_UserAreaInfo area = new MSG_GP_UserAreaInfo();
            area.uAreaID = a.AreaID;
            area.uAgencyID = a.AgencyID;
            area.uRemain = 0;
            s.Conn.Send((uint)MDM_GP_LON.MDM_GP_LON, (uint)ASS_GP_LON.ASS_GP_LOGONORDER, 0, area);
            s.Conn.Send((uint)MDM_GP_LON.MDM_GP_LON, (uint)ASS_GP_LON.ASS_GP_LON_LOGONSUCCESS, 0, LogonResult(a, s.TML_SN));
            Log.Write("Z logon " + a.Name + " ok: user " + a.UserID + " money " + a.Money + " bank " + a.Bank);
            AfterLogin(s, a);     //ranking, GM reply, link drop: ZHall.cs
        }

        MSG_GP_R_LogonResult LogonResult(Account a, string tmlSn)
        {
            GameData g = server.Games;
            int level = g.LevelOf(a.Experience);
            int vip = GameData.VipLevelOf(a.VipRecharge);
            MSG_GP_R_LogonResult r = new MSG_GP_R_LogonResult();
            r.bBoy = (byte)(a.Boy ? 1 : 0);
            r.dwMoney = a.Money;
            r.dwBank = a.Bank;
            r.TML_SN = GameData.Fixed(tmlSn, 128);
            r.dwTreasure = a.Treasure;
            r.dwUserID = a.UserID;
            r.dwFascination = a.Fascination;
            r.bLogoID = a.LogoID;
            r.nickName = GameData.Fixed(a.NickName, 61);
            r.szName = GameData.Fixed(a.Name, 61);
            r.szMD5Pass = GameData.Fixed(a.Pass, 50);
            r.iExperience = a.Experience;
            r.iGameLevel = level;
            r.iExchangeBill = a.ExchangeBill;
            r.cTitle = GameData.Fixed(g.GradeNameOf(level), 61);
            r.iCutRoomID = 0;
            r.dwMasterPower = 0;
            r.byNeedCertifyCellPhone = 0;
            r.iMaxLevelExp = g.MaxExpOf(level);
            r.iVipLevel = vip;
            r.iVipFace = vip;
            r.iVipAnimation = vip;
            r.byCeritfiyFlag = (byte)(string.IsNullOrEmpty(a.Phone) ? 0 : 1);
            r.iUserCertifyMoney = 0;
            return r;
        }

        //---------------- 注册 ----------------

        void Register(ZSession s, MSG_C_REG_QUICK req)
        {
            string name = GameData.Text(req.szName);
            string nick = GameData.Text(req.nickName);
            string pass = GameData.Text(req.szMD5Pass).ToLowerInvariant();
            string token = GameData.Text(req.szToken);
            AccountStore store = server.Accounts;
            Account a;
            lock (store.Lock)
            {
                GP_LON error = GP_LON.ERR_GP_REGISTER_SUCCESS;
                if (name.Length == 0)
                {
                    error = GP_LON.ERR_GP_REGISTER_NAME_ISNULL;
                }
                else if (pass.Length == 0)
                {
                    error = GP_LON.ERR_GP_REGISTER_PASS_ISNULL;
                }
                else if (store.FindByName(name) != null || store.IsPhoneUsed(name))
                {
                    error = GP_LON.ERR_GP_REGISTER_NAME_REGIST;
                }
                else if (nick.Length > 0 && store.FindByNickName(nick) != null)
                {
                    error = GP_LON.ERR_GP_REGISTER_NICKNAME_REGIST;
                }
                else if (store.CountByToken(token) >= MaxAccountsPerDevice)
                {
                    error = GP_LON.ERR_GP_REGISTER_REGIST_REACH;
                }
                if (error != GP_LON.ERR_GP_REGISTER_SUCCESS)
                {
                    Log.Write("Z register " + name + ": " + error);
                    s.Conn.Send((uint)MDM_GP_LON.MDM_GP_LON, (uint)ASS_GP_LON.ASS_GP_REGISTER, (uint)error);
                    return;
                }
                a = store.Create(name, nick.Length > 0 ? nick : name, pass, pass, req.bBoy == 1, req.iAreaID, req.iWBFlag, token);
                if (PhoneRegex.IsMatch(name))
                {
                    a.Phone = name;
                    store.Save();
                }
            }
            Log.Write("Z register " + name + " ok: user " + a.UserID);
            s.Conn.Send((uint)MDM_GP_LON.MDM_GP_LON, (uint)ASS_GP_LON.ASS_GP_REGISTER, (uint)GP_LON.ERR_GP_REGISTER_SUCCESS);
            LogIn(s, a, token);
        }

        //---------------- 房间列表 / 等级 / VIP / 断线信息 ----------------

        void RoomList(ZSession s, MSG_GP_GETROOMList1 req)
        {
            uint gameID = req.sItem.uNameID;
            List<RoomDef> rooms = server.Games.FindGame(gameID) != null ? server.Games.RoomsOf(gameID) : new List<RoomDef>();
            uint ip = BitConverter.ToUInt32(Server.Host.GetAddressBytes(), 0);

            MSG_GP_SR_GetRoomStruct header = new MSG_GP_SR_GetRoomStruct();
            header.uNameID = gameID;
            header.uRoomCount = (uint)rooms.Count;
            List<byte> bytes = new List<byte>(DataParse.StructToBytes(header));
            foreach (RoomDef r in rooms)
            {
                ComRoomInfo info = new ComRoomInfo();
                info.uComType = 1;
                info.uKindID = req.sItem.uKindID;
                info.uNameID = gameID;
                info.uRoomID = r.RoomID;
                info.uPeopleCount = RoomPeopleCount(r.RoomID);
                info.uDeskPeople = r.DeskPeople;
                info.uDeskCount = r.DeskCount;
                info.uServicePort = (uint)server.W.PortOf(r.RoomID);
                info.szServiceIP = ip;
                info.szGameRoomName = GameData.Fixed(r.Name, 61);
                info.uVer = 4;
                info.dwRoomRule = r.Rules;
                info.bVIPRoom = (byte)((r.Rules & 0x00000002) != 0 ? 1 : 0);
                info.iLessPoint = r.LessMoney;
                info.iBasePoint = r.BasePoint;
                info.iLessMoney2Enter = r.LessMoney;
                info.iMaxMoney2Enter = r.MaxMoney;
                info.szProxySrvIP = new uint[10];
                info.szProxySrvIP[0] = ip;
                info.iRoomLevel = r.Level;
                bytes.AddRange(DataParse.StructToBytes(info));
            }
            s.Conn.Send((uint)MDM_GP_LIST.MDM_GP_LIST, (uint)ASS_GP_LIST.ASS_GP_LIST_ROOMSCORELIST, 0, bytes.ToArray());
        }

        static byte[] CountAndItems<T>(List<T> items)
        {
            List<byte> bytes = new List<byte>(BitConverter.GetBytes(items.Count));
            foreach (T item in items)
            {
                bytes.AddRange(DataParse.StructToBytes(item));
            }
            return bytes.ToArray();
        }

        void LevelLists(ZSession s)
        {
            GameData g = server.Games;
            uint main = (uint)MDM_GR_LEVEL.MDM_GR_LEVEL;
            s.Conn.Send(main, (uint)ASS_LEVEL.ASS_LEVELLIST_RSP, 0, CountAndItems(g.Levels));
            s.Conn.Send(main, (uint)ASS_LEVEL.ASS_LEVELREWARD_RSP, 0, CountAndItems(g.LevelRewards));
            s.Conn.Send(main, (uint)ASS_LEVEL.ASS_LEVEL_GRADE_RSP, 0, CountAndItems(g.LevelGrades));
        }

        static MSG_S_REFRASH_VIP_INFO_RSP VipInfo(Account a)
        {
            int level = GameData.VipLevelOf(a.VipRecharge);
            int top = GameData.VipRecharge.Length - 1;
            int next = Math.Min(level + 1, top);
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            MSG_S_REFRASH_VIP_INFO_RSP r = new MSG_S_REFRASH_VIP_INFO_RSP();
            r.iUserID = a.UserID;
            r.iVipLevel = level;
            r.iLevelTreasure = GameData.VipRecharge[level];
            r.ucGoldSpreeStatus = (byte)(a.GoldSpreeDate == today ? 1 : 0);
            r.ucDiamonSpreeStatus = (byte)(a.DiamondSpreeDate == today ? 1 : 0);
            r.iNextLevelTreasure = Math.Max(0, GameData.VipRecharge[next] - a.VipRecharge);   //"再充值N元宝"
            r.iRechangeNum = a.VipRecharge;
            r.iNexVipLevel = next;
            r.iDiamondTrearsure = GameData.DiamondTreasure;
            r.iDiamondRewardMomey = GameData.DiamondRewardMoney;
            return r;
        }

        /// <summary>
        /// Handle 0 + MSG_S_GAME_NET_CUT_FINISH_INFO when a game of this user ended while cut off
        /// (the client then shows Hall_Cut_01/02); handle 1 = nothing to report.
        /// </summary>
        void CutInfo(ZSession s, Account a)
        {
            uint main = (uint)MDM_GR_LLM.MDM_LOTTERY;
            uint ass = (uint)ASS_LLM.ASS_GR_SYS_ACTIVE_INFO_RSP;
            string detail;
            lock (server.Accounts.Lock)
            {
                detail = a.CutGameDetail;
                if (detail != null)
                {
                    a.CutGameDetail = null;
                    server.Accounts.Save();
                }
            }
            if (detail == null)
            {
                s.Conn.Send(main, ass, 1);
                return;
            }
            MSG_S_GAME_NET_CUT_FINISH_INFO info = new MSG_S_GAME_NET_CUT_FINISH_INFO();
            info.iUserID = a.UserID;
            info.szGameDetail = GameData.Fixed(detail, 256);
            s.Conn.Send(main, ass, 0, info);
        }
    }
}
