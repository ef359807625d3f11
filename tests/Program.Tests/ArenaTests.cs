// 11000100 rock-paper-scissors and its arena room: the jobs through the start (owner and challenger accounts).
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Each test seeds two accounts, owner and chal, with 50000 each. It drives the clients with
/// scripts of newline-separated commands, then checks the UI dumps, the server log and the stored
/// balances.
/// </summary>
public class ArenaTests
{
    // Login (the start shows the login screen after about 10 s) and open the arena room from the hall.
    static string Enter(string name, int wait)
    {
        // The password is fixed at secret1 to match the seeds made by TwoAccounts. The wait before
        // the first click lets a test stagger the two clients.
        return "wait " + wait + "\nclick UIBtn_Welcome_Login\ntype Input_ID_LoginName " + name + "\ntype Input_ID_Pass secret1\nclick UIBtn_ID_Login\n"
            + "wait 4\nclick Button_JSB\nwait 4\n";
    }

    static Session TwoAccounts()
    {
        return new Session("--seed", "owner:secret1:50000", "--seed", "chal:secret1:50000");
    }

    static int Money(Session s, string name)
    {
        // The lazy [^}]*? keeps the match inside one account object, so Money must come after Name
        // with no closing brace between them. With no match the group is empty and int.Parse
        // throws FormatException, failing the test.
        return int.Parse(Regex.Match(s.Accounts, "\"Name\": \"" + name + "\"[^}]*?\"Money\": (-?\\d+)").Groups[1].Value);
    }

    // The dumps one after another (each from "> dump" to "= end dump").
    static string[] Dumps(string output)
    {
        var list = new List<string>();
        // Singleline lets the dot cross newlines, and the lazy .*? stops at the first end marker,
        // so consecutive dumps come out separately and without their markers.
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
        // The script has five dump commands, so any missing screen shows up here as a count
        // mismatch.
        Assert.Equal(5, d.Length);
        Assert.Contains("UILbl_Tax | text=\"获胜需缴纳5%手续费\"", d[0]);           // config 102/25
        Assert.Contains("UILbl_MinMoney | text=\"最少擂金：100\"", d[0]);
        Assert.Contains("UIToggle_Hand_2", d[0]);                                        // three hands to pick from
        Assert.DoesNotContain("UIToggle_Hand_3", d[0]);
        Assert.Contains("UILbl_TodayCount | text=\"今日已摆擂1次\"", d[1]);          // create 102/22 answered 0
        // The owner's own row ends in Button_Cancel. A challenger sees Button_TZ there instead, as
        // the last test checks.
        Assert.Matches("Label_LZ \\| text=\"owner\"\\s+Label_LJ \\| text=\"1000\"\\s+Label_OveT[^\\n]*\\s+Button_Cancel\\n", d[2]);
        Assert.Contains("arena 0 created by owner stake 1000", s.ServerLog);
        Assert.DoesNotContain("Item_LT(Clone)", d[3]);                                   // dissolved: gone from the list
        Assert.Contains("Label_Page | text=\"0/0\"", d[3]);
        Assert.Contains("arena 0 dissolved by owner", s.ServerLog);
        Assert.DoesNotContain("UIRoom_ShiTou", d[4]);                                    // back in the hall
        Assert.Contains("UILbl_NickName | text=\"owner\"", d[4]);
        // The 1000 stake is taken when the arena is created. Dissolving it gives the stake back,
        // so the balance returns to exactly 50000.
        Assert.Equal(50000, Money(s, "owner"));                                          // the held stake came back
    }

