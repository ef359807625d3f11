// Server stand-in: the web service's pay and bank endpoints (amount lists, orders of a billing stand-in that never pays,
// card pay refused, passwords).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using LitJson;

namespace GameServer
{
    /// <summary>
    /// Orders are created and kept (in memory) but the billing stand-in never confirms a payment: every
    /// order stays unpaid (Pay_QueryOrder IsDone=false) and no order ever credits an account.
    /// </summary>
    public class WebServices2
    {
        /// <summary>
        /// The amounts (Pay_Money / ApplePay_Money): ID, price in 元 (Value), 游戏币 given (Wallet).
        /// </summary>
        public static readonly int[,] PayAmounts = new int[,] { { 1, 6, 60000 }, { 2, 30, 300000 }, { 3, 98, 1000000 }, { 4, 298, 3100000 } };

        //the pay ways the client asks for: 4 Alipay, 17 WeChat, 56 JuBaoYun, 75 JTPay
        static readonly string[] PayWays = new string[] { "4", "17", "56", "75" };

        class Order
        {
            public string OrderNo;
            public int UserID;
            public int AmountID;
            public string Way;
        }

        readonly Server server;
        readonly Dictionary<string, Order> orders = new Dictionary<string, Order>();
        int nextOrder = 1;

        public WebServices2(Server server)
        {
            this.server = server;
        }

        static string Reply(string code, string msg, JsonData data)
        {
            JsonData r = new JsonData();
            r["code"] = code;
            r["msg"] = msg;
            r["data"] = data;
            return r.ToJson();
        }

        static string Reply(string code, string msg, string data)
        {
            return Reply(code, msg, new JsonData(data ?? string.Empty));
        }

        static string Get(NameValueCollection q, string name)
        {
            string v = q[name];
            return v == null ? string.Empty : v.Trim();
        }

        /// <summary>
        /// null = not one of these endpoints.
        /// </summary>
        public string Handle(string name, NameValueCollection q)
        {
            switch (name)
            {
                case "EditUserPwd": return EditUserPwd(q);
                case "Pay_Money": return Array.IndexOf(PayWays, Get(q, "way")) >= 0 ? AmountList() : Reply("-1", "不支持的支付方式", string.Empty);
                case "ApplePay_Money": return AmountList();
                case "AliPay_CreateOrder": return CreateOrder(q, "alipay");
                case "WechatPay_CreateOrder": return CreateOrder(q, "wechat");
                case "JuBaoYunPay_CreateOrder": return CreateOrder(q, "jubaoyun");
                case "JtPay_CreateOrder": return CreateOrder(q, "jtpay");
                case "SDKCreateOrder": return CreateOrder(q, "sdk");
                case "ApplePay_CreateOrder": return CreateOrder(q, "apple");
                case "Pay_QueryOrder": return QueryOrder(q);
                case "CardPay":
                    Log.Write("web service: card pay " + Get(q, "userName") + " refused");
                    return Reply("-1", "点卡充值暂未开通", string.Empty);
                case "ApplePay_Receipt":
                case "SDKOrderNotify":
                    return Reply("-1", "支付未完成", string.Empty);
            }
            return null;
        }

        /// <summary>
        /// pType 1 = login password, 2 = bank password; old and new are plain text.
        /// </summary>
        string EditUserPwd(NameValueCollection q)
        {
            int userID;
            int.TryParse(Get(q, "uId"), out userID);
            string pType = Get(q, "pType");
            string oldPwd = Get(q, "oldPwd");
            string newPwd = Get(q, "newPwd");
            AccountStore store = server.Accounts;
            lock (store.Lock)
            {
                Account a = store.FindByID(userID);
                if (a == null || (pType != "1" && pType != "2"))
                {
                    return Reply("-1", "参数错误", string.Empty);
                }
                string current = pType == "2" ? a.BankPass : a.Pass;
                if (!string.Equals(current, AccountStore.MD5Hex(oldPwd), StringComparison.OrdinalIgnoreCase))
                {
                    Log.Write("web service: " + a.Name + " password change refused (wrong old password)");
                    return Reply("-1", "原密码错误！", string.Empty);
                }
                if (newPwd.Length < 6 || newPwd.Length > 16)
                {
                    return Reply("-1", "新密码长度不正确！", string.Empty);
                }
                if (pType == "2")
                {
                    a.BankPass = AccountStore.MD5Hex(newPwd);
                }
                else
                {
                    a.Pass = AccountStore.MD5Hex(newPwd);
                }
                store.Save();
                Log.Write("web service: " + a.Name + " " + (pType == "2" ? "bank" : "login") + " password changed");
                return Reply("1000", "修改成功", string.Empty);
            }
        }

        static string AmountList()
        {
            JsonData list = new JsonData();
            list.SetJsonType(JsonType.Array);
            for (int i = 0; i < PayAmounts.GetLength(0); i++)
            {
                JsonData item = new JsonData();
                item["ID"] = PayAmounts[i, 0];
                item["Value"] = PayAmounts[i, 1];
                item["Wallet"] = PayAmounts[i, 2];
                list.Add(item);
            }
            return Reply("1000", "成功", list);
        }

        string CreateOrder(NameValueCollection q, string way)
        {
            int userID, amountID;
            int.TryParse(Get(q, "uId"), out userID);
            int.TryParse(Get(q, "mId"), out amountID);
            int row = -1;
            for (int i = 0; i < PayAmounts.GetLength(0); i++)
            {
                if (PayAmounts[i, 0] == amountID)
                {
                    row = i;
                }
            }
            if (server.Accounts.FindByID(userID) == null || row < 0)
            {
                return Reply("-1", "参数错误", string.Empty);
            }
            Order o = new Order();
            lock (orders)
            {
                o.OrderNo = DateTime.Now.ToString("yyyyMMddHHmmss") + (nextOrder++).ToString("0000");
                o.UserID = userID;
                o.AmountID = amountID;
                o.Way = way;
                orders[o.OrderNo] = o;
            }
            Log.Write("web service: order " + o.OrderNo + " " + way + " user " + userID + " amount " + PayAmounts[row, 1] + " (unpaid)");
            JsonData data = new JsonData();
            switch (way)
            {
                case "alipay":
                    return Reply("1000", "成功", o.OrderNo + "|out_trade_no=" + o.OrderNo + "&total_fee=" + PayAmounts[row, 1] + ".00");
                case "wechat":
                    data["appid"] = "wx-stand-in";
                    data["noncestr"] = Guid.NewGuid().ToString("N");
                    data["package"] = "Sign=WXPay";
                    data["partnerid"] = "stand-in";
                    data["prepayid"] = "prepay" + o.OrderNo;
                    data["timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
                    data["sign"] = AccountStore.MD5Hex(o.OrderNo);
                    data["orderNo"] = o.OrderNo;
                    return Reply("1000", "成功", data);
                case "jtpay":
                    data["orderNo"] = o.OrderNo;
                    data["token"] = AccountStore.MD5Hex("jt" + o.OrderNo);
                    return Reply("1000", "成功", data);
                case "sdk":
                    data["orderNo"] = o.OrderNo;
                    return Reply("1000", "成功", data);
                default:
                    return Reply("1000", "成功", o.OrderNo);
            }
        }

        string QueryOrder(NameValueCollection q)
        {
            string orderNo = Get(q, "orderno");
            lock (orders)
            {
                if (!orders.ContainsKey(orderNo))
                {
                    return Reply("-1", "订单不存在", string.Empty);
                }
            }
            JsonData data = new JsonData();
            data["OrderNo"] = orderNo;
            data["IsDone"] = false;
            return Reply("1000", "成功", data);
        }
    }
}
