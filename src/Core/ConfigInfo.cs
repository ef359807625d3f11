/*
 * Holds the client's settings as static fields. Strings start empty, numbers at zero unless set
 * otherwise, and flags false. Code that reads a field before the configuration is loaded gets
 * these defaults, so the flagged features stay off and the URLs stay empty.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Settings of the client. Most are filled by Loading from the channel meta-data
/// ("AreaID_WBFlag_ConfigUrl", given by the Android side) and from data_hotnew.xml; no host or IP
/// is fixed here.
/// </summary>
public static class ConfigInfo
{
    //配置文件地址（来自 Android 的 Channel meta-data）
    public static string CONFIG_URL = string.Empty;
    /// <summary>
    /// These service URLs stay empty until they are configured, so callers should check them with
    /// string.IsNullOrEmpty before use.
    /// </summary>
    public static string WEB_SERVICE_URL = string.Empty;
    public static string WEB_SITE_URL = string.Empty;
    public static string WEB_DOWNLOAD_URL = string.Empty;
    public static string URL_GETPASS = string.Empty;
    public static string URL_PAY = string.Empty;
    public static string URL_DUIHUAN = string.Empty;

    /// <summary>
    /// AES (Rijndael, ECB, PKCS7) key of data_hotnew.xml: the server encrypts the file with it,
    /// CommonManager.Decrypt reads it. 16 bytes in UTF-8.
    /// </summary>
    public static string ConfigKey = "hB7q2WzK9mR4tX6p";

    /// <summary>
    /// This is read from Unity each time instead of being cached, and it points to the app's
    /// writable per-user folder.
    /// </summary>
    public static string PersistentDataPath
    {
        get { return Application.persistentDataPath; }
    }
    public static string Name_Platform = "Android";
    /// <summary>
    /// With CurSkinType at 0 the name is used as it stands.
    /// </summary>
    public static string Name_Hall = "Hall";     //皮肤号不为0时加在后面
    public static string IOSAppPath = string.Empty;
    public static string AppstoreTest = string.Empty;

    public static string WindowTitle = string.Empty;
    public static string ShareUrl = string.Empty;
    public static string LogoUrl = string.Empty;
    /// <summary>
    /// Starts at 1 rather than 0.
    /// </summary>
    public static int LogoVersion = 1;
    public static string GameLogoUrl = string.Empty;
    public static string WeixinContext = string.Empty;
    public static string QQContext = string.Empty;
    public static string JuBaoYunAppID = string.Empty;
    public static string JuBaoYunParterID = string.Empty;
    public static string Key_TodayBLCount = "key_todayblcount";   //当天摆擂次数

    /// <summary>
    /// These stay 0 until the channel meta-data is read.
    /// </summary>
    public static int AreaID = 0;
    public static int WBFlag = 0;
    public static int ShowFamilyType = 0;
    /// <summary>
    /// Defaults to 1, so amounts are left unchanged until a configured rate replaces it.
    /// </summary>
    public static int MoneyRate = 1;
    public static int CurSkinType = 0;

    //剪刀石头布（同一个游戏的两个名字）
    public static uint JianDaoGameID = 11000100;
    /// <summary>
    /// Holds the same number as JianDaoGameID, so a check against either name matches the same
    /// game.
    /// </summary>
    public static uint ShiTouJianDaoBuGameID = 11000100;
    /// <summary>
    /// Keeps its type's default value until it is assigned.
    /// </summary>
    public static sJianDaoConfig JianDaoConfig;

    /// <summary>
    /// Every flag from here down starts false, so each feature it guards is off until the
    /// configuration turns it on.
    /// </summary>
    public static bool IsPad = false;
    public static bool IsHunFu = false;
    public static bool IsFW = false;
    public static bool IsShowLogo = false;
    public static bool IsUseWindow = false;
    public static bool IsShowWebSite = false;
    public static bool IsShowRegistAgency = false;
    public static bool IsMustRegistAgency = false;
    public static bool IsShowFogotPass = false;
    public static bool IsShowRememberPass = false;
    public static bool IsShowNotice = false;
    public static bool IsOpenTransfer = false;
    public static bool IsBank = false;
    public static bool IsNeedRegistSex = false;
    public static bool IsShowNormalRegist = false;
    public static bool IsShowJianDao = false;
    public static bool IsShowAllLeiTaiList = false;
    public static bool IsWeiXinpay = false;
    public static bool IsJTPay = false;
    public static bool IsAlipay = false;
    public static bool IsCardpay = false;
    public static bool IsShowQQ = false;
    public static bool IsShowWeChat = false;
    public static bool IsShowYK = false;
    public static bool HasUserRegist = false;

    //B服务器（调度服务器）地址列表
    public static List<ServerAddress> BServerAddressList = new List<ServerAddress>();
}