    [Fact]
    public void ChallengerBeatsAPasswordArenaAndBothBalancesChangeByTheStakeLessTax()
    {
        using var s = TwoAccounts();
        // Both clients run at once. The challenger logs in 2 s later and waits 4 s more before
        // listing arenas, and the owner's wait 16 lasts past the challenge before it opens the
        // records tab.
        Client owner = s.Start("owner", Enter("owner", 10)
            + "toggle Toggle_BL\ntype UIInput_Money 1000\ntype UIInput_PassWord pw1\ntoggle UIToggle_Hand_0\nclick UIBtn_BaiLei\n"
            + "wait 16\ntoggle Toggle_BL\ntoggle Toggle_ZJ\nwait 1\ndump\nquit\n");
        Client chal = s.Start("chal", Enter("chal", 12)
            + "wait 4\ntoggle Toggle_LT\nwait 1\nclick Button_TZ\ntype Input_PW pw1\nclick PassWord_Team/Button_OK\nwait 4\ndump\n"
            + "toggle Toggle_Shi\nclick TZ_Group/Button_TZ\nwait 1\ndump\n"
            + "click JS_Group/Button_TZ\nwait 2\ntoggle Toggle_LT\ntoggle Toggle_ZJ\nwait 1\ndump\nquit\n");
        // The challenger is awaited first, but each client gets its own 90 s limit.
        string[] c = Dumps(chal.WaitForExit(90));
        string[] o = Dumps(owner.WaitForExit(90));
        Assert.Equal(3, c.Length);
        Assert.Contains("Label_Name | text=\"owner\"", c[0]);                           // 51: the arena's owner and stake
        Assert.Contains("Label_Money | text=\"1000\"", c[0]);
        Assert.Contains("Label_cost | text=\"获胜需缴纳[FF0000]5%[-]手续费。\"", c[0]);
        Assert.DoesNotContain("JS_Group", c[0]);                                         // no result before the challenge
        // Worked numbers: the stake is 1000 and the tax is 5% of 1000, which is 50, so the win is
        // 950.
        Assert.Contains("Label_Money | text=\"+950\"", c[1]);                           // 55: rock beats scissors, 5% tax
        Assert.Contains("Left | sprite=UI_Game_JD_Lose", c[1]);
        Assert.Contains("Right | sprite=UI_Game_ST_Win", c[1]);
        Assert.Contains("Note | sprite=UI_Game_TZCG", c[1]);
        Assert.DoesNotContain("GameManager_11000100", c[2]);                             // left the game for the room
        Assert.Matches("Label_LZ \\| text=\"owner\"\\s+Label_ch \\| text=\"chal\"\\s+Label_Win \\| text=\"950\"", c[2]);   // records 102/24
        Assert.Single(o);
        Assert.Contains("Label_Win | text=\"-950\"", o[0]);
        // 49000 is 50000 less the 1000 stake, and 50950 is 50000 plus the taxed 950. The missing
        // 50 leaves both accounts as tax.
        Assert.Equal(49000, Money(s, "owner"));
        Assert.Equal(50950, Money(s, "chal"));
    }

    [Fact]
    public void OwnerCannotDissolveAChallengedArenaAndTheChallengerGivesUp()
    {
        using var s = TwoAccounts();
        // The owner waits 8 s between Cancel and OK. This gives the challenger, who clicked
        // Button_TZ in the meantime, time to hold the arena, so the dissolve is refused.
        Client owner = s.Start("owner", Enter("owner", 10)
            + "toggle Toggle_BL\ntype UIInput_Money 2000\nclick UIBtn_BaiLei\nwait 1\ntoggle Toggle_BL\ntoggle Toggle_LT\nwait 1\n"
            + "click Button_Cancel\nwait 8\nclick NGUIBtn_OK\nwait 1\ndump\nquit\n");
        Client chal = s.Start("chal", Enter("chal", 12)
            + "wait 3\ntoggle Toggle_LT\nwait 1\nclick Button_TZ\nwait 9\nclick TZ_Group/Button_FQ\nwait 2\ndump\nquit\n");
        string[] c = Dumps(chal.WaitForExit(90));
        string[] o = Dumps(owner.WaitForExit(90));
        Assert.Contains("擂台有玩家挑战，无法解散。", o[0]);                                // 102/21 refused: challenged
        Assert.DoesNotContain("GameManager_11000100", c[0]);                              // 56 after giving up: back in the room
        // Button_TZ at the end of the row shows the arena can be challenged again rather than
        // being held.
        Assert.Matches("Label_LJ \\| text=\"2000\"\\s+Label_OveT[^\\n]*\\s+Button_TZ\\n", c[0]);   // the arena is free again
        // The refused dissolve keeps the 2000 stake held, 50000 − 2000. Giving up leaves the
        // challenger's balance untouched.
        Assert.Equal(48000, Money(s, "owner"));
        Assert.Equal(50000, Money(s, "chal"));
    }
}
