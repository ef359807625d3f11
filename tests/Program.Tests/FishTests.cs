// The fish games 40000108, 40000112 and 40000114 through the program's own start: enter and take a seat, fish
// arrive and swim, a higher cannon level, lock a fish and auto-fire at it (each shot takes the cannon value), the
// server's catch pays the fish's multiple (labels and the account file agree), the special second fish locked and caught
// and the help button (40000108 only), another account sees the shots and a scene change with its formation,
// settlement, and leaving back to the desk list.
extern alias server;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class FishTests
{
    const int StartMoney = 50000;

    static string Enter(string game, int waitBeforeRoom)
    {
        //the first click brings the tile to the middle, the second enters
        return "click GameItem_" + game + "/GameItemHover\nwait 1\nclick GameItem_" + game + "/GameItemHover\nwait " + waitBeforeRoom + "\n"
            + "click UIBtn_EnterRoom\nwait 6\n";
    }

    static string Alice(string game, byte special)
    {
        return HallSteps.Login("alice", "secret1") + Enter(game, 2)
            + "key Period\nclick Fish_1_1\nclick UIBtn_CancelAutoShot\n"                                               //level, lock, auto-fire
            + (special == 0 ? "wait 4\n" : "wait 1\nclick Fish_" + special + "_2\nclick UIBtn_CancelSpeed\nwait 7\n")      //the special fish, faster
            + "click UIBtn_AutoShot\nclick UIBtn_Help\nwait 2\ndump\n"                                                  //help
            + "key Escape\nwait 2\ndump\n"                                                                         //settlement
            + "click UIBtn_Exit\nwait 3\ndump\nquit\n";                                                          //leave
    }

    static string Bob(string game)
    {
        return HallSteps.Login("bob", "secret2") + Enter(game, 3) + "wait 3\ndump\nwait 13\ndump\nquit\n";    //while alice fires; the scene change
    }

    static string SeatLabel(string dump, int seat, string label)
    {
        return Regex.Match(dump, "\n    Player_" + seat + "\n(      .*\n)*?      " + label + " \\| text=\"([^\"]*)\"").Groups[2].Value;
    }

    static void PlayFishGame(string game, byte special = 0)
    {
        using var shot = new FreeShot(game);
        using var s = new Session("--seed", "alice:secret1:" + StartMoney, "--seed", "bob:secret2:" + StartMoney, "--fish-scene-seconds", "14");
        Client bob = s.Start("bob", Bob(game));
        string output = s.Run("alice", Alice(game, special));
        string bobOutput = bob.WaitForExit(60);
        string[] d = HallSteps.Dumps(output);
        Assert.Equal(3, d.Length);
        //the cannon one level up (key Period) is 2 x the base point of the room alice sat in (rooms.txt)
        string room = Regex.Match(s.ServerLog, "W alice sits at desk 0 seat 0 of room (\\d+)").Groups[1].Value;
        string[] roomLine = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "rooms.txt"))
            .Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).First(f => f.Length > 7 && f[1] == room);
        int cannon = 2 * int.Parse(roomLine[7]);

        //seated with fish swimming
        Assert.Contains("GameManager_" + game + "(Clone)", d[0]);
        Assert.Contains(HallSteps.Label("UILbl_NickName", "alice"), d[0]);
        Assert.Matches("\n    Fish_\\d+_\\d+[ \n]", d[0]);
        Assert.Equal(cannon.ToString(), SeatLabel(d[0], 0, "UILbl_GunLevel"));

        //the locked fish (the first one, kind 1, multiple 2) is caught first and pays 2 x the cannon value
        MatchCollection catches = Regex.Matches(s.ServerLog, "fish " + game + " desk \\d+: seat 0 hits fish (\\d+) kind (\\d+) score (\\d+)");
        Assert.NotEmpty(catches);
        Assert.Equal("fish " + game + " desk 0: seat 0 hits fish 1 kind 1 score " + (2 * cannon), catches[0].Value);
        int won = catches.Sum(m => int.Parse(m.Groups[3].Value));

        //the special second fish locked next pays at least its multiple (and the fish of its part kind it takes along)
        int multiple = server::GameServer.FishGames.Table[uint.Parse(game)].MultipleOf(special);
        Assert.True(special == 0 || catches.Any(m => m.Groups[1].Value == "2" && m.Groups[2].Value == special.ToString()
            && int.Parse(m.Groups[3].Value) is int score && score >= multiple * cannon && score % cannon == 0), s.ServerLog);

        //auto-fire: every shot took the cannon value from the account; the hall shows the account after leaving
        int money = HallSteps.Accounts(s).First(a => a.GetProperty("Name").GetString() == "alice").GetProperty("Money").GetInt32();
        int spent = StartMoney + won - money;
        Assert.True(spent >= 5 * cannon && spent % cannon == 0, "spent " + spent);
        Assert.Contains(HallSteps.Label("UILbl_Money", money.ToString()), d[2]);

        //the help button opens the help panel in 40000108; the prefabs of 40000112 and 40000114 have none
        Assert.Equal(game == "40000108", d[0].Contains("UIBtn_Help\n"));
        Assert.Equal(game == "40000108", d[0].Contains("UIHelp_40000108(Clone)\n"));

        //settlement: the fish caught by kind (kind 1 first) and the money
        Assert.Matches("UILbl_FishJieSuan_0 \\| text=\"x[1-9]", d[1]);
        Assert.Matches("UILbl_MyMoney \\| text=\"\\d+\"", d[1]);

        //left the game: back at the desks
        Assert.DoesNotContain("GameManager_" + game + "(Clone)", d[2]);
        Assert.Contains("UIDeskManager", d[2]);

        //bob, at the same table, saw alice's shots take her money
        string[] bobDumps = HallSteps.Dumps(bobOutput);
        Assert.Equal(2, bobDumps.Length);
        Assert.Equal("alice", SeatLabel(bobDumps[0], 0, "UILbl_NickName"));
        Assert.True(int.Parse(SeatLabel(bobDumps[0], 0, "UILbl_LeftBullet")) < StartMoney);

        //14 s after the first sit the scene changes: bob's game builds the formation the server sent with it
        Match scene = Regex.Match(s.ServerLog, "fish " + game + " desk 0: scene 1, formation of kind (\\d+), fish (\\d+)-(\\d+)");
        Assert.True(scene.Success, s.ServerLog);
        int first = int.Parse(scene.Groups[2].Value), last = int.Parse(scene.Groups[3].Value);
        Assert.Contains(Regex.Matches(bobDumps[1], "\n *Fish_" + scene.Groups[1].Value + "_(\\d+)[ \n]"), m => int.Parse(m.Groups[1].Value) is int id && id >= first && id <= last);
        shot.Check();
    }

    [Fact]
    public void Game40000108SeatFireCatchLockSettleLeave()
    {
        PlayFishGame("40000108", 23);       //the 定海神针
    }

    [Fact]
    public void Game40000112SeatFireCatchLockSettleLeave()
    {
        PlayFishGame("40000112");
    }

    [Fact]
    public void Game40000114SeatFireCatchLockSettleLeave()
    {
        PlayFishGame("40000114");
    }
}

