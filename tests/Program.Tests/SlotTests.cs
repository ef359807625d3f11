// 12300100 9-line slot: the jobs through the start against the server stand-in's table logic. The table's
// random numbers are seeded (GAMESERVER_SEED), so a run of the same table in-process tells the test what the
// spins, dice and bonus bring.
extern alias server;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.RegularExpressions;
using Game_12300100;
using Xunit;
using SSlot = server::GameServer.Slot12300100;

/// <summary>
/// Shared by the game tests: a seeded server, the way into a game, and what a dump shows.
/// </summary>
static class TableRun
{
    /// <summary>
    /// Serialises Start, because GAMESERVER_SEED is one variable for the whole process and two
    /// sessions built at once would otherwise see each other's seed.
    /// </summary>
    static readonly object gate = new object();

    /// <summary>A server whose game tables draw from Random(seed) (null = unseeded).</summary>
    public static Session Start(int? seed, params string[] args)
    {
        // Setting the variable, building the Session and clearing the variable all happen under
        // the one lock, so a Session sees only the seed passed to this call.
        lock (gate)
        {
            // A null seed removes the variable rather than setting it to an empty string.
            Environment.SetEnvironmentVariable("GAMESERVER_SEED", seed == null ? null : seed.ToString());
            // The seed is visible only while the constructor runs, so the session has to pick it
            // up there. The finally clears it even when the constructor throws, so a later
            // unseeded Start does not inherit it.
            try { return new Session(args); }
            finally { Environment.SetEnvironmentVariable("GAMESERVER_SEED", null); }
        }
    }

    /// <summary>Log in, pick the game (a first click centres its tile, the second enters), enter the room.</summary>
    public static string Enter(uint game, string user = "alice", string pass = "secret1")
    {
        // Every step ends in a newline, so callers can append further commands directly, as in
        // Enter(12300100) + "dump\nquit\n". The tile is clicked twice, one second apart, and the
        // waits follow login and entering the room.
        return "wait 5\nclick UIBtn_Welcome_Login\ntype Input_ID_LoginName " + user + "\ntype Input_ID_Pass " + pass +
               "\nclick UIBtn_ID_Login\nwait 3\nclick GameItem_" + game + "/GameItemHover\nwait 1\nclick GameItem_" + game +
               "/GameItemHover\nwait 1\nclick UIBtn_EnterRoom\nwait 3\n";
    }

    /// <summary>Every dump of a run, in order.</summary>
    public static List<string> Dumps(string output)
    {
        var list = new List<string>();
        // The non-greedy match with Singleline pairs each "> dump" with the nearest following "=
        // end dump", so consecutive dumps stay separate. Output with no dump gives an empty list,
        // and a later d[0] then throws.
        foreach (Match m in Regex.Matches(output, @"> dump\n(.*?)= end dump", RegexOptions.Singleline)) list.Add(m.Groups[1].Value);
        return list;
    }

    /// <summary>The part of a dump under a root object (up to the next root).</summary>
    public static string Part(string dump, string root)
    {
        // The root must start a line, and the indented lines after it are captured until the first
        // unindented line. For "A\n  x\n  y\nB\n" and root "A" this gives "  x\n  y\n". The root
        // is escaped because names such as "(Clone)" hold regex characters. A missing root gives
        // "", which a later test uses to show the game is gone.
        Match m = Regex.Match(dump, @"(?m)^" + Regex.Escape(root) + @"\n((?:[ \t].*\n?)*)");
        return m.Success ? m.Groups[1].Value : "";
    }

    public static string Label(string part, string name)
    {
        // For a line such as "  UILbl_Bank | text="50000"" this returns "50000". A missing name
        // gives null, which fails any Assert.Equal against a string.
        Match m = Regex.Match(part, @"(?m)^\s*" + Regex.Escape(name) + @" \| text=""([^""]*)""");
        return m.Success ? m.Groups[1].Value : null;
    }

    public static string Sprite(string part, string name)
    {
        // The sprite value runs up to the first whitespace on that line.
        Match m = Regex.Match(part, @"(?m)^\s*" + Regex.Escape(name) + @" \| sprite=(\S+)");
        return m.Success ? m.Groups[1].Value : null;
    }

