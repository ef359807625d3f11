// G2 (11000100 rock-paper-scissors and its arena room): the jobs through the start (owner and challenger accounts),
// then the arena rules the server stand-in keeps (hands, tax, escrow, dissolve refusals, sit checks, records).
extern alias server;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;
using SArena = server::GameServer.Arena11000100;
using SAccounts = server::GameServer.AccountStore;

public class ArenaTests
{
    // Login (the start shows the login screen after about 10 s) and open the arena room from the hall (H13 / row 49).
    static string Enter(string name, int wait)
    {
        return "wait " + wait + "\nclick UIBtn_Welcome_Login\ntype Input_ID_LoginName " + name + "\ntype Input_ID_Pass secret1\nclick UIBtn_ID_Login\n"
            + "wait 4\nclick Button_JSB\nwait 4\n";
    }

    static Session TwoAccounts()
    {
        return new Session("--seed", "owner:secret1:50000", "--seed", "chal:secret1:50000");
    }

    static int Money(Session s, string name)
    {
        return int.Parse(Regex.Match(s.Accounts, "\"Name\": \"" + name + "\"[^}]*?\"Money\": (-?\\d+)").Groups[1].Value);
    }

    // The dumps one after another (each from "> dump" to "= end dump").
    static string[] Dumps(string output)
    {
        var list = new List<string>();
        foreach (Match m in Regex.Matches(output, @"> dump\n(.*?)= end dump", RegexOptions.Singleline)) list.Add(m.Groups[1].Value);
        return list.ToArray();
    }

    [Fact]
    public void OwnerOpensTheRoomCreatesAnArenaSeesItListedDissolvesItAndLeaves()
    {
        using var s = TwoAccounts();
        string output = s.Run("owner", Enter("owner", 10)
            + "toggle Toggle_BL\ntype UIInput_Money 1000\ntoggle UIToggle_Hand_1\ndump\nclick UIBtn_BaiLei\nwait 1\ndump\n"
            + "toggle Toggle_BL\ntoggle Toggle_LT\nwait 1\ndump\n"
            + "click Button_Cancel\nwait 1\nclick NGUIBtn_OK\nwait 1\ndump\n"
            + "click Top/Button_Back\nwait 1\ndump\nquit\n");
        string[] d = Dumps(output);
        Assert.Equal(5, d.Length);
        Assert.Contains("UILbl_Tax | text=\"获胜需缴纳5%手续费\"", d[0]);           // config 102/25
        Assert.Contains("UILbl_MinMoney | text=\"最少擂金：100\"", d[0]);
        Assert.Contains("UIToggle_Hand_2", d[0]);                                        // three hands to pick from
        Assert.DoesNotContain("UIToggle_Hand_3", d[0]);
        Assert.Contains("UILbl_TodayCount | text=\"今日已摆擂1次\"", d[1]);          // create 102/22 answered 0
        Assert.Matches("Label_LZ \\| text=\"owner\"\\s+Label_LJ \\| text=\"1000\"\\s+Label_OveT[^\\n]*\\s+Button_Cancel\\n", d[2]);
        Assert.Contains("arena 0 created by owner stake 1000", s.ServerLog);
        Assert.DoesNotContain("Item_LT(Clone)", d[3]);                                   // dissolved: gone from the list
        Assert.Contains("Label_Page | text=\"0/0\"", d[3]);
        Assert.Contains("arena 0 dissolved by owner", s.ServerLog);
        Assert.DoesNotContain("UIRoom_ShiTou", d[4]);                                    // back in the hall
        Assert.Contains("UILbl_NickName | text=\"owner\"", d[4]);
        Assert.Equal(50000, Money(s, "owner"));                                          // the held stake came back
    }

