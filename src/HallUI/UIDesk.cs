/*
 * Desk list panel that rebuilds one item per desk from NetWServer.DicDeskList. Items are keyed by
 * desk index in DicDeskItem, so later seat changes and game start or end updates reach the right
 * item. A chair click checks the seat locally and sends the sit request, and Return hands control
 * back to the hall's room list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 桌子列表: one UIDeskItem per desk of NetWServer.DicDeskList. Clicking a free chair sends the sit
/// request; NetWServer starts the game on the sit reply.
/// </summary>
public class UIDesk : MonoBehaviour
{
    public UIButton UIBtn_Return;
    public UIButton UIBtn_QuickJoin;
    public UIGrid UIGrid_Desk;
    public UIDeskItem Pre_DeskItem;

    /// <summary>
    /// 桌子是否已经创建好(UIRoom.PlayAnimation 等待它)
    /// </summary>
    public static bool IsInitAssets = false;

    /// <summary>
    /// Holds the created items by desk index; ClearDesk destroys and empties them before each
    /// rebuild.
    /// </summary>
    private Dictionary<int, UIDeskItem> DicDeskItem = new Dictionary<int, UIDeskItem>();

    void Start()
    {
        EventDelegate.Set(UIBtn_Return.onClick, OnBtnReturn);
        EventDelegate.Set(UIBtn_QuickJoin.onClick, OnBtnQuickJoin);
    }

    /// <summary>
    /// 创建当前房间的桌子
    /// </summary>
    public void ShowInfo()
    {
        ClearDesk();
        List<int> keyList = new List<int>(NetWServer.Instance.DicDeskList.Keys);
        // Sorting makes items enter the grid in desk order: keys 3, 0, 1 become Desk_0, Desk_1,
        // Desk_3.
        keyList.Sort();
        for (int i = 0; i < keyList.Count; i++)
        {
            UIDeskItem item = Instantiate(Pre_DeskItem) as UIDeskItem;
            GameObject go = item.gameObject;
            go.name = "Desk_" + keyList[i];
            go.transform.parent = UIGrid_Desk.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            item.DeskManager = this;
            item.ShowInfo(NetWServer.Instance.DicDeskList[keyList[i]]);
            DicDeskItem.Add(keyList[i], item);
        }
        // Reposition runs once, after every item is parented, so they are laid out together.
        UIGrid_Desk.Reposition();
        IsInitAssets = true;
    }

    /// <summary>
    /// 清除桌子
    /// </summary>
    public void ClearDesk()
    {
        foreach (UIDeskItem item in DicDeskItem.Values)
        {
            Destroy(item.gameObject);
        }
        DicDeskItem.Clear();
    }

    /// <summary>
    /// 刷新一张桌子(开始/结束游戏)
    /// </summary>
    public void updateDesk(int deskIndex)
    {
        // The desk must be in both the item map and the server list; otherwise the update is
        // ignored.
        if (DicDeskItem.ContainsKey(deskIndex) && NetWServer.Instance.DicDeskList.ContainsKey(deskIndex))
        {
            DicDeskItem[deskIndex].ShowInfo(NetWServer.Instance.DicDeskList[deskIndex]);
        }
    }

    /// <summary>
    /// 玩家离开座位
    /// </summary>
    public void Action_UserLeave(int userID, int deskIndex, int deskStation)
    {
        if (DicDeskItem.ContainsKey(deskIndex))
        {
            DicDeskItem[deskIndex].ShowUser(deskStation, null);
        }
    }

    /// <summary>
    /// 玩家坐下
    /// </summary>
    public void Action_UserSit(SUserBaseInfo user)
    {
        if (DicDeskItem.ContainsKey(user.iDeskNO))
        {
            DicDeskItem[user.iDeskNO].ShowUser(user.iDeskStation, user);
        }
    }

    /// <summary>
    /// 点击椅子坐下
    /// </summary>
    public void OnChairClick(int deskIndex, int deskStation)
    {
        DeskInfo desk = NetWServer.Instance.DicDeskList[deskIndex];
        // A seat that already holds a user is refused here without contacting the server.
        if (desk.DeskUsers[deskStation] != null)
        {
            Loading.Instance.ShowNoteMsg("该位置已经有人了！");
            return;
        }
        MSG_GR_S_UserSit userSit = new MSG_GR_S_UserSit(0);
        userSit.bDeskIndex = (byte)deskIndex;
        userSit.bDeskStation = (byte)deskStation;
        // The password field gets a fresh array of the message's fixed 61-byte size.
        userSit.szPassword = new byte[61];
        NetWServer.Instance.WServerSocket.SendData(userSit, (int)MainID_t.MDM_GR_STATUS, (int)ASS_GR_USER_MESSAGE.ASS_GR_USER_SIT);
    }

    void OnBtnQuickJoin()
    {
        NetWServer.Instance.QuickJoinDesk();
    }

    void OnBtnReturn()
    {
        // The coroutine is started on the hall manager rather than here because ShowRoomList
        // deactivates this panel, which would stop a coroutine running on it.
        HallUIManager.Instance.StartCoroutine(HallUIManager.Instance.ShowRoomList());
    }
}
