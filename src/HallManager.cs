/*
 * Runs the game hall's front end. On wake it reads saved login flags, starts the B server
 * connection, and loads the login prefab and the logo. After that it reacts to server replies,
 * which HandleData routes by main message ID. A successful logon fills the shared user info,
 * builds the hall UI from an asset bundle, saves the account list, starts the Z heartbeat and
 * schedules a version check; OnRequestServerInfo then asks for room lists, level tables, VIP data
 * and lottery info. Most state sits in static fields that other classes read directly, and Init
 * resets much of it when OnLoadLoginScene logs out and reloads the login group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;
using System.Linq;
using LitJson;

/// <summary>
/// Scene component that receives network messages through its HandleData override of CommonBase;
/// other code reaches it through the lazily resolved static Instance property.
/// </summary>
public class HallManager : CommonBase
{

    public static UnReadEmailNotify EmaiNotify;
    /// <summary>
    /// Holds the latest VIP refresh reply. The gold and diamond gift-pack handlers later set its
    /// spree status fields to 1 after a successful claim.
    /// </summary>
    public static MSG_S_REFRASH_VIP_INFO_RSP RefrashVIPInfo;
    public static MSG_MONEY_TRANS_CONFIG MONEY_TRANS_CONFIG;
    /// <summary>
    /// Reset to 0 by Init on logout.
    /// </summary>
    public static uint CurrentGameID = 0;
    public static int RegisterPrevious = 0;

    /// <summary>
    /// NonSerialized keeps Unity from storing an inspector value; the reference is assigned at
    /// runtime when CreateLoginGroup instantiates the login prefab.
    /// </summary>
    [System.NonSerialized]
    public UIHallLogin m_UIHallLogin;
    /// <summary>
    /// Stays null until the first logon succeeds and CreateHallUIManager loads the hall bundle;
    /// Update, StartMaqMsg and FlashUserInfo all check it before use.
    /// </summary>
    [System.NonSerialized]
    public HallUIManager m_HallUIManager;//大厅UI管理对象

    /// <summary>
    /// Logout destroys every child of this transform, and CreateHall_Cut parents its panel here, so
    /// anything placed under it is removed on logout.
    /// </summary>
    public Transform Parent_SecondUI;//大厅二级界面父物体
    public Transform Parent_HallUI;//大厅 Login 和 Hall 界面父物体
    public Transform Parent_Root;//大厅 Login 和 Hall 界面父物体
    /// <summary>
    /// UITexture_Logo is filled by GetLogoTexture only when it is assigned and
    /// ConfigInfo.IsShowLogo is set.
    /// </summary>
    public GameObject Obj_HallUI_Camera;
    public UITexture UITexture_Logo;
    /// <summary>
    /// Cache for the Instance property, filled on first access by a scene search.
    /// </summary>
    private static HallManager myInstance;//HallManager实例

    /// <summary>
    /// Loaded from PlayerPrefs in Awake and overwritten in CreateHallUIManager from whichever
    /// remember-password toggle matches Login_Way.
    /// </summary>
    public static bool IsRememberPass = false;
    /// <summary>
    /// LoginName and Password are read by Handle_MDM_CONNECT to log in once the Z server connects,
    /// and by CreateHallUIManager to write the saved account list.
    /// </summary>
    public static string LoginName;
    public static string Password;
    private static NGUIButtonEvent.ButtonEvent ail;
    private static NGUIButtonEvent.ButtonEvent aim;
    /// <summary>
    /// Room lists keyed by game ID. An entry must exist before a room list reply arrives, because
    /// Handle_MDM_GP_LIST indexes the dictionary directly; RequestRoomListByGameID creates it.
    /// </summary>
    public static Dictionary<uint, List<RoomInfo>> DicGameRoomList = new Dictionary<uint, List<RoomInfo>>();
    /// <summary>
    /// Iterated by OnRequestServerInfo to request one room list per game; Init does not reset it.
    /// </summary>
    public static List<GameItemInfo> GameItemInfoList = new List<GameItemInfo>();
    /// <summary>
    /// The level tables below are appended to by Handle_MDM_GR_LEVEL. Init replaces them with empty
    /// lists, so a fresh logon starts from zero.
    /// </summary>
    public static List<MSG_LEVEL_ITEM> LevelItemList = new List<MSG_LEVEL_ITEM>();
    public static List<MSG_LEVEL_REWARDITEM> LevelRewardItemList = new List<MSG_LEVEL_REWARDITEM>();
    public static List<MSG_LEVEL_RELATE_GRADE_ITEM> LevelGradeItemList = new List<MSG_LEVEL_RELATE_GRADE_ITEM>();
    /// <summary>
    /// Init resets HasConnectBServer but leaves HasConnectBServerSuccess as it is; the latter is
    /// set by ConnectBServerSuccess and read by CheckIsLoginBServer.
    /// </summary>
    public static bool HasConnectBServer = false;
    public static bool HasConnectBServerSuccess = false;
    /// <summary>
    /// Both VIP lists are replaced wholesale by each matching reply in Handle_MDM_GR_VIP rather
    /// than appended to.
    /// </summary>
    public static List<PRIVILEGE_ITERM> PrivilegeItemList = new List<PRIVILEGE_ITERM>();//vip特权列表
    public static List<VIPVirtualPeople> VIPVirtualPeopleList = new List<VIPVirtualPeople>();//vip虚拟人数列表
    /// <summary>
    /// 保存排行版用户信息
    /// </summary>
    public static int MaxRankNum = 10;
    /// <summary>
    /// Sized from MaxRankNum when the class is initialised, giving 10 slots. Changing MaxRankNum
    /// afterwards does not resize this array.
    /// </summary>
    public static MSG_GR_RS_RANKING[] RankInfoArrays = new MSG_GR_RS_RANKING[MaxRankNum];
    public static List<ImageNotice> ImageNoticeList = new List<ImageNotice>();
    public static List<WordNotice> WordNoticeList = new List<WordNotice>();
    public static List<MSG_MAQ_MSG> MaqMsgList = new List<MSG_MAQ_MSG>();
    /// <summary>
    /// Ten NGUI inline colour tags in [rrggbb] form, so valid indexes are 0 to 9.
    /// </summary>
    public static string[] MaqColors = new string[] { "[ffffff]", "[00ff00]", "[b4dc82]", "[ffff00]", "[408080]", "[ff0000]", "[c0c0c0]", "[800000]", "[b4dc82]", "[ff0000]" };

    /// <summary>
    /// 缓存在手机中的用户名、密码的Key
    /// </summary>
    public static readonly string Key_LoginName = "key_loginname";
    /// <summary>
    /// The account and phone list keys hold strings that CreateHallUIManager writes in the form
    /// name&amp;pass|name&amp;pass, with no separator after the last pair.
    /// </summary>
    public static readonly string Key_Password = "key_password";
    public static readonly string Key_RememberPass = "key_rememberpass";
    public static readonly string Key_AutoLogin = "key_autologin";
    public static readonly string Key_UserNamePWDList = "key_usernamepwdlist";//账号登录 Name_Pass
    public static readonly string Key_PhonePWDList = "key_phonepwdlist";      //手机登录 Name_Pass
    /// <summary>
    /// Read from PlayerPrefs in Awake, where a stored 1 means true and any other value, including a
    /// missing key, means false.
    /// </summary>
    public static bool IsAutoLogin = false;
    /// <summary>
    /// Selects the currency name GetMoneyTypeName puts into the prop purchase failure message; Init
    /// resets it to GuangRoomMoney.
    /// </summary>
    public static int MoneyType = (int)MoneyTypeEnum.GuangRoomMoney;

    /// <summary>
    /// In-memory copies of the saved account lists. CreateHallUIManager removes and re-adds the
    /// current name so the stored string always ends with the latest account.
    /// </summary>
    public static Dictionary<string, string> DicUserNamePwd = new Dictionary<string, string>();
    public static Dictionary<string, string> DicPhonePwd = new Dictionary<string, string>();
    /// <summary>
    /// IsAccountLogin treats both 1 and 2 as true, and CreateHallUIManager chooses the remember
    /// toggle and the saved list by this value; 0 matches neither.
    /// </summary>
    public static int Login_Way = 0;   //1 账号登录   2 手机登录

    /// <summary>
    /// Runs once when the component wakes. The B server connection starts right away, while the
    /// login prefab and the logo load in two separate coroutines that proceed in parallel.
    /// </summary>
    void Awake()
    {
        // Flags are stored as ints, so only a stored 1 turns them on.
        IsAutoLogin = CommonManager.GetIntPlayerPrefs(Key_AutoLogin) == 1;
        IsRememberPass = CommonManager.GetIntPlayerPrefs(Key_RememberPass) == 1;
        ConnectBServer();
        // Passing null means no callback runs after the login bundle download; only logout passes
        // DestroyHallUI.
        StartCoroutine(CreateLoginGroup(null));
        StartCoroutine(GetLogoTexture());
        if (ConfigInfo.IsFW)
        {
            // The FW config requester lives on a new, unnamed GameObject, and the request is then
            // made through FWConfigRequest.Instance.
            GameObject request = new GameObject();
            request.AddComponent<FWConfigRequest>();
            FWConfigRequest.Instance.RequestFwConfig();
        }
    }

    /// <summary>
    /// Assigns new collection instances rather than clearing the old ones, so code that kept a
    /// reference to an old list keeps its old contents. Notice lists, GameItemInfoList,
    /// RankInfoArrays, the saved login dictionaries and HasConnectBServerSuccess are not touched.
    /// </summary>
    public void Init()
    {
        DicGameRoomList = new Dictionary<uint, List<RoomInfo>>();
        LevelItemList = new List<MSG_LEVEL_ITEM>();
        LevelRewardItemList = new List<MSG_LEVEL_REWARDITEM>();
        LevelGradeItemList = new List<MSG_LEVEL_RELATE_GRADE_ITEM>();
        HasConnectBServer = false;
        PrivilegeItemList = new List<PRIVILEGE_ITERM>();
        VIPVirtualPeopleList = new List<VIPVirtualPeople>();
        MaqMsgList = new List<MSG_MAQ_MSG>();
        CurrentGameID = 0;
        RegisterPrevious = 0;
        HallManager.MoneyType = (int)MoneyTypeEnum.GuangRoomMoney;
    }

    /// <summary>
    /// 登出
    /// </summary>
    /// <returns></returns>
    public IEnumerator OnLoadLoginScene()
    {
        // Logout sequence. It closes the Z, W and family sockets if they are open, removes the
        // ShiTou room, cancels a pending version check, resets shared state, and tears down
        // secondary panels. It then reloads the login group, and the old hall UI is destroyed only
        // when that download completes.
        Loading.Instance.ShowLoadingMsg("正在操作，请稍等", "操作超时！");
        if (NetZServer.Instance.ZServerSocket.IsConnect)
        {
            NetZServer.Instance.ZServerSocket.CloseSocket(true);
        }
        if (NetWServer.Instance.WServerSocket.IsConnect)
        {
            NetWServer.Instance.WServerSocket.CloseSocket(true);
        }
        if (FamilyServer.Instance.FServerSocket.IsConnect)
        {
            FamilyServer.Instance.FServerSocket.CloseSocket(true);
        }
        if (UIRoom_ShiTou.Instance != null)
        {
            Destroy(UIRoom_ShiTou.Instance.gameObject);
            UIRoom_ShiTou.Instance = null;
        }

        // A logon schedules InvokeCheckVersion 30 seconds ahead. Cancelling it here keeps a check
        // from the previous session from firing on the login screen and possibly quitting the app.
        if (IsInvoking("InvokeCheckVersion"))
        {
            Debug.Log("  取消版本验证 InvokeCheckVersion");
            CancelInvoke("InvokeCheckVersion");
        }
        Init();
        // Destroy is deferred to the end of the frame, so childCount stays fixed during this loop
        // and indexing by i reaches every child.
        for (int i = 0; i < Parent_SecondUI.childCount; i++)
        {
            Destroy(Parent_SecondUI.GetChild(i).gameObject);
        }

        UIExit uiExit = FindObjectOfType(typeof(UIExit)) as UIExit;
        if (uiExit != null)
        {
            Loading.Instance.DestroyGameObject(uiExit.gameObject);
        }

        UIHallCJ uiHCJ = FindObjectOfType(typeof(UIHallCJ)) as UIHallCJ;
        if (uiHCJ)
        {
            uiHCJ.OnCJClose();
        }

        if (NetWServer.Instance != null)
        {
            NetWServer.Instance.DeskStationList.Clear();
        }

        // Waiting on the nested coroutine keeps this coroutine alive until the login prefab is
        // loaded. DestroyHallUI runs as soon as the download ends, whether or not it failed.
        yield return StartCoroutine(CreateLoginGroup((new HallManager.ActionEvent(DestroyHallUI))));

    }

    /// <summary>
    /// Callback type used by CreateLoginGroup to run work after the login bundle download.
    /// </summary>
    public delegate void ActionEvent();
    /// <summary>
    /// Clears the hall's sub-UI before destroying its root, then hides the loading and box messages
    /// shown during logout. Unity's overloaded null check makes the destroyed m_HallUIManager test
    /// as null later, so the next logon reloads the hall bundle.
    /// </summary>
    private void DestroyHallUI()
    {
        if (m_HallUIManager != null)
        {
            m_HallUIManager.ClearSubUI();
            Destroy(m_HallUIManager.gameObject);
        }
        Loading.Instance.HideBoxMsg();
        Loading.Instance.HideLoadingMsg();
    }

    /// <summary>
    /// Picks the logo URL. A value containing "http:" or "https:" is used as is; any other value is
    /// appended to CommonManager.WebAssetbundlePath(), so "logo.png" becomes that path followed by
    /// "logo.png".
    /// </summary>
    IEnumerator GetLogoTexture()
    {
        string logoUrl = string.Empty;

        if (ConfigInfo.LogoUrl.Contains("http:") || ConfigInfo.LogoUrl.Contains("https:"))
        {
            logoUrl = ConfigInfo.LogoUrl;
        }
        else
        { 
            logoUrl = CommonManager.WebAssetbundlePath() + ConfigInfo.LogoUrl;
        }
        // With no logo texture or IsShowLogo off, nothing is loaded, although the URL above is
        // still built.
        if (UITexture_Logo != null && ConfigInfo.IsShowLogo)
        { 

            NGUIDebug.Log(" 获取动态的LogoUrl:" + ConfigInfo.LogoUrl);

            // A name containing ".jpg" is handled as an asset bundle, looked up and downloaded by
            // the raw ConfigInfo.LogoUrl with LogoVersion. Any other name is fetched as a plain
            // image through WWW from the built URL.
            if(ConfigInfo.LogoUrl.Contains(".jpg"))
            { 
                AssetBundle bundle = AssetBundleManager.GetAssetBundle(ConfigInfo.LogoUrl);
                if (bundle == null)
                {
                    // The bundle is fetched only when AssetBundleManager has no cached copy, and
                    // it is looked up again after the download.
                    yield return StartCoroutine(AssetBundleManager.DownloadAssetBundle(ConfigInfo.LogoUrl, ConfigInfo.LogoVersion));
 
                    bundle = AssetBundleManager.GetAssetBundle(ConfigInfo.LogoUrl);
                }

                if (bundle != null)
                {
                    UITexture_Logo.mainTexture = bundle.mainAsset as Texture;//贴图
                    UITexture_Logo.MakePixelPerfect();
                    // Unload(false) frees the bundle data but keeps the texture already assigned
                    // to the UITexture.
                    bundle.Unload(false);//释放内存
                }
            }
            else
            { 
                WWW www = new WWW(logoUrl);

                yield return www;
                // On a download error the coroutine stops and the logo keeps whatever texture it
                // already had.
                if (www.error != null)
                {
                    NGUIDebug.Log("  获取动态的logo出错 error:" + www.error);
                    yield break;
                }
                UITexture_Logo.mainTexture = www.texture;
                UITexture_Logo.MakePixelPerfect();
            } 
        }


        NGUIDebug.Log("@@@@@@@@@@@@     GameLogoUrl:" + ConfigInfo.GameLogoUrl);


    }

    /// <summary>
    /// Escape acts as a back key. On the login screen (no hall UI) it quits at once. While a game
    /// manager exists it does nothing here. Otherwise it steps back from room list to game list, or
    /// from desk list to room list, then closes the ShiTou room, and finally asks for confirmation
    /// before quitting.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (m_HallUIManager != null)
            {
                if (NetWServer.Instance.GameManager == null)
                {
                    if (m_HallUIManager.UIRoomManager.gameObject.activeInHierarchy)
                    {
                        m_HallUIManager.ShowGameList();
                    }
                    else if (m_HallUIManager.UIDeskManager.gameObject.activeInHierarchy)
                    {
                        StartCoroutine(m_HallUIManager.ShowRoomList());
                    }
                    else if (UIRoom_ShiTou.Instance != null)
                    {
                        UIRoom_ShiTou.Instance.OnBtnExitPress();
                    }
                    else
                    {
                        Loading.Instance.ShowBoxMsg("您确定要退出游戏吗？", delegate() { Application.Quit(); }, false);
                    }
                }
            }
            else
            {

                Application.Quit();
            }
        }
    }

    /// <summary>
    /// 创建登录窗口
    /// </summary>
    /// <param name="myAction"></param>
    /// <returns></returns>
    IEnumerator CreateLoginGroup(HallManager.ActionEvent myAction)
    {
        // Downloads the login prefab bundle with WWW, with the bundle path built by
        // CommonManager.GetAssetBundleFilePath.
        string url = CommonManager.GetAssetBundleFilePath(0, false, "/Prefab/Login/Login_Group.u3d");

        Debug.LogWarning("url:" + url);
        WWW assets = new WWW(url);
        Debug.Log("CreateLoginGroup ");
        yield return assets;

        // The callback runs before the error check, so logout removes the old hall UI even when
        // the login bundle fails to load.
        if (myAction != null)
        {
            myAction();
        }

        // On failure m_UIHallLogin keeps its previous value and HasLoadHallFinish is not set.
        if (assets.error != null)
        {
            yield break;
        }
        GameObject go = Instantiate(assets.assetBundle.mainAsset) as GameObject;
        // Assigning parent keeps the world transform, so local position and scale are reset to put
        // the prefab at the parent's origin at unit scale.
        go.transform.parent = Parent_HallUI;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        m_UIHallLogin = go.GetComponent<UIHallLogin>();

        // Unload(false) releases the bundle after instantiation while leaving the spawned objects
        // intact.
        assets.assetBundle.Unload(false);

        Loading.Instance.HasLoadHallFinish = true;
    }

    /// <summary>
    /// 创建大厅管理
    /// </summary>
    /// <returns></returns>
    IEnumerator CreateHallUIManager()
    {
        // The hall bundle is loaded only once. Later logons reuse the existing HallUIManager until
        // logout destroys it.
        if (m_HallUIManager == null)
        {
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(0, false, "/Prefab/Hall/Hall_Group.u3d"));
            
            yield return assets;

            // On a failed load, the coroutine hides the loading message and stops before saving
            // credentials or requesting give-money info.
            if (assets.error != null || assets.assetBundle == null)
            {
                Debug.LogError("CreateHallUIManager load error:" + assets.error);
                Loading.Instance.HideLoadingMsg();
                yield break;
            }
            GameObject go = Instantiate(assets.assetBundle.mainAsset) as GameObject;
            go.transform.parent = Parent_HallUI;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            assets.assetBundle.Unload(false);
            m_HallUIManager = go.GetComponent<HallUIManager>();

        }

        // When no login window exists, IsRememberPass, the saved lists and the animation are
        // skipped, and only the user-info refresh and give-money request below run.
        if (m_UIHallLogin != null)
        {
            if (Login_Way == 1)
            {
                // With Login_Way 0, IsRememberPass keeps its previous value before being saved.
                IsRememberPass = m_UIHallLogin.UIToggle_ID_RememberPass.value;
            }
            else if (Login_Way == 2)
            {
                IsRememberPass = m_UIHallLogin.UIToggle_Phone_RememberPass.value;
            }
            PlayerPrefs.SetInt(Key_RememberPass, IsRememberPass ? 1 : 0);

            StartCoroutine(m_UIHallLogin.PlayInsertCoinAni());

            // Without remember-password the entry is saved with an empty password, so the name is
            // still kept.
            string passWord = string.Empty;
            if (IsRememberPass)
            {
                passWord = Password;
            }
            // The old entry is removed first so Add does not throw on a duplicate key. For
            // example, with saved {a: x} and login b with password y, the stored string becomes
            // "a&x|b&y" and the dictionary holds both pairs.
            if (Login_Way == 1)
            {
                if (DicUserNamePwd.ContainsKey(LoginName))
                {
                    DicUserNamePwd.Remove(LoginName);
                }
                StringBuilder strBuilder = new StringBuilder();
                foreach (var entry in DicUserNamePwd)
                {
                    strBuilder.Append(entry.Key + "&" + entry.Value + "|");
                }
                strBuilder.Append(LoginName + "&" + passWord);
                PlayerPrefs.SetString(Key_UserNamePWDList, strBuilder.ToString());
                DicUserNamePwd.Add(LoginName, passWord);
            }
            else if (Login_Way == 2)
            {
                // Same rebuild as the account list, but for phone logins under Key_PhonePWDList.
                if (DicPhonePwd.ContainsKey(LoginName))
                {
                    DicPhonePwd.Remove(LoginName);
                }
                StringBuilder strBuilder = new StringBuilder();
                foreach (var entry in DicPhonePwd)
                {
                    strBuilder.Append(entry.Key + "&" + entry.Value + "|");
                }
                strBuilder.Append(LoginName + "&" + passWord);
                PlayerPrefs.SetString(Key_PhonePWDList, strBuilder.ToString());
                DicPhonePwd.Add(LoginName, passWord);
            }
        }
        // Refreshes every open money view with the new user info, then asks the Z server for this
        // user's give-money info.
        FlashUserInfo();
        MSG_C_GET_GIVE_MONEY_INFO msg = new MSG_C_GET_GIVE_MONEY_INFO();
        msg.iUserID = CommonBase._MyUserInfo.uiUserID;
        NetZServer.Instance.ZServerSocket.SendData<MSG_C_GET_GIVE_MONEY_INFO>(msg, (int)MDM_GP_PROP.MDM_GP_PROP, (int)ASS_GP_PROP.ASS_GET_GIVE_MONEY_INFO);


        // Hides the loading message that Handle_MDM_CONNECT showed before sending the logon.
        Loading.Instance.HideLoadingMsg();
    }
    void Start()
    {

    }

    public void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Returns true once the B server connection has succeeded. Otherwise it starts a new
    /// connection attempt and returns false, so the caller must retry later.
    /// </summary>
    public bool CheckIsLoginBServer()
    {
        if (!HasConnectBServerSuccess)
        {
            ConnectBServer();
            return false;

        }
        return true;
    }

    /// <summary>
    /// 登入B服务器
    /// </summary>
    public void ConnectBServer()
    {
        
        // Shows a loading message with a 13-second timeout. On timeout, a box offers to reconnect,
        // and its confirm action is ConnectBServer itself, so every retry goes through this same
        // path.
        Loading.Instance.ShowLoadingMsg("连接服务器中", "选择服务器超时，请检查您的网络是否连接或者网络是否良好。", 13.0f, delegate()
        {
            Loading.Instance.ShowBoxMsg("选择服务器超时，请检查网络是否良好，是否重新连接？", ConnectBServer, false);
        },true);
        Debug.Log("连接B服务器 BServerAddressList.Count:" + ConfigInfo.BServerAddressList.Count);
        for (int i = 0; i < ConfigInfo.BServerAddressList.Count; i++)
        {
            Debug.Log("  ServerIPAddress:" + ConfigInfo.BServerAddressList[i].ServerIPAddress.ToString() + "  ServerPort:" + ConfigInfo.BServerAddressList[i].ServerPort);
        }
        // The whole configured address list is handed to NetController for the B server type; the
        // loop above only logs each entry.
        NetController.Instance.Test_ConnectServer(ConfigInfo.BServerAddressList, ServerTypes.B_SERVER);
    }

    /// <summary>
    /// Hides the loading message from ConnectBServer and records success so CheckIsLoginBServer
    /// returns true.
    /// </summary>
    public void ConnectBServerSuccess()
    
    {
        Debug.Log("连接B服务器成功");
        Loading.Instance.HideLoadingMsg();
        HasConnectBServerSuccess = true;
    }


    public void OnLoginWServerEvent()
    {

    }


    /// <summary>
    /// Builds and sends the name logon request to the Z server. gsqPs carries ConfigInfo.AreaID
    /// when IsHunFu is set and -1 otherwise.
    /// </summary>
    public void OnAccountLogin(string loginName, string pass)
    {
        MSG_GP_S_LogonByNameStruct m_request;
        m_request = new MSG_GP_S_LogonByNameStruct();
        if (ConfigInfo.IsHunFu)
        {
            m_request.gsqPs = ConfigInfo.AreaID;
        }
        else
        { 
            m_request.gsqPs = -1;
        }
        // The name goes into a 61-byte field through CommonManager.StringToByteArray.
        m_request.szName = CommonManager.StringToByteArray(loginName, 61);//重新分配长度

        string szMD5Pass = string.Empty;
        // Turns up to the first 16 bytes of EncryptPwd's output into two lowercase hex digits
        // each, giving at most 32 characters; bytes 0x0A, 0xFF become "0aff". The result goes into
        // a 50-byte field.
        byte[] temp = CommonManager.EncryptPwd(pass);//重新编码
        for (int i = 0; i < 16 && i < temp.Length; i++)
        {
            szMD5Pass += temp[i].ToString("x2");
        }
        m_request.szMD5Pass = CommonManager.StringToByteArray(szMD5Pass, 50);//重新分配长度
        m_request.uRoomVer = 4;
        m_request.szMathineCode = CommonManager.StringToByteArray(string.Empty, 64);
        // The terminal serial is the device identifier, an underscore, and the platform name,
        // packed into 128 bytes.
        m_request.TML_SN = CommonManager.StringToByteArray(CommonManager.GetDeviceUniqueIdentifier() + "_" + ConfigInfo.Name_Platform, 128);
        NetController.Instance.ZServerManager.ZServerSocket.SendData<MSG_GP_S_LogonByNameStruct>(m_request, (int)MDM_GP_LON.MDM_GP_LON, (int)ASS_GP_LON.ASS_GP_LON_LOGONBYNAME);
    }

    /// <summary>
    /// Asks the Z server for one game's room list.
    /// </summary>
    public void RequestRoomListByGameID(uint gameID)
    {
        MSG_GP_GETROOMList1 message1 = new MSG_GP_GETROOMList1(0);
        message1.sItem.uKindID = 1;
        message1.sItem.uNameID = gameID;
        message1.sItem.uSortID = 38;
        // Creating the entry before sending lets Handle_MDM_GP_LIST index the dictionary when the
        // reply arrives. An existing list is kept, so repeated requests add to it, subject to the
        // Contains check there.
        if (!DicGameRoomList.ContainsKey(gameID))
        {
            DicGameRoomList.Add(gameID, new List<RoomInfo>());
        }
        NetZServer.Instance.ZServerSocket.SendData<MSG_GP_GETROOMList1>(message1, (int)(MDM_GP_LIST.MDM_GP_LIST), (int)(ASS_GP_LIST.ASS_GP_LIST_ROOMSCORELIST));
    }
    /// <summary>
    /// 请求服务器信息
    /// </summary>
    public void OnRequestServerInfo()
    {
        // Sends one room list request per known game and shows the game list right away, before
        // any reply arrives. m_HallUIManager must already exist.
        for (int i = 0; i < GameItemInfoList.Count; i++)
        {
            uint gameID = GameItemInfoList[i].GameID;
            RequestRoomListByGameID(gameID);
        }
        m_HallUIManager.ShowGameList();
        // Level items are requested only while the list is empty, because replies are appended;
        // Init empties it on logout.
        if (LevelItemList.Count <= 0)
        {
            Msg_LevelReq request = new Msg_LevelReq();
            request.iUserID = MyUserInfo.uiUserID;
            NetController.Instance.ZServerManager.ZServerSocket.SendData<Msg_LevelReq>(request, (int)TagMDM.MDM_GR_LEVEL, (int)ASS_LEVEL.ASS_LEVELLIST_REQ);
        }

        MSG_C_REFRASH_VIP_INFO_REQ requestVIPInfo = new MSG_C_REFRASH_VIP_INFO_REQ();
        requestVIPInfo.iUserID = MyUserInfo.uiUserID;
        NetController.Instance.ZServerManager.ZServerSocket.SendData<MSG_C_REFRASH_VIP_INFO_REQ>(requestVIPInfo, (int)MDM_GR_VIP.MDM_GR_VIP, (int)ASS_GR_VIP.ASS_C_REFRASH_VIP_INFO_REQ);

        // Requests the lottery/active info; the MDM_LOTTERY case in HandleData handles the reply
        // and may open a cut-info panel.
        MSG_C_GAME_NET_CUT_FINISH_INFO cmsg = new MSG_C_GAME_NET_CUT_FINISH_INFO();
        cmsg.iUserID = CommonBase._MyUserInfo.uiUserID;
       NetController.Instance.ZServerManager.ZServerSocket.SendData<MSG_C_GAME_NET_CUT_FINISH_INFO>(cmsg, (int)MDM_GR_LLM.MDM_LOTTERY, (int)ASS_LLM.ASS_GR_SYS_ACTIVE_INFO);
        
        UIHallCJMgr.Instance.ResquestCJConfig();
    }

    /// <summary>
    /// Routes each Z server message by main ID to a handler or an inline case; unknown main IDs
    /// fall back to CommonBase.HandleData.
    /// </summary>
    public override void HandleData(NetMessageHead headStruct, byte[] mainMsg)
    {
        switch (headStruct.dwMainID)
        {
            case (int)MDM_CONNECT.MDM_CONNECT:
                Handle_MDM_CONNECT(headStruct, mainMsg);
                break;
            case (int)MDM_GP_LON.MDM_GP_LON:
                Handle_MDM_GP_LOGON(headStruct, mainMsg);
                break;
            case (int)MDM_GR_VIP.MDM_GR_VIP:
                Handle_MDM_GR_VIP(headStruct, mainMsg);
                break;
            case (int)MDM_GP_LIST.MDM_GP_LIST:
                Handle_MDM_GP_LIST(headStruct, mainMsg);
                break;
            case (int)MDM_GP_PLAYER_2_GM.MDM_GP_PLAYER_2_GM:
                Handle_MDM_GP_PLAYER_2_GM(headStruct, mainMsg);
                break;

            case (int)MDM_GR_LLM.MDM_LOTTERY:
                Debug.LogError("  游戏断线信息 dwAssistantID:" + (int)ASS_LLM.ASS_GR_SYS_ACTIVE_INFO_RSP + " dwHandleCode:" + headStruct.dwHandleCode);
                // Proceeds only for the active-info reply with handle code 0; other lottery
                // messages are just logged.
                if (headStruct.dwAssistantID == (int)ASS_LLM.ASS_GR_SYS_ACTIVE_INFO_RSP && headStruct.dwHandleCode == 0)
                {

                    Debug.LogError("  MSG_S_GAME_NET_CUT_FINISH_INFO.Length:" + DataParse.GetStructLength<MSG_S_GAME_NET_CUT_FINISH_INFO>() + "  mainMsg.Length:" + mainMsg.Length);
                    // Parse errors are caught and logged so a malformed body does not escape
                    // HandleData.
                    try
                    {
                        MSG_S_GAME_NET_CUT_FINISH_INFO msg = DataParse.BytesToStruct<MSG_S_GAME_NET_CUT_FINISH_INFO>(mainMsg);
                        string gameDetail = CommonManager.TrimByteString(CommonManager.ByteArrayToString(msg.szGameDetail));

                        Debug.LogError("   gameDetail:" + gameDetail);

                        string prefabPath = string.Empty;
                        // An empty game detail selects the Hall_Cut_01 prefab; any detail text
                        // selects Hall_Cut_02.
                        if (string.IsNullOrEmpty(gameDetail))
                        {
                            prefabPath = "Prefab/Hall/Hall_Cut_01";
                        }
                        else
                        {
                            prefabPath = "Prefab/Hall/Hall_Cut_02";
                        }

                        StartCoroutine(CreateHall_Cut(prefabPath, msg));
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError("  MSG_S_GAME_NET_CUT_FINISH_INFO handle error:" + ex);
                    }
                }
                break;

            case (int)MDM_GR_LEVEL.MDM_GR_LEVEL:
                Handle_MDM_GR_LEVEL(headStruct, mainMsg);
                break;
            case (int)MDM_GP_PROP.MDM_GP_PROP:
                Handle_MDM_GP_PROP(headStruct, mainMsg);
                break;
            case (int)MDM_GR_SELECT.MDM_GR_SELECT: 
                Debug.LogError("  购买富贵豆返回  dwAssistantID:" + headStruct.dwAssistantID + "  dwHandleCode:" + headStruct.dwHandleCode);
                // Exchange result. Code 0 subtracts the spent treasure and replaces money with the
                // server value; with treasure 500 and msg.iTreasure 100, local treasure becomes
                // 400. Both hall and in-game views are then refreshed.
                if (headStruct.dwAssistantID == (int)ASS_GR_SELECT.ASS_GR_SELECT_BUY)
                {
                    if (headStruct.dwHandleCode == 0)
                    {

                        MSG_BuyFuiGuiDou msg = DataParse.BytesToStruct<MSG_BuyFuiGuiDou>(mainMsg);
                        CommonBase._MyUserInfo.iTreasure -= msg.iTreasure;
                        CommonBase._MyUserInfo.iMoney = msg.iMoney;
                        Loading.Instance.ShowNoteMsg("兑换成功！");
                        FlashUserInfo();
                        NetWServer.Instance.FlashUserInfo();
                    }
                    else if (headStruct.dwHandleCode == 1)
                    { 
                        Loading.Instance.ShowNoteMsg("兑换失败，元宝不足！");
                    }
                    else if (headStruct.dwHandleCode == 2)
                    { 
                        Loading.Instance.ShowNoteMsg("兑换失败，生成订单失败！");
                    }
                    else if (headStruct.dwHandleCode == 3)
                    { 
                        Loading.Instance.ShowNoteMsg("兑换失败，查找订单失败！");
                    }
                    else
                    { 
                        Loading.Instance.ShowNoteMsg("兑换失败！");
                    }
                }
                break;
            default:
                base.HandleData(headStruct, mainMsg);
                break;
        }
    }
    /// <summary>
    /// 接收，游戏异常结束信息
    /// </summary>
    IEnumerator CreateHall_Cut(string prefabPath, MSG_S_GAME_NET_CUT_FINISH_INFO msg)
    {
        // Builds the bundle path from the prefab path, for example "/Prefab/Hall/Hall_Cut_01.u3d",
        // passing true as the second argument unlike the login and hall loads.
        WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(0, true, "/" + prefabPath + ".u3d"));

        yield return assets;

        if (assets.error != null || assets.assetBundle == null)
        {
            Debug.LogError("CreateHall_Cut load error:" + assets.error);
            yield break;
        }
        GameObject go = Instantiate(assets.assetBundle.mainAsset) as GameObject;
        // Placing the panel under Parent_SecondUI means logout destroys it along with the other
        // secondary panels.
        go.transform.parent = HallManager.Instance.Parent_SecondUI;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        assets.assetBundle.Unload(false);
        UICutInfo cutInfo = go.GetComponent<UICutInfo>();
        cutInfo.ShowCutInfo(msg);
    }

    /// <summary>
    /// Mian 状态 MDM_GR_VIP
    /// </summary>
    private void Handle_MDM_GR_VIP(NetMessageHead headStruct, byte[] mainMsg)
    {
        // Privilege list body: a 4-byte count, then the item structs. The count is only logged;
        // the parsed list comes from the remaining bytes and replaces the old list.
        if (headStruct.dwAssistantID == (int)ASS_GR_VIP.ASS_GR_VIP_PRIVILAGELIST_RSP)
        {
            int priviligeCount = BitConverter.ToInt32(mainMsg, 0);
            byte[] structBytes = new byte[mainMsg.Length - 4];
            for (int i = 4; i < mainMsg.Length; i++)
            {
                structBytes[i - 4] = mainMsg[i];
            }
            PrivilegeItemList = DataParse.ByteListToStructList<PRIVILEGE_ITERM>(structBytes);
            NGUIDebug.Log(" 接收VIP用户的特权列表模块 amount:" + priviligeCount + " PrivilegeItemList.Count:" + PrivilegeItemList.Count);
        }
        else if (headStruct.dwAssistantID == (int)ASS_GR_VIP.ASS_S_REFRASH_VIP_INFO_RSP)
        {
            RefrashVIPInfo = DataParse.BytesToStruct<MSG_S_REFRASH_VIP_INFO_RSP>(mainMsg);
            // The reply is stored whatever the user ID, but the local VIP level changes only when
            // the reply is for this user.
            if (RefrashVIPInfo.iUserID == MyUserInfo.uiUserID)
            {
                MyUserInfo.iVipLevel = RefrashVIPInfo.iVipLevel;
            }
            NGUIDebug.Log("获取vip信息  iVipLevel:" + RefrashVIPInfo.iVipLevel + " iLevelTreasure:" + RefrashVIPInfo.iLevelTreasure);
        }
        else if (headStruct.dwAssistantID == (int)ASS_GR_VIP.ASS_GR_VIP_VIRTUALUSER_RSP)
        {
            // Same layout as the privilege list: the count is logged and the rest is parsed into a
            // new list.
            int vipVirtualPeopleCount = BitConverter.ToInt32(mainMsg, 0);
            byte[] structBytes = new byte[mainMsg.Length - 4];
            for (int i = 4; i < mainMsg.Length; i++)
            {
                structBytes[i - 4] = mainMsg[i];
            }
            VIPVirtualPeopleList = DataParse.ByteListToStructList<VIPVirtualPeople>(structBytes);
            NGUIDebug.Log("获取虚拟人数列表  amount:" + vipVirtualPeopleCount + "  VIPVirtualPeopleList.Count:" + VIPVirtualPeopleList.Count);
        }
        else if (headStruct.dwAssistantID == (int)ASS_GR_VIP.ASS_S_OPEN_VIP_RECIVESPREET_RSP)
        {
            // iResult 0 means the VIP gift items were granted; any other value reports failure for
            // that VIP level.
            MSG_S_OPEN_VIP_RECIVESPREET_RSP msg = DataParse.BytesToStruct<MSG_S_OPEN_VIP_RECIVESPREET_RSP>(mainMsg);
            if (msg.iResult == 0)
            {
                Loading.Instance.ShowNoteMsg("恭喜你获得了VIP" + msg.iVipLevel + "的全部特权物品！");
            }
            else
            {
                Loading.Instance.ShowNoteMsg("领取" + msg.iVipLevel + "级别的VIP特权失败！");
            }
        }
        else if (headStruct.dwAssistantID == (int)ASS_GR_VIP.ASS_S_OPEN_VIP_GOLDSPREE_RSP)
        {

            // Gold spree body: the fixed result struct followed by reward items. A body no longer
            // than the struct is logged and dropped, so it must carry reward bytes beyond the
            // struct.
            int structLength = DataParse.GetStructLength<MSG_S_OPEN_VIP_GOLDSPREE_RSP>();
            if (mainMsg.Length <= structLength)
            {
                Debug.LogError("打开黄金礼包返回结果错误！");
                return;
            }
            byte[] structBytes = new byte[structLength];
            byte[] listBytes = new byte[mainMsg.Length - structLength];
            Array.Copy(mainMsg, structBytes, structLength);
            Array.Copy(mainMsg, structLength, listBytes, 0, listBytes.Length);

            MSG_S_OPEN_VIP_GOLDSPREE_RSP msg = DataParse.BytesToStruct<MSG_S_OPEN_VIP_GOLDSPREE_RSP>(structBytes);
            if (msg.iResult == 0)
            {
                List<REWARD_GOLD_SPRESS_ITERM> rewardList = DataParse.ByteListToStructList<REWARD_GOLD_SPRESS_ITERM>(listBytes);
                // Marks the gold spree as claimed in the stored VIP info. Type 1 rewards add to
                // the bank, type 2 to exchange bills and type 4 to treasure, so 500 of type 1
                // raises iBank by 500. Other types appear only in the message text.
                RefrashVIPInfo.ucGoldSpreeStatus = 1;
                string raward = string.Empty;
                for (int i = 0; i < rewardList.Count; i++)
                {
                    raward += CommonManager.GetRawardByRewardType(rewardList[i].iRewardType, rewardList[i].iRewardAmount, rewardList[i].iPropID);
                    if (rewardList[i].iRewardType == 1)
                    {
                        MyUserInfo.iBank += rewardList[i].iRewardAmount;
                    }
                    else if (rewardList[i].iRewardType == 2)
                    {
                        MyUserInfo.iExchangeBill += rewardList[i].iRewardAmount;
                    }
                    else if (rewardList[i].iRewardType == 4)
                    {
                        MyUserInfo.iTreasure += rewardList[i].iRewardAmount;
                    }
                }
                // Drops the last character of the joined reward text. The length guard stops
                // Substring from getting -1 when no text was produced.
                if (raward.Length > 0)
                {
                    raward = raward.Substring(0, raward.Length - 1);
                }
                
                Loading.Instance.ShowNoteMsg("领取黄金礼包成功！获得了" + raward);
                FlashUserInfo();
            }
            else
            {
                Loading.Instance.ShowNoteMsg("领取黄金礼包失败！");
            }

        }
        else if (headStruct.dwAssistantID == (int)ASS_GR_VIP.ASS_S_OPEN_VIP_DIAMONDSPREE_RSP)
        {
            // On success it marks the diamond spree claimed, adds the rewarded money and subtracts
            // the deducted treasure from local user info before refreshing views.
            MSG_S_OPEN_VIP_DIAMONDSPREE_RSP msg = DataParse.BytesToStruct<MSG_S_OPEN_VIP_DIAMONDSPREE_RSP>(mainMsg);
            if (msg.iResult == 0)
            {
                RefrashVIPInfo.ucDiamonSpreeStatus = 1;
                Loading.Instance.ShowNoteMsg("领取钻石礼包成功！");
                MyUserInfo.iMoney += msg.iRewardMoney;
                MyUserInfo.iTreasure -= msg.iDeductionTrearsure;
                FlashUserInfo();
            }
            else
            {
                Loading.Instance.ShowNoteMsg("领取钻石礼包失败！");
            }
        }
    }

    /// <summary>
    /// Prop purchase results: code 80 is success, 20 names the current MoneyType currency as short,
    /// and 10 is a generic failure. Other codes show nothing.
    /// </summary>
    private void Handle_MDM_GP_PROP(NetMessageHead headStruct, byte[] mainMsg)
    {
        if (headStruct.dwAssistantID == (int)ASS_GP_PROP.ASS_GP_PROP_BUY)
        {
            if (headStruct.dwHandleCode == 80)
            {
                Loading.Instance.ShowNoteMsg("购买成功！");
            }
            else if (headStruct.dwHandleCode == 20)
            {
                Loading.Instance.ShowNoteMsg("购买失败，" + GetMoneyTypeName(MoneyType) + "不足！");
            }
            else if (headStruct.dwHandleCode == 10)
            {
                Loading.Instance.ShowNoteMsg("购买失败！");
            }
        }
    }

    /// <summary>
    /// Maps a MoneyTypeEnum value to its display name: GuangRoomMoney is 富贵豆, Money is 元宝 and
    /// FishScore is 奖券. Unknown values give an empty string, which leaves the name blank in the
    /// message.
    /// </summary>
    public string GetMoneyTypeName(int type)
    {
        if (type == (int)MoneyTypeEnum.GuangRoomMoney)
        {
            return "富贵豆";
        }
        else if (type == (int)MoneyTypeEnum.Money)
        {
            return "元宝";
        }
        else if (type == (int)MoneyTypeEnum.FishScore)
        {
            return "奖券";
        }
        return string.Empty;
    }

    /// <summary>
    /// Mian 状态 MDM_GR_LEVE
    /// </summary>
    private void Handle_MDM_GR_LEVEL(NetMessageHead headStruct, byte[] mainMsg)
    {
      
        if (headStruct.dwAssistantID == (int)ASS_LEVEL.ASS_LEVELLIST_RSP)
        {
            // Level list body: a 4-byte count, then exactly count structs. The length must equal 4
            // + count × struct size; with count 3 and a 20-byte struct the body must be 64 bytes,
            // otherwise it is logged and dropped.
            int levelCount = BitConverter.ToInt32(mainMsg, 0);
            int levelItemStructLength = DataParse.GetStructLength<MSG_LEVEL_ITEM>();
            if (mainMsg.Length - 4 != levelItemStructLength * levelCount)
            {
                Debug.LogError("receive  ASS_LEVELLIST_RSP Error mainMsg.Length - 4 != levelItemStructLength * levelCount " + " mainMsg.Length:" + mainMsg.Length + " levelItemStructLength:" + levelItemStructLength + " levelCount:" + levelCount);
                return;
            }
            byte[] structBytes = new byte[mainMsg.Length - 4];
            for (int i = 0; i < mainMsg.Length - 4; i++)
            {
                structBytes[i] = mainMsg[i + 4];
            }
            List<MSG_LEVEL_ITEM> tempLevelItemList = DataParse.ByteListToStructList<MSG_LEVEL_ITEM>(structBytes);
            // Appended rather than replaced, so a second reply in the same session would duplicate
            // entries until Init runs.
            LevelItemList.AddRange(tempLevelItemList);
            NGUIDebug.Log(" 等级列表响应  LevelItemList.Count:" + LevelItemList.Count);
        }
        else if (headStruct.dwAssistantID == (int)ASS_LEVEL.ASS_LEVELREWARD_RSP)
        {
            // Reward list uses the same count-prefixed layout and exact length check, and also
            // appends.
            int rewardCount = BitConverter.ToInt32(mainMsg, 0);
            int rewardItemStructLength = DataParse.GetStructLength<MSG_LEVEL_REWARDITEM>();

            if (mainMsg.Length - 4 != rewardItemStructLength * rewardCount)
            {
                Debug.LogError("receive  ASS_LEVELREWARD_RSP Error mainMsg.Length - 4 != structLength * rewardCount" + " mainMsg.Length:" + mainMsg.Length + " structLength:" + rewardItemStructLength + " rewardCount:" + rewardCount);
                return;
            }
            byte[] structBytes = new byte[mainMsg.Length - 4];
            for (int i = 0; i < mainMsg.Length - 4; i++)
            {
                structBytes[i] = mainMsg[i + 4];
            }
            List<MSG_LEVEL_REWARDITEM> tempRewardList = DataParse.ByteListToStructList<MSG_LEVEL_REWARDITEM>(structBytes);
            LevelRewardItemList.AddRange(tempRewardList);
            NGUIDebug.Log(" 等级奖励列表响应  LevelRewardItemList.Count:" + LevelRewardItemList.Count);
        }
        else if (headStruct.dwAssistantID == (int)ASS_LEVEL.ASS_LEVEL_GRADE_RSP)
        {
            // Grade list follows the same count-prefixed layout and append rule as the other two
            // level tables.
            int count = BitConverter.ToInt32(mainMsg, 0);
            int itemStructLength = DataParse.GetStructLength<MSG_LEVEL_RELATE_GRADE_ITEM>();
            if (mainMsg.Length - 4 != itemStructLength * count)
            {
                Debug.LogError("receive  MSG_LEVEL_RELATE_GRADE_ITEM Error mainMsg.Length - 4 != structLength * rewardCount" + " mainMsg.Length:" + mainMsg.Length + " structLength:" + itemStructLength + " count:" + count);
                return;
            }

            byte[] structBytes = new byte[mainMsg.Length - 4];
            for (int i = 0; i < mainMsg.Length - 4; i++)
            {
                structBytes[i] = mainMsg[i + 4];
            }
            List<MSG_LEVEL_RELATE_GRADE_ITEM> gradeList = DataParse.ByteListToStructList<MSG_LEVEL_RELATE_GRADE_ITEM>(structBytes);
            LevelGradeItemList.AddRange(gradeList);
            NGUIDebug.Log(" 等级级别名称列表响应  LevelRewardItemList.Count:" + LevelRewardItemList.Count);
        }
    }
    /// <summary>
    /// Mian 状态 MDM_GP_PLAYER_2_GM
    /// </summary>
    private void Handle_MDM_GP_PLAYER_2_GM(NetMessageHead headStruct, byte[] mainMsg)
    {
        // Maps the feedback result code to a message; the server requires at least 10 characters
        // of advice, and unlisted codes show nothing.
        if (headStruct.dwAssistantID == (int)ASS_GP_PLAYER2GM.ASS_GP_PLAYER2GM_ADVICE_RESPONSE)
        {
            if (headStruct.dwHandleCode == (int)PLAYER2GM_ADVICE_RESULT.ACT_SUC)
            {
                Loading.Instance.ShowNoteMsg("反馈成功！");
            }
            else if (headStruct.dwHandleCode == (int)PLAYER2GM_ADVICE_RESULT.STR_SHORT)
            {
                Loading.Instance.ShowNoteMsg("建议信息太短，字符串长度最少为 10！");
            }
            else if (headStruct.dwHandleCode == (int)PLAYER2GM_ADVICE_RESULT.NO_USER)
            {
                Loading.Instance.ShowNoteMsg("没有发现此用户！");
            }
            else if (headStruct.dwHandleCode == (int)PLAYER2GM_ADVICE_RESULT.ACT_FAIL)
            {
                Loading.Instance.ShowNoteMsg("反馈失败！");
            }
        }
    }
    /// <summary>
    /// Mian 状态 MDM_CONNECT
    /// </summary>
    private void Handle_MDM_CONNECT(NetMessageHead headStruct, byte[] mainMsg)
    {
        // A net test is answered with a connect message to the Z server.
        if (headStruct.dwAssistantID == (int)ASS_CONNECT.ASS_NET_TEST)
        {
            NetController.Instance.SendData(MessageID.MESSAGE_S_Z_CONNECT, 1, ServerTypes.Z_SERVER);
        }
        else if (headStruct.dwAssistantID == (int)ASS_CONNECT.ASS_CONNECT_SUCCESS || headStruct.dwAssistantID == (int)ASS_CONNECT.ASS_CONNECT_CHECK)

        {
            Debug.Log("@@@@@  登陆Z服务器成功");
            Loading.Instance.HideLoadingMsg();
            UIRegist uiRist = FindObjectOfType(typeof(UIRegist)) as UIRegist;
            UIRegist_Phone uiRistPhone = FindObjectOfType(typeof(UIRegist_Phone)) as UIRegist_Phone;
            if (uiRist != null)
            {
                uiRist.SendRegisterMsg();
            }
            else if (uiRistPhone != null)
            {
                uiRistPhone.SendRegisterMsg();
            }
            else
            {
                Loading.Instance.ShowLoadingMsg("正在登录账号", "登陆账号超时！");
                OnAccountLogin(LoginName, Password);
            }
        }
        else
        {
            Loading.Instance.HideLoadingMsg();
            if (headStruct.dwHandleCode == (int)ASS_GP_LON.ERR_GP_USER_NOEXIST)
            {//2
                ShowBoxMsg("用户不存在！");
            }
            else if (headStruct.dwHandleCode == (int)ASS_GP_LON.ERR_GP_USER_PASS
                   || headStruct.dwHandleCode == (int)ASS_GP_LON.ERR_GP_USER_VALIDATA
                   || headStruct.dwHandleCode == (int)ASS_GP_LON.ERR_GP_USER_FROBID
                )
            {
                ShowBoxMsg("用户密码错误或被锁定！");
            }
            else
            {
                ShowBoxMsg("登录服务器失败！");
            }

        }
    }



    /// <summary>
    /// Fires 30 seconds after logon success; if CheckVersion.CheckSuccess is still false by then,
    /// the app is made to exit.
    /// </summary>
    void InvokeCheckVersion()
    {
        Debug.LogError("version check:" + CheckVersion.CheckSuccess);
        if (!CheckVersion.CheckSuccess)
        {
            CheckVersionError();
        }
    }

    /// <summary>
    /// Shows a box whose confirm quits, and also schedules an unconditional quit 5 seconds later,
    /// so the app exits even if the box is ignored.
    /// </summary>
    public void CheckVersionError()
    {
        Debug.LogError("Check Error！");
        Loading.Instance.ShowBoxMsg("检验失败，请购买正版版本！", delegate() { Application.Quit(); }, true);
        Invoke("InvokeCheckError", 5);
    }
    private void InvokeCheckError()
    {
        Application.Quit();
    }


    /// <summary>
    /// Mian 状态 MDM_GP_LOGON
    /// </summary>
    private void Handle_MDM_GP_LOGON(NetMessageHead headStruct, byte[] mainMsg)
    {
        // Area and agency reply: copied into user info, then the family server is connected when
        // ShowFamilyType is 1 and its socket is not open yet.
        if (headStruct.dwAssistantID == (int)ASS_GP_LON.ASS_GP_LOGONORDER)
        {
            MSG_GP_UserAreaInfo m_mgsUserAreaInfo = DataParse.BytesToStruct<MSG_GP_UserAreaInfo>(mainMsg);
            Debug.LogWarning("@@@@玩家地区 和代理信息  areaId:" + m_mgsUserAreaInfo.uAreaID + "    userAreaInfo.uAgencyID:" + m_mgsUserAreaInfo.uAgencyID + "    userAreaInfo.uRemain:" + m_mgsUserAreaInfo.uRemain);

            _MyUserInfo.uAreaID = m_mgsUserAreaInfo.uAreaID;
            _MyUserInfo.uAgencyID = m_mgsUserAreaInfo.uAgencyID;
            _MyUserInfo.uRemain = m_mgsUserAreaInfo.uRemain;
            if (ConfigInfo.ShowFamilyType == 1 && !FamilyServer.Instance.FServerSocket.IsConnect)
            {
                FamilyServer.Instance.ConnnectFServer();
            }
        }
        //LogonSuccess
        else if (headStruct.dwAssistantID == (int)ASS_GP_LON.ASS_GP_LON_LOGONSUCCESS)
        {
            #region NEW
            // Copies the logon result into the shared user info before starting the hall UI
            // coroutine. That coroutine runs on later frames, while the heartbeat, version check
            // schedule and version send below happen in this call.
            MSG_GP_R_LogonResult logonResult = DataParse.BytesToStruct<MSG_GP_R_LogonResult>(mainMsg);
            HallManager.MyUserInfo.bBoy = logonResult.bBoy == 1 ? true : false;
            HallManager.MyUserInfo.iMoney = logonResult.dwMoney;
            HallManager.MyUserInfo.iBank = logonResult.dwBank;

            HallManager.MyUserInfo.TML_SN = CommonManager.ByteArrayToString(logonResult.TML_SN);
            HallManager.MyUserInfo.iTreasure = logonResult.dwTreasure;
            HallManager.MyUserInfo.uiUserID = logonResult.dwUserID;
            HallManager.MyUserInfo.iFascination = logonResult.dwFascination;
            HallManager.MyUserInfo.iImageNO = logonResult.bLogoID;
            HallManager.MyUserInfo.szNickName = CommonManager.ByteArrayToString(logonResult.nickName);
            HallManager.MyUserInfo.szLoginID = CommonManager.ByteArrayToString(logonResult.szName);
            HallManager.MyUserInfo.szMD5PassWord = logonResult.szMD5Pass;
            HallManager.MyUserInfo.iExperience = logonResult.iExperience;
            HallManager.MyUserInfo.iGameLevel = logonResult.iGameLevel;
            HallManager.MyUserInfo.iExchangeBill = logonResult.iExchangeBill;
            HallManager.MyUserInfo.szTitle = CommonManager.ByteArrayToString(logonResult.cTitle);
            HallManager.MyUserInfo.iCutRoomID = logonResult.iCutRoomID;
            HallManager.MyUserInfo.iMasterPower = logonResult.dwMasterPower;
            HallManager.MyUserInfo.byNeedCertifyCellPhone = logonResult.byNeedCertifyCellPhone;
            HallManager.MyUserInfo.iMaxExpVal = logonResult.iMaxLevelExp;
            HallManager.MyUserInfo.iVipLevel = logonResult.iVipLevel;
            HallManager.MyUserInfo.iVipFace = logonResult.iVipFace;
            HallManager.MyUserInfo.iVipAnimation = logonResult.iVipAnimation;
            HallManager.MyUserInfo.byCeritfiyFlag = logonResult.byCeritfiyFlag;
            HallManager.MyUserInfo.byNeedCertifyCellPhone = logonResult.byNeedCertifyCellPhone;
            HallManager.MyUserInfo.iUserCertifyMoney = logonResult.iUserCertifyMoney; 
            HallManager.MyUserInfo.iSignupMatchID = logonResult.iSignupMatchID;
            HallManager.MyUserInfo.iSignupRoomID = logonResult.iSignupRoomID;
            HallManager.MyUserInfo.iCurMatchID = logonResult.iCurMatchID;
            StartCoroutine(CreateHallUIManager());

            NetController.Instance.ZServerManager.StartZHeartBeat();
            // Schedules InvokeCheckVersion for 30 seconds later and sends the client version so
            // the check can pass before then; logout cancels it.
            Invoke("InvokeCheckVersion", 30f);
            Debug.Log("  检测版本号 InvokeCheckVersion");
            NetZServer.Instance.ZServerSocket.SendData(99999, (int)MDM_GR_SYS.MDM_GR_SYS, CheckVersion.ClientVersion);
            NGUIDebug.Log(" Login Accout Success   dwUserID:" + logonResult.dwUserID + "  nickName:" + CommonManager.ByteArrayToString(logonResult.nickName));
            #endregion
        }
        else if (headStruct.dwAssistantID == (int)ASS_GP_LON.ASS_GP_REGISTER)
        {
            // Registration results: success shows nothing here, and each known error code has its
            // own note.
            switch (headStruct.dwHandleCode)
            {
                case (int)GP_LON.ERR_GP_REGISTER_SUCCESS:
                    break;
                case (int)GP_LON.ERR_GP_REGISTER_NAME_REGIST:
                    Loading.Instance.ShowNoteMsg("该用户名已存在，请重新输入！");
                    break;
                case (int)GP_LON.ERR_GP_REGISTER_NAME_ISNULL:
                    Loading.Instance.ShowNoteMsg("用户名不能为空，请重新输入！");
                    break;
                case (int)GP_LON.ERR_GP_REGISTER_PASS_ISNULL:
                    Loading.Instance.ShowNoteMsg("密码不能为空，请重新输入！");
                    break;
                case (int)GP_LON.ERR_GP_REGISTER_NICKNAME_REGIST:
                    Loading.Instance.ShowNoteMsg("该昵称已存在，请重新输入！");
                    break;
                case (int)GP_LON.ERR_GP_REGISTER_REGIST_REACH:
                    Loading.Instance.ShowNoteMsg("您已注册过多帐号，请不要重复注册！");
                    break;
                case (int)GP_LON.ERR_GP_REGISTER_RECOMMENDER_REACH:
                    Loading.Instance.ShowNoteMsg("请不要重复推广！");
                    break;
                case (int)GP_LON.ERR_GP_REGISTER_REGIST_IDCARD_SAVED:
                    Loading.Instance.ShowNoteMsg("该身份证号码已被使用！");
                    break;
                case (int)GP_LON.ERR_GP_REGISTER_EMAIL_ADDRESS:
                    Loading.Instance.ShowNoteMsg("电子邮箱已存在！");
                    break;
                case (int)GP_LON.ERR_GP_REGISTER_RECOMMENDER_ID:
                    Loading.Instance.ShowNoteMsg("填入的推荐人账号不存在！");
                    break;
                case (int)GP_LON.ERR_GP_REGISTER_HASACCOUNT:
                    Loading.Instance.ShowNoteMsg("该玩家账号已存在！");
                    break;
                default:
                    Loading.Instance.ShowNoteMsg("注册失败！");
                    break;
            }
        }
        else if (headStruct.dwAssistantID == (int)ASS_GP_LON.ASS_GP_LOGONBYNAME)
        {
            // Handle codes below the length of Constant.ERR_RP_STRING index that message table;
            // larger codes go to the switch below.
            if (headStruct.dwHandleCode < Constant.ERR_RP_STRING.Length)
            {
                Loading.Instance.ShowNoteMsg(Constant.ERR_RP_STRING[headStruct.dwHandleCode]);
            }
            else
            {
                switch (headStruct.dwHandleCode)
                {
                    case (int)ASS_GP_LON.ERR_GP_LONGIN_NUMBER_OVER://100
                        Loading.Instance.ShowNoteMsg("密码错误次数过多，账号当天被锁定");
                        break;
                    case (int)ASS_GP_LON.ERR_GP_LONGIN_PASS_ERROR://101
                        // Only this case reads the body, to show the remaining tries; with
                        // iPwdErrChance 2 the note reports 2 chances left.
                        MSG_GP_R_Logon_Failed logonFaile = DataParse.BytesToStruct<MSG_GP_R_Logon_Failed>(mainMsg);
                        Loading.Instance.ShowNoteMsg("密码输入错误,还有" + logonFaile.iPwdErrChance + "次机会");
                        break;
                    case (int)ASS_GP_LON.ERR_GP_LONGIN_RUN_REACH://102
                        Loading.Instance.ShowNoteMsg("同一电脑登入用户数量过多！");
                        break;
                    default:
                        Loading.Instance.ShowNoteMsg("登陆失败！");
                        break;
                }
            }

        }
    }

    /// <summary>
    /// Mian 状态 MDM_GP_LIST
    /// </summary>
    private void Handle_MDM_GP_LIST(NetMessageHead headStruct, byte[] mainMsg)
    {

        // Room list body: a fixed header struct, then ComRoomInfo items filling the rest. A body
        // shorter than the header is dropped.
        if (headStruct.dwAssistantID == (int)ASS_GP_LIST.ASS_GP_LIST_ROOMSCORELIST)
        {

            int getRommLength = DataParse.GetStructLength<MSG_GP_SR_GetRoomStruct>();
            if (mainMsg.Length < getRommLength)
            {
                Debug.Log("获取游戏房间数据包错误！");
                return;
            }

            byte[] getRomm = new byte[getRommLength];
            DataParse.MemCpy(getRomm, mainMsg, 0, 0, getRommLength);
            MSG_GP_SR_GetRoomStruct msg = DataParse.BytesToStruct<MSG_GP_SR_GetRoomStruct>(getRomm);


            int roomInfoLength = mainMsg.Length - getRommLength;
            byte[] roomInfos = new byte[roomInfoLength];
            DataParse.MemCpy(roomInfos, mainMsg, 0, getRommLength, roomInfoLength);

            // Each raw room is converted to a RoomInfo before being merged.
            List<ComRoomInfo> tempRoomInfoList = DataParse.ByteListToStructList<ComRoomInfo>(roomInfos);
            List<RoomInfo> addRoomInfoList = new List<RoomInfo>();
            for (int i = 0; i < tempRoomInfoList.Count; i++)
            {
                RoomInfo tempRoom = FormatRoomInfo(tempRoomInfoList[i]);
                addRoomInfoList.Add(tempRoom);
            }


            // All rooms in a reply are filed under the first room's uNameID. That key must already
            // exist from RequestRoomListByGameID, and an empty reply changes nothing.
            if (tempRoomInfoList.Count > 0)
            {
                List<RoomInfo> gameRoomInfoList = HallManager.DicGameRoomList[tempRoomInfoList[0].uNameID];
                for (int i = 0; i < addRoomInfoList.Count; i++)
                {
                    RoomInfo tempRoom = addRoomInfoList[i];
                    // Skips rooms the list already contains, as judged by RoomInfo's equality, so
                    // repeated replies can be merged into the same list.
                    if (!gameRoomInfoList.Contains(tempRoom))
                    {
                        gameRoomInfoList.Add(tempRoom);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Copies a raw ComRoomInfo field by field. The room name is converted from bytes to a string,
    /// and bVIPRoom is true only when the raw byte is exactly 1.
    /// </summary>
    private RoomInfo FormatRoomInfo(ComRoomInfo comRoom)
    {
        RoomInfo roomInfo = new RoomInfo();
        roomInfo.uComType = comRoom.uComType;
        roomInfo.uKindID = comRoom.uKindID;
        roomInfo.uNameID = comRoom.uNameID;
        roomInfo.uRoomID = comRoom.uRoomID;
        roomInfo.uPeopleCount = comRoom.uPeopleCount;
        roomInfo.uDeskPeople = comRoom.uDeskPeople;
        roomInfo.uDeskCount = comRoom.uDeskCount;
        roomInfo.uServicePort = comRoom.uServicePort;
        roomInfo.szServiceIP = comRoom.szServiceIP;
        roomInfo.szGameRoomName = CommonManager.ByteArrayToString(comRoom.szGameRoomName);
        roomInfo.uVirtualUser = comRoom.uVirtualUser;
        roomInfo.uVirtualGameTime = comRoom.uVirtualGameTime;
        roomInfo.uVer = comRoom.uVer;
        roomInfo.dwRoomRule = comRoom.dwRoomRule;
        roomInfo.bVIPRoom = comRoom.bVIPRoom == 1;
        roomInfo.iLessPoint = comRoom.iLessPoint;
        roomInfo.iBasePoint = comRoom.iBasePoint;
        roomInfo.iLessMoney2Enter = comRoom.iLessMoney2Enter;
        roomInfo.iMaxMoney2Enter = comRoom.iMaxMoney2Enter;
        roomInfo.uBattleRoomID = comRoom.uBattleRoomID;
        roomInfo.uBattleIndex = comRoom.uBattleIndex;
        roomInfo.iMatchID = comRoom.iMatchID;
        roomInfo.iMatchTpye = comRoom.iMatchTpye;
        roomInfo.iContestType = comRoom.iContestType;
        roomInfo.iContesPropID = comRoom.iContesPropID;
        roomInfo.iContesPropCount = comRoom.iContesPropCount;
        roomInfo.iContesMoney = comRoom.iContesMoney;
        roomInfo.iContestID = comRoom.iContestID;
        roomInfo.iContestMaxPeople = comRoom.iContestMaxPeople;
        roomInfo.iContestStatus = comRoom.iContestStatus;
        roomInfo.szProxySrvIP = comRoom.szProxySrvIP;
        roomInfo.iRoomLevel = comRoom.iRoomLevel;
        return roomInfo;
    }

    /// <summary>
    /// Forwards to the hall UI's marquee; it does nothing before the hall UI exists, and the
    /// default shows all message types.
    /// </summary>
    public void StartMaqMsg(int _msg_type = (int)ShowMaqMsgType.AllType)
    {
        if (m_HallUIManager != null)
        {
            m_HallUIManager.StartMaqMsg(_msg_type);
        }
    }

    /// <summary>
    /// 更新UI中的用户信息
    /// </summary>
    public void FlashUserInfo()
    {

        // Pushes the current user info into each money view that currently exists; each is checked
        // on its own, so the call also works from the login screen or inside a game.
        if (m_HallUIManager != null)
        {
            m_HallUIManager.UIUserManager.ShowInfo(CommonBase._MyUserInfo);
        }
        if (UIBank.Instance != null)
        {
            UIBank.Instance.ShowBankMoneyInfo();
        }
        if (UICardPay.Instance != null)
        {
            UICardPay.Instance.UpdateMyMoney();
        }
        if (UICZList.Instance != null)
        {
            UICZList.Instance.UpdateMyMoney();
        }
        if (UIPayByInterface.Instance != null)
        {
            UIPayByInterface.Instance.UpdateMyMoney();
        }
        if (UIRoom_ShiTou.Instance != null)
        {
            UIRoom_ShiTou.Instance.ShowShiTouJianDaoConfigInfo();
        }
        if (NetWServer.Instance.UI_GameBank != null)
        {
            NetWServer.Instance.UI_GameBank.ShowBankMoneyInfo();
        }
        if (UIBank12000100.Instance != null)
        {
            UIBank12000100.Instance.RefreshUI();
        }
        if (GameUIManager_12000100.Instance != null)
        {
            GameUIManager_12000100.Instance.RefreshMoney();
        }
    }

    /// <summary>
    /// 多用于判断是否是账号登录
    /// </summary>
    public bool IsAccountLogin
    {
        get
        {
            // Returns true for both account login (1) and phone login (2); only other values, such
            // as the initial 0, give false.
            if (Login_Way == 1 || Login_Way == 2)
            {
                return true;
            }
            return false;
        }
    }

    public static HallManager Instance
    {
        get
        {
            // Searches the scene on first access, and again whenever the cached component has been
            // destroyed; returns null if no HallManager exists.
            if (myInstance == null)
            {
                myInstance = FindObjectOfType(typeof(HallManager)) as HallManager;
            }
            return myInstance;
        }
    }
}
