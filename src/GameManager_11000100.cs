/*
 * Routes server game messages by assistant ID into the UI manager for this game, and keeps the
 * per-station user table current as players sit and leave. It also answers quit, no-money and
 * volume-reset events from the base class. Desk info, challenge results and game-over messages are
 * parsed into structs with DataParse and handed to GameUIManager_11000100.Instance. The station
 * message is passed on whole, for that method to split. When the local user sits, two game-data
 * commands are sent.
 */
using UnityEngine;

public class GameManager_11000100 : GameBase {

    bool isDestroyLoadingFlag = false;
    /// <summary>
    /// Cached lazily by the Instance getter, which searches the scene only while this is still
    /// null.
    /// </summary>
    private static GameManager_11000100 myInstance;
    // Use this for initialization
    void Awake()
    {
        // GameSet is initialised before the base setup, so later reads of its volume values see
        // initialised data.
        GameSet.Init();	

        GameBase_Init();
    }

    void Start()
    {
    }

    public  override  void OnApplicationQuit()
    {
        base.OnApplicationQuit();
    }

    /// <summary>
    /// assistantID selects the message kind; mainData is the body with the header already separated
    /// into headStruct.
    /// </summary>
    public override void HandleData(NetMessageHead headStruct, byte[] mainData)
    {
        switch (headStruct.dwAssistantID)
        {
            // Station message: SetGameStation reads the leading GameStation struct and checks the
            // rest of the bytes against it. The flag below is set once, the first time the first
            // body byte is 20.
            case 2:
                GameUIManager_11000100.Instance.SetGameStation(mainData);

                if (mainData[0] == 20 && !isDestroyLoadingFlag)
                {
                    isDestroyLoadingFlag = true;
                }
                break;


            // Desk info fills the challenge panel and may start its sit-down countdown.
            case 51:

                Debug. Log("收到: ASS_GAME_BEGIN");
                MSG_S_C_ChampionDeskInfo ms = DataParse.BytesToStruct<MSG_S_C_ChampionDeskInfo>(mainData);
                GameUIManager_11000100.Instance.RefreshUI(ms);
          
                break;
            // Assistant IDs 52 and 53 are accepted and ignored.
            case 52:
                break;

            case 53:
                break;
            case 55:
                // The challenge result swaps the challenge panel for the result panel.
                MSG_S_C_ChallengeResultInfo msg1 = DataParse.BytesToStruct<MSG_S_C_ChallengeResultInfo>(mainData);
                GameUIManager_11000100.Instance.HandChallengeRes(msg1);
                break;


            // Game-over type 1 only shows a message box whose callback does nothing. Every other
            // type tears the game down at once through OnExitGame.
            case 56:
                Debug.Log("收到: ASS_GAMEOUVER_TYPE");
                MSG_S_C_GAMEOVER over = DataParse.BytesToStruct<MSG_S_C_GAMEOVER>(mainData);
                if (over.enGameOverType == 1)
                {
                    Loading.Instance.ShowBoxMsg("很抱歉,您因操作超时退出了擂台。", () => { return; }, true);
                }
                else
                {
                    GameUIManager_11000100.Instance.OnExitGame();
                }
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// The base handler runs first, then the user is stored by desk station. Only when the seated
    /// user is the local user are the two commands sent, in this order.
    /// </summary>
    public override void Action_UserSit(SUserBaseInfo userInfo)
    {
        base.Action_UserSit(userInfo);
        UserInfos[userInfo.iDeskStation] = userInfo;
        Debug.Log("发送userist 指令===========");
        if (userInfo.uiUserID == CommonBase._MyUserInfo.uiUserID)
        {
            SendGameData(150, 1);
            SendGameData(180, 1);
            Debug.Log("发送ASS_GM_AGREE_GAME 指令===========");

        }
    }

    /// <summary>
    /// Clearing the slot lets later lookups by station see it as empty.
    /// </summary>
    public override void Action_UserLeft(SUserBaseInfo userInfo)
    {
        base.Action_UserLeft(userInfo);
        UserInfos[userInfo.iDeskStation] = null;
    }

    /// <summary>
    /// The base handler is not called here; the game quits directly.
    /// </summary>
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
    /// Quitting waits until the player closes the message box.
    /// </summary>
    public override void Action_NO_MONEY_NOTI_GAME()
    {
        ShowBoxMsg("你身上的游戏币不足！", () => {
            GameBase_QuitGame();
        });
    }

    public override void Action_NoMoneyTickRoom()
    {
        GameBase_QuitGame();
    }
    /// <summary>
    /// The volume properties only affect sources created later. SetBgmVolume is what changes the
    /// music that is already playing.
    /// </summary>
    public override void Action_ResetBGVolume()
    {
        base.Action_ResetBGVolume();
        UISoundMgr11000100.Instance.SoundVolume = GameSet.GameMusicVolume;
        UISoundMgr11000100.Instance.MusicVolume = GameSet.BGMusicVolume;
        UISoundMgr11000100.Instance.SetBgmVolume(GameSet.BGMusicVolume);

    }
    /// <summary>
    /// Sends a fixed command directly on the server socket; nothing else here waits for a reply.
    /// </summary>
    public void QuitGame()
    {
        NetController.Instance.WServerManager.WServerSocket.SendData(102, 1, 0u);
    }

    GameUIManager_11000100 m_GameUIManager
    {
        get { return GameUIManager_11000100.Instance; }
    }

    /// <summary>
    /// Found with FindObjectOfType on first use and cached; it stays null while no instance exists
    /// in the scene.
    /// </summary>
    public static GameManager_11000100 Instance
    {
        get
        {
            if(null == myInstance){
                myInstance = FindObjectOfType(typeof(GameManager_11000100)) as GameManager_11000100;
            }
            return myInstance;
        }
    }

  


}