    public static bool Shows(string part, string name)
    {
        // The name must be followed by " |" or the end of the line. So "Page_1" does not match a
        // line naming "Page_10".
        return Regex.IsMatch(part, @"(?m)^\s*" + Regex.Escape(name) + @"( \||$)");
    }

    /// <summary>A field of an account in the server's accounts.json.</summary>
    public static int Account(Session s, string name, string field = "Money")
    {
        using JsonDocument d = JsonDocument.Parse(s.Accounts);
        // s.Accounts is parsed anew on each call, so the value is whatever the server has written
        // by then. The first account with a matching Name wins.
        foreach (JsonElement a in d.RootElement.GetProperty("Accounts").EnumerateArray())
            if (a.GetProperty("Name").GetString() == name) return a.GetProperty(field).GetInt32();
        throw new Exception("no account " + name);
    }
}

public class SlotTests
{
    /// <summary>
    /// All game assertions read only the subtree under this cloned object.
    /// </summary>
    const string Root = "GameManager_12300100(Clone)";
    /// <summary>
    /// The "--seed" argument has the form name:password:money. The bank test adds a fourth field
    /// that its asserts read back as the Bank balance.
    /// </summary>
    const string Alice = "alice:secret1:50000";
    const int Stake = 9 * 100;      //room 1301 (base 1): 9 lines × the top bet per line (base × 100)

    /// <summary>The server's slot table run in-process with the same seed and wallet.</summary>
    sealed class Sim
    {
        public readonly SSlot T;
        /// <summary>
        /// Starts at the same 50000 as Alice, so money figures taken from the table here match the
        /// session's.
        /// </summary>
        public int Money = 50000;
        /// <summary>
        /// Holds every message the table sends, in order, as (type code, body); Last reads the
        /// newest one of a type.
        /// </summary>
        public readonly List<(uint ass, byte[] body)> Sent = new List<(uint, byte[])>();

        public readonly int Seed;

        public Sim(int seed)
        {
            Seed = seed;
            // The table's random draws come from Random(seed), the same seed given to
            // TableRun.Start, which is what lets a test predict a session's spins.
            T = new SSlot(1, 1, new Random(seed));
            T.GetMoney = () => Money;
            // The callback adds a signed amount, so a stake lowers Money and a payout raises it.
            T.ChangeMoney = d => Money += d;
            T.Send = (a, b) => Sent.Add((a, b));
        }

        /// <summary>
        /// Only the most recent message of the type is decoded; earlier ones of the same type are
        /// ignored.
        /// </summary>
        public X Last<X>(ASS_GAME_TYPE a) { return DataParse.BytesToStruct<X>(Sent.FindLast(x => x.ass == (uint)a).body); }

        public CMD_S_PlayGame_Result Spin()
        {
            // The spin uses 9 lines at 100 per line, the same values the entry test shows as the
            // table's defaults, so each spin costs Stake, 900.
            T.Handle(180, 151, DataParse.StructToBytes(new CMD_C_Player_PlayGame { nLineCount = 9, nPlayerBet = 100 }));
            return Last<CMD_S_PlayGame_Result>(ASS_GAME_TYPE.CMD_S_PLAYGAME_RESULT);
        }

        /// <summary>
        /// The body is left null for messages that carry no data, such as 152, 155 and 156 in the
        /// tests below.
        /// </summary>
        public void Send(uint ass, byte[] body = null) { T.Handle(180, ass, body); }

        public CMD_S_Gamble_Result Guess(byte choice)
        {
            Send(154, DataParse.StructToBytes(new CMD_C_Play_Gamble { byPlayerChoose = choice }));
            return Last<CMD_S_Gamble_Result>(ASS_GAME_TYPE.CMD_S_GAMBLE_RESULT);
        }
    }

    static int Seed(Func<Sim, bool> ok)
    {
        // Tries seeds 1 to 199999 in order, each on a fresh Sim, and returns the first that the
        // predicate accepts. The search is deterministic, so a test gets the same seed on every
        // run. A predicate can drive the table further and hand values out through its closure.
        for (int s = 1; s < 200000; s++) if (ok(new Sim(s))) return s;
        throw new Exception("no seed");
    }

