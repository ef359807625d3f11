/*
 * Wire structs, IDs and local tables of game 12000100 (连环夺宝, gem cascade). No UnityEngine here, so the
 * server stand-in can link this file. DataParse lays out the public fields in declaration order; arrays
 * take the length of their [MyType(n)].
 * Every message goes on main HNMessageMain.MSG_MAIN_ROOM_GAME. C→S: ASS_DZPK_MESSAGE, and 72 = send my
 * money again (answered with 61). S→C assistant IDs (literals in GameManager_12000100.HandleData):
 * 2 GameStation_2, 55 Game_PlayInfo + uClearNum × Game_StoneClearInfo, 57 RewardInfo, 59 leave the game,
 * 60 not enough money, 61 GameUpdateInfo, 62 round over.
 * Board of level L (1-3): width and height 3 + L; cell index = row * (3 + L) + col, row 0 at the bottom.
 */

/// <summary>
/// Main ID of the game messages.
/// </summary>
public enum HNMessageMain
{
    MSG_MAIN_ROOM_GAME = 180,
}

public static class GameDefine_12000100
{
    /// <summary>
    /// C→S assistant IDs.
    /// </summary>
    public enum ASS_DZPK_MESSAGE
    {
        MSG_C2S_GAME_SET_BEILV = 52,    //SetGameDataInfo: points and lines
        MSG_C2S_GAME_GET_DATA = 54,     //play one drop, answered with 55 (or 60)
        MSG_C2S_GAME_NOTE_DATA = 56,    //the drop has been shown, answered with 61 and 57 or 62
        MSG_C2S_GAME_WELL_CLEAR = 58,   //the treasure has been opened: next level
        MSG_C2S_GAME_QUIT_REQUEST = 63, //KeepStateExit
    }

    /// <summary>
    /// Server gem types are 1-5 (per level); ST_CONTROLWND and above are the drill.
    /// </summary>
    public enum SpecialType
    {
        ST_CONTROLWND = 6,
    }

    /// <summary>
    /// Client gem keys: 1-15 the level gems (5 per level), 16 the drill.
    /// </summary>
    public enum GemType
    {
        GT_ZHUANTOU = 16,
    }

    //游戏状态 ASS 2
    public struct GameStation_2
    {
        public int iRoomBase;           //房间底分
        public int uCurSelBeiLv;        //点数 (multiple of iRoomBase, 1-20 ×)
        public int uCurSelNum;          //线数 1-5
        public int uGameGuan;           //关卡 1-3 (20-22 also mean 1-3)
        public int uCurZuanCount;       //本关已得钻头数
        public int uGameRewardCount;    //奖池
        public int iUserMoney;
        public int uGameCurWinPoint;    //本次进入的得分
        public int uDuoBaoMinMony;      //夺宝最低携带
    }

    //一次掉落的数据头 ASS 55
    public struct Game_PlayInfo
    {
        public int nPond;               //奖池
        public int uClearNum;           //后接的 Game_StoneClearInfo 个数
        public int iGameGuan;           //关卡
        /// <summary>
        /// One queue per column: slot col + k * (3 + L) is the k-th gem of column col (types 1-5,
        /// or the drill). The board fills rows bottom-up, then one more gem per column (row 6),
        /// and every refill takes the next one.
        /// </summary>
        [MyType(240)]
        public byte[] bStone;
    }

    //一次消除
    public struct Game_StoneClearInfo
    {
        public byte bClearNum;          //消除个数
        public byte bStoneType;         //1-5, or >= ST_CONTROLWND for the drill (bClearNum 1)
        [MyType(36)]
        public byte[] bClearIndex;      //board cells, row * (3 + L) + col
        public byte bIndex;             //step; equal consecutive steps clear together
    }

    //探宝 ASS 57
    public struct RewardInfo
    {
        public int iRewardIndex;        //chosen reward; < 0 = no treasure, restart
        [MyType(5)]
        public int[] iRewardVal;        //value of each treasure
        public byte bCanSend;           //1 = open the treasure

        public RewardInfo(int index)
        {
            iRewardIndex = index;
            iRewardVal = new int[5];
            bCanSend = 0;
        }
    }

    //刷新 ASS 61
    public struct GameUpdateInfo
    {
        public int uCurSelBeiLv;
        public int uCurSelNum;
        public int uUserMoney;
        public int uGameCurWinPoint;
    }

    //大奖通知 (hall message 1)
    public struct MSG_LHDB_NoteUserReward
    {
        [MyType(61)]
        public char[] szName;
        public int uRewardPoint;
        public int uUserID;
        public int uLuckRewardCount;
    }

    //奖池刷新 (hall message 2)
    public struct MSG_GR_LHDB_UpdateReward
    {
        public int uLuckRewardCount;
    }

    //设置点数与线数 C→S MSG_C2S_GAME_SET_BEILV
    public struct SetGameDataInfo
    {
        public int GamePoint;
        public int GameNum;
    }

    //退出 C→S MSG_C2S_GAME_QUIT_REQUEST
    public struct KeepStateExit
    {
        public byte bState;             //1 keep this level's progress, 0 give it up
    }

    //宝石显示信息
    public class GemInfo
    {
        public int nFrameRate;
        public string strGemName;
        public string strGemPrefix;

        public GemInfo(int nFrameRate, string strGemName, string strGemPrefix)
        {
            this.nFrameRate = nFrameRate;
            this.strGemName = strGemName;
            this.strGemPrefix = strGemPrefix;
        }
    }

    //关卡棋盘范围 (inclusive)
    public struct GemArrayRange
    {
        public int nRowBegin;
        public int nRowEnd;
        public int nColBegin;
        public int nColEnd;
    }
}
