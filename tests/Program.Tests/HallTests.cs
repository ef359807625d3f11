// The hall: version check, logins, guest, sign-in refusal, register, saved accounts, forgot password, the hall
// after login, switch account, logged in elsewhere, Z drop and reconnect, Escape box, genuine-version quit, pushes;
// driven through the program's own start against the server stand-in. Classes run in parallel.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

static class HallSteps
{
    public const string Boot = "wait 9\n";

    public static string Login(string name, string password)
    {
        return Boot + "click UIBtn_Welcome_Login\ntype Input_ID_LoginName " + name + "\ntype Input_ID_Pass " + password + "\nclick UIBtn_ID_Login\nwait 3\n";
    }

    // What each `dump` printed, in order.
    public static string[] Dumps(string output)
    {
        return output.Split("> dump\n").Skip(1).ToArray();
    }

    public static string Note(string text)
    {
        return "Lbl_Msg | text=\"" + text + "\"";
    }

    public static string Label(string name, string text)
    {
        return name + " | text=\"" + text + "\"";
    }

    // A PlayerPrefs entry ("type\tkey\tvalue" lines) or null.
    public static string Pref(Client c, string key)
    {
        foreach (string line in c.PlayerPrefs.Split('\n'))
        {
            string[] f = line.TrimEnd('\r').Split('\t');
            if (f.Length == 3 && f[1] == key) return f[2];
        }
        return null;
    }

    public static JsonElement[] Accounts(Session s)
    {
        using var doc = JsonDocument.Parse(s.Accounts);
        return doc.RootElement.GetProperty("Accounts").EnumerateArray().Select(a => a.Clone()).ToArray();
    }

    public static int Count(string text, string part)
    {
        return Regex.Matches(text, Regex.Escape(part)).Count;
    }
}

public class HallVersionTests
{
    // A newer APK in jjhall_hot.xml shows its Version/<n>.txt note; an optional update lets the loader go on to the
    // login screen and can be closed; a must-update (here 5 versions behind) keeps the loader waiting, and its OK
    // downloads the package into the data folder and hands it to the Android side.
    [Fact]
    public void NewerVersionShowsUpdateBoxAndMustUpdateInstallsPackage()
    {
        using var s = new Session("--apk-version", "6");
        Client optional = s.Start("p5", HallSteps.Boot + "dump\nclick UIBtn_Close\nwait 2\ndump\nquit\n", "PROGRAM_APK_VERSION", "5|1.0.5");
        string must = s.Run("p1", HallSteps.Boot + "dump\nclick NGUIBtn_OK\nwait 3\ndump\nquit\n", 90, "PROGRAM_APK_VERSION", "1|1.0.1");
        string[] m = HallSteps.Dumps(must);
        Assert.Contains("UILbl_NoteMsg | text=\"发现新版本(6)，请下载安装最新的版本！\"", m[0]);
        Assert.DoesNotContain("UIBtn_Close", m[0]);
        Assert.DoesNotContain("UIHallLogin", m[0]);
        string apk = Path.Combine(s.Dir, "p1", "jjhall_1_1.apk");
        Assert.Contains("android: InstallApk com.program.hall " + apk, must);
        Assert.StartsWith("apk 6", File.ReadAllText(apk));
        Assert.Contains(HallSteps.Label("UILbl_DownLoadMsg", "正在下载安装包100%"), m[1]);

        string[] o = HallSteps.Dumps(optional.WaitForExit(90));
        Assert.Contains("UILbl_NoteMsg | text=\"发现新版本(6)，请下载安装最新的版本！\"", o[0]);
        Assert.Contains("UIBtn_Close", o[0]);
        Assert.Contains("UIBtn_Welcome_Login", o[0]);
        Assert.DoesNotContain("ShowMsgBox", o[1]);
        Assert.Contains("UIBtn_Welcome_Login", o[1]);
        Assert.DoesNotContain("InstallApk", optional.Text);
    }

    // The server never confirms the client version, so 30 s after login the program shows its message and quits
    // by itself 5 s later.
    [Fact]
    public void UnconfirmedVersionShowsMessageAndQuits()
    {
        using var s = new Session("--seed", "alice1:secret1");
        string output = s.Run("p1", HallSteps.Login("alice1", "secret1") + "wait 30\ndump\nwait 20\nquit\n", 90);
        Assert.Contains("UILbl_NoteMsg | text=\"检验失败，请购买正版版本！\"", HallSteps.Dumps(output)[0]);
        Assert.Contains("Application.Quit", output);
        Assert.DoesNotContain("> quit", output);
        Assert.Matches(@"version check \d+ \(user 10001\): not confirmed", s.ServerLog);
    }
}

