// Fish game 40000104 through the program's own start: enter and take a seat, fish arrive and swim, a higher
// cannon level, lock a fish and auto-fire at it (each shot takes the cannon value), the server's catch pays the
// fish's multiple, the 百发百中 (kind 23, the third fish) whose catch starts rings of fish, then the 全屏炸弹 (kind
// 26, the second fish of the table) locked and caught: it kills every fish and pays them with it (QuanPingZhaDan);
// the help button; settlement (labels and the account file agree), and leaving.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// One run of a fish game with a special second fish (40000104, 40000110): seat, cannon level, lock and auto-fire at
/// fish 1, where the game has one a fish that starts rings (rings: its name), then the special fish (id 2) locked and
/// caught, the help button, settlement and leaving. The game's checks get the server's catches of fish 2, the cannon
/// value, the server log and the dumps.
/// </summary>
public static class FishSpecialSteps
{
    const int StartMoney = 50000;
    const int PathSeed = 100;       //GAMESERVER_SEED: fish 2 and 3 take paths of over 17 s across the middle of the screen

    static string SeatLabel(string dump, int seat, string label)
    {
        return Regex.Match(dump, "\n    Player_" + seat + "\n(      .*\n)*?      " + label + " \\| text=\"([^\"]*)\"").Groups[2].Value;
    }

    public static void Play(string game, string special, Action<Match[], int, string, string[]> specialChecks, string rings = null)
    {
        using var shot = new FreeShot(game);
        using var s = TableRun.Start(PathSeed, "--seed", "alice:secret1:" + StartMoney);
        string output = s.Run("alice", HallSteps.Login("alice", "secret1")
            + "click GameItem_" + game + "/GameItemHover\nwait 1\nclick GameItem_" + game + "/GameItemHover\nwait 2\n"
            + "click UIBtn_EnterRoom\nwait 6\n"
            + "key Period\nclick Fish_1_1\nclick UIBtn_CancelAutoShot\nwait 1\n"      //level, lock, auto-fire
            + (rings == null ? "" : "click " + rings + "\nclick UIBtn_CancelSpeed\nwait 6\ndump\n")   //the rings, faster
            + "click " + special + "\nclick UIBtn_CancelSpeed\nwait 5\n"                 //the special fish, faster
            + "click UIBtn_Help\nwait 1\ndump\n"                                         //help (stops auto-fire)
            + "click UIBtn_AutoShot\nwait 4\nkey Escape\nwait 2\ndump\n"                //shots land; settlement
            + "click UIBtn_Exit\nwait 3\ndump\nquit\n");                               //leave
        string[] all = HallSteps.Dumps(output), d = all.Skip(all.Length - 3).ToArray();
        Assert.Equal(rings == null ? 3 : 4, all.Length);
        //the cannon one level up (key Period) is 2 x the base point of the room alice sat in (rooms.txt)
        string room = Regex.Match(s.ServerLog, "W alice sits at desk 0 seat 0 of room (\\d+)").Groups[1].Value;
        string[] roomLine = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "rooms.txt"))
            .Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).First(f => f.Length > 7 && f[1] == room);
        int cannon = 2 * int.Parse(roomLine[7]);

        //seated with fish swimming, the cannon one level up
        Assert.Contains("GameManager_" + game + "(Clone)", d[0]);
        Assert.Equal("alice", SeatLabel(d[0], 0, "UILbl_NickName"));
        Assert.Matches("\n    Fish_\\d+_\\d+[ \n]", d[0]);
        Assert.Equal(cannon.ToString(), SeatLabel(d[0], 0, "UILbl_GunLevel"));

        //the locked fish (kind 1, multiple 2) is caught first; then the special fish
        MatchCollection catches = Regex.Matches(s.ServerLog, "fish " + game + " desk \\d+: seat 0 hits fish (\\d+) kind (\\d+) score (\\d+)");
        Assert.Equal("fish " + game + " desk 0: seat 0 hits fish 1 kind 1 score " + (2 * cannon), catches[0].Value);
        int won = catches.Sum(m => int.Parse(m.Groups[3].Value));

        //every shot took the cannon value; the seat's label, the settlement and the account agree
        int money = HallSteps.Accounts(s).First(a => a.GetProperty("Name").GetString() == "alice").GetProperty("Money").GetInt32();
        int spent = StartMoney + won - money;
        Assert.True(spent >= 20 * cannon && spent % cannon == 0, "spent " + spent);
        Assert.Equal(money.ToString(), SeatLabel(d[1], 0, "UILbl_LeftBullet"));
        Assert.Contains(HallSteps.Label("UILbl_MyMoney", money.ToString()), d[1]);
        Assert.Matches("UILbl_FishJieSuan_0 \\| text=\"x[1-9]", d[1]);

        //left the game: back at the desks, the hall shows the account
        Assert.DoesNotContain("GameManager_" + game + "(Clone)", d[2]);
        Assert.Contains("UIDeskManager", d[2]);
        Assert.Contains(HallSteps.Label("UILbl_Money", money.ToString()), d[2]);

        specialChecks(catches.Cast<Match>().Where(m => m.Groups[1].Value == "2").ToArray(), cannon, s.ServerLog, all);
        shot.Check();
    }
}

public class Fish40000104Tests
{
    [Fact]
    public void SeatFireCatchLockScreenBombSettleLeave()
    {
        FishSpecialSteps.Play("40000104", "Fish_26_2", (special, cannon, log, d) =>
        {
            //the 百发百中 (multiple 30) pays its multiple, then rings of fish start where it died: the client shows them
            Assert.Contains("fish 40000104 desk 0: seat 0 hits fish 3 kind 23 score " + (30 * cannon) + "\n", log);
            Match rings = Regex.Match(log, "fish 40000104 desk 0: rings of kind (\\d+) from fish 3, fish (\\d+)-(\\d+)");
            Assert.True(rings.Success, log);
            int first = int.Parse(rings.Groups[2].Value), last = int.Parse(rings.Groups[3].Value);
            Assert.Contains(Regex.Matches(d[0], "\n    Fish_" + rings.Groups[1].Value + "_(\\d+)[ \n]"), m => int.Parse(m.Groups[1].Value) is int id && id >= first && id <= last);

            //the screen bomb (multiple 20) with every fish alive then: more than its own 20 x the cannon value
            Match bomb = Assert.Single(special);
            Assert.Equal("26", bomb.Groups[2].Value);
            Assert.True(int.Parse(bomb.Groups[3].Value) > 20 * cannon, bomb.Value);
            Assert.Matches("UILbl_FishJieSuan_25 \\| text=\"x[1-9]", d[2]);      //the bomb (and any other 26 it killed)
            Assert.Contains("\n    UIHelp(Clone)\n", d[1]);                           //the help panel
        }, "Fish_23_3");
    }
}
