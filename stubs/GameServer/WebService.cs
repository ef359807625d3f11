// Server stand-in: the web service /<Name>.britetro?query (or its form POSTed), answering LitJSON {code,msg,data} ("1000" = OK).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using LitJson;

namespace GameServer
{
    /// <summary>
    /// The query carries dt and sign (MD5 of the sorted values + a shared secret, ParameterUtils); the
    /// secret in the client is a redacted placeholder, so the sign is not checked here.
    /// </summary>
    public class WebService
    {
        public class Notice
        {
            public int ID;
            public string Title;
            public string Date;
            public string Content;
        }

        public static readonly List<Notice> Notices = new List<Notice>
        {
            new Notice { ID = 1, Title = "欢迎来到游戏大厅", Date = "2026-12-01 10:00:00", Content = "<p>欢迎来到游戏大厅！</p><p>新注册的账号赠送游戏币，祝您游戏愉快。</p>" },
            new Notice { ID = 2, Title = "文明游戏公告", Date = "2026-12-10 09:30:00", Content = "<p>请文明游戏，合理安排游戏时间。</p>" },
        };

        const string TreatyText = "<h3>用户协议</h3><p>1. 用户应妥善保管账号和密码。</p><p>2. 游戏币仅用于游戏内娱乐，不得用于任何形式的交易。</p><p>3. 请遵守法律法规，文明游戏。</p>";

        readonly Server server;
        WebServices2 payAndBank;
        readonly Random random = new Random();
        //phone -> (code, expiry)
        readonly Dictionary<string, KeyValuePair<string, DateTime>> phoneCodes = new Dictionary<string, KeyValuePair<string, DateTime>>();

        static readonly Regex PhoneRegex = new Regex(@"^1[34578]\d{9}$");

        public WebService(Server server)
        {
            this.server = server;
            payAndBank = new WebServices2(server);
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

        public string Handle(string name, NameValueCollection query)
        {
            switch (name)
            {
                case "QuickRegUser": return QuickRegUser(query);
                case "RegUser": return RegUser(query);
                case "Treaty": return Reply("1000", "成功", TreatyText);
                case "PhoneSendCode": return PhoneSendCode(query);
                case "PhoneVailCode": return PhoneVailCode(query);
                case "SDKLogin": return Reply("-1", "渠道登录暂不可用", "渠道登录暂不可用");
                case "News_List": return NewsList();
                case "News_Detailed": return NewsDetailed(query);
            }
            string more = payAndBank.Handle(name, query);     //pay and bank endpoints: WebServices2.cs
            if (more != null) return more;
            Log.Write("web service: unknown " + name);
            return Reply("-1", "未知的服务" + name, string.Empty);
        }

        /// <summary>
        /// A guest account for the device token: a new name#password to register with RegUser, or
        /// -1011 with the name#password the device already has.
        /// </summary>
        string QuickRegUser(NameValueCollection q)
        {
            string token = Get(q, "token");
            if (token.Length == 0)
            {
                return Reply("-1", "参数错误", "参数错误");
            }
            AccountStore store = server.Accounts;
            lock (store.Lock)
            {
                Account old = store.FindByGuestToken(token);
                if (old != null)
                {
                    return Reply("-1011", "该设备已有账号", old.Name + "#" + old.GuestPassword);
                }
                string name;
                do
                {
                    name = "yk" + random.Next(100000, 1000000);
                }
                while (store.FindByName(name) != null);
                string pwd = random.Next(10000000, 100000000).ToString();
                return Reply("1000", "成功", name + "#" + pwd);
            }
        }

        /// <summary>
        /// Registers the guest account QuickRegUser proposed (bank password "12345678", as the bank
        /// panel tells a guest).
        /// </summary>
        string RegUser(NameValueCollection q)
        {
            string token = Get(q, "token");
            string userName = Get(q, "userName");
            string userPwd = Get(q, "userPwd");
            string nickName = Get(q, "nickName");
            int areaID, agencyID;
            int.TryParse(Get(q, "areaId"), out areaID);
            int.TryParse(Get(q, "agencyId"), out agencyID);
            if (userName.Length == 0 || userPwd.Length == 0)
            {
                return Reply("-1", "用户名或密码不能为空", string.Empty);
            }
            AccountStore store = server.Accounts;
            lock (store.Lock)
            {
                Account old = store.FindByGuestToken(token);
                if (old != null)
                {
                    return Reply("-1011", "该设备已有账号", old.Name + "#" + old.GuestPassword);
                }
                if (store.FindByName(userName) != null)
                {
                    return Reply("-1002", "该用户名已存在", string.Empty);
                }
                if (nickName.Length == 0)
                {
                    nickName = userName;
                }
                Account a = store.Create(userName, nickName, AccountStore.MD5Hex(userPwd), AccountStore.MD5Hex("12345678"), true, areaID, agencyID, token);
                a.GuestToken = token;
                a.GuestPassword = userPwd;
                store.Save();
                Log.Write("guest account " + a.Name + " id " + a.UserID);
                return Reply("1000", "成功", a.Name + "#" + userPwd);
            }
        }

        /// <summary>
        /// Sends (here: writes to the log, where a tester reads it) a 6-digit code for the phone.
        /// </summary>
        string PhoneSendCode(NameValueCollection q)
        {
            string phone = Get(q, "phone");
            string codeType = Get(q, "codeType");
            if (!PhoneRegex.IsMatch(phone))
            {
                return Reply("-1", "手机号码错误", "手机号码错误");
            }
            if (codeType == "9" && server.Accounts.IsPhoneUsed(phone))
            {
                return Reply("-1", "该手机号已注册", "该手机号已注册");
            }
            string code;
            lock (phoneCodes)
            {
                code = random.Next(0, 1000000).ToString("000000");
                phoneCodes[phone] = new KeyValuePair<string, DateTime>(code, DateTime.UtcNow.AddMinutes(10));
            }
            Log.Write("phone code " + phone + " " + code);
            return Reply("1000", "发送成功", string.Empty);
        }

        string PhoneVailCode(NameValueCollection q)
        {
            string phone = Get(q, "phone");
            string phoneCode = Get(q, "phoneCode");
            lock (phoneCodes)
            {
                KeyValuePair<string, DateTime> entry;
                if (phoneCodes.TryGetValue(phone, out entry) && entry.Key == phoneCode && entry.Value > DateTime.UtcNow)
                {
                    phoneCodes.Remove(phone);
                    return Reply("1000", "验证成功", string.Empty);
                }
            }
            return Reply("-1", "验证码错误", "验证码错误");
        }

        static string NewsList()
        {
            JsonData list = new JsonData();
            list.SetJsonType(JsonType.Array);
            foreach (Notice n in Notices)
            {
                JsonData item = new JsonData();
                item["ID"] = n.ID;
                item["Title"] = n.Title;
                item["PublishDate"] = n.Date;
                list.Add(item);
            }
            return Reply("1000", "成功", list);
        }

        static string NewsDetailed(NameValueCollection q)
        {
            int id;
            int.TryParse(Get(q, "nId"), out id);
            foreach (Notice n in Notices)
            {
                if (n.ID == id)
                {
                    JsonData data = new JsonData();
                    data["ID"] = n.ID;
                    data["Title"] = n.Title;
                    data["Content"] = n.Content;
                    return Reply("1000", "成功", data);
                }
            }
            return Reply("-1", "公告不存在", string.Empty);
        }
    }
}
