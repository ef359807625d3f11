/*
 * Wire structs and IDs of game 12300100 (9-line slot with dice gamble and Mary bonus). No UnityEngine
 * here, so the server stand-in can link this file. DataParse lays out the public fields in declaration
 * order; arrays take the length of their [MyType(n)]. Every C→S message goes on main 180:
 * 151 spin (CMD_C_Player_PlayGame), 152 collect, 153 enter gamble (CMD_C_Into_Gamble), 154 gamble choice
 * (CMD_C_Play_Gamble, 5 = return), 155 enter bonus, 156 next bonus step, 157 leave bonus,
 * 158 leave game (CMD_C_Exit_Game). S→C assistant IDs are ASS_GAME_TYPE.
 * Grids are 5 columns × 3 rows, row-major on the wire (row * 5 + col, row 0 at the top); the client
 * stores them column by column (col * 3 + row).
 */
namespace Game_12300100
{
    /// <summary>
    /// S→C assistant IDs, looked up by value; IDs at or past E_MAX are dropped. The scene goes on 2,
    /// the game-station ID the other games of the hall use.
    /// </summary>
    public enum ASS_GAME_TYPE
    {
        SUB_S_GAME_SCENE = 2,       //游戏场景 (GameStation_Play / _Bonus / _Gamble, picked by byte 0)
        CMD_S_PLAYGAME_RESULT,      //3 滚动结果
        CMD_S_GAMESCORE_RESULT,     //4 取分结果
        CMD_S_INTO_GAMBLE,          //5 进入比倍
        CMD_S_GAMBLE_RESULT,        //6 比倍结果
        CMD_S_GAMBLE_FINISH,        //7 比倍结束
        CMD_S_INTO_BONUS,           //8 进入玛丽
        CMD_S_BONUS_RESULT,         //9 玛丽一次结果
        CMD_S_BONUS_FINISH,         //10 玛丽结束
        E_MAX,
    }

    /// <summary>
    /// Byte 0 of every scene message.
    /// </summary>
    public enum GameState
    {
        GAMESTATION_PLAY = 0,
        GAMESTATION_BONUS,
        GAMESTATION_GAMBLE,
        GAMESTATIONMAX,
    }

    /// <summary>
    /// Gamble choice; the same codes fill the gamble history (1 大, 2 和, 3 小).
    /// </summary>
    public enum EBetValue
    {
        None = 0,
        BetDa = 1,
        BetHe = 2,
        BetXiao = 3,
    }

    /// <summary>
    /// The in-game bank withdrawal (the literal 107 / 2 of UIGameBank).
    /// </summary>
    public enum MainCmd_t
    {
        MDM_GR_INSURE = 107,
    }

    public enum SubCmd_t
    {
        SUB_GR_CHECK_MONEYWITHPASS = 2,
    }

    /// <summary>
    /// The 9 pay lines: the row (0 top, 1 middle, 2 bottom) each line takes in columns 0 to 4.
    /// CMD_S_PlayGame_Result.byLineData[line * 5 + col] marks the cells of a winning line in this order.
    /// </summary>
    public static class LineDefine_12300100
    {
        public static readonly byte[][] LineRows = new byte[][]
        {
            new byte[] { 1, 1, 1, 1, 1 },
            new byte[] { 0, 0, 0, 0, 0 },
            new byte[] { 2, 2, 2, 2, 2 },
            new byte[] { 0, 1, 2, 1, 0 },
            new byte[] { 2, 1, 0, 1, 2 },
            new byte[] { 0, 0, 1, 2, 2 },
            new byte[] { 2, 2, 1, 0, 0 },
            new byte[] { 1, 2, 2, 2, 1 },
            new byte[] { 1, 0, 0, 0, 1 },
        };
    }

    #region C→S
    //开始滚动 180/151
    public struct CMD_C_Player_PlayGame
    {
        public int nLineCount;      //线数 1-9
        public int nPlayerBet;      //每线押分
    }

    //进入比倍 180/153
    public struct CMD_C_Into_Gamble
    {
        public byte byGambleType;   //1 = ×2.0, 2 = ×1.0, 3 = ×0.5
    }

