/*
 * 用  途：超级石头剪刀布房间管理类
 * */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Room screen for the game. On start it picks a room from the hall's room list and connects to
/// that room's server. Three toggles then switch between the BaiLei, LeiTai and ZhanJi panels.
/// Failure dialogs and the back button return to the hall through OnBtnExitPress.
/// </summary>
public class UIRoom_ShiTou : MonoBehaviour
{
    /// <summary>
    /// 返回按钮
    /// </summary>
    UIButton mUIBtn_Exit;
    /// <summary>
    /// 设置按钮
    /// </summary>
    UIButton mUIBtn_Set;
    /// <summary>
    /// 擂台切换按钮
    /// </summary>
    UIToggle UIToggle_LeiTai;
    /// <summary>
    /// 百雷切换按钮
    /// </summary>
    UIToggle UIToggle_BaiLei;
    /// <summary>
    /// 战绩切换按钮
    /// </summary>
    UIToggle UIToggle_ZhanJi;

    [System.NonSerialized]
    /// <summary>
    /// 百雷管理脚本
    /// </summary>
    public UIBaiLei BaiLeiManager;
    [System.NonSerialized]
    /// <summary>
    /// 百雷成功管理脚本
    /// </summary>
    public UIBaiLeiSuccess BaiLeiSuccessManager;
    [System.NonSerialized]
    /// <summary>
    /// 擂台管理脚本
    /// </summary>
    public UILeiTaiList LeiTaiListManager;
    [System.NonSerialized]
    /// <summary>
    /// 战绩管理脚本
    /// </summary>
    public UIZhanjiList ZhanJiListManager;

    /// <summary>
    /// 单例类
    /// </summary>
    public static UIRoom_ShiTou Instance;

    /// <summary>
    /// 记录连接次数，超过三次，取消重新连接
    /// </summary>
    int mConnectCount = 0;
    /// <summary>
    /// 房间列表，用于连接房间服务器
    /// </summary>
    List<RoomInfo> AllRoomList = new List<RoomInfo>();

    /// <summary>
    /// Each child is bound by a fixed path, and a missing child leaves its field null.
    /// OnToggleChange and SetToggle3 read all three toggles without a check, so those three
    /// children must exist.
    /// </summary>
    void Awake()
    {
        Instance = this;
        Transform mTrans = null;
        // All three toggles share OnToggleChange, so that handler works out the visible panel from
        // the current toggle values rather than from which toggle fired.
        mTrans = transform.FindChild("Top/Toggle_LT");
        if (mTrans)
        {
            UIToggle_LeiTai = mTrans.GetComponent<UIToggle>();
            EventDelegate.Set(UIToggle_LeiTai.onChange, OnToggleChange);
        }
        mTrans = transform.FindChild("Top/Toggle_BL");
        if (mTrans)
        {
            UIToggle_BaiLei = mTrans.GetComponent<UIToggle>();
            EventDelegate.Set(UIToggle_BaiLei.onChange, OnToggleChange);
        }
        mTrans = transform.FindChild("Top/Toggle_ZJ");
        if (mTrans)
        {
            UIToggle_ZhanJi = mTrans.GetComponent<UIToggle>();
            EventDelegate.Set(UIToggle_ZhanJi.onChange, OnToggleChange);
        }
        mTrans = transform.FindChild("Top/Button_Back");
        if (mTrans)
        {
            mUIBtn_Exit = mTrans.GetComponent<UIButton>();
            EventDelegate.Set(mUIBtn_Exit.onClick, OnBtnExitPress);
        }
        mTrans = transform.FindChild("Top/Button_Set");
        if (mTrans)
        {
            mUIBtn_Set = mTrans.GetComponent<UIButton>();
            EventDelegate.Set(mUIBtn_Set.onClick, OnBtnSetPress);
        }
        mTrans = transform.FindChild("BL_Team");
        if (mTrans)
        {
            BaiLeiManager = mTrans.gameObject.GetComponent<UIBaiLei>();
        }
        mTrans = transform.FindChild("BLJG_Team");
        if (mTrans)
        {
            BaiLeiSuccessManager = mTrans.gameObject.GetComponent<UIBaiLeiSuccess>();
        }
        mTrans = transform.FindChild("LTList");
        if (mTrans)
        {
            LeiTaiListManager = mTrans.gameObject.GetComponent<UILeiTaiList>();
        }
        mTrans = transform.FindChild("ZJList");
        if (mTrans)
        {
            ZhanJiListManager = mTrans.gameObject.GetComponent<UIZhanjiList>();
        }
    }

