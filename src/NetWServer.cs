/*
 * Drives the client side of the W server connection from a Unity MonoBehaviour. Packets queued in
 * WServerMessageList are drained a few per frame in Update and dispatched by main and assistant
 * ID. The handlers keep the room user list, the desk table and the local user's seat in step with
 * the server, and pass game events on to the loaded GameBase. Logon runs through server-list
 * reply, room logon, logon success (which rebuilds the desk table) and logon finish; after that
 * the client shows the desk list, asks for a seat through QuickJoinDesk, or loads the game through
 * StartGame and LoadGameScene. Static flags polled in Update hide the hall once the game is
 * listening, tear the game down and stand the user up when it closes, and close the socket. A
 * four-second heartbeat counts unanswered sends and, when too many build up, closes the socket,
 * which leads either back to the room list or to a reconnect loop.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Meant to exist once in the scene. Other components reach it through the Instance property or
/// through the static request flags that Update polls.
/// </summary>
public class NetWServer : MonoBehaviour
{
    /// <summary>
    /// Created by Init. Every send, connect and IsConnect check in this class goes through this
    /// socket, so Init has to run before the first packet is handled.
    /// </summary>
    public NetSocket WServerSocket;      //处理W服务器相关的Socket

    /// <summary>
    /// FIFO queue of raw packets. Update always takes the item at index 0, so packets are handled
    /// in the order they were added.
    /// </summary>
    public List<byte[]> WServerMessageList = new List<byte[]>();
    /// <summary>
    /// Users known in the room, looked up by uiUserID through Find. Desk slots in DicDeskList hold
    /// references to these same objects, so a field changed here also shows through the desk table.
    /// Cleared on logon success.
    /// </summary>
    public List<SUserBaseInfo> RoomUserList = new List<SUserBaseInfo>();//玩家信息列表
    /// <summary>
    /// Maps desk index to DeskInfo. It is rebuilt on logon success with keys 0 to uDeskCount-1, and
    /// QuickJoinDesk relies on those contiguous keys when it indexes it with a loop counter.
    /// </summary>
    public Dictionary<int, DeskInfo> DicDeskList = new Dictionary<int, DeskInfo>();

    private NetController NetManager;

    [NonSerialized]
    public int WHeartBeatLostCount = 0;
    public List<SUserBaseInfo> DeskUserList = new List<SUserBaseInfo>();//桌子中坐下的玩家信息列表
    /// <summary>
    /// Keyed by desk number and filled from ASS_GR_DESK_STATION2 lists, where a later entry for the
    /// same desk replaces the earlier one. Entries are removed when ASS_GR_DEL_CRTEATE_DESK
    /// arrives.
    /// </summary>
    public Dictionary<byte, MSG_GR_DeskStation2> DeskStationList = new Dictionary<byte, MSG_GR_DeskStation2>();//桌子中坐下的玩家信息列表

    /// <summary>
    /// Desk that QuickJoinDesk last sent a sit request for. The next candidate search skips it. It
    /// is reset to -1 on logon success and when the user's own sit is confirmed.
    /// </summary>
    int PreDeskIndex = -1;
    /// <summary>
    /// Raised on each failed sit result and reset to 0 on success or on the user's own sit
    /// confirmation.
    /// </summary>
    int SitErrorCount = 0;
    /// <summary>
    /// Request flag: Update clears it and then tears down the game client, so each raise is handled
    /// once.
    /// </summary>
    public static bool IsCloseClientSocket = false;
    /// <summary>
    /// Request flag: Update clears it and then calls CloseServerSocket.
    /// </summary>
    public static bool IsCloseServerSocket = false;
    /// <summary>
    /// 是否关闭客户端
    /// </summary>
    [NonSerialized]
    public bool IsCloseClient = false;
    /// <summary>
    /// 是否正在监听服务器
    /// </summary>
    public static bool IsListenSuccess = false;

    /// <summary>
    /// 跑点服配置
    /// </summary>
    public MSG_PaoDian_Config PaoDianCofig;
    /// <summary>
    /// Stays null until ASS_GR_BJ_VIRTUALDESK arrives. QuickJoinDesk passes it with the room rule
    /// to IsBJLVirtualDeskType to decide whether every desk is a candidate.
    /// </summary>
    public MSG_GR_GAME_BJL_VIRTUAL_DESK BJLVirtualDeskCfg = null;

    [NonSerialized]
    public byte OldDeskNo = 255;
    [NonSerialized]
    public byte OldDeskStation = 255;
    /// <summary>
    /// Supplies uDeskCount and uDeskPeople, which size the desk table, plus the room rule flags and
    /// uNameID used for loading. It is replaced with a fresh RoomInfo when room logon fails.
    /// </summary>
    public RoomInfo CurrentRoomInfo = new RoomInfo();
    float StartGameTime = 0.0f;
    /// <summary>
    /// Set in StartGame. It is cleared when the install check fails or when the client closes, so
    /// it stays true for the whole time a loaded game is running.
    /// </summary>
    bool IsStartGame = false;//是否正在启动游戏中，防止重复启动
    [NonSerialized]
    public string WServerIP = string.Empty;  //W服务器的IP地址
    [NonSerialized]
    public int WServerPort = 0;  //W服务器的端口

    [NonSerialized]
    public GameBase GameManager;
    /// <summary>
    /// Kept loaded while the game runs so that its assets stay usable. It is unloaded with true,
    /// which also drops loaded objects, either on client close or through ReleaseGameBundle.
    /// </summary>
    UnityEngine.AssetBundle _gameAssetBundle;

    [NonSerialized]
    public UIGameBank UI_GameBank;
    [NonSerialized]
    public TweenAlpha TweenAlpha_GameLoading;
    /// <summary>
    /// 是否正在加载游戏场景
    /// </summary>
    [NonSerialized]
    public bool IsLoadingGame = false;//是否正在加载游戏场景
    /// <summary>
    /// 是否加载游戏完成
    /// </summary>
    [NonSerialized]
    public bool HasLoadGameFinish = false;

    /// <summary>
    /// Cache for Instance, filled on first access.
    /// </summary>
    static NetWServer myInstance;

    public static NetWServer Instance
    {
        // Searches the scene only while the cache is empty. If no NetWServer exists,
        // FindObjectOfType returns null and the next access searches again.
        get
        {
            if (myInstance == null)
            {
                myInstance = FindObjectOfType(typeof(NetWServer)) as NetWServer;
            }
            return myInstance;
        }
    }


    public void Init(NetController controller)
    {
        // Builds the W server socket from the controller. Must run before any packet is queued or
        // any send is made.
        WServerSocket = new NetSocket(controller, ServerTypes.W_SERVER, true, 0);
        NetManager = controller;
    }

    /// <summary>
    /// Called every frame. It drains part of the packet queue and then acts on the polled flags in
    /// a fixed order: listen success, server close, client close, loading finished.
    /// </summary>
    void Update()
    {
        // Batch size grows with the backlog. For example, with 12 packets queued this frame
        // handles 10; with the 2 left, the next frame handles 1 and the one after that handles the
        // last.
        if (WServerMessageList.Count > 10)
        {
            for (int i = 0; i < 10; i++)
            {
                byte[] lpBase = WServerMessageList[0];
                WServerMessageList.RemoveAt(0);
                HandleWServerData(lpBase);
            }
        }
        else if (WServerMessageList.Count > 5)
        {
            for (int i = 0; i < 5; i++)
            {
                byte[] lpBase = WServerMessageList[0];
                WServerMessageList.RemoveAt(0);
                HandleWServerData(lpBase);
            }
        }
        else if (WServerMessageList.Count > 0)
        {
            byte[] lpBase = WServerMessageList[0];
            WServerMessageList.RemoveAt(0);
            HandleWServerData(lpBase);
        }
        // The flag is cleared before it is acted on, so the hall is hidden and the queue is joined
        // only once per raise.
        if (IsListenSuccess)
        {
            IsListenSuccess = false;
            // Moves the hall root to y 10000 and switches off its camera and desk UI, which takes
            // the hall out of view while the game runs. The close-client branch puts the root back
            // at the origin.
            HallManager.Instance.Parent_Root.position = new Vector3(HallManager.Instance.Parent_Root.position.x, 10000, HallManager.Instance.Parent_Root.position.z);
            HallUIManager.Instance.UIDeskManager.gameObject.SetActive(false);
            HallManager.Instance.Obj_HallUI_Camera.SetActive(false);
            Loading.Instance.HideLoadingMsg();
            // In auto-sit rooms the server is asked to place the user in the join queue, instead
            // of the user choosing a desk.
            if (CommonManager.IsAutoSit(CurrentRoomInfo.dwRoomRule))
            {
                WServerSocket.SendData((int)MainID_t.MDM_GR_STATUS, (int)ASS_GR_USER_MESSAGE.ASS_GR_JOIN_QUEUE, 0);
            }
            // Replays the seated users at the user's desk to the game, which now exists and is
            // listening.
            ListenClientSuccess();
        }
        if (IsCloseServerSocket)
        {
            IsCloseServerSocket = false;
            // Either returns to the room list or reconnects, depending on IsCloseClient.
            CloseServerSocket();
        }
        if (IsCloseClientSocket)
        {
            IsCloseClientSocket = false;
            // Clearing IsStartGame here is what lets StartGame run again for the next game.
            IsStartGame = false;
            StartCoroutine(Loading.Instance.PlayBGMusic(GameSet.BGMusicVolume));
            // Marks this as a deliberate client close, so the next CloseServerSocket returns to
            // the room list instead of reconnecting.
            IsCloseClient = true;
            HallUIManager.Instance.UIDeskManager.gameObject.SetActive(true);
            HallManager.Instance.Parent_Root.position = new Vector3(0, 0, 0);
            HallManager.Instance.Obj_HallUI_Camera.SetActive(true);
            if (GameManager != null)
            {
                // The game object is destroyed before its asset bundle is unloaded with true,
                // which also frees the assets loaded from it.
                Loading.Instance.DestroyGameObject(GameManager.gameObject);
                GameManager = null;
                if (_gameAssetBundle)
                {
                    _gameAssetBundle.Unload(true);
                }
                _gameAssetBundle = null;
            }

            //在这里发送用户起来的操作 
            if (WServerSocket.IsConnect)
            {
                Debug.LogError("发送用户起来的操作! ASS_GR_USER_UP ");

                // Stands the user up on the server only while the socket is connected; otherwise
                // the stand-up is skipped.
                WServerSocket.SendData((int)MainID_t.MDM_GR_STATUS, (int)ASS_GR_USER_MESSAGE.ASS_GR_USER_UP, 0);
            }
        }

        //游戏加载完成
        if (IsLoadingGame && HasLoadGameFinish)
        {
            // Both flags are cleared first so the fade starts once. HasLoadGameFinish is only
            // acted on here, while IsLoadingGame is still true.
            IsLoadingGame = false;
            HasLoadGameFinish = false;
            TweenAlpha_GameLoading.enabled = true;  //播放动画                      
            Loading.Instance.HideLoadingMsg();
            // The loading overlay removes itself through OnDestroyGameLoading once the fade
            // finishes.
            TweenAlpha_GameLoading.SetOnFinished(OnDestroyGameLoading);
        }
    }

    #region 处理W服务器的数据
    /// <summary>
    /// Decodes one queued packet and dispatches it on dwMainID, then on dwAssistantID. Packets
    /// arriving while the socket is not connected are dropped.
    /// </summary>
    void HandleWServerData(byte[] msgData)
    {
        // Zeroed before any check, so even a packet that is dropped below counts as a reply for
        // the heartbeat.
        WHeartBeatLostCount = 0;
        // 24 bytes is the smallest packet handled; anything shorter, or null, is ignored.
        if (msgData == null || msgData.Length < 24)
        {
            return;
        }
        if (!WServerSocket.IsConnect)
        {
            return;
        }
        byte[] mainMsg = null;
        // The packet is split using the same 24: the returned part is read as NetMessageHead, and
        // mainMsg holds the body each case parses.
        byte[] dataMsg = DataParse.ReceiveData(msgData, out mainMsg, 24);
        NetMessageHead headStruct = DataParse.BytesToStruct<NetMessageHead>(dataMsg);

        switch (headStruct.dwMainID)
        {
            case (int)MainID_t.MDM_CONNECT:
                {
                    if (headStruct.dwAssistantID == (int)AssistantID_t.ASS_CONNECT_SUCCESS)
                    {
                        // Answers with the same main and assistant IDs that CS_SEND_WHEART_BEAT
                        // uses for its heartbeat.
                        WServerSocket.SendData((int)MainID_t.MDM_CONNECT, (int)AssistantID_t.ASS_CONNECT_SUCCESS, 0);
                    }
                    else if (headStruct.dwAssistantID == (int)AssistantID_t.ASS_GP_SERVER_LIST_ROOT || headStruct.dwAssistantID == (int)AssistantID_t.ASS_GP_SERVER_LIST_CHILD)
                    {
                        //登陆房间服务器
                        MSG_GR_S_RoomLogon roomLogon = new MSG_GR_S_RoomLogon(0);
                        // Room logon is built from the current room's uNameID and the stored user
                        // ID and MD5 password, then sent as ASS_GR_LOGON_BY_NAMEID.
                        roomLogon.uNameID = Instance.CurrentRoomInfo.uNameID;
                        roomLogon.dwUserID = CommonBase._MyUserInfo.uiUserID;

                        // Version fields are sent as these literal values.
                        roomLogon.uRoomVer = 4;
                        roomLogon.uGameVer = 0;
                        CommonBase._MyUserInfo.szMD5PassWord.CopyTo(roomLogon.szMD5Pass, 0);

                        WServerSocket.SendData<MSG_GR_S_RoomLogon>(roomLogon, (int)MainID_t.MDM_REGISTER, (int)AssistantID_t.ASS_GR_LOGON_BY_NAMEID);
                        Debug.Log("开始登录 w 服务器");
                    }

                }
                break;
            case (int)MainID_t.MDM_REGISTER:
                {
                    if (headStruct.dwAssistantID == (int)AssistantID_t.ASS_GR_LOGON_ERROR)
                    {
                        // Clearing the room info means a failed logon leaves no stale desk count
                        // or rule behind.
                        Instance.CurrentRoomInfo = new RoomInfo();
                        Loading.Instance.HideLoadingMsg();
                        // Codes without a branch below keep this default text.
                        string note = "未知错误";
                        if (headStruct.dwHandleCode == (int)SEVERINFO_LOGON_RESULTS.NET_SERVERINFO_LOGON_RESULTS_PASS)
                        {
                            note = "未知错误!";
                        }
                        else if (headStruct.dwHandleCode == 2)
                        {
                            note = "用户不存在!";
                        }
                        else if (headStruct.dwHandleCode == 3)
                        {
                            note = "用户密码错误!";
                        }
                        else if (headStruct.dwHandleCode == 4)
                        {
                            note = "用户帐号禁用!";
                        }
                        else if (headStruct.dwHandleCode == 5)
                        {
                            note = "登陆 IP 禁止!";
                        }
                        else if (headStruct.dwHandleCode == 6)
                        {
                            note = "不是指定地址!";
                        }
                        else if (headStruct.dwHandleCode == 7)
                        {
                            note = "会员游戏房间!";
                        }
                        else if (headStruct.dwHandleCode == 8)
                        {
                            note = "正在其他房间!";
                            // For this code the body starts with the ID of the room the user is
                            // already in.
                            uint roomID = BitConverter.ToUInt32(mainMsg, 0);
                            RoomInfo enterRoom = null;
                            //寻找进入的房间对象
                            List<uint> keyList = new List<uint>(HallManager.DicGameRoomList.Keys);
                            // All games' room lists are merged into one list so the room can be
                            // found by uRoomID alone; the first match wins.
                            List<RoomInfo> roomList = new List<RoomInfo>();
                            for (int i = 0; i < keyList.Count; i++)
                            {
                                List<RoomInfo> roomInfoList = HallManager.DicGameRoomList[keyList[i]];
                                roomList.AddRange(roomInfoList);
                            }
                            //根据房间的ID获得服务端的房间信息
                            for (int i = 0; i < roomList.Count; i++)
                            {
                                if (roomList[i].uRoomID == roomID)
                                {
                                    enterRoom = roomList[i];
                                    break;
                                }
                            }
                            if (enterRoom == null)
                            {
                                UnityEngine.Debug.LogError("  enterRoom == null  CurrentGameID:" + HallManager.CurrentGameID);
                            }
                            // When the room is found and the hall UI exists, the client moves into
                            // that room and returns before the failure note and the heartbeat
                            // stop.
                            if (HallUIManager.Instance != null && enterRoom != null)
                            {
                                UIRoom.EnterGameRoom(enterRoom);
                                return;
                            }
                        }
                        else if (headStruct.dwHandleCode == 9)
                        {
                            note = "帐号正在使用!";
                        }
                        else if (headStruct.dwHandleCode == 10)
                        {
                            note = "人数已经满!";
                        }
                        else if (headStruct.dwHandleCode == 11)
                        {
                            note = "部分用户列表!";
                        }
                        else if (headStruct.dwHandleCode == 12)
                        {
                            note = "全部用户列表!";
                        }
                        else if (headStruct.dwHandleCode == 13)
                        {
                            note = "暂停登陆服务!";
                        }
                        else if (headStruct.dwHandleCode == 14)
                        {
                            note = CommonManager.GetMoneyName() + "不够!";
                        }
                        else if (headStruct.dwHandleCode == 15)
                        {
                            note = "游戏房间!";
                        }
                        else if (headStruct.dwHandleCode == 16)
                        {
                            note = "时间到期!";
                        }
                        else if (headStruct.dwHandleCode == 17)
                        {
                            note = "用户帐号禁用!";
                        }
                        else if (headStruct.dwHandleCode == 18)
                        {
                            note = "用户被GM禁用!";
                        }
                        else if (headStruct.dwHandleCode == 19)
                        {
                            note = "非法登录房间!";
                        }
                        else if (headStruct.dwHandleCode == 20)
                        {
                            note = "身上的钱超过房间上限!";
                        }
                        else if (headStruct.dwHandleCode == 21)
                        {
                            note = "用户的等级不够，不能进入房间!";
                        }
                        // Any other failure shows the note and stops the heartbeat and reconnect
                        // timers.
                        Loading.Instance.ShowNoteMsg("登陆游戏房间失败，" + note);
                        this.StopWHeartBeat();

                    }
                    //登录w服务器成功
                    else if (headStruct.dwAssistantID == (int)AssistantID_t.ASS_GR_LOGON_SUCCESS)
                    {
                        Debug.Log(" 登录w服务器成功！");
                        // Clears per-room state from any earlier logon before the desk table is
                        // rebuilt.
                        DeskUserList.Clear();
                        RoomUserList.Clear();
                        IsCloseClient = false;
                        //根据桌子数初始化每个桌子的玩家列表
                        DicDeskList.Clear();
                        PreDeskIndex = -1;
                        // One DeskInfo per desk, each with an empty user array of uDeskPeople
                        // slots. For example, uDeskCount 3 and uDeskPeople 4 give keys 0, 1 and 2,
                        // each with 4 null slots.
                        for (int i = 0; i < Instance.CurrentRoomInfo.uDeskCount; i++)
                        {
                            DeskInfo tmpDesk = new DeskInfo();
                            SUserBaseInfo[] tmpDeskUsers = new SUserBaseInfo[Instance.CurrentRoomInfo.uDeskPeople];
                            tmpDesk.IsBegin = false;
                            tmpDesk.DeskUsers = tmpDeskUsers;
                            tmpDesk.DeskIndex = i;
                            DicDeskList.Add(i, tmpDesk);
                        }
                    }
                    else if (headStruct.dwAssistantID == (int)AssistantID_t.ASS_GR_LOGON_FINISH)
                    {
                        //登录房间完成

                        Debug.Log(" 登录w服务器完成，跳转到游戏场景！！！！！");

                        // Logon finish is the point where the client decides what to show. The
                        // stone-paper-scissors room asks for its config; otherwise the client
                        // either resumes a loaded game or starts fresh. Every path then starts the
                        // heartbeat.
                        Loading.Instance.HideLoadingMsg();
                        if (UIRoom_ShiTou.Instance != null)//打开石头剪刀布界面
                        {
                            //获取石头剪刀布的配置
                            UIRoom_ShiTou.Instance.GetShiTouJianDaoConfig();
                        }
                        else
                        {
                            UnityEngine.Debug.Log("@@@@@  OldDeskNo:" + OldDeskNo + "   OldDeskStation:" + OldDeskStation);
                            // A non-null GameManager means the game is still loaded from before
                            // this logon, for example after a reconnect.
                            if (GameManager != null)
                            {
                                if (!CommonManager.IsAutoSit(CurrentRoomInfo.dwRoomRule))
                                {
                                    //显示桌子界面
                                    if (HallUIManager.Instance != null)
                                    {
                                        HallUIManager.Instance.ShowDeskList();
                                    }
                                    // Station 255 means the user is not seated, so a seat is
                                    // requested, preferring the last confirmed one.
                                    if (CommonBase._MyUserInfo.iDeskStation == 255)
                                    {
                                        QuickJoinDesk(OldDeskNo, OldDeskStation);
                                    }
                                }
                                else
                                {
                                    // In auto-sit rooms the existing game just receives the seated
                                    // users again.
                                    ListenClientSuccess();
                                }
                            }
                            else
                            {
                                if (CommonManager.IsAutoSit(CurrentRoomInfo.dwRoomRule))
                                {
                                    // No game yet: auto-sit rooms load it straight away, while
                                    // other rooms show the desk list and wait for the user to sit.
                                    StartCoroutine(StartGame());
                                }
                                else
                                {
                                    //显示桌子界面
                                    if (HallUIManager.Instance != null)
                                    {
                                        HallUIManager.Instance.ShowDeskList();
                                    }
                                }
                                // The notice is shown only in rooms whose rule marks them as test
                                // rooms.
                                if (CommonManager.IsTestRoom(CurrentRoomInfo.dwRoomRule))//体验场才显示体验金的提示
                                {
                                    Loading.Instance.ShowBoxMsg("体验场每次登陆送1万，仅供体验，离开清零。", delegate
                                   {

                                   }, true, false, false, false, null);
                                }
                            }
                        }
                        //开始计算心跳包的丢包数量
                        StartWHeartBeat();
                    }
                }
                break;
            case (int)MainID_t.MDM_GR_MONEY:
                {
                    // Money messages are passed to NetZServer with false as the last argument
                    // instead of being handled here.
                    NetZServer.Instance.Handle_MDM_GR_MONEY(headStruct, mainMsg, false);
                }
                break;
            case (int)MainID_t.MDM_GR_USER:
                {
                    if (headStruct.dwAssistantID == (int)AssistantID_t.ASS_GR_USER_SIT)
                    {
                        // The agree notice reaches the game only when it concerns the user's own
                        // desk.
                        MSG_GR_R_UserAgree agree = DataParse.BytesToStruct<MSG_GR_R_UserAgree>(mainMsg);
                        if (agree.bDeskNO == CommonBase._MyUserInfo.iDeskNO && GameManager != null)
                        {
                            GameManager.Action_UserAgree(agree);
                        }
                    }
                    else if (headStruct.dwAssistantID == (int)AssistantID_t.ASS_GR_USER_SIT_GAME)
                    {
                        // For these assistant IDs, dwHandleCode carries the desk index. Unknown
                        // indices are ignored.
                        if (DicDeskList.ContainsKey((int)headStruct.dwHandleCode))
                        {
                            int index = (int)headStruct.dwHandleCode;
                            DicDeskList[index].IsBegin = true;
                            // Only the desk whose flag changed is redrawn.
                            if (null != HallUIManager.Instance.UIDeskManager)
                            {
                                HallUIManager.Instance.UIDeskManager.updateDesk(index);
                            }
                            if (UIRoom_ShiTou.Instance != null)
                            {
                                UIRoom_ShiTou.Instance.LeiTaiListManager.RefreshItemsState();
                            }
                        }

                    }
                    else if (headStruct.dwAssistantID == (int)AssistantID_t.ASS_GR_USER_GAME_CANCEL)
                    {
                        if (DicDeskList.ContainsKey((int)headStruct.dwHandleCode))
                        {
                            int index = (int)headStruct.dwHandleCode;

                            DicDeskList[index].IsBegin = false;
                            if (null != HallUIManager.Instance.UIDeskManager)
                            {
                                HallUIManager.Instance.UIDeskManager.updateDesk(index);
                            }
                        }

                    }
                    //收到用户的阳光活跃值
                    else if (headStruct.dwAssistantID == (int)AssistantID_t.ASS_GR_SUNSHINE_ACTIVE_VALUE)
                    {

                        // Both the room entry and the user's own record take the new values; the
                        // hall display is refreshed only for the user's own ID.
                        MSG_GR_GAME_SUNSHINE_ACTIVE activeInfo = DataParse.BytesToStruct<MSG_GR_GAME_SUNSHINE_ACTIVE>(mainMsg);

                        //更新RoomUserList中的阳光活跃值
                        SUserBaseInfo roomUser = RoomUserList.Find((item) =>
                        {
                            return item.uiUserID == activeInfo.iUserID;
                        });

                        //更新自己的阳光活跃值
                        if (activeInfo.iUserID == CommonBase._MyUserInfo.uiUserID)
                        {
                            CommonBase._MyUserInfo.iActiveVal = activeInfo.iActiveVal;
                            CommonBase._MyUserInfo.iSunshineVal = activeInfo.iSunshineVal;

                            //刷新用户信息
                            HallManager.Instance.FlashUserInfo();
                        }

                        if (roomUser != null)
                        {
                            roomUser.iActiveVal = activeInfo.iActiveVal;
                            roomUser.iSunshineVal = activeInfo.iSunshineVal;
                        }
                    }
                    else if (headStruct.dwAssistantID == (int)AssistantID_t.ASS_GR_SEND_MONEY_REQUEST)//指定用户发送金币
                    {
                        // The amount is added, not assigned. The user's own bank changes only when
                        // their room entry exists and has a desk, while the room entry is updated
                        // whenever it is found.
                        MSG_GR_SEND_MONEY_NOTFIY msg = DataParse.BytesToStruct<MSG_GR_SEND_MONEY_NOTFIY>(mainMsg);
                        //更新RoomUserList中的银行单
                        SUserBaseInfo roomUser = RoomUserList.Find((item) =>
                        {
                            return item.uiUserID == msg.iUserID;
                        });

                        //更新自己的银行单
                        if (msg.iUserID == CommonBase._MyUserInfo.uiUserID && roomUser != null && roomUser.iDeskNO != 255)
                        {
                            CommonBase._MyUserInfo.iBank += msg.iSendAmount;
                        }
                        if (roomUser != null)
                        {
                            roomUser.iBank += msg.iSendAmount;
                            if (roomUser.iDeskNO == CommonBase._MyUserInfo.iDeskNO)
                            {
                                // The game is told only when the user concerned sits at the same
                                // desk as the local user.
                                SendUpdateUserInfo(roomUser);
                            }
                        }
                    }
                    else if (headStruct.dwAssistantID == (int)AssistantID_t.ASS_GR_USERPOINT)//用户积分
                    {
                        // Money and experience are deltas added to the stored values. In test
                        // rooms the user's own money is left unchanged, but the room entry still
                        // receives the delta.
                        MSG_GR_R_UserPoint msg = DataParse.BytesToStruct<MSG_GR_R_UserPoint>(mainMsg);
                        //更新RoomUserList中的用户金币
                        SUserBaseInfo roomUser = RoomUserList.Find((item) =>
                        {
                            return item.uiUserID == msg.dwUserID;
                        });

                        //更新自己的金币值
                        if (msg.dwUserID == CommonBase._MyUserInfo.uiUserID)
                        {
                            if (!CommonManager.IsTestRoom(Instance.CurrentRoomInfo.dwRoomRule))
                            {
                                CommonBase._MyUserInfo.iMoney += msg.dwMoney;
                            }
                            CommonBase._MyUserInfo.iExperience += msg.nExp;
                            //刷新用户信息
                            HallManager.Instance.FlashUserInfo();
                        }

                        if (roomUser != null)
                        {
                            roomUser.iMoney += msg.dwMoney;
                            roomUser.iExperience += msg.nExp;
                            // The game hears about the change only for a seated user at the local
                            // user's desk.
                            if (roomUser.iDeskNO == CommonBase._MyUserInfo.iDeskNO && roomUser.iDeskStation != 255)
                            {
                                SendUpdateUserInfo(roomUser);
                            }
                        }
                        else
                        {
                            UnityEngine.Debug.LogError("刷新用户经验金币值 找不到用户dwUserID:" + msg.dwUserID);
                        }
                    }
                    else if (headStruct.dwAssistantID == (int)AssistantID_t.ASS_GR_BJ_VIRTUALDESK)
                    {
                        // Stored for QuickJoinDesk, which uses it with the room rule to choose its
                        // desk selection mode.
                        BJLVirtualDeskCfg = DataParse.BytesToStruct<MSG_GR_GAME_BJL_VIRTUAL_DESK>(mainMsg);
                        UnityEngine.Debug.LogError("百人游戏普通场  iVirtualDeskCount:" + BJLVirtualDeskCfg.iVirtualDeskCount + " iDeskPeopleCount:" + BJLVirtualDeskCfg.iDeskPeopleCount);
                    }
                }
                break;
            case (int)MainID_t.MDM_GR_NORMAL_TALK:
                {
                    if (headStruct.dwAssistantID == (int)AssistantID_t.ASS_GR_NORMAL_TALK)//聊天
                    {

                        UnityEngine.Debug.Log(" NORMAL_TALK  mainMsg.Length:" + mainMsg.Length);
                        int msgLength = DataParse.GetStructLength<MSG_GR_RS_NormalTalk>();
                        // A body longer than the struct is dropped. A shorter one is copied into a
                        // zeroed buffer of the struct's size, so the missing tail reads as zeros.
                        if (msgLength < mainMsg.Length)
                        {
                            UnityEngine.Debug.LogError("  NORMAL_TALK length is to long !!!!!");
                            return;
                        }
                        byte[] normalTalkMsg = new byte[msgLength];
                        Array.Copy(mainMsg, normalTalkMsg, mainMsg.Length);
                        MSG_GR_RS_NormalTalk obj = DataParse.BytesToStruct<MSG_GR_RS_NormalTalk>(normalTalkMsg);
                        if (GameManager != null)
                        {
                            GameManager.Action_NormalChat(obj);
                        }
                    }
                    else if (headStruct.dwAssistantID == (int)AssistantID_t.ASS_GR_VipUserGame_SettleCtrlWin)//VIP玩家游戏结算控制赢（通知VIP玩家输不扣豆，系统包赔和赢豆翻倍）
                    {
                        MSG_GR_VipUserGameSettleCtrlWin msg = DataParse.BytesToStruct<MSG_GR_VipUserGameSettleCtrlWin>(mainMsg);
                        // Shown only when the message names the local user; iProctype values other
                        // than 0 and 1 show nothing.
                        if (msg.iUserID == CommonBase._MyUserInfo.uiUserID)
                        {
                            if (msg.iProctype == 0)
                            {
                                Loading.Instance.ShowNoteMsg("VIP输不扣豆，系统包赔！");
                            }
                            else if (msg.iProctype == 1)
                            {
                                Loading.Instance.ShowNoteMsg("VIP赢豆翻倍！");
                            }
                        }
                    }
                }
                break;
            case (int)MainID_t.MDM_GR_BANK:
                {
                    // Bank messages are only logged here.
                    UnityEngine.Debug.Log("160框架消息！！");
                }
                break;
            case (int)MainID_t.MDM_GR_STATUS:
                {
                    HandleUserActionMessage(headStruct, mainMsg);
                }
                break;
            case (int)MainID_t.MDM_GR_USER_LIST:
                {
                    // Both lists carry UserInfoStruct records. Users not yet known are added and
                    // placed into their desk slot; entries that already exist are left as they
                    // are.
                    if (headStruct.dwAssistantID == (int)AssistantID_t.ASS_GR_NETCUT_USER || headStruct.dwAssistantID == (int)AssistantID_t.ASS_GR_ONLINE_USER)
                    {
                        List<UserInfoStruct> userList = DataParse.ByteListToStructList<UserInfoStruct>(mainMsg);
                        for (int i = 0; i < userList.Count; i++)
                        {
                            UserInfoStruct userInfo = userList[i];
                            SUserBaseInfo roomUser = RoomUserList.Find(item => item.uiUserID == userInfo.dwUserID);
                            if (roomUser == null)
                            {
                                SUserBaseInfo newUser = new SUserBaseInfo();
                                CommonManager.Format_SUserBaseInfo(userInfo, newUser);
                                RoomUserList.Add(newUser);
                                if (DicDeskList.ContainsKey(newUser.iDeskNO))
                                {
                                    // The slot is filled only when the station lies inside the
                                    // desk's seat range, which keeps the write within the
                                    // DeskUsers array.
                                    if (newUser.iDeskStation >= 0 && newUser.iDeskStation < Instance.CurrentRoomInfo.uDeskPeople)
                                    {
                                        DicDeskList[newUser.iDeskNO].DeskUsers[newUser.iDeskStation] = newUser;
                                    }
                                    // The desk's started flag is taken from this user's state (20
                                    // or 21 give true), so the last user listed for a desk decides
                                    // it.
                                    DicDeskList[newUser.iDeskNO].IsBegin = newUser.iUserState == 21 || newUser.iUserState == 20;
                                }
                            }
                            // The local user's seat and state are taken from the list even when
                            // their room entry already existed.
                            if (CommonBase._MyUserInfo.uiUserID == userInfo.dwUserID)
                            {
                                CommonBase._MyUserInfo.iUserState = userInfo.bUserState;
                                CommonBase._MyUserInfo.iDeskNO = userInfo.bDeskNO;
                                CommonBase._MyUserInfo.iDeskStation = userInfo.bDeskStation;
                            }
                        }
                    }
                    else if (headStruct.dwAssistantID == (int)AssistantID_t.ASS_GR_DESK_STATION)
                    {
                        List<MSG_GR_DeskStation> deskList = DataParse.ByteListToStructList<MSG_GR_DeskStation>(mainMsg);
                        for (int i = 0; i < deskList.Count; i++)
                        {
                            MSG_GR_DeskStation desk = deskList[i];
                            // Only owner IDs of desks present in the table are stored; others are
                            // skipped.
                            if (DicDeskList.ContainsKey((int)desk.bDeskNo))
                            {
                                DicDeskList[(int)desk.bDeskNo].OwnerUserID = desk.uOwnerUserID;
                            }
                        }
                    }
                    else if (headStruct.dwAssistantID == (int)AssistantID_t.ASS_GR_DESK_STATION2)
                    {
                        List<MSG_GR_DeskStation2> deskList = DataParse.ByteListToStructList<MSG_GR_DeskStation2>(mainMsg);
                        UnityEngine.Debug.Log("log by dev 收到：" + deskList.Count);
                        for (int i = 0; i < deskList.Count; i++)
                        {
                            // Assignment by key adds new desks and overwrites known ones.
                            DeskStationList[deskList[i].bDeskNo] = deskList[i];
                        }
                        if (null != UIRoom_ShiTou.Instance)
                        {
                            UIRoom_ShiTou.Instance.LeiTaiListManager.RefreshSInfo();
                        }
                    }
                }
                break;
            case (int)MainID_t.MDM_GR_GAME:
                {
                    if (GameManager != null)
                    {
                        // Game messages are dropped while no game is loaded.
                        GameManager.HandleData(headStruct, mainMsg);
                    }
                }
                break;
            case (int)MainID_t.MDM_GR_USERMANAGE:
                {
                    if (headStruct.dwAssistantID == (int)AssistantID_t.ASS_GR_UpdateLevel)//升级奖励
                    {
                        MSG_GR_UpdateLevel mdLevel = DataParse.BytesToStruct<MSG_GR_UpdateLevel>(mainMsg);
                        SUserBaseInfo roomUser = RoomUserList.Find((item) =>
                        {
                            return item.uiUserID == mdLevel.iUserID;
                        });
                        int rewardMoney = 0;
                        int exchangeBill = 0;
                        int treasure = 0;
                        // Rewards are summed over every configured item for the new level, grouped
                        // by type 1, 2 and 4; other types are ignored. For example, two type-1
                        // items of 100 and 50 give rewardMoney 150.
                        for (int t = 0; t < HallManager.LevelRewardItemList.Count; t++)
                        {
                            if (HallManager.LevelRewardItemList[t].iLevel == mdLevel.ilevelVal)
                            {
                                if (HallManager.LevelRewardItemList[t].iRewardType == 1)
                                {
                                    rewardMoney += HallManager.LevelRewardItemList[t].iRewardCount;
                                }
                                else if (HallManager.LevelRewardItemList[t].iRewardType == 2)
                                {
                                    exchangeBill += HallManager.LevelRewardItemList[t].iRewardCount;
                                }
                                else if (HallManager.LevelRewardItemList[t].iRewardType == 4)
                                {
                                    treasure += HallManager.LevelRewardItemList[t].iRewardCount;
                                }
                            }
                        }
                        //刷新自身金币
                        if (mdLevel.iUserID == CommonBase._MyUserInfo.uiUserID)
                        {
                            // The same totals go to the user's own record and to their room entry.
                            CommonBase._MyUserInfo.iMoney += rewardMoney;
                            CommonBase._MyUserInfo.iExchangeBill += exchangeBill;
                            CommonBase._MyUserInfo.iTreasure += treasure;
                            HallManager.Instance.FlashUserInfo();
                        }
                        //刷新房间用户金币 
                        if (roomUser != null)
                        {
                            roomUser.iMoney += rewardMoney;
                            roomUser.iExchangeBill += exchangeBill;
                            roomUser.iTreasure += treasure;
                            // The game hears about the level change only when the user's room
                            // entry was found.
                            if (GameManager != null)
                            {
                                GameManager.Action_UpateExpLevel(mdLevel);
                            }
                        }

                    }
                }
                break;
            case (int)MainID_t.MDM_GF_TASK_SYSTEM:
                {
                    UnityEngine.Debug.Log("任务系统消息(118)！！");
                    if (GameManager != null)
                    {
                        GameManager.HandleData(headStruct, mainMsg);
                    }
                }
                break;
            case (int)MainID_t.MDM_GR_USER_NICK:
                {
                    UnityEngine.Debug.Log("    @@@@@@@ 用户信息更新");
                    // Reply to FlashUserInfo's request. Values here are absolute and overwrite the
                    // stored ones.
                    if (headStruct.dwAssistantID == (int)AssistantID_t.ASS_GR_USER_FLASH)
                    {
                        MSG_GP_USER_REFLASH userInfo = DataParse.BytesToStruct<MSG_GP_USER_REFLASH>(mainMsg);
                        SUserBaseInfo roomUser = RoomUserList.Find((item) =>
                        {
                            return item.uiUserID == userInfo.dwUserID;
                        });
                        //更新自己的信息
                        if (userInfo.dwUserID == CommonBase._MyUserInfo.uiUserID)
                        {
                            // In test rooms the user's own bank and money are kept and only the
                            // other fields are copied; the room entry takes all of them.
                            if (!CommonManager.IsTestRoom(Instance.CurrentRoomInfo.dwRoomRule))
                            {
                                CommonBase._MyUserInfo.iBank = userInfo.dwBank;
                                CommonBase._MyUserInfo.iMoney = userInfo.dwMoney;
                            }
                            CommonBase._MyUserInfo.iTreasure = userInfo.dwTreasure;
                            CommonBase._MyUserInfo.iExperience = userInfo.iExperience;
                            CommonBase._MyUserInfo.iExchangeBill = userInfo.iExchangeBill;
                            CommonBase._MyUserInfo.iMaxExpVal = userInfo.iMaxExpVal;
                            CommonBase._MyUserInfo.iGameLevel = userInfo.iLevel;
                            CommonBase._MyUserInfo.iVipLevel = userInfo.iVipLevel;
                            CommonBase._MyUserInfo.iVipFace = userInfo.iVipFace;
                            CommonBase._MyUserInfo.iVipAnimation = userInfo.iVipAnimation;
                            HallManager.Instance.FlashUserInfo();
                        }
                        if (roomUser != null)
                        {
                            roomUser.iBank = userInfo.dwBank;
                            roomUser.iMoney = userInfo.dwMoney;
                            roomUser.iTreasure = userInfo.dwTreasure;
                            roomUser.iExperience = userInfo.iExperience;
                            roomUser.iExchangeBill = userInfo.iExchangeBill;
                            roomUser.iMaxExpVal = userInfo.iMaxExpVal;
                            roomUser.iGameLevel = userInfo.iLevel;
                            roomUser.iVipLevel = userInfo.iVipLevel;
                            roomUser.iVipFace = userInfo.iVipFace;
                            roomUser.iVipAnimation = userInfo.iVipAnimation;
                            // The game is refreshed only for a seated user at the local user's
                            // desk.
                            if (roomUser.iDeskNO == CommonBase._MyUserInfo.iDeskNO && roomUser.iDeskNO != 255)
                            {
                                SendUpdateUserInfo(roomUser);
                            }
                        }
                    }
                }
                break;
            case (int)MainID_t.MDM_GR_CHANGE_NICK:
                {
                    if (headStruct.dwAssistantID == (int)AssistantID_t.ASS_GR_USER_CHANGE_NICK)
                    {

                        MSG_CHANGE_NICK userInfo = DataParse.BytesToStruct<MSG_CHANGE_NICK>(mainMsg);
                        SUserBaseInfo roomUser = RoomUserList.Find((item) =>
                        {
                            return item.uiUserID == userInfo.uUserID;
                        });
                        if (roomUser != null)
                        {
                            roomUser.iBank = userInfo.uBank;
                            // The nickname is decoded from the fixed byte field through
                            // ByteArrayToString.
                            roomUser.szNickName = CommonManager.ByteArrayToString(userInfo.szNick);
                            roomUser.iMoney = userInfo.uMoney;
                            roomUser.iExperience = userInfo.dwExperience;
                            roomUser.iGameLevel = userInfo.uLevel;
                            // byBoy of 1 means true; any other value means false.
                            roomUser.bBoy = userInfo.byBoy == 1 ? true : false;
                            roomUser.iVipLevel = userInfo.iVipLevel;
                            if (roomUser.iDeskNO == CommonBase._MyUserInfo.iDeskNO && roomUser.iDeskNO != 255)
                            {
                                SendUpdateUserInfo(roomUser);
                            }
                        }
                    }
                }
                break;
            case (int)MainID_t.MDM_PAODIAN_MSG:
                if (headStruct.dwAssistantID == (int)AssistantID_t.ASS_PAODIAN_CONFIG)//跑点服配置
                {
                    // Stored so that a later user-data message can read the reward amount.
                    PaoDianCofig = DataParse.BytesToStruct<MSG_PaoDian_Config>(mainMsg);
                }
                else if (headStruct.dwAssistantID == (int)AssistantID_t.ASS_PAODIAN_USERDATA)//跑点服用户数据
                {
                    MSG_PaoDian_UserData userData = DataParse.BytesToStruct<MSG_PaoDian_UserData>(mainMsg);
                    if (headStruct.dwHandleCode == 1)//发送了跑点奖励
                    {
                        // Handle code 1 adds iEverySendMoney from the stored config, so it relies
                        // on the config message having arrived earlier.
                        CommonBase._MyUserInfo.iMoney += PaoDianCofig.iEverySendMoney;
                        HallManager.Instance.FlashUserInfo();
                    }
                }
                if (GameManager != null)
                {
                    // Both parts of the PaoDian message are also passed on to a loaded game.
                    GameManager.HandleData(headStruct, mainMsg);
                }
                break;
        }
    }

    /// <summary>
    /// 监听玩家的行为
    /// </summary>
    /// <param name="headStruct"></param>
    /// <param name="mainMsg"></param>
    void HandleUserActionMessage(NetMessageHead headStruct, byte[] mainMsg)
    {
        // Handles MDM_GR_STATUS packets by assistant ID. It keeps RoomUserList, the desk slots and
        // the local user's seat consistent with sit, stand, join and leave events, and forwards
        // seat changes to the game.
        switch (headStruct.dwAssistantID)
        {
            case (int)ASS_GR_USER_MESSAGE.ASS_GR_DEL_CRTEATE_DESK://删除桌子成功返回
                {
                    MSG_GR_DEL_CRTEATE_DESK msg = DataParse.BytesToStruct<MSG_GR_DEL_CRTEATE_DESK>(mainMsg);
                    // Once the desk is removed, its stored station info is dropped and the
                    // stone-paper-scissors lists are refreshed.
                    if (DeskStationList.ContainsKey(msg.bDeskNo))//删除桌子成功的话，就不在存储用户信息了
                    {
                        DeskStationList.Remove(msg.bDeskNo);
                    }
                    if (null != UIRoom_ShiTou.Instance)
                    {
                        UIRoom_ShiTou.Instance.LeiTaiListManager.RefreshSInfo();
                        //刷新百乐的桌子列表
                        UIRoom_ShiTou.Instance.BaiLeiManager.RefreshInfo();
                    }
                }
                break;
            case (int)ASS_GR_USER_MESSAGE.ASS_GR_USER_COME://用户进入
                {
                    // Only users not already in the list are added; a repeated arrival is ignored.
                    UserInfoStruct userInfo = DataParse.BytesToStruct<UserInfoStruct>(mainMsg);
                    SUserBaseInfo roomUser = RoomUserList.Find(item => item.uiUserID == userInfo.dwUserID);
                    if (roomUser == null)
                    {
                        SUserBaseInfo newUser = new SUserBaseInfo();
                        CommonManager.Format_SUserBaseInfo(userInfo, newUser);
                        RoomUserList.Add(newUser);
                    }
                }
                break;
            case (int)ASS_GR_USER_MESSAGE.ASS_GR_USER_LEFT://用户离开
                {
                    // The body is just the leaving user's ID as a 4-byte integer.
                    int userID = BitConverter.ToInt32(mainMsg, 0);
                    SUserBaseInfo roomUser = RoomUserList.Find(item => item.uiUserID == userID);
                    if (roomUser == null)
                    {
                        return;
                    }
                    // The game is told only about other users leaving the local user's desk, and
                    // only when they held a station.
                    if (roomUser.iDeskNO == CommonBase._MyUserInfo.iDeskNO && roomUser.iDeskStation != 255)
                    {
                        //调用游戏GameBase接口，通知用户离开游戏
                        if (roomUser.uiUserID != CommonBase._MyUserInfo.uiUserID && null != GameManager)
                        {
                            GameManager.Action_UserLeft(roomUser);
                        }
                    }
                    // The desk UI and the desk slot are cleared before the user is taken out of
                    // RoomUserList.
                    if (DicDeskList.ContainsKey(roomUser.iDeskNO) && roomUser.iDeskStation >= 0)
                    {
                        if (HallUIManager.Instance != null)
                        {
                            HallUIManager.Instance.UIDeskManager.Action_UserLeave(userID, roomUser.iDeskNO, roomUser.iDeskStation);
                        }
                        DicDeskList[roomUser.iDeskNO].DeskUsers[roomUser.iDeskStation] = null;
                    }
                    RoomUserList.Remove(roomUser);
                }
                break;
            case (int)ASS_GR_USER_MESSAGE.ASS_GR_USER_CUT://用户断线
                {
                    Debug.Log("  用户断线 ");
                    MSG_GR_R_UserCut userCut = DataParse.BytesToStruct<MSG_GR_R_UserCut>(mainMsg);
                    SUserBaseInfo roomUser = RoomUserList.Find(item => item.uiUserID == userCut.dwUserID);
                    if (roomUser != null)
                    {
                        // A disconnected user is given state 20 and stays in the list; the game is
                        // told which station dropped.
                        roomUser.iUserState = 20;
                        if (roomUser.iDeskNO == CommonBase._MyUserInfo.iDeskNO && null != GameManager)
                        {
                            GameManager.Action_UserCut(roomUser.iDeskStation);
                        }
                    }
                }
                break;
            case (int)ASS_GR_USER_MESSAGE.ASS_GR_USER_STATUS://用户状态
                {
                    Debug.Log("用户状态");
                    MSG_GR_R_UserSit userStatus = DataParse.BytesToStruct<MSG_GR_R_UserSit>(mainMsg);
                    SUserBaseInfo roomUser = RoomUserList.Find(item => item.uiUserID == userStatus.dwUserID);
                    if (roomUser != null)
                    {
                        // The room entry and the user's own record are updated separately, so the
                        // user's own state changes even without a room entry.
                        roomUser.iUserState = userStatus.bUserState;
                    }
                    if (CommonBase._MyUserInfo.uiUserID == userStatus.dwUserID)
                    {
                        CommonBase._MyUserInfo.iUserState = userStatus.bUserState;
                    }
                }
                break;
            case (int)ASS_GR_USER_MESSAGE.ASS_GR_USER_UP://用户起来返回
            case (int)ASS_GR_USER_MESSAGE.ASS_GR_USER_WAIT_UP://强退
            case (int)ASS_GR_USER_MESSAGE.ASS_GR_USER_WAITLEFT://排队离开
                {
                    // Stand-up, forced leave and queue leave are handled alike: the desk loses its
                    // owner if this user owned it, stops its game, and the user's slot is cleared.
                    MSG_GR_R_UserSit msg = DataParse.BytesToStruct<MSG_GR_R_UserSit>(mainMsg);
                    SUserBaseInfo roomUser = RoomUserList.Find(item => item.uiUserID == msg.dwUserID);
                    string userID = string.Empty;
                    string userName = string.Empty;
                    if (roomUser != null)
                    {
                        userID = roomUser.szLoginID;
                        userName = roomUser.szNickName;
                    }
                    if (msg.bIsDeskOwner == 1 && DicDeskList.ContainsKey(msg.bDeskIndex))
                    {
                        DicDeskList[msg.bDeskIndex].OwnerUserID = 0;
                    }
                    if (DicDeskList.ContainsKey(msg.bDeskIndex))
                    {
                        DicDeskList[msg.bDeskIndex].IsBegin = false;
                        if (UILeiTaiList.Instance != null)
                        {
                            UILeiTaiList.Instance.RefreshItemsState();
                        }
                    }
                    if (HallUIManager.Instance != null)
                    {
                        HallUIManager.Instance.UIDeskManager.Action_UserLeave(msg.dwUserID, msg.bDeskIndex, msg.bDeskStation);
                    }
                    // The slot is cleared only when the station is inside the desk's seat range.
                    if (DicDeskList.ContainsKey(msg.bDeskIndex) && msg.bDeskStation >= 0 && msg.bDeskStation < Instance.CurrentRoomInfo.uDeskPeople)
                    {
                        DicDeskList[msg.bDeskIndex].DeskUsers[msg.bDeskStation] = null;
                    }
                    if (roomUser != null)
                    {
                        // This check reads the seat before it is reset below, so the game still
                        // receives the leave for the local user's desk.
                        if (roomUser.iDeskNO == CommonBase._MyUserInfo.iDeskNO && roomUser.iDeskStation != 255)
                        {
                            if (GameManager != null)
                            {
                                GameManager.Action_UserLeft(roomUser);
                            }
                            if (roomUser.uiUserID == CommonBase._MyUserInfo.uiUserID)
                            {
                                // When the leaving user is the local user, their own record also
                                // returns to no desk, no station and state 1.
                                CommonBase._MyUserInfo.iDeskNO = 255;
                                CommonBase._MyUserInfo.iDeskStation = 255;
                                CommonBase._MyUserInfo.iUserState = 1;
                            }
                        }

                        // The room entry is reset last, after the checks above have read its old
                        // seat.
                        roomUser.iDeskNO = 255;
                        roomUser.iDeskStation = 255;
                        roomUser.iUserState = 1;
                    }
                }
                break;
            case (int)ASS_GR_USER_MESSAGE.ASS_GR_USER_SIT://用户坐下返回
            case (int)ASS_GR_USER_MESSAGE.ASS_GR_USER_WAIT://用户排队返回
                {
                    // Sit and queue replies share one path: the seat is stored on the room entry,
                    // the desk slot and the desk UI, and the game is told when it concerns the
                    // local user's desk.
                    MSG_GR_R_UserSit userStatus = DataParse.BytesToStruct<MSG_GR_R_UserSit>(mainMsg);
                    SUserBaseInfo roomUser = RoomUserList.Find(item => item.uiUserID == userStatus.dwUserID);
                    string userID = string.Empty;
                    string userName = string.Empty;
                    if (roomUser != null)
                    {
                        int oldState = roomUser.iUserState;
                        // A user already in state 21 keeps that state; only the seat is updated.
                        if (oldState != 21)
                        {
                            roomUser.iUserState = userStatus.bUserState;
                        }
                        roomUser.iDeskNO = userStatus.bDeskIndex;
                        roomUser.iDeskStation = userStatus.bDeskStation;
                        userID = roomUser.szLoginID;
                        userName = roomUser.szNickName;

                        if (roomUser.iDeskNO == CommonBase._MyUserInfo.iDeskNO && null != GameManager)
                        {
                            GameManager.Action_UserSit(roomUser);
                        }
                        // The slot is written only when the station is inside the desk's seat
                        // range.
                        if (DicDeskList.ContainsKey(userStatus.bDeskIndex) && userStatus.bDeskStation >= 0 && userStatus.bDeskStation < Instance.CurrentRoomInfo.uDeskPeople)
                        {
                            DicDeskList[userStatus.bDeskIndex].DeskUsers[userStatus.bDeskStation] = roomUser;
                        }

                        if (HallUIManager.Instance != null)
                        {
                            HallUIManager.Instance.UIDeskManager.Action_UserSit(roomUser);
                        }

                    }
                    // Owner replies record the user as desk owner; stand-up clears this again.
                    if (userStatus.bIsDeskOwner == 1 && DicDeskList.ContainsKey(userStatus.bDeskIndex))
                    {
                        DicDeskList[userStatus.bDeskIndex].OwnerUserID = (uint)userStatus.dwUserID;
                    }
                    if (userStatus.dwUserID == CommonBase._MyUserInfo.uiUserID)
                    {
                        CommonBase._MyUserInfo.iDeskNO = userStatus.bDeskIndex;
                        CommonBase._MyUserInfo.iDeskStation = userStatus.bDeskStation;
                        CommonBase._MyUserInfo.iUserState = userStatus.bUserState;
                        // Remembered so that a later logon finish can rejoin the same seat through
                        // QuickJoinDesk.
                        OldDeskNo = userStatus.bDeskIndex;
                        OldDeskStation = userStatus.bDeskStation;

                        IsCloseClient = false;
                        SitErrorCount = 0;
                        PreDeskIndex = -1;
                        // Everyone already at the new desk is sent to the game, so it sees the
                        // full table after the local user sits.
                        for (int t = 0; t < RoomUserList.Count; t++)
                        {
                            SUserBaseInfo tmp = RoomUserList[t];
                            if (tmp.iDeskNO == CommonBase._MyUserInfo.iDeskNO && null != GameManager)
                            {
                                GameManager.Action_UserSit(tmp);
                            }
                        }

                        // With a game loaded, the seated users are sent again; without one,
                        // loading starts and the listen-success flag later performs the same
                        // replay.
                        if (null != GameManager)
                        {
                            ListenClientSuccess();
                        }
                        else
                        {
                            StartCoroutine(StartGame());
                        }
                    }
                }
                break;
            case (int)ASS_GR_USER_MESSAGE.ASS_GR_USER_SIT_RESULT://用户坐下的成功失败返回结果
                {
                    Debug.Log("  用户坐下的成功失败返回结果  dwHandleCode:" + headStruct.dwHandleCode);
                    // Success only resets the error count, since the seat itself arrives through
                    // the sit reply handled above.
                    if (headStruct.dwHandleCode == (int)ERR_GR_SIT_RESULTS.NET_SIT_SUCCESS)
                    {
                        SitErrorCount = 0;
                        return;
                    }
                    // SITAGAIN is ignored, so a repeated sit request does not show a failure.
                    if (headStruct.dwHandleCode == (int)ERR_GR_SIT_RESULTS.SITAGAIN)//坐下在再次发送检测到发送坐下消息时不应该进行坐桌失败后面的处理
                    {
                        return;
                    }
                    SitErrorCount++;
                    Loading.Instance.HideLoadingMsg();
                    // Codes defined in ERR_GR_SIT_RESULTS show their enum name, apart from the two
                    // given readable text. Undefined codes show the bare failure text.
                    if (Enum.IsDefined(typeof(ERR_GR_SIT_RESULTS), (int)headStruct.dwHandleCode))
                    {
                        ERR_GR_SIT_RESULTS exceptionEnum = (ERR_GR_SIT_RESULTS)((int)Enum.Parse(typeof(ERR_GR_SIT_RESULTS), headStruct.dwHandleCode.ToString()));
                        string str = exceptionEnum.ToString();
                        if (exceptionEnum == ERR_GR_SIT_RESULTS.NotEnoughExp)
                        {
                            str = CommonManager.GetMoneyName() + "不足！";
                        }
                        else if (exceptionEnum == ERR_GR_SIT_RESULTS.PassError)
                        {
                            str = "输入的密码不正确！";
                        }
                        Loading.Instance.ShowBoxMsg("搓桌失败，" + str, delegate
                       {

                       });
                    }
                    else
                    {
                        Loading.Instance.ShowBoxMsg("搓桌失败！", delegate
                       {

                       });
                    }
                }
                break;
            case (int)ASS_GR_USER_MESSAGE.ASS_GR_JOIN_QUEUE://用户排队返回
                {
                    Debug.Log("用户排队返回");
                }
                break;
            case (int)ASS_GR_USER_MESSAGE.ASS_GR_REQUEUE_RESULT://排队用户坐下
                {
                    // The body holds a 4-byte desk number followed by one 4-byte user ID per seat.
                    // With uDeskPeople 4, it must be (4 + 1) * 4 = 20 bytes, or it is dropped.
                    if (mainMsg.Length != (Instance.CurrentRoomInfo.uDeskPeople + 1) * 4)
                    {
                        UnityEngine.Debug.LogError("   排队用户坐下 数据长度不正确！ mainMsg.Length:" + mainMsg.Length + "  NetWServer.Instance.CurrentRoomInfo.uDeskPeople * 4:" +
                            Instance.CurrentRoomInfo.uDeskPeople * 4);
                        return;
                    }
                    List<SUserBaseInfo> usercomeList = new List<SUserBaseInfo>();
                    int iDeskNO= BitConverter.ToInt32(mainMsg, 0);
                    UnityEngine.Debug.Log("排队用户坐下，iDeskNO: " + iDeskNO);
                    bool isFindMy = false;
                    // Loop index i reads the ID at offset i * 4 and maps it to station i - 1. For
                    // example, the ID at offset 8 lands on station 1.
                    for (int i = 1; i < Instance.CurrentRoomInfo.uDeskPeople + 1; i++)
                    {
                        int userID= BitConverter.ToInt32(mainMsg, i * 4);
                        // IDs of zero or below are taken as empty seats and skipped.
                        if (userID > 0)
                        {
                            UnityEngine.Debug.Log("  排队用户坐下  userID:" + userID+"  RoomUserList.Count:"+ RoomUserList.Count);
                            SUserBaseInfo roomUser = RoomUserList.Find(item => item.uiUserID == userID);
                            if (roomUser != null)
                            {
                                roomUser.iDeskNO = iDeskNO;
                                roomUser.iDeskStation = i-1;
                                roomUser.iUserState = 2;
                                usercomeList.Add(roomUser);
                            }
                            else
                            {
                                UnityEngine.Debug.LogError("房间中不存在该用户！");
                            }
                            if (userID == CommonBase._MyUserInfo.uiUserID)
                            {
                                CommonBase._MyUserInfo.iDeskNO = iDeskNO;
                                CommonBase._MyUserInfo.iDeskStation = i - 1;
                                CommonBase._MyUserInfo.iUserState = 2;
                                isFindMy = true;
                            }
                        }
                    }
                    // The seated users are sent to the game only when the local user is among
                    // them.
                    if (isFindMy)
                    {
                        for (int i = 0; i < usercomeList.Count; i++)
                        {
                            if (GameManager != null)
                            {
                                GameManager.Action_UserSit(usercomeList[i]);
                            }
                        }
                    }
                   
                }
                break;
            case (int)ASS_GR_USER_MESSAGE.ASS_GR_REQUEUE_TOO_FEW://人数过少，要重新排队
                {
                    if (GameManager != null)
                    {
                        // The game is told to queue again; no state changes here.
                        GameManager.Action_Requeue();
                    }
                    Debug.Log(" 人数过少，要重新排队");
                }
                break;
            case (int)ASS_GR_USER_MESSAGE.ASS_GR_JianDao_PRIZE_PARA_RES://获取石头剪刀布配置
                {
                    // Stored in the shared ConfigInfo so that the stone-paper-scissors screen can
                    // show it.
                    ConfigInfo.JianDaoConfig = DataParse.BytesToStruct<sJianDaoConfig>(mainMsg);
                    if (UIRoom_ShiTou.Instance != null)//打开石头剪刀布界面
                    {
                        UIRoom_ShiTou.Instance.ShowShiTouJianDaoConfigInfo();
                    }
                    UnityEngine.Debug.Log("获取石头剪刀布配置  nTax:" + ConfigInfo.JianDaoConfig.nTax + " nMinMoney:" + ConfigInfo.JianDaoConfig.nMinMoney);
                }
                break;
            case (int)ASS_GR_USER_MESSAGE.ASS_GR_JianDao_PRIZE_PARA_GET://获取移动消息过来
                {
                    // The body is a fixed-size list header followed by an array of records. The
                    // header takes the first bytes and the records take the rest.
                    int msgSolidLength = DataParse.GetStructLength<MSG_GET_JianDao_Record_List>();
                    byte[] solidMsg = new byte[msgSolidLength];
                    byte[] moveMsg = new byte[mainMsg.Length- msgSolidLength];
                    Array.Copy(mainMsg, solidMsg, msgSolidLength);
                    MSG_GET_JianDao_Record_List list = DataParse.BytesToStruct<MSG_GET_JianDao_Record_List>(solidMsg);
                    Array.Copy(mainMsg, msgSolidLength, moveMsg, 0, moveMsg.Length);
                    List<MSG_GET_JianDao_Record> structList = DataParse.ByteListToStructList<MSG_GET_JianDao_Record>(moveMsg);
                    // Records are appended, so history builds up over several messages. Handle
                    // code 2 marks the point where the list is sorted and the record view
                    // refreshed.
                    ShitouJianDaobu.DataMgr.Inistance.HistoryList.AddRange(structList);
                    if (headStruct.dwHandleCode == 2)
                    {
                        ShitouJianDaobu.DataMgr.Inistance.SortFunc();
                        if (UIZhanjiList.Instance != null)
                        {
                            UIZhanjiList.Instance.RefreshSInfo();
                        }
                    }
                }
                break;
            case (int)ASS_GR_USER_MESSAGE.ASS_GR_USER_JianDao_Station2_Result://建了桌子返回
                {
                    Debug.Log("建桌子返回结果 dwHandleCode:" + headStruct.dwHandleCode);
                    string[] noteArr = new string[]
                    {
                        "摆擂成功！",
                        "摆擂失败，"+CommonManager.GetMoneyName()+"不足！",
                        "摆擂失败，没空桌！",
                        "摆擂失败，未知原因！"
                    };
                    // Code 0 is success; codes 1 to 3 index the failure texts above, and 4 or
                    // higher fall back to the generic text. For example, code 2 shows the
                    // no-empty-desk text.
                    if (headStruct.dwHandleCode == 0x00)
                    {
                        UIRoom_ShiTou.Instance.ShowBLSuccess();
                    }
                    else if (headStruct.dwHandleCode < 4)
                    {
                        Loading.Instance.ShowNoteMsg(noteArr[headStruct.dwHandleCode]);

                    }
                    else
                    {
                        Loading.Instance.ShowNoteMsg("摆擂失败，未知原因！");
                    }
                }
                break;
            case (int)ASS_GR_USER_MESSAGE.ASS_GR_DELETE_DESK_RESULT://删除桌子返回
                {
                    Debug.Log("删除桌子返回结果 dwHandleCode:" + headStruct.dwHandleCode);
                    // Codes 1 and 2 have their own messages, and every other code shows the
                    // generic error.
                    if (headStruct.dwHandleCode == 1)
                    {
                        Loading.Instance.ShowNoteMsg("非桌子主人，不能取消");
                    }
                    else if (headStruct.dwHandleCode == 2)
                    {
                        Loading.Instance.ShowBoxMsg("擂台有玩家挑战，无法解散。", delegate
                       {

                       }, false, false, false, false, null);
                    }
                    else
                    {
                        Loading.Instance.ShowNoteMsg("未知的错误");
                    }
                }
                break;
            case (int)ASS_GR_USER_MESSAGE.ASS_GR_NO_MONEY_NOTI_GAME://钱不够
                {
                    // The exchange prompt is skipped for the room with uNameID 12101100; the game
                    // is still notified.
                    if (Instance.CurrentRoomInfo.uNameID != 12101100)
                    {
                        Loading.Instance.ShowBoxMsg("你的" + CommonManager.GetMoneyTypeName(0) + "不足，请先去兑换！", delegate
                        {
                            StartCoroutine(HallUIManager.Instance.ShowRoomList());
                        }, true, false, false, false, null);

                    }
                    if (GameManager != null)
                    {
                        GameManager.Action_NO_MONEY_NOTI_GAME();
                    }
                }
                break;
            case (int)ASS_GR_USER_MESSAGE.ASS_GR_NoMoneyTickRoom://钱不够
                {

                    Debug.Log("ASS_GR_NoMoneyTickRoom 用户钱不够，被踢出房间");
                    // Same handling as ASS_GR_NO_MONEY_NOTI_GAME, but the game receives the
                    // kick-from-room notice.
                    if (Instance.CurrentRoomInfo.uNameID != 12101100)
                    {
                        Loading.Instance.ShowBoxMsg("你的" + CommonManager.GetMoneyTypeName(0) + "不足，请先去兑换！", delegate
                        {
                            StartCoroutine(HallUIManager.Instance.ShowRoomList());
                        }, true, false, false, false, null);
                    }
                    if (GameManager != null)
                    {
                        GameManager.Action_NoMoneyTickRoom();
                    }
                }
                break;
        }
    }
    #endregion

    /// <summary>
    /// 快速加入桌子
    /// </summary>
    public void QuickJoinDesk(byte oldDeskNo = 255, byte oldDeskStation = 255)
    {
        // Picks a seat and sends a sit request. It tries the given old seat first, then the same
        // desk, then the fullest candidate desk. A pending invoked call of this method is
        // cancelled so only this request is sent.
        if (IsInvoking("QuickJoinDesk"))
        {
            CancelInvoke("QuickJoinDesk");
        }
        List<DeskInfo> quickList = new List<DeskInfo>();
        // Indexing by t relies on desk keys 0 to Count-1, as built on logon success.
        for (int t = 0; t < DicDeskList.Count; t++)
        {
            // In the BJL virtual desk mode every desk is a candidate. Otherwise a desk qualifies
            // only with no owner, no game running, a free seat, and when it is neither the user's
            // current desk nor the last one tried.
            if (CommonManager.IsBJLVirtualDeskType(Instance.CurrentRoomInfo.dwRoomRule, Instance.BJLVirtualDeskCfg))
            {
                quickList.Add(DicDeskList[t]);
            }
            else
            {
                if (DicDeskList[t].OwnerUserID == 0 && !DicDeskList[t].IsBegin
                    && DicDeskList[t].GetUserCount() < Instance.CurrentRoomInfo.uDeskPeople
                    && DicDeskList[t].DeskIndex != CommonBase._MyUserInfo.iDeskNO
                    && DicDeskList[t].DeskIndex != PreDeskIndex)
                {
                    quickList.Add(DicDeskList[t]);
                }
            }
        }
        string deskUserCount = string.Empty;
        for (int i = 0; i < quickList.Count; i++)
        {
            deskUserCount += quickList[i].GetUserCount() + ",";
        }
        UnityEngine.Debug.Log("  桌子用户数  deskUserCount:" + deskUserCount + "  uDeskCount:" + Instance.CurrentRoomInfo.uDeskCount + "  uDeskPeople:" + Instance.CurrentRoomInfo.uDeskPeople);

        byte deskStation = 255;
        byte deskIndex = 255;
        // The old seat is taken only when it names an existing desk and a station inside its seat
        // array. That desk is used even if it is not among the candidates.
        if (oldDeskNo != 255 && oldDeskStation != 255 && DicDeskList.ContainsKey(oldDeskNo)
            && oldDeskStation < DicDeskList[oldDeskNo].DeskUsers.Length)
        {
            if (DicDeskList[oldDeskNo].DeskUsers[oldDeskStation] == null)
            {
                deskIndex = oldDeskNo;
                deskStation = oldDeskStation;
            }
            else
            {
                // When the old station is taken, the first free station on the same desk is used
                // instead.
                for (byte j = 0; j < DicDeskList[oldDeskNo].DeskUsers.Length; j++)
                {
                    if (DicDeskList[oldDeskNo].DeskUsers[j] == null)
                    {
                        deskStation = j;
                        deskIndex = oldDeskNo;
                        break;
                    }
                }
            }
        }
        if (deskStation == 255 && deskIndex == 255)
        {
            // Candidates are sorted by user count, highest first, so the fullest desk is tried.
            // For example, counts 2, 0 and 3 sort to 3, 2, 0 and the 3-user desk is picked.
            quickList.Sort((a, b) =>
            {
                return b.GetUserCount().CompareTo(a.GetUserCount());
            });
            if (quickList.Count > 0)
            {
                DeskInfo desk = quickList[0];
                List<byte> freeDeskStationList = new List<byte>();
                // The first free station of the chosen desk is taken. If that desk has no free
                // station, deskStation stays 255 and the failure box is shown.
                for (byte j = 0; j < desk.DeskUsers.Length; j++)
                {
                    if (desk.DeskUsers[j] == null)
                    {
                        deskStation = j;
                        deskIndex = (byte)desk.DeskIndex;
                        break;
                    }
                }
            }
        }
        if (deskStation != 255)
        {
            MSG_GR_S_UserSit userSit = new MSG_GR_S_UserSit(0);
            userSit.bDeskIndex = deskIndex;
            userSit.bDeskStation = deskStation;
            // The sit request carries an empty 61-byte password field.
            userSit.szPassword = new byte[61];
            // Recorded so that a repeat call skips this desk if the sit fails.
            PreDeskIndex = userSit.bDeskIndex;
            WServerSocket.SendData(userSit, (int)MainID_t.MDM_GR_STATUS, (int)ASS_GR_USER_MESSAGE.ASS_GR_USER_SIT);
        }
        else
        {
            Loading.Instance.ShowBoxMsg("搓桌失败，桌子人数或已满，请稍后再加！", delegate
            {

            });
        }
    }

    /// <summary>
    /// Hands in an already loaded game bundle; it is unloaded on client close or through
    /// ReleaseGameBundle.
    /// </summary>
    public void SetGameBundle(UnityEngine.AssetBundle ab)
    {
        _gameAssetBundle = ab;
    }
    /// <summary>
    /// Unloads with true, which also frees assets loaded from the bundle, then clears the reference
    /// so a repeated call does nothing.
    /// </summary>
    public void ReleaseGameBundle()
    {
        if (_gameAssetBundle != null)
        {
            _gameAssetBundle.Unload(true);
            _gameAssetBundle = null;
        }
    }

    /// <summary>
    /// Guards against a second start, checks that the game is installed, then mutes the music and
    /// hands off to LoadGameScene.
    /// </summary>
    IEnumerator StartGame()
    {
        // IsStartGame blocks a second load while one is running. It is cleared in the close-client
        // branch of Update, and below when the game is not installed.
        if (IsStartGame)
        {
            Debug.LogError("游戏客户端那正在启动中，启动失败！");
            yield break;
        }
        // The loading message is hidden before the IsStartGame flag is set.
        Loading.Instance.HideLoadingMsg();
        IsStartGame = true;
        Debug.LogError("启动游戏客户端！！！！");

        // A missing game clears IsStartGame at once, so a later attempt can run.
        if (!Loading.Instance.CheckGameIsInstall(CurrentRoomInfo.uNameID))
        {
            Loading.Instance.ShowNoteMsg("启动游戏失败！");
            Debug.LogError("启动游戏失败，游戏还没有安装！ uNameID:" + CurrentRoomInfo.uNameID);
            IsStartGame = false;
            yield break;
        }
        // Music is played at volume 0 during the game; the close-client branch of Update restarts
        // it at GameSet.BGMusicVolume.
        StartCoroutine(Loading.Instance.PlayBGMusic(0));
        StartCoroutine(LoadGameScene());
    }


    /// <summary>
    /// 请求刷新玩家信息
    /// </summary>
    public void FlashUserInfo()
    {
        // Requests the local user's data. The reply is handled under MDM_GR_USER_NICK /
        // ASS_GR_USER_FLASH, which overwrites the stored values.
        FlashUserInfo request;
        request = new FlashUserInfo();
        request.dwUserID = CommonBase._MyUserInfo.uiUserID;
        WServerSocket.SendData(request, (int)MainID_t.MDM_GR_USER_NICK, (int)AssistantID_t.ASS_GR_USER_FLASH);
    }

    /// <summary>
    /// 检定银行金额
    /// </summary>
    /// <param name="money"></param>
    public void CheckBankMoney(int money)
    {
        if (null != GameManager)
        {
            // Forwarded only while a game is loaded.
            GameManager.CheckBankMoney(money);
        }
    }
    /// <summary>
    /// Sends every seated user at the local user's desk, and the local user themself if seated, to
    /// the game as sit events. Called once the game is ready, from the listen-success flag, logon
    /// finish in auto-sit rooms, and the user's own sit.
    /// </summary>
    public void ListenClientSuccess()
    {
        //收到消息后，再开始发送用户信息
        for (int t = 0; t < RoomUserList.Count; t++)
        {
            SUserBaseInfo lpBase = RoomUserList[t];
            // A user at station 255 is skipped even when their desk number matches.
            if (
                (lpBase.iDeskStation != 255 && lpBase.iDeskNO == CommonBase._MyUserInfo.iDeskNO) ||
                (lpBase.uiUserID == CommonBase._MyUserInfo.uiUserID && lpBase.iDeskStation != 255)
                )
            {
                if (null != GameManager)
                {
                    GameManager.Action_UserSit(lpBase);
                }
            }
        }
    }
    /// <summary>
    /// 发送游戏玩家发送坐下
    /// </summary>
    void SendUserSit(SUserBaseInfo userBase)
    {
        // Forwards a single user's sit to the game; a null user is logged and ignored.
        Debug.Log("  发送用户坐下消息");
        if (userBase == null)
        {
            Debug.LogError(" userBase == null");
            return;
        }
        if (null != GameManager)
        {
            GameManager.Action_UserSit(userBase);
        }
    }
    /// <summary>
    /// 发送玩家信息
    /// </summary>
    public void SendUpdateUserInfo(SUserBaseInfo userInfo)
    {
        // Pushes a changed room user to the game; a null user is logged and ignored, and nothing
        // happens while no game is loaded.
        Debug.Log("刷新玩家信息 ");
        if (userInfo == null)
        {
            Debug.LogError(" userInfo == null");
            return;
        }
        if (null != GameManager)
        {
            GameManager.Action_RefleshUserInfo(userInfo);
        }
    }
    /// <summary>
    /// 发送游戏全局信息
    /// </summary>
    void SendGameBaseInfo()
    {
        // Only logs; nothing is sent.
        Debug.Log("  发送房间配置信息");
    }


    /// <summary>
    /// 关闭W服务器的连接
    /// </summary>
    public void CloseServerSocket()
    {
        // Heartbeat and reconnect timers are stopped first so they cannot close or reconnect again
        // while this runs.
        StopWHeartBeat();
        // After a deliberate client close, the user is returned to the room list and the flag is
        // cleared for next time.
        if (IsCloseClient)
        {
            IsCloseClient = false;
            StartCoroutine(HallUIManager.Instance.ShowRoomList());
        }
        else
        {
            // Otherwise the socket is closed and a reconnect to the stored address begins.
            WServerSocket.CloseSocket(true);
            ConnnectWServer();
        }
    }
    /// <summary>
    /// 连接W服务器
    /// </summary>
    public void ConnnectWServer()
    {
        // Starts an async connect and schedules InvokeCheckReconnect in 3 seconds. Any earlier
        // pending check is cancelled first, so only one retry timer runs at a time.
        Debug.Log("正在重连W服务器");
        Loading.Instance.ShowLoadingMsg("正在重连房间服务器", "登陆服务器超时，请检查你的网络是否良好！");
        // Without a stored IP and a positive port, only the failure note is shown, though the
        // retry check is still scheduled.
        if (!string.IsNullOrEmpty(WServerIP) && WServerPort > 0)
        {
            WServerSocket.Async_Connect(WServerIP, WServerPort, false);
        }
        else
        {
            Loading.Instance.ShowNoteMsg("重连房间服务器失败，不存在的IP和端口");
        }
        if (IsInvoking("InvokeCheckReconnect"))
        {
            CancelInvoke("InvokeCheckReconnect");
        }
        Invoke("InvokeCheckReconnect", 3.0f);
    }

    /// <summary>
    /// Retries every 3 seconds until the socket reports a connection. StopWHeartBeat, called at the
    /// start of the heartbeat after logon finish, cancels this loop.
    /// </summary>
    void InvokeCheckReconnect()
    {
        Debug.Log("InvokeCheckReconnect WServerSocket.connect");
        if (WServerSocket != null && WServerSocket.IsConnect == false)
        {
            Debug.Log("InvokeCheckReconnect WServerSocket.connect:" + WServerSocket.IsConnect);
            ConnnectWServer();
        }
    }

    /// <summary>
    /// Coroutine that shows the join screen, loads the per-game background image and then the game
    /// bundle. It creates the GameBase that becomes GameManager and keeps the bundle for unloading
    /// later.
    /// </summary>
    IEnumerator LoadGameScene()
    {
        // Update fades out the join screen once both flags are set; HasLoadGameFinish is reset
        // here so an earlier load's value is not used.
        IsLoadingGame = true;
        HasLoadGameFinish = false;
        // The join prefab is placed under the loading system box with zero position and unit
        // scale, and its TweenAlpha is kept for the fade.
        GameObject go = Instantiate(Resources.Load("Prefab/Hall/Game_Join")) as GameObject;
        go.AddComponent<UIGameJoin>();
        if (UIGameJoin.Instance != null)
        {
            UIGameJoin.Instance.UpdateLoadProgress(1, 10);
        }
        go.transform.parent = Loading.Instance.Parent_SystemBox;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        TweenAlpha_GameLoading = go.GetComponent<TweenAlpha>();
        //加载游戏加载背景图
        UnityEngine.WWW assets;
        uint _real_id = CurrentRoomInfo.uNameID;
        // IDs above 40000000 keep their leading digit group and their last three digits. For
        // example, 41234567 becomes 41234567 / 10000000 * 10000000 + 567 = 40000567.
        _real_id = _real_id > 40000000 ? _real_id / 10000000 * 10000000 + _real_id % 1000 : _real_id;
        assets = new UnityEngine.WWW(CommonManager.GetAssetBundleFilePath(0, false, "/Image/GameLoad/" + _real_id + ".u3d"));
        yield return assets;
        if (UIGameJoin.Instance != null)
        {
            UIGameJoin.Instance.UpdateLoadProgress(2, 10);
        }
        // The texture is assigned before the bundle is unloaded with false, which keeps the loaded
        // texture while releasing the bundle.
        go.transform.FindChild("JoinBG").GetComponent<UITexture>().mainTexture = assets.assetBundle.mainAsset as Texture;
        assets.assetBundle.Unload(false);

        // The WWW is disposed at the end of the using block, but the game bundle reference is kept
        // in _gameAssetBundle.
        using (WWW myassets = new WWW(CommonManager.GetAssetBundleFilePath(CurrentRoomInfo.uNameID, false, "/Prefab/Game/GameGroup.u3d")))
        {
            yield return myassets;
            if (UIGameJoin.Instance != null)
            {
                UIGameJoin.Instance.UpdateLoadProgress(5, 10);
            }
            GameObject lpGameObject = Instantiate(myassets.assetBundle.mainAsset) as GameObject;
            lpGameObject.transform.localPosition = Vector3.zero;
            lpGameObject.transform.localScale = Vector3.one;
            this.GameManager = lpGameObject.GetComponent<GameBase>();
            Debug.LogError("游戏名称 ID 号码: " + CurrentRoomInfo.uNameID);
            // Stored so that the close-client branch or ReleaseGameBundle can unload it with true.
            _gameAssetBundle = myassets.assetBundle;
        }
    }

    /// <summary>
    /// Finished callback of the join-screen fade set in Update; it removes the loading overlay
    /// object.
    /// </summary>
    void OnDestroyGameLoading()
    {
        Destroy(TweenAlpha_GameLoading.gameObject);
    }

    #region 计算丢包后断开连接
    /// <summary>
    /// Sends one heartbeat and reschedules itself every 4 seconds. Received packets reset the
    /// count, so with no replies the call at about 32 seconds sees a count of 8 and closes the
    /// connection.
    /// </summary>
    void CS_SEND_WHEART_BEAT()
    {
        //发送心跳包，丢包过多或连接断开时关闭连接
        if (WServerSocket.ClientSocket == null)
        {
            // Without a client socket, the timers are stopped and nothing is rescheduled.
            StopWHeartBeat();
            return;
        }
        // Too many unanswered sends or a dropped connection go through CloseServerSocket, which
        // also stops the timers.
        if (WHeartBeatLostCount > 7 || !WServerSocket.IsConnect)
        {
            CloseServerSocket();
            return;
        }
        // Uses the same IDs as the connect-success answer sent in HandleWServerData.
        WServerSocket.SendData((int)MainID_t.MDM_CONNECT, (int)AssistantID_t.ASS_CONNECT_SUCCESS, 0);
        WHeartBeatLostCount++;
        Invoke("CS_SEND_WHEART_BEAT", 4f);
    }
    /// <summary>
    /// Started at logon finish. The count is reset and pending timers are cancelled before the
    /// first send, so repeated starts do not stack timers.
    /// </summary>
    private void StartWHeartBeat()
    {
        WHeartBeatLostCount = 0;
        StopWHeartBeat();
        CS_SEND_WHEART_BEAT();
    }
    /// <summary>
    /// Cancels both the heartbeat loop and the reconnect check loop.
    /// </summary>
    private void StopWHeartBeat()
    {
        if (IsInvoking("CS_SEND_WHEART_BEAT"))
        {
            CancelInvoke("CS_SEND_WHEART_BEAT");
        }
        if (IsInvoking("InvokeCheckReconnect"))
        {
            CancelInvoke("InvokeCheckReconnect");
        }
    }
    #endregion
}