public class HallLoginTests
{
    // An unknown user, a wrong password (the chances left count down), then the right one opens the hall and the
    // day's error count is cleared.
    [Fact]
    public void AccountLoginReportsUnknownUserAndWrongPasswordThenOpensHall()
    {
        using var s = new Session("--seed", "alice1:secret1");
        string output = s.Run("p1", HallSteps.Boot + "click UIBtn_Welcome_Login\n" +
            "click UIBtn_ID_Login\nwait 0.3\ndump\n" +
            "type Input_ID_LoginName nobody1\ntype Input_ID_Pass secret1\nclick UIBtn_ID_Login\nwait 1.5\ndump\n" +
            "type Input_ID_LoginName alice1\ntype Input_ID_Pass wrong11\nclick UIBtn_ID_Login\nwait 1.5\ndump\n" +
            "type Input_ID_Pass wrong22\nclick UIBtn_ID_Login\nwait 1.5\ndump\n" +
            "type Input_ID_Pass secret1\nclick UIBtn_ID_Login\nwait 3\ndump\nquit\n");
        string[] d = HallSteps.Dumps(output);
        Assert.Contains(HallSteps.Note("请输入登陆名"), d[0]);
        Assert.Contains(HallSteps.Note("用户不存在！"), d[1]);
        Assert.Contains(HallSteps.Note("密码输入错误,还有2次机会"), d[2]);
        Assert.Contains(HallSteps.Note("密码输入错误,还有1次机会"), d[3]);
        Assert.Contains("HallUIManager(Clone)", d[4]);
        Assert.Contains(HallSteps.Label("UILbl_NickName", "alice1"), d[4]);
        Assert.Equal(0, HallSteps.Accounts(s)[0].GetProperty("PwdErrCount").GetInt32());
    }

    // Phone login (Login_Way 2): the empty-number check, then the number logs in (by the Enter key) and is kept in
    // the phone list.
    [Fact]
    public void PhoneLoginOpensHallAndKeepsNumber()
    {
        using var s = new Session("--seed", "13800138000:secret2");
        Client c = s.Start("p1", HallSteps.Boot + "click UIBtn_Welcome_Login\nclick UIBtn_ID_PhoneLogin\n" +
            "click UIBtn_Phone_Login\nwait 0.3\ndump\n" +
            "type Input_Phone_LoginName 13800138000\ntype Input_Phone_Pass secret2\nkey Return\nwait 3\ndump\nquit\n");
        string[] d = HallSteps.Dumps(c.WaitForExit(90));
        Assert.Contains(HallSteps.Note("请输入手机号"), d[0]);
        Assert.Contains(HallSteps.Label("UILbl_NickName", "13800138000"), d[1]);
        Assert.Equal("13800138000&", HallSteps.Pref(c, "key_phonepwdlist"));
        Assert.Null(HallSteps.Pref(c, "key_usernamepwdlist"));
    }

    // WeChat sign-in is refused by the sign-in stand-in: the welcome screen stays and nothing reaches the lobby.
    [Fact]
    public void WeChatSignInIsRefused()
    {
        using var s = new Session();
        string output = s.Run("p1", HallSteps.Boot + "click UIBtn_Wechat_Login\nwait 1\ndump\nquit\n");
        Assert.Contains("ThirdPartyLogin: WeChat sign-in is not available.", output);
        string d = HallSteps.Dumps(output)[0];
        Assert.Contains("UIBtn_Welcome_Login", d);
        Assert.DoesNotContain("HallUIManager", d);
        Assert.DoesNotContain("Z#", s.ServerLog);
    }

    // Forgot password (account and phone panels) opens the configured URL.
    [Fact]
    public void ForgotPasswordOpensConfiguredUrl()
    {
        using var s = new Session();
        string output = s.Run("p1", HallSteps.Boot + "click UIBtn_Welcome_Login\nclick UIBtn_ID_ForgetPass\nclick UIBtn_ID_PhoneLogin\nclick UIBtn_Phone_ForgetPass\nquit\n");
        Assert.Equal(2, HallSteps.Count(output, "Application.OpenURL http://127.0.0.1:" + s.HttpPort + "/web/getpass.html"));
    }
}