    [Fact]
    public void ChallengerBeatsAPasswordArenaAndBothBalancesChangeByTheStakeLessTax()
    {
        using var s = TwoAccounts();
        Client owner = s.Start("owner", Enter("owner", 10)
            + "toggle Toggle_BL\ntype UIInput_Money 1000\ntype UIInput_PassWord pw1\ntoggle UIToggle_Hand_0\nclick UIBtn_BaiLei\n"
            + "wait 16\ntoggle Toggle_BL\ntoggle Toggle_ZJ\nwait 1\ndump\nquit\n");
        Client chal = s.Start("chal", Enter("chal", 12)
            + "wait 4\ntoggle Toggle_LT\nwait 1\nclick Button_TZ\ntype Input_PW pw1\nclick PassWord_Team/Button_OK\nwait 4\ndump\n"
            + "toggle Toggle_Shi\nclick TZ_Group/Button_TZ\nwait 1\ndump\n"
            + "click JS_Group/Button_TZ\nwait 2\ntoggle Toggle_LT\ntoggle Toggle_ZJ\nwait 1\ndump\nquit\n");
        string[] c = Dumps(chal.WaitForExit(90));
        string[] o = Dumps(owner.WaitForExit(90));
        Assert.Equal(3, c.Length);
        Assert.Contains("Label_Name | text=\"owner\"", c[0]);                           // 51: the arena's owner and stake
        Assert.Contains("Label_Money | text=\"1000\"", c[0]);
        Assert.Contains("Label_cost | text=\"获胜需缴纳[FF0000]5%[-]手续费。\"", c[0]);
        Assert.DoesNotContain("JS_Group", c[0]);                                         // no result before the challenge
        Assert.Contains("Label_Money | text=\"+950\"", c[1]);                           // 55: rock beats scissors, 5% tax
        Assert.Contains("Left | sprite=UI_Game_JD_Lose", c[1]);
        Assert.Contains("Right | sprite=UI_Game_ST_Win", c[1]);
        Assert.Contains("Note | sprite=UI_Game_TZCG", c[1]);
        Assert.DoesNotContain("GameManager_11000100", c[2]);                             // left the game for the room
        Assert.Matches("Label_LZ \\| text=\"owner\"\\s+Label_ch \\| text=\"chal\"\\s+Label_Win \\| text=\"950\"", c[2]);   // records 102/24
        Assert.Single(o);
        Assert.Contains("Label_Win | text=\"-950\"", o[0]);
        Assert.Equal(49000, Money(s, "owner"));
        Assert.Equal(50950, Money(s, "chal"));
    }

    [Fact]
    public void OwnerCannotDissolveAChallengedArenaAndTheChallengerGivesUp()
    {
        using var s = TwoAccounts();
        Client owner = s.Start("owner", Enter("owner", 10)
            + "toggle Toggle_BL\ntype UIInput_Money 2000\nclick UIBtn_BaiLei\nwait 1\ntoggle Toggle_BL\ntoggle Toggle_LT\nwait 1\n"
            + "click Button_Cancel\nwait 8\nclick NGUIBtn_OK\nwait 1\ndump\nquit\n");
        Client chal = s.Start("chal", Enter("chal", 12)
            + "wait 3\ntoggle Toggle_LT\nwait 1\nclick Button_TZ\nwait 9\nclick TZ_Group/Button_FQ\nwait 2\ndump\nquit\n");
        string[] c = Dumps(chal.WaitForExit(90));
        string[] o = Dumps(owner.WaitForExit(90));
        Assert.Contains("擂台有玩家挑战，无法解散。", o[0]);                                // 102/21 refused: challenged
        Assert.DoesNotContain("GameManager_11000100", c[0]);                              // 56 after giving up: back in the room
        Assert.Matches("Label_LJ \\| text=\"2000\"\\s+Label_OveT[^\\n]*\\s+Button_TZ\\n", c[0]);   // the arena is free again
        Assert.Equal(48000, Money(s, "owner"));
        Assert.Equal(50000, Money(s, "chal"));
    }

    //---------------- rules of the server stand-in ----------------

