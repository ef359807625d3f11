// The hall services (bank, shop, recharge, notices, marquee, lottery wheel, web pages, share, QQ group, settings),
// driven through the program's own start against the server stand-in.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

public class ServiceTests
{
    static string Login(string name, string password)
    {
        return "wait 8\nclick UIBtn_Welcome_Login\ntype Input_ID_LoginName " + name + "\ntype Input_ID_Pass " + password + "\nclick UIBtn_ID_Login\nwait 4\n";
    }

    // What each `dump` printed, in order.
    static string[] Dumps(string output)
    {
        return output.Split("> dump\n").Skip(1).ToArray();
    }

    static JsonElement Account(Session s, string name)
    {
        using var doc = JsonDocument.Parse(s.Accounts);
        foreach (JsonElement a in doc.RootElement.GetProperty("Accounts").EnumerateArray())
            if (a.GetProperty("Name").GetString() == name) return a.Clone();
        throw new Exception("no account " + name);
    }

    static string Md5(string s)
    {
        return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(s))).ToLowerInvariant();
    }

    // Deposit, a wrong bank password, a new bank password through EditUserPwd, withdraw with it, and a transfer by
    // name (confirm box, 2% tax from the sender's bank) to a player who is online and sees his money grow; a guest
    // (no account login) transfers by user ID with the guests' default bank password.
    [Fact]
    public void BankDepositsWithdrawsChangesPasswordAndTransfers()
    {
        using var s = new Session("--seed", "alice:secret1:50000", "--seed", "bob:secret2:1000");
        Client bob = s.Start("bob", Login("bob", "secret2") + "wait 22\ndump\nquit\n");
        Client guest = s.Start("guest", "wait 8\nclick UIBtn_Welcome_YoukeLogin\nwait 4\nclick UIBtn_Bank\nwait 1\n" +
            "type UIInput_InMoney 9000\nclick UIBtn_PutInOK\nwait 0.5\n" +
            "type UIInput_ZZAcount 10002\ntype UIInput_ZZReAcount 10002\ntype UIInput_ZZMoney 5000\ntype UIInput_ZZPass 12345678\nclick UIBtn_ZZConfirm\nwait 0.5\n" +
            "click NGUIBtn_OK\nwait 1\ndump\nquit\n");
        string output = s.Run("alice", Login("alice", "secret1") +
            "click UIBtn_Bank\nwait 1\n" +
            "type UIInput_InMoney 20000\nclick UIBtn_PutInOK\nwait 0.5\ndump\n" +
            "type UIInput_PutOutMoney 5000\ntype UIInput_PutOutPass wrong12\nclick UIBtn_PutOutOK\nwait 0.5\ndump\n" +
            "click Button_RePW\ntype Input_Old secret1\ntype Input_New newpass1\ntype Input_ReNew newpass1\nclick Bank_Team/RePWBox/Button_OK\nwait 1\ndump\n" +
            "type UIInput_PutOutPass newpass1\nclick UIBtn_PutOutOK\nwait 0.5\ndump\n" +
            "type UIInput_ZZAcount bob\ntype UIInput_ZZReAcount bob\ntype UIInput_ZZMoney 10000\ntype UIInput_ZZPass newpass1\nclick UIBtn_ZZConfirm\nwait 0.5\ndump\n" +
            "click NGUIBtn_OK\nwait 1\ndump\nquit\n");
        string[] d = Dumps(output);
        Assert.Equal(6, d.Length);
        Assert.Contains("Lbl_Msg | text=\"存钱成功！\"", d[0]);
        Assert.Contains("UILbl_Money | text=\"30000 游戏币\"", d[0]);
        Assert.Contains("UILbl_BankMoney | text=\"20000 游戏币\"", d[0]);
        Assert.Contains("Lbl_Msg | text=\"密码错误！\"", d[1]);
        Assert.Contains("UILbl_BankMoney | text=\"20000 游戏币\"", d[1]);
        Assert.Contains("Lbl_Msg | text=\"修改密码成功！\"", d[2]);
        Assert.Contains("Lbl_Msg | text=\"取钱成功！\"", d[3]);
        Assert.Contains("UILbl_Money | text=\"35000 游戏币\"", d[3]);
        Assert.Contains("UILbl_NoteMsg | text=\"您确定要赠送给bob这个玩家10000游戏币吗？\"", d[4]);
        Assert.Contains("Lbl_Msg | text=\"您向用户bob转账10000已成功(税收200)！\"", d[5]);
        Assert.Contains("UILbl_BankMoney | text=\"4800 游戏币\"", d[5]);
        Assert.Contains("Lbl_Msg | text=\"您向用户bob转账5000已成功(税收100)！\"", Dumps(guest.WaitForExit(60)).Last());
        Assert.Contains("UILbl_Money | text=\"16000\"", Dumps(bob.WaitForExit(60)).Last());

        JsonElement alice = Account(s, "alice");
        Assert.Equal(35000, alice.GetProperty("Money").GetInt32());
        Assert.Equal(4800, alice.GetProperty("Bank").GetInt32());
        Assert.Equal(Md5("newpass1"), alice.GetProperty("BankPass").GetString());
        Assert.Equal(Md5("secret1"), alice.GetProperty("Pass").GetString());
        Assert.Equal(16000, Account(s, "bob").GetProperty("Money").GetInt32());
        Assert.Matches("Z transfer yk\\d{6} -> bob 5000 tax 100: bank 3900", s.ServerLog);
        Assert.DoesNotContain("newPwd=", s.ServerLog);                         //the passwords are not in an address
    }

    // The bank's rules: an unknown receiver, a transfer the tax makes larger than the bank, and five wrong bank passwords lock
    // the bank for the day (the right one is then refused too); nothing moves.
    [Fact]
    public void BankRefusesUnknownReceiverTaxOverdraftAndLocksAfterWrongPasswords()
    {
        using var s = new Session("--seed", "alice:secret1:50000:10000", "--seed", "bob:secret2:1000");
        string withdrawWrong = "type UIInput_PutOutPass wrong12\nclick UIBtn_PutOutOK\nwait 0.3\n";
        string output = s.Run("alice", Login("alice", "secret1") +
            "click UIBtn_Bank\nwait 1\n" +
            "type UIInput_ZZAcount nobody\ntype UIInput_ZZReAcount nobody\ntype UIInput_ZZMoney 6000\ntype UIInput_ZZPass secret1\nclick UIBtn_ZZConfirm\nwait 0.5\nclick NGUIBtn_OK\nwait 1\ndump\n" +
            "type UIInput_ZZAcount bob\ntype UIInput_ZZReAcount bob\ntype UIInput_ZZMoney 10000\nclick UIBtn_ZZConfirm\nwait 0.5\nclick NGUIBtn_OK\nwait 1\ndump\n" +
            "type UIInput_PutOutMoney 1000\n" + withdrawWrong + withdrawWrong + withdrawWrong + withdrawWrong + "dump\n" + withdrawWrong + "dump\n" +
            "type UIInput_PutOutPass secret1\nclick UIBtn_PutOutOK\nwait 0.5\ndump\nquit\n");
        string[] d = Dumps(output);
        Assert.Contains("Lbl_Msg | text=\"转账失败，转帐账号不存在！\"", d[0]);
        Assert.Contains("Lbl_Msg | text=\"转账失败，银行账户金额不足！\"", d[1]);
        Assert.Contains("Lbl_Msg | text=\"密码错误！\"", d[2]);
        Assert.Contains("Lbl_Msg | text=\"密码错误次数太多，账号被锁定！\"", d[3]);
        Assert.Contains("Lbl_Msg | text=\"密码错误次数太多，账号被锁定！\"", d[4]);
        Assert.Contains("UILbl_BankMoney | text=\"10000 游戏币\"", d[4]);
        Assert.Equal(10000, Account(s, "alice").GetProperty("Bank").GetInt32());
        Assert.Equal(50000, Account(s, "alice").GetProperty("Money").GetInt32());
        Assert.Equal(1000, Account(s, "bob").GetProperty("Money").GetInt32());
    }

    // Game 40000100's shop button opens the shop with prop.xml's props; a prop is bought with enough money (the
    // lobby takes its price) and refused with too little (the seat's online reward may add a little meanwhile).
    [Fact]
    public void ShopOpensFromTheFishGameAndBuysWithEnoughMoneyOnly()
    {
        using var s = new Session("--seed", "alice:secret1:1500");
        const string buy = "click Pre_ShopItem(Clone)/UIBtn_Buy\nwait 0.5\nclick NGUIBtn_OK\nwait 1\ndump\n";
        string output = s.Run("alice", Login("alice", "secret1") +
            "click GameItem_40000100/GameItemHover\nwait 1\nclick GameItem_40000100/GameItemHover\nwait 2\nclick UIBtn_EnterRoom\nwait 6\n" +
            "click UIBtn_Shop\nwait 2\ndump\n" + buy + buy + "quit\n");
        string[] d = Dumps(output);
        Assert.Contains("UILbl_Price | text=\"1000游戏币\"", d[0]);
        Assert.Contains("UILbl_Price | text=\"100奖券\"", d[0]);
        Assert.Contains("Lbl_Msg | text=\"购买成功！\"", d[1]);
        Assert.Contains("Lbl_Msg | text=\"购买失败，富贵豆不足！\"", d[2]);
        Assert.Single(Regex.Matches(s.ServerLog, "Z prop alice buys 200 x1 for 1000"));   //the lobby took the price once
        Assert.Matches(@"Z prop alice buys 200: not enough \(\d+ < 1000\)", s.ServerLog);
    }

    // The pay panel offers the config's methods, the Alipay amounts come from Pay_Money, an order is made and
    // handed to the (absent) payment app; back from it (focus lost and regained) the order query says it is unpaid;
    // card pay is refused; no money is ever credited.
    [Fact]
    public void RechargeListsAmountsMakesUnpaidOrdersAndRefusesCards()
    {
        using var s = new Session("--seed", "bob:secret2:1000");
        string output = s.Run("bob", Login("bob", "secret2") +
            "click UIBtn_Pay\nwait 1\ndump\nclick UIBtn_Alipay\nwait 1.5\nclick UIBtn_OnPay\nwait 3\ndump\n" +
            "click UICZList(Clone)/UIBtn_Close\nclick UIBtn_Cardpay\nwait 1\n" +
            "type Input_ID bob\ntype Input_ReID bob\ntype Input_CardID 88886666\ntype Input_CardPW 123456\nclick UIBtn_OK\nwait 1\ndump\nquit\n");
        string[] d = Dumps(output);
        Assert.Contains("UIBtn_Alipay", d[0]);
        Assert.Contains("UIBtn_Weixin", d[0]);
        Assert.Contains("UIBtn_Cardpay", d[0]);
        Assert.Contains("Label_Name | text=\"60000游戏币\"", d[1]);
        Assert.Contains("Label_Value | text=\"298\"", d[1]);
        Assert.Contains("android: payment PayByAlipayFromWeb left unpaid", output);
        Assert.Matches(@"web service: order \d+ alipay user \d+ amount 6 \(unpaid\)", s.ServerLog);
        Assert.Contains("HTTP 200 /Pay_QueryOrder.britetro", s.ServerLog);
        Assert.DoesNotContain("cardPwd=", s.ServerLog);                        //the card's secret is not in an address
        Assert.Contains("Lbl_Msg | text=\"支付未完成\"", d[1]);
        Assert.Contains("Lbl_Msg | text=\"请求点卡充值错误:点卡充值暂未开通\"", d[2]);
        Assert.Equal(1000, Account(s, "bob").GetProperty("Money").GetInt32());
        Assert.Equal(0, Account(s, "bob").GetProperty("Treasure").GetInt32());
    }

    // Image notices from notice.xml, the word-notice list from News_List and one notice's text from News_Detailed.
    [Fact]
    public void NoticesShowImagesWordListAndDetail()
    {
        using var s = new Session("--seed", "bob:secret2:1000");
        string output = s.Run("bob", Login("bob", "secret2") + "click UIBtn_Note\nwait 2\ndump\nclick Pre_NoteItem(Clone)\nwait 1\ndump\nquit\n");
        string[] d = Dumps(output);
        Assert.Equal(2, Regex.Matches(d[0], "Pre_ImageItem\\(Clone\\)").Count);
        Assert.Contains("UILbl_Title | text=\"欢迎来到游戏大厅\"", d[0]);
        Assert.Contains("UILbl_Title | text=\"文明游戏公告\"", d[0]);
        Assert.Contains("UILbl_WordNoticeDetail | text=\"欢迎来到游戏大厅！", d[1]);
        Assert.Contains("HTTP 200 /News_Detailed.britetro", s.ServerLog);
    }

    // Z pushes the server's marquee file after login; the banner skips a message of type 0 (it used to block the
    // head) and shows the others one after another, 12 s each.
    [Fact]
    public void MarqueeShowsPushedMessagesOneAfterAnother()
    {
        using var s = new Session("--seed", "bob:secret2:1000");
        File.WriteAllText(Path.Combine(s.Dir, "server", "marquee.txt"), "0|不显示的消息\n欢迎来到游戏大厅\n1|恭喜玩家赢得大奖\n");
        string output = s.Run("bob", Login("bob", "secret2") + "wait 1\ndump\nwait 12\ndump\nquit\n");
        string[] d = Dumps(output);
        Assert.Contains("UILbl_ZouMaDeng | text=\"欢迎来到游戏大厅\"", d[0]);
        Assert.Contains("UILbl_ZouMaDeng | text=\"恭喜玩家赢得大奖\"", d[1]);
        Assert.DoesNotContain("不显示的消息", output);
    }

    // The wheel opens after login while a draw is left today; the server draws the reward and adds it to the
    // account, the client adds it after the spin (a second press while it spins is not taken); a second login the same
    // day gets no wheel.
    [Fact]
    public void LotteryWheelDrawsOnTheServerOnceADay()
    {
        using var s = new Session("--seed", "alice:secret1:50000");
        string output = s.Run("alice", Login("alice", "secret1") + "dump\nclick UI_Btn_Open\nwait 1.5\nclick UI_Btn_Open\nwait 23.5\ndump\nquit\n");
        string[] d = Dumps(output);
        Assert.Contains("RewardList_7 | text=\"50000\"", d[0]);
        int reward = int.Parse(Regex.Match(s.ServerLog, @"Z wheel alice: slot \d reward (\d+)").Groups[1].Value);
        Assert.Contains("UILbl_Money | text=\"" + (50000 + reward) + "\"", d[1]);
        Assert.Equal(50000 + reward, Account(s, "alice").GetProperty("Money").GetInt32());
        Assert.DoesNotContain("already drawn today", s.ServerLog);
        Assert.DoesNotContain("抽奖失败", output);

        string again = s.Run("alice2", Login("alice", "secret1") + "wait 1\ndump\nquit\n");
        Assert.DoesNotContain("UIHallCJ(Clone)", again);
        Assert.Equal(50000 + reward, Account(s, "alice").GetProperty("Money").GetInt32());
    }

    // The official website and the exchange page open in the Android stand-in's web view with the URLs the code
    // builds (the exchange page through weblogin.ashx with the user ID).
    [Fact]
    public void WebsiteAndExchangeOpenTheWebView()
    {
        using var s = new Session("--seed", "bob:secret2:1000");
        string output = s.Run("bob", Login("bob", "secret2") + "click UIBtn_WebSite\nwait 0.5\nclick HallUIManager(Clone)/UIBtn_DuiHuan\nwait 0.5\nquit\n");
        string bobID = Account(s, "bob").GetProperty("UserID").GetInt32().ToString();
        Assert.Contains("android: StartWebView http://127.0.0.1:" + s.HttpPort + "\n", output);
        Assert.Matches("android: StartWebView http://127.0.0.1:" + s.HttpPort + "/client/weblogin\\.ashx\\?userid=" + bobID + "&token=\\S+_Android&url=http:%2f%2f127\\.0\\.0\\.1:" + s.HttpPort + "%2fweb%2fduihuan\\.html", output);
    }

    // The share button opens the QR popup.
    [Fact]
    public void ShareOpensTheQrPopup()
    {
        using var s = new Session("--seed", "bob:secret2:1000");
        string output = s.Run("bob", Login("bob", "secret2") + "click Button_Share\nwait 1\ndump\nquit\n");
        Assert.Contains("Hall_Share\n      Share\n", Dumps(output)[0]);
        Assert.Contains("HTTP 200 /web/share.html", s.ServerLog);
    }

    // The QQ group button (config familytype 2, context = "text|group number") shows the text with a copy
    // button, copies the number and offers to open QQ; QQ is not installed, which the next box says.
    [Fact]
    public void QqGroupButtonCopiesTheNumberAndOffersToOpenQq()
    {
        using var s = new Session("--seed", "bob:secret2:1000");
        string output = s.Run("bob", Login("bob", "secret2") + "click UIBtn_Family\nwait 0.5\ndump\n" +
            "click NGUIBtn_Copy\nwait 0.5\ndump\nclick NGUIBtn_OK\nwait 0.5\ndump\nquit\n");
        string[] d = Dumps(output);
        Assert.Contains("UILbl_NoteMsg | text=\"官方QQ群：123456789\"", d[0]);
        Assert.Contains("NGUIBtn_Copy", d[0]);
        Assert.DoesNotContain("NGUIBtn_OK", d[0]);
        Assert.Contains("android: clipboard 123456789", output);
        Assert.Contains("UILbl_NoteMsg | text=\"复制成功，是否打开QQ？\"", d[1]);
        Assert.Contains("UILbl_NoteMsg | text=\"您还没有安装QQ！\"", d[2]);
    }

    // The settings panel shows the volumes; a slider's drag end keeps them in PlayerPrefs (in the hall, where no
    // game runs), and the next start shows the chosen volumes.
    [Fact]
    public void SettingsKeepVolumesInPlayerPrefs()
    {
        using var s = new Session("--seed", "bob:secret2:1000");
        Client c = s.Start("bob", Login("bob", "secret2") + "click UIBtn_GameSet\nwait 1\ndump\n" +
            "type Slider_BGMusic 0.8\ntype Slider_GameMusic 0.5\nclick UIBtn_Ok\nwait 0.5\nquit\n");
        string output = c.WaitForExit(60);
        Assert.DoesNotContain("Exception", output);
        Assert.Contains("Slider_BGMusic | value=0.3", Dumps(output)[0]);
        Assert.Contains("float\tkey_bgmusicvolume\t0.8", c.PlayerPrefs);
        Assert.Contains("float\tkey_gamemusicvolume\t0.5", c.PlayerPrefs);

        string again = Dumps(s.Run("bob", Login("bob", "secret2") + "click UIBtn_GameSet\nwait 1\ndump\nquit\n", 60))[0];
        Assert.Contains("Slider_BGMusic | value=0.8", again);
        Assert.Contains("Slider_GameMusic | value=0.5", again);
    }
}
