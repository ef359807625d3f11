/*
 * Builds one room-level tile in the hall and sends the player into a room of that level when it is
 * clicked. ShowRoomInfo collects the current game's rooms whose level equals RoomLevel, then sets
 * the level sprite and the entry-money label from the first match. OnClick reads the rooms that
 * ShowRoomInfo gathered, so ShowRoomInfo must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class UIRoomItem : MonoBehaviour
{
    public UILabel UILbl_LessMoneyEnter;
    public UISprite UISprite_RoomLevel;
    [System.NonSerialized]
    public int RoomLevel;
    [System.NonSerialized]
    public UIRoom RoomManager;

    /// <summary>
    /// Only ShowRoomInfo adds to this list and nothing clears it, so each further call appends the
    /// same rooms again.
    /// </summary>
    List<RoomInfo> tempRoomList = new List<RoomInfo>();
    void Start()
    {

    }

    public void ShowRoomInfo()
    {
        List<RoomInfo> TempRoomInfoList = HallManager.DicGameRoomList[HallManager.CurrentGameID];
        for (int i = 0; i < TempRoomInfoList.Count; i++)
        {
            if (TempRoomInfoList[i].iRoomLevel == RoomLevel)
            {
                tempRoomList.Add(TempRoomInfoList[i]);
            }
        }
        UISprite_RoomLevel.spriteName = "UI_Hall_RoomName_" + RoomLevel;
        if (tempRoomList.Count > 0)
        {
            // Only the first matching room's limits are shown. The amount is shown only when it is
            // above 1 and below that room's maximum; any other value shows the no-limit text.
            if (tempRoomList[0].iLessMoney2Enter > 1 && tempRoomList[0].iLessMoney2Enter < tempRoomList[0].iMaxMoney2Enter)
            {
                UILbl_LessMoneyEnter.text = "入座：" + tempRoomList[0].iLessMoney2Enter + "币";
            }
            else
            {
                UILbl_LessMoneyEnter.text = "没有限制";
            }
        }
    }

    void OnClick()
    {
        Debug.Log("正在进入" + RoomLevel + "级别的房间！");
        if (tempRoomList.Count <= 0)
        {
            Debug.LogError("  房间为空，加入失败！CurrentGameID:" + HallManager.CurrentGameID);
            HallManager.Instance.ShowBoxMsg("房间为空，加入失败！");
            return;
        }

        // Sorts rooms by real players (people minus virtual users), most first.
        tempRoomList.Sort((a, b) => (b.uPeopleCount - b.uVirtualUser).CompareTo(a.uPeopleCount - a.uVirtualUser));

        RoomInfo tempRoomInfo = null;
        uint peopleNum = 0;
        // Takes the first room with at most 90 real players, which is the fullest room still under
        // that cap. For example, counts 120, 80 and 30 pick the room with 80. If every room is
        // over 90, the loop ends on the last and emptiest room.
        for (int i = 0; i < tempRoomList.Count; i++)
        {
            tempRoomInfo = tempRoomList[i];
            peopleNum = tempRoomInfo.uPeopleCount - tempRoomInfo.uVirtualUser;
            if (peopleNum <= 90)
            {
                break;
            }
        }
        UIRoom.EnterGameRoom(tempRoomInfo);
    }
}