    static int Lines(CMD_S_PlayGame_Result r)
    {
        int n = 0;
        // Counts the nonzero entries of byWinLine, that is, the lines that won.
        foreach (byte b in r.byWinLine) if (b != 0) n++;
        return n;
    }

    /// <summary>A first spin that wins on one line, without the bonus.</summary>
    static int OneLineWin()
    {
        return Seed(m => { var r = m.Spin(); return r.nTotalWinScore > 0 && Lines(r) == 1 && r.byGameSubStatus == 1; });
    }

    static void AssertGrid(string game, byte[] grid)
    {
        // byGameResult is read row by row, five to a row, while the sprites are numbered column by
        // column. Row 2, column 1 compares grid[11] with Item_5.
        for (int row = 0; row < 3; row++)
            for (int col = 0; col < 5; col++)
                Assert.Equal("Item_" + grid[row * 5 + col], TableRun.Sprite(game, "Item_" + (col * 3 + row)));
    }

    [Fact]
    public void EnterShowsTheTableWithTheServersMoneyAndLimits()
    {
        // No seed is given because nothing asserted here depends on a random draw.
        using var s = TableRun.Start(null, "--seed", Alice);
        var d = TableRun.Dumps(s.Run("p", TableRun.Enter(12300100) + "dump\nquit\n"));
        string game = TableRun.Part(d[0], Root);
        Assert.Equal("50000", TableRun.Label(game, "UILbl_Bank"));
        Assert.Equal("9", TableRun.Label(game, "UILbl_BetLine"));
        Assert.Equal("100", TableRun.Label(game, "UILbl_BetScore"));
        Assert.Equal("900", TableRun.Label(game, "UILbl_BetAll"));
        Assert.Equal("请按【开始】键", TableRun.Label(game, "UILbl_Tip1"));
        Assert.Contains("W alice sits at desk", s.ServerLog);
    }

    [Fact]
    public void LinesAndBetChangeAndTheSpinUsesThem()
    {
        using var s = TableRun.Start(null, "--seed", Alice);
        // One click on each minus button drops the lines from 9 to 8 and the bet from 100 to 99,
        // so the total is 8 × 99 = 792 and the wallet becomes 50000 − 792 = 49208.
        var d = TableRun.Dumps(s.Run("p", TableRun.Enter(12300100) +
            "click UIBtn_BetLineMinus\nclick UIBtn_BetScoreMinus\ndump\nclick UIBtn_Start\nwait 1\ndump\nquit\n"));
        string game = TableRun.Part(d[0], Root);
        Assert.Equal("8", TableRun.Label(game, "UILbl_BetLine"));
        Assert.Equal("99", TableRun.Label(game, "UILbl_BetScore"));
        Assert.Equal("792", TableRun.Label(game, "UILbl_BetAll"));
        Assert.Contains("spin lines 8 bet 99 ", s.ServerLog);
        Assert.Equal("49208", TableRun.Label(TableRun.Part(d[1], Root), "UILbl_Bank"));
    }

    [Fact]
    public void SpinTakesTheStakeAndShowsTheServersGridAndWin()
    {
        int seed = OneLineWin();
        // The Sim replays the seeded first spin before the session starts, so r is the result the
        // session is expected to show.
        var r = new Sim(seed).Spin();
        using var s = TableRun.Start(seed, "--seed", Alice);
        var d = TableRun.Dumps(s.Run("p", TableRun.Enter(12300100) + "click UIBtn_Start\nwait 4.5\ndump\nquit\n"));
        string game = TableRun.Part(d[0], Root);
        AssertGrid(game, r.byGameResult);
        // Only the stake has left the wallet: 50000 − 900 = 49100.
        Assert.Equal((50000 - Stake).ToString(), TableRun.Label(game, "UILbl_Bank"));
        Assert.Equal(r.nTotalWinScore.ToString(), TableRun.Label(game, "UILbl_Win"));
        Assert.Equal(r.nTotalWinScore.ToString(), TableRun.Label(game, "UILbl_Score"));
        Assert.Equal("比倍", TableRun.Label(game, "UILbl_Tip1"));
        Assert.Contains("win " + r.nTotalWinScore + " money " + (50000 - Stake), s.ServerLog);     //the win waits for collect or gamble
    }

