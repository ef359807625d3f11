// 12000100 gem cascade: the jobs through the start against the server stand-in's table logic, seeded as in
// SlotTests so that the same table run in-process tells the test what the drops bring.
extern alias server;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using SGem = server::GameServer.Gem12000100;

/// <summary>
/// Each test starts a server, plays scripted clicks through the program and checks its dumps and
/// the server log. Where the outcome depends on the table's random drops, Sim reruns the server's
/// gem table in-process so a test can pick a seed whose drops suit it and know the money and screen
/// time in advance.
/// </summary>
public class GemTests
{
    /// <summary>
    /// Tests pass this name to TableRun.Part with each dump so labels are read only under the game
    /// object; after leaving, that part comes back empty.
    /// </summary>
    const string Root = "GameManager_12000100(Clone)";
    /// <summary>
    /// The 50000 here equals Sim's default money, so a seed chosen through Sim starts from the same
    /// wallet the test later checks.
    /// </summary>
    const string Alice = "alice:secret1:50000";     //room 1201: base 1, so a drop costs 1 point × 1 line

    /// <summary>The server's gem table run in-process with the same seed and wallet.</summary>
    sealed class Sim
    {
        public readonly SGem T;
        /// <summary>
        /// The wallet the table reads and changes through GetMoney and ChangeMoney, standing in for
        /// the account.
        /// </summary>
        public int Money;
        /// <summary>
        /// Every message the table sends, in order; Drop reads the body of the last one.
        /// </summary>
        public readonly List<(uint ass, byte[] body)> Sent = new List<(uint, byte[])>();

        public Sim(int seed, int money = 50000, int roomBase = 1)
        {
            Money = money;
            T = new SGem(1, roomBase, 0, new Random(seed));
            // These delegates route the table's wallet and output to this object instead of an
            // account and a connection.
            T.GetMoney = () => Money;
            T.ChangeMoney = d => Money += d;
            T.Send = (a, b) => Sent.Add((a, b));
        }

        /// <summary>One drop and its "shown": the records and the seconds a manual drop takes on screen.</summary>
        public (int records, float seconds) Drop()
        {
            // The 180/54 call with no body makes the drop, and its reply is taken as the last
            // message sent.
            T.Handle(180, 54, null);
            byte[] b = Sent[Sent.Count - 1].body;
            int head = DataParse.GetStructLength<GameDefine_12000100.Game_PlayInfo>();
            int size = DataParse.GetStructLength<GameDefine_12000100.Game_StoneClearInfo>();
            var steps = new HashSet<byte>();
            // The body is one Game_PlayInfo head followed by whole Game_StoneClearInfo records,
            // and n counts those records.
            int n = (b.Length - head) / size;
            // The last byte of each record is collected as its step, and the set keeps only
            // distinct steps. Records ending 0, 0, 1 give n = 3 and 2 steps: 3.4 + 3.3 + 1.6 + 1 =
            // 9.3 s.
            for (int i = 0; i < n; i++) steps.Add(b[head + i * size + size - 1]);
            // This call comes after the reply is read, so anything it sends cannot replace the
            // body used above.
            T.Handle(180, 56, null);
            // confirm 1.2 s, fill 0.8 s, 0.4 s, 1.1 s a record, about 0.8 s a step to fall and refill, 1 s spare
            return (n, 3.4f + 1.1f * n + 0.8f * steps.Count + 1f);
        }

        public bool Sent57 { get { return Sent.Exists(x => x.ass == 57); } }
    }

    /// <summary>
    /// A fresh Sim is built for every seed so no wallet or table state carries over. The first seed
    /// the predicate accepts is returned. The predicate may also write captured variables, and
    /// those then hold the values from the accepted seed. Throws when no seed below 200000 passes.
    /// </summary>
    static int Seed(Func<Sim, bool> ok)
    {
        for (int s = 1; s < 200000; s++) if (ok(new Sim(s))) return s;
        throw new Exception("no seed");
    }

