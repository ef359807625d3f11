/// <summary>
/// Genuine-version check after login: the client sends its build number to Z (99999,
/// MDM_GR_SYS, ClientVersion); only a reply naming the same number (NetZServer, GC_Login_RESULTS)
/// sets CheckSuccess, otherwise HallManager shows its message and quits.
/// </summary>
public static class CheckVersion
{
    //客户端版本号
    public static uint ClientVersion = 100;
    public static bool CheckSuccess = false;
}
