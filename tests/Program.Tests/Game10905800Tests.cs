// Game 10905800 (animal and colour roulette) through the program's own start: enter during betting, chip, bets,
// another account's bets, draw refused exit, the draw and settlement as the server decided, repeat, cancel, bank, help,
// settings, leave.
using System.Text.RegularExpressions;
using Xunit;

public class Game10905800Tests
{
    const string Alice = "wait 9\nclick UIBtn_Welcome_Login\ntype Input_ID_LoginName alice\ntype Input_ID_Pass secret1\nclick UIBtn_ID_Login\nwait 3\n"
        + "click GameItem_10905800/GameItemHover\nwait 2\nclick UIBtn_EnterRoom\nwait 2\nclick Desk_0/UIBtn_Chairs_3\nwait 2\n"
        + "click UIBtn_BetChange\nclick mBetIterm_2\nclick mBetIterm_12\nwait 4\ndump\n"      //betting: chip 10 on lion-yellow and 庄
        + "wait 5\nclick UIBtn_Exit\nwait 1\ndump\n"                                              //draw: leaving refused
        + "wait 4\ndump\n"                                                                          //next round: settled
        + "click UIBtn_ContinueBet\nwait 1\ndump\nclick UIBtn_CancelBet\nwait 1\n"
        + "click UIBtn_Bank\nwait 0.5\ntype UIInput_PutOutMoney 500\ntype UIInput_PutOutPass secret1\nclick UIGameBank(Clone)/UIBtn_Confirm\nwait 1\n"
        + "click UIBtn_Help\nclick UIBtn_GameSet\nwait 1\ndump\n"
        + "click UISLWHHelp(Clone)/UIBtn_Close\nclick UIBtn_Exit\nwait 1\ndump\n"                //the help closes
        + "click NGUIBtn_OK\nwait 2\ndump\nquit\n";

    const string Bob = "wait 10\nclick UIBtn_Welcome_Login\ntype Input_ID_LoginName bob\ntype Input_ID_Pass secret2\nclick UIBtn_ID_Login\nwait 3\n"
        + "click GameItem_10905800/GameItemHover\nwait 2\nclick UIBtn_EnterRoom\nwait 2\nclick Desk_0/UIBtn_Chairs_5\nwait 2\nclick mBetIterm_2\nwait 8\nquit\n";

    static string Zone(string dump, int zone)
    {
        return Regex.Match(dump, "\n    mBetIterm_" + zone + "\n(.*\n){5}      Label_Num \\| text=\"(\\d+)\"\n      Label_Num_ZY \\| text=\"(\\d+)\"").Groups[2].Value
            + "/" + Regex.Match(dump, "\n    mBetIterm_" + zone + "\n(.*\n){5}      Label_Num \\| text=\"(\\d+)\"\n      Label_Num_ZY \\| text=\"(\\d+)\"").Groups[3].Value;
    }

    [Fact]
    public void BetDrawSettleRepeatCancelAndLeave()
    {
        using var s = new Session("--seed", "alice:secret1:5000:2000", "--seed", "bob:secret2:5000");
        Client bob = s.Start("bob", Bob);
        string output = s.Run("alice", Alice);
        bob.WaitForExit(60);
        string[] d = HallSteps.Dumps(output);
        Assert.Equal(7, d.Length);

        //betting: wallet and zone totals change; bob's bet on the same zone is seen in the table total
        Assert.Contains(HallSteps.Label("Label_BetMoney", "20"), d[0]);
        Assert.Contains(HallSteps.Label("Label_Money", "4980"), d[0]);
        Assert.Equal("10/11", Zone(d[0], 2));
        Assert.Equal("10/10", Zone(d[0], 12));
        //draw with bets: leaving refused
        Assert.Contains(HallSteps.Label("Label", "亲，正在开奖中哦，请看看结果吧！"), d[1]);
        Assert.Contains("GameManager_10905800(Clone)", d[1]);

        //the draw shows the server's result on the road; settlement pays what the server paid
        Match draw = Regex.Match(s.ServerLog, @"draw: zone (\d+) zxh (\d+)");
        int zone = int.Parse(draw.Groups[1].Value);
        int zxh = int.Parse(draw.Groups[2].Value);
        Assert.Contains("iterm0\n        SpriteAnimal | sprite=UI_Game_LZ_" + "LPMR"[zone / 3], d[2]);
        Assert.Contains("SpriteZXH | sprite=UI_Game_LZ_" + "ZHX"[zxh], d[2]);
        int money = int.Parse(Regex.Match(s.ServerLog, @"user 10001 bet 20 win -?\d+ money (\d+)").Groups[1].Value);
        Assert.Contains(HallSteps.Label("Label_Money", money.ToString()), d[2]);
        Assert.Contains(HallSteps.Label("Label_BetMoney", "0"), d[2]);

        //repeat last bets, then cancel
        Assert.Contains(HallSteps.Label("Label_BetMoney", "20"), d[3]);
        Assert.Contains(HallSteps.Label("Label_Money", (money - 20).ToString()), d[3]);
        Assert.Equal("10/10", Zone(d[3], 2));
        Assert.Contains(HallSteps.Label("Label_BetMoney", "0"), d[4]);
        //the in-game bank's withdrawal (500 of 2000) goes to the wallet; help and settings panels
        Assert.Contains(HallSteps.Label("Label_Money", (money + 500).ToString()), d[4]);
        Assert.Contains(HallSteps.Label("UILbl_BankMoney", "1500"), d[4]);
        Assert.Contains("UISLWHHelp(Clone)", d[4]);
        Assert.Contains("UISLWHGameSet(Clone)", d[4]);
        Assert.DoesNotContain("UISLWHHelp(Clone)", d[5]);
        //the reels wait disabled for the first draw; every sound the game plays is there
        Assert.DoesNotContain("UITurnCtrl.Update", output);
        Assert.DoesNotContain("音乐错误", output);

        //left (during betting) back to the desk list; the cancelled bets cost nothing
        Assert.DoesNotContain("GameManager_10905800(Clone)", d[6]);
        Assert.Contains("UIDeskManager", d[6]);
        Assert.Matches("\"Money\": " + (money + 500) + ",\\s*\"Bank\": 1500,", s.Accounts);
    }
}
