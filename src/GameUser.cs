/*
 * Holds one player's profile and seat data. Ordering, equality, hashing and text form all rest on
 * uiUserID alone, so two records with the same ID count as equal in sorts, sets and dictionaries.
 */
using System;

public class GameUser : IComparable<GameUser>
{
    public uint uiUserID;
    public int iImageNO;
    public string szNickName;
    public byte bBoy;
    public int iLevel;
    public int iDeskNO;
    public int iDeskStation;
    public int iRoomID;
    public int iUserState;
    public int iMoney;
    public int iBank;
    public int iTreasure;
    public int iExchangeBill;
    public int iFlag;
    public int iWinCount;
    public int iLostCount;
    public int iDrawCount;
    public int iPoint;
    public int iExpVal;
    public int iMaxExpVal;
    public string szUserName;

    /// <summary>
    /// Ascending by user ID, e.g. 5 sorts before 9; other must not be null.
    /// </summary>
    public int CompareTo(GameUser other)
    {
        if (uiUserID > other.uiUserID)
        {
            return 1;
        }
        if (uiUserID == other.uiUserID)
        {
            return 0;
        }
        return -1;
    }

    public override bool Equals(object obj)
    {
        if (!(obj is GameUser))
        {
            return false;
        }
        GameUser user = obj as GameUser;
        return user.uiUserID == uiUserID;
    }

    public override int GetHashCode()
    {
        return uiUserID.GetHashCode();
    }

    public override string ToString()
    {
        return uiUserID.ToString() + "|" + szUserName;
    }
}
