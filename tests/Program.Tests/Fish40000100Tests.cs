// Fish game 40000100 through the program's own start: enter and take a seat, fish arrive and swim, a higher
// cannon level, speed and auto-fire at a locked 红色炸弹 (kind 31, one of the first fish), whose catch pays its
// multiple (and the fish of its part kind) and starts rings of fish from where it died, a plain fish that pays its
// multiple, the online reward (跑点) every 10 s seated (its panel, and the seat's money), labels and the account file
// agree with the server, another account sees the shots and leaves through the exit button, settlement, leaving.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class Fish40000100Tests
{
    [Fact]
    public void Game40000100SeatLockSpecialRingsCatchSettleLeave()
    {
        FishRingsPlay.Run("40000100", 31, 30, 100);
    }
}

/// <summary>
/// One run of a fish game whose special fish starts rings (40000100, 40000102) with two accounts: alice fires at the
/// first fish (id 1, kind 1) and then at the special one among the first fish (id 2), bob watches from the same table.
/// </summary>
static class FishRingsPlay
{
    const int StartMoney = 50000;

    static string Enter(string game, int waitBeforeRoom)
    {
        //the first click brings the tile to the middle, the second enters
        return "click GameItem_" + game + "/GameItemHover\nwait 1\nclick GameItem_" + game + "/GameItemHover\nwait " + waitBeforeRoom + "\n"
            + "click UIBtn_EnterRoom\nwait 6\n";
    }

    static string SeatLabel(string dump, int seat, string label)
    {
        return Regex.Match(dump, "\n    Player_" + seat + "\n(      .*\n)*?      " + label + " \\| text=\"([^\"]*)\"").Groups[2].Value;
    }

