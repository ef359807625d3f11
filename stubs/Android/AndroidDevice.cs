// Stand-in for the Android side (the activity behind com.unity3d.player.UnityPlayer.currentActivity) that JavaManager
// talks to through AndroidJavaObject: a device with no QQ, WeChat, channel SDK or payment app. Sign-in is refused and
// payments stay unpaid (the player is away for a second, as if the payment app had been shown).
// Settings (environment): PROGRAM_CONFIG_URL (default http://127.0.0.1:8700), PROGRAM_AREA
// (default 1), PROGRAM_WBFLAG (default 1), PROGRAM_APK_VERSION ("code|name", default 1|1.0.1).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AndroidDevice
{
    const string PackageName = "com.program.hall";
    public static string Clipboard = string.Empty;
    public static readonly List<string> Opened = new List<string>();

    static string Setting(string name, string fallback)
    {
        string v = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(v) ? fallback : v;
    }

    public static void Install()
    {
        AndroidJavaObject.Handler = Handle;
    }

    static object Handle(AndroidJavaObject target, string kind, string member, object[] args, Type returnType)
    {
        if (kind == "GetStatic" && member == "currentActivity") return new AndroidJavaObject("android.app.Activity");
        if (kind == "new") return null;
        string a0 = args.Length > 0 ? Convert.ToString(args[0]) : null;
        switch (member)
        {
            case "GetMetaData":
                return a0 == "Channel"
                    ? Setting("PROGRAM_AREA", "1") + "_" + Setting("PROGRAM_WBFLAG", "1") + "_" + Setting("PROGRAM_CONFIG_URL", "http://127.0.0.1:8700")
                    : string.Empty;
            case "GetPackagerName": return PackageName;
            case "GetVersionInfo": return a0 == PackageName ? Setting("PROGRAM_APK_VERSION", "1|1.0.1") : string.Empty;
            case "GetWiFiConnect": return 1;
            case "CheckIsInstall": return -1;
            case "GetPhoneIMEI": return SystemInfo.deviceUniqueIdentifier;
            case "GetSDKType":
            case "GetListType":
            case "GetExtrasValue": return string.Empty;
            case "ClipDataToClipboard": Clipboard = a0; Debug.Log("android: clipboard " + a0); return null;
            case "StartWebView":
            case "InstallApk":
            case "StartApk":
            case "StartOtherApk":
            case "ScanMyFile":
                Opened.Add(member + " " + string.Join(" ", args));
                Debug.Log("android: " + member + " " + string.Join(" ", args));
                return null;
            case "Login":
                Debug.Log("android: sign-in refused (no channel SDK)");
                SendMessage("JJGameSDKCallBack", "LoginResultCallback", "{\"code\":\"-1001\",\"msg\":\"sign-in not available\",\"data\":\"\"}");
                return null;
            case "PayByWeixin":
            case "PayByAlipayFromWeb":
            case "FWPay":
            case "Pay":
                Debug.Log("android: payment " + member + " left unpaid (no payment app)");
                Host.LeaveAndReturn(1f);
                return null;
            default:
                Debug.Log("android: " + kind + " " + member + " ignored");
                return null;
        }
    }

    // UnitySendMessage: the Android side reaches a GameObject by name.
    static void SendMessage(string objectName, string method, string arg)
    {
        GameObject go = GameObject.Find(objectName);
        if (go != null) go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
    }
}
