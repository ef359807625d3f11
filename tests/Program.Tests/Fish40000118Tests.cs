// Fish game 40000118 (4 seats; the loader HJLPLoading_40000118 starts it) through the program's own start: enter
// and take a seat (fish swim), a higher cannon, lock and auto-fire, a catch that pays the fish's multiple, the speed
// cannon and the railgun won from fish 30 (0x10000032 cannon statuses, one free shot), the lucky seat drawn by fish 25,
// settlement, a competition from its countdown to the awards (free shots, points for catches, a player who breaks off,
// awards paid into the account), and leaving; another player at the table sees the shots and turns music and sound
// off in the settings window, which keeps them for the next start.
// FishCompetitionSteps is shared with Fish42000116Tests.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

static class FishCompetitionSteps
{
    public const int StartMoney = 50000;

    static string Enter(string game, int waitBeforeRoom)
    {
        //the first click brings the tile to the middle, the second enters
        return "click GameItem_" + game + "/GameItemHover\nwait 2\nclick GameItem_" + game + "/GameItemHover\nwait " + waitBeforeRoom + "\n"
            + "click UIBtn_EnterRoom\nwait 5\n";
    }

    // The server's first fish are kinds 1, 30 (railgun), 3, special, 5, 6 (ids 1-6); the competition comes 11 s after
    // the first sit (countdown 2 s, round 6 s) with rings of kind 1 whose ids start at 1001. Everything must be done
    // before the genuine-version check quits the program (35 s after login).
    static string Alice(string game, string special)
    {
        return HallSteps.Login("alice", "secret1") + Enter(game, 3)
            + "key Period\nclick Fish_1_1\nclick UIBtn_CancelAutoShot\nwait 1\n"          //cannon up, lock, auto-fire
            + "click UIBtn_CancelSpeed\nclick " + special + "\nwait 3\n"                  //speed cannon, the special fish
            + "click Fish_30_2\nwait 3\n"                                                 //the railgun fish (its shot stops auto-fire)
            + "click UIBtn_CancelAutoShot\nwait 2\ndump\n"                                //auto-fire again; the competition comes
            + "wait 2\nclick Fish_1_1001\nwait 2\ndump\nclick Fish_1_1002\nwait 2\ndump\n" //the round
            + "wait 2\nkey Escape\nwait 1\ndump\n"                                       //its end; settlement
            + "click UIBtn_Exit\nwait 2\ndump\nquit\n";                                  //leave
    }

    static string Bob(string game)
    {
        //sits after alice, watches, turns music and sound off (then confirms), and leaves during the round
        return HallSteps.Login("bob", "secret2") + Enter(game, 4) + "wait 1\ndump\n"
            + "click UIBtn_GameSet\nwait 1\nclick btn_music_close\nclick btn_sound_close\nclick UIGameSet_" + game + "(Clone)/UIBtn_Ok\nclick UIBtn_Close\nwait 8\n"
            + "key Escape\nwait 1\nclick UIBtn_Exit\nwait 2\nquit\n";
    }

    public static string SeatLabel(string dump, int seat, string label)
    {
        return Regex.Match(dump, "\n      Player_" + seat + "\n(        .*\n)*?        " + label + " \\| text=\"([^\"]*)\"").Groups[2].Value;
    }

    static int Money(Session s, string name)
    {
        return HallSteps.Accounts(s).First(a => a.GetProperty("Name").GetString() == name).GetProperty("Money").GetInt32();
    }

