// Pick a game, enter a room (and the not-enough-money box), the desk list filling as another account sits,
// sit down and load the game, leave back to desks, rooms and games, money refresh, the room link dropping and coming back; through the program's own start.
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

static class RoomSteps
{
    public static string Login(string name, string password, int wait = 9)
    {
        return "wait " + wait + "\nclick UIBtn_Welcome_Login\ntype Input_ID_LoginName " + name + "\ntype Input_ID_Pass " + password + "\nclick UIBtn_ID_Login\nwait 3\n";
    }

    public const string PickGame = "click GameItem_10905800/GameItemHover\nwait 2\n";
}

public class RoomPickGameTests
{
    [Fact]
    public void PickAGameShowsItsRoomLevels()
    {
        using var s = new Session("--seed", "alice:secret1:5000", "--game-version", "2");
        //an older version of the game is installed: the pick offers the update
        string version = Path.Combine(s.Dir, "alice", "Phone", "AssetBundle", "Android", "10905800", "version.txt");
        Directory.CreateDirectory(Path.GetDirectoryName(version));
        File.WriteAllText(version, "1");
        string output = s.Run("alice", RoomSteps.Login("alice", "secret1") + RoomSteps.PickGame + "dump\nclick NGUIBtn_OK\nwait 3\ndump\n"
            + RoomSteps.PickGame + "dump\nclick UIBtn_ReturnHall\nwait 1\ndump\nquit\n");
        string[] d = HallSteps.Dumps(output);
        Assert.Contains(HallSteps.Label("UILbl_NoteMsg", "是否需要更新森林舞会"), d[0]);
        //the game's resources were fetched and unpacked (version file of the game folder); the tile's note went with
        //its download slider
        Assert.Equal("2", File.ReadAllText(version));
        Assert.Contains("GameItem_10905800", d[1]);
        Assert.DoesNotContain("游戏更新中", d[1]);
        Assert.Contains("UIRoomManager", d[2]);
        Assert.Contains(HallSteps.Label("UILbl_GameName", "森林舞会"), d[2]);
        Assert.Contains(HallSteps.Label("UILbl_LessMoneyEnter", "100币"), d[2]);
        Assert.DoesNotContain("UIRoomManager", d[3]);
        Assert.Contains("GameItem_10905800", d[3]);
    }
}

public class RoomEnterTests
{
    [Fact]
    public void EnterSitLoadTheGameLeaveBackToDesksRoomsAndGames()
    {
        using var s = new Session("--seed", "alice:secret1:5000", "--seed", "bob:secret2:5000", "--seed", "poor:secret3:50");
        Client poor = s.Start("poor", RoomSteps.Login("poor", "secret3") + RoomSteps.PickGame + "click UIBtn_EnterRoom\nwait 1\ndump\nquit\n");
        Client bob = s.Start("bob", RoomSteps.Login("bob", "secret2", 12) + RoomSteps.PickGame + "click UIBtn_EnterRoom\nwait 2\ndump\n"
            + "click UIBtn_QuickJoin\nwait 3\nquit\n");
        string output = s.Run("alice", RoomSteps.Login("alice", "secret1") + RoomSteps.PickGame + "click UIBtn_EnterRoom\nwait 2\ndump\n"
            + "click Desk_0/UIBtn_Chairs_3\nwait 5\ndump\n"
            + "click UIBtn_Exit\nwait 1\nclick NGUIBtn_OK\nwait 2\ndump\n"
            + "click UIBtn_Return\nwait 2\ndump\nclick UIBtn_ReturnHall\nwait 1\ndump\nquit\n");
        string[] d = HallSteps.Dumps(output);
        string[] b = HallSteps.Dumps(bob.WaitForExit(60));
        string[] p = HallSteps.Dumps(poor.WaitForExit(60));

        //not enough money: the box, no room logon
        Assert.Contains("不足，请您先去充值", p[0]);
        Assert.DoesNotContain("W logon poor", s.ServerLog);

        //the desk list, then the seat; the game's manager is made and listens (the hall is put away)
        Assert.Contains(HallSteps.Label("UILbl_DeskIndex", "1号桌"), d[0]);
        Assert.Contains(HallSteps.Label("UILbl_NickNames_3", ""), d[0]);
        Assert.Contains("GameManager_10905800(Clone)", d[1]);
        Assert.Contains("Label_NickName | text=\"alice\"", d[1]);
        Assert.DoesNotContain("Game_Join(Clone)", d[1]);
        //bob, entering after alice sat, sees her at her chair; his quick join takes the first free seat of her desk
        //(the fullest) and reaches alice's game as a head
        Assert.Contains(HallSteps.Label("UILbl_NickNames_3", "alice"), b[0]);
        Assert.Contains("W bob sits at desk 0 seat 0", s.ServerLog);
        Assert.Matches("PlayerHead_0\n.*\n    Lable_Nickname \\| text=\"bob\"", d[1]);
        //leave: back to the desk list with the chair free, then rooms, then games
        Assert.DoesNotContain("GameManager_10905800(Clone)", d[2]);
        Assert.Contains("UIDeskManager", d[2]);
        Assert.Contains(HallSteps.Label("UILbl_NickNames_3", ""), d[2]);
        Assert.Contains("W alice stands up from desk 0", s.ServerLog);
        Assert.Contains("UIRoomManager", d[3]);
        Assert.DoesNotContain("UIDeskManager", d[3]);
        Assert.Contains("W alice left room 1001", s.ServerLog);
        Assert.Contains("GameItem_10905800", d[4]);
    }
}