    void Start()
    {
        //进来这里的时候，我们就锁定了房间为超级石头剪刀布的房间。
        AllRoomList = new List<RoomInfo>(HallManager.DicGameRoomList[ConfigInfo.ShiTouJianDaoBuGameID]);
        // The game ID must already be a key in DicGameRoomList, or the indexer throws
        // KeyNotFoundException. The list is copied, so removing tried rooms below never changes
        // the hall's own list.
        EnterShiTouGameRoom();
    }

    void OnEnable()
    {
        // This is set on every enable, not only once, so it is restored each time the room is
        // shown again.
        ShitouJianDaobu.UIFunction.mono = this;
    }

    /// <summary>
    /// 隐藏页签1、2设置页签3为显示
    /// </summary>
    public void SetToggle3()
    {
        // Changing these values can fire OnToggleChange. Once ZhanJi is true, that handler shows
        // the ZhanJi panel and requests a fresh history.
        UIToggle_BaiLei.value = false;
        UIToggle_LeiTai.value = false;
        UIToggle_ZhanJi.value = true;
    }

    #region 房间函数 加入石头剪刀布房间

    /// <summary>
    /// 加入石头剪刀布房间
    /// </summary>
    void EnterShiTouGameRoom()
    {
        // On an empty list a new room list is requested at once. The user then gets up to three
        // retry prompts, while mConnectCount is 0, 1 and 2; after that only the exit is offered.
        // Each retry copies DicGameRoomList again after the prompt closes, so it depends on the
        // reply having arrived by then.
        if (AllRoomList.Count <= 0)
        {
            Debug.LogError("  房间为空，加入失败！CurrentGameID:" + HallManager.CurrentGameID);
            //为空重新请求房间列表
            HallManager.Instance.RequestRoomListByGameID(ConfigInfo.ShiTouJianDaoBuGameID);
            if (mConnectCount <= 2)
            {
                mConnectCount++;
                Loading.Instance.ShowBoxMsg("与服务器失去连接了，即将重新连接。", delegate ()
                {
                    AllRoomList = new List<RoomInfo>(HallManager.DicGameRoomList[ConfigInfo.ShiTouJianDaoBuGameID]);
                    EnterShiTouGameRoom();
                }, true, false, true, false, null);
            }
            else
            {
                Loading.Instance.ShowBoxMsg("完全联系不上服务器，请重新检查一下网络吧。", OnBtnExitPress, true, false, true, false, null);
            }
        }
        else
        {
            //先进行人数排序，优先选择房间内多的房间
            AllRoomList.Sort(delegate (RoomInfo a, RoomInfo b) { return (b.uPeopleCount - b.uVirtualUser).CompareTo(a.uPeopleCount - a.uVirtualUser); });
            // After the descending sort by real players (uPeopleCount minus uVirtualUser), the
            // loop stops at the first room with at most 90 real players. Example: real counts 120,
            // 95, 60, 10 select the room with 60. If every room has more than 90, the loop ends on
            // the last, least full room. tRoomInfo is never null here because the list is
            // non-empty.
            RoomInfo tRoomInfo = null;
            uint tPeopleCount = 0;
            for (int i = 0; i < AllRoomList.Count; i++)
            {
                tRoomInfo = AllRoomList[i];
                tPeopleCount = tRoomInfo.uPeopleCount - tRoomInfo.uVirtualUser;
                if (tPeopleCount <= 90)
                {
                    break;
                }
            }
            EnterGameRoom(tRoomInfo);
        }
    }

