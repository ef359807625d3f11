/*
 * Drives the challenge screen for this game. Awake caches every widget from a fixed hierarchy and
 * hides the desk labels. Start wires buttons and toggles, then loads audio; only when loading
 * completes does it hide the room and loading screens and start data listening. Server messages
 * arrive through RefreshUI (desk info and countdown), HandChallengeRes (result panel) and
 * SetGameStation (station payload). The chosen hand is kept in handType and sent by SendChallenge;
 * OnExitGame tears the screen and its audio down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using ShitouJianDaobu;

public class GameUIManager_11000100 : MonoBehaviour
{

    GameObject btnBack;
    GameObject btnSet;
    GameObject btnBattle;
    GameObject btnGiveup;

    GameObject challengeRes;
    GameObject challengeIn;

    UISprite spHeadIcon;
    UISprite spHeadLevel;
    UILabel tRoomId;
    UILabel tOwnerName;
    UILabel tMoney;
    UILabel tOverTime;
    UILabel tShouxufei;
    UILabel daojishi;

    /// <summary>
    /// Index 0 is Jian, 1 is Shi and 2 is Bu. Init maps a checked index i to the Pathe_Hand value i
    /// + 1.
    /// </summary>
    UIToggle[] toArray;


    /// <summary>
    /// Last desk info received by RefreshUI.
    /// </summary>
    MSG_S_C_ChampionDeskInfo sBody1;
    [NonSerialized]
    public int m_CurStation = 20;


    /// <summary>
    /// Sent to the server as nChallengeRet. Set by Init, by RefreshUI and by each toggle callback.
    /// </summary>
    private int handType = 1;
    /// <summary>
    /// Countdown seconds, replaced by nSitDownTimeLimit when desk info arrives.
    /// </summary>
    private int tickTime =60;
    /// <summary>
    /// Hidden in ConfigUI and shown once desk info arrives.
    /// </summary>
    GameObject goToHide;
    private static GameUIManager_11000100 myInstance;
    void Awake()
    {
        // The sound manager runs its loading coroutine on this behaviour, so mono must be set
        // before Start calls LoadAudioSource.
        UISoundMgr11000100.Instance.mono = this;
        Debug.Log("11000100 Awake==============");
        ConfigUI();
    }

    void Start()
    {

        Init();
        InitEvent();
        // Placeholder label values; RefreshUI overwrites them before the labels are shown.
        SetOverTime(0);
        SetMoney(0);
        // This replaces whatever Init read from the toggles. RefreshUI reads the toggles again
        // when desk info arrives, falling back to cai_bu if none is checked.
        handType = (int)Pathe_Hand.cai_bu;
        Debug.Log("11000100 LoadAudioSource begine");
        // The callback runs only after all six audio bundles load. If any load fails, the sound
        // manager stops early, so the loading scene stays up and data listening never starts.
        // Listening starts last, so result sounds already have their clips when messages arrive.
        UISoundMgr11000100.Instance.LoadAudioSource(()=> {
            UIRoom_ShiTou.Instance.gameObject.SetActive(false);

            GameManager_11000100.Instance.GameBase_HideGameLoadingScene();
            Debug.Log("11000100 LoadAudioSource over");
            GameManager_11000100.Instance.GameBase_StartListenData();
        });
    }

    void OnEnable()
    {
        // Re-registers this object as UIFunction's behaviour each time it is enabled.
        UIFunction.mono = this;
    }

    private void ConfigUI()
    {
        // Paths are fixed. A missing node makes Find return null, and the member access that
        // follows throws.
        btnBack = transform.Find("UI_Game/PanelFirst/UIStretch/Group/Game_Group/Top/Button_Back").gameObject;
        btnSet = transform.Find("UI_Game/PanelFirst/UIStretch/Group/Game_Group/Top/Button_Set").gameObject;
        btnBattle = transform.Find("UI_Game/PanelFirst/UIStretch/Group/TZ_Group/Button_TZ").gameObject;
        btnGiveup = transform.Find("UI_Game/PanelFirst/UIStretch/Group/TZ_Group/Button_FQ").gameObject;

        spHeadIcon = transform.Find("UI_Game/PanelFirst/UIStretch/Group/TZ_Group/HeadBox/Head").GetComponent<UISprite>();
        spHeadLevel = transform.Find("UI_Game/PanelFirst/UIStretch/Group/TZ_Group/Level").GetComponent<UISprite>();
        tRoomId = transform.Find("UI_Game/PanelFirst/UIStretch/Group/TZ_Group/Label_TH").GetComponent<UILabel>();
        tOwnerName = transform.Find("UI_Game/PanelFirst/UIStretch/Group/TZ_Group/Label_Name").GetComponent<UILabel>();
        tMoney = transform.Find("UI_Game/PanelFirst/UIStretch/Group/TZ_Group/Label_Money").GetComponent<UILabel>();
        tOverTime = transform.Find("UI_Game/PanelFirst/UIStretch/Group/TZ_Group/Label_TT").GetComponent<UILabel>();
        daojishi = transform.Find("UI_Game/PanelFirst/UIStretch/Group/TZ_Group/Label_Time").GetComponent<UILabel>();

        tShouxufei = transform.FindChild("UI_Game/PanelFirst/UIStretch/Group/TZ_Group/Label_cost").GetComponent<UILabel>();
        challengeRes = transform.Find("UI_Game/PanelFirst/UIStretch/Group/JS_Group").gameObject;
        challengeIn = transform.Find("UI_Game/PanelFirst/UIStretch/Group/TZ_Group").gameObject;
        UISoundMgr11000100.Instance.camera = transform.FindChild("UI_Game/Camera").GetComponent<UICamera>();

        // HandChallengeRes later fetches this component with GetComponent, so it must be added
        // here.
        challengeRes.AddComponent<Game_11000100_Challenge_Res>();

        toArray = new UIToggle[3];
        toArray[0] = transform.Find("UI_Game/PanelFirst/UIStretch/Group/TZ_Group/Toggle_Jian").GetComponent<UIToggle>();
        toArray[1] = transform.Find("UI_Game/PanelFirst/UIStretch/Group/TZ_Group/Toggle_Shi").GetComponent<UIToggle>();
        toArray[2] = transform.Find("UI_Game/PanelFirst/UIStretch/Group/TZ_Group/Toggle_Bu").GetComponent<UIToggle>();

        goToHide = transform.FindChild("UI_Game/PanelFirst/UIStretch/Group/TZ_Group/Font").gameObject;

        // Countdown, cost text and desk labels stay hidden until RefreshUI has data to fill them.
        daojishi.gameObject.SetActive(false);
        goToHide.SetActive(false);

        tRoomId.gameObject.SetActive(false);
        tOverTime.gameObject.SetActive(false);
        tOwnerName.gameObject.SetActive(false);
        tMoney.gameObject.SetActive(false);
    }

    private void Init()
    {
        // The first checked toggle wins. With none checked, handType keeps its previous value.
        for (int i = 0; i < toArray.Length; i++)
        {
            if (toArray[i].value)
            {
                handType = (int)(Pathe_Hand)(i + 1);
                break;
            }
        }
    }

    public static GameUIManager_11000100 Instance
    {
        get
        {
            if (null == myInstance)
            {
                myInstance = FindObjectOfType(typeof(GameUIManager_11000100)) as GameUIManager_11000100;
            }

            return myInstance;
        }
    }


    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {

        }
    }

    /// <summary>
    /// Shows the hidden desk widgets, resets handType to cai_bu and lets Init override it from the
    /// toggles. It then fills the labels from the message and the current desk entry, and starts
    /// the countdown unless the limit is zero.
    /// </summary>
    public void RefreshUI(MSG_S_C_ChampionDeskInfo body)
    {
        goToHide.SetActive(true);

        tRoomId.gameObject.SetActive(true);
        tOverTime.gameObject.SetActive(true);
        tOwnerName.gameObject.SetActive(true);
        tMoney.gameObject.SetActive(true);
        sBody1 = body;
        handType = (int)Pathe_Hand.cai_bu;
        Init();
        tOwnerName.text = CommonManager.ByteArrayToString(body.szChampionName);
        tMoney.text = body.nChampionSetMoney.ToString();
        tickTime = body.nSitDownTimeLimit;
        // The end time is converted by UIFunction.CToDateTime, shifted to local time and printed
        // with minutes.
        MSG_GR_DeskStation2 mg2 = NetWServer.Instance.DeskStationList[DataMgr.Inistance.CurDeskNumber];
        tOverTime.text = UIFunction.CToDateTime(Convert.ToDouble(mg2.nEndTime)).ToLocalTime().ToString("yyyy/MM/dd HH:mm");


        // The desk number is zero-based on the wire; 0 is shown as "1".
        tRoomId.text = (mg2.bDeskNo + 1).ToString();
        if (tickTime == 0)
        {
            daojishi.gameObject.SetActive(false);
        }
        else
        {
            // The first tick comes after one second, then one each second; the label shows the
            // full limit until then.
            InvokeRepeating("tick", 1, 1);
        }
        daojishi.text = tickTime.ToString();
        // Dividing by 100 and multiplying by 100 gives nTax back as a float, so nTax 5 shows as
        // 5%. The bracketed codes are NGUI colour markup that renders the number in red.
        tShouxufei.text = "获胜需缴纳[FF0000]"+ (ConfigInfo.JianDaoConfig.nTax/ 100f*100f).ToString() + "%[-]手续费。";

        // The sprite name is built from the local user's level; level 3 gives "UI_Game_Level3".
        spHeadLevel.spriteName = "UI_Game_Level" + CommonBase._MyUserInfo.iGameLevel;
    }

    /// <summary>
    /// Called once a second by InvokeRepeating. With a limit of 3, the label reads 2, 1, 0, and at
    /// 0 the repeat is cancelled before the game exits.
    /// </summary>
    void tick()
    {

        tickTime--;
        daojishi.gameObject.SetActive(true);
        daojishi.text = tickTime.ToString();
        if (tickTime <= 0)
        {
            CancelInvoke("tick");
            OnExitGame();
        }
    }

    /// <summary>
    /// The result panel replaces the challenge panel, then fills itself from the message.
    /// </summary>
    public void HandChallengeRes(MSG_S_C_ChallengeResultInfo info)
    {
        challengeRes.gameObject.SetActive(true);
        challengeIn.gameObject.SetActive(false);
        challengeRes.GetComponent<Game_11000100_Challenge_Res>().RefreshUI(info);
    }

    void SetId(int id)
    {
        tRoomId.text = string.Empty + id;
    }
    void SetUsername(byte[] name)
    {
        string username = CommonManager.ByteArrayToString(name);
        tOwnerName.text = username;
    }
    void SetMoney(int num)
    {
        tMoney.text = string.Empty + num;
    }
    void SetOverTime(int time)
    {
        tOverTime.text = System.DateTime.Now.ToString("yyyymmdd");
    }

    void InitEvent()
    {
        EventDelegate.Add(btnBack.GetComponent<UIButton>().onClick, new EventDelegate.Callback(OnBack));
        EventDelegate.Add(btnSet.GetComponent<UIButton>().onClick, new EventDelegate.Callback(OnSet));
        EventDelegate.Add(btnBattle.GetComponent<UIButton>().onClick, new EventDelegate.Callback(OnBattle));
        EventDelegate.Add(btnGiveup.GetComponent<UIButton>().onClick, new EventDelegate.Callback(OnGiveup));

        // Each toggle sets handType whenever its value changes, without checking whether it became
        // checked.
        EventDelegate.Add(toArray[0].onChange, new EventDelegate.Callback(OnToggleJiandao));
        EventDelegate.Add(toArray[1].onChange, new EventDelegate.Callback(OnToggleShitou));
        EventDelegate.Add(toArray[2].onChange, new EventDelegate.Callback(OnToggleBu));

    }

    void OnBack()
    {
        // Confirming back out sends a give-up challenge instead of exiting locally; the local exit
        // happens when the server's game-over arrives.
        Loading.Instance.ShowBoxMsg("确定要退出游戏吗？", () => { OnGiveup(); });
    }

    /// <summary>
    /// Order matters: the server is told first, and the room UI is restored before this object
    /// goes. Destroy only takes effect at the end of the frame, so the bundle and sound releases
    /// below still run.
    /// </summary>
    public void OnExitGame()
    {
        GameManager_11000100.Instance.GameBase_QuitGame();
        UIRoom_ShiTou.Instance.gameObject.SetActive(true);
        Destroy(gameObject);
        NetWServer.Instance.ReleaseGameBundle();
        UISoundMgr11000100.Instance.Release();
    }


    void OnSet()
    {
        UIFunction.LoadGameSet();
    }

    void OnBattle()
    {
        SendChallenge();
    }


    /// <summary>
    /// isOk 1 means challenge and 0 means give up; the current handType is always sent, even when
    /// giving up. The nickname is converted into a 61-byte field.
    /// </summary>
    void SendChallenge(int isOk = 1)
    {
        MSG_C_S_ChallengeInfo info = new MSG_C_S_ChallengeInfo();
        info.nUseID = CommonBase._MyUserInfo.uiUserID;
        info.nChallengeRet = handType;
        info.nChallengeAction = isOk;
        info.szNickName = CommonManager.StringToByteArray(CommonBase._MyUserInfo.szNickName, 61);
        Debug.Log("出拳类型:"+ handType);
        NetWServer.Instance.WServerSocket.SendData(info, 180, 54);
    }

    void OnGiveup()
    {
        SendChallenge(0);
    }

    void OnToggle(GameObject go)
    {
        if (go == toArray[0])
        {

        }
        else if (go == toArray[0])
        {
            handType = (int)Pathe_Hand.cai_jian;
        }
        else
        {
            handType = (int)Pathe_Hand.cai_shi;
        }
    }


    void OnToggleJiandao()
    {
        handType = (int)Pathe_Hand.cai_jian;
    }
    void OnToggleShitou()
    {
        handType = (int)Pathe_Hand.cai_shi;
    }
    void OnToggleBu()
    {
        handType = (int)Pathe_Hand.cai_bu;
    }

    /// <summary>
    /// Refuses to update when the local user ID is unset, or when the desk differs or the station
    /// falls in another group of eight. Local station 3 and station 10 give groups 0 and 1, so the
    /// call is rejected.
    /// </summary>
    public void UpdateUIPlayer(bool bShow, int nDeskNO, int nDeskStation)
    {
        int iMyID = CommonBase._MyUserInfo.uiUserID;
        if (iMyID <= 0)
        {
            Debug.LogError("用户ID为空，不能更新用户信息！！！");
            return;
        }

        List<SUserBaseInfo> roomUserList = NetWServer.Instance.RoomUserList;
        int iMyDeskNO = CommonBase._MyUserInfo.iDeskNO;
        int iMyDeskIndex = CommonBase._MyUserInfo.iDeskStation;
        if (nDeskNO != iMyDeskNO || iMyDeskIndex / 8 != nDeskStation / 8)
        {
            Debug.LogError("不能更新用户信息！！！ nDeskNO=" + nDeskNO + " iMyDeskNO=" + iMyDeskNO + " iMyDeskIndex=" + iMyDeskIndex + " nDeskStation=" + nDeskStation);
            return;
        }

        // Scans users at the local desk, skipping the changed station, and skipping first-group
        // users when the local user is in the first group.
        for (int i = 0; i < roomUserList.Count; i++)
        {
            SUserBaseInfo userInfo = roomUserList[i];
            if (userInfo != null && userInfo.iDeskNO == iMyDeskNO)
            {
                if (nDeskStation == userInfo.iDeskStation)
                {
                    continue;
                }

                if (iMyDeskIndex < 8 && userInfo.iDeskStation < 8)
                {
                    continue;
                }

                if (iMyDeskIndex / 8 == userInfo.iDeskStation / 8)
                {
                }
            }
        }
    }

    public void RefreshUserInfo()
    {
        if (GameManager_11000100.Instance.MyUserInfo.uiUserID <= 0)
        {
            return;
        }

    }



    public void PlayGameSound(string audioPath)
    {
        AudioSource source = null;
    }

    public void PlayBackgroundMusic(string audioPath)
    {
    }

    /// <summary>
    /// Loads the clip from the room's asset bundle and plays it once. Unload(false) frees the
    /// bundle but keeps the loaded clip playing; on failure the full path is logged.
    /// </summary>
    IEnumerator PlayMusic(AudioSource Audio, string audioPath, float Volume)
    {

        WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/" + audioPath + ".u3d"));
        yield return assets;

        if (null != assets.assetBundle && null != assets.assetBundle.mainAsset)
        {
            AudioClip audioClip = assets.assetBundle.mainAsset as AudioClip;
            Audio.clip = audioClip;
            Audio.volume = Volume;
            Audio.loop = false;
            Audio.Play();
            assets.assetBundle.Unload(false);
        }
        else
        {
            Debug.LogError("音乐错误：" + CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/" + audioPath + ".u3d"));
        }
    }

    public void StopBackgroundMusic()
    {

    }

    public void StopGameSound()
    {
    }

    /// <summary>
    /// The payload starts with a GameStation struct whose bStation selects the tail layout. Station
    /// 20 expects exactly one UserChangeBet, 21 expects UserChangeBet followed by OpenPrise, and 22
    /// expects UserChangeBet followed by GameAccounts. On a length mismatch it logs and returns,
    /// with m_CurStation already updated.
    /// </summary>
    public void SetGameStation(byte[] mainMsg)
    {
        int nStationLen = DataParse.GetStructLength<GameStation>();
        byte[] d1 = new byte[nStationLen];
        // A body shorter than GameStation makes Array.Copy throw.
        Array.Copy(mainMsg, 0, d1, 0, nStationLen);
        GameStation station = DataParse.BytesToStruct<GameStation>(d1);

        m_CurStation = station.bStation;
        List<RecordIterm> RecordList = new List<RecordIterm>();
        if (m_CurStation == 20)
        {
            // Example: a 4-byte station and an 8-byte UserChangeBet require a 12-byte body here.
            int nChangleBetd = mainMsg.Length - nStationLen;
            if (nChangleBetd != DataParse.GetStructLength<UserChangeBet>())
            {
                Debug.LogError("GS_WAIT_BET ERROR!  nChangBetLen:" + nChangleBetd + " UserChangeBet Len: " + DataParse.GetStructLength<UserChangeBet>());
                return;
            }
            byte[] d2 = new byte[nChangleBetd];
            Array.Copy(mainMsg, nStationLen, d2, 0, nChangleBetd);
            UserChangeBet msgBet = DataParse.BytesToStruct<UserChangeBet>(d2);
        }
        else if (m_CurStation == 21)
        {
            int nChangeBet = DataParse.GetStructLength<UserChangeBet>();
            int NOpenPrise = DataParse.GetStructLength<OpenPrise>();
            if (mainMsg.Length - nStationLen != (nChangeBet + NOpenPrise))
            {
                Debug.LogError("GS_WAIT_PRISE ERROR!  nPriseLen:" + (mainMsg.Length - nStationLen) + " UserChangeBet Len: " + nChangeBet + " OpenPrise:" + NOpenPrise);
                return;
            }
            byte[] d2 = new byte[nChangeBet];
            Array.Copy(mainMsg, nStationLen, d2, 0, nChangeBet);
            UserChangeBet msgBet = DataParse.BytesToStruct<UserChangeBet>(d2);

            // The offset advances past UserChangeBet so the next struct is copied from where it
            // begins.
            nStationLen = nStationLen + nChangeBet;
            byte[] d3 = new byte[NOpenPrise];
            Array.Copy(mainMsg, nStationLen, d3, 0, NOpenPrise);
        }
        else if (m_CurStation == 22)
        {
            int nChangeBet = DataParse.GetStructLength<UserChangeBet>();
            int nAccounts = DataParse.GetStructLength<GameAccounts>();
            if (mainMsg.Length - nStationLen != (nChangeBet + nAccounts))
            {
                Debug.LogError("GS_WAIT_ACCOUNTS ERROR!  nAccounts: " + (mainMsg.Length - nStationLen) + " UserChangeBet Len: " + nChangeBet + " GameAccounts :" + nAccounts);
                return;
            }
            byte[] d2 = new byte[nChangeBet];
            Array.Copy(mainMsg, nStationLen, d2, 0, nChangeBet);
            UserChangeBet msgBet = DataParse.BytesToStruct<UserChangeBet>(d2);

            nStationLen = nStationLen + nChangeBet;
            byte[] d3 = new byte[nAccounts];
            Array.Copy(mainMsg, nStationLen, d3, 0, nAccounts);
            GameAccounts accounts = DataParse.BytesToStruct<GameAccounts>(d3);
        }
    }





}
