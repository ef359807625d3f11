/*
 * Describes one game entry. Ordering, equality, hashing and ToString all key on GameID, so two
 * entries with the same GameID sort as equal and collapse into one in a HashSet or Dictionary,
 * whatever their other fields hold.
 */
using System;

/// <summary>
/// 定义游戏结构
/// </summary>
public class GameItemInfo:IComparable<GameItemInfo>
{
    /// <summary>
    /// 排序顺序
    /// </summary>
    public int SortIndex;

    /// <summary>
    /// 游戏名字
    /// </summary>
    public string GameName;

    /// <summary>
    /// 游戏ID
    /// </summary>
    public uint GameID;
    public int IconVersion;
    public int GameVersion;
    public string PackageName;
    public string GameUrl;
    public string ActionName;
    public string ClassName;

    /// <summary>
    /// 是否为其它游戏
    /// </summary>
    public bool IsOtherGame;


    public string ServiceUrl;

    public int CompareTo(GameItemInfo other)
    {
        // Uses explicit comparisons rather than subtraction, which would wrap for the uint GameID;
        // entries sort ascending by GameID.
        if (this.GameID > other.GameID)
        {
            return 1;
        }
        else if (this.GameID == other.GameID)
        {
            return 0;
        }
        else
        {
            return -1;
        }
    }

    public override bool Equals(object obj)
    {
        if (!(obj is GameItemInfo))
            return false;

        // The is check above guarantees info is not null here; a null obj fails that check and
        // returns false.
        GameItemInfo info = obj as GameItemInfo;
        return info.GameID == this.GameID;
    }

    //在使用HashSet<T>时，由于使用的GetHashCode获得的散列值不同，导致相同ID的当成了不同的项;
    public override int GetHashCode()
    {
        return GameID.GetHashCode();
    }
    public override string ToString()
    {
        // GameID 12 gives "12|" followed by GameName.
        return GameID.ToString() + "|" + GameName;
    }
}
