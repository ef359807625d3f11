/*
 * Runs app start-up and resource updating. Awake picks a pad or phone layout, and Start reads a
 * channel string. GetConfigSequential then walks a step counter, and each config coroutine calls
 * it back when it succeeds: phone config, then game lists and notices, then the hall web config,
 * then the hall resource check. Packages are downloaded with WWW, written under a download folder
 * and unpacked on a worker thread. That thread reports finished ids through the locked
 * DownLoadDoneList, which Update drains on the main thread. The same object also owns the spinner,
 * the timed note and the confirm box, reached through Instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Security;
using Mono.Xml;
using System.Net;
using Britetro.ServiceSDK.Data;
using Britetro.ServiceSDK.Common;
using LitJson;
using System.Threading;

public class Loading : MonoBehaviour
{
    public AudioSource Audio_CommonButton;
    public AudioSource Audio_BG;

    public Transform Parent_SystemBox;
    public GameObject Obj_LoadingMsg;
    public GameObject Obj_NoteMsg;
    public GameObject Obj_DownLoadMsg;

    public UILabel UILbl_DownLoadMsg;
    /// <summary>
    /// Text shown by OnLoadingOutTimeEvent when the loading timeout fires; each ShowLoadingMsg call
    /// overwrites it, so only the latest message is shown.
    /// </summary>
    string LoadingOutTimeMsg;

    /// <summary>
    /// Cached message box instance; CreateShowBox reuses it unless it is null (including after
    /// HideBoxMsg destroys it) or a separate box is requested.
    /// </summary>
    private GameObject Obj_BoxMsg;

    /// <summary>
    /// Starts true and is cleared when the hall resource version matches the server or when the
    /// hall package (id 0) finishes installing.
    /// </summary>
    [System.NonSerialized]
    public bool IsNeedResUpdate = true;
    [System.NonSerialized]
    public int ResolutionWidth;
    [System.NonSerialized]
    public int ResolutionHeight;
    /// <summary>
    /// Ids of packages whose install thread has finished; ThreadInstall appends on a worker thread
    /// and Update consumes on the main thread, so every access here locks the list itself.
    /// </summary>
    [System.NonSerialized]
    public List<uint> DownLoadDoneList = new List<uint>();

    /// <summary>
    /// Base NGUI panel depth: Start gives the loading root this depth, and CreateShowBox gives the
    /// message box this value plus 10 (3110) so it draws above the spinner.
    /// </summary>
    private int _topDepth = 3100;

    /// <summary>
    /// Callback run once by OnLoadingOutTimeEvent and then cleared; each ShowLoadingMsg call
    /// replaces it, null included.
    /// </summary>
    public System.Action OnLoadingTimeOutEvent;
    [System.NonSerialized]
    public bool IsNeedUpdate;
    [System.NonSerialized]
    public bool IsLoadingConfig;    //是否加载过config

    /// <summary>
    /// Set to null when the image notice request or its parsing fails, so other code can tell
    /// whether image notices were loaded.
    /// </summary>
    public WWW ImageNoticeWWW;
    public WWW WordNoticeWWW;
    /// <summary>
    /// Non-null while the installer package download runs; Update then shows its progress in place
    /// of resource progress.
    /// </summary>
    public WWW UpdateHallWWW;                                   //大厅更新
    /// <summary>
    /// Foreground downloads keyed by game id, with 0 for the hall. CheckResUpdate refuses new game
    /// downloads once 3 entries exist. An entry is removed when its install is reported done or
    /// when its download fails.
    /// </summary>
    public Dictionary<uint, WWWDownLoad> DicDownLoader = new Dictionary<uint, WWWDownLoad>();      //记录下载器

    /// <summary>
    /// The single background download slot; CheckResUpdate moves it into DicDownLoader when the
    /// user asks for the same game.
    /// </summary>
    public WWWDownLoad WWWDownLoadBackGround;                   //后台下载的
    /// <summary>
    /// Ids waiting to be pushed to the game UI; Update drains it only while that UI is active.
    /// </summary>
    [System.NonSerialized]
    public List<uint> DownLoadGameShowInfoList = new List<uint>();                 //下载成功的游戏状态

    /// <summary>
    /// Separate-app game downloads; Update polls each for isDone.
    /// </summary>
    public Dictionary<uint, WWW> DicOtherGameDownLoader = new Dictionary<uint, WWW>();                 //下载其他的游戏

    /// <summary>
    /// Candidates for automatic download, copied from the full game list; a candidate is removed
    /// when its background download fails so the next one can be tried.
    /// </summary>
    public List<GameItemInfo> BackGroundGameList = new List<GameItemInfo>();

    [System.NonSerialized]
    public bool HasLoadHallFinish;
    [System.NonSerialized]
    public bool IsMustUpdate;

    /// <summary>
    /// Set by a ThreadInstall built with the decompress flag; Update clears it and reruns the hall
    /// resource check on the main thread.
    /// </summary>
    [System.NonSerialized]
    public bool IsDecompressLocalHallResource;
    /// <summary>
    /// Hall resource version read from the hall web config's padver or phonever tag; stays 0 until
    /// GetWebConfig parses it.
    /// </summary>
    int hallServerVer;

    UnityEngine.Object BoxAssets;

    private static Loading myInstance;
    /// <summary>
    /// Looked up lazily in the scene; because Awake calls DontDestroyOnLoad, the same object keeps
    /// being found after scene loads.
    /// </summary>
    public static Loading Instance
    {
        get
        {
            if (myInstance == null)
            {
                myInstance = FindObjectOfType(typeof(Loading)) as Loading;
            }
            return myInstance;
        }
    }

    void Awake()
    {
        // Aspect ratio below 1.34 counts as pad: 1024x768 gives 1.333 (pad), and 1280x720 gives
        // 1.78 (phone). GetPhoneConfigData later overwrites IsPad from the config's showpad
        // attribute.
        float num = (float)Screen.width / (float)Screen.height;
        if (num < 1.34f)
        {
            ConfigInfo.IsPad = true;
            Debug.Log("ConfigInfo.IsPad = true");
        }
        else
        {
            ConfigInfo.IsPad = false;
            Debug.Log("ConfigInfo.IsPad = false");
        }

        Debug.Log("   persistentDataPath:" + CommonManager.AssetBundlePath());
        // Keeps the screen from dimming while long downloads and installs run.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    IEnumerator Start()
    {
        GameSet.Init();
        yield return new WaitForEndOfFrame();
        // The default is replaced at once by the Channel metadata. The string splits on '_' into
        // area id, flag and config URL, for example "3_1_x" gives AreaID 3, WBFlag 1 and
        // CONFIG_URL "x". With fewer than three parts ConfigInfo is left unchanged, and
        // non-numeric area or flag parts make int.Parse throw.
        string channelDatas = "0_1_http://203.0.113.38";
        channelDatas = JavaManager.Instance.GetMetaData("Channel");
        string[] metaDatas = channelDatas.Split('_');
        if (metaDatas.Length >= 3)
        {
            ConfigInfo.AreaID = int.Parse(metaDatas[0]);
            ConfigInfo.WBFlag = int.Parse(metaDatas[1]);
            ConfigInfo.CONFIG_URL = metaDatas[2];
            Debug.Log("   AreaID:" + ConfigInfo.AreaID + "   WBFlag:" + ConfigInfo.WBFlag + "  CONFIG_URL:" + ConfigInfo.CONFIG_URL);
        }
        Debug.Log(" @@@@@@@@  channelDatas:" + channelDatas);

        // Starts the config chain at step 1; the last step starts the hall resource check.
        GetConfigSequential();

        UpdateLoadingDepth(_topDepth);
    }

    /// <summary>
    /// Step counter for GetConfigSequential. Each call increments it, so each config coroutine must
    /// call GetConfigSequential exactly once on success or a step is skipped.
    /// </summary>
    int mIndexFunction = 0;
    /// <summary>
    /// Failures seen in the current step; reset by GetConfigSequential and read by GetErrorConfig.
    /// </summary>
    int mErrorCount = 0;

    /// <summary>
    /// Advances the config chain one step and resets the error count, showing the spinner with an
    /// 80 second timeout. Step 1 is the phone config. Step 2 is the game list, which chains into
    /// the all-game list before calling back. Step 3 is the hall web config. Any later step marks
    /// config loaded and hides the spinner.
    /// </summary>
    void GetConfigSequential()
    {
        ShowLoadingMsg("加载游戏配置信息中", "加载游戏配置信息超时，请检查网络是否已经连接好！", 80, null);

        mIndexFunction++;
        mErrorCount = 0;


        Debug.Log("   mIndexFunction:" + mIndexFunction);
        if (mIndexFunction == 1)
        {
            StartCoroutine(GetPhoneConfigData());
        }
        else if (mIndexFunction == 2)
        {
            StartCoroutine(GetGameListInfoConfig());
        }
        else if (mIndexFunction == 3)
        {
            StartCoroutine(GetWebConfig());
        }
        else
        {
            IsLoadingConfig = true;
            HideLoadingMsg();
            Debug.Log("IsMustUpdate:" + IsMustUpdate);

            // A mandatory installer update skips the hall resource check; GetWebConfig has already
            // shown the update box by this point.
            if (!IsMustUpdate)
            {
                StartCoroutine(CheckResUpdate(0, "大厅", hallServerVer, null, false));
            }
        }
    }

    /// <summary>
    /// Retry policy for failed requests. The first failure in a step silently starts the given
    /// coroutine again and counts it. Every later failure in that step shows errorNote and restarts
    /// the coroutine on confirm. Callers pass a freshly created enumerator, so a retry runs the
    /// whole method from the start.
    /// </summary>
    void GetErrorConfig(string errorNote, IEnumerator getConfig, WWW www, System.Action errorAction = null)
    {
        Debug.Log("  GetErrorConfig mErrorCount:" + mErrorCount);
        if (mErrorCount >= 1)
        {
            if (www != null)
            {
                Debug.LogError(" url:" + www.url + " www.error:" + www.error);
            }
            ShowBoxMsg(errorNote, () =>
              {
                  ShowLoadingMsg("加载游戏配置信息中", "加载游戏配置信息超时，请检查网络是否已经连接好！");
                  StartCoroutine(getConfig);
              }, false, false, false, false, errorAction);
        }
        else
        {
            StartCoroutine(getConfig);
            mErrorCount++;
        }
    }

    void Update()
    {
        // Hall progress text appears only when the single foreground download is the hall (key 0)
        // and no installer download runs. For example, progress 0.456 shows 45%, and a hint is
        // added while no saved login list exists in PlayerPrefs.
        if (DicDownLoader.Count > 0 && DicDownLoader.Count == 1)
        {
            List<uint> keyList = new List<uint>(DicDownLoader.Keys);
            if (keyList[0] == 0 && UpdateHallWWW == null)
            {
                string downLoadMsg = "正在更新资源中(" + (int)(DicDownLoader[0].www.progress * 100) + "%)";
                if (!PlayerPrefs.HasKey(HallManager.Key_UserNamePWDList))
                {
                    downLoadMsg += "，首次更新可能需要等待一些时间";
                }
                UILbl_DownLoadMsg.text = downLoadMsg;
            }
        }
        if (UpdateHallWWW != null)
        {
            UILbl_DownLoadMsg.text = "正在下载安装包" + (int)(UpdateHallWWW.progress * 100) + "%";
        }
        // The install thread only sets this flag; the coroutine is started here because coroutines
        // must be started from the main thread.
        if (IsDecompressLocalHallResource)
        {
            IsDecompressLocalHallResource = false;
            StartCoroutine(CheckResUpdate(0, "大厅", hallServerVer, null, false));
        }

        if (DownLoadDoneList.Count > 0)
        {
            List<uint> keyList;
            // Snapshot taken under the lock so install threads can keep appending while this loop
            // runs.
            lock (DownLoadDoneList) keyList = new List<uint>(DownLoadDoneList);      //the install threads add to it
            for (int i = 0; i < keyList.Count; i++)
            {
                // Hall package done: hide the download panel and stop treating the hall as needing
                // an update.
                if (keyList[i] == 0)
                {
                    Obj_DownLoadMsg.SetActive(false);
                    IsNeedResUpdate = false;
                }
                // The finished id is looked up among foreground downloads first, then in the
                // background slot; either way the downloader is detached here.
                WWWDownLoad w = null;
                if (DicDownLoader.ContainsKey(keyList[i]))
                {
                    w = DicDownLoader[keyList[i]];
                    DicDownLoader.Remove(keyList[i]);
                }
                else if (WWWDownLoadBackGround != null && WWWDownLoadBackGround.GameID == keyList[i])
                {
                    w = WWWDownLoadBackGround;
                    WWWDownLoadBackGround = null;
                }
                else
                {
                    Debug.LogError("没有找到正在下载的游戏  gameID:" + keyList[i]);
                }
                if (w != null)
                {
                    try
                    {
                        // Writes the server version into version.txt. CheckResUpdate later reads
                        // this file as the local version, and CheckGameIsInstall checks that it
                        // exists. A write failure is only logged, and the id is still queued for
                        // the UI.
                        FileStream fs = new FileStream(w.LocalVerFilePath, FileMode.Create, FileAccess.Write);
                        byte[] b = CommonManager.StringToByteArray(w.ServerVerStr);
                        fs.Write(b, 0, b.Length);
                        fs.Flush();
                        fs.Close();
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError("  ex:" + ex.ToString());
                    }

                    DownLoadGameShowInfoList.Add(keyList[i]);
                    Debug.Log("   LocalVerFilePath:" + w.LocalVerFilePath + "   ServerVerStr:" + w.ServerVerStr);
                }

                lock (DownLoadDoneList) DownLoadDoneList.Remove(keyList[i]);
            }
            // With no foreground downloads left, the next automatic background download is tried.
            if (DicDownLoader.Count <= 0)
            {
                DownLoadGameInBackGround();
            }
        }

        // Ids missing from GameItemInfoList, or not yet done, stay in the dictionary and are
        // checked again next frame.
        if (Instance.DicOtherGameDownLoader.Count > 0)               //其他游戏的下载
        {
            List<uint> keyList = new List<uint>(DicOtherGameDownLoader.Keys);
            for (int i = 0; i < keyList.Count; i++)
            {
                GameItemInfo item = null;
                for (int j = 0; j < HallManager.GameItemInfoList.Count; j++)
                {
                    if (HallManager.GameItemInfoList[j].GameID == keyList[i])
                    {
                        item = HallManager.GameItemInfoList[j];
                        break;
                    }
                }
                if (item != null && DicOtherGameDownLoader.ContainsKey(item.GameID) && DicOtherGameDownLoader[item.GameID].isDone)
                {
                    UIGame.DownLoadDone(item);
                    DownLoadGameShowInfoList.Add(item.GameID);

                    DicOtherGameDownLoader.Remove(item.GameID);
                }
            }
        }
        // Ids queue up until the game UI is active, then are all delivered in one frame.
        if (DownLoadGameShowInfoList.Count > 0 && HallManager.Instance != null && HallManager.Instance.m_HallUIManager != null && HallManager.Instance.m_HallUIManager.UIGameManager.gameObject.activeInHierarchy)
        {
            List<uint> keyList = new List<uint>(DownLoadGameShowInfoList);
            for (int i = 0; i < keyList.Count; i++)
            {
                HallManager.Instance.m_HallUIManager.UIGameManager.DownLoadComplete(keyList[i]);
                DownLoadGameShowInfoList.Remove(keyList[i]);
            }
        }
    }

    /// <summary>
    /// Starts at most one automatic download, and only on Wi-Fi with the background slot empty. It
    /// picks the first candidate that CheckGameIsInstall reports as not installed. CheckResUpdate
    /// then runs in background mode, which skips the confirm box; UpdateRes fills the background
    /// slot.
    /// </summary>
    public void DownLoadGameInBackGround()
    {
        Debug.Log(" 开始自动下载游戏");
        if (WWWDownLoadBackGround == null)
        {
            bool isWifi = false;
            isWifi = JavaManager.Instance.GetWiFiConnect();
            if (isWifi)
            {
                for (int i = 0; i < BackGroundGameList.Count; i++)
                {
                    GameItemInfo info = BackGroundGameList[i];
                    if (!CheckGameIsInstall(info.GameID))
                    {
                        StartCoroutine(CheckResUpdate(info.GameID, info.GameName, info.GameVersion, null, true));
                        break;
                    }
                }
            }
        }
    }

    public void StopBackGroundDownLoad()
    {
        // Only downloads below 90 percent are cancelled; one at 0.9 or more is left to finish and
        // be installed.
        if (WWWDownLoadBackGround != null && WWWDownLoadBackGround.www.progress < 0.9f)
        {
            try
            {
                WWWDownLoadBackGround.www.Dispose();
                WWWDownLoadBackGround.www = null;
                WWWDownLoadBackGround = null;
            }
            catch (Exception ex)
            {
                Debug.LogError("没有wifi的时候停止后台下载报错 ex:" + ex.ToString());
            }
        }
    }

    /// <summary>
    /// Runs the phone config and then the hall web config, waiting for each. Both also call
    /// GetConfigSequential when they finish, so this advances the shared step counter too.
    /// </summary>
    public IEnumerator GetConfig()
    {
        yield return StartCoroutine(GetPhoneConfigData());
        yield return StartCoroutine(GetWebConfig());
    }

    IEnumerator GetPhoneConfigData()
    {
        string configUrl = string.Empty;
        // With AreaID 3 and WBFlag 1 the path contains JieJi_3_1. The random xRand query value
        // makes each request URL distinct, so a cached copy is not reused.
        configUrl = ConfigInfo.CONFIG_URL + "/Phone/JieJi" + GetAreaWBFlagStr() + "/data" + CommonManager.GetTestStr() + "new.xml?xRand=" + CommonManager.GetRandNum();

        Debug.Log("11111   configUrl:" + configUrl);
        WWW www = new WWW(configUrl);
        yield return www;
        if (www.error != null)
        {
            // Fallback to the shared path without the area and flag suffix; only when this also
            // fails is the retry policy applied.
            configUrl = ConfigInfo.CONFIG_URL + "/Phone/JieJi/data" + CommonManager.GetTestStr() + "new.xml?xRand=" + CommonManager.GetRandNum();
            Debug.Log("   configUrl:" + configUrl);
            www = new WWW(configUrl);
            yield return www;
            if (www.error != null)
            {
                GetErrorConfig("读取配置文件出错,请您检查网络是否已经连接好， 是否要重连接！", GetPhoneConfigData(), www);
                yield break;
            }
        }
        // This file is decrypted before parsing; the other XML files here are parsed as plain
        // text.
        string xmlStr = CommonManager.Decrypt(www.text.Trim());
        SecurityParser sp = new SecurityParser();
        sp.LoadXml(xmlStr);
        SecurityElement SE = sp.ToXml();

        // Each known child tag sets ConfigInfo fields, and unknown tags are ignored. Flags are
        // numbers where 1 means true and any other number false, and a non-numeric value throws.
        // Attributes read without a presence check must exist: Attribute returns null for a
        // missing one, and the Trim that follows throws and stops this coroutine before
        // GetConfigSequential.
        foreach (SecurityElement tempItem in SE.Children)
        {
            if (tempItem.Tag.Equals("web"))
            {
                ConfigInfo.WEB_SITE_URL = tempItem.Attribute("url").Trim();
                Debug.Log("@@@@@@@  WEB_SITE_URL:" + ConfigInfo.WEB_SITE_URL);
            }
            else if (tempItem.Tag.Equals("service"))
            {
                ConfigInfo.WEB_SERVICE_URL = tempItem.Attribute("url").Trim();
            }
            else if (tempItem.Tag.Equals("download"))
            {
                ConfigInfo.WEB_DOWNLOAD_URL = tempItem.Attribute("url").Trim();
            }
            else if (tempItem.Tag.Equals("getpass"))
            {
                ConfigInfo.URL_GETPASS = tempItem.Attribute("url").Trim();
            }
            else if (tempItem.Tag.Equals("pay"))
            {
                ConfigInfo.URL_PAY = tempItem.Attribute("url").Trim();
            }
            else if (tempItem.Tag.Equals("duihuan"))
            {
                ConfigInfo.URL_DUIHUAN = tempItem.Attribute("url").Trim();
            }
            else if (tempItem.Tag.Equals("regist"))
            {
                ConfigInfo.IsHunFu = int.Parse(tempItem.Attribute("hunfu").Trim()) == 1;

                ConfigInfo.WindowTitle = tempItem.Attribute("title").Trim();

                // ShareUrl keeps its earlier value when the attribute is missing or empty.
                if (!string.IsNullOrEmpty(tempItem.Attribute("ShareUrl")))
                {
                    ConfigInfo.ShareUrl = tempItem.Attribute("ShareUrl").Trim();
                }

                ConfigInfo.LogoUrl = tempItem.Attribute("logo").Trim();
                Debug.Log("@@@@  AreaID:" + ConfigInfo.AreaID + "  WBFlag:" + ConfigInfo.WBFlag + "  LogoUrl:" + ConfigInfo.LogoUrl + "  IsHunFu:" + ConfigInfo.IsHunFu);
            }
            else if (tempItem.Tag.Equals("config"))
            {
                // logotype, windowtype, websitetype and familytype are required here; every other
                // attribute is optional and leaves its ConfigInfo field unchanged when absent.
                ConfigInfo.IsShowLogo = int.Parse(tempItem.Attribute("logotype").Trim()) == 1;
                ConfigInfo.IsUseWindow = int.Parse(tempItem.Attribute("windowtype").Trim()) == 1;
                ConfigInfo.IsShowWebSite = int.Parse(tempItem.Attribute("websitetype").Trim()) == 1;
                if (tempItem.Attribute("showagency") != null)
                {
                    ConfigInfo.IsShowRegistAgency = int.Parse(tempItem.Attribute("showagency").Trim()) == 1;
                }
                if (tempItem.Attribute("mustagency") != null)
                {
                    ConfigInfo.IsMustRegistAgency = int.Parse(tempItem.Attribute("mustagency").Trim()) == 1;
                }
                if (tempItem.Attribute("showpass") != null)
                {
                    ConfigInfo.IsShowFogotPass = int.Parse(tempItem.Attribute("showpass").Trim()) == 1;
                }
                if (tempItem.Attribute("rememberpass") != null)
                {
                    ConfigInfo.IsShowRememberPass = int.Parse(tempItem.Attribute("rememberpass").Trim()) == 1;
                    Debug.LogWarning(ConfigInfo.IsShowRememberPass);
                }
                ConfigInfo.ShowFamilyType = int.Parse(tempItem.Attribute("familytype").Trim());
                if (tempItem.Attributes["noticetype"] != null)
                {
                    ConfigInfo.IsShowNotice = int.Parse(tempItem.Attribute("noticetype").Trim()) == 1;
                }
                if (tempItem.Attributes["weixinContext"] != null)
                {
                    ConfigInfo.WeixinContext = tempItem.Attribute("weixinContext").Trim();
                }
                if (tempItem.Attributes["qqContext"] != null)
                {
                    ConfigInfo.QQContext = tempItem.Attribute("qqContext").Trim();
                }
                if (tempItem.Attributes["opentransfer"] != null)
                {
                    ConfigInfo.IsOpenTransfer = int.Parse(tempItem.Attribute("opentransfer").Trim()) == 1;
                }
                if (tempItem.Attributes["banktype"] != null)
                {
                    ConfigInfo.IsBank = int.Parse(tempItem.Attribute("banktype").Trim()) == 1;
                }

                Debug.Log("   ShowFamilyType:" + ConfigInfo.ShowFamilyType + "QQContext: " + ConfigInfo.QQContext + "  WeixinContext:" + ConfigInfo.WeixinContext);
                // This replaces the aspect-ratio choice from Awake: IsPad is true only when
                // showpad is 1, and false when it is missing. It decides padver or phonever in the
                // later game and hall version lookups.
                bool isShowPad = false;
                if (tempItem.Attributes["showpad"] != null && int.Parse(tempItem.Attribute("showpad").Trim()) == 1)
                {
                    isShowPad = true;
                }
                ConfigInfo.IsPad = isShowPad;
                if (tempItem.Attributes["appstore"] != null)
                {
                    ConfigInfo.AppstoreTest = tempItem.Attribute("appstore").Trim();
                }
                if (tempItem.Attributes["apppath"] != null)
                {
                    ConfigInfo.IOSAppPath = tempItem.Attribute("apppath").Trim();
                }
                if (tempItem.Attributes["registsex"] != null)
                {
                    ConfigInfo.IsNeedRegistSex = int.Parse(tempItem.Attribute("registsex").Trim()) == 1;
                }

                if (tempItem.Attributes["shownormalregist"] != null)
                {
                    ConfigInfo.IsShowNormalRegist = int.Parse(tempItem.Attribute("shownormalregist").Trim()) == 1;
                }
                if (tempItem.Attributes["showjiandao"] != null)
                {
                    ConfigInfo.IsShowJianDao = int.Parse(tempItem.Attribute("showjiandao").Trim()) == 1;
                }
                if (tempItem.Attributes["showallleitai"] != null)
                {
                    ConfigInfo.IsShowAllLeiTaiList = int.Parse(tempItem.Attribute("showallleitai").Trim()) == 1;
                }
                if (tempItem.Attributes["skintype"] != null)
                {
                    // GetSkinConfig appends to Name_Hall, so it changes the hall's resource folder
                    // and also selects the message box prefab.
                    GetSkinConfig(tempItem.Attribute("skintype").Trim());
                }
                if (tempItem.Attributes["moneyrate"] != null)
                {
                    ConfigInfo.MoneyRate = int.Parse(tempItem.Attribute("moneyrate").Trim());
                }
                Debug.LogError("  IsShowAllLeiTaiList:" + ConfigInfo.IsShowAllLeiTaiList);
            }
            else if (tempItem.Tag.Equals("PayConfig"))
            {
                if (tempItem.Attributes["IsWeiXinpay"] != null)
                {
                    ConfigInfo.IsWeiXinpay = int.Parse(tempItem.Attribute("IsWeiXinpay").Trim()) == 1;
                }
                if (tempItem.Attributes["IsFW"] != null)
                {
                    ConfigInfo.IsFW = int.Parse(tempItem.Attribute("IsFW").Trim()) == 1;
                }
                if (tempItem.Attributes["IsJTPay"] != null)
                {
                    ConfigInfo.IsJTPay = int.Parse(tempItem.Attribute("IsJTPay").Trim()) == 1;
                }
                if (tempItem.Attributes["IsAlipay"] != null)
                {
                    ConfigInfo.IsAlipay = int.Parse(tempItem.Attribute("IsAlipay").Trim()) == 1;
                }
                if (tempItem.Attributes["IsCardpay"] != null)
                {
                    ConfigInfo.IsCardpay = int.Parse(tempItem.Attribute("IsCardpay").Trim()) == 1;
                }
            }
            else if (tempItem.Tag.Equals("login"))
            {
                if (tempItem.Attributes["showQQ"] != null)
                {
                    ConfigInfo.IsShowQQ = int.Parse(tempItem.Attribute("showQQ").Trim()) == 1 ? true : false;
                }
                if (tempItem.Attributes["showWeChat"] != null)
                {
                    ConfigInfo.IsShowWeChat = int.Parse(tempItem.Attribute("showWeChat").Trim()) == 1 ? true : false;
                }
                if (tempItem.Attributes["showYK"] != null)
                {
                    ConfigInfo.IsShowYK = int.Parse(tempItem.Attribute("showYK").Trim()) == 1 ? true : false;
                }
            }
            else if (tempItem.Tag.Equals("bserver"))
            {
                // Each item becomes a ServerAddress appended to BServerAddressList; the list is
                // not cleared first, so a rerun of this step adds the entries again.
                foreach (SecurityElement childItem in tempItem.Children)
                {
                    if (childItem.Tag.Equals("item"))
                    {
                        ServerAddress addressItem = new ServerAddress();
                        string ipAdress = childItem.Attribute("ipAdress").Trim();
                        addressItem.ServerPort = int.Parse(childItem.Attribute("port").Trim());
                        NGUIDebug.Log(" @@@ ipAdress:" + ipAdress + "  port:" + addressItem.ServerPort);
                        // A literal IP is parsed directly and a failed parse leaves the address
                        // null; a host name goes to DNS with up to five attempts.
                        if (CommonManager.IsIPString(ipAdress))
                        {
                            if (!IPAddress.TryParse(ipAdress, out addressItem.ServerIPAddress))
                            {
                                NGUIDebug.Log("转化IP出错");
                                addressItem.ServerIPAddress = null;
                            }
                        }
                        else
                        {
                            int parseNum = 0;
                            ParseHostAddresses(addressItem, ipAdress, ref parseNum);
                        }
                        ConfigInfo.BServerAddressList.Add(addressItem);
                    }
                }
            }
            else if (tempItem.Tag.Equals("HasUserRegist"))
            {
                ConfigInfo.HasUserRegist = int.Parse(tempItem.Attribute("value").Trim()) == 1 ? true : false;
            }
        }
        GetConfigSequential();
    }

    /// <summary>
    /// Fetches the per-area list of game ids and rebuilds GameItemInfoList with bare entries that
    /// carry only GameID. GetAllGameListConfig then fills in the details and is the one that calls
    /// GetConfigSequential, so this coroutine does not advance the step itself.
    /// </summary>
    public IEnumerator GetGameListInfoConfig()
    {
        string endStr = string.Empty;
        endStr = CommonManager.GetTestStr();

        string xmlPath = string.Empty;
        xmlPath = ConfigInfo.WEB_SITE_URL + "/Phone/JieJi" + GetAreaWBFlagStr() + "/jjgamelist" + endStr + ".xml?xRand=" + CommonManager.GetRandNum();

        WWW www = new WWW(xmlPath);
        Debug.Log(" GetGameListInfoConfig   xmlPath:" + xmlPath);
        yield return www;
        bool hasError = false;
        if (www.error != null)
        {
            // Fallback drops the JieJi folder and the area suffix.
            xmlPath = ConfigInfo.WEB_SITE_URL + "/Phone/jjgamelist" + endStr + ".xml?xRand=" + CommonManager.GetRandNum();
            www = new WWW(xmlPath);
            yield return www;
            if (www.error != null)
            {
                Debug.LogError("获取GameList  Xml失败！！ error:" + www.error + "  xmlPath:" + xmlPath);
                GetErrorConfig("获取游戏信息失败, 请您检查网络是否已经连接好，是否要重连接？", GetGameListInfoConfig(), www);
                yield break;
            }
        }

        // The list is cleared only after a successful fetch, so a failed attempt keeps the
        // previous list.
        HallManager.GameItemInfoList.Clear();

        SecurityParser sp = new SecurityParser();
        sp.LoadXml(www.text.Trim());
        SecurityElement SE = sp.ToXml();

        foreach (SecurityElement item in SE.Children)
        {
            if (item.Tag.Equals("item"))
            {
                GameItemInfo gameItem = new GameItemInfo();
                foreach (SecurityElement tempItem in item.Children)
                {
                    switch (tempItem.Tag)
                    {
                        case "gameid":
                            gameItem.GameID = uint.Parse(tempItem.Text);
                            break;
                    }
                }
                HallManager.GameItemInfoList.Add(gameItem);
            }
        }
        StartCoroutine(GetAllGameListConfig());
    }

    /// <summary>
    /// Fetches game names and versions from the download host and swaps each matching bare entry
    /// for a full one; versions for ids missing from the per-area list are ignored. It then
    /// optionally adds separate-app games, starts background downloads and notices, and advances
    /// the config step.
    /// </summary>
    IEnumerator GetAllGameListConfig()
    {
        string endStr = string.Empty;
        endStr = CommonManager.GetTestStr();

        string xmlPath = string.Empty;
        xmlPath = ConfigInfo.WEB_DOWNLOAD_URL + "/Phone/alljjgamelist" + endStr + ".xml?xRand=" + CommonManager.GetRandNum();
        Debug.Log("allgamelist xmlPath: " + xmlPath);
        WWW www = new WWW(xmlPath);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("获取allgamelist  Xml失败！！ error:" + www.error);
            GetErrorConfig("获取游戏版本号列表配置失败, 请您检查网络是否已经连接好，是否要重连接？", GetAllGameListConfig(), www);
            yield break;
        }

        SecurityParser sp = new SecurityParser();
        sp.LoadXml(www.text.Trim());
        SecurityElement SE = sp.ToXml();

        foreach (SecurityElement item in SE.Children)
        {
            if (item.Tag.Equals("item"))
            {
                GameItemInfo gameItem = new GameItemInfo();
                foreach (SecurityElement tempItem in item.Children)
                {
                    switch (tempItem.Tag)
                    {
                        case "gameid":
                            gameItem.GameID = uint.Parse(tempItem.Text);
                            break;
                        case "gamename":
                            gameItem.GameName = tempItem.Text;
                            break;
                        // The version comes from the tag matching the device. An item with padver
                        // 12 and phonever 10 gets 12 on pad and 10 on phone; without the matching
                        // tag GameVersion keeps its default.
                        case "padver":
                            if (ConfigInfo.IsPad)
                            {
                                gameItem.GameVersion = int.Parse(tempItem.Text);
                            }
                            break;
                        case "phonever":
                            if (ConfigInfo.IsPad == false)
                            {
                                gameItem.GameVersion = int.Parse(tempItem.Text);
                            }
                            break;
                    }
                }
                for (int i = 0; i < HallManager.GameItemInfoList.Count; i++)
                {
                    if (HallManager.GameItemInfoList[i].GameID == gameItem.GameID)
                    {
                        // The whole entry is replaced by the new object rather than having fields
                        // copied onto it.
                        HallManager.GameItemInfoList[i] = gameItem;
                        break;
                    }
                }
            }
        }

        // This list is optional: a failed request is only logged and the flow continues.
        xmlPath = ConfigInfo.WEB_SITE_URL + "/Phone/jjothergamelist.xml?xRand=" + UnityEngine.Random.Range(1, 999999);
        www = new WWW(xmlPath);
        Debug.Log("  jjothergamelist xmlPath:" + xmlPath);
        yield return www;
        if (www.error != null)
        {
            NGUIDebug.Log("获取jjothergamelist  Xml失败！！ error:" + www.error);
        }

        else
        {
            sp = new SecurityParser();
            sp.LoadXml(www.text.Trim());
            SE = sp.ToXml();

            foreach (SecurityElement item in SE.Children)
            {
                if (item.Tag.Equals("item"))
                {
                    GameItemInfo gameItem = new GameItemInfo();
                    // Entries marked this way are checked by installed app package in
                    // CheckGameIsInstall rather than by version.txt.
                    gameItem.IsOtherGame = true;
                    foreach (SecurityElement tempItem in item.Children)
                    {
                        switch (tempItem.Tag)
                        {
                            case "gameid":
                                gameItem.GameID = uint.Parse(tempItem.Text);
                                break;
                            case "gamename":
                                gameItem.GameName = tempItem.Text;
                                break;
                            case "gamever":
                                gameItem.GameVersion = int.Parse(tempItem.Text);
                                Debug.Log("  gamever:" + gameItem.GameVersion);
                                break;
                            case "packagename":
                                gameItem.PackageName = tempItem.Text;
                                break;
                            case "actionname":
                                gameItem.ActionName = tempItem.Text;
                                break;
                            case "classname":
                                gameItem.ClassName = tempItem.Text;
                                break;
                            case "url":
                                gameItem.ServiceUrl = tempItem.Text;
                                break;
                        }
                    }
                    HallManager.GameItemInfoList.Add(gameItem);
                }
            }
        }

        // A copy, so removing failed candidates never touches GameItemInfoList itself.
        BackGroundGameList = new List<GameItemInfo>(HallManager.GameItemInfoList);
        DownLoadGameInBackGround();
        // Notices load in parallel, and the config chain advances without waiting for them.
        StartCoroutine(GetNoticeData());
        GetConfigSequential();
    }

    /// <summary>
    /// Compares the local version.txt with serverVer. The hall (id 0) updates without asking. A
    /// game asks the user first unless this is a background download. A game already downloading in
    /// the background is moved to the foreground instead. When versions match, the hall clears
    /// IsNeedResUpdate and a game runs actionEvent.
    /// </summary>
    public IEnumerator CheckResUpdate(uint gameID, string gameName, int serverVer, WWWDownLoad.ActionEvent actionEvent, bool isBackGroundDownLoad = false)
    {
        bool isShowLoading = false;
        // The spinner appears only for a user request that is not already downloading in the
        // background.
        if (gameID != 0 && isBackGroundDownLoad == false)
        {
            if (WWWDownLoadBackGround == null || (WWWDownLoadBackGround != null && WWWDownLoadBackGround.GameID != gameID))
            {
                isShowLoading = true;
                ShowLoadingMsg("正在加载", "加载超时");
            }
        }
        // Built as /Phone/AssetBundle/ + Name_Platform + IOSAppPath + / + folder + /, where the
        // folder is Name_Hall for id 0 and the number itself otherwise, for example 7.
        string relativePath = "/Phone/AssetBundle/" + ConfigInfo.Name_Platform + ConfigInfo.IOSAppPath + "/" + (gameID == 0 ? ConfigInfo.Name_Hall : gameID.ToString()) + "/";
        Debug.Log("CheckResUpdate 1111111");
        // The running WWW keeps going; moving it into DicDownLoader lets Update find it there when
        // its install finishes.
        if (WWWDownLoadBackGround != null && WWWDownLoadBackGround.GameID == gameID)
        {
            if (DicDownLoader.ContainsKey(gameID) == false)
            {
                DicDownLoader.Add(gameID, WWWDownLoadBackGround);
            }
            WWWDownLoadBackGround = null;
            yield break;
        }
        {
            // localVer stays 0 when the file is missing, unreadable or not a number, and 0 is
            // treated as a new install.
            int localVer = 0;
            string localVerFilePath = ConfigInfo.PersistentDataPath + relativePath + "version.txt";
            try
            {
                if (File.Exists(localVerFilePath))
                {
                    string localVerStr = File.ReadAllText(localVerFilePath).Trim();
                    int.TryParse(localVerStr, out localVer);
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("读取本地版本信息出错 ex:" + ex.ToString());
            }
            Debug.Log("CheckResUpdate localVer:" + localVer + "   serverVer:" + serverVer);

            // Any difference triggers an update, not only an older local copy: local 5 against
            // server 4 also updates.
            if (localVer != serverVer)
            {
                if (gameID == 0)
                {
                    StartCoroutine(UpdateRes(gameID, relativePath, localVer, serverVer, localVerFilePath, isBackGroundDownLoad));
                }
                else
                {
                    // The 3-entry limit counts every foreground download, the hall included.
                    if (DicDownLoader.Count >= 3)
                    {
                        Instance.ShowNoteMsg("同时下载的游戏不能超过3个！");
                        yield break;
                    }
                    string msg = string.Empty;
                    if (localVer == 0)
                    {
                        msg = "是否需要下载" + gameName;
                    }
                    else
                    {
                        msg = "是否需要更新" + gameName;
                    }
                    if (isBackGroundDownLoad == false)
                    {
                        if (isShowLoading) { HideLoadingMsg(); }
                        Debug.Log("CheckResUpdate 66666");
                        ShowBoxMsg(msg, () =>
                        {
                            StartCoroutine(UpdateRes(gameID, relativePath, localVer, serverVer, localVerFilePath, isBackGroundDownLoad));
                        }, false);
                    }
                    else
                    {
                        StartCoroutine(UpdateRes(gameID, relativePath, localVer, serverVer, localVerFilePath, isBackGroundDownLoad));
                    }
                }
            }
            else
            {
                // Up to date: the hall clears the update flag, while a game runs the caller's
                // action.
                if (gameID == 0)
                {
                    IsNeedResUpdate = false;
                }
                else if (actionEvent != null)
                {
                    actionEvent();
                }
                if (isShowLoading) { HideLoadingMsg(); }
            }
        }
    }

    /// <summary>
    /// Drops a failed background candidate and tries the next one. It iterates a copy because it
    /// removes from the original, and it stops at the first match.
    /// </summary>
    void RemoveBackGroundGameList(uint gameID)
    {
        List<GameItemInfo> dataList = new List<GameItemInfo>(BackGroundGameList);
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].GameID == gameID)
            {
                if (WWWDownLoadBackGround != null && WWWDownLoadBackGround.GameID == gameID)
                {
                    WWWDownLoadBackGround = null;
                }
                BackGroundGameList.Remove(dataList[i]);
                DownLoadGameInBackGround();
                break;
            }
        }
    }

    /// <summary>
    /// Separate-app games are checked by installed package through JavaManager; other games by
    /// whether version.txt exists under the asset bundle path. gameID is expected to be in
    /// GameItemInfoList.
    /// </summary>
    public bool CheckGameIsInstall(uint gameID)
    {
        GameItemInfo item = null;

        for (int i = 0; i < HallManager.GameItemInfoList.Count; i++)
        {
            if (HallManager.GameItemInfoList[i].GameID == gameID)
            {
                item = HallManager.GameItemInfoList[i];
                break;
            }
        }
        if (item.IsOtherGame)
        {
            bool isInstall = JavaManager.Instance.CheckIsInstallApk(item.PackageName);
            return isInstall;
        }
        return System.IO.File.Exists(CommonManager.AssetBundlePath() + gameID + "/version.txt");
    }

    /// <summary>
    /// Fetches the pad or phone update list and picks the package whose ver equals localVer, or the
    /// full package marked ver "other". The file is downloaded into the download folder and the
    /// downloader registered. The package is then unpacked on a worker thread, and Update finishes
    /// the job on the main thread.
    /// </summary>
    IEnumerator UpdateRes(uint gameID, string relativePath, int localVer, int serverVer, string localVerFilePath, bool isBackGroundDownLoad)
    {
        string updateUrl = string.Empty;
        if (ConfigInfo.IsPad)
        {
            updateUrl = ConfigInfo.WEB_DOWNLOAD_URL + relativePath + "update_version_pad.xml?xRand=" + CommonManager.GetRandNum();
        }
        else
        {
            updateUrl = ConfigInfo.WEB_DOWNLOAD_URL + relativePath + "update_version_phone.xml?xRand=" + CommonManager.GetRandNum();
        }
        WWW www = new WWW(updateUrl);
        yield return www;
        if (www.error != null)
        {
            if (isBackGroundDownLoad == false)
            {
                GetErrorConfig("获取资源更新配置时出错，请您检查网络是否已经连接好，是否要重新下载？", UpdateRes(gameID, relativePath, localVer, serverVer, localVerFilePath, isBackGroundDownLoad), www);
            }
            else
            {
                RemoveBackGroundGameList(gameID);
            }
            Debug.LogError("获取资源更新配置时出错  updateUrl:" + updateUrl + "  error:" + www.error);
            yield break;
        }
        string xmlData = www.text.Trim();

        SecurityParser sp = new SecurityParser();
        sp.LoadXml(xmlData);
        SecurityElement SE = sp.ToXml();
        List<GameVersion> versionList = new List<GameVersion>();
        string fullDownLoadUrl = string.Empty;
        // Example: items ver 3 to a.zip, ver 4 to b.zip and ver other to full.zip. localVer 4
        // picks b.zip, and localVer 0 or 2 matches nothing and falls back to full.zip.
        foreach (SecurityElement item in SE.Children)
        {
            if (item.Tag.Equals("item"))
            {
                string ver = item.Attribute("ver").Trim();
                if (ver.Equals("other") == false)
                {
                    GameVersion versionItem = new GameVersion();
                    versionItem.Version = ver;
                    versionItem.Url = item.Attribute("url").Trim();
                    versionList.Add(versionItem);
                }
                else
                {
                    fullDownLoadUrl = item.Attribute("url").Trim();
                }
            }
        }

        string downLoadUrl = string.Empty;
        for (int i = 0; i < versionList.Count; i++)
        {
            Debug.LogError("  localVer:" + localVer + "  Version:" + versionList[i].Version);
            int version = 0;
            int.TryParse(versionList[i].Version, out version);
            if (version == localVer)
            {
                downLoadUrl = versionList[i].Url;
                break;
            }
        }
        if (string.IsNullOrEmpty(downLoadUrl))
        {
            downLoadUrl = fullDownLoadUrl;
        }

        string downLoadDirectory = CommonManager.AssetBundlePath() + "download/";
        if (Directory.Exists(downLoadDirectory) == false)
        {
            Directory.CreateDirectory(downLoadDirectory);
        }


        // No slash, or a slash only at index 0, makes the value a relative name prefixed with the
        // download host and relativePath, so b.zip becomes WEB_DOWNLOAD_URL + relativePath +
        // b.zip.
        if (downLoadUrl.IndexOf('/') <= 0)
        {
            downLoadUrl = ConfigInfo.WEB_DOWNLOAD_URL + relativePath + downLoadUrl;
        }
        string fileName = downLoadUrl.Substring(downLoadUrl.LastIndexOf('/') + 1);
        string desFileName = downLoadDirectory + fileName;

        // An id already downloading in the foreground is not downloaded twice.
        if (DicDownLoader.ContainsKey(gameID))
        {
            yield break;
        }

        WWW resWWW = new WWW(downLoadUrl);
        WWWDownLoad wwwItem = new WWWDownLoad();
        wwwItem.www = resWWW;
        wwwItem.ServerVerStr = serverVer.ToString();
        wwwItem.LocalVerFilePath = localVerFilePath;
        wwwItem.IsNewInstall = localVer == 0 ? true : false;
        wwwItem.CurrentState = 0;
        wwwItem.GameID = gameID;

        // Background downloads use the single slot, so Update, StopBackGroundDownLoad and the
        // promotion in CheckResUpdate can find them.
        if (isBackGroundDownLoad)
        {
            WWWDownLoadBackGround = wwwItem;
        }
        else
        {
            DicDownLoader.Add(gameID, wwwItem);
        }

        if (gameID == 0)
        {
            Obj_DownLoadMsg.SetActive(true);
        }
        Debug.Log(" 下载资源文件  downLoadUrl:" + downLoadUrl);
        yield return resWWW;
        // On failure the foreground entry is removed and the hall panel hidden. A user download
        // goes through the retry policy; a background one drops its candidate and moves on.
        if (resWWW.error != null)
        {
            if (DicDownLoader.ContainsKey(gameID))
            {
                DicDownLoader.Remove(gameID);
            }
            if (gameID == 0)
            {
                Obj_DownLoadMsg.SetActive(false);
            }
            if (isBackGroundDownLoad == false)
            {
                GetErrorConfig("下载资源文件出错，请您检查网络是否已经连接好，是否要重新下载？", UpdateRes(gameID, relativePath, localVer, serverVer, localVerFilePath, isBackGroundDownLoad), www);
            }
            else
            {
                RemoveBackGroundGameList(gameID);
            }
            yield break;
        }

        HideLoadingMsg();

        // FileMode.Create overwrites a package left over from an earlier attempt.
        using (FileStream fs = new FileStream(desFileName, FileMode.Create, FileAccess.Write))
        {
            fs.Write(resWWW.bytes, 0, resWWW.bytes.Length);
            fs.Flush();
            fs.Close();
        }

        wwwItem.CurrentState = 1;

        // The install directory is set before the thread starts; ThreadInstall reports completion
        // through DownLoadDoneList, which Update reads.
        UpdateInstall.InstallDiretory = CommonManager.AssetBundlePath();
        ThreadInstall threadInstall = new ThreadInstall(desFileName, gameID, this);

        Thread thead = new Thread(threadInstall.Intall);
        thead.Start();
    }

    /// <summary>
    /// AreaID 3 and WBFlag 1 give "_3_1".
    /// </summary>
    string GetAreaWBFlagStr()
    {
        return "_" + ConfigInfo.AreaID + "_" + ConfigInfo.WBFlag;
    }

    /// <summary>
    /// Loads image notices from XML (area path first, then the shared path), then text notices from
    /// the web service as JSON. Both append to HallManager lists. A failed request sets the
    /// matching WWW field to null and loading continues.
    /// </summary>
    public IEnumerator GetNoticeData()
    {
        string dataUrl = ConfigInfo.WEB_SITE_URL + "/Phone/JieJi" + GetAreaWBFlagStr() + "/notice.xml?xRand=" + CommonManager.GetRandNum();
        ImageNoticeWWW = new WWW(dataUrl);
        NGUIDebug.Log(" 获取图片公告的内容  dataUrl:" + dataUrl);
        yield return ImageNoticeWWW;
        if (!string.IsNullOrEmpty(ImageNoticeWWW.error))
        {
            dataUrl = ConfigInfo.WEB_SITE_URL + "/Phone/JieJi/notice.xml?xRand=" + CommonManager.GetRandNum();
            ImageNoticeWWW = new WWW(dataUrl);
            yield return ImageNoticeWWW;
            if (!string.IsNullOrEmpty(ImageNoticeWWW.error))
            {
                ImageNoticeWWW = null;
            }
        }

        // A parse error is logged and nulls the WWW, but notices added before the error stay in
        // the list.
        if (ImageNoticeWWW != null)
        {
            try
            {
                SecurityParser sp = new SecurityParser();
                sp.LoadXml(ImageNoticeWWW.text.Trim());
                SecurityElement SE = sp.ToXml();

                foreach (SecurityElement tempItem in SE.Children)
                {
                    if (tempItem.Tag.Equals("image"))
                    {
                        foreach (SecurityElement item in tempItem.Children)
                        {
                            // id, name, weburl and ver are required; imgurl and phoneimgurl are
                            // optional.
                            ImageNotice notice = new ImageNotice();
                            notice.ID = int.Parse(item.Attribute("id").Trim());
                            notice.Name = item.Attribute("name").Trim();
                            notice.WebUrl = item.Attribute("weburl").Trim();
                            if (item.Attributes["imgurl"] != null)
                            {
                                notice.ImgUrl = item.Attribute("imgurl").Trim();
                            }
                            if (item.Attributes["phoneimgurl"] != null)
                            {
                                notice.PhoneImgUrl = item.Attribute("phoneimgurl").Trim();
                            }
                            notice.Version = int.Parse(item.Attribute("ver").Trim());
                            NGUIDebug.Log("图片公告 ID:" + notice.ID + "  Name:" + notice.Name + " WebUrl:" + notice.WebUrl);
                            HallManager.ImageNoticeList.Add(notice);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                NGUIDebug.Log("  ex:" + ex.ToString());
                ImageNoticeWWW = null;
            }
        }

        // Requests the first page of up to 30 announcements for this area.
        List<Parameter> param = new List<Parameter>();
        param.Add(new Parameter("pageIndex", "1"));
        param.Add(new Parameter("pageSize", "30"));
        param.Add(new Parameter("areaId", ConfigInfo.AreaID.ToString()));
        param.Add(new Parameter("cs", "announce"));

        string webUrl = ConfigInfo.WEB_SERVICE_URL + "/News_List.britetro?" + ParameterUtils.GetParamesQuery(param);

        NGUIDebug.Log("  请求公告的详细内容 webUrl:" + webUrl);

        // Removes every space from the finished URL, parameter values included.
        webUrl = webUrl.Replace(" ", string.Empty);

        WordNoticeWWW = new WWW(webUrl);
        yield return WordNoticeWWW;
        if (!string.IsNullOrEmpty(WordNoticeWWW.error))
        {
            WordNoticeWWW = null;
        }
        else
        {
            string dataStr = WordNoticeWWW.text;
            NGUIDebug.Log("  @@@@@@@@@ dataStr:" + dataStr);
            JsonData jd = JsonMapper.ToObject(dataStr);
            string code = jd["code"].ToString();
            string msg = jd["msg"].ToString();
            // Only code "1000" is treated as success; each data entry supplies ID, Title and
            // PublishDate.
            if (code.Equals("1000"))
            {
                for (int i = 0; i < jd["data"].Count; i++)
                {
                    WordNotice item = new WordNotice();
                    item.ID = int.Parse(jd["data"][i]["ID"].ToString());
                    item.Title = jd["data"][i]["Title"].ToString();
                    item.Date = jd["data"][i]["PublishDate"].ToString();
                    HallManager.WordNoticeList.Add(item);

                }
            }
        }
    }

    /// <summary>
    /// Reads the hall config, which holds the app version list, installer URLs and the hall
    /// resource version. It compares the installed app version, sets IsNeedUpdate and IsMustUpdate,
    /// and shows the update box when needed. It then calls GetConfigSequential without waiting for
    /// the user's answer.
    /// </summary>
    public IEnumerator GetWebConfig()
    {
        string url = string.Empty;
        url = ConfigInfo.WEB_SITE_URL + "/Phone/jjhall" + CommonManager.GetTestStr() + ".xml?xRand=" + UnityEngine.Random.Range(1, 999999);
        WWW getData = new WWW(url);
        Debug.Log("GetWebConfig  url:" + url);
        yield return getData;
        if (!string.IsNullOrEmpty(getData.error))
        {
            GetErrorConfig("获取大厅信息失败，请您检查网络是否已经连接好, 是否要重连接？", GetWebConfig(), getData);
            yield break;
        }
        else
        {
            string xmlData = getData.text.Trim();
            SecurityParser sp = new SecurityParser();
            sp.LoadXml(xmlData);
            SecurityElement SE = sp.ToXml();
            string androidUrl = string.Empty;
            string iphoneUrl = string.Empty;
            List<Version> versionList = new List<Version>();

            foreach (SecurityElement tempItem in SE.Children)
            {
                if (tempItem.Tag.Equals("verItem"))
                {
                    foreach (SecurityElement item in tempItem.Children)
                    {
                        // TryParse leaves 0 for a bad value, so a bad num is never newer and a bad
                        // update is not mandatory.
                        int versionNum = 0;
                        int update = 0;
                        int.TryParse(item.Attribute("num").Trim(), out versionNum);
                        int.TryParse(item.Attribute("update").Trim(), out update);
                        Version versionItem = new Version();
                        versionItem.Num = versionNum;
                        versionItem.Update = update == 1 ? true : false;
                        versionList.Add(versionItem);
                    }
                }
                else if (tempItem.Tag.Equals("androidUrl"))
                {
                    androidUrl = tempItem.Text;
                    Debug.Log("  androidUrl:" + androidUrl);
                }
                else if (tempItem.Tag.Equals("iphoneUrl"))
                {
                    iphoneUrl = tempItem.Text;
                    Debug.Log("  iphoneUrl:" + iphoneUrl);
                }
                else if (tempItem.Tag.Equals("padver"))
                {
                    if (ConfigInfo.IsPad)
                    {
                        hallServerVer = int.Parse(tempItem.Text.Trim());
                    }
                    Debug.LogError("padver  hallServerVer" + hallServerVer);
                }
                else if (tempItem.Tag.Equals("phonever"))
                {
                    if (ConfigInfo.IsPad == false)
                    {
                        hallServerVer = int.Parse(tempItem.Text.Trim());
                    }
                    Debug.LogError("phonever  hallServerVer" + hallServerVer);
                }
            }

            string downloadUrl = string.Empty;

            int currentVersion = 0;
            // Only androidUrl builds the installer URL. A "$" is replaced by the area suffix, so
            // dir/jjhall$.apk becomes dir/jjhall_3_1.apk. Without "$" the file name after the last
            // slash becomes jjhall_3_1.apk.
            downloadUrl = androidUrl;
            if (downloadUrl.Contains("$"))
            {
                downloadUrl = downloadUrl.Replace("$", GetAreaWBFlagStr());
            }
            else
            {
                downloadUrl = downloadUrl.Substring(0, downloadUrl.LastIndexOf('/') + 1) + "jjhall" + GetAreaWBFlagStr() + ".apk";
            }

            // Expects "code|name" for this package. currentVersion is set only when there are
            // exactly two parts and the first is numeric; otherwise it is 0, and any listed
            // version counts as newer.
            string[] versionInfos = JavaManager.Instance.GetVersionInfo(JavaManager.Instance.GetMyPackagerName()).Split('|');
            currentVersion = 0;
            if (versionInfos.Length == 2 && int.TryParse(versionInfos[0], out currentVersion))
            {

            }


            // Any listed version above the current one needs an update, and one flagged update=1
            // makes it mandatory. A gap of 5 or more to the highest is also mandatory. With
            // current 10, entries 11 and 12 both unflagged only need an update; an entry 15 makes
            // it mandatory, since 15 - 10 = 5.
            IsMustUpdate = false;
            int maxVersion = 0;
            for (int i = 0; i < versionList.Count; i++)
            {
                if (versionList[i].Num > maxVersion)
                {
                    maxVersion = versionList[i].Num;
                }
                if (versionList[i].Num > currentVersion)
                {
                    IsNeedUpdate = true;
                    if (versionList[i].Update == true)
                    {
                        IsMustUpdate = true;
                    }
                }
            }
            if (maxVersion - currentVersion >= 5)
            {
                IsMustUpdate = true;
            }
            Debug.Log(" @@@@@@   downloadUrl:" + downloadUrl + "    IsNeedUpdate:" + IsNeedUpdate + "   IsMustUpdate:" + IsMustUpdate + "  currentVersion:" + currentVersion + "   maxVersion:" + maxVersion);
            if (IsNeedUpdate)
            {
                // The update text comes from the highest version's note file; a generic message is
                // used if that request fails.
                url = ConfigInfo.WEB_SITE_URL + "/Phone/JieJi/Version/" + maxVersion + ".txt";
                getData = new WWW(url);
                yield return getData;
                string updateNote = string.Empty;
                if (!string.IsNullOrEmpty(getData.error))
                {
                    updateNote = "有版本更新，请您下载最新的版本！";
                }
                else
                {
                    updateNote = getData.text.Trim();
                }
                // IsMustUpdate is passed as isOnlyConfirm, so a mandatory update shows only a
                // confirm button.
                ShowBoxMsg(updateNote, () =>
                {
                    StartCoroutine(DownLoadHall(downloadUrl));
                }, IsMustUpdate);
            }
        }
        GetConfigSequential();
    }

    /// <summary>
    /// Downloads the installer into persistentDataPath, deleting any earlier copy, writes it and
    /// asks JavaManager to install it. Update shows progress while UpdateHallWWW is set. A failed
    /// download goes through the retry policy.
    /// </summary>
    IEnumerator DownLoadHall(string url)
    {
        string fileName = url.Substring(url.LastIndexOf('/') + 1);
        string desFile = Application.persistentDataPath + "/" + fileName;
        if (File.Exists(desFile))
        {
            File.Delete(desFile);
        }

        Obj_DownLoadMsg.SetActive(true);

        if (url != null)
        {
            UpdateHallWWW = new WWW(url);
            Debug.Log("下载大厅  url:" + url);
            yield return UpdateHallWWW;
            if (UpdateHallWWW.error != null)
            {
                GetErrorConfig("下载安装包出错，请您检查网络是否已经连接好，是否要重新下载？", DownLoadHall(url), UpdateHallWWW, () =>
                  {
                      UpdateHallWWW = null;
                      Obj_DownLoadMsg.SetActive(false);
                  });
                yield break;
            }
            try
            {
                FileStream fs = new FileStream(desFile, FileMode.Create, FileAccess.Write);
                fs.Write(UpdateHallWWW.bytes, 0, UpdateHallWWW.bytes.Length);
                fs.Flush();
                fs.Close();
                JavaManager.Instance.InstallApk(JavaManager.Instance.GetMyPackagerName(), desFile);
            }
            catch (Exception ex)
            {
                Debug.Log(" ex:" + ex.ToString());
                Instance.ShowNoteMsg("安装更新错误！");
                yield break;
            }
        }
        // Cleared after the install call returns, which hides the progress text in Update.
        UpdateHallWWW = null;
        Obj_DownLoadMsg.SetActive(false);
    }


    /// <summary>
    /// Resolves a host name and keeps its first address, retrying by recursion. parseNum counts
    /// failures, including an empty result, and stops once it exceeds 4: five attempts in all. The
    /// spinner is then hidden, a note shown and ServerIPAddress left unset.
    /// </summary>
    void ParseHostAddresses(ServerAddress addressItem, string ipAdress, ref int parseNum)
    {
        IPAddress[] ipAdressArray = null;
        try
        {
            ipAdressArray = Dns.GetHostAddresses(ipAdress);
            addressItem.ServerIPAddress = ipAdressArray[0];
        }
        catch (Exception ex)
        {
            NGUIDebug.Log(" 解析IP出错 ex:" + ex.ToString());
            parseNum++;
            if (parseNum > 4)
            {
                HideLoadingMsg();
                ShowNoteMsg("网络连接错误，请您重新连接！");
                return;
            }
            ParseHostAddresses(addressItem, ipAdress, ref parseNum);
        }
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    public IEnumerator PlayBGMusic(float bgVolume)
    {
        // Volume is 0 when music is off. BGMusic 1 or 2 picks that clip, and any other value picks
        // BGM3. The bundle is loaded only when the current clip is missing or differently named.
        // Unload(false) frees the bundle but keeps the loaded clip, which then loops and starts if
        // not already playing.
        NGUIDebug.Log("播放背景音乐");
        AudioSource asc = Audio_BG;
        if (GameSet.IsBGMusicOff == false)
        {
            asc.volume = bgVolume;
        }
        else
        {
            asc.volume = 0;
        }
        string audioClipName;
        if (GameSet.BGMusic == 1)
        {
            audioClipName = "BGM1";
        }
        else if (GameSet.BGMusic == 2)
        {
            audioClipName = "BGM2";
        }
        else
        {
            audioClipName = "BGM3";
        }
        bool isNeedUnload = false;
        if (asc.clip == null || string.IsNullOrEmpty(asc.clip.name) || asc.clip.name.Equals(audioClipName) == false)
        {
            if (asc.clip != null && asc.clip.name.Equals(audioClipName) == false)
            {
                isNeedUnload = true;
            }
            string url = CommonManager.GetAssetBundleFilePath(0, true, "/Audio/BG/" + audioClipName + ".u3d");

            Debug.LogWarning("url:" + url);
            WWW assets = new WWW(url);
            yield return assets;
            asc.clip = assets.assetBundle.mainAsset as AudioClip;
            assets.assetBundle.Unload(false);
        }
        asc.loop = true;
        {
            if (asc.isPlaying == false)
            {
                asc.Play();
            }
        }
    }


    /// <summary>
    /// Only one timeout is pending at a time: an earlier one is cancelled before this one is
    /// scheduled for timeOut seconds. isShow false arms the timeout and its message without showing
    /// the spinner. HideLoadingMsg and ShowBoxMsg cancel it.
    /// </summary>
    public void ShowLoadingMsg(string tishiMsg, string outTimeMst, float timeOut, System.Action timeOutEvent = null, bool isShow = true)
    {
        if (IsInvoking("OnLoadingOutTimeEvent"))
        {
            CancelInvoke("OnLoadingOutTimeEvent");
        }
        if (isShow)
        {
            Obj_LoadingMsg.SetActive(true);
            Obj_LoadingMsg.transform.FindChild("Lbl_Msg").GetComponent<UILabel>().text = tishiMsg;
        }
        OnLoadingTimeOutEvent = timeOutEvent;
        LoadingOutTimeMsg = outTimeMst;
        Invoke("OnLoadingOutTimeEvent", timeOut);
    }

    public void ShowLoadingMsg(string tishiMsg, string outTimeMst)
    {
        // Default timeout of 15 seconds with no callback.
        ShowLoadingMsg(tishiMsg, outTimeMst, 15, null);
    }

    void OnLoadingOutTimeEvent()
    {
        // ShowNoteMsg also hides the spinner and any box before the callback runs.
        ShowNoteMsg(LoadingOutTimeMsg);

        Obj_LoadingMsg.SetActive(false);

        if (OnLoadingTimeOutEvent != null)
        {
            OnLoadingTimeOutEvent();
        }
        OnLoadingTimeOutEvent = null;
    }

    public void HideLoadingMsg()
    {
        if (IsInvoking("OnLoadingOutTimeEvent"))
        {
            CancelInvoke("OnLoadingOutTimeEvent");
        }
        Obj_LoadingMsg.SetActive(false);
    }

    /// <summary>
    /// The note hides after 2 seconds; a new note restarts that timer.
    /// </summary>
    public void ShowNoteMsg(string msg)
    {
        HideLoadingMsg();
        HideBoxMsg();
        Obj_NoteMsg.SetActive(true);
        Obj_NoteMsg.transform.FindChild("Lbl_Msg").GetComponent<UILabel>().text = msg;
        if (IsInvoking("HideNoteMsg"))
        {
            CancelInvoke("HideNoteMsg");
        }
        Invoke("HideNoteMsg", 2);
    }

    void HideNoteMsg()
    {
        Obj_NoteMsg.SetActive(false);
    }

    public void HideBoxMsg()
    {
        // Destroys one UIShowBox found in the scene. Unity's == then reports the destroyed
        // Obj_BoxMsg as null, so the next CreateShowBox builds a new instance.
        UIShowBox uishow = FindObjectOfType(typeof(UIShowBox)) as UIShowBox;
        if (uishow != null)
        {
            DestroyGameObject(uishow.gameObject);
        }
    }
    /// <summary>
    /// 弹小窗口   msg:消息  confirmEvent确认的事件  isOnlyConfirm是否只有确定按钮
    /// </summary>
    public void ShowBoxMsg(string msg, NGUIButtonEvent.ButtonEvent confirmEvent, bool isOnlyConfirm = false, bool isCopyBtn = false, bool isOtherMsg = false, bool isRotate = false, System.Action cancelActionEvent = null)
    {
        if (IsInvoking("OnLoadingOutTimeEvent"))
        {
            CancelInvoke("OnLoadingOutTimeEvent");
        }
        {
            HideNoteMsg();
            HideLoadingMsg();
            CreateShowBox(msg, confirmEvent, isOnlyConfirm, isCopyBtn, isOtherMsg, isRotate);
        }
    }

    void CreateShowBox(string msg, NGUIButtonEvent.ButtonEvent confirmEvent, bool isOnlyConfirm, bool isCopyBtn = false, bool isOtherMsg = false, bool isRotate = false, System.Action cancelActionEvent = null)
    {
        // Skin 0 loads prefab ShowMsgBox and skin 2 loads ShowMsgBox2. isOtherMsg forces a new
        // instance, and Obj_BoxMsg then points to the newest one.
        if (Obj_BoxMsg == null || isOtherMsg)
        {
            string skinType = string.Empty;
            if (ConfigInfo.CurSkinType != 0)
            {
                skinType = ConfigInfo.CurSkinType.ToString();
            }

            Debug.Log("msg id is " + skinType);
            GameObject bmPrefab = Resources.Load("Prefab/NGUI/ShowMsgBox" + skinType) as GameObject;
            Obj_BoxMsg = Instantiate(bmPrefab) as GameObject;
            Obj_BoxMsg.transform.parent = Parent_SystemBox;
            Obj_BoxMsg.transform.localPosition = Vector3.zero;
            Obj_BoxMsg.transform.localScale = Vector3.one;
        }
        Obj_BoxMsg.GetComponent<UIShowBox>().ShowBoxMsg(msg, confirmEvent, isOnlyConfirm, isCopyBtn, isRotate);
        UIPanel panel = Obj_BoxMsg.GetComponent<UIPanel>();
        if (panel)
        {
            panel.depth = _topDepth + 10;
        }
    }

    public void UpdateLoadingDepth(int depth)
    {
        UIPanel panel = gameObject.GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.depth = depth;
        }
    }

    // 删除游戏物体
    public void DestroyGameObject(GameObject destroyGO)
    {
        if (destroyGO == null)
        {
            return;
        }
        Destroy(destroyGO);
        // Each destroy is followed by unloading assets no longer referenced.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// "0" adds nothing; "2" appends "2" to Name_Hall and sets CurSkinType 2. The name is changed
    /// before int.Parse, so a non-numeric value still changes it and then throws.
    /// </summary>
    void GetSkinConfig(string value)
    {
        Debug.Log("skin type value is :" + value);
        string skinStr = value.Equals("0") ? string.Empty : value;
        ConfigInfo.Name_Hall += skinStr;
        ConfigInfo.CurSkinType = int.Parse(value);
    }

    /// <summary>
    /// One entry of the hall config's version list: an app version number and whether reaching it
    /// is mandatory.
    /// </summary>
    class Version
    {
        public int Num;
        public bool Update;
    }

    /// <summary>
    /// Carries the install arguments onto a worker thread. Completion is reported whether or not
    /// Install threw. It goes either to DownLoadDoneList under its lock or to the outer
    /// IsDecompressLocalHallResource flag, both read by Update on the main thread.
    /// </summary>
    internal class ThreadInstall
    {
        string FilePath;
        uint GameID;
        Loading LoadingManager;
        /// <summary>
        /// Chosen in the constructor; it selects which of the two completion reports Intall makes.
        /// </summary>
        bool IsDecompressLocalHallResource;
        public ThreadInstall(string filePath, uint gameID, Loading loadingManager, bool isDecompressLocalHallResource = false)
        {
            FilePath = filePath;
            GameID = gameID;
            LoadingManager = loadingManager;
            IsDecompressLocalHallResource = isDecompressLocalHallResource;
        }
        public void Intall()
        {
            try
            {
                UpdateInstall install = new UpdateInstall(FilePath);
                install.Install();
            }
            catch (Exception ex)
            {
                Debug.LogError("安装出错！ ex:" + ex.ToString());
            }
            if (!IsDecompressLocalHallResource)
            {
                lock (LoadingManager.DownLoadDoneList) LoadingManager.DownLoadDoneList.Add(GameID);
            }
            else
            {
                LoadingManager.IsDecompressLocalHallResource = true;
            }
        }
    }
}