    public static void Run(string game, int specialKind, int specialMultiple, int onlineReward)
    {
        string alice = HallSteps.Login("alice", "secret1") + Enter(game, 2) + "dump\n"
            + "click UIBtn_Add\nclick UIBtn_JiaSu\nclick Fish_1_1\nclick UIBtn_AutoShot\nwait 1\n"     //level, speed, lock, auto-fire
            + "click Fish_" + specialKind + "_2\nwait 9\ndump\n"                                        //the special fish
            + "key Escape\nwait 1.5\ndump\n"                                                          //settlement
            + "click UIBtn_Exit\nwait 2\ndump\nquit\n";                                               //leave
        string bob = HallSteps.Login("bob", "secret2") + Enter(game, 3) + "wait 3\ndump\n"
            + (onlineReward > 0 ? "click UIBtn_PaoDian\nwait 1\ndump\nclick UI_PaoDian/UIBtn_Close\n" : "wait 1\ndump\n")   //the online reward's panel
            + "wait 6\ndump\n"                                                                                   //after the first reward
            + "click UIBtn_GameExit\nwait 1\nclick NGUIBtn_OK\nwait 2\ndump\nquit\n";                        //the exit button

        using var shot = new FreeShot(game);
        using var s = new Session("--seed", "alice:secret1:" + StartMoney, "--seed", "bob:secret2:" + StartMoney);
        Client b = s.Start("bob", bob);
        string output = s.Run("alice", alice);
        string bobOutput = b.WaitForExit(60);
        string[] d = HallSteps.Dumps(output);
        Assert.Equal(4, d.Length);
        string log = s.ServerLog;
        //the room's base point (rooms.txt) is the first cannon value; UIBtn_Add takes the next (2 x)
        string room = Regex.Match(log, "W alice sits at desk 0 seat 0 of room (\\d+)").Groups[1].Value;
        string[] roomLine = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "rooms.txt"))
            .Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).First(f => f.Length > 7 && f[1] == room);
        int basePoint = int.Parse(roomLine[7]);
        int cannon = 2 * basePoint;

        //seated with fish swimming, the first cannon level
        Assert.Contains("GameManager_" + game + "(Clone)", d[0]);
        Assert.Equal("alice", SeatLabel(d[0], 0, "UILbl_NickName"));
        Assert.Matches("\n    Fish_\\d+_\\d+[ \n]", d[0]);
        Assert.Equal(basePoint.ToString(), SeatLabel(d[0], 0, "UILbl_GunLevel"));
        Assert.Equal(cannon.ToString(), SeatLabel(d[1], 0, "UILbl_GunLevel"));

        //the first fish (kind 1, multiple 2) pays 2 x the cannon value
        string prefix = "fish " + game + " desk 0: seat 0 hits fish ";
        MatchCollection catches = Regex.Matches(log, Regex.Escape(prefix) + "(\\d+) kind (\\d+) score (\\d+)");
        Assert.Contains(prefix + "1 kind 1 score " + (2 * cannon), log);

        //the special fish pays its multiple and the fish of its part kind it takes along, then rings of fish start where
        //it died: the client shows them
        Match special = Regex.Match(log, Regex.Escape(prefix) + "2 kind " + specialKind + " score (\\d+)");
        Assert.True(special.Success, log);
        int specialScore = int.Parse(special.Groups[1].Value);
        Assert.True(specialScore >= specialMultiple * cannon && specialScore % cannon == 0, "special score " + specialScore);
        Match rings = Regex.Match(log, "fish " + game + " desk 0: rings of kind (\\d+) from fish 2, fish (\\d+)-(\\d+)");
        Assert.True(rings.Success, log);
        int first = int.Parse(rings.Groups[2].Value), last = int.Parse(rings.Groups[3].Value);
        int[] ringFish = Regex.Matches(d[1], "\n    Fish_" + rings.Groups[1].Value + "_(\\d+)[ \n]").Select(m => int.Parse(m.Groups[1].Value))
            .Where(id => id >= first && id <= last).ToArray();
        Assert.NotEmpty(ringFish);

        //the online reward where the game has one (GameManager_40000100 keeps its configuration)
        int rewards = Regex.Matches(log, Regex.Escape("fish " + game + " desk 0: seat 0 online reward ") + "(\\d+)").Sum(m => int.Parse(m.Groups[1].Value));
        Assert.Equal(onlineReward > 0, rewards > 0);
        Assert.Equal(0, rewards % Math.Max(1, onlineReward));

        //every shot took the cannon value; the hall shows the account's money after leaving
        int won = catches.Sum(m => int.Parse(m.Groups[3].Value)) + rewards;
        int money = HallSteps.Accounts(s).First(a => a.GetProperty("Name").GetString() == "alice").GetProperty("Money").GetInt32();
        int spent = StartMoney + won - money;
        Assert.True(spent >= specialMultiple * cannon && spent % cannon == 0, "spent " + spent);
        Assert.Matches("UILbl_FishJieSuan_0 \\| text=\"x[1-9]", d[2]);
        Assert.Matches("UILbl_MyMoney \\| text=\"\\d+\"", d[2]);

        //left the game: back at the desks, the hall shows the account
        Assert.DoesNotContain("GameManager_" + game + "(Clone)", d[3]);
        Assert.Contains("UIDeskManager", d[3]);
        Assert.Contains(HallSteps.Label("UILbl_Money", money.ToString()), d[3]);

        //bob, at the same table, saw alice's shots take her money
        string[] bobDumps = HallSteps.Dumps(bobOutput);
        Assert.Equal(4, bobDumps.Length);
        Assert.Equal("alice", SeatLabel(bobDumps[0], 0, "UILbl_NickName"));
        Assert.True(int.Parse(SeatLabel(bobDumps[0], 0, "UILbl_LeftBullet")) < StartMoney);

        //bob's online reward: the panel shows the configuration and closes; his seat, not yet fired, takes the reward
        Assert.Equal(onlineReward > 0, Regex.IsMatch(bobDumps[1], "\n *UI_PaoDian\n *UILbl_EverySendMoney \\| text=\"" + onlineReward
            + "\"\n *UILbl_SendSecond \\| text=\"10\"\n *UILbl_LeftTime \\| text=\"[0-9]\"\n"));
        Assert.DoesNotContain("UI_PaoDian\n", bobDumps[2]);
        string bobSeat = Regex.Match(log, "W bob sits at desk 0 seat (\\d+)").Groups[1].Value;
        Assert.Equal((StartMoney + onlineReward).ToString(), SeatLabel(bobDumps[2], int.Parse(bobSeat), "UILbl_LeftBullet"));

        //the exit button of 40000100 asks and, confirmed, takes bob back to the desks, where the hall shows his account
        //(the reward counted once); 40000102's does nothing
        int bobMoney = HallSteps.Accounts(s).First(a => a.GetProperty("Name").GetString() == "bob").GetProperty("Money").GetInt32();
        Assert.Equal(game == "40000100", !bobDumps[3].Contains("GameManager_" + game + "(Clone)") && bobDumps[3].Contains("UIDeskManager")
            && bobDumps[3].Contains(HallSteps.Label("UILbl_Money", bobMoney.ToString())));
        shot.Check();
    }
}