/// <summary>
/// Fish swim at their speed and a free shot (no lock) flies where the cannon aims and catches: carol, alone at a desk
/// of a server of her own (her catches leave the other players' fish alone), dumps twice a second apart, then holds
/// the press over the sea with the pointer at the aim point (a long touch in the games that read the touch themselves,
/// FishInputManager), on through a scene change whose formation is the rotating rings. Start it with the game's test,
/// Check at its end.
/// </summary>
public sealed class FreeShot : IDisposable
{
    const float AimX = 640, AimY = 400;
    const int FormationSeed = 2;        //GAMESERVER_SEED: the first scene change brings the rotating rings (btZhenType 1)
    readonly Session s = TableRun.Start(FormationSeed, "--seed", "carol:secret3:50000", "--fish-scene-seconds", "9", "--competition-first-seconds", "60");
    readonly string game;
    readonly Client carol;

    public FreeShot(string game)
    {
        this.game = game;
        carol = s.Start("carol", HallSteps.Login("carol", "secret3") + "click GameItem_" + game + "/GameItemHover\nwait 2\nclick GameItem_" + game
            + "/GameItemHover\nwait 3\nclick UIBtn_EnterRoom\nwait 6\ndump\nwait 1\ndump\n"
            + "mouse " + AimX + " " + AimY + "\npress\nwait 0.3\ndump\nwait 2\ndump\nwait 0.1\ndump\nwait 0.1\ndump\nwait 12\nrelease\nwait 1\nquit\n");
    }