    [Fact]
    public void StopAllShowsTheResultAtOnce()
    {
        int seed = OneLineWin();
        var r = new Sim(seed).Spin();
        using var s = TableRun.Start(seed, "--seed", Alice);
        // AllStop is clicked 0.3 s after the start and the dump is taken at 0.5 s, both before the
        // first reel would stop on its own.
        var d = TableRun.Dumps(s.Run("p", TableRun.Enter(12300100) + "click UIBtn_Start\nwait 0.3\nclick UIBtn_AllStop\nwait 0.2\ndump\nquit\n"));
        string game = TableRun.Part(d[0], Root);
        AssertGrid(game, r.byGameResult);      //the first reel would stop 1 s after the start
        Assert.Equal(r.nTotalWinScore.ToString(), TableRun.Label(game, "UILbl_Win"));
    }

    [Fact]
    public void CollectPutsTheWinIntoTheWallet()
    {
        int seed = OneLineWin();
        int win = new Sim(seed).Spin().nTotalWinScore;
        using var s = TableRun.Start(seed, "--seed", Alice);
        //a quit question cancelled first: the win stays pending in the game until it is collected
        var d = TableRun.Dumps(s.Run("p", TableRun.Enter(12300100) + "click UIBtn_Start\nwait 4.5\nclick UIBtn_Quit\nwait 0.5\nclick UIBtn_Close\nwait 0.5\n"
            + "click UIBtn_Score\nwait 2.5\ndump\nquit\n"));
        // The cancelled quit must not pay out the pending win.
        Assert.DoesNotContain("leave pays", s.ServerLog);
        string game = TableRun.Part(d[0], Root);
        // The collected win lands on top of the reduced wallet: 50000 − 900 + win.
        Assert.Equal((50000 - Stake + win).ToString(), TableRun.Label(game, "UILbl_Bank"));
        Assert.Equal("0", TableRun.Label(game, "UILbl_Win"));
        Assert.Equal(50000 - Stake + win, TableRun.Account(s, "alice"));
    }

    [Fact]
    public void GambleARightGuessDoublesTheScoreAndAWrongOneLosesIt()
    {
        byte right = 0, wrong = 0;
        int score = 0;
        string dice = null;
        // Looks for a seed whose first spin wins on one line with sub-status 1. It also records
        // the right and wrong choices, the expected score and the dice pattern for that seed.
        int seed = Seed(m =>
        {
            var r = m.Spin();
            if (!(r.nTotalWinScore > 0 && Lines(r) == 1 && r.byGameSubStatus == 1)) return false;
            m.Send(153, new byte[] { 2 });                               //rate 1.0: the win is at stake
            var first = m.Guess(1);
            right = first.byResultType;                                   //the dice do not depend on the choice
            // There is no Singleline flag, so ".*" stays on one line and SaiZi_3 must sit on the
            // line right after SaiZi_2.
            dice = "sprite=Point_" + first.nPoint1 + "\n.*SaiZi_3 \\| sprite=Point_" + first.nPoint2;
            if (right == (byte)EBetValue.BetHe) return false;
            // The second round is replayed on a fresh Sim with the same seed so that its first
            // guess can be the right one. If the second roll comes out 3, the wrong choice is 1,
            // and otherwise it is 3.
            var again = new Sim(m.Seed);
            again.Spin();
            again.Send(153, new byte[] { 2 });
            again.Guess(right);
            wrong = again.Guess(1).byResultType == 3 ? (byte)1 : (byte)3;
            // At rate 1.0 a right guess doubles the whole win.
            score = r.nTotalWinScore * 2;
            return true;
        });
        using var s = TableRun.Start(seed, "--seed", Alice);
        var d = TableRun.Dumps(s.Run("p", TableRun.Enter(12300100) +
            "click UIBtn_Start\nwait 4.5\nclick UIBtn_Rate1_0\nwait 6\nclick Bet" + right + "\nwait 1.3\ndump\nwait 3.7\ndump\nclick Bet" + wrong + "\nwait 4\ndump\nquit\n"));
        Assert.Matches("SaiZi_2 \\| " + dice, d[0]);                   //the dice drawn
        // Drops the dice dump, so d[0] is the score dump and d[1] the final one.
        d = d[1..];
        Assert.Equal(score.ToString(), TableRun.Label(TableRun.Part(d[0], Root), "LblScore"));
        Assert.Contains("choose " + right + " dice", s.ServerLog);
        Assert.Contains(" score 0", s.ServerLog);
        string game = TableRun.Part(d[1], Root);
        Assert.False(TableRun.Shows(game, "Pre_GameDaxiao(Clone)"));
        // The lost gamble leaves only the stake taken, both on screen and in accounts.json.
        Assert.Equal((50000 - Stake).ToString(), TableRun.Label(game, "UILbl_Bank"));
        Assert.Equal(50000 - Stake, TableRun.Account(s, "alice"));
    }