    /// <summary>
    /// Plays the game with alice (and bob watching, who breaks off the competition); checks what both games share and
    /// hands the server log, alice's dumps and the cannon value to the game's own checks.
    /// </summary>
    public static void Play(string game, string special, Action<Session, string, string[], int> specialChecks)
    {
        using var shot = new FreeShot(game);
        using var s = new Session("--seed", "alice:secret1:" + StartMoney, "--seed", "bob:secret2:" + StartMoney);
        Client bob = s.Start("bob", Bob(game));
        string output = s.Run("alice", Alice(game, special));
        string bobOutput = bob.WaitForExit(60);
        string log = s.ServerLog;
        string[] d = HallSteps.Dumps(output);
        Assert.Equal(5, d.Length);
        //the cannon one level up (key Period) is 2 x the base point of the room alice sat in (rooms.txt)
        string room = Regex.Match(log, "W alice sits at desk 0 seat 0 of room (\\d+)").Groups[1].Value;
        string[] roomLine = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "rooms.txt"))
            .Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).First(f => f.Length > 7 && f[1] == room);
        int basePoint = int.Parse(roomLine[7]);
        int cannon = 2 * basePoint;

        //seated (through the loader) with fish swimming
        Assert.Contains("GameUIManager_" + game + "(Clone)", d[0]);
        Assert.Equal("alice", SeatLabel(d[0], 0, "UILbl_NickName"));
        Assert.Equal(cannon.ToString(), SeatLabel(d[0], 0, "UILbl_GunLevel"));

        //the locked fish (kind 1, multiple 2) is caught first and pays 2 x the cannon value
        string hit = "fish " + game + " desk 0: seat 0 hits fish ";
        Assert.StartsWith(hit + "1 kind 1 score " + (2 * cannon) + "\n", log.Substring(log.IndexOf(hit)));

        //the speed cannon (status 1) goes to the server; the railgun fish gives one free shot, then status 1 again
        string cannonLine = "fish " + game + " desk 0: seat 0 cannon ";
        int railgun = log.IndexOf(hit + "2 kind 30 score " + (6 * cannon) + "\n");
        Assert.True(log.IndexOf(cannonLine + "1\n") is int speed && speed >= 0 && speed < railgun, log);
        Assert.Contains(hit + "2 kind 30 score " + (6 * cannon) + "\n" + cannonLine + "3 for 1 free shots\n", log);
        Assert.True(log.IndexOf(cannonLine + "1 (free shots used)\n", railgun) > railgun, log);

        //settlement: the fish caught by kind (kind 1 first), the money
        Assert.Matches("UILbl_FishJieSuan_0 \\| text=\"x[1-9]", d[3]);
        Assert.Matches("UILbl_MyMoney \\| text=\"\\d+\"", d[3]);

        //the competition: countdown, both seated players take part, bob breaks off, alice's catches in the round are
        //points (shown on her seat), she is first and gets the first award and the return into her account
        int bobID = Regex.Match(log, "Z logon bob ok: user (\\d+)").Groups[1].Value is string b ? int.Parse(b) : 0;
        int aliceID = int.Parse(Regex.Match(log, "Z logon alice ok: user (\\d+)").Groups[1].Value);
        int start = log.IndexOf("fish " + game + " desk 0: competition round starts with 2 players\n");
        Assert.True(log.IndexOf("fish " + game + " desk 0: competition countdown 2 s, round 6 s\n") is int countdown && countdown >= 0 && countdown < start, log);
        int end = log.IndexOf("fish " + game + " desk 0: competition over: ");
        Assert.True(start > 0 && end > start, log);
        string round = log.Substring(start, end - start);
        Assert.Contains("fish " + game + " desk 0: competition: user " + bobID + " broke off\n", round);
        int[] scores = Regex.Matches(round, hit + "\\d+ kind \\d+ score (\\d+)\n").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
        int points = scores.Sum();
        Assert.True(points > 0, round);
        Assert.Contains("competition over: user " + aliceID + " rank 1 score " + points + " award " + (100 * basePoint) + " return " + (5 * basePoint) + "\n", log);
        Assert.Contains("text=\"奖励" + (105 * basePoint) + "游戏币\"", d[3]);     //her seat's rank frame
        Assert.Matches("UILbl_CompetitionCountDown \\| text=\"[1-5]\\d\"", d[1] + d[2]);
        int[] shown = Regex.Matches(d[1] + d[2], "Sprite_Coin\n          Label \\| text=\"X(\\d+)\"").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
        Assert.NotEmpty(shown);
        Assert.All(shown, x => Assert.Contains(x, Enumerable.Range(1, scores.Length).Select(n => scores.Take(n).Sum())));

        //the account: the start money, less the shots (each the cannon value, none in the round), plus the catches
        //outside the round, the lucky award (40000118) and the competition's award and return
        string before = log.Substring(0, start), after = log.Substring(end);
        int won = Regex.Matches(before + after, hit + "\\d+ kind \\d+ score (\\d+)\n").Sum(m => int.Parse(m.Groups[1].Value));
        Match lucky = Regex.Match(log, "fish " + game + " desk 0: lucky seat (\\d) award (\\d+)");
        int luck = lucky.Success && lucky.Groups[1].Value == "0" ? int.Parse(lucky.Groups[2].Value) : 0;
        int money = Money(s, "alice");
        int spent = StartMoney + won + luck + 105 * basePoint - money;
        Assert.True(spent >= 5 * cannon && spent % cannon == 0, "spent " + spent + "\n" + log);
        //bob fired nothing: his money moves only by a lucky award
        Assert.Equal(StartMoney + (lucky.Success && lucky.Groups[1].Value == "1" ? int.Parse(lucky.Groups[2].Value) : 0), Money(s, "bob"));

        //left the game: back at the desks, the hall shows the account
        Assert.DoesNotContain("GameUIManager_" + game + "(Clone)", d[4]);
        Assert.Contains("UIDeskManager", d[4]);
        Assert.Contains(HallSteps.Label("UILbl_Money", money.ToString()), d[4]);

        //bob, at the same table, saw alice's cannon and her shots take her money
        string bobDump = HallSteps.Dumps(bobOutput).Single();
        Assert.Equal("alice", SeatLabel(bobDump, 0, "UILbl_NickName"));
        Assert.Equal(cannon.ToString(), SeatLabel(bobDump, 0, "UILbl_GunLevel"));
        Assert.True(int.Parse(SeatLabel(bobDump, 0, "UILbl_LeftBullet")) < StartMoney);

        //bob's volumes are kept where GameSet.Init reads them at the next start; the hall's music switch is untouched
        Assert.Equal("0", HallSteps.Pref(bob, GameSet.Key_BGMusicVolume));
        Assert.Equal("0", HallSteps.Pref(bob, GameSet.Key_GameMusicVolume));
        Assert.Null(HallSteps.Pref(bob, GameSet.Key_BGMusic));

        specialChecks(s, log, d, cannon);
        shot.Check();
    }
}

public class Fish40000118Tests
{
    [Fact]
    public void Game40000118SeatFireCatchCannonLuckCompetitionSettleLeave()
    {
        FishCompetitionSteps.Play("40000118", "Fish_25_4", (s, log, d, cannon) =>
        {
            //fish 25 (multiple 10) draws a lucky seat: 30 x the cannon value, shown on that seat
            Assert.Contains("fish 40000118 desk 0: seat 0 hits fish 4 kind 25 score " + (10 * cannon) + "\n", log);
            Match lucky = Regex.Match(log, "fish 40000118 desk 0: lucky seat (\\d) award (\\d+)");
            Assert.True(lucky.Success, log);
            Assert.Equal((30 * cannon).ToString(), lucky.Groups[2].Value);
            Assert.Contains(d.Take(3), dump => FishCompetitionSteps.SeatLabel(dump, int.Parse(lucky.Groups[1].Value), "UILbl_BigMoneyReward") == lucky.Groups[2].Value);
        });
    }
}