public class RoomMoneyTests
{
    [Fact]
    public void MoneyRefreshesAfterAGameRound()
    {
        using var s = new Session("--seed", "alice:secret1:5000");
        string output = s.Run("alice", RoomSteps.Login("alice", "secret1") + RoomSteps.PickGame + "click UIBtn_EnterRoom\nwait 2\n"
            + "click Desk_0/UIBtn_Chairs_0\nwait 2\nclick mBetIterm_0\nclick mBetIterm_13\nwait 15\n"
            + "click UIBtn_Exit\nwait 1\nclick NGUIBtn_OK\nwait 2\ndump\nquit\n");
        int money = int.Parse(Regex.Match(s.ServerLog, @"user 10001 bet 2 win -?\d+ money (\d+)").Groups[1].Value);
        Assert.NotEqual(5000, money);
        Assert.Contains("\"Money\": " + money, s.Accounts);
        //the hall's own label shows the server's money after the round (USERPOINT)
        Assert.Contains(HallSteps.Label("UILbl_Money", money.ToString()), HallSteps.Dumps(output)[0]);
    }
}

public class RoomReconnectTests
{
    [Fact]
    public void RoomLinkDropsAndTheGameGoesOnAfterTheReconnect()
    {
        using var s = new Session("--seed", "alice:secret1:5000", "--drop-w-after", "3");
        string output = s.Run("alice", RoomSteps.Login("alice", "secret1") + RoomSteps.PickGame + "click UIBtn_EnterRoom\nwait 2\n"
            + "click Desk_0/UIBtn_Chairs_3\nwait 2\nclick mBetIterm_2\nwait 6\ndump\nclick mBetIterm_3\nwait 1\ndump\nquit\n");
        string[] d = HallSteps.Dumps(output);
        string log = s.ServerLog;
        //dropped with a bet on the table: the bet is given back, the client logs on again and takes its old seat
        Assert.Contains("正在重连W服务器", output);
        Assert.True(log.IndexOf("W drops") < log.LastIndexOf("W logon alice room 1001"));
        Assert.Equal(2, HallSteps.Count(log, "W alice sits at desk 0 seat 3"));
        Assert.Contains("GameManager_10905800(Clone)", d[0]);
        Assert.Contains(HallSteps.Label("Label_BetMoney", "0"), d[0]);
        Assert.Contains(HallSteps.Label("Label_Money", "5000"), d[0]);
        //and the game goes on over the new link
        Assert.Contains(HallSteps.Label("Label_BetMoney", "1"), d[1]);
        Assert.Contains(HallSteps.Label("Label_Money", "4999"), d[1]);
    }
}