public class HallRegisterTests
{
    // The form's checks (length, name = password, agreement), the server's name-taken and nickname-taken errors,
    // then a new account is registered and logged in.
    [Fact]
    public void RegisterChecksFormAndNamesThenLogsIn()
    {
        using var s = new Session("--seed", "player1:secret1");
        string output = s.Run("p1", HallSteps.Boot + "click UIBtn_Welcome_Login\nclick UIBtn_ID_Regist\nwait 0.5\n" +
            "type UIInput_NewLoginName bob\ntype UIInput_NickName Bobby\ntype UIInput_NewPassword secret2\nclick UIBtn_OK\nwait 0.3\ndump\n" +
            "type UIInput_NewLoginName secret2\nclick UIBtn_OK\nwait 0.3\ndump\n" +
            "type UIInput_NewLoginName player1\nclick UIBtn_OK\nwait 0.3\ndump\n" +
            "toggle Toggle_Agree\nclick UIBtn_OK\nwait 1.5\ndump\n" +
            "type UIInput_NewLoginName bob123\ntype UIInput_NickName player1\nclick UIBtn_OK\nwait 1\ndump\n" +
            "type UIInput_NickName Bobby\nclick UIBtn_OK\nwait 3\ndump\nquit\n");
        string[] d = HallSteps.Dumps(output);
        Assert.Contains(HallSteps.Note("账号长度不正确，不能小于6位或者大于15位！"), d[0]);
        Assert.Contains(HallSteps.Note("用户名和密码不能一致,请重新输入！"), d[1]);
        Assert.Contains(HallSteps.Note("请您先同意条款"), d[2]);
        Assert.Contains(HallSteps.Note("该用户名已存在，请重新输入！"), d[3]);
        Assert.Contains(HallSteps.Note("该昵称已存在，请重新输入！"), d[4]);
        Assert.Contains(HallSteps.Label("UILbl_NickName", "Bobby"), d[5]);
        Assert.Contains(HallSteps.Label("UILbl_Money", "10000"), d[5]);
        Assert.Contains("Z register bob123 ok", s.ServerLog);
        Assert.Equal(2, HallSteps.Accounts(s).Length);
    }

    // Register by phone: the number check, the code sent (the server logs it, as an SMS), a wrong code; then, with
    // the code the person read, the phone account is registered (not logged in as if it existed) and opens the hall.
    [Fact]
    public void PhoneRegisterSendsCodeChecksItAndRegisters()
    {
        using var s = new Session();
        const string panel = HallSteps.Boot + "click UIBtn_Welcome_Login\nclick UIBtn_ID_PhoneLogin\nclick UIBtn_Phone_Regist\nwait 0.5\n";
        string first = s.Run("p1", panel +
            "type UIInput_NewLoginName 12345\nclick UIBtn_GetCode\nwait 0.5\ndump\n" +
            "type UIInput_NewLoginName 13900139000\nclick UIBtn_GetCode\nwait 0.5\ndump\n" +
            "type UIInput_NewPassword secret3\ntype UIInput_Code 1234567\ntoggle Toggle_Agree\nclick UIBtn_OK\nwait 0.5\ndump\nquit\n");
        string[] d = HallSteps.Dumps(first);
        Assert.Contains(HallSteps.Note("请输入正确的手机号码"), d[0]);
        Assert.Contains(HallSteps.Note("验证码已经通过短信发送到您的手机,请注意查收"), d[1]);
        Assert.Contains(HallSteps.Note("验证码错误"), d[2]);
        string code = Regex.Match(s.ServerLog, @"phone code 13900139000 (\d+)").Groups[1].Value;

        Client c = s.Start("p2", panel + "type UIInput_NewLoginName 13900139000\ntype UIInput_NewPassword secret3\ntype UIInput_Code " + code +
            "\ntoggle Toggle_Agree\nclick UIBtn_OK\nwait 3\ndump\nquit\n");
        string second = HallSteps.Dumps(c.WaitForExit(90))[0];
        Assert.Contains("Z register 13900139000 ok", s.ServerLog);
        Assert.Contains(HallSteps.Label("UILbl_NickName", "13900139000"), second);
        Assert.Equal("13900139000", HallSteps.Accounts(s)[0].GetProperty("Phone").GetString());
        Assert.Equal("13900139000&", HallSteps.Pref(c, "key_phonepwdlist"));
    }
}