    [Fact]
    public void BonusSpinOpensTheMaryRingAndPaysItsSteps()
    {
        int bonus = 0, win = 0;
        int seed = Seed(m =>
        {
            var r = m.Spin();
            // Accepts a seed only if its first spin reaches sub-status 2 with at most two winning
            // lines, has a count of 1 reported on bonus entry, and records the bonus total and the
            // line win.
            if (r.byGameSubStatus != 2 || Lines(r) > 2) return false;
            m.Send(155);
            var into = m.Last<CMD_S_Into_Bonus>(ASS_GAME_TYPE.CMD_S_INTO_BONUS);
            if (into.nRemianCount != 1) return false;
            m.Send(156);
            bonus = m.Last<CMD_S_Bonus_Result>(ASS_GAME_TYPE.CMD_S_BONUS_RESULT).nPlayerBonusTotalWin;
            win = r.nTotalWinScore;
            return true;
        });
        using var s = TableRun.Start(seed, "--seed", Alice);
        var d = TableRun.Dumps(s.Run("p", TableRun.Enter(12300100) +
            "click UIBtn_Start\nwait 7.5\ndump\nwait 5\ndump\nclick UIBtn_Score\nwait 2.5\ndump\nquit\n"));
        string mary = TableRun.Part(d[0], Root);
        Assert.True(TableRun.Shows(mary, "Pre_GameMary(Clone)"));
        Assert.Equal(win.ToString(), TableRun.Label(mary, "UILbl_MainWin"));
        Assert.Contains("bonus at ", s.ServerLog);
        string after = TableRun.Part(d[1], Root);
        Assert.False(TableRun.Shows(after, "Pre_GameMary(Clone)"));
        // After the ring the bonus is already in the wallet, while the line win still sits in
        // Score until UIBtn_Score collects it in the third dump.
        Assert.Equal((50000 - Stake + bonus).ToString(), TableRun.Label(after, "UILbl_Bank"));
        Assert.Equal(win.ToString(), TableRun.Label(after, "UILbl_Score"));
        Assert.Equal((50000 - Stake + bonus + win).ToString(), TableRun.Label(TableRun.Part(d[2], Root), "UILbl_Bank"));
        Assert.Equal(50000 - Stake + bonus + win, TableRun.Account(s, "alice"));
    }

    [Fact]
    public void AutoSpinPlaysAndCollectsByItself()
    {
        // The seed is chosen so that none of the first 12 spins, each followed by message 152,
        // reaches sub-status 2.
        int seed = Seed(m => { for (int i = 0; i < 12; i++) { if (m.Spin().byGameSubStatus == 2) return false; m.Send(152); } return true; });
        using var s = TableRun.Start(seed, "--seed", Alice);
        var d = TableRun.Dumps(s.Run("p", TableRun.Enter(12300100) + "click UIBtn_Auto\nclick UIBtn_AutoNormal\nwait 14\nclick UIBtn_AutoCancel\nwait 6\ndump\nquit\n"));
        // Auto play must have logged at least two spins within the 14 s.
        Assert.True(Regex.Matches(s.ServerLog, "slot \\d+ spin").Count >= 2);
        // Six seconds after cancelling, the shown wallet must equal the stored account, so every
        // auto win has been collected.
        Assert.Equal(TableRun.Account(s, "alice").ToString(), TableRun.Label(TableRun.Part(d[0], Root), "UILbl_Bank"));
    }

