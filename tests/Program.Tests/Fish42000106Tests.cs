// Fish game 42000106 through the program's own start. Bob sits first at the table and plays: a higher cannon
// level, lock a fish and auto-fire at it (each shot takes the cannon value), the server's catch pays the fish's
// multiple (labels and the account file agree), then a special fish locked and caught, settlement, leaving back to
// the desk list. Alice comes to the same table in time for the competition that the table opens a while after its
// first sit: she sees bob's seat and shots, reads the rule, the countdown runs, in the round she locks a fish of the
// formation and auto-fires (free shots, the catch scores competition points), and at the end her seat shows her rank
// and award, paid into her account.
// Both programs read their commands from their standard input: the test sends them as the server log and the
// programs' dumps show each step (the competition's timing is the server's).
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

public class Fish42000106Tests
{
    const string Game = "42000106";
    const int StartMoney = 50000;
    const int CompetitionFirstSeconds = 16;     //the table's first competition this long after its first sit (bob's)

    static string LoginAndEnter(string name, string password)
    {
        //the tile is far to the right: the first click brings it to the middle, the second enters
        return HallSteps.Login(name, password).Substring(HallSteps.Boot.Length) + "click GameItem_" + Game + "/GameItemHover\nwait 2\nclick GameItem_" + Game
            + "/GameItemHover\nwait 3\nclick UIBtn_EnterRoom\n";
    }

    static string SeatLabel(string dump, int seat, string label)
    {
        return Regex.Match(dump, "\n    Player_" + seat + "\n(      .*\n)*?      " + label + " \\| text=\"([^\"]*)\"").Groups[2].Value;
    }

    static string SeatChildLabel(string dump, int seat, string child)
    {
        return Regex.Match(dump, "\n    Player_" + seat + "\n(      .*\n)*?      " + child + "\n(        .*\n)*?        Label \\| text=\"([^\"]*)\"").Groups[3].Value;
    }