    sealed class Room : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
        public readonly SAccounts Accounts;
        public readonly SArena Arena;
        public readonly List<(int user, uint main, uint ass, uint handle, byte[] body)> Sent = new List<(int, uint, uint, uint, byte[])>();
        public server::GameServer.Account Owner, Chal;

        public Room(int desks = 60)
        {
            Directory.CreateDirectory(dir);
            Accounts = new SAccounts(Path.Combine(dir, "accounts.json"), 0);
            Accounts.Seed("owner:pw:50000");
            Accounts.Seed("chal:pw:50000");
            Owner = Accounts.FindByName("owner");
            Chal = Accounts.FindByName("chal");
            Arena = new SArena(desks, new object());
            Arena.SendToUser = (u, m, a, h, b) => Sent.Add((u, m, a, h, b));
            Arena.SendToRoom = (m, a, h, b) => Sent.Add((0, m, a, h, b));
        }


        public void Dispose() { try { Directory.Delete(dir, true); } catch { } }

        public uint Create(int stake, int hand, string password = "")
        {
            var msg = new MSG_GR_JianDao_CreateDesk { nMoney = stake, nOwnerRet = hand, szPassword = Bytes(password) };
            Sent.Clear();
            Arena.HandleStatus(Owner, 22, DataParse.StructToBytes(msg));
            return Sent.FindLast(x => x.main == 102 && x.ass == 22).handle;
        }

        public uint Sit(server::GameServer.Account user, byte desk, string password = "")
        {
            var sit = new server::MSG_GR_S_UserSit { bDeskIndex = desk, bDeskStation = 0, szPassword = Bytes(password) };
            uint code = Arena.CheckSit(user, sit);
            if (code == 0) Arena.Sat(user, desk);
            return code;
        }

        public uint Dissolve(server::GameServer.Account user, byte desk)
        {
            Sent.Clear();
            Arena.HandleStatus(user, 21, new byte[] { desk });
            return Sent.Exists(x => x.ass == 21 && x.main == 102) ? 0u : Sent.Find(x => x.ass == 23).handle;
        }

