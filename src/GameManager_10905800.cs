/*
 * Serves as the scene's game manager. Awake sets up the game settings and the base game. After
 * that, server messages arrive through HandleData, which switches on the assistant ID, turns the
 * payload into a struct with DataParse.BytesToStruct where needed, and passes the result to the
 * GameUIManager_10905800 singleton. Seat events from the base class keep the UserInfos table and
 * the player UI in step, and when the local user sits, requests for the game station and prize
 * values are sent. Two message cases share the isDestroyLoadingFlag field so that the loading
 * scene is hidden at most once. Outgoing bets are built in OnUserBet.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 场景的第一个脚本，负责初始化游戏设置，并处理服务器消息
/// </summary>
public class GameManager_10905800 : GameBase
{

    /// <summary>
    /// Set the first time the loading scene is hidden, either by a station message whose first byte
    /// is 20 or by a bet notification, so later messages never try to hide it again.
    /// </summary>
    private bool isDestroyLoadingFlag = false;

    /// <summary>
    /// Cache for Instance, filled lazily by a scene search.
    /// </summary>
    private static GameManager_10905800 myInstance;
    string[] gradeName = new string[18] { "贫农", "富农", "商贩", "商人", "富商", "村长", "乡长", "镇长", "局长", "县长", "市长", "州长", "参议员", "议会长", "国务卿", "副总统", "总统", string.Empty };
    void Awake()
    {
        // Settings are initialized first, then GameBase_Init sets up the base game for this scene.
        GameSet.Init();

        GameBase_Init();
    }

    // Use this for initialization
    void Start() 
    {

    }

    public override void OnApplicationQuit()
    {
        base.OnApplicationQuit();
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void QuitGame()
    { 
        Application.Quit();
    }

    /// <summary>
    /// These lists are static, so their contents outlive any single GameManager_10905800 object and
    /// are reached through the type name.
    /// </summary>
    public static List<MSG_LEVEL_ITEM> LevelItemList = new List<MSG_LEVEL_ITEM>();
    public static List<MSG_LEVEL_REWARDITEM> LevelRewardItemList = new List<MSG_LEVEL_REWARDITEM>();
    public static List<MSG_LEVEL_RELATE_GRADE_ITEM> LevelGradeItemList = new List<MSG_LEVEL_RELATE_GRADE_ITEM>();

    /// <summary>
    /// Handles the data.
    /// </summary>
    /// <param name='headStruct'>
    /// Head struct.
    /// </param>
    /// <param name='mainData'>
    /// Main data.
    /// </param>
    public override void HandleData(NetMessageHead headStruct, byte[] mainData)
    {
        // Dispatch uses only the assistant ID and never checks the main ID in headStruct, so a
        // given assistant ID reaches the same case whatever its main ID.
        switch (headStruct.dwAssistantID)
        {
            case (int)GameMessageAssID.EnterGameScene_ASSID:

                // The raw station bytes go to the UI unparsed, before the loading check below.
                GameUIManager_10905800.Instance.SetGameStation(mainData);
                // Only a station payload whose first byte is 20 hides the loading scene; any other
                // value leaves it showing until a later message hides it.
                if (mainData[0] == 20 )
                {
                    if (!isDestroyLoadingFlag)
                    {
                        isDestroyLoadingFlag = true;
                        Instance.GameBase_HideGameLoadingScene();
                    }
                }
                break;
            case (int)GameMessageAssID.NotifyRequest_ASSID:
                break;
            case (int)GameMessageAssID.NotifyBetInfo_ASSID:
                // Gives the bet result, type, desk station, carried money, and the 15-entry own
                // and total bet arrays.
                UserChangeBet mjob = DataParse.BytesToStruct<UserChangeBet>(mainData);
                GameUIManager_10905800.Instance.UpdateUserBetRsp(mjob);
                break;
            case (int)GameMessageAssID.NotyfyUserBet_ASSID:
                // A bet notification also ends loading, which covers the case where no station
                // message with first byte 20 came first.
                if (!isDestroyLoadingFlag)
                {
                    isDestroyLoadingFlag = true;
                    Instance.GameBase_HideGameLoadingScene();
                }
                NoteUserBet job = DataParse.BytesToStruct<NoteUserBet>(mainData);
                GameUIManager_10905800.Instance.NotyfyUserBet(job);
                break;
            case (int)GameMessageAssID.OpenPrise_ASSID:
                OpenPrise mMajob  = DataParse.BytesToStruct<OpenPrise>(mainData);
                GameUIManager_10905800.Instance.GameOpenPrize(mMajob);
                break;
            case (int)GameMessageAssID.GameAccounts_ASSID:
                GameAccounts gameAccount = DataParse.BytesToStruct<GameAccounts>(mainData);
                GameUIManager_10905800.Instance.GameAccounts(gameAccount);
                break;
            case (int)GameMessageAssID.RelValueRsp_ASSID:
                // These three responses pass their raw bytes on, and the UI manager parses them.
                GameUIManager_10905800.Instance.OnUserNotInfo(mainData);
                break;
            case (int)GameMessageAssID.SuperApplyRsp_ASSID:
                GameUIManager_10905800.Instance.OnSupperApply(mainData);
                break;
            case (int)GameMessageAssID.UsersBet_ASSID:
                GameUIManager_10905800.Instance.OnUsersBet(mainData);
                break;
            case (int)GameMessageAssID.GameStatistics:
                GameStatistics statistics = DataParse.BytesToStruct<GameStatistics>(mainData);
                GameUIManager_10905800.Instance.InserGameStatistics(statistics);
                break;
            default:
                break;
        }
    }


    // 玩家进入游戏
    public override void Action_UserSit(SUserBaseInfo userInfo)
    {
        base.Action_UserSit(userInfo);
        // Seat table indexed by desk station, written after the base call has run.
        UserInfos[userInfo.iDeskStation] = userInfo;
        // Only the local user's own sit sends the two requests: the game station first, then the
        // prize value under MainID_Prize.
        if (userInfo.uiUserID == CommonBase._MyUserInfo.uiUserID)
        {
            SendGameData((int)GameMessageMainID.MainID_GameInfo, (int)GameMessageAssID.GameStationReq_ASSID);

            SendGameData((int)GameMessageMainID.MainID_Prize, (int)PrizeAssID.PrizeRelValueReq_ASSID);
        }

        GameUIManager_10905800.Instance.UpdateUIPlayer(true, userInfo.iDeskNO, userInfo.iDeskStation);
    }

    // 玩家离开游戏
    public override void Action_UserLeft(SUserBaseInfo userInfo)
    {
        base.Action_UserLeft(userInfo);
        // Clears the seat slot so the desk station reads as empty.
        UserInfos[userInfo.iDeskStation] = null;
        GameUIManager_10905800.Instance.UpdateUIPlayer(false, userInfo.iDeskNO, userInfo.iDeskStation);
        
    }

    public override void Action_LeftGame()
    {
        Debug.LogError("Action_LeftGame");

        GameBase_QuitGame();
    }

    public override void Action_UserCut(int deskStation)
    {
        base.Action_UserCut(deskStation);
    }

    /// <summary>
    /// 刷新当前玩家数据
    /// </summary>
    /// <param name="userInfo"></param>
    public override void Action_RefleshUserInfo(SUserBaseInfo userInfo)
    {
        base.Action_RefleshUserInfo(userInfo);
        // Updates for other players stop after the base call; for the local user only these six
        // fields are copied, and the rest of MyUserInfo is left as it was.
        if (userInfo.uiUserID != CommonBase._MyUserInfo.uiUserID) return; // 只刷新自己的数据
        MyUserInfo.iExperience = userInfo.iExperience;
        MyUserInfo.iMoney = userInfo.iMoney;
        MyUserInfo.iBank = userInfo.iBank;
        MyUserInfo.iTreasure = userInfo.iTreasure;
        MyUserInfo.iMatchTicket = userInfo.iMatchTicket;
        MyUserInfo.iExchangeBill = userInfo.iExchangeBill;

        m_GameUIManager.RefreshUserInfo();// 刷新界面上的数据
    }

    /// <summary>
    /// Only the GM list assistant ID has a case; every other ID has no effect here.
    /// </summary>
    public void HandleGMMsg(NetMessageHead headStruct, byte[] mainMsg)
    {
        switch (headStruct.dwAssistantID)
        {
            //游戏内gm列表
            case (uint)MessageGameAssistID.ASS_GM_TONG_CHEN_YUAN_YOU_XI:
                GameUIManager_10905800.Instance.ShowGmButton(true);
                break;
        }
    }
    /// <summary>
    /// 请求游戏数据
    /// </summary>
    private void SendGameInfo()
    {
        Debug.Log("@@@@请求游戏状态   time:" + Time.realtimeSinceStartup + "  dateTime:" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        SendGameData((int)GameMessageMainID.MainID_GameInfo, (int)GameMessageAssID.GameStationReq_ASSID);
    }

    public void Action_UpdateUserInfo(GameUser userInfo)
    { 

    }

    public void Action_UserLeave(int userID)
    {
        Debug.Log(" @@@@@@@  用户离开 " + userID);
    }

    /// <summary>
    /// Shorthand for the UI singleton, read fresh on each access.
    /// </summary>
    GameUIManager_10905800 m_GameUIManager
    {
        get
        {
            return GameUIManager_10905800.Instance;
        }
    }

    /// <summary>
    /// 用户下注
    /// </summary>
    /// <param name="nIndex"></param>
    /// <param name="nMoney"></param>
    public void OnUserBet(int nIndex, int nMoney)
    {
        // Builds the bet from the local desk station plus the caller's bet index and amount;
        // nIndex and nMoney get no range or balance check here.
        var req = new UserBetReq();
        req.nDeskStation = MyUserInfo.iDeskStation;
        req.nBetIndex = nIndex;
        req.nMoney = nMoney;
        SendGameData(req, (int)GameMessageMainID.MainID_Control, (int)GameMessageAssID.UserBet_ASSID);
    }

    /// <summary>
    /// Returns the cached manager or searches the scene for one; if none exists, it returns null
    /// and searches again on the next access.
    /// </summary>
    public static GameManager_10905800 Instance
    {
        get
        {
            if (myInstance == null)
                myInstance = FindObjectOfType(typeof(GameManager_10905800)) as GameManager_10905800;
            return myInstance;
        }
    }

}