    //比倍押注 180/154
    public struct CMD_C_Play_Gamble
    {
        public byte byPlayerChoose; //EBetValue, or 5 = return (collect the gamble score)
    }

    //退出游戏 180/158
    public struct CMD_C_Exit_Game
    {
        public int nUSerID;
    }
    #endregion

    #region S→C
    public struct CMD_S_PlayGame_Result
    {
        public int nTotalWinScore;
        public int nPlayerMoney;
        public int nPlayerBet;
        public int nLineCount;
        [MyType(9)]
        public byte[] byWinLine;        //1 = this line wins
        [MyType(45)]
        public byte[] byLineData;       //line * 5 + col, non-zero = the cell takes part in the win
        [MyType(9)]
        public int[] nLineWinScore;
        [MyType(15)]
        public byte[] byGameResult;     //row * 5 + col, icons 1..9
        public byte byGameSubStatus;    //GameManager_12300100.EGameState 1 play, 2 bonus, 3 gamble
    }

    public struct CMD_S_GameScore_Result
    {
        public int nGameScore;
        public int nPlayerMoney;
        public int nBetLimitMin;
        public int nBetLimitMax;
        public int nProfit;
    }

    public struct CMD_S_Into_Gamble
    {
        public int nPlayerBet;          //the score at stake
        [MyType(10)]
        public byte[] byHistory;        //EBetValue codes, oldest first
    }

    public struct CMD_S_Gamble_Result
    {
        public int nPoint1;             //dice 1-6
        public int nPoint2;
        public byte byResultType;       //EBetValue
        public byte byPlayerChooseType; //EBetValue
        public int nPlayerBet;          //the score now at stake (0 after a loss)
        [MyType(10)]
        public byte[] byHistory;
    }

    public struct CMD_S_Gamble_Finish
    {
        public int nPlayerMoney;
        public int nPlayerLineCount;
        public int nPlayerBetPerLine;
    }

    public struct CMD_S_Into_Bonus
    {
        public int nPlayerMoney;
        public int nPlayerMainGameWin;
        public int nPlayerTotalBet;
        public int nRemianCount;
        [MyType(24)]
        public byte[] byPositionItem;   //ring icons, 255 = no icon
        public int nItemMultiply;       //multiple of a landing icon found among the four
        public int nSameIconMultiply;   //multiple of four equal centre icons
    }

    public struct CMD_S_Bonus_Result
    {
        public int nOldPosition;
        public int nNewPosition;        //0-23
        public int nRemianCount;
        public int nFourItemRate;       //> 0 when the four centre icons are equal
        public int nBonusItemRate;      //> 0 when the landing icon is among the four
        [MyType(4)]
        public byte[] byFourItemData;
        public int nPlayerMoney;
        public int nPlayerBonusTotalWin;
        public int nPlayerTotalBet;
    }

    public struct CMD_S_Bonus_Finish
    {
        public int nPlayerMoney;
        public int nPlayerMainGameWin;  //win still open for gamble / collect, or 0
        public int nPlayerLineCount;
        public int nPlayerBetPerLine;
    }

    public struct GameStation_Play
    {
        public byte byGameStation;      //GameState.GAMESTATION_PLAY
        public byte bySubGameStation;   //EGameState
        public int nBetLineCount;       //at least 1
        public int nPlayerMoney;
        public int nWinScore;
        [MyType(15)]
        public byte[] byGameResult;
        public int nBetMinLimit;
        public int nBetMaxLimit;
    }

    public struct GameStation_Bonus
    {
        public byte byGameStation;      //GameState.GAMESTATION_BONUS
        public int nPlayerMoney;
        public int nPlayerBonusWin;
        public int nPlayerTotalBet;
        public int nRemianCount;
        [MyType(24)]
        public byte[] byPositionItem;
        public int nItemMultiply;
        public int nSameIconMultiply;
    }

    public struct GameStation_Gamble
    {
        public byte byGameStation;      //GameState.GAMESTATION_GAMBLE
        public int nPlayerGambleScore;
        [MyType(10)]
        public byte[] byHistory;
    }
    #endregion
}
