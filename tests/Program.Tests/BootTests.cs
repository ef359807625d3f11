// The program starts, loads its configuration, installs the hall resources and shows the login screen.
using System.IO;
using Xunit;

public class BootTests
{
    [Fact]
    public void StartLoadsConfigInstallsHallAndShowsLogin()
    {
        using var s = new Session();
        string output = s.Run("p1", "wait 10\ndump\nquit\n");
        Assert.Contains("连接B服务器成功", output);
        Assert.Contains("UIHallLogin(Clone)", output);
        Assert.Contains("UIBtn_Welcome_Login", output);
        Assert.True(File.Exists(Path.Combine(s.Dir, "p1", "Phone", "AssetBundle", "Android", "Hall", "version.txt")));
    }
}
