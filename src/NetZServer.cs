/*
 * Takes raw Z-server packets from a public queue and drains a few each frame in Update, reading a
 * 24-byte header and dispatching on its main ID. The handlers update the shared
 * CommonBase._MyUserInfo and then refresh the hall, the W server and loading UI. The class also
 * runs the connection lifecycle with Unity Invoke timers: a connect attempt schedules a 3-second
 * reconnect check, and the heartbeat resends every 4 seconds until too many go unanswered. Any
 * received packet resets the unanswered count, and a close requested through the static flag runs
 * on the next Update. Init must run before any connect, send or heartbeat call, since it creates
 * ZServerSocket and stores the controller.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class NetZServer : MonoBehaviour
{
    /// <summary>
    /// Looks the component up in the scene the first time it is read and caches it, so it returns
    /// null while no NetZServer object exists.
    /// </summary>
    public static NetZServer Instance
    {
        get
        {
            if (myInstance == null)
            {
                myInstance = FindObjectOfType(typeof(NetZServer)) as NetZServer;
            }
            return myInstance;
        }
    }
    /// <summary>
    /// Created in Init, not in the inspector; the connect, heartbeat and reply paths all send
    /// through it.
    /// </summary>
    public NetSocket ZServerSocket;
    private NetController NetManager;

    //ip:port和ServerAddressList中的地址二选一
    [System.NonSerialized]
    public string ZServerIP;
    [System.NonSerialized]
    public int ZServerPort;

    [System.NonSerialized]
    public int WillEnterRoomID;
    //----心跳发送丢包计数器
    [System.NonSerialized]
    public int ZHeartBeatLostCount;

    //消息队列
    public List<byte[]> ZServerMessageList = new List<byte[]>();
    /// <summary>
    /// Used only when ZServerIP is empty or ZServerPort is not positive; ConnnectZServer then hands
    /// this list to the controller's Test_ConnectServer.
    /// </summary>
    public List<ServerAddress> ZServerAddressList = new List<ServerAddress>();

    //--------------单例模式----------------
    static NetZServer myInstance;

    /// <summary>
    /// One-shot request flag read by Update, which clears it before calling CloseServerSocket, so
    /// setting it twice before a frame runs gives a single reconnect.
    /// </summary>
    public static bool IsCloseServerSocket;

    /// <summary>
    /// Runs once per frame. It processes queued packets in small batches and then handles any
    /// pending close request.
    /// </summary>
    void Update()
    {
        try
        {

            // The batch size grows with the backlog: more than 10 queued gives 10, 6 to 10 gives
            // 5, and 1 to 5 gives 1. With 12 queued, this frame handles 10, and the next two
            // frames handle one each. Each packet is removed before it is handled, so a packet
            // that throws is dropped and the rest of that batch waits for the next frame.
            if (ZServerMessageList.Count > 10)
            { 
                for (int i = 0; i < 10; i++)
                {
                    byte[] recvMsg = ZServerMessageList[0];
                    ZServerMessageList.RemoveAt(0);
                    HandleZServerData(recvMsg);
                }
            }
            else if (ZServerMessageList.Count > 5)
            {
                for (int i = 0; i < 5; i++)
                {
                    byte[] recvMsg = ZServerMessageList[0];
                    ZServerMessageList.RemoveAt(0);
                    HandleZServerData(recvMsg);
                }
            }
            else if (ZServerMessageList.Count > 0)
            {
                byte[] recvMsg = ZServerMessageList[0];
                ZServerMessageList.RemoveAt(0);
                HandleZServerData(recvMsg);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("解析Z服务器消息出错  ex:"+ex.Message);
        }

        // Sits outside the try block, so a close request is still honoured in a frame where packet
        // handling threw.
        if (IsCloseServerSocket)
        {
            IsCloseServerSocket = false;
            CloseServerSocket();
        }
    }

    //-----连接参数设置----------
    public void Init(NetController controller)
    {
        // Both the socket and the controller are needed later by SendData, Test_ConnectServer and
        // Disconnect, so this must run before connecting.
        ZServerSocket = new NetSocket(controller, ServerTypes.Z_SERVER);
        NetManager = controller;

    }

    //----------处理Z服务器数据----
    void HandleZServerData(byte[] msgData)
    {
        // The count is cleared before the packet is validated, so even a short or empty packet
        // proves the link is alive to CS_SEND_ZHEART_BEAT.
        ZHeartBeatLostCount = 0;
        byte[] msgDataOut;

        // The header is 24 bytes, so anything shorter cannot be parsed and is silently dropped.
        if (msgData == null || msgData.Length < 24 ) 
        {

            return;
        }

        // The first 24 bytes are taken as the header, and msgDataOut receives what the handlers
        // below parse as the message body.
        byte[] maniHead = DataParse.ReceiveData(msgData, out msgDataOut, 24);

        NetMessageHead maniStructHead = DataParse.BytesToStruct<NetMessageHead>(maniHead);

        // Routing is chosen by dwMainID. dwAssistantID then selects the sub-message, and
        // dwHandleCode carries the result code or, for login results, a version number.
        switch (maniStructHead.dwMainID)
        {
            case (uint)(NetMsgType.DMC_HeatBest):
                // A heartbeat reply from the server is answered by sending the client heartbeat
                // again. Other messages under this main ID go to the hall manager when it exists.
                if (maniStructHead.dwAssistantID == (uint)MessageCodeType.DMC_HeatBest_COPYRIGHT)//心跳返回
                {
                    ZServerSocket.SendData((int)NetMsgType.DMJ_HeatBest, (int)MessageCodeType.DMJ_HeatBest_COPYRIGH, 0);

                }
                else if ((HallManager.Instance))
                {
                    HallManager.Instance.HandleData(maniStructHead, msgDataOut);
                }
                break;
            case (uint)NetMsgType.MDM_GP_SO:
                NGUIDebug.Log(new object[] { " 服务器和游戏通信来往ID" });
                // Web-side events: recharge, exchange and email each apply only when the user ID
                // in the body is the logged-in user. New web messages currently do nothing.
                if (maniStructHead.dwAssistantID == (uint)MessageCodeType.ASS_WEB_RECHAGE)
                {
                    ASS_WEB_RECHARGE webRecharge = DataParse.BytesToStruct<ASS_WEB_RECHARGE>(msgDataOut);
                    if (webRecharge.iUserID == CommonBase._MyUserInfo.uiUserID)
                    {
                        // After a recharge, the client asks the server for fresh give-money info.
                        // The answer comes back later as MDM_GP_USER / ASS_GP_USER_GIVE and is
                        // handled below.
                        var getGiveInfo = new MSG_C_GET_GIVE_MONEY_INFO();
                        getGiveInfo.iUserID = CommonBase._MyUserInfo.uiUserID;
                        Instance.ZServerSocket.SendData(getGiveInfo, (int)MessageCodeType.MDM_GP_USER, (int)MessageCodeType.ASS_GP_USER_GIVE);

                        // A recharge applies the server's treasure change as a delta to the local
                        // value, rather than replacing it.
                        CommonBase._MyUserInfo.iTreasure += webRecharge.iTreasureChange;
                        if (HallManager.Instance)
                        {
                            HallManager.Instance.FlashUserInfo();
                        }
                    }
                }
                else if (maniStructHead.dwAssistantID == (uint)MessageCodeType.ASS_WEB_EXHANGE)
                {
                    MSG_WEB_EXCHANGE webExchange = DataParse.BytesToStruct<MSG_WEB_EXCHANGE>(msgDataOut);
                    if (webExchange.iUserID == CommonBase._MyUserInfo.uiUserID)
                    {
                        // An exchange moves value between fields: the bill cost is subtracted and
                        // the gold is added to the bank, not to the wallet.
                        CommonBase._MyUserInfo.iExchangeBill -= webExchange.iCostExchangBill;
                        CommonBase._MyUserInfo.iBank += webExchange.iAddGold;
                        if (HallManager.Instance)
                        {
                            HallManager.Instance.FlashUserInfo();
                        }
                        if (NetWServer.Instance)
                        {
                            NetWServer.Instance.FlashUserInfo();
                        }
                    }
                }
                else if (maniStructHead.dwAssistantID == (uint)MessageCodeType.ASS_WEB_EMAIL)
                {
                    // The notify is stored statically so it survives even when the hall UI is not
                    // loaded. It is only shown now if HallUIManager exists.
                    HallManager.EmaiNotify = DataParse.BytesToStruct<UnReadEmailNotify>(msgDataOut);
                    if (HallUIManager.Instance)
                    {
                        HallUIManager.Instance.ShowEmailNotify();
                    }
                }
                else if (maniStructHead.dwAssistantID == (uint)MessageCodeType.ASS_WEB_MESSAGE)
                {
                    //收到新消息
                }
                break;
            case (uint)MessageCodeType.MDM_GP_OPERATION_RECORD:
                // Operation-record packets share the bank handler with the money flow; see
                // Handle_MDM_GR_MONEY.
                Handle_MDM_GR_MONEY(maniStructHead, msgDataOut, true);
                break;
            case (uint)NetMsgType.GC_Login_VERSION:
                {
                    break;
                }
            case (uint)NetMsgType.GC_Login_RESULTS:   //检查版本
                {
                    Debug.LogError(" Check Result dwHandleCode:" + maniStructHead.dwHandleCode);
                    // For version checks, dwHandleCode holds the server's version. A match marks
                    // the check as done and stops the hall's repeating InvokeCheckVersion; a
                    // mismatch goes to the hall's error handling.
                    if (CheckVersion.ClientVersion == maniStructHead.dwHandleCode)
                    {
                        
                        CheckVersion.CheckSuccess = true;
                        HallManager.Instance.CancelInvoke("InvokeCheckVersion");
                    }
                    else
                    {
                        HallManager.Instance.CheckVersionError();
                    }

                    break;
                }
            case (uint)MessageCodeType.MDM_GP_FEIDEE:
                if (maniStructHead.dwAssistantID == (uint)MessageCodeType.ASS_GP_FEIDEE_UER_MENOY_CONFIG) //用户大厅配置信息
                {
                    // The transfer config is kept statically. Its iTransMin is later shown in the
                    // "amount below minimum" failure message.
                    HallManager.MONEY_TRANS_CONFIG = DataParse.BytesToStruct<MSG_MONEY_TRANS_CONFIG>(msgDataOut);
                    Debug.Log("@@@@@ 转账配置 iTransTax:" + HallManager.MONEY_TRANS_CONFIG.iTransTax + " iTransMin:" + HallManager.MONEY_TRANS_CONFIG.iTransMin + " iTransFlag:" + HallManager.MONEY_TRANS_CONFIG.iTransFlag);
                }
                else if (maniStructHead.dwAssistantID == (uint)MessageCodeType.ASS_GP_FEIDEE_TRANS_MONEY) //转账
                {
                    // Only the success code carries a MSG_TRANS_MONEY_RES body. Every other handle
                    // code is treated as a failure and mapped to a message below.
                    if (maniStructHead.dwHandleCode == (uint)NetMsgType.ASS_GR_TRANS_INFO_SECCESS)
                    {
                        MSG_TRANS_MONEY_RES transferInfo = DataParse.BytesToStruct<MSG_TRANS_MONEY_RES>(msgDataOut);
                        if (transferInfo.iUserID == CommonBase._MyUserInfo.uiUserID)//是自己转账
                        {
                            // The sender pays both the amount and the tax from the bank. For
                            // example, a transfer of 1000 with a tax of 20 lowers iBank by 1020.
                            CommonBase._MyUserInfo.iBank = CommonBase._MyUserInfo.iBank - (int)transferInfo.uMoney - transferInfo.iTranTax;
                            string tempStr = CommonManager.ByteArrayToString(transferInfo.szDestName);
                            Loading.Instance.ShowNoteMsg("您向用户" + CommonManager.TrimByteString(tempStr) + "转账" + transferInfo.uMoney + "已成功(税收" + transferInfo.iTranTax + ")！");
                            Loading.Instance.HideLoadingMsg();
                        }
                        else if (transferInfo.iDestUserID == CommonBase._MyUserInfo.uiUserID)//接收到转账
                        {
                            // The receiver is credited in the wallet (iMoney), not the bank, and
                            // pays no tax.
                            CommonBase._MyUserInfo.iMoney += (int)transferInfo.uMoney;
                            string tempStr1 = CommonManager.ByteArrayToString(transferInfo.szSrcName);
                            Loading.Instance.ShowNoteMsg("您收到来自用户" + CommonManager.TrimByteString(tempStr1) + "转账" + transferInfo.uMoney + " ！");
                        }
                        if (HallManager.Instance)
                        {
                            HallManager.Instance.FlashUserInfo();
                        }
                        if (NetWServer.Instance)
                        {
                            NetWServer.Instance.FlashUserInfo();
                        }
                    }
                    else
                    {
                        // The loading indicator is hidden before the failure is reported. Unknown
                        // codes fall through to a generic failure note.
                        Loading.Instance.HideLoadingMsg();
                        if (maniStructHead.dwHandleCode == (uint)NetMsgType.ASS_GR_TRANS_ERR_NOT_REG)
                        {
                            Loading.Instance.ShowNoteMsg("转账失败，转帐账号不存在！");
                        }
                        else if (maniStructHead.dwHandleCode == (uint)NetMsgType.ASS_GR_TRANS_ERR_PASS)
                        {
                            Loading.Instance.ShowNoteMsg("转账失败，转帐密码错误！");
                        }
                        else if (maniStructHead.dwHandleCode == (uint)NetMsgType.ASS_GR_TRANS_ERR_NO_MONEY)
                        {
                            Loading.Instance.ShowNoteMsg("转账失败，银行账户金额不足！");
                        }
                        else if (maniStructHead.dwHandleCode == (uint)NetMsgType.ASS_GR_TRANS_ERR_LESS_MIN)
                        {
                            Loading.Instance.ShowNoteMsg("转账失败，转账金额少于" + HallManager.MONEY_TRANS_CONFIG.iTransMin + "！");
                        }
                        else if (maniStructHead.dwHandleCode == (uint)NetMsgType.ASS_GR_TRANS_ERR_NO_OPEN)
                        {
                            Loading.Instance.ShowNoteMsg("转账失败，转账功能已关闭！");
                        }
                        else if (maniStructHead.dwHandleCode == (uint)NetMsgType.ASS_GR_TRANS_ERR_LOCK)
                        {
                            Loading.Instance.ShowNoteMsg("转账失败，账户已经被锁定！");
                        }
                        else if (maniStructHead.dwHandleCode == (uint)NetMsgType.ASS_GR_TRANS_ERR_ECODE)
                        {
                            Loading.Instance.ShowNoteMsg("转账失败，手机验证码错误！");
                        }
                        else if (maniStructHead.dwHandleCode == (uint)NetMsgType.ASS_GR_ERR_MAX_GIVE)
                        {
                            Loading.Instance.ShowNoteMsg("赠送超过当天的限额！");
                        }
                        else
                        {
                            Loading.Instance.ShowNoteMsg("转账失败！");
                        }

                    }
                }
                else if (maniStructHead.dwAssistantID == (uint)MessageCodeType.ASS_GP_FEIDEE_WITHDRAW_GIFT_MONEY) //取赠币
                {
                    // The loading indicator is hidden for every result of a gift withdrawal,
                    // including success codes addressed to another user.
                    Loading.Instance.HideLoadingMsg();
                    if (maniStructHead.dwHandleCode == (uint)NetMsgType.ASS_GR_GET_GIVE_MONEY_INFO_SUCCESS)
                    {
                        MSG_S_UNLOCK_GIVE_MONEY cfMoneyInfo = DataParse.BytesToStruct<MSG_S_UNLOCK_GIVE_MONEY>(msgDataOut);
                        if (cfMoneyInfo.iUserID == CommonBase._MyUserInfo.uiUserID)//是自己转账
                        {
                            // Withdrawal success overwrites the three balances with absolute
                            // server values, unlike the delta updates used for recharge and bank
                            // operations.
                            CommonBase._MyUserInfo.iMoney = cfMoneyInfo.iWalletMoney;
                            CommonBase._MyUserInfo.iTotalGiveMoney = cfMoneyInfo.iTotalGiveMoney;
                            CommonBase._MyUserInfo.iUnlockGiveMoney = cfMoneyInfo.iUnlockGiveMoney;
                            HallManager.Instance.FlashUserInfo();
                            // The W-server refresh here depends on that socket being connected,
                            // rather than on the instance just existing.
                            if (NetWServer.Instance.WServerSocket.IsConnect)
                            {
                                NetWServer.Instance.FlashUserInfo();
                            }

                            Loading.Instance.ShowNoteMsg("提取赠币成功！");
                        }
                    }
                    else if (maniStructHead.dwHandleCode == (uint)NetMsgType.ASS_GR_WITHDRAW_GIFT_MONEY_PARAM_ERR)
                    {
                        Loading.Instance.ShowNoteMsg("提取赠币失败，传入参数错误！");
                    }
                    else if (maniStructHead.dwHandleCode == (uint)NetMsgType.ASS_GR_WITHDRAW_GIFT_MONEY_NO_BALANCE)
                    {
                        Loading.Instance.ShowNoteMsg("提取赠币成功，赠币余额不足！");
                    }
                    else
                    {
                        Loading.Instance.ShowNoteMsg("提取赠币失败！");
                    }
                }
                break;
            case (uint)MessageCodeType.MDM_GP_USER:    
                NGUIDebug.Log(new object[] { "MDM_GP_USERREFLASH  用户信息更新 dwAssistantID:" + maniStructHead.dwAssistantID });
                // A full refresh after settlement replaces the local snapshot of money, bank,
                // treasure, experience and VIP fields with the server's values, then redraws both
                // views.
                if (maniStructHead.dwAssistantID == (uint)MessageCodeType.ASS_GP_USER_REFLASH) //判断游戏结算返回信息
                {
                    MSG_GP_USER_REFLASH userInfo = DataParse.BytesToStruct<MSG_GP_USER_REFLASH>(msgDataOut);
                    if (userInfo.dwUserID == CommonBase._MyUserInfo.uiUserID)//是自己
                    {
                        CommonBase._MyUserInfo.iBank = userInfo.dwBank;
                        CommonBase._MyUserInfo.iMoney = userInfo.dwMoney;
                        CommonBase._MyUserInfo.iTreasure = userInfo.dwTreasure;
                        CommonBase._MyUserInfo.iExperience = userInfo.iExperience;

                        CommonBase._MyUserInfo.iExchangeBill = userInfo.iExchangeBill;
                        CommonBase._MyUserInfo.iMaxExpVal = userInfo.iMaxExpVal;
                        CommonBase._MyUserInfo.iGameLevel = userInfo.iLevel;
                        CommonBase._MyUserInfo.iVipLevel = userInfo.iVipLevel;
                        CommonBase._MyUserInfo.iVipFace = userInfo.iVipFace;
                        CommonBase._MyUserInfo.iVipAnimation = userInfo.iVipAnimation;
                        HallManager.Instance.FlashUserInfo();
                        NetWServer.Instance.FlashUserInfo();
                    }

                }
                else if (maniStructHead.dwAssistantID == (uint)MessageCodeType.ASS_GP_USER_GIVE) //赠币信息
                {
                    MSG_S_GET_GIVE_MOENY_INFO giveMoneyInfo = DataParse.BytesToStruct<MSG_S_GET_GIVE_MOENY_INFO>(msgDataOut);
                    // Reply to the give-money request sent after a web recharge; it updates only
                    // the unlocked and total gift amounts.
                    if (giveMoneyInfo.iUserID == CommonBase._MyUserInfo.uiUserID)//是自己
                    {
                        CommonBase._MyUserInfo.iUnlockGiveMoney = giveMoneyInfo.iUnLockGiveMoney;
                        CommonBase._MyUserInfo.iTotalGiveMoney = giveMoneyInfo.iTotalGiveMoney;
                        HallManager.Instance.FlashUserInfo();
                    }
                }
                break;
            case (uint)NetMsgType.MDM_GP_RANKING:
            if (maniStructHead.dwAssistantID == (uint)MessageCodeType.ASS_GR_GET_RANKING_SUCCESS)
            {
                int structLength = DataParse.GetStructLength<MSG_GR_RS_RANKING>();

                // The ranking body must hold exactly two MSG_GR_RS_RANKING structs. Any other size
                // is logged and the whole packet is discarded.
                if (msgDataOut.Length != 2 * structLength)
                {
                    Debug.LogError("排行榜接收数据的大小不是结构体大小的两倍  structLength:" + structLength + "  mainMsg.Length:" + msgDataOut.Length);
                    return;
                }

                List<MSG_GR_RS_RANKING> rankingInfoList = DataParse.ByteListToStructList<MSG_GR_RS_RANKING>(msgDataOut);
                //将得到的结构体添加到排行榜数据组中
                for (int i = 0; i < rankingInfoList.Count; i++)
                {
                    MSG_GR_RS_RANKING tempInfo = rankingInfoList[i];
                    // Each entry is written to the slot given by its own nRank, not by its
                    // position in the list. Ranks at or above MaxRankNum are skipped so the array
                    // is never indexed out of range.
                    if (tempInfo.nRank >= HallManager.MaxRankNum)
                    {
                        Debug.LogError("排行榜排名超过了10！");
                        continue;
                    }

                    HallManager.RankInfoArrays[tempInfo.nRank] = tempInfo;
                }
            }
            break;
            case (uint)NetMsgType.MDM_GP_SERVICE:
            if (maniStructHead.dwAssistantID == (uint)NetMsgType.ASS_GP_CALL_NEW_NOTICE)
            {
                // The first 4 bytes of a notice body are skipped before the rest is parsed as
                // MSG_MAQ_MSG structs. A body of 4 bytes or fewer has no entries, so it is
                // dropped.
                if (msgDataOut.Length <= 4)
                {
                    NGUIDebug.Log(new object[] { "跑马灯消息错误！" });
                    return;
                }

                byte[] newData = new byte[msgDataOut.Length - 4];
                Array.Copy(msgDataOut, 4, newData, 0, newData.Length);

                List<MSG_MAQ_MSG> maqMsgList = DataParse.ByteListToStructList<MSG_MAQ_MSG>(newData);

                                for (int i = 0; i < maqMsgList.Count; i++)
                {
                    MSG_MAQ_MSG msg = maqMsgList[i];
                    // A negative area ID means any area. An entry for another area returns from
                    // the handler, which also discards every entry after it in this packet.
                    if (msg.iAreaID >= 0 && msg.iAreaID != ConfigInfo.AreaID)// 判断区域ID
                    {
                        return;
                    }

                    // A non-zero game ID is kept only if that game is in the hall's game list;
                    // otherwise just this entry is skipped.
                    if (msg.iGameID != 0) // 判断游戏ID，0为无游戏
                    {
                        GameItemInfo curInfo = HallManager.GameItemInfoList.Find(item => (int)item.GameID == msg.iGameID);
                        if (curInfo == null)
                        {
                            continue;
                        }
                    }
                    if (msg.iShowType == 0 || msg.iShowType == 2)// 大厅跑马灯
                    {
                        // Only show types 0 and 2 enter the hall queue. At most one old entry is
                        // removed per add, so the list peaks at 51: with 51 entries, one is
                        // removed and then one added.
                        if (HallManager.MaqMsgList.Count > 50)
                        {
                            HallManager.MaqMsgList.RemoveAt(0);
                        }
                        HallManager.MaqMsgList.Add(msg);

                        if ((HallManager.Instance))
                        {
                            HallManager.Instance.StartMaqMsg(0);
                        }
                    }
                }
            }
            break;
            case (uint)NetMsgType.MDM_GP_USERLOGON:
                if (maniStructHead.dwAssistantID == (uint)NetMsgType.ASS_GP_LOGONANOTHER) //其它地方登录
                {
                    // When the account logs in elsewhere, the network is dropped and any running
                    // game is quit. The login scene loads only after the user closes the message
                    // box.
                    NetManager.Disconnect();
                    if(NetWServer.Instance.GameManager != null)
                    {
                        NetWServer.Instance.GameManager.GameBase_QuitGame();
                    }
                    
                    // The callback starts the coroutine on this component, so this object must
                    // still be active when the box is dismissed.
                    Loading.Instance.ShowBoxMsg("账号已在别的地方登录！", () =>
                    {
                        StartCoroutine(HallManager.Instance.OnLoadLoginScene());
                    });
                }
                break;
            case (uint)NetMsgType.MDM_GP_HALL_CJ:
                UIHallCJMgr.Instance.HandleHallCJ(maniStructHead, msgDataOut);
                break;
            // Any main ID not handled above goes to the hall manager, and is dropped when the hall
            // manager does not exist.
            default:
                if (HallManager.Instance)
                {
                    HallManager.Instance.HandleData(maniStructHead, msgDataOut);
                }              
                break;
        }
    }

    /// <summary>
    /// Handles bank withdraw and deposit replies. A success is applied only when the body names the
    /// logged-in user, and failures are reported through Loading notes.
    /// </summary>
    public void Handle_MDM_GR_MONEY(NetMessageHead headStruct, byte[] mainMsg,bool isZserver)//处理银行模块
    {
        Debug.LogError("处理银行模块");
        if (headStruct.dwAssistantID == (uint)NetMsgType.ASS_GR_GET_MONEY)//取钱
        {
            if (headStruct.dwHandleCode == (uint)NetMsgType.ASS_GR_GET_MONEY_SUCCESS)
            {
                MSG_GR_CheckMoney backMsg = DataParse.BytesToStruct<MSG_GR_CheckMoney>(mainMsg);
                if (backMsg.dwUserID == CommonBase._MyUserInfo.uiUserID)//是自己转账
                {
                    // A withdrawal moves dwCheckOut from bank to wallet. For example, a wallet of
                    // 500, a bank of 2000 and a withdrawal of 300 give 800 and 1700.
                    CommonBase._MyUserInfo.iMoney += backMsg.dwCheckOut;
                    CommonBase._MyUserInfo.iBank -= backMsg.dwCheckOut;
                    if (HallManager.Instance)
                    {
                        HallManager.Instance.FlashUserInfo();
                    }
                    if (NetWServer.Instance)
                    {
                        NetWServer.Instance.FlashUserInfo();
                        // CheckBankMoney also receives the withdrawn amount. It runs only when
                        // NetWServer exists, after that side's user info is refreshed.
                        NetWServer.Instance.CheckBankMoney(backMsg.dwCheckOut);
                    }
                    Loading.Instance.HideLoadingMsg();
                    Loading.Instance.ShowNoteMsg("取钱成功！");
                    // Listeners for NoticeChangeTreasure get the new wallet balance as a string.
                    EventManager.Instance.Excute((uint)InterfaceType.NoticeChangeTreasure, CommonBase._MyUserInfo.iMoney.ToString());
                } 
            }
            else
            {
                // Failure codes that match none of the cases below only hide the loading indicator
                // and show no message.
                Loading.Instance.HideLoadingMsg();
                if (headStruct.dwHandleCode == (uint)NetMsgType.ASS_GR_GET_MONEY_ERR)
                {
                    Loading.Instance.ShowNoteMsg("取钱失败！"); 
                }
                else if (headStruct.dwHandleCode == (uint)NetMsgType.ASS_GR_PASSWORD_ERR)
                {
                    Loading.Instance.ShowNoteMsg("密码错误！");
                }
                else if (headStruct.dwHandleCode == (uint)NetMsgType.ASS_GR_PASSWORD_ERR_LOCK)
                {
                    Loading.Instance.ShowNoteMsg("密码错误次数太多，账号被锁定！");
                }
                else if (headStruct.dwHandleCode == (uint)NetMsgType.ASS_GR_GAME_ROOM_ERR)
                {
                    Loading.Instance.ShowNoteMsg("游戏房间中不能存钱！");
                }
                else if (headStruct.dwHandleCode == (uint)NetMsgType.ASS_GR_NO_MONEY)
                {
                    Loading.Instance.ShowNoteMsg("没有钱可取！");
                }
            }
        }
        else if (headStruct.dwAssistantID == (uint)NetMsgType.ASS_GR_SAVE_MONEY)//存钱
        {
            if (headStruct.dwHandleCode == (uint)NetMsgType.ASS_GR_SAVE_MONEY_SUCCESS)
            {
                MSG_GR_CheckMoney backMsg = DataParse.BytesToStruct<MSG_GR_CheckMoney>(mainMsg);
                if (backMsg.dwUserID == CommonBase._MyUserInfo.uiUserID)//是自己转账
                {
                    // A deposit is the mirror of a withdrawal: the wallet falls and the bank rises
                    // by the same dwCheckOut.
                    CommonBase._MyUserInfo.iMoney -= backMsg.dwCheckOut;
                    CommonBase._MyUserInfo.iBank += backMsg.dwCheckOut;
                    if (HallManager.Instance)
                    {
                        HallManager.Instance.FlashUserInfo();
                    }
                    if (NetWServer.Instance)
                    {
                        NetWServer.Instance.FlashUserInfo();                        
                    }
                    Loading.Instance.HideLoadingMsg();
                    Loading.Instance.ShowNoteMsg("存钱成功！");
                }
            }
            else
            {
                // As with withdrawals, an unmatched failure code hides the loading indicator
                // silently.
                Loading.Instance.HideLoadingMsg();
                if (headStruct.dwHandleCode == (uint)NetMsgType.ASS_GR_SAVE_MONEY_ERR)
                {
                    Loading.Instance.ShowNoteMsg("存钱失败！");
                }
                else if (headStruct.dwHandleCode == (uint)NetMsgType.ASS_GR_SAVE_MONEY_GAMEROOM_ERR)
                {
                    Loading.Instance.ShowNoteMsg("游戏房间中不能存钱！");
                }
            }
        }
    }

    //----------关闭Z服务器连接函数
    public void CloseServerSocket()
    {
        // Stops the heartbeat and any pending reconnect check, then starts a fresh connect attempt
        // with the loading message. The socket itself is not closed here.
        StopZHeartBeat();
        ConnnectZServer();
    }
    //------发送心跳函数！
    public void CS_SEND_ZHEART_BEAT()
    {
        // When no socket exists, the heartbeat loop and any reconnect check are stopped. Nothing
        // reschedules them until StartZHeartBeat is called.
        if (ZServerSocket.ClientSocket == null)
        {
            StopZHeartBeat();
            return;	//没有连接直接返回
        }

        // The counter rises once per send and is cleared by any received packet. After 8
        // unanswered sends (about 32 seconds at 4-second intervals), the next call finds 8 > 7 and
        // triggers a reconnect instead of sending.
        if (ZHeartBeatLostCount > 7 || !ZServerSocket.IsConnect)//认为服务器断开了
        {
            CloseServerSocket();
            return;
        }

        // The count goes up before the next call is scheduled. Each tick therefore leaves one
        // outstanding heartbeat until some packet arrives and HandleZServerData resets it.
        ZServerSocket.SendData((int)NetMsgType.DMJ_HeatBest, (int)MessageCodeType.DMJ_HeatBest_COPYRIGH, 0);//向Z服务器发送心跳包
        ZHeartBeatLostCount++;
        Invoke("CS_SEND_ZHEART_BEAT", 4);//设定下一次心跳的发送	
    }

    public void ConnnectZServer(bool isShowloading = true)
    {
        if (isShowloading)
        {
            Loading.Instance.ShowLoadingMsg("正在登录服务器", "登陆服务器超时，请检查你的网络是否良好！");
        }
        // A direct IP and a positive port take priority. Otherwise the address list is handed to
        // the controller to try.
        if (!string.IsNullOrEmpty(ZServerIP) && ZServerPort > 0)
        {
            ZServerSocket.Async_Connect(ZServerIP, ZServerPort);
        }
        else
        {
            NetManager.Test_ConnectServer(ZServerAddressList, ServerTypes.Z_SERVER);
        }

        // Any earlier pending check is cancelled first, so repeated connect calls leave just one
        // 3-second check scheduled.
        if (IsInvoking("InvokeCheckReconnect"))
        {
            CancelInvoke("InvokeCheckReconnect");
        }

        Invoke("InvokeCheckReconnect",3);
    }

    //检测重连网络超时
    void InvokeCheckReconnect()
    {
        Debug.Log("InvokeCheckReconnect ZServerSocket.connect");
        // While the socket is still unconnected, this calls ConnnectZServer(false), which
        // schedules this check again. That retries every 3 seconds without the loading message
        // until a connection succeeds.
        if (ZServerSocket != null && !ZServerSocket.IsConnect)
        {
            Debug.Log("InvokeCheckReconnect ZServerSocket.connect:" + ZServerSocket.IsConnect);
            ConnnectZServer(false);
            return;
        }
    } 

    public void StartZHeartBeat()
    {
        // Stopping first cancels any running heartbeat and any pending reconnect check, so only
        // one heartbeat chain runs. The first heartbeat is then sent immediately.
        StopZHeartBeat();

        ZHeartBeatLostCount = 0;
        CS_SEND_ZHEART_BEAT();
    }

    //-------------关闭心跳
    public void StopZHeartBeat()
    {
        // The reconnect check is cancelled here too, so starting or stopping the heartbeat also
        // ends the reconnect retry loop.
        if (IsInvoking("CS_SEND_ZHEART_BEAT"))
            CancelInvoke("CS_SEND_ZHEART_BEAT");
        if (IsInvoking("InvokeCheckReconnect"))
        {
            CancelInvoke("InvokeCheckReconnect");
        }
    }

    public IEnumerator DisAndConnectZServer()
    {
        StopZHeartBeat();

        // A connected socket is closed and given 0.1 seconds before reconnecting. An unconnected
        // one is reconnected in the same frame.
        if (ZServerSocket.IsConnect)
        {
            ZServerSocket.CloseSocket(true);
            yield return new WaitForSeconds(0.1f);
        }

        ConnnectZServer();               
    } 

}
