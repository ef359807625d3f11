using UnityEngine;

/// <summary>
/// Root component of a game prefab (GameGroup.u3d), the game ↔ hall contract: NetWServer hands
/// the game its messages and the seat events through the virtual members; the game tells the hall
/// through the GameBase_* calls.
/// </summary>
public class GameBase : CommonBase
{
    /// <summary>
    /// Instance form of CommonBase.MyUserInfo (m_GameManager.MyUserInfo); the same object.
    /// </summary>
    public new SUserDetailInfo MyUserInfo
    {
        get { return CommonBase._MyUserInfo; }
    }

    //桌子上的玩家（按椅子号或视图方向）
    public SUserBaseInfo[] UserInfos = NewUserInfos();

    static SUserBaseInfo[] NewUserInfos()
    {
        int deskPeople = 0;
        if (NetWServer.Instance != null && NetWServer.Instance.CurrentRoomInfo != null)
        {
            deskPeople = (int)NetWServer.Instance.CurrentRoomInfo.uDeskPeople;
        }
        return new SUserBaseInfo[deskPeople > 0 ? deskPeople : 1];
    }

    protected void GameBase_Init()
    {
        UserInfos = NewUserInfos();
    }

    //开始监听服务器数据（大厅隐藏，发送排队）
    public void GameBase_StartListenData()
    {
        NetWServer.IsListenSuccess = true;
    }

    //关闭游戏加载界面
    public void GameBase_HideGameLoadingScene()
    {
        NetWServer.Instance.HasLoadGameFinish = true;
    }

    //退出游戏，回到大厅
    public void GameBase_QuitGame()
    {
        NetWServer.IsCloseClientSocket = true;
    }

    //发送游戏数据（结构体；byte[] 原样发送）
    public void SendGameData<T>(T data, int mainID, int assistantID)
    {
        NetWServer.Instance.WServerSocket.SendData(data, mainID, assistantID);
    }

    //只发送消息头
    public void SendGameData(int mainID, int assistantID)
    {
        NetWServer.Instance.WServerSocket.SendData(mainID, assistantID, 0u);
    }

    /// <summary>
    /// View direction of a seat, counted from the own seat (own seat = 0).
    /// </summary>
    public int GetPlayerDirectionView(int deskStation)
    {
        int deskPeople = (int)NetWServer.Instance.CurrentRoomInfo.uDeskPeople;
        int myStation = MyUserInfo.iDeskStation;
        if (deskPeople <= 0 || myStation < 0 || myStation >= deskPeople)
        {
            return deskStation;
        }
        return (deskStation - myStation + deskPeople) % deskPeople;
    }

    public virtual void OnApplicationQuit()
    {
    }

    public virtual void Action_UserSit(SUserBaseInfo userInfo)
    {
    }

    public virtual void Action_UserLeft(SUserBaseInfo userInfo)
    {
    }

    public virtual void Action_UserCut(int deskStation)
    {
    }

    public virtual void Action_LeftGame()
    {
    }

    public virtual void Action_RefleshUserInfo(SUserBaseInfo userInfo)
    {
    }

    public virtual void Action_NO_MONEY_NOTI_GAME()
    {
    }

    public virtual void Action_NoMoneyTickRoom()
    {
    }

    public virtual void Action_ResetBGVolume()
    {
    }

    public virtual void CheckBankMoney(int money)
    {
    }

    public virtual void Action_UserAgree(MSG_GR_R_UserAgree msg)
    {
    }

    public virtual void Action_NormalChat(MSG_GR_RS_NormalTalk talkMsg)
    {
    }

    public virtual void Action_UpateExpLevel(MSG_GR_UpdateLevel updateExpLevelInfo)
    {
    }

    public virtual void Action_Requeue()
    {
    }
}