    /// <summary>
    /// 加入游戏房间
    /// </summary>
    public void EnterGameRoom(RoomInfo roomInfo)
    {
        // Entry is refused when money is below iLessMoney2Enter, and the refusal leaves the room
        // through OnBtnExitPress.
        if (CommonBase._MyUserInfo.iMoney < roomInfo.iLessMoney2Enter)
        {
            Debug.LogError(" CommonBase._MyUserInfo.iMoney < roomInfo.iLessMoney2Enter iMoney:" + CommonBase._MyUserInfo.iMoney + "  iLessMoney2Enter:" + roomInfo.iLessMoney2Enter);
            Loading.Instance.ShowBoxMsg("您身上的"+ CommonManager.GetMoneyName() + "少于进入限制" + roomInfo.iLessMoney2Enter, OnBtnExitPress, true, false, false, false, null);
            return;
        }
        // The cap applies only when iMaxMoney2Enter is above 1 and above the lower limit, so a
        // maximum of 0 or 1 means no cap. Example: limits 1000 and 50000 refuse 60000 money, while
        // limits 1000 and 0 let it through.
        if (CommonBase._MyUserInfo.iMoney > roomInfo.iMaxMoney2Enter && roomInfo.iMaxMoney2Enter > 1 && roomInfo.iLessMoney2Enter < roomInfo.iMaxMoney2Enter)
        {
            Debug.LogError("你身上的"+ CommonManager.GetMoneyName() + CommonBase._MyUserInfo.iMoney + "超过了房间限制" + roomInfo.iMaxMoney2Enter + "，请去更高级的场次过瘾吧！");
            Loading.Instance.ShowBoxMsg("你身上的" + CommonManager.GetMoneyName() + CommonBase._MyUserInfo.iMoney + "超过了房间限制" + roomInfo.iMaxMoney2Enter + "，请去更高级的场次过瘾吧！", OnBtnExitPress, true, false, false, false, null);
            return;
        }
        string serverIP = null;
        int Port = 0;
        List<ServerAddress> tServerAddressList = new List<ServerAddress>();
        // Up to ten proxy entries are read. A null array or a zero entry is skipped, and every
        // address gets the room's single uServicePort.
        for (int i = 0; i < 10; i++)
        {
            if (roomInfo.szProxySrvIP != null && roomInfo.szProxySrvIP[i] != 0)
            {
                // Each entry is an integer. BitConverter turns it into bytes in machine byte
                // order, and GetIPByBytes makes the address text that IPAddress.Parse then reads.
                serverIP = NetController.Instance.ZServerManager.ZServerSocket.GetIPByBytes(System.BitConverter.GetBytes(roomInfo.szProxySrvIP[i]));
                Port = (int)roomInfo.uServicePort;
                Debug.Log("w服务器的IP serverIP:=" + serverIP + "  端口 port:=" + Port + " uRoomID:" + roomInfo.uRoomID);
                ServerAddress tServerAddress = new ServerAddress();
                tServerAddress.ServerIPAddress = System.Net.IPAddress.Parse(serverIP);
                tServerAddress.ServerPort = Port;
                tServerAddressList.Add(tServerAddress);
            }
        }
        // The tried room is removed from AllRoomList in both branches, so a later retry (after a
        // timeout or no address) moves on to another candidate. With no address the method
        // recurses; once every room has been removed, the empty-list retry path takes over.
        if (tServerAddressList.Count > 0)
        {
            roomInfo.ServerAddressList = tServerAddressList;
            NetWServer.Instance.CurrentRoomInfo = roomInfo;
            AllRoomList.Remove(roomInfo);
            ConnectRoomServer();
        }
        else
        {
            AllRoomList.Remove(roomInfo);
            EnterShiTouGameRoom();
            Debug.LogError("加入房间失败，没有房间！");
        }
    }

    /// <summary>
    /// 登录进房间服务器
    /// </summary>
    public void ConnectRoomServer()
    {
        // The loading box waits 9 seconds. On timeout the user may restart room selection, which
        // tries another room because the failed one was already removed.
        Loading.Instance.ShowLoadingMsg("登录房间服务器中", "登陆房间服务器超时，请检查你的网络是否良好！", 9f,
            delegate () //超时
            {
                Loading.Instance.ShowBoxMsg("登陆房间服务器超时，请检查你的网络是否良好，是否重新加载？", delegate () { EnterShiTouGameRoom(); }, false, false, false, false, null);
            }, true);
        // The virtual desk config is replaced before connecting, so no values from an earlier room
        // carry into this connection.
        NetWServer.Instance.BJLVirtualDeskCfg = new MSG_GR_GAME_BJL_VIRTUAL_DESK();//重置百人虚拟桌子配置信息
        // This uses the address list stored on CurrentRoomInfo in EnterGameRoom, so the method
        // must run only after that assignment.
        NetController.Instance.Test_ConnectServer(NetWServer.Instance.CurrentRoomInfo.ServerAddressList, ServerTypes.W_SERVER);
    }

    /// <summary>
    /// 获取石头剪刀布配置信息
    /// </summary>
    public void GetShiTouJianDaoConfig()
    {
        NetWServer.Instance.WServerSocket.SendData(102, 25, 0u);
        Debug.Log(" GetShiTouJianDaoConfig 获取石头剪刀布的配置");
    }

    /// <summary>
    /// 获取战绩列表
    /// </summary>
	public void GetZhanjiList()
    {
        // The shared history list is emptied before the request. UIZhanjiList.RefreshSInfo reads
        // that same list, so it shows only records added after this call.
        ShitouJianDaobu.DataMgr.Inistance.HistoryList.Clear();
        NetWServer.Instance.WServerSocket.SendData(102, 24, 0u);
    }


    /// <summary>
    /// 获取擂台列表
    /// </summary>
    public void GetLeiTaiList()
    {
    }