    static Dictionary<string, (float x, float y)> Places(string dump, string pattern)
    {
        return Regex.Matches(dump, "\n *(" + pattern + ") \\| at=(-?\\d+),(-?\\d+)").GroupBy(m => m.Groups[1].Value)
            .ToDictionary(g => g.Key, g => (float.Parse(g.First().Groups[2].Value), float.Parse(g.First().Groups[3].Value)));
    }

    public void Check()
    {
        string[] d = HallSteps.Dumps(carol.WaitForExit(90));
        Assert.Equal(6, d.Length);
        //in a second most fish on the screen swim 60-600 screen pixels, at the speeds the server sent
        var before = Places(d[0], "Fish_\\d+_\\d+");
        var after = Places(d[1], "Fish_\\d+_\\d+");
        var moved = before.Keys.Where(after.ContainsKey).Select(k => Math.Sqrt(Math.Pow(after[k].x - before[k].x, 2) + Math.Pow(after[k].y - before[k].y, 2))).ToList();
        Assert.True(moved.Count > 0 && moved.Count(m => m > 60 && m < 600) * 2 > moved.Count, string.Join(" ", moved));

        //the shots fly toward the aim point: of the shots seen soon after the press and after a long touch, one lies
        //further along the line from another to the aim point
        var shots = d.Skip(2).SelectMany(x => Places(Regex.Match(x, "\n( *)BulletSpawnPool((\n\\1  .*)*)").Groups[2].Value, "\\S+").Values).ToList();
        Assert.Contains(shots, p => shots.Any(q => Math.Sqrt(Math.Pow(q.x - p.x, 2) + Math.Pow(q.y - p.y, 2)) > 20
            && Math.Abs(Math.Atan2(q.y - p.y, q.x - p.x) - Math.Atan2(AimY - p.y, AimX - p.x)) < 0.1));

        //a free shot's catch pays the fish's multiple times the cannon value (the room's base point, rooms.txt)
        string room = Regex.Match(s.ServerLog, "W carol sits at desk \\d+ seat \\d+ of room (\\d+)").Groups[1].Value;
        int cannon = int.Parse(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "rooms.txt"))
            .Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).First(f => f.Length > 7 && f[1] == room)[7]);
        server::GameServer.FishGameDef def = server::GameServer.FishGames.Table[uint.Parse(game)];
        Assert.Contains(Regex.Matches(s.ServerLog, "hits fish \\d+ kind (\\d+) score (\\d+)\n"),
            m => def.MultipleOf(byte.Parse(m.Groups[1].Value)) is int k && k > 0 && int.Parse(m.Groups[2].Value) == k * cannon);

        //the shots go on into the rotating rings the scene change brought: their fish are hit and pay
        Match scene = Regex.Match(s.ServerLog, ": scene 1, formation of kind (\\d+), fish (\\d+)-(\\d+)");
        Assert.True(scene.Success, s.ServerLog);
        Assert.Contains(Regex.Matches(s.ServerLog, "hits fish (\\d+) kind " + scene.Groups[1].Value + " score [1-9]"),
            m => int.Parse(m.Groups[1].Value) is int id && id >= int.Parse(scene.Groups[2].Value) && id <= int.Parse(scene.Groups[3].Value));
    }

    public void Dispose() { s.Dispose(); }
}
