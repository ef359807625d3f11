// Server stand-in: the lobby's (Z) hall services: bank, transfer, gift money, VIP gifts, props, lottery wheel, marquee.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// Rules (all amounts in 游戏币 unless said):
    /// - The first frame of a logged-in link gets the transfer config (MSG_MONEY_TRANS_CONFIG) and the
    ///   marquee messages of marquee.txt in the data folder; marquee.txt is pushed again every
    ///   MarqueeSeconds to every logged-in link. A line is "text" or "maqType|text" (type 0 is not a
    ///   banner message); "&lt;|n" colour markers are the client's.
    /// - Bank: deposit moves money to the bank (refused while the user is in a game room); withdraw and
    ///   transfer need the bank password; BankPasswordChances wrong passwords a day lock the bank for the
    ///   day. A transfer costs TransTax percent on top, taken from the sender's bank; the receiver gets
    ///   the amount in his wallet and is told if online; at least TransMin, at most DailyTransferLimit a day.
    /// - VIP: the gold gift (VIP only, once a day) gives GoldSpree rewards; the diamond gift (VIP only, once
    ///   a day) costs DiamondTreasure 元宝 and gives DiamondRewardMoney.
    /// - Props: prices from the prop table (prop.xml serves the same table); bought props are counted
    ///   per user; presentGold goes to the wallet.
    /// - Lottery wheel: one draw a day, reward drawn here by weight and added to the wallet.
    /// Balances the client cannot work out itself are sent as ASS_GP_USER_REFLASH (absolute values).
    /// </summary>
    public partial class ZServer
    {
        public const int TransTax = 2;                  //percent
        public const int TransMin = 5000;
        public const int DailyTransferLimit = 1000000;
        public const int BankPasswordChances = 5;
        public const int MarqueeSeconds = 60;

        /// <summary>
        /// VIP gold gift: (iRewardType 1 bank / 2 奖券 / 4 元宝, amount).
        /// </summary>
        public static readonly int[,] GoldSpree = new int[,] { { 1, 20000 }, { 2, 50 }, { 4, 5 } };

        /// <summary>
        /// The wheel: 8 slots (iUIIndex 1..8), reward and weight.
        /// </summary>
        public static readonly int[] WheelRewards = new int[] { 100, 500, 1000, 2000, 5000, 10000, 20000, 50000 };
        static readonly int[] WheelWeights = new int[] { 30, 25, 18, 12, 8, 4, 2, 1 };

        public class Prop
        {
            public int PropID;
            public string Name;
            public int Price;
            public int VipPrice;
            public int MoneyType;       //0 游戏币, 1 元宝, 2 奖券
            public int PresentGold;
            public string Intro;
        }

        public static readonly List<Prop> Props = new List<Prop>
        {
            new Prop { PropID = 200, Name = "小喇叭", Price = 1000, VipPrice = 800, MoneyType = 0, PresentGold = 0, Intro = "在大厅发送一条跑马灯消息" },
            new Prop { PropID = 201, Name = "金币礼包", Price = 5, VipPrice = 5, MoneyType = 1, PresentGold = 6000, Intro = "购买即送6000游戏币" },
            new Prop { PropID = 202, Name = "银币礼包", Price = 100, VipPrice = 90, MoneyType = 2, PresentGold = 15000, Intro = "购买即送15000游戏币" },
        };

        /// <summary>
        /// Whether the user sits in a game room (the room server sets it); the bank refuses deposits then.
        /// </summary>
        public Func<int, bool> InGameRoom = userID => false;

        readonly ConditionalWeakTable<ZSession, StrongBox<int>> greeted = new ConditionalWeakTable<ZSession, StrongBox<int>>();
        readonly object dayLock = new object();
        //per user, today only: wrong bank passwords, amount transferred, lottery drawn; and props bought
        readonly Dictionary<int, int> bankPwdErrors = new Dictionary<int, int>();
        readonly Dictionary<int, int> transferredToday = new Dictionary<int, int>();
        readonly HashSet<int> drawnToday = new HashSet<int>();
        readonly Dictionary<int, Dictionary<int, int>> propsBought = new Dictionary<int, Dictionary<int, int>>();
        string today = "";
        readonly Random random = new Random();
        Thread marqueeThread;

        void NewDay()
        {
            string d = DateTime.Now.ToString("yyyy-MM-dd");
            if (d != today)
            {
                today = d;
                bankPwdErrors.Clear();
                transferredToday.Clear();
                drawnToday.Clear();
            }
        }

        /// <summary>
        /// The hall services; false = not one of them (ZServer goes on with its own handlers).
        /// </summary>
        bool HandleService(ZSession s, Account a, NetMessageHead head, byte[] body)
        {
            Greet(s, a);
            uint main = head.dwMainID;
            uint ass = head.dwAssistantID;
            if (main == (uint)MAIN_CMD.MDM_GR_BANK)
            {
                switch (ass)
                {
                    case (uint)SUB_CMD.SUB_GR_SAVE_MONEY: SaveMoney(s, a, DataParse.BytesToStruct<MSG_GR_S_CheckMoney>(body)); return true;
                    case (uint)SUB_CMD.SUB_GR_TAKE_MONEY:
                        {
                            MSG_GR_S_CheckMoneyWithPwd_t req = DataParse.BytesToStruct<MSG_GR_S_CheckMoneyWithPwd_t>(body);
                            uint code = TakeMoney(a, req.uCount, GameData.Text(req.szMD5Pass));
                            SendCheckMoney(s.Conn, (uint)MessageCodeType.MDM_GP_OPERATION_RECORD, code, a.UserID, (int)req.uCount);
                            return true;
                        }
                    case (uint)SUB_CMD.SUB_GR_ACCOUNT_TRANS:
                        {
                            MSG_TRANS_MONEY req = DataParse.BytesToStruct<MSG_TRANS_MONEY>(body);
                            Transfer(s, a, server.Accounts.FindByName(GameData.Text(req.szDestName)), req.uMoney, GameData.Text(req.szMD5Pass));
                            return true;
                        }
                    case (uint)SUB_CMD.SUB_GR_USERID_TRANS:
                        {
                            MSG_TRANS_MONEY_BYUSERID req = DataParse.BytesToStruct<MSG_TRANS_MONEY_BYUSERID>(body);
                            Transfer(s, a, server.Accounts.FindByID((int)req.uDestUserID), req.uMoney, GameData.Text(req.szMD5Pass));
                            return true;
                        }
                    case (uint)SUB_CMD.SUB_GR_UNLOCK_GIVE_MONEY: UnlockGiveMoney(s, a, DataParse.BytesToStruct<MSG_C_UNLOCK_GIVE_MONEY>(body)); return true;
                }
                return false;
            }
            if (main == (uint)MDM_GR_VIP.MDM_GR_VIP && ass == (uint)ASS_GR_VIP.ASS_C_OPEN_VIP_GOLDSPREE_REQ)
            {
                GoldGift(s, a);
                return true;
            }
            if (main == (uint)MDM_GR_VIP.MDM_GR_VIP && ass == (uint)ASS_GR_VIP.ASS_C_OPEN_VIP_DIAMONDSPREE_REQ)
            {
                DiamondGift(s, a);
                return true;
            }
            if (main == (uint)MDM_GP_PROP.MDM_GP_PROP && ass == (uint)ASS_GP_PROP.ASS_GP_PROP_BUY)
            {
                BuyProp(s, a, DataParse.BytesToStruct<TAG_PROP_BUY>(body));
                return true;
            }
            if (main == (uint)NetMsgType.MDM_GP_HALL_CJ)
            {
                if (ass == (uint)ASS_GP_HALL_CJ.ASS_GP_HALL_CJ_CONFIG)
                {
                    WheelConfig(s, a);
                    return true;
                }
                if (ass == (uint)ASS_GP_HALL_CJ.ASS_GP_HALL_CJ_REWARD)
                {
                    WheelDraw(s, a);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Once per login on a link: the transfer config and the marquee file.
        /// </summary>
        void Greet(ZSession s, Account a)
        {
            RegisterBankOnW();
            StrongBox<int> box = greeted.GetOrCreateValue(s);
            lock (box)
            {
                if (box.Value == a.UserID)
                {
                    return;
                }
                box.Value = a.UserID;
            }
            MSG_MONEY_TRANS_CONFIG config = new MSG_MONEY_TRANS_CONFIG();
            config.iTransTax = TransTax;
            config.iTransMin = TransMin;
            config.iTransFlag = 1;
            s.Conn.Send((uint)MessageCodeType.MDM_GP_FEIDEE, (uint)MessageCodeType.ASS_GP_FEIDEE_UER_MENOY_CONFIG, 0, config);
            byte[] marquee = MarqueeFromFile();
            if (marquee != null)
            {
                s.Conn.Send((uint)NetMsgType.MDM_GP_SERVICE, (uint)NetMsgType.ASS_GP_CALL_NEW_NOTICE, 0, marquee);
            }
            StartMarqueeTimer();
        }

        public MSG_GP_USER_REFLASH UserReflash(Account a)
        {
            GameData g = server.Games;
            int level = g.LevelOf(a.Experience);
            int vip = GameData.VipLevelOf(a.VipRecharge);
            MSG_GP_USER_REFLASH r = new MSG_GP_USER_REFLASH();
            r.dwUserID = a.UserID;
            r.dwBank = a.Bank;
            r.dwMoney = a.Money;
            r.dwTreasure = a.Treasure;
            r.iExperience = a.Experience;
            r.iExchangeBill = a.ExchangeBill;
            r.iMaxExpVal = g.MaxExpOf(level);
            r.iLevel = level;
            r.iVipLevel = vip;
            r.iVipFace = vip;
            r.iVipAnimation = vip;
            return r;
        }

        /// <summary>
        /// The account's balances to every link of the user (ASS_GP_USER_REFLASH).
        /// </summary>
        public void PushUserInfo(Account a)
        {
            PushToUser(a.UserID, (uint)MessageCodeType.MDM_GP_USER, (uint)MessageCodeType.ASS_GP_USER_REFLASH, 0, DataParse.StructToBytes(UserReflash(a)));
        }

        //---------------- 银行 ----------------

        static void SendCheckMoney(Connection conn, uint main, uint code, int userID, int amount)
        {
            uint ass = (uint)NetMsgType.ASS_GR_GET_MONEY;
            if (code != (uint)NetMsgType.ASS_GR_GET_MONEY_SUCCESS)
            {
                conn.Send(main, ass, code);
                return;
            }
            MSG_GR_CheckMoney r = new MSG_GR_CheckMoney();
            r.dwUserID = userID;
            r.dwCheckOut = amount;
            conn.Send(main, ass, code, r);
        }

        void SaveMoney(ZSession s, Account a, MSG_GR_S_CheckMoney req)
        {
            uint main = (uint)MessageCodeType.MDM_GP_OPERATION_RECORD;
            uint ass = (uint)NetMsgType.ASS_GR_SAVE_MONEY;
            if (InGameRoom(a.UserID))
            {
                s.Conn.Send(main, ass, (uint)NetMsgType.ASS_GR_SAVE_MONEY_GAMEROOM_ERR);
                return;
            }
            AccountStore store = server.Accounts;
            lock (store.Lock)
            {
                if (req.uCount == 0 || req.uCount > a.Money)
                {
                    Log.Write("Z bank " + a.Name + " save " + req.uCount + ": refused (money " + a.Money + ")");
                    s.Conn.Send(main, ass, (uint)NetMsgType.ASS_GR_SAVE_MONEY_ERR);
                    return;
                }
                a.Money -= (int)req.uCount;
                a.Bank += (int)req.uCount;
                store.Save();
            }
            Log.Write("Z bank " + a.Name + " save " + req.uCount + ": money " + a.Money + " bank " + a.Bank);
            MSG_GR_CheckMoney r = new MSG_GR_CheckMoney();
            r.dwUserID = a.UserID;
            r.dwCheckOut = (int)req.uCount;
            s.Conn.Send(main, ass, (uint)NetMsgType.ASS_GR_SAVE_MONEY_SUCCESS, r);
        }

        /// <summary>
        /// Checks the bank password (counting wrong ones); ASS_GR_GET_MONEY_SUCCESS when it is right.
        /// </summary>
        uint CheckBankPassword(Account a, string md5Pass)
        {
            lock (dayLock)
            {
                NewDay();
                int errors;
                bankPwdErrors.TryGetValue(a.UserID, out errors);
                if (errors >= BankPasswordChances)
                {
                    return (uint)NetMsgType.ASS_GR_PASSWORD_ERR_LOCK;
                }
                if (!string.Equals(a.BankPass, md5Pass, StringComparison.OrdinalIgnoreCase))
                {
                    bankPwdErrors[a.UserID] = ++errors;
                    return errors >= BankPasswordChances ? (uint)NetMsgType.ASS_GR_PASSWORD_ERR_LOCK : (uint)NetMsgType.ASS_GR_PASSWORD_ERR;
                }
                bankPwdErrors.Remove(a.UserID);
                return (uint)NetMsgType.ASS_GR_GET_MONEY_SUCCESS;
            }
        }

        /// <summary>
        /// Bank → wallet with the bank password (Z and the room server's 107/2); the handle code of the reply.
        /// </summary>
        public uint TakeMoney(Account a, uint count, string md5Pass)
        {
            uint code = CheckBankPassword(a, md5Pass);
            AccountStore store = server.Accounts;
            if (code == (uint)NetMsgType.ASS_GR_GET_MONEY_SUCCESS)
            {
                lock (store.Lock)
                {
                    if (a.Bank <= 0)
                    {
                        code = (uint)NetMsgType.ASS_GR_NO_MONEY;
                    }
                    else if (count == 0 || count > a.Bank)
                    {
                        code = (uint)NetMsgType.ASS_GR_GET_MONEY_ERR;
                    }
                    else
                    {
                        a.Bank -= (int)count;
                        a.Money += (int)count;
                        store.Save();
                    }
                }
            }
            Log.Write("Z bank " + a.Name + " take " + count + ": " + (NetMsgType)code + " money " + a.Money + " bank " + a.Bank);
            return code;
        }

        bool bankOnW;

        /// <summary>
        /// The in-game bank (UIGameBank): W (107, 2) MSG_GR_S_CheckMoneyWithPwd_t, answered on W under 107 as on Z.
        /// Registered with the first logged-in Z frame (a player logs in on Z before he reaches W).
        /// </summary>
        void RegisterBankOnW()
        {
            lock (dayLock)
            {
                if (bankOnW || server.W == null)
                {
                    return;
                }
                bankOnW = true;
            }
            server.W.Handle((uint)MainID_t.MDM_GR_MONEY, (user, head, body) =>
            {
                if (head.dwAssistantID != (uint)NetMsgType.ASS_GR_GET_MONEY)
                {
                    Log.Write(user.Conn.Name + " bank: unhandled (107," + head.dwAssistantID + ")");
                    return;
                }
                MSG_GR_S_CheckMoneyWithPwd_t req = DataParse.BytesToStruct<MSG_GR_S_CheckMoneyWithPwd_t>(body);
                uint code = TakeMoney(user.Account, req.uCount, GameData.Text(req.szMD5Pass));
                SendCheckMoney(user.Conn, (uint)MainID_t.MDM_GR_MONEY, code, user.UserID, (int)req.uCount);
            });
        }

        void Transfer(ZSession s, Account a, Account dest, uint money, string md5Pass)
        {
            uint main = (uint)MessageCodeType.MDM_GP_FEIDEE;
            uint ass = (uint)MessageCodeType.ASS_GP_FEIDEE_TRANS_MONEY;
            int tax = (int)(money * (long)TransTax / 100);
            uint code = (uint)NetMsgType.ASS_GR_TRANS_INFO_SECCESS;
            if (dest == null || dest.UserID == a.UserID)
            {
                code = (uint)NetMsgType.ASS_GR_TRANS_ERR_NOT_REG;
            }
            else
            {
                uint pwd = CheckBankPassword(a, md5Pass);
                if (pwd == (uint)NetMsgType.ASS_GR_PASSWORD_ERR_LOCK)
                {
                    code = (uint)NetMsgType.ASS_GR_TRANS_ERR_LOCK;
                }
                else if (pwd != (uint)NetMsgType.ASS_GR_GET_MONEY_SUCCESS)
                {
                    code = (uint)NetMsgType.ASS_GR_TRANS_ERR_PASS;
                }
                else if (money < TransMin)
                {
                    code = (uint)NetMsgType.ASS_GR_TRANS_ERR_LESS_MIN;
                }
            }
            if (code == (uint)NetMsgType.ASS_GR_TRANS_INFO_SECCESS)
            {
                AccountStore store = server.Accounts;
                lock (store.Lock)
                {
                    lock (dayLock)
                    {
                        NewDay();
                        int sent;
                        transferredToday.TryGetValue(a.UserID, out sent);
                        if (a.Bank < money + (long)tax)
                        {
                            code = (uint)NetMsgType.ASS_GR_TRANS_ERR_NO_MONEY;
                        }
                        else if (sent + (long)money > DailyTransferLimit)
                        {
                            code = (uint)NetMsgType.ASS_GR_ERR_MAX_GIVE;
                        }
                        else
                        {
                            transferredToday[a.UserID] = sent + (int)money;
                            a.Bank -= (int)money + tax;
                            dest.Money += (int)money;
                            store.Save();
                        }
                    }
                }
            }
            if (code != (uint)NetMsgType.ASS_GR_TRANS_INFO_SECCESS)
            {
                Log.Write("Z transfer " + a.Name + " -> " + (dest != null ? dest.Name : "?") + " " + money + ": " + (NetMsgType)code);
                s.Conn.Send(main, ass, code);
                return;
            }
            Log.Write("Z transfer " + a.Name + " -> " + dest.Name + " " + money + " tax " + tax + ": bank " + a.Bank + ", " + dest.Name + " money " + dest.Money);
            MSG_TRANS_MONEY_RES r = new MSG_TRANS_MONEY_RES();
            r.iUserID = a.UserID;
            r.iDestUserID = dest.UserID;
            r.uMoney = money;
            r.iTranTax = tax;
            r.szDestName = GameData.Fixed(dest.Name, 61);
            r.szSrcName = GameData.Fixed(a.Name, 61);
            s.Conn.Send(main, ass, code, r);
            PushToUser(dest.UserID, main, ass, code, DataParse.StructToBytes(r));
        }

        void UnlockGiveMoney(ZSession s, Account a, MSG_C_UNLOCK_GIVE_MONEY req)
        {
            uint main = (uint)MessageCodeType.MDM_GP_FEIDEE;
            uint ass = (uint)MessageCodeType.ASS_GP_FEIDEE_WITHDRAW_GIFT_MONEY;
            AccountStore store = server.Accounts;
            MSG_S_UNLOCK_GIVE_MONEY r = new MSG_S_UNLOCK_GIVE_MONEY();
            lock (store.Lock)
            {
                if (req.iUnlockMoneyCnt <= 0 || req.iUserID != a.UserID)
                {
                    s.Conn.Send(main, ass, (uint)NetMsgType.ASS_GR_WITHDRAW_GIFT_MONEY_PARAM_ERR);
                    return;
                }
                if (req.iUnlockMoneyCnt > a.GiveMoneyUnlocked)
                {
                    s.Conn.Send(main, ass, (uint)NetMsgType.ASS_GR_WITHDRAW_GIFT_MONEY_NO_BALANCE);
                    return;
                }
                a.GiveMoneyUnlocked -= req.iUnlockMoneyCnt;
                a.GiveMoneyTotal -= req.iUnlockMoneyCnt;
                a.Money += req.iUnlockMoneyCnt;
                store.Save();
                r.iUserID = a.UserID;
                r.iWalletMoney = a.Money;
                r.iTotalGiveMoney = a.GiveMoneyTotal;
                r.iUnlockGiveMoney = a.GiveMoneyUnlocked;
            }
            Log.Write("Z gift money " + a.Name + " withdraw " + req.iUnlockMoneyCnt + ": money " + a.Money);
            s.Conn.Send(main, ass, (uint)NetMsgType.ASS_GR_GET_GIVE_MONEY_INFO_SUCCESS, r);
        }

        //---------------- VIP ----------------

        void GoldGift(ZSession s, Account a)
        {
            string day = DateTime.Now.ToString("yyyy-MM-dd");
            MSG_S_OPEN_VIP_GOLDSPREE_RSP r = new MSG_S_OPEN_VIP_GOLDSPREE_RSP();
            List<byte> bytes = new List<byte>();
            AccountStore store = server.Accounts;
            lock (store.Lock)
            {
                if (GameData.VipLevelOf(a.VipRecharge) <= 0 || a.GoldSpreeDate == day)
                {
                    r.iResult = 1;
                }
                else
                {
                    a.GoldSpreeDate = day;
                    for (int i = 0; i < GoldSpree.GetLength(0); i++)
                    {
                        REWARD_GOLD_SPRESS_ITERM item = new REWARD_GOLD_SPRESS_ITERM();
                        item.iRewardType = GoldSpree[i, 0];
                        item.iRewardAmount = GoldSpree[i, 1];
                        if (item.iRewardType == 1)
                        {
                            a.Bank += item.iRewardAmount;
                        }
                        else if (item.iRewardType == 2)
                        {
                            a.ExchangeBill += item.iRewardAmount;
                        }
                        else if (item.iRewardType == 4)
                        {
                            a.Treasure += item.iRewardAmount;
                        }
                        bytes.AddRange(DataParse.StructToBytes(item));
                    }
                    store.Save();
                }
            }
            Log.Write("Z VIP gold gift " + a.Name + ": " + (r.iResult == 0 ? "opened" : "refused"));
            bytes.InsertRange(0, DataParse.StructToBytes(r));
            s.Conn.Send((uint)MDM_GR_VIP.MDM_GR_VIP, (uint)ASS_GR_VIP.ASS_S_OPEN_VIP_GOLDSPREE_RSP, 0, bytes.ToArray());
        }

        void DiamondGift(ZSession s, Account a)
        {
            string day = DateTime.Now.ToString("yyyy-MM-dd");
            MSG_S_OPEN_VIP_DIAMONDSPREE_RSP r = new MSG_S_OPEN_VIP_DIAMONDSPREE_RSP();
            AccountStore store = server.Accounts;
            lock (store.Lock)
            {
                if (GameData.VipLevelOf(a.VipRecharge) <= 0 || a.DiamondSpreeDate == day || a.Treasure < GameData.DiamondTreasure)
                {
                    r.iResult = 1;
                }
                else
                {
                    a.DiamondSpreeDate = day;
                    a.Treasure -= GameData.DiamondTreasure;
                    a.Money += GameData.DiamondRewardMoney;
                    store.Save();
                    r.iRewardMoney = GameData.DiamondRewardMoney;
                    r.iDeductionTrearsure = GameData.DiamondTreasure;
                }
            }
            Log.Write("Z VIP diamond gift " + a.Name + ": " + (r.iResult == 0 ? "opened" : "refused"));
            s.Conn.Send((uint)MDM_GR_VIP.MDM_GR_VIP, (uint)ASS_GR_VIP.ASS_S_OPEN_VIP_DIAMONDSPREE_RSP, 0, r);
        }

        //---------------- 道具 ----------------

        void BuyProp(ZSession s, Account a, TAG_PROP_BUY req)
        {
            uint main = (uint)MDM_GP_PROP.MDM_GP_PROP;
            uint ass = (uint)ASS_GP_PROP.ASS_GP_PROP_BUY;
            Prop prop = Props.Find(p => p.PropID == req.nPropID);
            int count = Math.Max(1, req.nPropBuyCount);
            if (prop == null || req.nPropBuyCount <= 0)
            {
                s.Conn.Send(main, ass, 10);
                return;
            }
            int price = (GameData.VipLevelOf(a.VipRecharge) > 0 ? prop.VipPrice : prop.Price) * count;
            AccountStore store = server.Accounts;
            lock (store.Lock)
            {
                int have = prop.MoneyType == 1 ? a.Treasure : prop.MoneyType == 2 ? a.ExchangeBill : a.Money;
                if (have < price)
                {
                    Log.Write("Z prop " + a.Name + " buys " + prop.PropID + ": not enough (" + have + " < " + price + ")");
                    s.Conn.Send(main, ass, 20);
                    return;
                }
                if (prop.MoneyType == 1)
                {
                    a.Treasure -= price;
                }
                else if (prop.MoneyType == 2)
                {
                    a.ExchangeBill -= price;
                }
                else
                {
                    a.Money -= price;
                }
                a.Money += prop.PresentGold * count;
                store.Save();
            }
            lock (dayLock)
            {
                Dictionary<int, int> bought;
                if (!propsBought.TryGetValue(a.UserID, out bought))
                {
                    propsBought[a.UserID] = bought = new Dictionary<int, int>();
                }
                int n;
                bought.TryGetValue(prop.PropID, out n);
                bought[prop.PropID] = n + count;
            }
            Log.Write("Z prop " + a.Name + " buys " + prop.PropID + " x" + count + " for " + price + ": money " + a.Money + " treasure " + a.Treasure + " bill " + a.ExchangeBill);
            s.Conn.Send(main, ass, 80);
            PushUserInfo(a);
        }

        //---------------- 大厅抽奖 ----------------

        bool HasDrawnToday(Account a)
        {
            lock (dayLock)
            {
                NewDay();
                return drawnToday.Contains(a.UserID);
            }
        }

        static byte[] WheelBytes()
        {
            List<byte> bytes = new List<byte>();
            for (int i = 0; i < WheelRewards.Length; i++)
            {
                TagDWRouletteInfo info = new TagDWRouletteInfo();
                info.iUIIndex = i + 1;
                info.iGameMoeny = WheelRewards[i];
                bytes.AddRange(DataParse.StructToBytes(info));
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// The wheel; handle 0 = a draw is left today (the client then opens the wheel).
        /// </summary>
        void WheelConfig(ZSession s, Account a)
        {
            s.Conn.Send((uint)NetMsgType.MDM_GP_HALL_CJ, (uint)ASS_GP_HALL_CJ.ASS_GP_HALL_CJ_CONFIG, HasDrawnToday(a) ? 1u : 0u, WheelBytes());
        }

        void WheelDraw(ZSession s, Account a)
        {
            uint main = (uint)NetMsgType.MDM_GP_HALL_CJ;
            uint ass = (uint)ASS_GP_HALL_CJ.ASS_GP_HALL_CJ_REWARD;
            int slot;
            lock (dayLock)
            {
                NewDay();
                if (!drawnToday.Add(a.UserID))
                {
                    Log.Write("Z wheel " + a.Name + ": already drawn today");
                    s.Conn.Send(main, ass, 1);
                    return;
                }
                int total = 0;
                foreach (int w in WheelWeights)
                {
                    total += w;
                }
                int pick = random.Next(total);
                slot = 0;
                while (pick >= WheelWeights[slot])
                {
                    pick -= WheelWeights[slot];
                    slot++;
                }
            }
            AccountStore store = server.Accounts;
            lock (store.Lock)
            {
                a.Money += WheelRewards[slot];
                store.Save();
            }
            Log.Write("Z wheel " + a.Name + ": slot " + (slot + 1) + " reward " + WheelRewards[slot] + ", money " + a.Money);
            MSG_S_DW_ROULETTE_OPEN_REWARD r = new MSG_S_DW_ROULETTE_OPEN_REWARD();
            r.iUIIndex = slot + 1;
            r.iGameMoeny = WheelRewards[slot];
            s.Conn.Send(main, ass, 0, r);
        }

        //---------------- 跑马灯 ----------------

        static MSG_MAQ_MSG MarqueeMessage(int gameID, int maqType, string text)
        {
            MSG_MAQ_MSG m = new MSG_MAQ_MSG();
            m.iAreaID = -1;
            m.iGameID = gameID;
            m.iShowType = 0;
            m.iMaqType = maqType;
            m.szMsgContent = GameData.Fixed(text, 256);
            return m;
        }

        static byte[] MarqueeBytes(List<MSG_MAQ_MSG> list)
        {
            List<byte> bytes = new List<byte>(BitConverter.GetBytes(list.Count));
            foreach (MSG_MAQ_MSG m in list)
            {
                bytes.AddRange(DataParse.StructToBytes(m));
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// marquee.txt in the data folder as one push; null when there is none.
        /// </summary>
        byte[] MarqueeFromFile()
        {
            string path = Path.Combine(server.Options.DataDir, "marquee.txt");
            if (!File.Exists(path))
            {
                return null;
            }
            List<MSG_MAQ_MSG> list = new List<MSG_MAQ_MSG>();
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                int maqType = 1;
                int bar = line.IndexOf('|');
                if (bar > 0 && int.TryParse(line.Substring(0, bar), out maqType))
                {
                    line = line.Substring(bar + 1);
                }
                else
                {
                    maqType = 1;
                }
                list.Add(MarqueeMessage(0, maqType, line));
            }
            return list.Count > 0 ? MarqueeBytes(list) : null;
        }

        void PushMarqueeToAll(byte[] bytes)
        {
            List<ZSession> list;
            lock (sessions)
            {
                list = new List<ZSession>(sessions);
            }
            foreach (ZSession s in list)
            {
                if (s.UserID != 0)
                {
                    s.Conn.Send((uint)NetMsgType.MDM_GP_SERVICE, (uint)NetMsgType.ASS_GP_CALL_NEW_NOTICE, 0, bytes);
                }
            }
        }

        /// <summary>
        /// A marquee message to every logged-in player (e.g. the room server when a player wins big);
        /// the client shows it if it knows the game (0 = no game).
        /// </summary>
        public void PushMarquee(int gameID, string text, int maqType = 1)
        {
            Log.Write("Z marquee: " + text);
            PushMarqueeToAll(MarqueeBytes(new List<MSG_MAQ_MSG> { MarqueeMessage(gameID, maqType, text) }));
        }

        void StartMarqueeTimer()
        {
            lock (dayLock)
            {
                if (marqueeThread != null)
                {
                    return;
                }
                marqueeThread = new Thread(() =>
                {
                    while (!stopped)
                    {
                        Thread.Sleep(MarqueeSeconds * 1000);
                        byte[] bytes = MarqueeFromFile();
                        if (bytes != null && !stopped)
                        {
                            PushMarqueeToAll(bytes);
                        }
                    }
                });
                marqueeThread.IsBackground = true;
                marqueeThread.Name = "Z marquee";
                marqueeThread.Start();
            }
        }
    }
}
