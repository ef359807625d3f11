/*
 * Value types exchanged with the game server; the GameManager code decodes several of them with
 * DataParse.BytesToStruct. Array fields carry a MyType attribute that gives their fixed length,
 * and the one-argument constructors allocate arrays of exactly those lengths, because a struct's
 * default value leaves its arrays null. GameStation and NoteUserBet share the same 15-byte, 6-chip
 * and 24-entry layout. GameStation also holds up to 20 RecordIterm history entries, counted by
 * byRecordCount.
 */
using UnityEngine;

/// <summary>
/// 开奖记录项
/// animaltype 开奖动物， colortype 开奖颜色, special 是否为特殊奖
/// </summary>
public struct RecordIterm
{
    public byte animaltype; //开的生肖
    public byte colortype; //开的颜色
    public byte bettype; //中奖的下注类型
    public byte special; //是否走笼子

    /// <summary>
    /// Each argument is cast to byte, so values above 255 wrap; for example, 260 is stored as 4.
    /// </summary>
    public RecordIterm(int animaltype, int colortype, int nZXHtype, int nSpecial)
    {
        this.animaltype = (byte)animaltype;
        this.colortype = (byte)colortype;
        this.bettype = (byte)nZXHtype;
        this.special = (byte)nSpecial;
    }

    /// <summary>
    /// Same assignments as the constructor, for resetting an existing record in place.
    /// </summary>
    public void Init(int animaltype, int colortype, int nZXHtype, int nSpecial)
    {
        this.animaltype = (byte)animaltype;
        this.colortype = (byte)colortype;
        this.bettype = (byte)nZXHtype;
        this.special = (byte)nSpecial;
    }
}
//游戏状态信息
public struct GameStation
{
    public byte bStation;  // 游戏处于状态
    public byte iVersion;  // 游戏版本
    public byte iVersion2; // 游戏效验版本
    public int iBeginTime;
    public int iLeaveTime;
    /// <summary>
    /// Each MyType value gives the fixed element count of the array below it, and the constructor
    /// allocates arrays of that count.
    /// </summary>
    [MyType(15)]
    public byte[] byBase;
    [MyType(24)]
    public byte[] byColor;
    [MyType(24)]
    public byte[] byAnimal;
    [MyType(6)]
    public int[] Chips;

    /// <summary>
    /// Number of valid entries in stRecord, which has room for 20.
    /// </summary>
    public byte byRecordCount;

    [MyType(20)]
    public RecordIterm[] stRecord;

    /// <summary>
    /// The int argument only selects this constructor; : this() zeroes every field first, and then
    /// the arrays are allocated.
    /// </summary>
    private GameStation(int a) : this()
    {
        byBase = new byte[15];
        Chips = new int[6];
        byColor = new byte[24];
        byAnimal = new byte[24];
        byRecordCount = 0;
        stRecord = new RecordIterm[20];
        for (int i = 0; i < stRecord.Length; ++i)
            stRecord[i] = new RecordIterm();
    }
}
/// <summary>
/// 玩家下注总信息
/// </summary>
public struct NoteUserBet
{
    public byte bStation; // 游戏状态
    public int nLeave; // 剩余时间
    [MyType(15)]
    public byte[] Base; // 下注记录
    [MyType(6)]
    public int[] Chips; // 各注下注总额
    [MyType(24)]
    public byte[] byColor; // 开奖颜色
    [MyType(24)]
    public byte[] byAnimal; // 开奖动物

    private NoteUserBet(int a) : this()
    {
        Base = new byte[15];
        Chips = new int[6];
        byColor = new byte[24];
        byAnimal = new byte[24];
    }
}
// 续押下注请求
public struct UserContinueBetReq
{
    public int nDeskStation;    //玩家
    [MyType(15)]
    public long[] MyBet;

    /// <summary>
    /// Public, so callers can create a request with its 15-entry bet array already allocated.
    /// </summary>
    public UserContinueBetReq(int a) : this()
    {
        MyBet = new long[15];
    }
}


/// <summary>
/// 玩家下注
/// </summary>
public struct UserChangeBet
{
    public int nResult;//0是成功   1 是失败 
    public int nType;//1-下注  2-续押
    public int nDeskStation;//玩家
    public int nUserChangMoney;//此玩家带入金额, 服务器中记录玩家金额的为vcUserMoney ,消息中玩家的金额为该字段
    public int nUserID;//玩家ID
    [MyType(15)]
    public long[] MyBet;// 根据bet 里面的改变  appendBet里面增加
    [MyType(15)]
    public long[] TotalBet;// 服务器里面的。

    public UserChangeBet(int a) : this()
    {
        MyBet = new long[15];
        TotalBet = new long[15];
        
    }
}
/// <summary>
/// 开奖统计
/// </summary>
public struct GameStatistics
{
    [MyType(12)]
    public int[] m_PrizesCount;
    public int m_CurGameCount;
    /// <summary>
    /// Assigns both fields directly, since a struct constructor must set every field before it
    /// returns.
    /// </summary>
    public GameStatistics(int a)
    {
        m_PrizesCount = new int[12];
        m_CurGameCount = 0;
    }
}

/// <summary>
/// 开奖结果项
/// </summary>
public struct SLWHResultIterm
{
    public string stBase;
    public int nZHXType;
    public int nAnimalType;
    public int nColorType;
    public int nAnimalLight;
    public int nColorLight;

    public SLWHResultIterm(string stBase, int nZHXType, int nAnimalType, int nColorType, int nAnimalLight, int nColorLight)
    {
        this.stBase = stBase;
        this.nZHXType = nZHXType;
        this.nAnimalType = nAnimalType;
        this.nColorType = nColorType;
        this.nAnimalLight = nAnimalLight;
        this.nColorLight = nColorLight;
    }

    public void Init(string stBase, int nZHXType, int nAnimalType, int nColorType, int nAnimalLight, int nColorLight)
    {
        this.stBase = stBase;
        this.nZHXType = nZHXType;
        this.nAnimalType = nAnimalType;
        this.nColorType = nColorType;
        this.nAnimalLight = nAnimalLight;
        this.nColorLight = nColorLight;
    }
}
/// <summary>
/// 玩家下注项
/// </summary>
public struct UserBetIterm
{
    public int mUserID;
    public int mDeskStation;
    public int mUserMoney;
    public int mWinMoney;
    [MyType(15)]
    public int[] mUserBet;

    /// <summary>
    /// There is no : this() call here, so every field is assigned explicitly.
    /// </summary>
    private UserBetIterm(int a)
    {
        mUserID = 0;
        mDeskStation = 0;
        mUserMoney = 0;
        mWinMoney = 0;
        mUserBet = new int[15];
    }
}
/// <summary>
/// 桌号选框记录
/// </summary>
public struct ControlInfo
{
    public int mPrize;
    public int mRrp;
    public int mCY;
    public int mDSY;
    public int mDSX;

    private ControlInfo(int a)
    {
        // mPrize and mRrp start at -1 here, unlike the 0 they hold in default(ControlInfo).
        mPrize = -1;
        mRrp = -1;
        mCY = 0;
        mDSY = 0;
        mDSX = 0;
    }
}