    /// <summary>
    /// Formats seconds with one decimal and a dot under every culture, as the script's wait
    /// expects; 9.3f gives "9.3".
    /// </summary>
    static string W(float seconds) { return seconds.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture); }

    /// <summary>
    /// Reads the money from the last drop or treasure line of the server log.
    /// </summary>
    static int LoggedMoney(Session s)
    {
        var m = Regex.Matches(s.ServerLog, @"gem \d+ (?:drop|treasure) .* money (\d+)");
        return int.Parse(m[m.Count - 1].Groups[1].Value);
    }

    [Fact]
    public void EnterShowsTheStartDialogAndTheServersTable()
    {
        using var s = TableRun.Start(null, "--seed", Alice);
        var d = TableRun.Dumps(s.Run("p", TableRun.Enter(12000100) + "dump\nquit\n"));
        string game = TableRun.Part(d[0], Root);
        // The substring starts at the start dialog, so its Label_All is found before any other
        // label of that name.
        string start = game.Substring(game.IndexOf("UIGameStart(Clone)"));
        Assert.Equal("50000", TableRun.Label(start, "Label_All"));
        Assert.Equal("1", TableRun.Label(start, "Label_RoomBase"));
        Assert.Equal("1", TableRun.Label(game, "Label_DS"));
        Assert.Equal("1", TableRun.Label(game, "Label_ZS"));
        Assert.Equal("UI_Game_Mission_1", TableRun.Sprite(game, "UISprite_Mission"));
        Assert.Equal(SGem.StartPool.ToString(), TableRun.Label(game, "Label_Cumulative"));
    }

    [Fact]
    public void PointsAndLinesSetTheStakeOfTheNextDrop()
    {
        using var s = TableRun.Start(null, "--seed", Alice);
        // Each add button raises its value from 1 to 2, so the next drop's stake is 2 points × 2
        // lines = 4, which the server log shows.
        var d = TableRun.Dumps(s.Run("p", TableRun.Enter(12000100) +
            "click UIBtn_BetAdd\nclick UIBtn_BetNumAdd\nwait 0.5\ndump\nclick UIBtn_GameConfirm\nwait 2\nquit\n"));
        string game = TableRun.Part(d[0], Root);
        Assert.Equal("2", TableRun.Label(game, "Label_DS"));
        Assert.Equal("2", TableRun.Label(game, "Label_ZS"));
        Assert.Contains("drop level 1 stake 4 ", s.ServerLog);
    }

    [Fact]
    public void ADropTakesTheStakeShowsTheClearsAndCreditsTheServersWin()
    {
        int money = 0;
        float t = 0;
        // After one drop from 50000, money above 49999 means the win at least repaid the stake of
        // 1. At most three records keeps the screen time short. With money 50005 the expected
        // Label_Score is 50005 − 49999 = 6.
        int seed = Seed(m => { var r = m.Drop(); money = m.Money; t = r.seconds; return money > 50000 - 1 && r.records <= 3; });
        using var s = TableRun.Start(seed, "--seed", Alice);
        // Waiting the seed's computed seconds lets the dump come after the clears have been shown.
        var d = TableRun.Dumps(s.Run("p", TableRun.Enter(12000100) + "click UIBtn_GameConfirm\nwait " + W(t) + "\ndump\nquit\n"));
        string game = TableRun.Part(d[0], Root);
        int win = money - (50000 - 1);
        Assert.Equal(money.ToString(), TableRun.Label(game, "Label_All"));
        Assert.Equal(win.ToString(), TableRun.Label(game, "Label_Score"));
        Assert.Contains("中了[b][ff00ff]", TableRun.Label(game, "Label_System"));
        Assert.Contains("stake 1 ", s.ServerLog);
        Assert.Equal(money, TableRun.Account(s, "alice"));
    }

    [Fact]
    public void AutoPlayDropsUntilCancelled()
    {
        // Both consecutive drops of the same Sim must take under 7 s, so two automatic drops fit
        // into the 14 s before the cancel.
        int seed = Seed(m => m.Drop().seconds < 7f && m.Drop().seconds < 7f);
        using var s = TableRun.Start(seed, "--seed", Alice);
        var d = TableRun.Dumps(s.Run("p", TableRun.Enter(12000100) + "click UIBtn_Auto\nwait 14\nclick UIBtn_CancelAuto\nwait 7\ndump\nquit\n"));
        Assert.True(Regex.Matches(s.ServerLog, @"gem \d+ drop").Count >= 2);
        //the third drop's drill opens the treasure after the cancel: it waits for the player, its reward not yet shown
        var drops = Regex.Matches(s.ServerLog, @"gem \d+ drop .* money (\d+)");
        // The points shown after the cancel equal the money logged with the last drop.
        Assert.Equal(drops[drops.Count - 1].Groups[1].Value, TableRun.Label(TableRun.Part(d[0], Root), "Label_All"));
    }

    [Fact]
    public void ALevelsDrillsOpenTheTreasureAndItsRewardIsPaid()
    {
        // Every drop brings one drill and level 1 takes three. Two drops, then "keep and leave"; the next visit
        // starts with the two drills and its first drop (the table's numbers start again) opens the treasure.
        var waits = new float[2];
        // Because the predicate ran last for the accepted seed, waits holds that seed's two drop
        // times; together they fit in 14 s.
        int seed = Seed(m => { waits[0] = m.Drop().seconds; waits[1] = m.Drop().seconds; return waits[0] + waits[1] <= 14f; });
        using var s = TableRun.Start(seed, "--seed", Alice);
        // Each wait gets 0.5 s of margin. Keep-and-leave then needs about 6.5 s before quitting.
        s.Run("p", TableRun.Enter(12000100) + "click UIBtn_GameConfirm\nwait " + W(waits[0] + 0.5f) + "\nclick UIBtn_GameConfirm\nwait " +
            W(waits[1] + 0.5f) + "\nclick UIBtn_GameExit\nwait 0.5\nclick UIBtn_KeepExit\nwait 6.5\nquit\n");
        Assert.Contains("drills 2 ", s.ServerLog);
        // The second visit runs in the same session and player folder, so the server still holds
        // the two kept drills.
        var d = TableRun.Dumps(s.Run("p", TableRun.Enter(12000100) +
            "click UIBtn_GameConfirm\nwait " + W(waits[0] + 0.5f) + "\ndump\nclick UIBtn_StartTreasure\nwait 3\ndump\nquit\n"));
        Match reward = Regex.Match(s.ServerLog, @"gem \d+ treasure level 1 reward (\d+) money (\d+)");
        Assert.True(reward.Success);
        string treasure = TableRun.Part(d[0], Root);
        Assert.True(TableRun.Shows(treasure, "UIBtn_StartTreasure"));
        Assert.Equal("1", TableRun.Label(treasure, "Label_JBP_0"));
        string after = TableRun.Part(d[1], Root);
        Assert.Contains("获得[b][ff00ff]" + reward.Groups[1].Value + "[/b]", after);
        Assert.Equal(reward.Groups[2].Value, TableRun.Label(after, "Label_All"));
        Assert.Equal(int.Parse(reward.Groups[2].Value), TableRun.Account(s, "alice"));
    }

    [Fact]
    public void ADropWithoutTheStakeOnHandIsRefused()
    {
        // 100 points: the lowest room (base 1); 20 points × 5 lines take it all in one drop
        float t = 0;
        int seed = 0;
        // Each candidate starts with 100 points in a base-1 room, and 180/52 sets 20 points × 5
        // lines, a stake of 100. A seed is kept when money after the drop is below 100, so the
        // following drop cannot be paid; t is that seed's drop time.
        for (int i = 1; seed == 0; i++)
        {
            var m = new Sim(i, 100, 1);
            m.T.Handle(180, 52, DataParse.StructToBytes(new GameDefine_12000100.SetGameDataInfo { GamePoint = 20, GameNum = 5 }));
            t = m.Drop().seconds;
            if (m.Money < 100) seed = i;
        }
        using var s = TableRun.Start(seed, "--seed", "alice:secret1:100");
        var d = TableRun.Dumps(s.Run("p", TableRun.Enter(12000100) +
            "click UIBtn_BetSubtract\nclick UIBtn_BetNumSubtract\nclick UIBtn_GameConfirm\nwait " + W(t) + "\nclick UIBtn_GameConfirm\nwait 1.5\ndump\nquit\n"));
        Assert.Contains("stake 100 ", s.ServerLog);
        Assert.Contains("refused", s.ServerLog);
        Assert.Contains("您身上的钱不够", d[0]);
    }

    [Fact]
    public void InGameBankWithdrawsIntoThePoints()
    {
        // The seed's last two numbers are the wallet and the bank.
        using var s = TableRun.Start(null, "--seed", "alice:secret1:50000:20000");
        var d = TableRun.Dumps(s.Run("p", TableRun.Enter(12000100) +
            "click UIBtn_GamePay\nwait 1.5\ndump\ntype UIInput_PutOutMoney 5000\ntype UIInput_PutOutPass secret1\nclick UIBank12000100(Clone)/UIBtn_Confirm\nwait 2\ndump\nquit\n"));
        string bank = TableRun.Part(d[0], Root);
        Assert.Equal("50000", TableRun.Label(bank, "UILbl_Money"));
        Assert.Equal("20000", TableRun.Label(bank, "UILbl_BankMoney"));
        // Withdrawing 5000 gives a wallet of 50000 + 5000 = 55000 and leaves a bank of 20000 −
        // 5000 = 15000.
        Assert.Equal(55000, TableRun.Account(s, "alice"));
        string game = TableRun.Part(d[1], Root);
        Assert.Equal("55000", TableRun.Label(game, "Label_All"));
        Assert.Equal("15000", TableRun.Label(game, "UILbl_BankMoney"));
    }

    [Fact]
    public void RulesShowTheRoomsPointRange()
    {
        using var s = TableRun.Start(null, "--seed", Alice);
        //(the rule button answers once the room's base point has come)
        var d = TableRun.Dumps(s.Run("p", TableRun.Enter(12000100) + "wait 2\nclick UIBtn_GameRule\nwait 1.5\ndump\nquit\n"));
        string game = TableRun.Part(d[0], Root);
        Assert.True(TableRun.Shows(game, "UIGameRule(Clone)"));
        Assert.Equal("1", TableRun.Label(game, "Label_BetMin"));
        // For room base 1 the rules show a point range of 1 to 20.
        Assert.Equal("20", TableRun.Label(game, "Label_BetMax"));
    }

    [Fact]
    public void SettingsShowTheKeptVolumes()
    {
        using var s = TableRun.Start(null, "--seed", Alice);
        Directory.CreateDirectory(Path.Combine(s.Dir, "p"));
        // The prefs file is written into player folder p before the run, with a float entry for
        // the music volume key, so the slider must show the kept 0.7.
        File.WriteAllText(Path.Combine(s.Dir, "p", "PlayerPrefs.txt"), "float\t" + GameSet.Key_BGMusicVolume + "\t0.7\n");
        var d = TableRun.Dumps(s.Run("p", TableRun.Enter(12000100) + "click UIBtn_GameSet\nwait 0.5\ndump\nclick UIGameSet12000100(Clone)/UIBtn_Close\nwait 0.5\ndump\nquit\n"));
        string set = TableRun.Part(d[0], Root);
        Assert.Contains("Slider_BGMusic | value=0.7", set.Substring(set.IndexOf("UIGameSet12000100(Clone)")));
        Assert.False(TableRun.Shows(TableRun.Part(d[1], Root), "UIGameSet12000100(Clone)"));
    }

    [Fact]
    public void LeaveKeepsTheLevelAndStandsUp()
    {
        using var s = TableRun.Start(null, "--seed", Alice);
        var d = TableRun.Dumps(s.Run("p", TableRun.Enter(12000100) +
            "click UIBtn_GameExit\nwait 0.5\ndump\nclick UIBtn_KeepExit\nwait 6.5\ndump\nquit\n"));
        string exit = TableRun.Part(d[0], Root);
        // Label_All is read from the exit dialog's part only, which still shows the untouched
        // 50000.
        Assert.Equal("50000", TableRun.Label(exit.Substring(exit.IndexOf("UIExit_Group(Clone)")), "Label_All"));
        // An empty part means the game object is gone after leaving.
        Assert.Equal("", TableRun.Part(d[1], Root));
        Assert.Contains("W alice stands up", s.ServerLog);
    }
}