public class HallAccountTests
{
    // The guest button gets name#password from the web service, registers and logs in; after a switch the same
    // device logs in to the same guest account again (-1011).
    [Fact]
    public void GuestAccountIsMadeOnceAndReused()
    {
        using var s = new Session();
        string output = s.Run("p1", HallSteps.Boot + "click UIBtn_Welcome_YoukeLogin\nwait 4\ndump\n" +
            "click UIBtn_ChangeAccount\nwait 1\nclick UIBtn_ChangeID\nwait 2\nclick UIBtn_Welcome_YoukeLogin\nwait 4\ndump\nquit\n");
        JsonElement[] accounts = HallSteps.Accounts(s);
        Assert.Single(accounts);
        string name = accounts[0].GetProperty("Name").GetString();
        Assert.Matches("^yk\\d{6}$", name);
        string[] d = HallSteps.Dumps(output);
        Assert.Contains(HallSteps.Label("UILbl_NickName", name.Substring(0, 5)), d[0]);
        Assert.Contains(HallSteps.Label("UILbl_NickName", name.Substring(0, 5)), d[1]);
        Assert.Equal(2, HallSteps.Count(s.ServerLog, "Z logon " + name + " ok"));
    }

    // The remember toggle decides whether the password is kept; the saved list keeps both accounts, and the next
    // start fills in the last one (name, password, toggle).
    [Fact]
    public void SavedAccountsRememberPasswordAndFillInNextStart()
    {
        using var s = new Session("--seed", "alice1:secret1:5000", "--seed", "bob123:secret2");
        Client first = s.Start("p1", HallSteps.Login("bob123", "secret2") +
            "click UIBtn_ChangeAccount\nwait 1\nclick UIBtn_ChangeID\nwait 2\nclick UIBtn_Welcome_Login\nwait 0.3\ndump\n" +
            "toggle UIToggle_ID_RememberPass\ntype Input_ID_LoginName alice1\ntype Input_ID_Pass secret1\nclick UIBtn_ID_Login\nwait 3\nquit\n");
        string[] d = HallSteps.Dumps(first.WaitForExit(90));
        Assert.Contains("Input_ID_LoginName | value=\"bob123\"", d[0]);
        Assert.Contains("Input_ID_Pass | value=\"\"", d[0]);
        Assert.Equal("bob123&|alice1&secret1", HallSteps.Pref(first, "key_usernamepwdlist"));
        Assert.Equal("1", HallSteps.Pref(first, "key_rememberpass"));

        Client second = s.Start("p1", HallSteps.Boot + "click UIBtn_Welcome_Login\ndump\nquit\n");
        d = HallSteps.Dumps(second.WaitForExit(90));
        Assert.Contains("Input_ID_LoginName | value=\"alice1\"", d[0]);
        Assert.Contains("Input_ID_Pass | value=\"secret1\"", d[0]);
        Assert.Contains("UIToggle_ID_RememberPass | toggle=on", d[0]);
    }

    // The account dialog shows the logged-in account; switching closes the lobby link, shows the login screen and
    // another account logs in.
    [Fact]
    public void SwitchAccountReturnsToLoginAndAnotherLogsIn()
    {
        using var s = new Session("--seed", "alice1:secret1", "--seed", "bob123:secret2");
        string output = s.Run("p1", HallSteps.Login("alice1", "secret1") + "click UIBtn_ChangeAccount\nwait 1\ndump\n" +
            "click UIBtn_ChangeID\nwait 2\ndump\n" +
            "click UIBtn_Welcome_Login\ntype Input_ID_LoginName bob123\ntype Input_ID_Pass secret2\nclick UIBtn_ID_Login\nwait 3\ndump\nquit\n");
        string[] d = HallSteps.Dumps(output);
        Assert.Contains("UIAccount(Clone)", d[0]);
        Assert.Contains(HallSteps.Label("UILbl_ID", "alice1"), d[0]);
        Assert.Contains("UIHallLogin(Clone)", d[1]);
        Assert.DoesNotContain("HallUIManager", d[1]);
        Assert.DoesNotContain("UIAccount", d[1]);
        Assert.Contains(HallSteps.Label("UILbl_NickName", "bob123"), d[2]);
        Assert.Contains("closed (user 10001)", s.ServerLog);
    }
}

public class HallLobbyTests
{
    // The hall after login: nickname, money and bank from the server, a tile per game of the game list, and a
    // game's room list (its levels' entry money) from the lobby.
    [Fact]
    public void HallShowsUserInfoGameTilesAndRoomLists()
    {
        using var s = new Session("--seed", "alice1:secret1:5000:700");
        string output = s.Run("p1", HallSteps.Login("alice1", "secret1") + "dump\n" +
            "click GameItem_10905800/GameItemHover\nwait 2\ndump\nclick UIBtn_Right\nwait 1\ndump\nquit\n");
        string[] d = HallSteps.Dumps(output);
        Assert.Contains(HallSteps.Label("UILbl_NickName", "alice1"), d[0]);
        Assert.Contains(HallSteps.Label("UILbl_Money", "5000"), d[0]);
        Assert.Contains(HallSteps.Label("UILbl_Bank", "700"), d[0]);
        foreach (string id in new[] { "10905800", "11000100", "12000100", "12300100", "40000100", "40000108", "42000116" })
            Assert.Contains("GameItem_" + id, d[0]);
        Assert.Contains(HallSteps.Label("UILbl_GameName", "森林舞会"), d[1]);
        Assert.Contains(HallSteps.Label("UILbl_LessMoneyEnter", "100币"), d[1]);
        Assert.Contains(HallSteps.Label("UILbl_LessMoneyEnter", "10000币"), d[2]);
    }

