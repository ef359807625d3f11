/*
 * Runs the client side of a nine-line slot game. It turns UI button events into outgoing game
 * commands, and it turns server messages into money, bet, reel and UI updates. HandleData routes
 * each incoming message by assistant ID. Every handler checks the byte length with IsMatchLength,
 * parses a struct and rewrites the shared fields: money, bet per line, line count and win score.
 * After each spin, bonus or gamble step, _gameEventStatus records the next step, and GameAuto
 * carries it out only while auto mode is on. vp_Timer delays put animations before follow-up
 * requests, and the GetUI helpers create panels lazily, which are destroyed when their round ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using ZQCommon;

namespace Game_12300100
{
    public class GameManager_12300100 : GameBase
    {
        //游戏的三种状态 
        public enum EGameState : byte
        {
            //px 游戏场景 
            GAMEPLAY = 1,
            //jc 奖池场景  
            GAMEBONUS,
            //bb 比倍场景 
            GAMEGAMBLE,
        }

        /// <summary>
        /// Cached scene instance, filled on first use of Instance.
        /// </summary>
        private static GameManager_12300100 myInstance;

        /// <summary>
        /// Game UI manager taken from the shared singleton in Start; nearly every method here calls
        /// it without a null check.
        /// </summary>
        private GameUIManager_12300100 _gameUi;

        /// <summary>
        /// Bet per line. The total stake is this times _dataLineCount, and the value is sent as
        /// nPlayerBet when a spin starts.
        /// </summary>
        private int _dataPlayerBet;
        /// <summary>
        /// Client copy of the player's money. Each result handler replaces it with server values,
        /// but after a winning spin it is lowered by the stake, so the bank label shows money
        /// before the win is collected.
        /// </summary>
        private int _dataPlayerMoney;
        /// <summary>
        /// Win of the current round. While it is above zero, UpdateGameUIBtnFuns locks the bet
        /// buttons, hides Start and offers Score and the rate buttons.
        /// </summary>
        private int _dataWinScore;

        /// <summary>
        /// Bet step and lower bound for the bet buttons; the collect reply and the play scene
        /// refresh it from the server.
        /// </summary>
        private int _dataBetMin;
        private int _dataBetMax;
        /// <summary>
        /// Per-line bet ceiling from the server, set only in GAMESTATION_PLAY; the bet and
        /// money-refresh callbacks cap _dataBetMax at it.
        /// </summary>
        private int _dataBetServerMax;
        /// <summary>
        /// Reel symbols in UI order: 15 entries filled by TranslateSResultToCResult and passed to
        /// the play and result animations.
        /// </summary>
        private byte[] _dataCurrGameResult = new byte[15];

        //当前选取的 使用线数
        private int _dataLineCount = 1;
        //最大线数
        private int _dataLineMax = 9;
        /// <summary>
        /// With _dataLineMax, the range the line buttons cycle through. The line callbacks
        /// recompute _dataLineMax from money and bet, and the bet callbacks divide money by it.
        /// </summary>
        private int _dataLineMin = 1;

        /// <summary>
        /// Sub-state reported by the server. A winning spin whose state is GAMEBONUS leads into the
        /// bonus round instead of the collect step.
        /// </summary>
        private EGameState _gameState;

        /// <summary>
        /// Stays true until the first GAMESTATION_PLAY message is handled, so GameUIGameInit runs
        /// only on the first play scene.
        /// </summary>
        private bool _isInitGame = true;

        /// <summary>
        /// Auto means GameAuto performs the next step by itself; quick auto also skips the reel
        /// animation in CMD_S_PLAYGAME_RESULT.
        /// </summary>
        private bool _isGameAuto;  //是否自动游戏
        private bool _isGameAutoQuick;//是否快速游戏

        /// <summary>
        /// Next step for GameAuto: 0 does nothing, 1 starts a spin, 2 collects the win through
        /// ScoreCallback. Result handlers set it just before calling GameAuto or scheduling the
        /// call.
        /// </summary>
        private byte _gameEventStatus;

        /// <summary>
        /// Panels cached by the GetUI helpers. Each is created on first request and destroyed by
        /// its Remove method or its round's end handler.
        /// </summary>
        private GameUIHelp_12300100 _helpUi;
        private GameUIBank_12300100 _bankUi;
        private UIGameSet _setUi;
        //比倍，玛丽 加载中UI
        private GameUIBetRate_12300100 _betRateUi;
        private GameUIMary_12300100 _maryUi;
        private GameUILoading_12300100 _loadingUi;
        //win line 下标记录
        private readonly byte[] _byWinLine = new byte[9];
        /// <summary>
        /// Five bytes per line, with line i at offsets i*5 to i*5+4. A nonzero byte marks a cell
        /// that belongs to that winning line.
        /// </summary>
        private readonly byte[] _byLineData = new byte[9 * 5];
        /// <summary>
        /// Win per line. GetBetLineAllScore turns it into running totals for the animation.
        /// </summary>
        private readonly int[] _nLineWinScore = new int[9];
        /// <summary>
        /// Handle for the timer that is scheduled after a spin animation, so AllStopCallback can
        /// cancel it and settle the spin at once.
        /// </summary>
        private vp_Timer.Handle _handleCMD_S_PlayGame_Result = new vp_Timer.Handle();

        //游戏管理器单例
        public static GameManager_12300100 Instance
        {
            get
            {
                // Searches the scene only while the cache is empty; later calls reuse the found
                // reference.
                if (myInstance == null)
                    myInstance = FindObjectOfType(typeof(GameManager_12300100)) as GameManager_12300100;
                return myInstance;
            }
        }

        // Use this for initialization
        void Start()
        {
            GameBase_HideGameLoadingScene();//关闭加载进度条界面    
            GameBase_StartListenData();//开始监听服务器发来的数据

            // The cast can yield null. Then InitUI, ResetUI and the loading panel are skipped, but
            // listeners and data are still set up.
            _gameUi = MonoSingleton<BaseGameUIManager>.Instance as GameUIManager_12300100;
            if (_gameUi != null)
            {
                _gameUi.InitUI();
                _gameUi.ResetUI();
                GetUILoading();
            }
            //设置UI事件监听
            SetEventListener();
            // Resets bet, line and money fields to defaults. GAMESTATION_PLAY later replaces them
            // with server values.
            InitGameData();
        }

        private void InitGameData()
        {
            _dataLineCount = 1;
            _dataBetMin = 1;
            _dataBetMax = 1;
            _dataLineMin = 1;
            _dataLineMax = 9;
            _dataWinScore = 0;
            _dataPlayerMoney = 0;
            _dataPlayerBet = 0;
            Array.Clear(_dataCurrGameResult, 0, _dataCurrGameResult.Length);
            _isInitGame = true;
            _isGameAuto = false;
            _isGameAutoQuick = false;
        }

        //设置UI事件监听
        private void SetEventListener()
        {
            // Binds each UI event ID to a handler. Most handlers read the current state from the
            // shared fields; only Auto, BetRate and MoneyRefresh use their sender or argument.
            EventManager.Instance.Set((uint)EGameUIEvent.QuitGame, OnGameQuitCallback);
            EventManager.Instance.Set((uint)EGameUIEvent.Help, OnHelpCallback);
            EventManager.Instance.Set((uint)EGameUIEvent.Setting, OnSettingCallback);
            EventManager.Instance.Set((uint)EGameUIEvent.Bank, OnBankCallback);
            EventManager.Instance.Set((uint)EGameUIEvent.BetLineMinus, OnBetLineMinusCallback);
            EventManager.Instance.Set((uint)EGameUIEvent.BetLineAdd, OnBetLineAddCallback);
            EventManager.Instance.Set((uint)EGameUIEvent.BetScoreMinus, OnBetScoreMinusCallback);
            EventManager.Instance.Set((uint)EGameUIEvent.BetScoreAdd, OnBetScoreAddCallback);
            EventManager.Instance.Set((uint)EGameUIEvent.Rate0_5, OnRate0_5Callback);
            EventManager.Instance.Set((uint)EGameUIEvent.Rate1_0, OnRate1_0Callback);
            EventManager.Instance.Set((uint)EGameUIEvent.Rate2_0, OnRate2_0Callback);
            EventManager.Instance.Set((uint)EGameUIEvent.Start, OnStartCallback);
            EventManager.Instance.Set((uint)EGameUIEvent.Score, OnScoreCallback);
            EventManager.Instance.Set((uint)EGameUIEvent.AllStop, OnAllStopCallback);
            EventManager.Instance.Set((uint)EGameUIEvent.Auto, OnAutoCallback);
            EventManager.Instance.Set((uint)EGameUIEvent.BetRate, OnBetRateCallback);

            EventManager.Instance.Set((uint)EGameUIEvent.SoundDing, OnSoundDingCallback);
            EventManager.Instance.Set((uint)EGameUIEvent.SoundBtn, OnSoundBtnCallback);
            EventManager.Instance.Set((uint)EGameUIEvent.MoneyRefresh, OnMoneyRefreshCallback);
            EventManager.Instance.Set((uint)EGameUIEvent.AutoButtonClose, OnAutoCloseCallback);
        }

        private void OnAutoCloseCallback(object sender, EventArgs e)
        {
            // While either auto mode runs, the auto choice panel is left as it is.
            if (_isGameAuto || _isGameAutoQuick)
            {
                return;
            }
            _gameUi.GameUIShowBtnAuto();
            _gameUi.GameUIHideAutoChoose();
        }

        private void OnGameQuitCallback(object sender, EventArgs e)
        {
            string msg = string.Empty;
            // A GameStatus of zero or below is treated as idle and quits after confirmation only.
            // Otherwise the exit command is sent once the prompt is confirmed.
            if (_gameUi.GameStatus <= 0)//等待状态的 直接退出
            {
                msg = "您确定要直接退出游戏吗？";
                Loading.Instance.ShowBoxMsg(msg, GameBase_QuitGame);
            }
            else
            {

                msg = "正在游戏中，您确定要退出游戏吗？";
                // The exit struct is built before the prompt, with the current user ID, and
                // captured by the confirm action.
                var cmdExitGame = new CMD_C_Exit_Game { nUSerID = MyUserInfo.uiUserID };//构造退出游戏结构体
                Loading.Instance.ShowBoxMsg(msg, () =>
                {
                    SendGameData(cmdExitGame, 180, 158);//参数说明参考GameBase.SendGameData(object objData, int assID, int handleID)
                    GameBase_QuitGame();
                });
            }
        }
        private void OnMoneyRefreshCallback(object sender, EventArgs e)
        {
            // The new amount arrives as the sender object and is parsed from its string form.
            string msgCurr = sender + string.Empty;
            int money = int.Parse(msgCurr);
            // Money only grows here: a smaller refreshed value leaves _dataPlayerMoney and the
            // bank label unchanged, although the bet is still recomputed below.
            if (money > _dataPlayerMoney)
            {
                Debuger.LogTip("money =" + money);
                _dataPlayerMoney = money;
                _gameUi.GameUISetLblBank(msgCurr);
            }
            if (_bankUi != null)
            {
                _bankUi.ShowBankMoneyInfo();
            }
            //画面数据更新
            _dataBetMax = _dataPlayerMoney / _dataLineMax;

            if (_dataBetMax > _dataBetServerMax)
            {
                _dataBetMax = _dataBetServerMax;
            }

            // The bet jumps to the ceiling but never goes below _dataBetMin. If money covers less
            // than one minimum bet per line, the minimum still shows and the money check below
            // disables Start.
            _dataPlayerBet = Mathf.Max(_dataBetMax, _dataBetMin);

            _gameUi.GameUISetLblBetScroe(_dataPlayerBet);
            _gameUi.GameUISetLblBetAll(_dataLineCount * _dataPlayerBet);

            // UpdateGameStatusByMoney also switches both auto modes off, so a money refresh ends
            // any auto run.
            UpdateGameStatusByMoney(_dataPlayerMoney >= _dataLineCount * _dataPlayerBet);
        }
        #region 公共音效按钮回调
        private void OnSoundBtnCallback(object sender, EventArgs e)
        {
            _gameUi.GameUIPlayCommonSound(GameUIManager_12300100.EGameCommonSound.btsounds);
        }

        private void OnSoundDingCallback(object sender, EventArgs e)
        {

            _gameUi.GameUIPlayEffectSound(GameUIManager_12300100.EGameEffectSound.ding);
        }
        #endregion

        private void OnBetRateCallback(object sender, EventArgs e)
        {
            // The click goes through the event system, so the SoundBtn handler decides what plays.
            EventManager.Instance.Excute((uint)EGameUIEvent.SoundBtn, null, null);
            // A gamble choice is sent only when the argument is a BetRateParam; any other argument
            // only plays the click.
            var rateParm = e as BetRateParam;
            if (rateParm != null)
            {
                var data = new CMD_C_Play_Gamble { byPlayerChoose = rateParm.Rate };
                SendGameData(data, 180, 154);
            }
        }

        private void OnAutoCallback(object sender, EventArgs e)
        {
            var autoParm = e as GameAutoParam;
            if (autoParm != null)
            {
                // AutoStatus 0 stops auto, 1 starts normal auto and 2 starts quick auto; other
                // values change nothing. Starting calls GameAuto at once, which acts on whatever
                // _gameEventStatus the last result left.
                switch (autoParm.AutoStatus)
                {
                    case 0:
                        _isGameAutoQuick = false;
                        _isGameAuto = false;
                        _gameUi.GameUIUpdateAutoStatus(false);
                        break;
                    case 1:
                        _isGameAuto = true;
                        _isGameAutoQuick = false;
                        _gameUi.GameUIUpdateAutoStatus(true);
                        GameAuto();
                        break;
                    case 2:
                        _isGameAuto = true;
                        _isGameAutoQuick = true;
                        _gameUi.GameUIUpdateAutoStatus(true);
                        GameAuto();
                        break;
                }
            }
        }

        private void OnAllStopCallback(object sender, EventArgs e)
        {
            // While auto runs, pressing All Stop raises the Auto event with a new GameAutoParam
            // instead of stopping the reels. Start, Score and the bet and rate buttons use the
            // same guard.
            if (_isGameAuto)
            {
                EventManager.Instance.Excute((uint)EGameUIEvent.Auto, this, new GameAutoParam());
            }
            else
            {
                AllStopCallback();
            }
        }

        /// <summary>
        /// Settles the current spin at once. It cancels the pending post-animation timer, has the
        /// UI show the final result, and after the returned time plus half a second takes the same
        /// follow-up as the timer in CMD_S_PLAYGAME_RESULT. The All Stop button reaches it, and
        /// quick auto calls it directly.
        /// </summary>
        private void AllStopCallback()
        {
            // The click is skipped only when auto and quick auto are both on.
            if (!_isGameAuto || !_isGameAutoQuick)
            {
                EventManager.Instance.Excute((uint)EGameUIEvent.SoundBtn);
            }

            // Cancelling first keeps the animation timer from firing a second follow-up after this
            // one.
            _handleCMD_S_PlayGame_Result.Cancel();

            // Tag 1 (a win in the bonus sub-state) leads to the bonus request. Tag 0 leads to the
            // collect step or the next spin.
            var tag = _dataWinScore > 0 && _gameState == EGameState.GAMEBONUS
                          ? 1
                          : 0;//0 关闭界面 1 进入玛丽游戏
            Debuger.Log("_dataWinScore=" + _dataWinScore);
            var time = _gameUi.GameUIGameResult(tag, _dataPlayerMoney, _dataWinScore,
                                                _dataPlayerBet * _dataLineCount, _dataCurrGameResult,
                                                GetBetLineAllScore(_nLineWinScore), GetWinBetLinesInfo(_byWinLine, _byLineData).ToArray());
            time += 0.5f;//结果结束后 停留0.5秒钟的时间
            vp_Timer.In(time, () =>
            {
                if (tag > 0)
                {
                    SendGameData(180, 155);
                }
                else
                {
                    // A win makes collecting the next automatic step; otherwise it is another
                    // spin. GameAuto acts only while auto is on.
                    if (_dataWinScore > 0)
                    {
                        _gameEventStatus = 2;//执行比倍游戏
                    }
                    else
                    {
                        _gameEventStatus = 1;//滚动游戏
                    }
                    GameAuto();
                }
            });
        }
        #region 比倍的回调
        private void OnScoreCallback(object sender, EventArgs e)
        {
            if (_isGameAuto)
            {
                EventManager.Instance.Excute((uint)EGameUIEvent.Auto, this, new GameAutoParam());
            }
            else
            {
                ScoreCallback();
                // After a manual collect, Start is enabled only if money covers the stake; this
                // call also clears auto mode.
                UpdateGameStatusByMoney(_dataPlayerMoney >= _dataLineCount * _dataPlayerBet);
            }
        }

        private void ScoreCallback()
        {
            // All three rate buttons are disabled before the collect request goes out, so no
            // gamble can be chosen while it is pending.
            _gameUi.GameUISetBtnRate0_5Status(false);
            _gameUi.GameUISetBtnRate1_0Status(false);
            _gameUi.GameUISetBtnRate2_0Status(false);
            SendGameData(180, 152);
        }
        #endregion

        private void OnStartCallback(object sender, EventArgs e)
        {
            if (_isGameAuto)
            {
                EventManager.Instance.Excute((uint)EGameUIEvent.Auto, this, new GameAutoParam());
            }
            else
            {
                StartCallback();
            }
        }

        /// <summary>
        /// Requests a spin. The win panel and lines are hidden, and the buttons are set for play.
        /// The stake is then checked against money before anything is sent. GameAuto calls this for
        /// automatic spins too.
        /// </summary>
        private void StartCallback()
        {
            _gameUi.GameUIHideScore();
            UpdateGameUIBtnFuns(_dataPlayerMoney, _dataWinScore, true);//隐藏开始按錮
            _gameUi.GameUIHideLines();
            Debuger.LogTip("_dataPlayerMoney=" + _dataPlayerMoney + " _dataPlayerBet * _dataLineCount=" +
                        _dataPlayerBet * _dataLineCount);
            // Example: money 100 with bet 10 on 9 lines leaves 10, so the spin is sent. Bet 12
            // would leave -8, so the low-money tip shows and auto stops instead.
            int lastMoney = _dataPlayerMoney - _dataPlayerBet * _dataLineCount;//当前剩余金额，和下注的金额
            if (lastMoney >= 0)
            {
                // Even when the stake is covered, money below the minimum bet per line blocks the
                // spin with a note. The text suggests the bank when MyUserInfo.iBank is positive,
                // otherwise a top-up.
                if (_dataPlayerMoney < _dataBetMin)
                {
                    string msSend = "游戏币低于房间游戏币！";
                    var bank = MyUserInfo.iBank;
                    string strBank = string.Empty;
                    if (bank > 0)
                    {
                        strBank = " 请到银行取钱!";
                    }
                    else
                    {
                        strBank = " 请进行充值操作!";
                    }
                    Loading.Instance.ShowNoteMsg(msSend + strBank);
                    return;
                }
                var data = new CMD_C_Player_PlayGame
                {
                    nLineCount = _dataLineCount,
                    nPlayerBet = _dataPlayerBet
                };
                // When CMD_S_PLAYGAME_RESULT arrives, its nPlayerBet and nLineCount replace these
                // local values.
                SendGameData(data, 180, 151);
            }
            else
            {
                var bank = MyUserInfo.iBank;
                Debuger.Log("bank=" + bank);
                string strBank = string.Empty;
                if (bank > 0)
                {
                    strBank = " 您的金币不足,请到银行取钱!";
                }
                else
                {
                    strBank = " 您的金币不足,请进行充值操作!";
                }
                _gameUi.GameUIShowTipMoney(strBank);
                // Running short of money stops both auto modes and resets the auto display.
                _isGameAutoQuick = false;
                _isGameAuto = false;
                _gameUi.GameUIUpdateAutoStatus(false);
            }
        }

        /// <summary>
        /// The three rate buttons differ only in byGambleType: 1 here, 2 for Rate1_0 and 3 for
        /// Rate0_5. Each one hides the gamble panel first; CMD_S_INTO_GAMBLE shows it again.
        /// </summary>
        private void OnRate2_0Callback(object sender, EventArgs e)
        {
            if (_isGameAuto)
            {
                EventManager.Instance.Excute((uint)EGameUIEvent.Auto, this, new GameAutoParam());
                return;
            }
            GetUIBetRate(false);//先关闭比倍对话框
            EventManager.Instance.Excute((uint)EGameUIEvent.SoundBtn);
            var data = new CMD_C_Into_Gamble { byGambleType = 1 };
            SendGameData(data, 180, 153);
        }

        private void OnRate1_0Callback(object sender, EventArgs e)
        {
            if (_isGameAuto)
            {
                EventManager.Instance.Excute((uint)EGameUIEvent.Auto, this, new GameAutoParam());
                return;
            }
            GetUIBetRate(false);//先关闭比倍对话框
            EventManager.Instance.Excute((uint)EGameUIEvent.SoundBtn);
            var data = new CMD_C_Into_Gamble { byGambleType = 2 };
            SendGameData(data, 180, 153);
        }

        private void OnRate0_5Callback(object sender, EventArgs e)
        {
            if (_isGameAuto)
            {
                EventManager.Instance.Excute((uint)EGameUIEvent.Auto, this, new GameAutoParam());
                return;
            }
            GetUIBetRate(false);//先关闭比倍对话框
            EventManager.Instance.Excute((uint)EGameUIEvent.SoundBtn);
            var data = new CMD_C_Into_Gamble { byGambleType = 3 };
            SendGameData(data, 180, 153);
        }

        private void OnBetScoreAddCallback(object sender, EventArgs e)
        {
            if (_isGameAuto)
            {
                EventManager.Instance.Excute((uint)EGameUIEvent.Auto, this, new GameAutoParam());
                return;
            }
            EventManager.Instance.Excute((uint)EGameUIEvent.SoundBtn);

            // Steps the bet up by _dataBetMin and wraps to the minimum past the ceiling. Example:
            // minimum 2, money 90 over 9 lines gives a ceiling of 10; a bet of 10 becomes 12,
            // which is over 10, so it wraps to 2.
            _dataPlayerBet += _dataBetMin;

            // _dataLineMax is the value last set by the line buttons or the scene message, so
            // changing lines also moves this ceiling.
            _dataBetMax = _dataPlayerMoney / _dataLineMax;

            if (_dataBetMax > _dataBetServerMax)
            {
                _dataBetMax = _dataBetServerMax;
            }

            if (_dataPlayerBet > _dataBetMax)
            {
                _dataPlayerBet = _dataBetMin;
            }

            _gameUi.GameUISetLblBetScroe(_dataPlayerBet);
            _gameUi.GameUISetLblBetAll(_dataLineCount * _dataPlayerBet);

            //处理一些公共按钮的显示等状态       
            UpdateGameStatusByMoney(_dataPlayerMoney >= _dataLineCount * _dataPlayerBet);
        }

        private void OnBetScoreMinusCallback(object sender, EventArgs e)
        {
            if (_isGameAuto)
            {
                EventManager.Instance.Excute((uint)EGameUIEvent.Auto, this, new GameAutoParam());
                return;
            }
            EventManager.Instance.Excute((uint)EGameUIEvent.SoundBtn);

            // Steps the bet down and wraps to the ceiling. Example: minimum 2 and ceiling 10; a
            // bet of 2 becomes 0, which is under 2, so it wraps to 10.
            _dataPlayerBet -= _dataBetMin;

            _dataBetMax = _dataPlayerMoney / _dataLineMax;

            if (_dataBetMax > _dataBetServerMax)
            {
                _dataBetMax = _dataBetServerMax;
            }

            if (_dataPlayerBet < _dataBetMin)
            {
                _dataPlayerBet = _dataBetMax;
            }

            _gameUi.GameUISetLblBetScroe(_dataPlayerBet);
            _gameUi.GameUISetLblBetAll(_dataLineCount * _dataPlayerBet);

            //处理一些公共按钮的显示等状态
            UpdateGameStatusByMoney(_dataPlayerMoney >= _dataLineCount * _dataPlayerBet);
        }

        private void OnBetLineAddCallback(object sender, EventArgs e)
        {
            if (_isGameAuto)
            {
                EventManager.Instance.Excute((uint)EGameUIEvent.Auto, this, new GameAutoParam());
                return;
            }
            EventManager.Instance.Excute((uint)EGameUIEvent.SoundBtn);
            _dataLineMin = 1;
            // The line range is capped by what the money covers at the current bet, and never goes
            // above 9. Example: money 40 at bet 10 gives 4, so a count of 4 steps to 5 and wraps
            // to 1.
            _dataLineMax = _dataPlayerMoney / _dataPlayerBet > 9 ? 9 : _dataPlayerMoney / _dataPlayerBet;
            _dataLineCount++;
            if (_dataLineCount > _dataLineMax)
            {
                _dataLineCount = _dataLineMin;
            }
            _gameUi.GameUISetLblBetLine(_dataLineCount);
            _gameUi.GameUISetLblBetAll(_dataLineCount * _dataPlayerBet);

            //处理一些公共按钮的显示等状态
            UpdateGameStatusByMoney(_dataPlayerMoney >= _dataLineCount * _dataPlayerBet);
        }

        private void OnBetLineMinusCallback(object sender, EventArgs e)
        {
            if (_isGameAuto)
            {
                EventManager.Instance.Excute((uint)EGameUIEvent.Auto, this, new GameAutoParam());
                return;
            }
            EventManager.Instance.Excute((uint)EGameUIEvent.SoundBtn);
            _dataLineMin = 1;
            _dataLineMax = _dataPlayerMoney / _dataPlayerBet > 9 ? 9 : _dataPlayerMoney / _dataPlayerBet;
            // Example: money 40 at bet 10 gives a range of 1 to 4, so a count of 1 steps to 0 and
            // wraps to 4.
            _dataLineCount--;
            if (_dataLineCount < _dataLineMin)
            {
                _dataLineCount = _dataLineMax;
            }

            _gameUi.GameUISetLblBetLine(_dataLineCount);
            _gameUi.GameUISetLblBetAll(_dataLineCount * _dataPlayerBet);
            //处理一些公共按钮的显示等状态
            UpdateGameStatusByMoney(_dataPlayerMoney >= _dataLineCount * _dataPlayerBet);
        }

        private void OnBankCallback(object sender, EventArgs e)
        {
            EventManager.Instance.Excute((uint)EGameUIEvent.SoundBtn);
            // Shows the bank panel, creating it on first use. OnMoneyRefreshCallback later
            // refreshes its money display.
            GetUIBank();
        }

        private void OnSettingCallback(object sender, EventArgs e)
        {
            //UI声音处理
            EventManager.Instance.Excute((uint)EGameUIEvent.SoundBtn);
            //打开设置界面
            GetUISet();
        }

        private void OnHelpCallback(object sender, EventArgs e)
        {
            //UI声音处理
            EventManager.Instance.Excute((uint)EGameUIEvent.SoundBtn);
            //打开帮助界面
            GetUIHelp();
        }

        //服务数据的处理接口
        public override void HandleData(NetMessageHead headStruct, byte[] dataMsg)
        {
            // Converts the assistant ID into ASS_GAME_TYPE; values at or past E_MAX are logged and
            // dropped.
            var packType = CommonHelp.GetEnumTypeByIndex<ASS_GAME_TYPE>((int)headStruct.dwAssistantID);
            if (packType >= ASS_GAME_TYPE.E_MAX)
            {
                Debuger.LogError("headStruct.dwAssistantID is Error bState=" + headStruct.dwAssistantID);
                return;
            }
            Debuger.LogTip(headStruct.dwAssistantID + "=message=" + packType);
            // Each case passes the raw bytes on, and each handler checks its own struct length
            // before it parses.
            switch (packType)
            {
                case ASS_GAME_TYPE.SUB_S_GAME_SCENE://刚开始进入游戏场景
                    SetGameStation(dataMsg);
                    break;
                case ASS_GAME_TYPE.CMD_S_PLAYGAME_RESULT://滚动结果返回
                    CMD_S_PLAYGAME_RESULT(dataMsg);
                    break;
                case ASS_GAME_TYPE.CMD_S_GAMESCORE_RESULT://比倍分数返回
                    CMD_S_GAMESCORE_RESULT(dataMsg);
                    break;
                case ASS_GAME_TYPE.CMD_S_INTO_GAMBLE://进入比倍游戏
                    CMD_S_INTO_GAMBLE(dataMsg);
                    break;
                case ASS_GAME_TYPE.CMD_S_GAMBLE_RESULT://比倍结果返回
                    CMD_S_GAMBLE_RESULT(dataMsg);
                    break;
                case ASS_GAME_TYPE.CMD_S_GAMBLE_FINISH://比倍结束返回
                    CMD_S_GAMBLE_FINISH(dataMsg);
                    break;
                case ASS_GAME_TYPE.CMD_S_INTO_BONUS://进入奖池游戏（玛丽游戏）
                    CMD_S_INTO_BONUS(dataMsg);
                    break;
                case ASS_GAME_TYPE.CMD_S_BONUS_RESULT://玛丽游戏滚动结果
                    CMD_S_BONUS_RESULT(dataMsg);
                    break;
                case ASS_GAME_TYPE.CMD_S_BONUS_FINISH://玛丽游戏结束
                    CMD_S_BONUS_FINISH(dataMsg);
                    break;
            }
        }

        /// <summary>
        /// Performs _gameEventStatus only when auto is on. Outside auto mode it does nothing, and
        /// the player triggers the next step by hand.
        /// </summary>
        private void GameAuto()
        {
            Debuger.Log("=GameAuto=_isGameAuto=" + _isGameAuto + "  _gameEventStatus=" + _gameEventStatus);
            if (_isGameAuto)
            {
                switch (_gameEventStatus)
                {
                    case 0://执行啥也不操作
                        _gameUi.GameUIUpdateAutoStatus(_isGameAuto);
                        break;
                    case 1: //执行开始按钮
                        StartCallback();
                        break;
                    case 2://执行比倍操作
                        ScoreCallback();
                        break;
                }
            }
        }

        #region 服务端返回玩法
        #region 玛丽每将一个转动的结果分开显示 进行滚轮
        /// <summary>
        /// Ends the bonus round. The server's money, main-game win, line count and bet per line
        /// replace the local values, labels and buttons are rebuilt, the next step is set from the
        /// win, and the bonus panel is destroyed.
        /// </summary>
        private void CMD_S_BONUS_FINISH(byte[] dataMsg)
        {
            if (IsMatchLength<CMD_S_Bonus_Finish>(dataMsg))
            {
                var cmdSBonusResult = DataParse.BytesToStruct<CMD_S_Bonus_Finish>(dataMsg);
                _dataPlayerMoney = cmdSBonusResult.nPlayerMoney;

                _dataWinScore = cmdSBonusResult.nPlayerMainGameWin;
                _dataLineCount = cmdSBonusResult.nPlayerLineCount;
                _dataPlayerBet = cmdSBonusResult.nPlayerBetPerLine;

                _gameUi.GameUIResetGame();
                UpdateGameUILblInfos(_dataPlayerMoney, _dataWinScore);

                UpdateGameUIBtnFuns(_dataPlayerMoney, _dataWinScore);
                // GameAuto runs here, before the bet labels below are refreshed, so an automatic
                // spin or collect uses the fields just set.
                if (_dataWinScore > 0)
                {
                    _gameUi.GameUIShowTip("比倍", "取分");
                    _gameEventStatus = 2;//执行比倍游戏
                    GameAuto();
                }
                else
                {
                    _gameUi.GameUIShowTip("请按【开始】键", string.Empty);
                    _gameEventStatus = 1;//滚动游戏
                    GameAuto();
                }


                _gameUi.GameUISetLblBetLine(_dataLineCount);
                _gameUi.GameUISetLblBetScroe(_dataPlayerBet);
                _gameUi.GameUISetLblBetAll(_dataLineCount * _dataPlayerBet);

                _gameUi.GameUIHideLines();

                //进行界面关闭等一些处理
                GameUIMary_12300100 uiMary = GetUIMary();
                // GetUIMary also makes the panel active, and destroys the settings, bank and help
                // panels, before it returns.
                if (uiMary != null)
                {
                    DestroyImmediate(uiMary.gameObject);
                }
            }
        }

        /// <summary>
        /// Shows one bonus roll. Then, depending on nRemianCount, it asks for the next roll or for
        /// the end of the round.
        /// </summary>
        private void CMD_S_BONUS_RESULT(byte[] dataMsg)
        {
            if (IsMatchLength<CMD_S_Bonus_Result>(dataMsg))
            {
                var cmdSBonusResult = DataParse.BytesToStruct<CMD_S_Bonus_Result>(dataMsg);
                var uiMary = GetUIMary();
                if (uiMary != null)
                {
                    // The landing symbol is read from the panel at the new position. A value of
                    // 255 or more counts as no valid symbol: it is logged and no roll starts.
                    var dataTemp = uiMary.GetDataByIndex24(cmdSBonusResult.nNewPosition);
                    Debuger.Log("cmdSBonusResult .nOldPosition=" + cmdSBonusResult.nOldPosition + "cmdSBonusResult.nNewPosition=" + cmdSBonusResult.nNewPosition +"  dataTemp" + dataTemp + " nRemianCount=" + cmdSBonusResult.nRemianCount);
                    if (dataTemp < 255)
                    {
                        //播放起扣动物的声音
                        byte soundData = 255;
                        var items = new List<GameUIManager_12300100.ItemData>();
                        // With a positive nFourItemRate, every slot of byFourItemData equal to its
                        // third entry (index 2) is highlighted, index 2 itself included. Example:
                        // {3,5,3,3} highlights indexes 0, 2 and 3.
                        if (cmdSBonusResult.nFourItemRate > 0)
                        {
                            for (int i = 0; i < cmdSBonusResult.byFourItemData.Length; i++)
                            {
                                byte data = cmdSBonusResult.byFourItemData[i];
                                if (data == cmdSBonusResult.byFourItemData[2])
                                {
                                    items.Add(new GameUIManager_12300100.ItemData
                                    {
                                        Index = i,
                                        Data = data
                                    });
                                }
                            }
                            var findItemTemp = items.Find((c) => { return c.Data == dataTemp; });
                            // If the landing symbol is not yet among the highlighted items and
                            // nBonusItemRate is positive, the slots equal to the landing symbol
                            // are added too.
                            if (findItemTemp == null && cmdSBonusResult.nBonusItemRate > 0)
                            {
                                for (int i = 0; i < cmdSBonusResult.byFourItemData.Length; i++)
                                {
                                    byte data = cmdSBonusResult.byFourItemData[i];
                                    if (data == dataTemp)
                                    {
                                        items.Add(new GameUIManager_12300100.ItemData
                                        {
                                            Index = i,
                                            Data = dataTemp
                                        });
                                    }
                                }
                            }
                            // In this branch the sound is the third entry's symbol, even when
                            // slots matching the landing symbol were added.
                            soundData = cmdSBonusResult.byFourItemData[2];
                        }
                        else
                        {
                            // Without the four-item rate, only slots matching the landing symbol
                            // can be highlighted, and a sound is chosen only if at least one
                            // matched.
                            if (cmdSBonusResult.nBonusItemRate > 0)
                            {
                                for (int i = 0; i < cmdSBonusResult.byFourItemData.Length; i++)
                                {
                                    byte data = cmdSBonusResult.byFourItemData[i];
                                    if (data == dataTemp)
                                    {
                                        items.Add(new GameUIManager_12300100.ItemData
                                        {
                                            Index = i,
                                            Data = dataTemp
                                        });
                                    }
                                }
                            }
                            if (items.Count > 0)
                            {
                                soundData = dataTemp;
                            }
                        }
                        // StartRoll returns the roll's duration, which times the request for the
                        // next step below.
                        float timeRoll = uiMary.StartRoll(cmdSBonusResult.nPlayerMoney,
                                                          cmdSBonusResult.nPlayerBonusTotalWin,
                                                          cmdSBonusResult.nPlayerTotalBet,
                                                          cmdSBonusResult.nRemianCount, cmdSBonusResult.byFourItemData,
                                                          cmdSBonusResult.nOldPosition,
                                                          cmdSBonusResult.nNewPosition, items.ToArray());
                        Debuger.Log("timeRoll=" + timeRoll + "  soundData=" + soundData);
                        // A value of 255 means no sound. Otherwise the symbol's sound plays four
                        // seconds after the roll starts, whatever the roll's duration.
                        if (soundData < 255)
                        {
                            vp_Timer.In(4, () =>
                            {
                                _gameUi.PlaySoundIcon(soundData);

                            });
                        }
                        // A roll with nothing highlighted and a duration over 3.1 seconds waits
                        // one more second before the next request. Example: 5 becomes 6, while 3
                        // stays 3.
                        if (items.Count <= 0&&(timeRoll - 3)>0.1f)
                        {
                            timeRoll += 1;
                        }
                        vp_Timer.In(timeRoll, () =>
                        {
                            // A remaining count of zero or less ends the bonus round; otherwise
                            // the next roll is requested.
                            if (cmdSBonusResult.nRemianCount <= 0)
                            {
                                SendGameData(180, 157); //发送玛丽游戏退出
                            }
                            else
                            {
                                SendGameData(180, 156);//发送下一次玛丽游戏数据
                            }
                        });
                    }
                    else
                    {
                        Debuger.LogError("cmdSBonusResult.nNewPosition="+cmdSBonusResult.nNewPosition+"dataTemp"+ dataTemp);
                    }
                }

            }
        }

        #endregion

        /// <summary>
        /// Opens the bonus round. Status 0 pauses auto steps, and the panel blinks off for 0.3
        /// seconds. After 2 seconds the scene effect is destroyed, the panel is reset with the
        /// server's data, the first roll is requested and the main buttons are enabled again.
        /// </summary>
        private void CMD_S_INTO_BONUS(byte[] dataMsg)
        {
            if (IsMatchLength<CMD_S_Into_Bonus>(dataMsg))
            {
                _gameEventStatus = 0;//不执行自动操作
                _gameUi.GameUIHideScore();

                // The effect object is taken now and destroyed inside the 2-second timer, so it
                // lasts for the whole transition.
                GameObject flagGo = _gameUi.GameUIGetEffectSceneFlag();

                var cmdSIntoBonus = DataParse.BytesToStruct<CMD_S_Into_Bonus>(dataMsg);
                Debuger.Log("CMD_S_INTO_BONUS nRemianCount="+cmdSIntoBonus.nRemianCount);
                var uiTemp = GetUIMary();
                if (uiTemp != null)
                {
                    uiTemp.gameObject.SetActiveStatus(false);
                    vp_Timer.In(0.3f, () =>
                    {
                        uiTemp.gameObject.SetActiveStatus(true);
                    });

                    vp_Timer.In(2.0f, () =>
                    {
                        DestroyImmediate(flagGo);

                        uiTemp.ResetUI(cmdSIntoBonus.nPlayerMoney,
                                       cmdSIntoBonus.nPlayerMainGameWin,
                                       cmdSIntoBonus.nPlayerTotalBet,
                                       cmdSIntoBonus.nRemianCount, cmdSIntoBonus.byPositionItem,
                                       cmdSIntoBonus.nItemMultiply,
                                       cmdSIntoBonus.nSameIconMultiply);

                        SendGameData(180, 156);

                        _gameUi.GameUIEnableBtnStart(true);
                        _gameUi.GameUIEnableBtnScore(true);
                        _gameUi.GameUIEnableBtnRate(true);
                    });
                }
            }
        }
        #region 双倍比大消息
        /// <summary>
        /// Ends the gamble round. Money, line count and bet come from the server, the win is reset
        /// to zero, and labels, bet buttons and Start are rebuilt before the gamble panel is
        /// destroyed.
        /// </summary>
        private void CMD_S_GAMBLE_FINISH(byte[] dataMsg)
        {
            if (IsMatchLength<CMD_S_Gamble_Finish>(dataMsg))
            {
                var cmdSGambleFinish = DataParse.BytesToStruct<CMD_S_Gamble_Finish>(dataMsg);

                _dataPlayerMoney = cmdSGambleFinish.nPlayerMoney;
                _dataLineCount = cmdSGambleFinish.nPlayerLineCount;
                _dataPlayerBet = cmdSGambleFinish.nPlayerBetPerLine;

                _dataWinScore = 0;
                _gameUi.GameUIResetGame();
                UpdateGameUILblInfos(_dataPlayerMoney, _dataWinScore);

                UpdateGameUIBtnFuns(_dataPlayerMoney, _dataWinScore);


                if (_dataWinScore > 0)
                {
                    _gameUi.GameUIShowTip("比倍", "取分");
                    _gameEventStatus = 2;//执行比倍游戏
                }
                else
                {
                    _gameUi.GameUIShowTip("请按【开始】键", string.Empty);
                    _gameEventStatus = 1;//滚动游戏
                }


                _gameUi.GameUISetLblBetLine(_dataLineCount);
                _gameUi.GameUISetLblBetScroe(_dataPlayerBet);
                _gameUi.GameUISetLblBetAll(_dataLineCount * _dataPlayerBet);

                // Lines from the spin before the gamble are hidden along with the panel.
                _gameUi.GameUIHideLines();
                var uiTemp = GetUIBetRate();
                if (uiTemp != null)
                {
                    DestroyImmediate(uiTemp.gameObject);
                }
            }
        }

        /// <summary>
        /// Builds three display values: the two dice points, and an outcome flag that is 0 when
        /// byResultType equals the player's choice and 1 otherwise. The point sum picks the spoken
        /// sound; after 1.5 seconds the outcome sound plays and the history flags update. Example:
        /// points 3 and 4 give "7".
        /// </summary>
        private void CMD_S_GAMBLE_RESULT(byte[] dataMsg)
        {
            if (IsMatchLength<CMD_S_Gamble_Result>(dataMsg))
            {
                var cmdSGambleResult = DataParse.BytesToStruct<CMD_S_Gamble_Result>(dataMsg);
                var uiTemp = GetUIBetRate();
                if (uiTemp != null)
                {
                    var itemData = new byte[3];
                    itemData[0] = (byte)cmdSGambleResult.nPoint1;
                    itemData[1] = (byte)cmdSGambleResult.nPoint2;
                    itemData[2] = cmdSGambleResult.byResultType == cmdSGambleResult.byPlayerChooseType ? (byte)0 : (byte)1;//接收到的骰子结果

                    uiTemp.ShowSaiZi(cmdSGambleResult.nPlayerBet, itemData);
                    // Background music stops, so the dice and outcome sounds play alone until
                    // gamble music is started again.
                    _gameUi.GameUIStopBackgroundSound();
                    _gameUi.GameUIPlayEffectSound(GameUIManager_12300100.EGameEffectSound._dian, string.Format("{0}", (itemData[0] + itemData[1])));
                    vp_Timer.In(1.5f, () =>//延迟 1.5秒 显示结果 
                        {
                            if (itemData[2] == 1)
                            {
                                _gameUi.GameUIPlayEffectSound(GameUIManager_12300100.EGameEffectSound.shu);
                            }
                            else
                            {
                                _gameUi.GameUIPlayEffectSound(GameUIManager_12300100.EGameEffectSound.ying);
                            }
                            uiTemp.UpdateFlags(cmdSGambleResult.byHistory);
                        });

                }
            }
        }

        /// <summary>
        /// Enters the gamble round the same way as the bonus round. Status 0 pauses auto and the
        /// panel blinks off for 0.3 seconds. After 2 seconds the effect is destroyed and the panel
        /// is reset with the stake, the history and OnBetRateReturnCallback; 0.2 seconds later the
        /// ready animation and gamble music start.
        /// </summary>
        private void CMD_S_INTO_GAMBLE(byte[] dataMsg)
        {
            if (IsMatchLength<CMD_S_Into_Gamble>(dataMsg))
            {
                _gameEventStatus = 0;//不执行自动操作
                _gameUi.GameUIHideScore();
                GameObject flagGo = _gameUi.GameUIGetEffectSceneFlag();
                var cmdSIntoGamble = DataParse.BytesToStruct<CMD_S_Into_Gamble>(dataMsg);
                var uiTemp = GetUIBetRate();
                if (uiTemp != null)
                {
                    uiTemp.gameObject.SetActiveStatus(false);
                    vp_Timer.In(0.3f, () =>
                    {
                        uiTemp.gameObject.SetActiveStatus(true);
                    });

                    vp_Timer.In(2.0f, () =>
                    {
                        DestroyImmediate(flagGo);

                        uiTemp.ResetUI(cmdSIntoGamble.nPlayerBet, cmdSIntoGamble.byHistory, (OnBetRateReturnCallback));
                        vp_Timer.In(0.2f, () =>
                        {
                            uiTemp.PlayAnimReady();
                            _gameUi.GameUIPlayBackgroundSound(GameUIManager_12300100.EGameBackgroundSound._bibeibgsound);
                        });
                    });
                }
            }
        }

        /// <summary>
        /// Given to the gamble panel as its return action. It sends CMD_C_Play_Gamble with choice 5
        /// on the same handle that OnBetRateCallback uses.
        /// </summary>
        private void OnBetRateReturnCallback()
        {
            var cmdCPlayGamble = new CMD_C_Play_Gamble
            {
                byPlayerChoose = 5
            };
            SendGameData(cmdCPlayGamble, 180, 154);
        }
        #endregion
        #region 比大小的分数变化
        /// <summary>
        /// Handles the collected win. Bet limits are refreshed from the server, and a positive
        /// nGameScore adds a one-second roll of the bank and win labels before the new money is
        /// stored.
        /// </summary>
        private void CMD_S_GAMESCORE_RESULT(byte[] dataMsg)
        {
            if (IsMatchLength<CMD_S_GameScore_Result>(dataMsg))
            {
                var cmdSGameScoreResult = DataParse.BytesToStruct<CMD_S_GameScore_Result>(dataMsg);

                _dataBetMin = cmdSGameScoreResult.nBetLimitMin;
                _dataBetMax = cmdSGameScoreResult.nBetLimitMax;
                _gameUi.GameUIHideScore();

                float timeDelay = 0;
                Debuger.Log("cmdSGameScoreResult.nProfit=" + cmdSGameScoreResult.nProfit);
                if (cmdSGameScoreResult.nGameScore > 0)
                {
                    timeDelay = 1f;//进行延迟1秒中的处理
                    _gameUi.GameUIPlayCommonSound(GameUIManager_12300100.EGameCommonSound.defen);
                    // The roll starts from the old _dataPlayerMoney, which is why the field is
                    // overwritten only inside the timer below.
                    _gameUi.GameUISetLblBankRoll(_dataPlayerMoney, cmdSGameScoreResult.nPlayerMoney);
                    _gameUi.GameUISetLblWinRoll(cmdSGameScoreResult.nGameScore, 0);
                }
                // With no score the delay is 0, so the money update and the UI reset run on the
                // next timer tick.
                vp_Timer.In(timeDelay, () =>
                {
                    _dataPlayerMoney = cmdSGameScoreResult.nPlayerMoney;
                    _gameUi.GameUISetLblBank(_dataPlayerMoney);
                    _gameUi.GameUISetLblBetLine(_dataLineCount);
                    _gameUi.GameUISetLblBetScroe(_dataPlayerBet);
                    _gameUi.GameUISetLblBetAll(_dataLineCount * _dataPlayerBet);

                    _dataWinScore = 0;
                    _gameUi.GameUISetLblWin(_dataWinScore);
                    _gameUi.GameUIResetGame();
                });


                // One second after the money is stored, the next step is set to a spin and
                // GameAuto runs, so auto play moves on to a new spin after each collect.
                vp_Timer.In(timeDelay + 1, () =>
                {
                    _gameEventStatus = 1;
                    GameAuto();
                    _gameUi.GameUIEnableBtnScore();
                });
            }
        }
        #endregion

        /// <summary>
        /// Handles a spin result. Per-line data and the reel grid are copied into fields. Then
        /// quick auto settles the spin at once; in other modes the reel animation runs and a
        /// cancellable timer takes the follow-up step.
        /// </summary>
        private void CMD_S_PLAYGAME_RESULT(byte[] dataMsg)
        {
            if (IsMatchLength<CMD_S_PlayGame_Result>(dataMsg))
            {
                // Spin music is skipped only when auto and quick auto are both on.
                if (!_isGameAuto || !_isGameAutoQuick)
                {
                    _gameUi.GameUIPlayBackgroundSound(GameUIManager_12300100.EGameBackgroundSound.start);
                }
                _gameUi.GameUIEnableBtnAllStop();//开启全停按钮

                var cmdSPlayGameResult = DataParse.BytesToStruct<CMD_S_PlayGame_Result>(dataMsg);

                _dataWinScore = cmdSPlayGameResult.nTotalWinScore;
                _dataPlayerMoney = cmdSPlayGameResult.nPlayerMoney;
                _dataPlayerBet = cmdSPlayGameResult.nPlayerBet;
                _dataLineCount = cmdSPlayGameResult.nLineCount;

                Debuger.Log("_dataPlayerMoney=" + _dataPlayerMoney + " nPlayerBet=" + _dataPlayerBet + "_dataLineCount=" +
                            _dataLineCount);

                // The copies take exactly the local lengths (9, 45 and 9 elements) from the struct
                // arrays and replace every value from the last spin.
                Array.Clear(_byWinLine, 0, _byWinLine.Length);
                Array.Copy(cmdSPlayGameResult.byWinLine, _byWinLine, _byWinLine.Length);


                Array.Clear(_byLineData, 0, _byLineData.Length);
                Array.Copy(cmdSPlayGameResult.byLineData, _byLineData, _byLineData.Length);

                Array.Clear(_nLineWinScore, 0, _nLineWinScore.Length);
                Array.Copy(cmdSPlayGameResult.nLineWinScore, _nLineWinScore, _nLineWinScore.Length);


                // Rewrites _dataCurrGameResult into UI order before either animation path reads
                // it.
                TranslateSResultToCResult(cmdSPlayGameResult.byGameResult);

                _gameState = cmdSPlayGameResult.byGameSubStatus.GetEnumTypeByIndex<EGameState>();

                //客户端主动控制游戏中数据的变化逻辑
                var lastMoney = _dataPlayerMoney - cmdSPlayGameResult.nPlayerBet * cmdSPlayGameResult.nLineCount; //当前剩余的钱

                if (_dataWinScore > 0)
                {
                    _dataPlayerMoney = lastMoney;
                }
                _gameUi.GameUISetLblBank(_dataPlayerMoney);


                // Quick auto skips the reel animation and settles straight through
                // AllStopCallback, with All Stop disabled.
                if (_isGameAuto && _isGameAutoQuick)
                {
                    _gameUi.GameUIEnableBtnAllStop(false); //快速游戏需要禁用停止按钮
                    AllStopCallback();

                }
                else
                {
                    _gameUi.GameUIEnableBtnAllStop();//开启全停按钮
                    var tag = _dataWinScore > 0 && _gameState == EGameState.GAMEBONUS
                                  ? 1
                                  : 0;//0 关闭界面 1 进入玛丽游戏
                    float time = _gameUi.GameUIGamePlay(tag, _dataPlayerMoney, _dataWinScore,
                                                        _dataPlayerBet * _dataLineCount, _dataCurrGameResult,
                                                        GetBetLineAllScore(_nLineWinScore), GetWinBetLinesInfo(_byWinLine, _byLineData).ToArray());
                    Debuger.LogTip("CMD_S_PLAYGAME_RESULT  time=" + time);
                    // Start, Score and the rate buttons stay disabled while the reels turn; the
                    // timer below enables them again.
                    _gameUi.GameUIEnableBtnStart(false);
                    _gameUi.GameUIEnableBtnScore(false);
                    _gameUi.GameUIEnableBtnRate(false);
                    // A time of zero or less schedules nothing, so this path takes no follow-up
                    // step.
                    if (time > 0)
                    {
                        // The handle lets AllStopCallback cancel this timer. When it fires, a
                        // bonus win hides the bonus panel and requests the bonus round; otherwise
                        // the next auto step is set and Start, Score and the rate buttons are
                        // enabled again.
                        vp_Timer.In(time, () =>
                            {
                                if (tag > 0)
                                {
                                    GetUIMary(false);
                                    SendGameData(180, 155); //通讯进入玛丽游戏
                                }
                                else
                                {
                                    if (_dataWinScore > 0)
                                    {
                                        _gameEventStatus = 2;//执行比倍游戏
                                    }
                                    else
                                    {
                                        _gameEventStatus = 1;//滚动游戏
                                    }
                                    GameAuto();
                                    _gameUi.GameUIEnableBtnStart();
                                    _gameUi.GameUIEnableBtnScore();
                                    _gameUi.GameUIEnableBtnRate();
                                }
                            }, _handleCMD_S_PlayGame_Result);
                    }
                }
            }
        }
        //获取获得奖励的线
        private BetterList<BetLine> GetWinBetLinesInfo(byte[] byWinLine, byte[] byLineData)
        {
            // Returns one BetLine per line whose flag is at least 1, in line order; unflagged
            // lines are left out.
            var lines = new BetterList<BetLine>();
            for (int i = 0; i < byWinLine.Length; i++)
            {
                var status = byWinLine[i];
                if (status >= 1)
                {
                    var line = new BetLine()
                    {
                        LineIndex = (byte)i
                    };
                    var start = (byte)(i * 5);
                    var end = (byte)((i + 1) * 5 - 1);
                    if (end < byLineData.Length)
                    {
                        byte index = 0;
                        line.ResultIndexs = new byte[5];
                        // items holds the UI item index for each of the line's five cells. Marked
                        // cells copy that index, and unmarked cells get
                        // GameUIManager_12300100.ItemCount.
                        var items = _gameUi.GameUIGetItemData(line.LineIndex, new byte[] { 9, 9, 9, 9, 9 });


                        for (byte d = start; d <= end; d++)
                        {
                            var data = byLineData[d];
                            if (data >= 1)
                            {
                                line.ResultIndexs[index] = (byte)items[index].Index;
                            }
                            else
                            {

                                line.ResultIndexs[index] = GameUIManager_12300100.ItemCount;
                            }
                            index++;
                        }

                    }
                    lines.Add(line);
                }
            }
            return lines;
        }
        #endregion
        #region 服务端恢复游戏场景

        /// <summary>
        /// 设置服务器游戏场景
        /// </summary>
        /// <param name="dataMsg"></param>
        private void SetGameStation(byte[] dataMsg)
        {
            // The first byte of every scene message selects the station; values at or past
            // GAMESTATIONMAX are logged and dropped.
            var btByGameStation = dataMsg[0];
            var state = CommonHelp.GetEnumTypeByIndex<GameState>((int)btByGameStation);

            if (state >= GameState.GAMESTATIONMAX)
            {
                Debuger.LogError("bState is Error bState=" + btByGameStation);
                return;
            }
            Debuger.LogTip(btByGameStation + "=SetGameStation=" + state);
            // Before dispatch, the main buttons are enabled and auto is cancelled through the UI,
            // so a restored scene starts in manual mode.
            _gameUi.GameUIEnableBtnStart();
            _gameUi.GameUIEnableBtnScore();
            _gameUi.GameUIEnableBtnRate();
            _gameUi.OnBtnAutoCancelCallback();//取消游戏自动活动
            switch (state)
            {
                case GameState.GAMESTATION_PLAY:
                    GAMESTATION_PLAY(dataMsg);
                    break;
                case GameState.GAMESTATION_BONUS:
                    GAMESTATION_BONUS(dataMsg);
                    break;
                case GameState.GAMESTATION_GAMBLE:
                    GAMESTATION_GAMBLE(dataMsg);
                    break;
            }
        }
        /// <summary>
        /// Restores an open gamble round with the stored gamble score and history. After 0.2
        /// seconds the ready animation and gamble music start.
        /// </summary>
        private void GAMESTATION_GAMBLE(byte[] dataMsg)
        {
            if (IsMatchLength<GameStation_Gamble>(dataMsg))
            {
                _gameUi.GameUIHideScore();
                var gameStation = DataParse.BytesToStruct<GameStation_Gamble>(dataMsg);
                var uiTemp = GetUIBetRate();
                if (uiTemp != null)
                {
                    uiTemp.ResetUI(gameStation.nPlayerGambleScore, gameStation.byHistory, OnBetRateReturnCallback);
                    vp_Timer.In(0.2f, () =>
                    {
                        uiTemp.PlayAnimReady();
                        _gameUi.GameUIPlayBackgroundSound(GameUIManager_12300100.EGameBackgroundSound._bibeibgsound);
                    });
                }
            }
        }

        /// <summary>
        /// Restores an open bonus round from the stored money, win, stake and layout, then asks for
        /// its next roll.
        /// </summary>
        private void GAMESTATION_BONUS(byte[] dataMsg)
        {
            if (IsMatchLength<GameStation_Bonus>(dataMsg))
            {
                _gameUi.GameUIHideScore();
                var gameStation = DataParse.BytesToStruct<GameStation_Bonus>(dataMsg);
                var uiMary = GetUIMary();
                if (uiMary != null)
                {
                    uiMary.ResetUI(gameStation.nPlayerMoney, gameStation.nPlayerBonusWin, gameStation.nPlayerTotalBet,
                                    gameStation.nRemianCount, gameStation.byPositionItem, gameStation.nItemMultiply,
                                   gameStation.nSameIconMultiply);
                    SendGameData(180, 156);//通讯进入玛丽游戏
                }
            }
        }

        /// <summary>
        /// Restores the main game. Money, line count, win and reels come from the server, and the
        /// bet limits and starting bet are derived from them.
        /// </summary>
        private void GAMESTATION_PLAY(byte[] dataMsg)
        {
            if (IsMatchLength<GameStation_Play>(dataMsg))
            {
                var gameStation = DataParse.BytesToStruct<GameStation_Play>(dataMsg);
                _gameState = gameStation.bySubGameStation.GetEnumTypeByIndex<EGameState>();

                _dataLineCount = gameStation.nBetLineCount;
                _dataPlayerMoney = gameStation.nPlayerMoney;
                _dataWinScore = gameStation.nWinScore;

                TranslateSResultToCResult(gameStation.byGameResult);

                _dataLineMin = 1;
                // The bet per line falls into one of three bands. Example: 9 lines, minimum 1,
                // limit 50 and money 100 give a ceiling of min(11, 50) = 11 and a band of 9 to 99;
                // 100 is above the band, so the bet is 11. With money 5, below 9, the bet is the
                // minimum 1.
                _dataLineMax = Mathf.Min(9, _dataLineCount);
                _dataBetMin = Mathf.Max(1, gameStation.nBetMinLimit);
                _dataBetMax = Mathf.Min(_dataPlayerMoney / _dataLineMax, gameStation.nBetMaxLimit);
                _dataBetServerMax = gameStation.nBetMaxLimit;


                var lineMinBet = _dataLineMax * _dataBetMin;
                var lineMaxBet = _dataLineMax * _dataBetMax;

                if (_dataPlayerMoney < lineMinBet)
                {
                    _dataPlayerBet = _dataBetMin; // 分数不足时设置为最小
                }
                else if ((_dataPlayerMoney >= lineMinBet) && (_dataPlayerMoney <= lineMaxBet))
                {
                    _dataPlayerBet = _dataPlayerMoney / _dataLineMax; // 能整除线数时设置为  最大线数能接受的个数 或者  分数
                }
                else
                {
                    _dataPlayerBet = _dataBetMax;
                }

                // The labels show _dataLineMax, which is the server line count capped at 9.
                _gameUi.GameUISetLblBetLine(_dataLineMax); //上传至服务器的线数                
                _gameUi.GameUISetLblBetScroe(_dataPlayerBet);
                _gameUi.GameUISetLblBetAll(_dataLineMax * _dataPlayerBet);

                _gameUi.SetAllResult(false, _dataCurrGameResult);

                _gameUi.GameUISetLblBank(_dataPlayerMoney);
                _gameUi.GameUISetLblWin(_dataWinScore);
                _gameUi.GameUIResetGame();
                // The next step follows the stored win: collect when it is positive, otherwise
                // spin.
                if (gameStation.nWinScore > 0)
                {
                    _gameEventStatus = 2;//执行比倍游戏
                }
                else
                {
                    _gameEventStatus = 1;//滚动游戏
                }
                Debuger.LogTip("=========GAME_STATE_PLAY=" + _gameState);
                // Enables Start only when the money covers the line count times the chosen bet;
                // this call also clears auto mode.
                UpdateGameStatusByMoney(_dataPlayerMoney >= _dataLineCount * _dataPlayerBet); //处理一些公共按钮的显示等状态
                switch (_gameState)
                {
                    case EGameState.GAMEPLAY://进行游戏准备工作
                        if (_isInitGame)
                        {
                            _gameUi.GameUIGameInit();
                        }
                        break;
                    // In the bonus sub-state the bet buttons are set from the stored win, and the
                    // bonus round is requested after one second.
                    case EGameState.GAMEBONUS://进行玛丽游戏
                        UpdateGameUIBtnFuns(_dataPlayerMoney, _dataWinScore, false);
                        vp_Timer.In(1, () =>
                            {
                                SendGameData(180, 155);//通讯进入玛丽游戏
                            });
                        break;
                    case EGameState.GAMEGAMBLE://双倍或则比大游戏
                        // In the gamble sub-state the labels and buttons show the pending win, so
                        // the player can gamble or collect it.
                        UpdateGameUILblInfos(_dataPlayerMoney, _dataWinScore);

                        UpdateGameUIBtnFuns(_dataPlayerMoney, _dataWinScore, false);
                        break;
                }
                // Cleared after the first play scene, so later restores skip GameUIGameInit.
                _isInitGame = false;
            }
        }
        #endregion
        #region 界面对象创建删除处理
        /// <summary>
        /// Creates the help panel through the UI manager on first call and caches it; every call
        /// then shows or hides it by isShow. GetUIBank, GetUISet, GetUIBetRate and GetUIMary follow
        /// the same pattern.
        /// </summary>
        private GameUIHelp_12300100 GetUIHelp(bool isShow = true)
        {
            if (_helpUi == null)
            {
                var uiGo = _gameUi.GameUIGetGameHelp();
                if (uiGo != null)
                {
                    _helpUi = uiGo.GetComponent<GameUIHelp_12300100>();
                }
            }
            if (_helpUi != null)
            {
                _helpUi.gameObject.SetActiveStatus(isShow);
            }
            return _helpUi;
        }
        /// <summary>
        /// Destroys the panel. The cached field then compares equal to null under Unity's object
        /// equality, so the next GetUIHelp creates a new one. The bank and settings Remove methods
        /// work the same way.
        /// </summary>
        private void RemoveUIHelp()
        {
            if (_helpUi != null)
            {
                DestroyImmediate(_helpUi.gameObject);
            }
        }
        private GameUIBank_12300100 GetUIBank(bool isShow = true)
        {
            if (_bankUi == null)
            {
                GameObject uiGo = _gameUi.GameUIGetGameBank();
                if (uiGo != null)
                {
                    _bankUi = uiGo.GetComponent<GameUIBank_12300100>();
                }
            }
            if (_bankUi != null)
            {
                _bankUi.gameObject.SetActiveStatus(isShow);
            }
            return _bankUi;
        }

        private void RemoveUIBank()
        {
            if (_bankUi != null)
            {
                DestroyImmediate(_bankUi.gameObject);
            }
        }
        private UIGameSet GetUISet(bool isShow = true)
        {
            if (_setUi == null)
            {
                GameObject uiGo = _gameUi.GameUIGetGameSet();
                if (uiGo != null)
                {
                    _setUi = uiGo.GetComponent<UIGameSet>();
                }
            }
            if (_setUi != null)
            {
                _setUi.gameObject.SetActiveStatus(isShow);
            }
            return _setUi;
        }

        private void RemoveUISet()
        {
            if (_setUi != null)
            {
                DestroyImmediate(_setUi.gameObject);
            }
        }
        private GameUIBetRate_12300100 GetUIBetRate(bool isShow = true)
        {
            if (_betRateUi == null)
            {
                GameObject uiGo = _gameUi.GameUIGetGameDaxiao();
                if (uiGo != null)
                {
                    _betRateUi = uiGo.GetComponent<GameUIBetRate_12300100>();
                }
            }
            if (_betRateUi != null)
            {
                _betRateUi.gameObject.SetActiveStatus(isShow);
            }
            return _betRateUi;
        }

        /// <summary>
        /// Every call first destroys the settings, bank and help panels, including calls from the
        /// bonus result and finish handlers.
        /// </summary>
        private GameUIMary_12300100 GetUIMary(bool isShow = true)
        {
            RemoveUISet();
            RemoveUIBank();
            RemoveUIHelp();
            if (_maryUi == null)
            {
                GameObject uiGo = _gameUi.GameUIGetGameMary();
                if (uiGo != null)
                {
                    _maryUi = uiGo.GetComponent<GameUIMary_12300100>();
                }
            }
            if (_maryUi != null)
            {
                _maryUi.gameObject.SetActiveStatus(isShow);
            }
            return _maryUi;
        }
        /// <summary>
        /// Each call starts the loading animation again, with OnLoadingFinishCallback, which
        /// destroys the panel when the animation is done.
        /// </summary>
        private GameUILoading_12300100 GetUILoading(bool isShow = true)
        {
            if (_loadingUi == null)
            {
                GameObject uiGo = _gameUi.GameUIGetGameLoading();
                if (uiGo != null)
                {
                    _loadingUi = uiGo.GetComponent<GameUILoading_12300100>();
                }
            }
            if (_loadingUi != null)
            {
                _loadingUi.gameObject.SetActiveStatus(isShow);
                _loadingUi.PlayLoading(OnLoadingFinishCallback, 1f, 100);
            }
            return _loadingUi;
        }

        private void OnLoadingFinishCallback()
        {
            if (_loadingUi != null)
            {
                DestroyImmediate(_loadingUi.gameObject);
            }
        }
        #endregion
        #region 刷新UI界面处理
        /// <summary>
        /// Writes the bank and win labels; the win panel shows only for a positive win.
        /// </summary>
        private void UpdateGameUILblInfos(int money, int winScore)
        {
            _gameUi.GameUISetLblBank(money);
            _gameUi.GameUISetLblWin(winScore);
            if (winScore > 0)
            {
                _gameUi.GameUIShowScore(winScore);
            }
            else
            {
                _gameUi.GameUIHideScore();
            }
        }
        /// <summary>
        /// A positive win locks the four bet buttons, hides Start and shows Score. Each rate button
        /// is enabled only if money covers the win times its rate; for example, win 100 and money
        /// 150 enable 0.5 and 1.0 but not 2.0. isGamePlaying decides only the All Stop button.
        /// </summary>
        private void UpdateGameUIBtnFuns(int money, int winScore, bool isGamePlaying = false)
        {
            //设置一些按钮的状态是否可按    
            if (winScore > 0)
            {
                _gameUi.GameUISetBetLineMinusStatus(false);
                _gameUi.GameUISetBetLineAddStatus(false);
                _gameUi.GameUISetBetScoreMinusStatus(false);
                _gameUi.GameUISetBetScoreAddStatus(false);
            }
            else
            {
                _gameUi.GameUISetBetLineMinusStatus();
                _gameUi.GameUISetBetLineAddStatus();
                _gameUi.GameUISetBetScoreMinusStatus();
                _gameUi.GameUISetBetScoreAddStatus();
            }
            if (winScore > 0 && money >= winScore * 0.5f)
            {
                _gameUi.GameUISetBtnRate0_5Status();
            }
            else
            {
                _gameUi.GameUISetBtnRate0_5Status(false);
            }

            if (winScore > 0 && money >= winScore * 1f)
            {
                _gameUi.GameUISetBtnRate1_0Status();
            }
            else
            {
                _gameUi.GameUISetBtnRate1_0Status(false);
            }

            if (winScore > 0 && money >= winScore * 2f)
            {
                _gameUi.GameUISetBtnRate2_0Status();
            }
            else
            {
                _gameUi.GameUISetBtnRate2_0Status(false);
            }
            if (winScore > 0)
            {
                _gameUi.GameUIHideBtnStart();
            }
            else
            {
                _gameUi.GameUIShowBtnStart();
            }

            if (isGamePlaying)
            {
                _gameUi.GameUIShowBtnAllStop();
            }
            else
            {
                _gameUi.GameUIHideBtnAllStop();
            }
            if (winScore > 0)
            {
                _gameUi.GameUIShowBtnScore();
            }
            else
            {
                _gameUi.GameUIHideBtnScore();
            }
        }
        #endregion
        #region 游戏数据处理
        /// <summary>
        /// Compares the marshalled size of T with the message length. On any mismatch it logs, and
        /// the caller drops the message without parsing it.
        /// </summary>
        private bool IsMatchLength<T>(byte[] dataMsg)
        {
            var localLength = DataParse.GetStructLength<T>();
            var serverLength = dataMsg.Length;
            if (localLength != serverLength)
            {
                Debuger.LogError("len not match! clent=" + localLength + " server=" + serverLength);
                return false;
            }
            return true;
        }
      

        /// <summary>
        /// Reorders the 15 server reel bytes from three rows of five into five groups of three:
        /// output k*3 + r takes input r*5 + k, for column k and row r. Example: outputs 3, 4 and 5
        /// take inputs 1, 6 and 11. Zero bytes become 1, and input of any other length leaves every
        /// entry 0.
        /// </summary>
        private void TranslateSResultToCResult(byte[] serverResult)
        {
            Array.Clear(_dataCurrGameResult, 0, _dataCurrGameResult.Length);

            if (serverResult.Length == _dataCurrGameResult.Length)
            {
                _dataCurrGameResult[0] = serverResult[0] <= 0 ? (byte)1 : serverResult[0];
                _dataCurrGameResult[1] = serverResult[5] <= 0 ? (byte)1 : serverResult[5];
                _dataCurrGameResult[2] = serverResult[10] <= 0 ? (byte)1 : serverResult[10];
                _dataCurrGameResult[3] = serverResult[1] <= 0 ? (byte)1 : serverResult[1];
                _dataCurrGameResult[4] = serverResult[6] <= 0 ? (byte)1 : serverResult[6];
                _dataCurrGameResult[5] = serverResult[11] <= 0 ? (byte)1 : serverResult[11];
                _dataCurrGameResult[6] = serverResult[2] <= 0 ? (byte)1 : serverResult[2];
                _dataCurrGameResult[7] = serverResult[7] <= 0 ? (byte)1 : serverResult[7];
                _dataCurrGameResult[8] = serverResult[12] <= 0 ? (byte)1 : serverResult[12];
                _dataCurrGameResult[9] = serverResult[3] <= 0 ? (byte)1 : serverResult[3];
                _dataCurrGameResult[10] = serverResult[8] <= 0 ? (byte)1 : serverResult[8];
                _dataCurrGameResult[11] = serverResult[13] <= 0 ? (byte)1 : serverResult[13];
                _dataCurrGameResult[12] = serverResult[4] <= 0 ? (byte)1 : serverResult[4];
                _dataCurrGameResult[13] = serverResult[9] <= 0 ? (byte)1 : serverResult[9];
                _dataCurrGameResult[14] = serverResult[14] <= 0 ? (byte)1 : serverResult[14];
            }
        }
        /// <summary>
        /// For each winning line, adds the sum of all line wins up to and including that line,
        /// giving running totals. Example: wins {0, 5, 0, 3} give {5, 8}.
        /// </summary>
        private BetterList<int> GetBetLineAllScore(int[] lineWinScore)
        {
            var totalScore = new BetterList<int>();
            for (int i = 0; i < lineWinScore.Length; i++)
            {
                int score = lineWinScore[i];
                if (score > 0)
                {
                    int totalScoreTemp = 0;
                    for (int j = i; j >= 0; j--)
                    {
                        int score1 = lineWinScore[j];
                        totalScoreTemp += score1;
                    }
                    totalScore.Add(totalScoreTemp);
                }
            }
            return totalScore;
        }
        /// <summary>
        /// Enables Start only when the stake is covered, and also always switches both auto flags
        /// off and updates the auto display. It runs after every bet or line change, every money
        /// refresh, every manual collect and every play scene restore.
        /// </summary>
        private void UpdateGameStatusByMoney(bool isEnough)
        {
            _isGameAutoQuick = false;
            _isGameAuto = false;
            _gameUi.GameUIUpdateAutoStatus(false);
            //开始按钮设置状态
            if (isEnough)
            {
                _gameUi.GameUIEnableBtnStart(true);
            }
            else
            {
                _gameUi.GameUIEnableBtnStart(false);
            }
        }
        #endregion
        #region GameBase 数据的接口
        //玩家数据刷新
        public override void Action_RefleshUserInfo(SUserBaseInfo userInfo)
        {
            Debuger.Log("刷新玩家身上的金币等信息！");
            // Copies six fields of the server's user info into MyUserInfo. StartCallback reads
            // iBank from here to choose its low-money text.
            MyUserInfo.iExperience = userInfo.iExperience;
            MyUserInfo.iMoney = userInfo.iMoney;
            MyUserInfo.iBank = userInfo.iBank;
            MyUserInfo.iTreasure = userInfo.iTreasure;
            MyUserInfo.iMatchTicket = userInfo.iMatchTicket;
            MyUserInfo.iExchangeBill = userInfo.iExchangeBill;
        }
        //重新排队
        public void Action_Requeue()
        {
            Debuger.Log(" 人数过少，重新排队");
        }
        //游戏等级变化
        public void Action_UpateExpLevel(MSG_GR_UpdateLevel updateExpLevelInfo)
        {
            Debuger.Log("更新经验等级");
        }
        //玩家同意游戏
        public void Action_UserAgree(MSG_GR_R_UserAgree msg)
        {
            Debug.Log("游戏同意, DeskNO: " + msg.bDeskNO + " DeskStation: " + msg.bDeskStation + " AgreeGame: " + msg.bAgreeGame);
        }
        //用户排队返回
        public void Action_Join_Queue()
        {
            Debuger.Log("用户排队返回");
        }
        //富贵豆不足，踢出房间
        public override void Action_NoMoneyTickRoom()
        {
            Debuger.Log("富贵豆不足，踢出房间");
            GameBase_QuitGame();
        }
        //富贵豆不足
        public override void Action_NO_MONEY_NOTI_GAME()
        {
            Debuger.Log("富贵豆不足");
            ShowBoxMsg("你身上的游戏币不足！", GameBase_QuitGame);
        }
        //玩家离开游戏桌
        public override void Action_UserLeft(SUserBaseInfo userInfo)
        {
            Debuger.Log("玩家离开桌子");
            // Clears the seat slot that the desk station maps to, then leaves the game.
            int direction = GetPlayerDirectionView(userInfo.iDeskStation);
            UserInfos[direction] = null;
            GameBase_QuitGame();

        }
        //背景音乐接口
        public override void Action_ResetBGVolume()
        {
            Debuger.Log("重新色设置背景音乐的声音");
            if (BaseGameUIManager.Instance != null)
            {
                _gameUi.Audio_Background.volume = GameSet.BGMusicVolume;
            }
        }
        //退出游戏
        public override void Action_LeftGame()
        {
            Debuger.Log("退出游戏");
            GameBase_QuitGame();
        }
        //用户坐下
        public override void Action_UserSit(SUserBaseInfo userInfo)
        {
            int direction = GetPlayerDirectionView(userInfo.iDeskStation);

            Debuger.Log("玩家坐下！！！！ szNickName:" + userInfo.szNickName + "  uiUserID:" + userInfo.uiUserID +
                        "  direction:" + direction + "  userInfo.iDeskStation:" + userInfo.iDeskStation);
            // The seat is stored for every user who sits, but follow-up requests are sent only
            // when the seated user is the local one.
            UserInfos[direction] = userInfo;

            bool isMyInfo = false;
            if (userInfo.uiUserID == MyUserInfo.uiUserID)
            {
                Debug.Log("玩家坐下！！！！ 2222222222");
                isMyInfo = true;
                //发送同意游戏消息
                SendGameData(150, 1);
                if (!CommonManager.IsAutoSit(NetWServer.Instance.CurrentRoomInfo.dwRoomRule))
                {
                    //发送请求场景消息
                    SendGameData(180, 1);
                }
            }
        }
        //用户断网
        public override void Action_UserCut(int deskStation)
        {
            Debuger.Log("玩家断线了！！");
        }
        //游戏聊天
        public void Action_NormalChat(MSG_GR_RS_NormalTalk talkMsg)
        {
            Debuger.Log("普通聊天！！");
        }
        //存钱取钱
        public override void CheckBankMoney(int money)
        {
            Debuger.Log("CheckBankMoney " + money);
        }
        #endregion
    }
}
