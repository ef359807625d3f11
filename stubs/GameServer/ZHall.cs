// Server stand-in: the lobby's (Z) pushes after a login (ranking, GM-feedback reply), the link drop on option and
// the log of the client's heartbeats.
using System;
using System.Collections.Generic;
using System.Threading;

namespace GameServer
{
    public partial class ZServer
    {
        readonly HashSet<int> droppedUsers = new HashSet<int>();
        readonly HashSet<int> heartBeatLinks = new HashSet<int>();

        /// <summary>
        /// The first client heartbeat of each link is logged.
        /// </summary>
        void ClientHeartBeat(ZSession s)
        {
            lock (heartBeatLinks)
            {
                if (!heartBeatLinks.Add(s.Conn.ID))
                {
                    return;
                }
            }
            Log.Write(s.Conn.Name + " heartbeat from user " + s.UserID);
        }

        /// <summary>
        /// After a login: the ranking (the two richest accounts, as the client reads it: exactly two
        /// MSG_GR_RS_RANKING); the GM-feedback reply when --gm-reply is given; with --drop-z-after the
        /// user's first link is closed that many seconds later (the client then reconnects and logs in again).
        /// </summary>
        void AfterLogin(ZSession s, Account a)
        {
            List<byte> ranking = new List<byte>();
            List<Account> top = server.Accounts.Richest(2);
            for (int i = 0; i < 2; i++)
            {
                MSG_GR_RS_RANKING r = new MSG_GR_RS_RANKING();
                r.nRank = i;
                if (i < top.Count)
                {
                    r.dwUserID = top[i].UserID;
                    r.szNickName = GameData.Fixed(top[i].NickName, 61);
                    r.iMoney = top[i].Money + top[i].Bank;
                }
                ranking.AddRange(DataParse.StructToBytes(r));
            }
            s.Conn.Send((uint)NetMsgType.MDM_GP_RANKING, (uint)MessageCodeType.ASS_GR_GET_RANKING_SUCCESS, 0, ranking.ToArray());

            if (server.Options.GmReply >= 0)
            {
                s.Conn.Send((uint)MDM_GP_PLAYER_2_GM.MDM_GP_PLAYER_2_GM, (uint)ASS_GP_PLAYER2GM.ASS_GP_PLAYER2GM_ADVICE_RESPONSE, (uint)server.Options.GmReply);
                Log.Write("Z GM reply " + server.Options.GmReply + " to user " + a.UserID);
            }

            int after = server.Options.DropZAfter;
            lock (droppedUsers)
            {
                if (after <= 0 || !droppedUsers.Add(a.UserID))
                {
                    return;
                }
            }
            Connection conn = s.Conn;
            ThreadPool.QueueUserWorkItem(_ =>
            {
                Thread.Sleep(after * 1000);
                Log.Write("Z drops " + conn.Name + " (user " + a.UserID + ")");
                conn.Close();
            });
        }
    }
}