        public MSG_S_C_ChallengeResultInfo Play(server::GameServer.Account user, byte desk, int hand)
        {
            var msg = new MSG_C_S_ChallengeInfo { nUseID = user.UserID, nChallengeRet = hand, nChallengeAction = 1, szNickName = Bytes("") };
            Sent.Clear();
            Arena.HandleGame(user, desk, 180, 54, DataParse.StructToBytes(msg));
            return DataParse.BytesToStruct<MSG_S_C_ChallengeResultInfo>(Sent.Find(x => x.main == 180 && x.ass == 55).body);
        }
    }

    static byte[] Bytes(string s)
    {
        byte[] b = new byte[61];
        Encoding.UTF8.GetBytes(s).CopyTo(b, 0);
        return b;
    }

    [Fact]
    public void HandsDecideTheChallengeAndTheWinnerPaysTaxOnTheStake()
    {
        // owner's hand x challenger's hand -> challenger's result (scissors 1, rock 2, paper 3)
        int[,] expected = { { 2, 1, 3 }, { 3, 2, 1 }, { 1, 3, 2 } };
        for (int owner = 1; owner <= 3; owner++)
        {
            for (int chal = 1; chal <= 3; chal++)
            {
                using var r = new Room();
                Assert.Equal(0u, r.Create(1000, owner));
                Assert.Equal(49000, r.Owner.Money);                     // the stake is held at once
                Assert.Equal(0u, r.Sit(r.Chal, 0));
                MSG_S_C_ChallengeResultInfo res = r.Play(r.Chal, 0, chal);
                int want = expected[owner - 1, chal - 1];
                Assert.Equal(want, res.enChallengeRes);
                Assert.Equal(owner, res.nChampionRet);
                Assert.Equal(chal, res.nChallengeRet);
                int chalDelta = want == 1 ? 950 : want == 3 ? -1000 : 0;
                int ownerDelta = want == 1 ? -1000 : want == 3 ? 950 : 0;
                Assert.Equal(chalDelta, res.nWinLoseMoney);
                Assert.Equal(50000 + chalDelta, r.Chal.Money);
                Assert.Equal(50000 + ownerDelta, r.Owner.Money);
                Assert.Contains(r.Sent, x => x.main == 102 && x.ass == 21);    // one challenge ends the arena
            }
        }
    }

    [Fact]
    public void CreateDissolveAndSitAreRefusedByTheRules()
    {
        using var r = new Room(2);
        Assert.Equal(3u, r.Create(99, 2));                  // below nMinMoney
        Assert.Equal(3u, r.Create(1000, 4));                // no such hand
        Assert.Equal(1u, r.Create(60000, 2));               // not enough money
        Assert.Equal(0u, r.Create(1000, 2, "pw1"));
        Assert.Equal(0u, r.Create(1000, 2));
        Assert.Equal(2u, r.Create(1000, 2));                // no free desk
        Assert.Equal(48000, r.Owner.Money);

        Assert.Equal(4u, r.Sit(r.Owner, 1));                // not one's own arena
        Assert.Equal(3u, r.Sit(r.Chal, 0, "bad"));          // ERR_GR_SIT_RESULTS.PassError
        Assert.Equal(1u, r.Dissolve(r.Chal, 1));            // not the owner
        Assert.Equal(0u, r.Sit(r.Chal, 0, "pw1"));
        Assert.Equal(2u, r.Dissolve(r.Owner, 0));           // challenged
        r.Arena.Up(r.Chal.UserID);                          // the challenger leaves: the desk is free again
        Assert.Equal(0u, r.Dissolve(r.Owner, 0));
        Assert.Equal(49000, r.Owner.Money);

        Assert.Equal(0u, r.Sit(r.Chal, 1));
        r.Play(r.Chal, 1, 1);                               // desk 1 decided, its challenger still on the result screen
        Assert.Equal(0u, r.Create(1000, 2));                // desk 0
        Assert.Equal(2u, r.Create(1000, 2));                // desk 1 is not free until he leaves it
        r.Arena.Up(r.Chal.UserID);
        Assert.Equal(0u, r.Create(1000, 2));
        r.Chal.Money = 999;
        Assert.Equal(2u, r.Sit(r.Chal, 1));                 // ERR_GR_SIT_RESULTS.NotEnoughExp
    }

    [Fact]
    public void OnlyTheFirstReadyIsAnsweredAndRecordsComeInChunks()
    {
        using var r = new Room();
        for (int i = 0; i < 12; i++)
        {
            Assert.Equal(0u, r.Create(100, 1));
            Assert.Equal(0u, r.Sit(r.Chal, 0));
            r.Sent.Clear();
            r.Arena.HandleGame(r.Chal, 0, 150, 1, null);
            r.Arena.HandleGame(r.Chal, 0, 180, 1, null);
            r.Arena.HandleGame(r.Chal, 0, 150, 1, null);
            Assert.Single(r.Sent, x => x.ass == 51);
            r.Play(r.Chal, 0, 2);
            r.Arena.Up(r.Chal.UserID);
        }
        r.Sent.Clear();
        r.Arena.HandleStatus(r.Chal, 24, null);
        int head = DataParse.GetStructLength<MSG_GET_JianDao_Record_List>();
        int rec = DataParse.GetStructLength<MSG_GET_JianDao_Record>();
        Assert.Equal(new uint[] { 1, 2 }, r.Sent.ConvertAll(x => x.handle).ToArray());
        Assert.Equal(new[] { head + 10 * rec, head + 2 * rec }, r.Sent.ConvertAll(x => x.body.Length).ToArray());

        r.Sent.Clear();
        r.Arena.HandleStatus(r.Accounts.Create("x", "x", "", "", true, 0, 0, ""), 24, null);
        Assert.Single(r.Sent);                              // nobody else's records, but the last-chunk mark
        Assert.Equal(2u, r.Sent[0].handle);
    }
}
