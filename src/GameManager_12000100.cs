/*
 * Game manager for this game's scene. On Start it asks for a seat when the player has none and
 * replays sit events for users already at the desk. It also sends message 150/1 once desk users
 * exist. HandleData sends game messages by assistant ID to GameUIManager_12000100, and the first
 * message of any kind hides the join-game loading screen. HandleHallData handles hall-wide reward
 * notices. The room and user records are static fields exposed through instance properties, and
 * Instance finds the scene's single component lazily.
 */
using UnityEngine;
using GF.ParallelLoadResource;
using Game_11000800;

public class GameManager_12000100 : GameBase
{

    //当前房间信息
    public static RoomInfo _CurrentRoomInfo = new RoomInfo();
    /// <summary>
    /// Reads and writes the static field, so every instance and static code share one room record.
    /// </summary>
    public RoomInfo CurrentRoomInfo
    {
        get { return _CurrentRoomInfo; }
        set { _CurrentRoomInfo = value; }
    }
    //玩家信息
    public static SUserDetailInfo _MyUserInfo = new SUserDetailInfo();
    public SUserDetailInfo MyUserInfo
    {
        get { return _MyUserInfo; }
        set { _MyUserInfo = value; }
    }

    public static int AreaID = 0;
    public static uint GameID = 12000100;
    private bool IsQuitGame = false;
    void Start()
    {
        GameBase_Init();
        // Both values at 255 are treated here as not yet seated, so a seat is requested.
        if (MyUserInfo.iDeskNO == 255 && MyUserInfo.iDeskStation == 255)
        {//自动坐下
            // The room rule is a bit set. When the auto-sit bit is set, game message 102/11 is
            // sent instead of quick-joining.
            if ((CurrentRoomInfo.dwRoomRule & Constant.GRR_AUTO_SIT_DESK) != 0)  
            {
                SendGameData(102, 11);
            }
            else
            {
                NetWServer.Instance.QuickJoinDesk(255, 255);
            }
           
        }
        // Each listed desk user goes through Action_UserSit, so UserInfos is filled before 150/1
        // is sent. Action_UserSit itself sends 150/1 and 180/1 when it meets the local user, so
        // 150/1 can go out more than once.
        if (NetWServer.Instance.DeskUserList.Count > 0)
        {
            for (int i = 0; i < NetWServer.Instance.DeskUserList.Count; i++)
            {
                Action_UserSit(NetWServer.Instance.DeskUserList[i]);
            }

            SendGameData(150, 1);
        }

    }
    #region  操作
    public void ShowUserInfo()
    {

    }
    #endregion
    public void QuitGame()
    {
        GameBase_QuitGame();
    }

    public void OnLoginWServerEvent()
    {
        
        Loading.Instance.HideBoxMsg();
        Application.LoadLevel("Game");
    }

    /// <summary>
    ///    玩家同意开局
    /// </summary>
    /// <param name="msg"></param>
    /// 
    public override void Action_UserAgree(MSG_GR_R_UserAgree msg)
    {

    }

    /// <summary>
    /// 聊天消息
    /// </summary>
    /// <param name="talkMsg"></param>
    /// 
    public override void Action_NormalChat(MSG_GR_RS_NormalTalk talkMsg)
    {

    }
    /// <summary>
    /// 更新自己的等级
    /// </summary>
    /// <param name="updateExpLevelInfo"></param>
    /// 
    public override void Action_UpateExpLevel(MSG_GR_UpdateLevel updateExpLevelInfo)
    {

        if (updateExpLevelInfo.iUserID == MyUserInfo.uiUserID)
        {
        }
    }
    /// <summary>
    /// 换桌命令
    /// </summary>
    /// 
    public override void Action_Requeue()
    {

    }


    /// <summary>
    /// 富贵豆不足提示
    /// </summary>
    /// 
    public override void Action_NO_MONEY_NOTI_GAME()
    {
        ShowBoxMsg("你身上的富贵豆不足！", delegate { QuitGame(); });
    }

    /// <summary>
    /// 充值提示
    /// </summary>
    /// 
    public override void Action_NoMoneyTickRoom()
    {
        QuitGame();
    }
    /// <summary>
    /// 排队
    /// </summary>
    /// 
    public void Action_Join_Queue()
    {

    }
    /// <summary>
    /// 玩家断线
    /// </summary>
    /// 
    public override void Action_UserCut(int deskStation)
    {
        Debug.Log("玩家断线了！！");
    }

    /// <summary>
    ///   玩家自己离开
    /// </summary>
    /// 
    public override void Action_LeftGame()
    {
        // GameBase_QuitGame runs here and again inside QuitGame.
        GameBase_QuitGame();
        QuitGame();
    }

    public void Hideloaing()
    {
        GameUIManager_12000100.Instance.ShowOrHideJoinGameLoading(false);
    }

    void OnDestory()
    {
        myInstance = null;
    }
    #region  消息解析和处理
    #endregion

