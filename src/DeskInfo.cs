/*
 * Holds one table's index, start flag, owner and seat array, where a null seat is an empty seat;
 * tables sort ascending by DeskIndex.
 */
using System;

/// <summary>
/// 桌子信息
/// </summary>
public class DeskInfo : IComparable<DeskInfo>
{
    public int DeskIndex;
    public bool IsBegin;
    public SUserBaseInfo[] DeskUsers;
    public uint OwnerUserID;

    public int GetUserCount()
    {
        int count = 0;
        // Counts the non-null seats, so a four-seat array with two players gives 2. DeskUsers must
        // not be null.
        for (int i = 0; i < DeskUsers.Length; i++)
        {
            if (DeskUsers[i] != null)
                count++;
        }

        return count;
    }

    public int CompareTo(DeskInfo other)
    {
        if (this.DeskIndex < other.DeskIndex)
        {
            return -1;
        }
        else if (this.DeskIndex == other.DeskIndex)
        {
            return 0;
        }
        else
        {
            return 1;
        }
    }
}
