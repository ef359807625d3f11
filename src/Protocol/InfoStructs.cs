/*
 * User and room records in UTF-16 text (CommonManager.Format_SUserInfo / Format_SGameBaseInfo).
 */

public struct SUserInfo
{
    /// <summary>
    /// Under DataParse the record packs to 919 bytes. For example, szNickName takes offsets 8 to
    /// 129, and the one-byte bBoy puts dwBirthday at offset 135 with no padding.
    /// </summary>
    public uint uiUserID;
    public int iImageNO;
    [MyType(122)]
    public byte[] szNickName;
    public uint uiAge;
    public byte bBoy;
    public long dwBirthday;
    public int StarTag;
    public int BornTag;
    public int BloodTag;
    [MyType(64)]
    public byte[] szCountry;
    [MyType(122)]
    public byte[] szProvince;
    [MyType(122)]
    public byte[] szCity;
    [MyType(122)]
    public byte[] szGameSign;
    public int iLevel;
    public int iDeskNO;
    public int iDeskStation;
    public int iRoomID;
    public int iUserState;
    public int iMoney;
    public int iBank;
    public int iTreasure;
    public int iExchangeBill;
    public int iFlag;               //0 自己 1 他人
    public int iWinCount;
    public int iLostCount;
    public int iDrawCount;
    public int iPoint;
    public int nMedalID;
    [MyType(10)]
    public int[] arrShowID;
    public int iActiveVal;
    public int iSunshineVal;
    [MyType(20)]
    public int[] arrPerformaceInLevel;
    public int iExpVal;
    public int iMaxExpVal;
    [MyType(122)]
    public byte[] szUserName;
    /// <summary>
    /// Eight bytes at offset 903, read little-endian as a long.
    /// </summary>
    public long tmAvoidWar;
    public int iVipLevel;
    public int iVipFace;
}

/// <summary>
/// Packs to 1489 bytes: lRoomRule sits at offset 12, and the two 600-byte arrays take 1200 of the
/// total.
/// </summary>
public struct SGameBaseInfo
{
    public int iDeskPeople;
    public int iLessExperience;
    public int iPower;
    public long lRoomRule;
    public uint iGameNameID;
    public int iRoomLevel;
    [MyType(122)]
    public byte[] szGameRoomName;
    [MyType(122)]
    public byte[] szGameName;
    public byte bCanTalk;
    public int iContestType;
    [MyType(600)]
    public byte[] money;
    [MyType(600)]
    public byte[] virtualMoney;
    public uint uTaskAwardType;
    public uint uTaskAwardUnit;
    public int iShowRoomTab;
}