    #region  玩家数据包整理
    /// <summary>
    /// 更新玩家数据
    /// </summary>
    /// <param name="userInfo"></param>
    /// 
    public void Action_UpdateUserInfo(GameUser userInfo)
    {
        if (userInfo.iDeskNO == MyUserInfo.iDeskNO)
        {
        }
    }
    /// <summary>
    /// 玩家离开
    /// </summary>
    /// <param name="userID"></param>
    /// 
    public void Action_UserLeave(int userID)
    {

    }

    /// <summary>
    /// 更新玩家数据
    /// </summary>
    /// <param name="userInfo"></param>
    /// 
    public void Action_UserList(GameUser userInfo)
    {
    }
    #endregion

    /// <summary>
    /// 坐下
    /// </summary>
    /// <param name="userInfo"></param>
    public override void Action_UserSit(SUserBaseInfo userInfo)
    {
        base.Action_UserSit(userInfo);

        // UserInfos is indexed by desk station, and Action_UserLeft clears the same slot.
        UserInfos[userInfo.iDeskStation] = userInfo;
        Debug.Log("发送userist 指令===========");

        // Compares against CommonBase._MyUserInfo, not this class's own static _MyUserInfo.
        if (userInfo.uiUserID == CommonBase._MyUserInfo.uiUserID)
        {
            SendGameData(150, 1);
            SendGameData(180, 1);
            Debug.Log("发送ASS_GM_AGREE_GAME 指令===========");
        }
    }
    /// <summary>
    /// 离开
    /// </summary>
    /// <param name="userInfo"></param>
    public override void Action_UserLeft(SUserBaseInfo userInfo)
    {
        base.Action_UserLeft(userInfo);

        UserInfos[userInfo.iDeskStation] = null;
    }



    /// <summary>
    /// Finds the component in the scene on first use and caches it in myInstance. It returns null
    /// if no such component exists.
    /// </summary>
    public static GameManager_12000100 Instance
    {
        get
        {
            if (myInstance == null)
            {
                myInstance = FindObjectOfType(typeof(GameManager_12000100)) as GameManager_12000100;
            }
            return myInstance;
        }
    }
    private static GameManager_12000100 myInstance = null;
    private bool _IsGameBegin = false;
    public bool IsGameBegin
    {
        get { return _IsGameBegin; }
        set { _IsGameBegin = value; }
    }



    /// <summary>
    /// Sends hall messages by assistant ID. ID 1 shows a big-reward notice with the local user's
    /// name and ID, ID 2 updates the progressive reward count, and other IDs are ignored.
    /// </summary>
    public void HandleHallData(NetMessageHead headStruct, byte[] mainData)
    {
        switch (headStruct.dwAssistantID)
        {
            case 1://十局以上玩家大奖通知

                GameDefine_12000100.MSG_LHDB_NoteUserReward Msg = DataParse.BytesToStruct<GameDefine_12000100.MSG_LHDB_NoteUserReward>(mainData);
                GameUIManager_12000100.Instance.NoteUserRewardInfo(Msg, MyUserInfo.szNickName, MyUserInfo.uiUserID);

                break;
            case 2:
                GameDefine_12000100.MSG_GR_LHDB_UpdateReward pRewardMsg = DataParse.BytesToStruct<GameDefine_12000100.MSG_GR_LHDB_UpdateReward>(mainData);
                GameUIManager_12000100.Instance.UpdateProgressive(pRewardMsg.uLuckRewardCount);
                break;
        }


    }

    /// <summary>
    /// The first message of any ID marks the game as begun. It also schedules Hideloaing 0.1 s
    /// later through Invoke by method name, so that method must keep its name.
    /// </summary>
    public override void HandleData(NetMessageHead headStruct, byte[] mainData)
    {
        if (!IsGameBegin)
        {
            Invoke("Hideloaing", 0.1f);
            IsGameBegin = true;
        }
        // IDs 51, 53 and unknown IDs are accepted and ignored. IDs 55 and 57 pass the raw bytes on
        // for the UI to parse, while 2 and 61 are parsed into structs here.
        switch (headStruct.dwAssistantID)
        {
            case 2:

                GameDefine_12000100.GameStation_2 gamestation2 = DataParse.BytesToStruct<GameDefine_12000100.GameStation_2>(mainData);

                GameUIManager_12000100.Instance.GameStation(gamestation2);

                break;

            case 51:
                //玩家开始下注
                break;
            case 53:
                //玩家下注
                break;
            case 55://个人数据
                GameUIManager_12000100.Instance.UpdateGameData(mainData);
                break;
            case 57:
                GameUIManager_12000100.Instance.UpdateRewardInfo(mainData);
                break;
            case 59:
                QuitGame();
                break;
            case 60:
                GameUIManager_12000100.Instance.NoteUserMomeyNotEnough();
                break;
            case 61://刷新筹码
                GameDefine_12000100.GameUpdateInfo Msg = DataParse.BytesToStruct<GameDefine_12000100.GameUpdateInfo>(mainData);
                GameUIManager_12000100.Instance.OnUpdateGameData(Msg);
                break;
            case 62://结算
                GameUIManager_12000100.Instance.OnGameEnd();
                break;
            default:
                break;
        }
    }
}
