/*
 * Shows the room-level picker for HallManager.CurrentGameID and sends the player into a room
 * server. ShowInfo collects the distinct room levels below 9 in ascending order and fills the side
 * intro panel. It then plays the animation clip for type 3 (Ani_Exit) before ShowRoomList draws
 * the current level. The arrow buttons and a horizontal drag step CurrentLevelIndex with
 * wrap-around. The enter button and QuickStartGame each pick a RoomInfo and pass it to the static
 * EnterGameRoom, which checks the player's money, turns the room's proxy IPs into server
 * addresses, stores the room in NetWServer and calls ConnectRoomServer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIRoom : MonoBehaviour
{
    #region Public Variable
    public UIButton UIBtn_ReturnHall;
    public UIButton UIBtn_EnterRoom;
    public UIButton UIBtn_Left;
    public UIButton UIBtn_Right;

    public UILabel UILbl_GameName;
    public UILabel UILbl_LessMoneyEnter;
    public UISprite UISprite_RoomName;
    public UISprite UISprite_BtnLeft;
    public UISprite UISprite_BtnRight;
    /// <summary>
    /// Static, so it switches drag navigation on or off for every instance at once.
    /// </summary>
    public static bool IsCanMove = true;
    public Transform Parent_RoomItem;
    public GameObject Pre_RoomItem;

    public UIRoomJT UIRoomJT_Fish;
    public UIRoomJT UIRoomJT_Other;

    public AnimationClip Ani_Enter;
    public AnimationClip Ani_Blur;
    public AnimationClip Ani_Exit;

    public GameObject Obj_JLXB;

    #endregion

    #region Private Variables
    private List<GameObject> RoomItemList = new List<GameObject>();
    /// <summary>
    /// Index into RoomLevelIndexInfoList; ShowInfo resets it to 0, and the arrow handlers wrap it
    /// at both ends.
    /// </summary>
    private int CurrentLevelIndex = 0;
    /// <summary>
    /// One entry per distinct level, in ascending order, with SortIndex equal to the entry's
    /// position.
    /// </summary>
    private List<RoomLevelIndexInfo> RoomLevelIndexInfoList = new List<RoomLevelIndexInfo>();
    private Vector3 MouseClick = Vector3.zero;
    private bool ISOnClick = false;
    #endregion

    public class RoomLevelIndexInfo
    {
        public int SortIndex;
        public int RoomLevel;
    }

    private static UIRoom myInstance = null;
    void Awake()
    {
        myInstance = this;
    }
    // Use this for initialization
    void Start()
    {
        myInstance = this;
        EventDelegate.Set(UIBtn_ReturnHall.onClick, OnBtnReturnHall);
        EventDelegate.Set(UIBtn_Left.onClick, OnBtnLeft);
        EventDelegate.Set(UIBtn_Right.onClick, OnBtnRight);
        EventDelegate.Set(UIBtn_EnterRoom.onClick, OnBtnEnterRoom);
    }

    /// <summary>
    /// The drag distance is the local x difference scaled by 0.002 and compared with ±80, so the
    /// raw difference has to pass 40000. A difference of 50000 scores 100 and steps left, the same
    /// as OnBtnLeft. ISOnClick makes a release count only after a press seen while IsCanMove was
    /// true.
    /// </summary>
    void Update()
    {
        if (IsCanMove)
        {
            if (Input.GetMouseButtonDown(0))
            {
                MouseClick = transform.InverseTransformPoint(Input.mousePosition);
                ISOnClick = true;
            }
            if (Input.GetMouseButtonUp(0))
            {
                Vector3 MouseUp = transform.InverseTransformPoint(Input.mousePosition);
                float MouseDis = (MouseUp.x - MouseClick.x) * 0.002f;
                if (ISOnClick)
                {
                    ISOnClick = false;
                    if (MouseDis > 80)
                    {
                        OnBtnLeft();
                    }
                    else if (MouseDis < -80)
                    {
                        OnBtnRight();
                    }
                }
            }
        }
    }

    void OnBtnReturnHall()
    {
        // The click is ignored while a clip is playing or when the object has no Animation
        // component.
        if (animation != null && !animation.isPlaying)
        {
            HallUIManager.Instance.ShowGameList();
        }
    }

    void OnBtnEnterRoom()
    {
        if (CurrentLevelIndex > RoomLevelIndexInfoList.Count || RoomLevelIndexInfoList.Count <= 0)
        {
            Debug.LogError(" CurrentLevelIndex>RoomSortIndexInfoList.Count CurrentLevelIndex:" + CurrentLevelIndex + "  Count:" + RoomLevelIndexInfoList.Count);
            return;
        }
        // Takes the rooms of the current level and joins the one with the most real players
        // (people minus virtual users) that still has at most 90. Real counts 120, 95 and 60 pick
        // the 60 room. If every room has more than 90, the loop ends on the last one, the
        // emptiest.
        List<RoomInfo> SelectRoomList = HallManager.DicGameRoomList[HallManager.CurrentGameID];
        List<RoomInfo> SelectLevelRoomList = new List<RoomInfo>();
        Debug.Log("  RoomCount:" + SelectLevelRoomList.Count);
        for (int i = 0; i < SelectRoomList.Count; i++)
        {
            Debug.LogError("  iRoomLevel:" + SelectRoomList[i].iRoomLevel + " RoomLevel:" + RoomLevelIndexInfoList[CurrentLevelIndex].RoomLevel + " CurrentLevelIndex:" + CurrentLevelIndex);
            if (SelectRoomList[i].iRoomLevel == RoomLevelIndexInfoList[CurrentLevelIndex].RoomLevel)
            {
                SelectLevelRoomList.Add(SelectRoomList[i]);
            }
        }
        if (SelectLevelRoomList.Count <= 0)
        {
            Debug.LogError("  房间为空，加入失败！CurrentGameID:" + HallManager.CurrentGameID);
            HallManager.Instance.ShowBoxMsg("房间为空，加入失败！");
            return;
        }
        //按人数排序
        SelectLevelRoomList.Sort((RoomInfo a, RoomInfo b) =>
        {
            // Comparing b before a sorts in descending order of real players.
            return (b.uPeopleCount - b.uVirtualUser).CompareTo(a.uPeopleCount - a.uVirtualUser);
        });
        RoomInfo roomInfo = null;
        uint peopleCount = 0;
        for (int i = 0; i < SelectLevelRoomList.Count; i++)
        {
            roomInfo = SelectLevelRoomList[i];
            peopleCount = roomInfo.uPeopleCount - roomInfo.uVirtualUser;
            if (peopleCount <= 90)
            {
                break;
            }
        }

        EnterGameRoom(roomInfo);
    }

    /// <summary>
    /// 快速开始游戏
    /// </summary>
    public void QuickStartGame(uint gameID)
    {
        // Picks the affordable room with the highest entry minimum. With 5000 money and minimums
        // 0, 1000 and 10000, the 1000 room wins: 0 is not above lessMoney and 10000 is
        // unaffordable. The check is strictly below, so money equal to the minimum does not count.
        // A room counts as chosen only when its uRoomID is above 0.
        RoomInfo roomInfo = new RoomInfo();
        int lessMoney = 0;
        //获得最低低于自己身上钱的房间
        List<RoomInfo> SelectRoomList = HallManager.DicGameRoomList[gameID];
        for (int i = 0; i < SelectRoomList.Count; i++)
        {
            RoomInfo item = SelectRoomList[i];
            Debug.Log(" QuickStartGame uRoomID:" + item.uRoomID + " roomInfo.iLessMoney2Enter:" + item.iLessMoney2Enter + "  MyUserInfo.iMoney:" + CommonBase._MyUserInfo.iMoney);
            // Picks the highest entry requirement below the player's money; the last list entry
            // is taken only when it is affordable and no room has been chosen yet.
            if (item.iLessMoney2Enter < CommonBase._MyUserInfo.iMoney)
            {
                if (item.iLessMoney2Enter > lessMoney)
                {
                    lessMoney = item.iLessMoney2Enter;
                    roomInfo = item;
                }
                if (i == SelectRoomList.Count - 1 && roomInfo.uRoomID == 0)
                {
                    roomInfo = item;
                }
            }
        }
        if (roomInfo.uRoomID > 0)
        {
            Debug.Log("快速加入 2222222222  uRoomID:" + roomInfo.uRoomID);
            EnterGameRoom(roomInfo);
        }
        else
        {
            Loading.Instance.ShowNoteMsg("快速开始失败！");
        }
    }

    /// <summary>
    /// 进入游戏房间
    /// </summary>
    /// <param name="roomInfo"></param>
    public static void EnterGameRoom(RoomInfo roomInfo)
    {
        //如果自己身上的钱小于场次限制的
        if (CommonBase._MyUserInfo.iMoney < roomInfo.iLessMoney2Enter)
        {
            
            // Picks a message by where the missing money can be found. For a 1000 minimum, money
            // 200 with bank 900 asks for a bank withdrawal. Money 200, bank 300 and treasure 6
            // reach 200+300+600=1100 and ask for an exchange. Anything less asks for a top-up.
            if (CommonBase._MyUserInfo.iMoney + CommonBase._MyUserInfo.iBank >= roomInfo.iLessMoney2Enter)
            {
                Loading.Instance.ShowBoxMsg(CommonManager.GetMoneyName() + "不足，请您先去银行提取", () => { return; });
            }
            else if (CommonBase._MyUserInfo.iMoney + CommonBase._MyUserInfo.iBank + CommonBase._MyUserInfo.iTreasure * 100 >= roomInfo.iLessMoney2Enter)
            {
                Loading.Instance.ShowBoxMsg(CommonManager.GetMoneyName() + "不足，请您先去兑换", () => { return; });
            }
            else
            {
                Loading.Instance.ShowBoxMsg(CommonManager.GetMoneyName() + "不足，请您先去充值", () => { return; });
            }
            return;
        }
        // The upper limit only applies when the room sets a maximum above 1 that is also above its
        // minimum.
        if (CommonBase._MyUserInfo.iMoney > roomInfo.iMaxMoney2Enter && roomInfo.iMaxMoney2Enter > 1 && roomInfo.iLessMoney2Enter < roomInfo.iMaxMoney2Enter)
        {
            Loading.Instance.ShowBoxMsg(string.Format("你身上的" + CommonManager.GetMoneyName() + "{0}超过了房间限制{1}，请去更高级的场次过瘾吧！", CommonBase._MyUserInfo.iMoney, roomInfo.iMaxMoney2Enter), () => { return; });
            return;
        }
        List<ServerAddress> ServerList = new List<ServerAddress>();
        // Reads ten proxy IP slots and skips zero entries. Each value is turned into bytes by
        // BitConverter and into an address string by GetIPByBytes, and every address shares the
        // room's single service port.
        for (int i = 0; i < 10; i++)
        {
            if (roomInfo.szProxySrvIP[i] != 0)
            {
                string serverIP = NetController.Instance.ZServerManager.ZServerSocket.GetIPByBytes(System.BitConverter.GetBytes(roomInfo.szProxySrvIP[i]));
                int port = (int)roomInfo.uServicePort;

                Debug.Log("w服务器的IP serverIP:=" + serverIP + "  端口 port:=" + port + " uRoomID:" + roomInfo.uRoomID);
                ServerAddress srr = new ServerAddress();
                srr.ServerIPAddress = System.Net.IPAddress.Parse(serverIP);
                srr.ServerPort = port;
                ServerList.Add(srr);
            }
        }
        if (ServerList.Count > 0)
        {
            roomInfo.ServerAddressList = ServerList;
            NetWServer.Instance.CurrentRoomInfo = roomInfo;
            ConnectRoomServer();
        }
        else
        {
            Debug.LogError("加入房间失败，没有房间！");
        }
    }
    /// <summary>
    /// 加入房间
    /// </summary>
    public static void ConnectRoomServer()
    {
        // On the 10-second timeout, the message box is given ConnectRoomServer itself, which lets
        // the user retry. This method reads NetWServer.CurrentRoomInfo, so EnterGameRoom has to
        // set it first.
        Loading.Instance.ShowLoadingMsg("登录房间服务器中", "登陆房间服务器超时，请检查你的网络是否良好！", 10, () =>
        {
            Loading.Instance.ShowBoxMsg("登陆房间服务器超时，请检查你的网络是否良好！", ConnectRoomServer, false, false, true);
        });
        NetWServer.Instance.BJLVirtualDeskCfg = new MSG_GR_GAME_BJL_VIRTUAL_DESK();
        NetController.Instance.Test_ConnectServer(NetWServer.Instance.CurrentRoomInfo.ServerAddressList, ServerTypes.W_SERVER);
    }

    public void ShowInfo()
    {
        GameItemInfo gameItemInfo = HallManager.GameItemInfoList.Find((GameItemInfo item) =>
        {
            return item.GameID == HallManager.CurrentGameID;
        });
        if (!HallManager.DicGameRoomList.ContainsKey(HallManager.CurrentGameID))
        {
            Debug.LogError("没有找到游戏游戏房间 CurrentGameID:" + HallManager.CurrentGameID);
            return;
        }
        // The level index starts over each time a game's rooms are shown.
        CurrentLevelIndex = 0;
        #region 大厅右侧简介
        // Game IDs strictly between 40000000 and 50000000 use the fish intro panel; all others use
        // the general one.
        if (gameItemInfo.GameID > 40000000 && gameItemInfo.GameID < 50000000)
        {
            UIRoomJT_Fish.gameObject.SetActive(true);
            UIRoomJT_Other.gameObject.SetActive(false);
            UIRoomJT_Fish.ShowInfo(gameItemInfo.GameID);
        }
        else
        {
            UIRoomJT_Other.gameObject.SetActive(true);
            UIRoomJT_Fish.gameObject.SetActive(false);
            UIRoomJT_Other.ShowInfo(gameItemInfo.GameID);
        }
		
		if (gameItemInfo.GameID == 12101100)
		{
			Obj_JLXB.SetActive(true);
		}
		else
		{
			Obj_JLXB.SetActive(false);
		}
        #endregion
        #region  计算房间的索引
        List<RoomInfo> SelectRoomList = HallManager.DicGameRoomList[HallManager.CurrentGameID];
        List<int> RomLevelList = new List<int>();

        // Keeps distinct levels below 9, then sorts them: levels 3, 1, 3, 9, 2 give 1, 2, 3.
        for (int i = 0; i < SelectRoomList.Count; i++)
        {
            if (!RomLevelList.Contains(SelectRoomList[i].iRoomLevel) && SelectRoomList[i].iRoomLevel < 9)
            {
                RomLevelList.Add(SelectRoomList[i].iRoomLevel);
            }
        }
        RomLevelList.Sort();
        RoomLevelIndexInfoList.Clear();

        for (int i = 0; i < RomLevelList.Count; i++)
        {
            RoomLevelIndexInfo tmpR = new RoomLevelIndexInfo();
            tmpR.SortIndex = i;
            tmpR.RoomLevel = RomLevelList[i];
            RoomLevelIndexInfoList.Add(tmpR);
        }
        #endregion
        UILbl_GameName.text = gameItemInfo.GameName;		
        // Type 3 plays the Ani_Exit clip, and ShowRoomList runs once the clip's length has passed.
        StartCoroutine(PlayAnimation(3, ShowRoomList));
    }

    void OnBtnLeft()
    {
        if (animation.isPlaying)
        {
            return;
        }
        // Wraps from the first level to the last: with three levels, index 0 becomes 2.
        CurrentLevelIndex--;
        if (CurrentLevelIndex < 0)
        {
            CurrentLevelIndex = RoomLevelIndexInfoList.Count - 1;
        }
        ShowRoomList();
        StartCoroutine(PlayAnimation(2, null));
    }

    void OnBtnRight()
    {
        if (animation.isPlaying)
        {
            return;
        }
        CurrentLevelIndex++;
        if (CurrentLevelIndex >= RoomLevelIndexInfoList.Count)
        {
            CurrentLevelIndex = 0;
        }
        ShowRoomList();
        StartCoroutine(PlayAnimation(2, null));
    }

    void ShowRoomList()
    {
        if (RoomLevelIndexInfoList.Count <= 0)
        {
            Loading.Instance.ShowNoteMsg("房间为空！");
            Debug.LogError("  Count:" + RoomLevelIndexInfoList.Count);
            return;
        }
        if (CurrentLevelIndex > RoomLevelIndexInfoList.Count)
        {
            Debug.LogError(" CurrentLevelIndex>RoomSortIndexInfoList.Count CurrentLevelIndex:" + CurrentLevelIndex + "  Count:" + RoomLevelIndexInfoList.Count);
            return;
        }
        // Both the room-name sprite and the side-button sprites are named from the level number.
        UISprite_RoomName.spriteName = "UI_Hall_RoomName_" + RoomLevelIndexInfoList[CurrentLevelIndex].RoomLevel;
        List<RoomInfo> SelectRoomList = HallManager.DicGameRoomList[HallManager.CurrentGameID];
        List<RoomInfo> SelectLevelRoomList = new List<RoomInfo>();
        for (int i = 0; i < SelectRoomList.Count; i++)
        {
            if (SelectRoomList[i].iRoomLevel == RoomLevelIndexInfoList[CurrentLevelIndex].RoomLevel)
            {
                SelectLevelRoomList.Add(SelectRoomList[i]);
            }
        }
        if (SelectLevelRoomList.Count > 0)
        {
            // The entry label comes from the first room of the level, and a minimum of 1 or less
            // reads as no limit.
            if (SelectLevelRoomList[0].iLessMoney2Enter > 1)
            {
                UILbl_LessMoneyEnter.text = SelectLevelRoomList[0].iLessMoney2Enter + "币";
            }
            else
            {
                UILbl_LessMoneyEnter.text = "没有限制";
            }
        }
        // The side buttons show the neighbouring levels with wrap-around: with levels 1, 2, 3 at
        // index 0, left shows 3 and right shows 2.
        int BackIndex = CurrentLevelIndex - 1;
        int NextIndex = CurrentLevelIndex + 1;
        if (BackIndex < 0)
        {
            BackIndex = RoomLevelIndexInfoList.Count - 1;
        }
        if (NextIndex >= RoomLevelIndexInfoList.Count)
        {
            NextIndex = 0;
        }
        UISprite_BtnLeft.spriteName = "UI_Hall_BTRoom_" + RoomLevelIndexInfoList[BackIndex].RoomLevel;
        UISprite_BtnRight.spriteName = "UI_Hall_BTRoom_" + RoomLevelIndexInfoList[NextIndex].RoomLevel;
    }

    public delegate void ActionEvent();
    /// <summary>
    /// Type 1 plays the enter clip, 2 the blur clip, and any other value the exit clip. The
    /// callback runs after the clip's length, and for type 1 only after UIDesk.IsInitAssets has
    /// also become true, polled every 0.1 seconds.
    /// </summary>
    public IEnumerator PlayAnimation(int type, ActionEvent actionEvent)
    {
        if (type == 1)
        {
            animation.clip = Ani_Enter;
        }
        else if (type == 2)
        {
            animation.clip = Ani_Blur;
        }
        else
        {
            animation.clip = Ani_Exit;
        }
        animation.Play(animation.clip.name);
        yield return new WaitForSeconds(animation.clip.length);
        if (actionEvent != null)
        {
            if (type == 1)
            {
                while (!UIDesk.IsInitAssets)
                {
                    yield return new WaitForSeconds(0.1f);
                }
            }
            actionEvent();
        }
    }

    public void DestroyRoomObjs()
    {
        // Only the intro panels that are active in the hierarchy clean up. UnloadUnusedAssets then
        // frees assets that nothing references any more.
        if (UIRoomJT_Fish.gameObject.activeInHierarchy)
        {
            UIRoomJT_Fish.DestroyObjs();
        }
        if (UIRoomJT_Other.gameObject.activeInHierarchy)
        {
            UIRoomJT_Other.DestroyObjs();
        }
        Resources.UnloadUnusedAssets();
    }
}
