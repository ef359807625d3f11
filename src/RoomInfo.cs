using System.Collections.Generic;
using System;


/// <summary>
/// 房间信息
/// </summary>
public class RoomInfo : IComparable<RoomInfo>
{
    /// <summary>
    /// 节点类型  
    /// uComType==1 游戏类型节点  uKindID表示游戏ID
    /// uComType==2 游戏房间节点	uRoomID 表示房间ID
    /// </summary>
    public uint uComType;
    /// <summary>
    /// 游戏ID
    /// </summary>
    public uint uKindID;
    /// <summary>
    /// 名字ID
    /// </summary>
    public uint uNameID;
    /// <summary>
    /// Identity for Equals, GetHashCode and ToString.
    /// </summary>
    public int uRoomID;
    /// <summary>
    /// 人的数量
    /// </summary>
    public uint uPeopleCount;
    /// <summary>
    /// 代表游戏桌子上的人数,对AI有用
    /// </summary>
    public uint uDeskPeople;
    /// <summary>
    ///游戏桌子数量,对AI有用
    /// </summary>
    public uint uDeskCount;
    /// <summary>
    /// 登陆端口
    /// </summary>
    public uint uServicePort;
    /// <summary>
    /// 登陆IP地址
    /// </summary>
    public uint szServiceIP;
    /// <summary>
    /// 游戏房间名称
    /// </summary>
    public string szGameRoomName;
    /// <summary>
    /// 游戏虚拟用户数量
    /// </summary>
    public uint uVirtualUser;
    /// <summary>
    /// 期望的游戏时间(秒)
    /// </summary>
    public int uVirtualGameTime;
    public uint uVer;
    /// <summary>
    /// 游戏房间规则字段,详细见GameType.cs文件
    /// </summary>
    public uint dwRoomRule;
    /// <summary>
    /// 【是否为VIP房间】
    /// </summary>
    public bool bVIPRoom;
    /// <summary>
    /// 【最少底分】
    /// </summary>
    public int iLessPoint;
    /// <summary>
    /// 【大厅底分】
    /// </summary>
    public int iBasePoint;
    /// <summary>
    /// 【进入房间需要最低金钱数】
    /// </summary>
    public int iLessMoney2Enter;
    /// <summary>
    /// 【进入房间需要的最高金钱数】
    /// </summary>
    public int iMaxMoney2Enter;
    public uint uBattleRoomID;
    public uint uBattleIndex;
    public int iMatchID;
    public int iMatchTpye;
    /// <summary>
    /// 比拼类型，如乡镇赛、快速赛
    /// </summary>
    public int iContestType;

    public int iContesPropID;
    public int iContesPropCount;
    public int iContesMoney;
    /// <summary>
    /// 比赛方案ID
    /// </summary>
    public int iContestID;
    public int iContestMaxPeople;
    public int iContestStatus;

    /// <summary>
    /// 常规服务器列表
    /// </summary>
    public List<ServerAddress> ServerAddressList = new List<ServerAddress>();
    /// <summary>
    /// 综合服务器列表
    /// </summary>
    public uint[] szProxySrvIP;

    /// <summary>
    /// 房间级别
    /// </summary>
    public int iRoomLevel;
    /// <summary>
    /// 显示房间次级选项
    /// </summary>
    public int iShowRoomTab;

    /// <summary>
    /// Compares by iRoomLevel only, while equality uses uRoomID. Different rooms at the same level
    /// compare as 0, and since List.Sort is unstable, their order after sorting is not fixed.
    /// </summary>
    public int CompareTo(RoomInfo other)
    {
        if (this.iRoomLevel > other.iRoomLevel)
        {
            return 1;
        }
        else if (this.iRoomLevel == other.iRoomLevel)
        {
            return 0;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// Two rooms are equal when uRoomID matches, whatever their other fields hold.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (!(obj is RoomInfo))
            return false;

        RoomInfo info = obj as RoomInfo;
        return info.uRoomID == this.uRoomID;
    }

    /// <summary>
    /// Hash follows Equals, so it also uses uRoomID only.
    /// </summary>
    public override int GetHashCode()
    {
        return uRoomID.GetHashCode();
    }
    public override string ToString()
    {
        // For example, room 101 named "Hall" gives "101|Hall".
        return this.uRoomID.ToString() + "|" + this.szGameRoomName;
    }
}
