// Server stand-in: the accounts, kept in a JSON file under the data folder (written after every change).
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace GameServer
{
    public class Account
    {
        public int UserID;
        public string Name = "";
        public string NickName = "";
        public string Pass = "";            //lower-case hex MD5, as the client sends it
        public string BankPass = "";        //lower-case hex MD5
        public string Phone = "";
        public bool Boy = true;
        public int Money;                   //游戏币 (wallet)
        public int Bank;
        public int Treasure;                //元宝
        public int ExchangeBill;            //奖券
        public int Experience;
        public int Fascination;
        public int LogoID;
        public int VipRecharge;             //元宝 recharged in total (VIP level)
        public string GoldSpreeDate = "";   //yyyy-MM-dd the VIP gold gift was opened
        public string DiamondSpreeDate = "";//yyyy-MM-dd the VIP diamond gift was opened
        public int GiveMoneyTotal;          //赠币
        public int GiveMoneyUnlocked;
        public int AreaID;
        public int AgencyID;
        public string Token = "";           //device token of the registration
        public string GuestToken = "";      //QuickRegUser token ("GUID_<device>") of a guest account
        public string GuestPassword = "";   //plain password handed to that device (QuickRegUser -1011)
        public int PwdErrCount;             //wrong passwords today
        public string PwdErrDate = "";      //yyyy-MM-dd of PwdErrCount
        public string CutGameDetail;        //set when a game ended while cut off; null = nothing to report
        public string Created = "";
    }

    public class AccountFile
    {
        public int NextUserID = 10001;
        public List<Account> Accounts = new List<Account>();
    }

    /// <summary>
    /// All accounts; every method locks, and every change is written to the file at once.
    /// </summary>
    public class AccountStore
    {
        public readonly object Lock = new object();
        readonly string path;
        readonly int startMoney;
        AccountFile data;

        static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            IncludeFields = true,
            WriteIndented = true,
            Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        public AccountStore(string path, int startMoney)
        {
            this.path = path;
            this.startMoney = startMoney;
            if (File.Exists(path))
            {
                data = JsonSerializer.Deserialize<AccountFile>(File.ReadAllText(path), JsonOptions);
            }
            if (data == null)
            {
                data = new AccountFile();
            }
            Save();
        }

        public int StartMoney
        {
            get { return startMoney; }
        }

        public static string MD5Hex(string plain)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(plain));
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        public void Save()
        {
            lock (Lock)
            {
                string tmp = path + ".tmp";
                File.WriteAllText(tmp, JsonSerializer.Serialize(data, JsonOptions));
                File.Move(tmp, path, true);
            }
        }

        public Account FindByName(string name)
        {
            lock (Lock)
            {
                foreach (Account a in data.Accounts)
                {
                    if (string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase))
                    {
                        return a;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Login by name or by phone number.
        /// </summary>
        public Account FindByNameOrPhone(string name)
        {
            lock (Lock)
            {
                Account a = FindByName(name);
                if (a != null || string.IsNullOrEmpty(name))
                {
                    return a;
                }
                foreach (Account x in data.Accounts)
                {
                    if (x.Phone == name)
                    {
                        return x;
                    }
                }
                return null;
            }
        }

        public Account FindByNickName(string nickName)
        {
            lock (Lock)
            {
                foreach (Account a in data.Accounts)
                {
                    if (a.NickName == nickName)
                    {
                        return a;
                    }
                }
                return null;
            }
        }

        public Account FindByID(int userID)
        {
            lock (Lock)
            {
                foreach (Account a in data.Accounts)
                {
                    if (a.UserID == userID)
                    {
                        return a;
                    }
                }
                return null;
            }
        }

        public Account FindByGuestToken(string token)
        {
            lock (Lock)
            {
                if (string.IsNullOrEmpty(token))
                {
                    return null;
                }
                foreach (Account a in data.Accounts)
                {
                    if (a.GuestToken == token)
                    {
                        return a;
                    }
                }
                return null;
            }
        }

        public int CountByToken(string token)
        {
            lock (Lock)
            {
                int n = 0;
                foreach (Account a in data.Accounts)
                {
                    if (!string.IsNullOrEmpty(token) && a.Token == token)
                    {
                        n++;
                    }
                }
                return n;
            }
        }

        /// <summary>
        /// The accounts with the most money (wallet + bank), richest first.
        /// </summary>
        public List<Account> Richest(int count)
        {
            lock (Lock)
            {
                List<Account> list = new List<Account>(data.Accounts);
                list.Sort((x, y) => (y.Money + y.Bank).CompareTo(x.Money + x.Bank));
                return list.GetRange(0, Math.Min(count, list.Count));
            }
        }

        public bool IsPhoneUsed(string phone)
        {
            lock (Lock)
            {
                foreach (Account a in data.Accounts)
                {
                    if (a.Phone == phone || a.Name == phone)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Creates and saves an account (the caller has checked the name).
        /// </summary>
        public Account Create(string name, string nickName, string md5Pass, string md5BankPass, bool boy, int areaID, int agencyID, string token)
        {
            lock (Lock)
            {
                Account a = new Account();
                a.UserID = data.NextUserID++;
                a.Name = name;
                a.NickName = nickName;
                a.Pass = md5Pass;
                a.BankPass = md5BankPass;
                a.Boy = boy;
                a.Money = startMoney;
                a.AreaID = areaID;
                a.AgencyID = agencyID;
                a.Token = token ?? "";
                a.Created = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                data.Accounts.Add(a);
                Save();
                return a;
            }
        }

        /// <summary>
        /// --seed name:password[:money[:bank]]
        /// </summary>
        public void Seed(string seed)
        {
            string[] parts = seed.Split(':');
            if (parts.Length < 2)
            {
                throw new ArgumentException("--seed name:password[:money[:bank]]");
            }
            lock (Lock)
            {
                if (FindByName(parts[0]) != null)
                {
                    return;
                }
                string md5 = MD5Hex(parts[1]);
                Account a = Create(parts[0], parts[0], md5, md5, true, 0, 0, "");
                if (parts.Length > 2)
                {
                    a.Money = int.Parse(parts[2]);
                    a.Bank = parts.Length > 3 ? int.Parse(parts[3]) : 0;
                    Save();
                }
                Log.Write("seeded account " + a.Name + " id " + a.UserID);
            }
        }
    }
}
