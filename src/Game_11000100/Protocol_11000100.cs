/*
 * 石头剪刀布擂台 (11000100) wire structs and codes. No UnityEngine here: the server stand-in links
 * this file so both ends share one layout.
 *   S->C (main 180): 51 MSG_S_C_ChampionDeskInfo, 55 MSG_S_C_ChallengeResultInfo, 56 MSG_S_C_GAMEOVER
 *   C->S: 180/54 MSG_C_S_ChallengeInfo; room 102/22 MSG_GR_JianDao_CreateDesk (摆擂), answered with
 *   ASS_GR_USER_JianDao_Station2_Result (dwHandleCode 0 ok, 1 no money, 2 no free desk, 3 other).
 */

/// <summary>
/// 出拳
/// </summary>
public enum Pathe_Hand
{
    cai_jian = 1,   //剪刀
    cai_shi = 2,    //石头
    cai_bu = 3,     //布
}

/// <summary>
/// 挑战结果 (挑战者一方)，输 > 平 > 赢
/// </summary>
public enum Pathe_Result
{
    cai_win = 1,
    cai_mean = 2,   //平局
    cai_lost = 3,
}

/// <summary>
/// 擂台信息 (ASS 51)
/// </summary>
public struct MSG_S_C_ChampionDeskInfo
{
    [MyType(61)]
    public byte[] szChampionName;   //擂主昵称
    public int nChampionSetMoney;   //擂金
    public int nSitDownTimeLimit;   //出拳时限 秒，0 不限
}

/// <summary>
/// 挑战结果 (ASS 55)
/// </summary>
public struct MSG_S_C_ChallengeResultInfo
{
    [MyType(61)]
    public byte[] szChampionName;   //擂主昵称
    [MyType(61)]
    public byte[] szChallengeName;  //挑战者昵称
    public int nWinLoseMoney;       //挑战者输赢
    public int enChallengeRes;      //挑战者结果 Pathe_Result
    public int nChampionRet;        //擂主出拳 Pathe_Hand
    public int nChallengeRet;       //挑战者出拳 Pathe_Hand
}

/// <summary>
/// 游戏结束 (ASS 56)
/// </summary>
public struct MSG_S_C_GAMEOVER
{
    public int enGameOverType;      //1 操作超时
}

/// <summary>
/// 挑战 (180/54)
/// </summary>
public struct MSG_C_S_ChallengeInfo
{
    public int nUseID;
    public int nChallengeRet;       //出拳 Pathe_Hand
    public int nChallengeAction;    //1 挑战 0 放弃
    [MyType(61)]
    public byte[] szNickName;
}

/// <summary>
/// 摆擂 (102/22)
/// </summary>
public struct MSG_GR_JianDao_CreateDesk
{
    public int nMoney;              //擂金
    public int nOwnerRet;           //擂主出拳 Pathe_Hand
    [MyType(61)]
    public byte[] szPassword;       //密码，全 0 为无密码
}
