/*
 * Static helpers shared by the client: byte/string conversion for fixed-size network buffers,
 * PlayerPrefs reads with defaults, IP string cleanup, hashing and AES decryption, point counting
 * over card bytes, mapping user and room records into display structures, and room-rule flag
 * tests. Asset bundle files live under AssetBundlePath, in a folder for the game id (0 means the
 * hall) and then Common or the Pad/Phone folder. The loaders either read raw bytes, XOR them with
 * AssetBundlePass, or load through WWW coroutines that hand the main asset to a callback. The
 * Immediate loaders take the game id from the current room of NetWServer.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.IO;
using LitJson;
using Britetro.ServiceSDK.Common;

public class CommonManager 
{
    /// <summary>
    /// Repeating XOR key for PackBytes, UnPackBytes and PackBytesLittle; changing it makes files
    /// packed with the old key unreadable.
    /// </summary>
    public static string AssetBundlePass = "britetro";

    public static string ByteArrayToString(byte[] data)
    {
        if (data == null)
        {
            Debug.LogWarning("data is null!");
            return string.Empty;
        }
        // NULs at either end of a fixed-size buffer are cut first, then whitespace; a NUL inside
        // the text stays. For "ab\0\0" the result is "ab".
        return Encoding.UTF8.GetString(data).Trim(new char[] { '\0' }).Trim();
    }

    public static string ByteArrayUnicodeString(byte[] data)
    {
        if (data == null)
        {
            Debug.LogWarning("data is null!");
            return string.Empty;
        }
        // Same trimming as ByteArrayToString, but the bytes are decoded as UTF-16 little-endian.
        return Encoding.Unicode.GetString(data).Trim(new char[] { '\0' }).Trim();
    }

    public static byte[] StringToUnicodeByteArray(string msg)
    {
        return Encoding.Unicode.GetBytes(msg);
    }

    public static byte[] StringToUnicodeByteArray(string msg, int length)
    {
        if (string.IsNullOrEmpty(msg))
        {
            msg = string.Empty;
        }
        // The output always has exactly length bytes. Shorter text is zero-padded and longer text
        // is cut, which can split a character. For example, "ab" with length 6 gives 61 00 62 00
        // 00 00.
        byte[] buffer2 = new byte[length];
        byte[] bytes = Encoding.Unicode.GetBytes(msg);
        for (int i = 0; i < bytes.Length && i < length; i++)
        {
            buffer2[i] = bytes[i];
        }
        return buffer2;
    }

    public static byte[] StringToByteArray(string msg)
    {
        return Encoding.UTF8.GetBytes(msg);
    }

    public static byte[] StringToByteArray(string msg, int length)
    {
        if (string.IsNullOrEmpty(msg))
        {
            msg = string.Empty;
        }
        // Same fixed-length copy as the Unicode overload, using UTF-8 bytes; a null or empty msg
        // yields an all-zero buffer.
        byte[] buffer2 = new byte[length];
        byte[] bytes = Encoding.UTF8.GetBytes(msg);
        for (int i = 0; i < bytes.Length && i < length; i++)
        {
            buffer2[i] = bytes[i];
        }
        return buffer2;
    }


    public static string TrimByteString(string trimStr)
    {
        // Stops at the first character whose hash code is 0, which for a char is only '\0', so
        // anything after a NUL terminator is dropped.
        char[] crArray = trimStr.Trim().ToCharArray();
        string str = string.Empty;
        for (int i = 0; i < crArray.Length; i++)
        {
            if (crArray[i].GetHashCode() == 0)
            {
                break;
            }
            str = str + crArray[i].ToString();
        }
        return str;
    }

    public static float GetFloatPlayerPrefs(string key, float defaultValue)
    {
        // HasKey is checked first, so a missing key returns the caller's default.
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetFloat(key);
        }
        return defaultValue;
    }

    public static int GetIntPlayerPrefs(string key, int defaultValue = 0)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetInt(key);
        }
        return defaultValue;
    }

    public static string GetStringPlayerPrefs(string key, string defaultValue)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key);
        }
        return defaultValue;
    }

    public static bool IsIPString(string address)
    {
        // Only checks that each non-empty dot-separated part parses as an int; part count and
        // range are not checked, so "999.1" and "1..2" both return true.
        string[] strArray = address.Split(new char[] { '.' });
        for (int i = 0; i < strArray.Length; i++)
        {
            if (!string.IsNullOrEmpty(strArray[i]))
            {
                int result = 0;
                if (!int.TryParse(strArray[i], out result))
                {
                    return false;
                }
            }
        }
        return true;
    }

    public static string GetIPStr(string ipstring)
    {
        // Rebuilds the address from its non-empty parts, so "1..2." becomes "1.2".
        string[] strArray = ipstring.Split(new char[] { '.' });
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < strArray.Length; i++)
        {
            if (!string.IsNullOrEmpty(strArray[i]))
            {
                builder.Append(strArray[i]);
                builder.Append(".");
            }
        }
        string str = builder.ToString();
        // Drops the trailing dot. If no part was non-empty the string is empty and Substring
        // throws ArgumentOutOfRangeException.
        return str.Substring(0, str.Length - 1);
    }

    public static IPAddress GetIPAddress(string ipStr)
    {
        ipStr = ipStr.Trim();
        char[] crArray = ipStr.ToCharArray();
        string str = string.Empty;
        for (int i = 0; i < crArray.Length; i++)
        {
            // Cuts at the first '\0' as TrimByteString does, then logs the raw and cut forms.
            if (crArray[i].GetHashCode() == 0)
            {
                break;
            }
            str = str + crArray[i].ToString();
        }
        Debug.Log(" oldip:" + ipStr + " newIPStr:" + str);
        Debug.Log(" oldLength:" + ipStr.Length + " newLength:" + str.Length);
        // IPAddress.Parse throws FormatException when the cut string is not a valid address.
        return IPAddress.Parse(str);
    }
    
    public static string Base64Encode(string s)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(s);
        // '+' and '=' are percent-escaped so the result can sit in a URL query; '/' is left as is.
        return Convert.ToBase64String(bytes).Replace("+", "%2b").Replace("=", "%3d");
    }

    public static string Base64Decode(string s)
    {
        // Expects plain Base64; text escaped by Base64Encode must be unescaped first, or
        // FromBase64String throws.
        byte[] bytes = Convert.FromBase64String(s);
        return Encoding.UTF8.GetString(bytes);
    }

    public static byte[] EncryptPwd(string Source)
    {
        // Uses the platform's default encoding, so the raw 16-byte MD5 of non-ASCII input can
        // differ between platforms.
        byte[] bytes = Encoding.Default.GetBytes(Source);
        MD5 md = new MD5CryptoServiceProvider();
        return md.ComputeHash(bytes);
    }

    

    public static int GetPoint(byte bCard)
    {
        // Takes the low four bits plus one. Results 11, 12, 13, 15 and 16 map to 10, 14 maps to 1,
        // and 1 to 10 pass through. For example, 0x2D gives 13+1 = 14 and so returns 1, while 0x05
        // gives 6.
        int num = bCard & 0x0f;
        num++;
        switch (num)
        {
            case 0x0b:
                return 10;

            case 12:
                return 10;

            case 13:
                return 10;

            case 14:
                return 1;

            case 15:
                return 10;

            case 0x10:
                return 10;
        }
        return num;
    }

    public static int CountPoint(byte[] iCardList, int iCardCount)
    {
        int num = 0;
        // Sums GetPoint over the first iCardCount entries; the array must hold at least that many.
        for (int i = 0; i < iCardCount; i++)
        {
            num += GetPoint(iCardList[i]);
        }
        return num;
    }

    public static int CanSum(byte[] iCardList, int iCardCount, ref byte[] carIndexs)
    {
        // Searches index triples i<j<k, with i below 3, j below 4 and k below iCardCount, for
        // points totalling 10, 20 or 30. The first match goes into carIndexs, and the total minus
        // that triple is returned; -1 means no match. With points 3,7,10,5,4, indices 0,1,2 sum to
        // 20, the total is 29, and the result is 9.
        int num = CountPoint(iCardList, iCardCount);
        // A new array replaces whatever the caller passed, so on -1 it holds zeros.
        carIndexs = new byte[3];
        for (int i = 0; i < 3; i++)
        {
            for (int j = i + 1; j < 4; j++)
            {
                for (int k = j + 1; k < iCardCount; k++)
                {
                    int sum = (GetPoint(iCardList[i]) + GetPoint(iCardList[j])) + GetPoint(iCardList[k]);
                    if ((sum == 30) || (sum == 10) || (sum == 20))
                    {
                        carIndexs[0] = (byte)i;
                        carIndexs[1] = (byte)j;
                        carIndexs[2] = (byte)k;
                        return (num - sum);
                    }
                }
            }
        }
        return -1;
    }

    public static string GetMoneyTypeName(int type)
    {
        // Type 0 uses GetMoneyName, 1 and 2 return fixed labels, and any other type gives an empty
        // string.
        if (type == 0)
        {
            return GetMoneyName();
        }
        else if (type == 1)
        {
            return "元宝";
        }
        else if (type == 2)
        {
            return "奖券";
        }
        return string.Empty;
    }

    public static string GetMoneyName()
    {
        return "游戏币";
    }

    public static string GetRawardByRewardType(int type, int rewardAmount, int propID)
    {
        // Types 1, 2 and 4 give the amount, a currency label and a trailing full-width comma; type
        // 3 and unknown types give an empty string.
        if (type == 1)
        {
            return rewardAmount + GetMoneyName() + "，";
        }
        else if (type == 2)
        {
            return rewardAmount + "奖券，";
        }
        else if (type == 3)
        {
        }
        else if (type == 4)
        {
            return rewardAmount + "元宝，";
        }
        return string.Empty;
    }

    public static void Format_SUserBaseInfo(UserInfoStruct userInfo, SUserBaseInfo userBaseInfo)
    {
        // Copies the network user record into the display record field by field; byte text fields
        // go through ByteArrayToString, and bBoy is true only when the source byte is 1.
        userBaseInfo.uiUserID = userInfo.dwUserID;
        userBaseInfo.iVipLevel = userInfo.bMember;
        userBaseInfo.iDeskNO = userInfo.bDeskNO;
        userBaseInfo.iDeskStation = userInfo.bDeskStation;
        userBaseInfo.iUserState = userInfo.bUserState;
        userBaseInfo.bBoy = userInfo.bBoy == 1;
        userBaseInfo.iMoney = userInfo.dwMoney;
        userBaseInfo.iBank = userInfo.dwBank;
        userBaseInfo.iFascination = userInfo.dwFascination;
        userBaseInfo.iImageNO = (int)userInfo.bLogoID;
        userBaseInfo.szNickName = ByteArrayToString(userInfo.nickName);
        userBaseInfo.szLoginID = ByteArrayToString(userInfo.szName);
        userBaseInfo.iExperience = userInfo.dwExperience;
        userBaseInfo.iGameLevel = userInfo.bGameMaster;
        userBaseInfo.iWinCount = (int)userInfo.uWinCount;
        userBaseInfo.iLostCount = (int)userInfo.uLostCount;
        userBaseInfo.iDrawCount = (int)userInfo.uMidCount;
        userBaseInfo.iPoint = userInfo.dwPoint;
        userBaseInfo.nMedalID = userInfo.nMedalID;
        userBaseInfo.iActiveVal = userInfo.iActiveVal;
        userBaseInfo.iSunshineVal = userInfo.iSunshineVal;
        userBaseInfo.arrPerformaceInLevel = userInfo.arrPerformaceInLevel;
        userBaseInfo.szSignature = ByteArrayToString(userInfo.szSignature);
        userBaseInfo.tmAvoidWar = userInfo.tmAvoidWar;
        userBaseInfo.iGameLevel = userInfo.iLevel;
        userBaseInfo.iVipLevel = userInfo.iVipLevel;
        userBaseInfo.iVipFace = userInfo.iVipFace;
        userBaseInfo.iVipAnimation = userInfo.iVipAnimation;
        userBaseInfo.iCurUseCarLevel = userInfo.iCurUseCarLevel;
    }

    public static SGameBaseInfo Format_SGameBaseInfo(List<ComNameInfo> gameList,RoomInfo roomInfo)
    {
        SGameBaseInfo sinfo;
        sinfo = new SGameBaseInfo();
        // Builds a fresh record from the room info. Text is stored as zero-padded 122-byte UTF-16
        // buffers, and the game name is looked up by uNameID in gameList.
        sinfo.iDeskPeople = (int)roomInfo.uDeskPeople;
        sinfo.iLessExperience = roomInfo.iLessPoint;
        sinfo.iPower = roomInfo.iBasePoint;
        sinfo.lRoomRule = roomInfo.dwRoomRule;
        sinfo.iGameNameID = roomInfo.uNameID;
        sinfo.iRoomLevel = roomInfo.iRoomLevel;
        sinfo.szGameRoomName = StringToUnicodeByteArray(roomInfo.szGameRoomName, 122);
        // An id missing from gameList gives an empty name and so an all-zero buffer.
        sinfo.szGameName = StringToUnicodeByteArray(GetGameNameByGameList(gameList,roomInfo.uNameID), 122);
        sinfo.bCanTalk = 0;
        sinfo.iContestType = roomInfo.iContestType;
        // Both money buffers are 600 zero bytes, and the talk, task and tab fields start at zero.
        sinfo.money = new byte[600];
        sinfo.virtualMoney = new byte[600];
        sinfo.uTaskAwardType = 0;
        sinfo.uTaskAwardUnit = 0;
        sinfo.iShowRoomTab = 0;
        return sinfo;
    }

    public static SUserInfo Format_SUserInfo(SUserBaseInfo user)
    {
        // Maps back into the fixed-buffer structure. iFlag is 0 for the signed-in user held in
        // CommonBase._MyUserInfo and 1 for anyone else. arrShowID and arrPerformaceInLevel start
        // as zeroed arrays of 10 and 20.
        return new SUserInfo { uiUserID = (uint)user.uiUserID, iImageNO = user.iImageNO, szNickName = StringToUnicodeByteArray(user.szNickName, 122), uiAge = user.uiAge, bBoy = (byte)(user.bBoy ? 1 : 0), dwBirthday = user.dwBirthday, StarTag = user.StarTag, BornTag = user.BornTag, BloodTag = user.BloodTag, szCountry = StringToUnicodeByteArray(user.szNickName, 0x40), szProvince = StringToUnicodeByteArray(user.szProvince, 122), szCity = StringToUnicodeByteArray(user.szCity, 122), szGameSign = StringToUnicodeByteArray(user.szGameSign, 122), iLevel = user.iGameLevel, iDeskNO = user.iDeskNO, iDeskStation = user.iDeskStation, iRoomID = user.iCutRoomID, iUserState = user.iUserState, iMoney = user.iMoney, iBank = user.iBank, iTreasure = user.iTreasure, iExchangeBill = user.iExchangeBill, iFlag = (user.uiUserID == CommonBase._MyUserInfo.uiUserID) ? 0 : 1, iWinCount = user.iWinCount, iLostCount = user.iLostCount, iDrawCount = user.iDrawCount, iPoint = user.iPoint, nMedalID = user.nMedalID, arrShowID = new int[10], iActiveVal = user.iActiveVal, iSunshineVal = user.iSunshineVal, arrPerformaceInLevel = new int[20], iExpVal = user.iExperience, iMaxExpVal = user.iMaxExpVal, szUserName = StringToUnicodeByteArray(user.szLoginID, 122), tmAvoidWar = user.tmAvoidWar, iVipLevel = user.iVipLevel, iVipFace = user.iVipFace };
    }

    public static string GetGameNameByGameList(List<ComNameInfo> gameList,uint gameID)
    {
        // Linear scan that returns the first entry whose uNameID matches, decoded with
        // ByteArrayToString; no match gives an empty string.
        for (int i = 0; i < gameList.Count; i++)
        {
            if (gameList[i].uNameID == gameID)
            {
                return ByteArrayToString(gameList[i].szGameName);
            }
        }
        return string.Empty;
    }

    public static string WebAssetbundlePath()
    {
        return ConfigInfo.WEB_SITE_URL + "/Phone/AssetBundle/";
    }

    public static void OpenMemberWebUrl(string url)
    {
        // Escapes '/', '?' and '=' so the target URL travels as one query value; other characters
        // such as '&' are left alone.
        url = url.Replace("/", "%2f");
        url = url.Replace("?", "%3f");
        url = url.Replace("=", "%3d");
        // The token joins GetDeviceUniqueIdentifier and the platform name with '_'; string.Format
        // then fills {0} with the escaped URL.
        string newUrl = ConfigInfo.WEB_SITE_URL + "/client/weblogin.ashx?userid=" + CommonBase._MyUserInfo.uiUserID + "&" + "token=" + GetDeviceUniqueIdentifier() + "_" + ConfigInfo.Name_Platform + "&url={0}";
        newUrl = string.Format(newUrl, url);
        JavaManager.Instance.StartWebView(newUrl);
    }

    public static void OpenWebUrl(string url)
    {
        // Passes url through unchanged, unlike OpenMemberWebUrl.
        JavaManager.Instance.StartWebView(url);
    }

    public static string XmlDataPath()
    {
        string str = string.Empty;
        // Android jar URL pointing at the Xml folder inside the package's assets.
        str = "jar:file://" + Application.dataPath + "!/assets/Xml/";
        return str;
    }

    public static bool IsMatchRoom(uint uRoomRule)
    {
        // Each room-rule test checks Constant bits of the rule mask; IsMatchGame below reuses the
        // Unity3D bit.
        return ((uRoomRule & Constant.GRR_MATCH_REG) != 0L);
    }

    public static bool IsVIPRoom(uint uRoomRule)
    {
        return ((uRoomRule & Constant.GRR_VIP_ROOM) != 0L);
    }

    public static bool IsPKRoom(uint uRoomRule)
    {
        return ((uRoomRule & Constant.GRR_PK_ROOM) != 0L);
    }

    public static bool IsU3DRoom(uint uRoomRule)
    {
        return ((uRoomRule & Constant.GRR_UNITY3D) != 0L);
    }

    public static bool IsMatchGame(uint uRoomRule)
    {
        return IsU3DRoom(uRoomRule);
    }

    public static bool IsAutoSit(uint uRoomRule)
    {
        // Any one of the auto-sit, match-registration or queue bits makes the room auto-sit.
        return ((((uRoomRule & Constant.GRR_AUTO_SIT_DESK) != 0L) || ((uRoomRule & Constant.GRR_MATCH_REG) != 0L)) || ((uRoomRule & Constant.GRR_QUEUE_GAME) != 0L));
    }

    public static bool IsTestRoom(uint uRoomRule)
    {
        return ((uRoomRule & Constant.GRR_EXPERCISE_ROOM) != 0L);
    }

    public static bool IsBJLVirtualDeskType(uint uRoomRule, MSG_GR_GAME_BJL_VIRTUAL_DESK BJLDeskCfg)
    {
        // True only for a room that is not auto-sit and whose config has both a positive people
        // count and a positive virtual desk count.
        if ((!IsAutoSit(uRoomRule) && (BJLDeskCfg.iDeskPeopleCount > 0)) && (BJLDeskCfg.iVirtualDeskCount > 0))
        {
            return true;
        }
        return false;
    }

    public static void CloseWindow()
    {
        //先关闭窗口，用时才关闭游戏
        System.Diagnostics.Process p = System.Diagnostics.Process.GetCurrentProcess();
        // Asks the process to close its main window first. If that request cannot be sent, for
        // example when there is no main window, the process is killed.
        if (!p.CloseMainWindow())
        {
            p.Kill();
        }
    }


    public static string GetIsPadStr()
    {
        if (ConfigInfo.IsPad)
        {
            return "Pad";
        }
        else
        {
            return "Phone";
        }
    }

    public static string GetLocalGameVersion(uint gameID)
    {
        string destFile = CommonManager.GetHallDirectory() + gameID + "/" + gameID + ".ico";
        try
        {
            System.Diagnostics.FileVersionInfo info = System.Diagnostics.FileVersionInfo.GetVersionInfo(destFile);
            if (info != null)
            {
                string[] vers = info.FileVersion.Split(new char[] { '.' });
                return vers[0] + "." + vers[1];
            }
        }
        catch
        {
        }
        // Any failure, such as a missing file, a null FileVersion or fewer than two parts, falls
        // through the empty catch to "0.0".
        return "0.0";
    }

    public static string GetHallExeVersion()
    {
        // Same major.minor reading as GetLocalGameVersion, for Hall.ico in the hall directory.
        string destFile = CommonManager.GetHallDirectory() + "Hall.ico";
        try
        {
            System.Diagnostics.FileVersionInfo info = System.Diagnostics.FileVersionInfo.GetVersionInfo(destFile);
            if (info != null)
            {
                string[] vers = info.FileVersion.Split(new char[] { '.' });
                return vers[0] + "." + vers[1];
            }
        }
        catch
        {
        }
        return "0.0";
    }


    public static string Decrypt(string toDecrypt)
    {
        // AES in ECB mode with PKCS7 padding. The key is the UTF-8 bytes of ConfigInfo.ConfigKey,
        // which must come to 16, 24 or 32 bytes or the Key setter throws.
        byte[] keyArray = System.Text.UTF8Encoding.UTF8.GetBytes(ConfigInfo.ConfigKey);
        byte[] toEncryptArray = Convert.FromBase64String(toDecrypt); 
        var rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;
 
        ICryptoTransform cTransform = rDel.CreateDecryptor();
        // Bad Base64 or a wrong key makes FromBase64String or TransformFinalBlock throw; nothing
        // is caught here.
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return UTF8Encoding.UTF8.GetString(resultArray);
    }   

   

    public static string GetHallDirectory()
    {
        // Parent of the data folder, with a trailing slash that callers append file names to.
        return Application.dataPath + "/../";
    }

    public static string AssetBundlePath()
    {
        // Root for local bundles under persistent data, split by platform name and the iOS app
        // path.
        return ConfigInfo.PersistentDataPath + "/Phone/AssetBundle/" + ConfigInfo.Name_Platform + ConfigInfo.IOSAppPath + "/";
    }

    public static string AssetBundlePath(uint gameID, bool isCommon, string relativePath)
    {
        // Game id 0 selects the hall folder, followed by Common or the Pad/Phone folder. No
        // separator is added before relativePath, so it carries its own leading slash. For
        // example, id 12, not common, on a pad gives ".../12/Pad" + relativePath.
        return AssetBundlePath() + (gameID == 0 ? ConfigInfo.Name_Hall : gameID + "")  + "/" + (isCommon ? "Common" : GetIsPadStr()) + relativePath;
    }

    public static string GetAssetBundleFilePath(uint gameID, bool isCommon, string relativePath)
    {
         string path="file:///" +AssetBundlePath(gameID,isCommon,relativePath);
        return path;
    }

    public static IEnumerator LoadMainGameObject(uint gameID, bool isCommon, string relativePath, Transform transParent)
    {
        // Coroutine that waits for the WWW load and instantiates the main asset under transParent
        // with zero local position and unit scale. It then unloads the bundle with false so the
        // new object keeps its assets.
        WWW assets = new WWW(GetAssetBundleFilePath(gameID, isCommon, relativePath));
        yield return assets;
        GameObject go =(GameObject)GameObject.Instantiate(assets.assetBundle.mainAsset) as GameObject;
        go.transform.parent = transParent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        assets.assetBundle.Unload(false);
    }


    public static string StreamingAssetsPath()
    {
        string str = string.Empty;
        str = "jar:file://" + Application.dataPath + "!/assets/";
        return str;
    }

    public static string GetFileData(string xmlFilePath)
    {
        // A missing file yields an empty string rather than an exception.
        if (!File.Exists(xmlFilePath))
        {
            return string.Empty;
        }
        StreamReader reader = File.OpenText(xmlFilePath);
        string text = reader.ReadToEnd();
        reader.Close();
        return text;
    }

    public static string GetXMLData(string xmlFileName)
    {
        string str = XmlDataPath();
        Debug.Log("@@@@@@   dataPath:" + str);
        // Unlike GetFileData there is no existence check, so a missing file makes File.OpenText
        // throw.
        string filePath = XmlDataPath() + xmlFileName;
        StreamReader reader = File.OpenText(filePath);
        string text = reader.ReadToEnd();
        reader.Close();
        return text;
    }

    public static string GetDeviceUniqueIdentifier()
    {
        string str =  ConfigInfo.AreaID +  SystemInfo.deviceUniqueIdentifier;
        // AreaID prefixed to Unity's device id, with quotes, double dashes and semicolons removed
        // before the value goes into URLs.
        return str.Replace("'", string.Empty).Replace("--", string.Empty).Replace(";", string.Empty);
    }

    public static string GetMD5(string s)
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] hash = md5.ComputeHash(Encoding.GetEncoding("utf-8").GetBytes(s));
        StringBuilder builder = new StringBuilder(0x20);
        for (int i = 0; i < hash.Length; i++)
        {
            // Each byte becomes two lowercase hex digits (0x0A gives "0a"), so the result is
            // always 32 characters.
            builder.Append(hash[i].ToString("x").PadLeft(2, '0'));
        }
        return builder.ToString();
    }

    public static int GetRandNum()
    {
        // Unity's integer Range excludes the maximum, so results run from 1 to 999998.
        return UnityEngine.Random.Range(1, 999999);
    }

    public static string GetTestStr()
    {
        return "_hot";
    }

    public static byte[] UnPackFileEx(uint gameID, bool isCommon, string relativePath)
    {
        // Returns the file bytes as stored, without XOR; on any error it logs and returns an empty
        // array.
        string path = AssetBundlePath() + (gameID == 0 ? ConfigInfo.Name_Hall : gameID + "") + "/" + (isCommon ? "Common" : GetIsPadStr()) + relativePath;
        try
        {
            FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
            byte[] temp = new byte[stream.Length];
            stream.Read(temp, 0, (int)stream.Length);
            stream.Close();
            return temp;
        }
        catch (Exception e)
        {
            Debug.LogError("读取资源" + path + "出错 ex:" + e.ToString());
        }
        return new byte[0];
    }

    public static byte[] UnPackFile(uint gameID,bool isCommon,string relativePath)
    {
        string path = AssetBundlePath() + (gameID == 0 ? ConfigInfo.Name_Hall : gameID + "") + "/" + (isCommon ? "Common" : GetIsPadStr()) + relativePath;
        try
        {
            FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
            byte[] temp = new byte[stream.Length];
            stream.Read(temp, 0, (int)stream.Length);
            // XORs the whole buffer in place before returning. XOR is its own inverse, so packing
            // and unpacking are the same step.
            PackBytes(temp,temp.Length);
            stream.Close();
            return temp;
        }
        catch (Exception e)
        {
            Debug.LogError("读取资源" + path + "出错 ex:" + e.ToString());
        }
        return new byte[0];
    }

    public static byte[] UnPackBytes(byte[] _data)
    {
        // Works on the caller's array in place and returns that same array. The key repeats, so
        // with key length n, byte i uses key character i mod n.
        byte[] data = _data;
        int len = data.Length;
        int j = 0;
        for (var i = 0; i < len; i++)
        {
            if (j >= AssetBundlePass.Length)
            {
                j = 0;
            }
            data[i] ^= (byte)AssetBundlePass[j++];
        }
        return data;
    }

    public static void PackBytes(byte[] _data, int _len)
    {
        // Only the first _len bytes are XORed; a _len above the array length throws
        // IndexOutOfRangeException.
        int len = _len;
        int j = 0;
        for (var i = 0; i < len; i++)
        {
            if (j >= AssetBundlePass.Length)
            {
                j = 0;
            }
            _data[i] ^= (byte)AssetBundlePass[j++];
        }
    }

    /// <summary>
    /// Resources.Load returns null when nothing exists at path.
    /// </summary>
    public static UnityEngine.Object LoadResource(string path)
    {
        return Resources.Load(path);
    }
    
	public static int GetLocSystemTime()
        {
            // Seconds since the Unix epoch, with the epoch converted to local time, truncated to
            // int.
            DateTime dtFrom = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            int time = (int)(DateTime.Now - dtFrom).TotalSeconds;
            return time;
        }

    /// <summary>
    /// Callback types that the coroutine loaders use to hand over the loaded object, clip or
    /// texture.
    /// </summary>
    public delegate void ActionEvent(GameObject go);

    public static IEnumerator CreateGameObjectFromAssetBundle(bool isCommon, string relativePath, ActionEvent refGameObject,uint GameId = 0)
    {
        // Instantiates without a parent and unloads the bundle with false before refGameObject
        // receives the object. The object is created even when no callback is given.
        WWW assets = new WWW(GetAssetBundleFilePath(GameId, isCommon, relativePath));
        yield return assets;
        GameObject go = null;
        go = (GameObject)GameObject.Instantiate(assets.assetBundle.mainAsset) as GameObject;
        assets.assetBundle.Unload(false);
        assets = null;
        if (refGameObject != null)
        {
            refGameObject(go);
        }
    }

    public delegate void ActionEventAudio(AudioClip clip);


    public static AssetBundle CreateAudioClipImmediate(bool isCommon, string relativePath, System.Action<UnityEngine.Object> ac = null)
    {
        // Reads the raw bytes for the current room's game id and builds the bundle synchronously.
        // With a callback, the main asset is passed on, the bundle is unloaded with false, and
        // null is returned. Without a callback the bundle is returned, and unloading it is up to
        // the caller.
        byte[] bytes = UnPackFileEx(NetWServer.Instance.CurrentRoomInfo.uNameID, isCommon, relativePath);
        AssetBundle ab = AssetBundle.CreateFromMemoryImmediate(bytes);
        if (ac!=null)
        {
            ac(ab.mainAsset);
            ab.Unload(false);
            return null;
        }else
        {
            return ab;
        }
    }

    public static AssetBundle CreateAssetBundleImmediate(bool isCommon, string relativePath, System.Action<GameObject> ac=null)
    {
        byte[] bytes = UnPackFileEx(NetWServer.Instance.CurrentRoomInfo.uNameID, isCommon, relativePath);
        AssetBundle ab = AssetBundle.CreateFromMemoryImmediate(bytes);
        if(ac!=null)
        {
            // Same contract as CreateAudioClipImmediate, but the callback receives a new instance
            // of the main asset.
            GameObject go = (GameObject)GameObject.Instantiate(ab.mainAsset) as GameObject;
            ac(go);
            ab.Unload(false);
            return null;
        }else
        {
           return ab;
        }
     
    }


    public delegate void ActionEventTexture(Texture tex);

    public static IEnumerator CreateTextureFromAssetsBundle(bool isCommon, string relativePath, ActionEventTexture texEvent)
    {
        // The main asset is cast with as, so a non-texture asset reaches texEvent as null. The
        // bundle is unloaded with false first, so the texture stays usable.
        WWW assets = new WWW(GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, isCommon, relativePath));
        yield return assets;
        Texture tex2D = null;
        tex2D = assets.assetBundle.mainAsset as Texture2D;
        assets.assetBundle.Unload(false);
        if (texEvent != null)
        {
            texEvent(tex2D);
        }
    }

    public static IEnumerator CreateAudioFromAssetsBundle(bool isCommon, string relativePath, ActionEventAudio audioClipEvent)
    {
        WWW assets = new WWW(GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, isCommon, relativePath));
        yield return assets;
        AudioClip clip = null;
        // Same flow for audio; a main asset that is not an AudioClip arrives as null.
        clip = assets.assetBundle.mainAsset as AudioClip;
        assets.assetBundle.Unload(false);
        if (audioClipEvent != null)
        {
            audioClipEvent(clip);
        }
    }

    public static byte[] UnPackFileLittleEncrypt(uint gameID, bool isCommon, string relativePath)
    {
        // Raw read identical to UnPackFileEx; no XOR is applied here.
        string path = AssetBundlePath() + (gameID == 0 ? ConfigInfo.Name_Hall : gameID + "") + "/" + (isCommon ? "Common" : GetIsPadStr()) + relativePath;
        try
        {
            FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
            byte[] temp = new byte[stream.Length];
            stream.Read(temp, 0, (int)stream.Length);
            stream.Close();
            return temp;
        }
        catch (Exception e)
        {
            Debug.LogError("读取资源" + path + "出错 ex:" + e.ToString());
        }
        return new byte[0];
    }


    public static void PackBytesLittle(byte[] _data)
    {
        int len = _data.Length;
        int keyLenth = AssetBundlePass.Length;

        // Data of at most three key lengths is left unchanged.
        if (len <= keyLenth*3)
        {
                return;
        }

        // Two regions are XORed: key-length bytes from the middle going forward, and the last
        // key-length bytes going backward. With 100 bytes and a key of length 8, bytes 50 to 57
        // use key characters 0 to 7. Byte 99 uses character 0, down to byte 92 with character 7.
        int midStart = len / 2; //中间起始点
        int midEnd = midStart + keyLenth; //累积到
        int midIndex = 0;//中间内容

        for (int i = midStart; i < midEnd; ++i)
        {
            _data[i] ^= (byte)AssetBundlePass[midIndex];
            midIndex++;
        }

        int endStart = len- keyLenth;//后面起始点
        int endIndex = 0;//后面对比的密钥段指针
        // Walking backward pairs the last byte with the first key character; running the method a
        // second time restores the data.
        for (int i = len-1; i >= endStart; --i)
        {
            _data[i] ^= (byte)AssetBundlePass[endIndex];
            endIndex++;
        }
    }

}