    /// <summary>The program with the commands it reads from its standard input (sent with Send).</summary>
    static Client StartLive(Session s, string player)
    {
        string data = Path.Combine(s.Dir, player);
        Directory.CreateDirectory(data);
        var psi = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, RedirectStandardInput = true, UseShellExecute = false };
        psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Program.dll"));
        psi.ArgumentList.Add("--data");
        psi.ArgumentList.Add(data);
        psi.Environment["PROGRAM_CONFIG_URL"] = "http://127.0.0.1:" + s.HttpPort;
        var c = new Client { Data = data, Process = new Process { StartInfo = psi } };
        DataReceivedEventHandler h = (o, e) => { if (e.Data != null) lock (c.Out) c.Out.Append(e.Data).Append('\n'); };
        c.Process.OutputDataReceived += h;
        c.Process.ErrorDataReceived += h;
        c.Process.Start();
        c.Process.BeginOutputReadLine();
        c.Process.BeginErrorReadLine();
        return c;
    }

    static void Send(Client c, string commands)
    {
        c.Process.StandardInput.Write(commands);
        c.Process.StandardInput.Flush();
    }

    static void WaitFor(Func<bool> done, int seconds, Func<string> what)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!done())
        {
            if (DateTime.Now > end) throw new TimeoutException(what());
            Thread.Sleep(50);
        }
    }

    /// <summary>Sends a dump and returns what it printed.</summary>
    static string Dump(Client c)
    {
        int n = HallSteps.Dumps(c.Text).Length;
        Send(c, "dump\n");
        WaitFor(() => HallSteps.Dumps(c.Text).Length > n && c.Text.LastIndexOf("= end dump") > c.Text.LastIndexOf("> dump"), 20, () => c.Text);
        return HallSteps.Dumps(c.Text)[n];
    }

    [Fact]
    public void Game42000106SeatFireCatchLockSettleLeaveAndCompetition()
    {
        using var shot = new FreeShot(Game);
        using var s = new Session("--seed", "alice:secret1:" + StartMoney, "--seed", "bob:secret2:" + StartMoney,
            "--competition-first-seconds", CompetitionFirstSeconds.ToString());
        Client alice = StartLive(s, "alice");
        Client bob = StartLive(s, "bob");
        try
        {
            //both programs at their login screen first (a start under load is slow); then bob sits first: seated with
            //fish swimming once the configuration is there
            foreach (Client c in new[] { bob, alice })
            {
                for (int i = 0; i < 60 && !Dump(c).Contains("\n      UIBtn_Welcome_Login\n"); i++)
                {
                    Send(c, "wait 0.5\n");
                }
            }
            Send(bob, LoginAndEnter("bob", "secret2"));
            WaitFor(() => s.ServerLog.Contains("Z logon bob ok"), 60, () => s.ServerLog);
            //alice logs in so that she sits a few seconds before the competition's countdown (the table's first sit,
            //bob's, plus CompetitionFirstSeconds) and sees its end within the 30 s the version check leaves her
            Thread.Sleep(TimeSpan.FromSeconds(CompetitionFirstSeconds - 6));
            Send(alice, LoginAndEnter("alice", "secret1"));
            WaitFor(() => s.ServerLog.Contains("W bob sits"), 40, () => s.ServerLog + bob.Text);
            string room = Regex.Match(s.ServerLog, "W bob sits at desk 0 seat 0 of room (\\d+)").Groups[1].Value;
            int basePoint = int.Parse(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "rooms.txt"))
                .Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).First(f => f.Length > 7 && f[1] == room)[7]);
            int cannon = 2 * basePoint;
            string bobSeated = Dump(bob);
            for (int i = 0; i < 20 && SeatLabel(bobSeated, 0, "UILbl_GunLevel") != basePoint.ToString(); i++)
            {
                Send(bob, "wait 0.2\n");
                bobSeated = Dump(bob);
            }
            //one level up, lock the first fish (kind 1, multiple 2) and auto-fire at it (a long press on the water)
            //until the server's catch
            Send(bob, "key Period\nclick Fish_1_1\npress\nwait 2\nrelease\n");
            WaitFor(() => s.ServerLog.Contains("seat 0 hits fish 1 "), 20, () => s.ServerLog + bob.Text);
            //then the special second fish (the 海纳百川, kind 21), auto-fired at with the faster cannon
            Send(bob, "click Fish_21_2\nclick UIBtn_CancelSpeed\nclick UIBtn_CancelAutoShot\n");
            WaitFor(() => s.ServerLog.Contains("seat 0 hits fish 2 "), 20, () => s.ServerLog + bob.Text);
            Send(bob, "click UIBtn_AutoShot\n");

            WaitFor(() => s.ServerLog.Contains("W alice sits"), 30, () => s.ServerLog + alice.Text);
            int seat = int.Parse(Regex.Match(s.ServerLog, "W alice sits at desk 0 seat (\\d)").Groups[1].Value);
            string seated = Dump(alice);
            for (int i = 0; i < 20 && SeatLabel(seated, seat, "UILbl_GunLevel") != basePoint.ToString(); i++)
            {
                Send(alice, "wait 0.2\n");
                seated = Dump(alice);
            }

            //bob fires a while (no lock: his shots fly on) and sees alice at the table, who sees his shots; settlement; leave
            //(until a shot has taken his money: the shots still flying after his special's catch may fill the screen's
            //bullet limit for a while)
            Send(bob, "click UIBtn_CancelAutoShot\nwait 1\n");
            string bobPlayed = Dump(bob);
            for (int i = 0; i < 10 && SeatLabel(bobPlayed, 0, "UILbl_LeftBullet") == SeatLabel(seated, 0, "UILbl_LeftBullet"); i++)
            {
                Send(bob, "wait 0.5\n");
                bobPlayed = Dump(bob);
            }
            Send(bob, "click UIBtn_AutoShot\nwait 0.5\n");
            Send(bob, "key Escape\nwait 2\n");
            string bobSettled = Dump(bob);
            string watching = Dump(alice);     //(settled, bob's shots that fly on no longer hit; his last catch may still be on its way)
            for (int i = 0; i < 10 && SeatLabel(watching, 0, "UILbl_LeftBullet") != SeatLabel(bobSettled, 0, "UILbl_LeftBullet"); i++)
            {
                Send(alice, "wait 0.2\n");
                watching = Dump(alice);
            }
            Send(bob, "click UIBtn_Exit\nwait 2\n");
            string bobLeft = Dump(bob);
            Send(bob, "quit\n");

            //alice reads the rule and closes it; in the round she locks a fish of the formation and auto-fires at it
            Send(alice, "click UIBtn_Competition\nwait 1.5\n");
            string rule = Dump(alice);
            Send(alice, "click UICompetition(Clone)/UIBtn_Close\n");
            WaitFor(() => s.ServerLog.Contains("competition countdown"), 30, () => s.ServerLog);
            string countdown = Dump(alice);
            for (int i = 0; i < 15 && !countdown.Contains("\n  Obj_YuZhenNote\n"); i++)
            {
                Send(alice, "wait 0.2\n");
                countdown = Dump(alice);
            }
            WaitFor(() => s.ServerLog.Contains("competition round starts"), 30, () => s.ServerLog);
            string round = Dump(alice);
            //(the client's countdown ends with the server's: its competition clock starts and the old fish are gone)
            for (int i = 0; i < 30 && !(Regex.IsMatch(round, "UILbl_CompetitionCountDown \\| text=\"\\d+\"") && Regex.IsMatch(round, "\n +Fish_\\d+_\\d+[ \n]")); i++)
            {
                Send(alice, "wait 0.2\n");
                round = Dump(alice);
            }
            //(the formation's fish have the smallest ids: the ordinary fish come after it, from outside the screen)
            Match fish = Regex.Matches(round, "\n +(Fish_\\d+_(\\d+))[ \n]").OrderBy(m => long.Parse(m.Groups[2].Value)).First();
            Send(alice, "click " + fish.Groups[1].Value + "\nclick UIBtn_CancelAutoShot\n");
            WaitFor(() => s.ServerLog.Contains("seat " + seat + " hits fish"), 20, () => s.ServerLog);
            string scored = Dump(alice);
            for (int i = 0; i < 10 && SeatChildLabel(scored, seat, "Sprite_Coin") == ""; i++)
            {
                Send(alice, "wait 0.1\n");
                scored = Dump(alice);
            }
            Send(alice, "click UIBtn_AutoShot\n");
            WaitFor(() => s.ServerLog.Contains("competition over"), 20, () => s.ServerLog);
            Send(alice, "wait 1\n");
            string over = Dump(alice);
            Send(alice, "quit\n");
            alice.WaitForExit(30);
            bob.WaitForExit(30);

            //bob: seated with fish swimming; the cannon one level up (key Period) is 2 x the room's base point
            Assert.Contains("GameManager_" + Game + "(Clone)", bobSeated);
            Assert.Equal("bob", SeatLabel(bobSeated, 0, "UILbl_NickName"));
            Assert.Matches("\n    Fish_\\d+_\\d+[ \n]", bobSeated);
            Assert.Equal(cannon.ToString(), SeatLabel(bobPlayed, 0, "UILbl_GunLevel"));
            Assert.Equal("alice", SeatLabel(bobPlayed, seat, "UILbl_NickName"));

            //the locked fish is caught first and pays its multiple (2) x the cannon value; every shot took the cannon
            //value from the account, which the seat's label and, after leaving, the hall show
            MatchCollection catches = Regex.Matches(s.ServerLog, "fish " + Game + " desk \\d+: seat 0 hits fish (\\d+) kind (\\d+) score (\\d+)");
            Assert.Equal("fish " + Game + " desk 0: seat 0 hits fish 1 kind 1 score " + (2 * cannon), catches[0].Value);
            int won = catches.Sum(m => int.Parse(m.Groups[3].Value));
            //the special pays at least its multiple (40) x the cannon value, with the fish of its part kind it takes along
            Assert.Contains(catches, m => m.Groups[1].Value == "2" && m.Groups[2].Value == "21" && int.Parse(m.Groups[3].Value) is int score
                && score >= 40 * cannon && score % cannon == 0);
            int bobMoney = HallSteps.Accounts(s).First(a => a.GetProperty("Name").GetString() == "bob").GetProperty("Money").GetInt32();
            int spent = StartMoney + won - bobMoney;
            Assert.True(spent >= 2 * cannon && spent % cannon == 0, "spent " + spent);
            Assert.Equal(bobMoney.ToString(), SeatLabel(bobSettled, 0, "UILbl_LeftBullet"));

            //settlement: the fish caught by kind (kind 1 first) and the money
            Assert.Matches("UILbl_FishJieSuan_0 \\| text=\"x[1-9]", bobSettled);
            Assert.Contains(HallSteps.Label("UILbl_MyMoney", bobMoney.ToString()), bobSettled);

            //left the game: back at the desks
            Assert.DoesNotContain("GameManager_" + Game + "(Clone)", bobLeft);
            Assert.Contains("UIDeskManager", bobLeft);
            Assert.Contains(HallSteps.Label("UILbl_Money", bobMoney.ToString()), bobLeft);

            //alice sees bob's seat and his shots taking his money
            Assert.Equal("bob", SeatLabel(seated, 0, "UILbl_NickName"));
            Assert.Equal(bobMoney.ToString(), SeatLabel(watching, 0, "UILbl_LeftBullet"));
            Assert.NotEqual(SeatLabel(seated, 0, "UILbl_LeftBullet"), SeatLabel(watching, 0, "UILbl_LeftBullet"));

            //the rule: the competition button, and the panel it opens shows the first award
            Assert.Contains("UIBtn_Competition", seated);
            Match result = Regex.Match(s.ServerLog, "competition over: user (\\d+) rank 1 score (\\d+) award (\\d+) return (\\d+)");
            Assert.True(result.Success, s.ServerLog);
            Assert.Contains(HallSteps.Label("UIL_FirstReward", result.Groups[3].Value), rule);

            //the countdown: the scene changes with the formation note up (no shots meanwhile)
            Assert.DoesNotContain("\n  Obj_YuZhenNote\n", seated);
            Assert.Contains("\n  Obj_YuZhenNote\n", countdown);

            //the round: the formation (3 rings of 12 fish), the competition countdown label runs, the catch scores
            //points shown on her seat
            Assert.True(Regex.Matches(scored, "\n +Fish_\\d+_\\d+[ \n]").Count >= 30);
            Assert.Matches("UILbl_CompetitionCountDown \\| text=\"\\d+\"", round);
            Assert.Equal("alice", HallSteps.Accounts(s).First(a => a.GetProperty("UserID").GetInt32() == int.Parse(result.Groups[1].Value)).GetProperty("Name").GetString());
            Assert.True(int.Parse(result.Groups[2].Value) > 0);
            //(her seat shows her points so far: the sum of her catches until then)
            int points = 0;
            Assert.Contains(SeatChildLabel(scored, seat, "Sprite_Coin"), Regex.Matches(s.ServerLog, "seat " + seat + " hits fish \\d+ kind \\d+ score (\\d+)")
                .Select(m => "X" + (points += int.Parse(m.Groups[1].Value))).ToList());

            //the end: alice's rank frame shows her award; the award is in her account (her shots in the round were free)
            int award = int.Parse(result.Groups[3].Value) + int.Parse(result.Groups[4].Value);
            Assert.Equal("奖励" + award + "游戏币", SeatChildLabel(over, seat, "Game_Box_Group_Down"));
            int aliceMoney = HallSteps.Accounts(s).First(a => a.GetProperty("Name").GetString() == "alice").GetProperty("Money").GetInt32();
            Assert.Equal(StartMoney + award, aliceMoney);
            Assert.Equal(aliceMoney.ToString(), SeatLabel(over, seat, "UILbl_LeftBullet"));
            shot.Check();
        }
        finally
        {
            alice.Kill();
            bob.Kill();
        }
    }
}