    [Fact]
    public void InGameBankWithdrawsIntoTheWallet()
    {
        using var s = TableRun.Start(null, "--seed", "alice:secret1:50000:20000");
        var d = TableRun.Dumps(s.Run("p", TableRun.Enter(12300100) +
            "click UIBtn_Bank\nwait 1.5\ndump\ntype UIInput_PutOutMoney 5000\ntype UIInput_PutOutPass secret1\nclick Pre_GameBank(Clone)/UIBtn_Confirm\nwait 2\ndump\nquit\n"));
        string bank = TableRun.Part(d[0], Root);
        Assert.Equal("50000", TableRun.Label(bank, "UILbl_Money"));
        Assert.Equal("20000", TableRun.Label(bank, "UILbl_BankMoney"));
        // Withdrawing 5000 moves it from the bank to the wallet: 50000 + 5000 = 55000 and 20000 −
        // 5000 = 15000.
        Assert.Equal(55000, TableRun.Account(s, "alice"));
        Assert.Equal(15000, TableRun.Account(s, "alice", "Bank"));
        string game = TableRun.Part(d[1], Root);
        Assert.Equal("55000", TableRun.Label(game, "UILbl_Bank"));
        Assert.Equal("15000", TableRun.Label(game, "UILbl_BankMoney"));
    }

    [Fact]
    public void HelpTurnsItsPages()
    {
        using var s = TableRun.Start(null, "--seed", Alice);
        var d = TableRun.Dumps(s.Run("p", TableRun.Enter(12300100) + "click UIBtn_Help\nwait 0.5\ndump\nclick UIBtn_NextPage\nwait 0.2\ndump\nquit\n"));
        string first = TableRun.Part(d[0], Root);
        Assert.True(TableRun.Shows(first, "Page_1"));
        Assert.False(TableRun.Shows(first, "Page_2"));
        string second = TableRun.Part(d[1], Root);
        Assert.True(TableRun.Shows(second, "Page_2"));
        Assert.False(TableRun.Shows(second, "Page_1"));
    }

    [Fact]
    public void SettingsAreKeptInPlayerPrefs()
    {
        using var s = TableRun.Start(null, "--seed", Alice);
        // Start and WaitForExit(90) are used instead of Run so that the handle c is kept and its
        // PlayerPrefs can be read after the run.
        var c = s.Start("p", TableRun.Enter(12300100) + "click UIBtn_Set\nwait 0.5\ndump\nclick Pre_GameSet(Clone)/UIBtn_Ok\nwait 0.5\nquit\n");
        var d = TableRun.Dumps(c.WaitForExit(90));
        // Reads the slider's value straight from its dump line.
        Assert.Equal("0.3", Regex.Match(TableRun.Part(d[0], Root), @"Slider_BGMusic \| value=(\S+)").Groups[1].Value);
        Assert.Contains(GameSet.Key_BGMusicVolume, c.PlayerPrefs);
        Assert.Contains(GameSet.Key_GameMusicVolume, c.PlayerPrefs);
    }

    [Fact]
    public void LeavingWithAWinPendingPaysIt()
    {
        int seed = OneLineWin();
        int win = new Sim(seed).Spin().nTotalWinScore;
        using var s = TableRun.Start(seed, "--seed", Alice);
        // NGUIBtn_OK confirms the quit question that the collect test cancelled with UIBtn_Close.
        var d = TableRun.Dumps(s.Run("p", TableRun.Enter(12300100) + "click UIBtn_Start\nwait 4.5\nclick UIBtn_Quit\nwait 0.5\nclick NGUIBtn_OK\nwait 2\ndump\nquit\n"));
        Assert.Equal(50000 - Stake + win, TableRun.Account(s, "alice"));
        Assert.Contains("leave pays " + win, s.ServerLog);
        Assert.Contains("W alice stands up", s.ServerLog);
        // An empty part means the game root no longer appears in the dump.
        Assert.Equal("", TableRun.Part(d[0], Root));
    }
}