    /// <summary>
    /// 显示石头剪刀布配置信息
    /// </summary>
    public void ShowShiTouJianDaoConfigInfo()
    {
        if (BaiLeiManager)
        {
            BaiLeiManager.ShowInfo();
        }
    }

    /// <summary>
    /// 显示加载界面
    /// </summary>
    public void ShowLoadingMsg()
    {
        Loading.Instance.ShowLoadingMsg("正在加载数据", "加载超时！");
    }

    /// <summary>
    /// 隐藏加载界面
    /// </summary>
    public void HideLoadingMsg()
    {
        Loading.Instance.HideLoadingMsg();
    }

    /// <summary>
    /// 显示百雷中了
    /// </summary>
    public void ShowBLSuccess()
    {
        // Every panel is hidden first, so only the success panel is visible afterwards.
        SetAllTeamDisable();
        // The stored count is read with a default of 0 and increased by one, so the first success
        // stores 1.
        int tToday = CommonManager.GetIntPlayerPrefs(ConfigInfo.Key_TodayBLCount, 0);
        tToday++;
        PlayerPrefs.SetInt(ConfigInfo.Key_TodayBLCount, tToday);
        if (BaiLeiSuccessManager)
        {
            BaiLeiSuccessManager.gameObject.SetActive(true);
            BaiLeiSuccessManager.ShowInfo();
        }
    }

    #endregion 房间函数

    /// <summary>
    /// Panels are hidden first, then the first toggle found on decides which panel is shown,
    /// checked in the order BaiLei, LeiTai, ZhanJi. Choosing ZhanJi also requests a fresh history
    /// each time. If no toggle is on, every panel stays hidden.
    /// </summary>
    void OnToggleChange()
    {
        SetAllTeamDisable();
        if (UIToggle_BaiLei.value)
        {
            if (BaiLeiManager)
            {
                BaiLeiManager.gameObject.SetActive(true);
            }
        }
        else
        if (UIToggle_LeiTai.value)
        {
            GetLeiTaiList();
            if (LeiTaiListManager)
            {
                LeiTaiListManager.gameObject.SetActive(true);
            }
        }
        else
        if (UIToggle_ZhanJi.value)
        {
            GetZhanjiList();
            if (ZhanJiListManager)
            {
                ZhanJiListManager.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 隐藏所有Toggle页签
    /// </summary>
    public void SetAllTeamDisable()
    {
        // This also hides the success panel, which no toggle shows, so switching tabs closes it.
        if (BaiLeiManager)
        {
            BaiLeiManager.gameObject.SetActive(false);
        }
        if (LeiTaiListManager)
        {
            LeiTaiListManager.gameObject.SetActive(false);
        }
        if (ZhanJiListManager)
        {
            ZhanJiListManager.gameObject.SetActive(false);
        }
        if (BaiLeiSuccessManager)
        {
            BaiLeiSuccessManager.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 点击返回按钮
    /// </summary>
    public void OnBtnExitPress()
    {
        //断开与房间服务器的连接
        if (NetWServer.Instance.WServerSocket.IsConnect)
        {
            // The socket is closed only while connected. The room is then destroyed and the hall
            // is shown with its desk view hidden.
            NetWServer.Instance.WServerSocket.CloseSocket(true);
        }
        Loading.Instance.DestroyGameObject(this.gameObject);
        HallUIManager.Instance.gameObject.SetActive(true);
        HallUIManager.Instance.UIDeskManager.gameObject.SetActive(false);
    }

    /// <summary>
    /// 点击设置按钮
    /// </summary>
    void OnBtnSetPress()
    {
        ShitouJianDaobu.UIFunction.LoadGameSet();
    }
    /// <summary>
    /// 载入游戏设置
    /// </summary>
    /// <returns></returns>
    IEnumerator CreateGameSet()
    {
        // UICamera.ignoreRaycast is set back to false on both the error path and the success path,
        // so UI input resumes either way.
        WWW www = new WWW(CommonManager.GetAssetBundleFilePath(11000100u, true, "/Prefab/Game/Game_Set.u3d"));
        yield return www;
        if (www.error != null)
        {
            //error
            UICamera.ignoreRaycast = false;
        }
        else
        {
            UICamera.ignoreRaycast = false;
            // The instance is parented under this room with zero local position and unit scale, so
            // it is placed relative to the room.
            GameObject tGoPrefab = Instantiate(www.assetBundle.mainAsset) as GameObject;
            tGoPrefab.transform.parent = this.transform;
            tGoPrefab.transform.localPosition = Vector3.zero;
            tGoPrefab.transform.localScale = Vector3.one;
            // Unload(false) frees the bundle but keeps the object just instantiated from it.
            www.assetBundle.Unload(false);
        }
    }
}