    // A second login of the same account elsewhere: the first program shows the box and goes back to the login
    // screen, without reconnecting.
    [Fact]
    public void LoggedInElsewhereShowsBoxAndReturnsToLogin()
    {
        using var s = new Session("--seed", "alice1:secret1");
        Client first = s.Start("p1", HallSteps.Login("alice1", "secret1") + "wait 7\ndump\nclick NGUIBtn_OK\nwait 2\ndump\nquit\n");
        string second = s.Run("p2", "wait 4\n" + HallSteps.Login("alice1", "secret1") + "dump\nquit\n");
        string[] d = HallSteps.Dumps(first.WaitForExit(90));
        Assert.Contains("UILbl_NoteMsg | text=\"账号已在别的地方登录！\"", d[0]);
        Assert.Contains("UIHallLogin(Clone)", d[1]);
        Assert.DoesNotContain("HallUIManager", d[1]);
        Assert.Contains(HallSteps.Label("UILbl_NickName", "alice1"), HallSteps.Dumps(second)[0]);
        Assert.Contains("logged in elsewhere", s.ServerLog);
        Assert.Equal(2, HallSteps.Count(s.ServerLog, "Z logon alice1 ok"));
    }

    // Heartbeats run after login; when the server drops the link the program reconnects, logs in again and the
    // hall stays.
    [Fact]
    public void DroppedLobbyLinkReconnectsAndLogsInAgain()
    {
        using var s = new Session("--seed", "alice1:secret1:5000", "--drop-z-after", "3");
        string output = s.Run("p1", HallSteps.Login("alice1", "secret1") + "wait 7\ndump\nquit\n");
        Assert.Contains("Z drops", s.ServerLog);
        Assert.Equal(2, HallSteps.Count(s.ServerLog, "Z logon alice1 ok"));
        Assert.Equal(2, Regex.Matches(s.ServerLog, @"Z#\d+ heartbeat from user 10001").Count);
        Assert.Contains("Z_SERVER 连接断开", output);
        Assert.Contains(HallSteps.Label("UILbl_Money", "5000"), HallSteps.Dumps(output)[0]);
    }

    // Escape in the hall asks before quitting; closing the box keeps the hall, OK quits.
    [Fact]
    public void EscapeAsksBeforeQuitting()
    {
        using var s = new Session("--seed", "alice1:secret1");
        string output = s.Run("p1", HallSteps.Login("alice1", "secret1") + "key Escape\nwait 0.3\ndump\nclick UIBtn_Close\nwait 0.3\ndump\n" +
            "key Escape\nwait 0.3\nclick NGUIBtn_OK\nwait 2\ndump\nquit\n");
        string[] d = HallSteps.Dumps(output);
        Assert.Contains("UILbl_NoteMsg | text=\"您确定要退出游戏吗？\"", d[0]);
        Assert.DoesNotContain("ShowMsgBox", d[1]);
        Assert.Contains("HallUIManager(Clone)", d[1]);
        Assert.Equal(2, d.Length);
        Assert.Contains("Application.Quit", output);
    }

    // Inbound-only messages: the ranking the lobby pushes after login (exactly two entries) is taken without
    // complaint, and a GM-feedback reply shows its text.
    [Fact]
    public void RankingAndGmFeedbackRepliesAreHandled()
    {
        using var s = new Session("--seed", "alice1:secret1", "--gm-reply", "1");
        string output = s.Run("p1", HallSteps.Boot + "click UIBtn_Welcome_Login\ntype Input_ID_LoginName alice1\ntype Input_ID_Pass secret1\nclick UIBtn_ID_Login\nwait 1.5\ndump\nquit\n");
        Assert.Contains(HallSteps.Note("建议信息太短，字符串长度最少为 10！"), HallSteps.Dumps(output)[0]);
        Assert.Contains("Z GM reply 1 to user 10001", s.ServerLog);
        Assert.DoesNotContain("排行榜", output);
        Assert.DoesNotContain("解析Z服务器消息出错", output);
    }
}
