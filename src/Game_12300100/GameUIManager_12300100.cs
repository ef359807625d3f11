/*
 * Screen of game 12300100 (9-line slot). Buttons only raise EGameUIEvent events through EventManager;
 * GameManager_12300100 decides and calls back the GameUI* methods. The 15 reel cells sit under Obj_Reel
 * as "Item_0".."Item_14" in client order (col * 3 + row, row 0 at the top), each with a "Frame" child
 * that marks a winning cell; the 9 line images sit under Obj_Lines as "Line_1".."Line_9".
 * A spin (GameUIGamePlay) turns the reels, stops them column by column, then shows the winning lines
 * one after another; a stop (GameUIGameResult) shows the result at once. Both return the seconds the
 * show takes. Buttons have a status (allowed by the game's state) and a lock (held during animations);
 * a button is usable only when both allow it.
 */
using System.Collections;
using UnityEngine;
using ZQCommon;

namespace Game_12300100
{
    /// <summary>
    /// Holds the slot screen's view state: cell sprites, frames and line images cached by InitUI,
    /// which must run before any method that touches the reels or lines. Each timed show (reel
    /// spin, result show, bank and win counters) runs as a coroutine tagged with a number from a
    /// counter. Bumping that counter, which a newer show, GameUIResetGame and the plain label
    /// setters do, makes the older coroutine quit at its next check. _gameStatus goes to 1 when a
    /// show starts, then to 2 or 0 when ShowResult ends, and back to 0 on reset.
    /// </summary>
    public class GameUIManager_12300100 : BaseGameUIManager
    {
        /// <summary>
        /// Cells of the 5×3 grid; as a cell index it means "no cell".
        /// </summary>
        public const byte ItemCount = 15;

        /// <summary>
        /// One cell of a line or of the Mary centre: its index and its icon.
        /// </summary>
        public class ItemData
        {
            /// <summary>
            /// Client-order cell index, col * 3 + row, so 0..14 for the 5×3 grid.
            /// </summary>
            public int Index;
            /// <summary>
            /// Icon of the cell; GameUIGetItemData leaves it 0 when the icon array is shorter than
            /// the line.
            /// </summary>
            public byte Data;
        }

        /// <summary>
        /// Values index Clip_Common through GameUIPlayCommonSound, so their order must match that
        /// array.
        /// </summary>
        public enum EGameCommonSound
        {
            btsounds,   //按钮
            defen,      //得分
        }

        /// <summary>
        /// Values index Clip_Effect, except _dian, which GameUIPlayEffectSound routes to Clip_Point
        /// by the parsed dice sum instead.
        /// </summary>
        public enum EGameEffectSound
        {
            ding,       //滚轮停
            _dian,      //骰子点数, with the sum as argument
            shu,        //输
            ying,       //赢
        }

        /// <summary>
        /// Values index Clip_Background; GameUIPlayBackgroundSound ignores a value past the array's
        /// end.
        /// </summary>
        public enum EGameBackgroundSound
        {
            start,          //滚动
            _bibeibgsound,  //比倍
        }

        #region 成员
        public UIButton UIBtn_Quit;
        public UIButton UIBtn_Help;
        public UIButton UIBtn_Set;
        public UIButton UIBtn_Bank;
        public UIButton UIBtn_BetLineMinus;
        public UIButton UIBtn_BetLineAdd;
        public UIButton UIBtn_BetScoreMinus;
        public UIButton UIBtn_BetScoreAdd;
        public UIButton UIBtn_Rate0_5;
        public UIButton UIBtn_Rate1_0;
        public UIButton UIBtn_Rate2_0;
        public UIButton UIBtn_Start;
        public UIButton UIBtn_Score;
        public UIButton UIBtn_AllStop;
        //自动
        public UIButton UIBtn_Auto;
        public UIButton UIBtn_AutoCancel;
        public GameObject Obj_AutoChoose;
        public UIButton UIBtn_AutoNormal;
        public UIButton UIBtn_AutoQuick;
        public UIButton UIBtn_AutoClose;

        public UILabel UILbl_Bank;
        public UILabel UILbl_Win;
        public UILabel UILbl_BetLine;
        public UILabel UILbl_BetScore;
        public UILabel UILbl_BetAll;
        //提示
        public UILabel UILbl_Tip1;
        public UILabel UILbl_Tip2;
        public UILabel UILbl_TipMoney;
        //得分框（比倍 / 取分）
        public GameObject Obj_Score;
        public UILabel UILbl_Score;

        //滚轮与线
        public GameObject Obj_Reel;
        public GameObject Obj_Lines;

        //界面预制体
        public Transform Obj_PanelParent;
        public GameObject Pre_GameHelp;
        public GameObject Pre_GameBank;
        public GameObject Pre_GameSet;
        public GameObject Pre_GameDaxiao;
        public GameObject Pre_GameMary;
        public GameObject Pre_GameLoading;
        public GameObject Pre_EffectSceneFlag;

        //声音
        public AudioSource Audio_Background;
        public AudioSource Audio_Effect;
        public AudioClip[] Clip_Common;         //by EGameCommonSound
        public AudioClip[] Clip_Effect;         //by EGameEffectSound
        public AudioClip[] Clip_Background;     //by EGameBackgroundSound
        public AudioClip[] Clip_Point;          //by dice sum 2-12
        public AudioClip[] Clip_Icon;           //by icon

        /// <summary>
        /// Filled by InitUI from "Item_0".."Item_14"; SetItem and the frame code index them by
        /// client cell index.
        /// </summary>
        private readonly UISprite[] _items = new UISprite[ItemCount];
        private readonly GameObject[] _frames = new GameObject[ItemCount];
        /// <summary>
        /// Index i holds "Line_(i + 1)", so BetLine.LineIndex 0 lights Line_1.
        /// </summary>
        private readonly GameObject[] _lines = new GameObject[9];

        /// <summary>
        /// 0 idle, 1 reels turning, 2 a win waits to be collected or gambled.
        /// </summary>
        private int _gameStatus;
        //每次滚动/结果显示的编号, a newer show ends the older one
        private int _playId;
        /// <summary>
        /// Counters for the bank and win number rolls; a roll keeps writing only while its id is
        /// still the current one.
        /// </summary>
        private int _bankRollId;
        private int _winRollId;

        /// <summary>
        /// Each button keeps a status (allowed by the game state) and a lock flag; isEnabled is
        /// always their AND, so changing one keeps the other.
        /// </summary>
        private bool _statusStart = true, _enableStart = true;
        private bool _statusScore = true, _enableScore = true;
        private bool _statusAllStop = true, _enableAllStop = true;
        /// <summary>
        /// The three rates start disallowed but unlocked, and share the single lock _enableRate.
        /// </summary>
        private bool _statusRate0_5, _statusRate1_0, _statusRate2_0, _enableRate = true;

        /// <summary>
        /// One handle that every GameUIShowTipMoney call passes to vp_Timer.
        /// </summary>
        private vp_Timer.Handle _handleTipMoney = new vp_Timer.Handle();
        #endregion

        /// <summary>
        /// 0 idle, 1 a show running, 2 a win waiting to be collected or gambled.
        /// </summary>
        public int GameStatus
        {
            get { return _gameStatus; }
        }

        #region 初始化
        public void InitUI()
        {
            for (int i = 0; i < ItemCount; i++)
            {
                // A child missing under these names makes FindChild return null and the next call
                // throw, so the prefab hierarchy must match these names exactly.
                Transform item = Obj_Reel.transform.FindChild("Item_" + i);
                _items[i] = item.GetComponent<UISprite>();
                _frames[i] = item.FindChild("Frame").gameObject;
            }
            for (int i = 0; i < _lines.Length; i++)
            {
                _lines[i] = Obj_Lines.transform.FindChild("Line_" + (i + 1)).gameObject;
            }

            // These buttons only forward their event with this screen as sender and no argument;
            // the manager decides what happens.
            SetEvent(UIBtn_Quit, EGameUIEvent.QuitGame);
            SetEvent(UIBtn_Help, EGameUIEvent.Help);
            SetEvent(UIBtn_Set, EGameUIEvent.Setting);
            SetEvent(UIBtn_Bank, EGameUIEvent.Bank);
            SetEvent(UIBtn_BetLineMinus, EGameUIEvent.BetLineMinus);
            SetEvent(UIBtn_BetLineAdd, EGameUIEvent.BetLineAdd);
            SetEvent(UIBtn_BetScoreMinus, EGameUIEvent.BetScoreMinus);
            SetEvent(UIBtn_BetScoreAdd, EGameUIEvent.BetScoreAdd);
            SetEvent(UIBtn_Rate0_5, EGameUIEvent.Rate0_5);
            SetEvent(UIBtn_Rate1_0, EGameUIEvent.Rate1_0);
            SetEvent(UIBtn_Rate2_0, EGameUIEvent.Rate2_0);
            SetEvent(UIBtn_Start, EGameUIEvent.Start);
            SetEvent(UIBtn_Score, EGameUIEvent.Score);
            SetEvent(UIBtn_AllStop, EGameUIEvent.AllStop);
            SetEvent(UIBtn_AutoClose, EGameUIEvent.AutoButtonClose);

            // The auto buttons are handled here. Auto opens the chooser, Normal and Quick send
            // status 1 and 2, and Cancel sends 0.
            EventDelegate.Set(UIBtn_Auto.onClick, OnBtnAutoCallback);
            EventDelegate.Set(UIBtn_AutoCancel.onClick, OnBtnAutoCancelCallback);
            EventDelegate.Set(UIBtn_AutoNormal.onClick, () => ExcuteAuto(1));
            EventDelegate.Set(UIBtn_AutoQuick.onClick, () => ExcuteAuto(2));
        }

        public void ResetUI()
        {
            // The label setters also bump the roll ids, so any bank or win count still running
            // stops instead of overwriting these zeros.
            GameUISetLblBank(0);
            GameUISetLblWin(0);
            GameUISetLblBetLine(0);
            GameUISetLblBetScroe(0);
            GameUISetLblBetAll(0);
            GameUIShowTip(string.Empty, string.Empty);
            UILbl_TipMoney.gameObject.SetActiveStatus(false);
            GameUIResetGame();
            GameUIUpdateAutoStatus(false);
        }

        /// <summary>
        /// First scene of a session: the start prompt.
        /// </summary>
        public void GameUIGameInit()
        {
            GameUIShowTip("请按【开始】键", string.Empty);
        }

        /// <summary>
        /// The round is settled: back to idle, lines off, the buttons of a new spin.
        /// </summary>
        public void GameUIResetGame()
        {
            // A new play id ends a running PlayReels or ShowResult at its next check, so a late
            // coroutine cannot redraw lines or change the buttons after the reset.
            _playId++;
            _gameStatus = 0;
            GameUIHideLines();
            GameUIHideScore();
            GameUIShowBtnStart();
            GameUIHideBtnScore();
            GameUIHideBtnAllStop();
            GameUISetBtnRate0_5Status(false);
            GameUISetBtnRate1_0Status(false);
            GameUISetBtnRate2_0Status(false);
            // Called with the default true: the bet buttons are usable again once idle.
            GameUISetBetLineMinusStatus();
            GameUISetBetLineAddStatus();
            GameUISetBetScoreMinusStatus();
            GameUISetBetScoreAddStatus();
        }
        #endregion

        #region 按钮
        /// <summary>
        /// The lambda captures this call's uiEvent, so each button sends its own event.
        /// </summary>
        private void SetEvent(UIButton btn, EGameUIEvent uiEvent)
        {
            EventDelegate.Set(btn.onClick, () => EventManager.Instance.Excute((uint)uiEvent, this, null));
        }

        private void OnBtnAutoCallback()
        {
            // The choice itself is sent later by ExcuteAuto; GameUIUpdateAutoStatus then swaps
            // Auto and Cancel and closes the chooser.
            EventManager.Instance.Excute((uint)EGameUIEvent.SoundBtn);
            UIBtn_Auto.gameObject.SetActiveStatus(false);
            Obj_AutoChoose.SetActiveStatus(true);
        }

        private void ExcuteAuto(byte status)
        {
            EventManager.Instance.Excute((uint)EGameUIEvent.Auto, this, new GameAutoParam { AutoStatus = status });
        }

        /// <summary>
        /// Cancel-auto button: auto play off.
        /// </summary>
        public void OnBtnAutoCancelCallback()
        {
            ExcuteAuto(0);
        }

        public void GameUIShowBtnAuto()
        {
            UIBtn_Auto.gameObject.SetActiveStatus(true);
        }

        public void GameUIHideAutoChoose()
        {
            Obj_AutoChoose.SetActiveStatus(false);
        }

        public void GameUIUpdateAutoStatus(bool isAuto)
        {
            UIBtn_Auto.gameObject.SetActiveStatus(!isAuto);
            UIBtn_AutoCancel.gameObject.SetActiveStatus(isAuto);
            Obj_AutoChoose.SetActiveStatus(false);
        }

        /// <summary>
        /// Only the lock changes here; the status is kept. For example, during a stop the manager
        /// locks Start, ShowResult then sets its status true, and the button stays disabled until
        /// GameUIEnableBtnStart() unlocks it.
        /// </summary>
        public void GameUIEnableBtnStart(bool enable = true)
        {
            _enableStart = enable;
            UIBtn_Start.isEnabled = _statusStart && _enableStart;
        }

        public void GameUIEnableBtnScore(bool enable = true)
        {
            _enableScore = enable;
            UIBtn_Score.isEnabled = _statusScore && _enableScore;
        }

        public void GameUIEnableBtnAllStop(bool enable = true)
        {
            _enableAllStop = enable;
            UIBtn_AllStop.isEnabled = _statusAllStop && _enableAllStop;
        }

        public void GameUIEnableBtnRate(bool enable = true)
        {
            _enableRate = enable;
            RefreshRateButtons();
        }

        public void GameUISetBtnRate0_5Status(bool enable = true)
        {
            _statusRate0_5 = enable;
            RefreshRateButtons();
        }

        public void GameUISetBtnRate1_0Status(bool enable = true)
        {
            _statusRate1_0 = enable;
            RefreshRateButtons();
        }

        public void GameUISetBtnRate2_0Status(bool enable = true)
        {
            _statusRate2_0 = enable;
            RefreshRateButtons();
        }

        /// <summary>
        /// Each rate button needs its own status and the shared lock; for example, status true with
        /// the lock false leaves it disabled.
        /// </summary>
        private void RefreshRateButtons()
        {
            UIBtn_Rate0_5.isEnabled = _statusRate0_5 && _enableRate;
            UIBtn_Rate1_0.isEnabled = _statusRate1_0 && _enableRate;
            UIBtn_Rate2_0.isEnabled = _statusRate2_0 && _enableRate;
        }

        /// <summary>
        /// The bet buttons have no status/lock pair: the flag goes straight to isEnabled.
        /// </summary>
        public void GameUISetBetLineMinusStatus(bool enable = true)
        {
            UIBtn_BetLineMinus.isEnabled = enable;
        }

        public void GameUISetBetLineAddStatus(bool enable = true)
        {
            UIBtn_BetLineAdd.isEnabled = enable;
        }

        public void GameUISetBetScoreMinusStatus(bool enable = true)
        {
            UIBtn_BetScoreMinus.isEnabled = enable;
        }

        public void GameUISetBetScoreAddStatus(bool enable = true)
        {
            UIBtn_BetScoreAdd.isEnabled = enable;
        }

        /// <summary>
        /// Show and Hide set the status and visibility, then reapply the current lock so both flags
        /// stay combined.
        /// </summary>
        public void GameUIShowBtnStart()
        {
            _statusStart = true;
            UIBtn_Start.gameObject.SetActiveStatus(true);
            GameUIEnableBtnStart(_enableStart);
        }

        public void GameUIHideBtnStart()
        {
            _statusStart = false;
            UIBtn_Start.gameObject.SetActiveStatus(false);
            GameUIEnableBtnStart(_enableStart);
        }

        public void GameUIShowBtnScore()
        {
            _statusScore = true;
            UIBtn_Score.gameObject.SetActiveStatus(true);
            GameUIEnableBtnScore(_enableScore);
        }

        public void GameUIHideBtnScore()
        {
            _statusScore = false;
            UIBtn_Score.gameObject.SetActiveStatus(false);
            GameUIEnableBtnScore(_enableScore);
        }

        public void GameUIShowBtnAllStop()
        {
            _statusAllStop = true;
            UIBtn_AllStop.gameObject.SetActiveStatus(true);
            GameUIEnableBtnAllStop(_enableAllStop);
        }

        public void GameUIHideBtnAllStop()
        {
            _statusAllStop = false;
            UIBtn_AllStop.gameObject.SetActiveStatus(false);
            GameUIEnableBtnAllStop(_enableAllStop);
        }
        #endregion

        #region 标签
        public void GameUISetLblBank(int money)
        {
            GameUISetLblBank(money.ToString());
        }

        public void GameUISetLblBank(string money)
        {
            // Bumping the id first makes a running RollBank stop, so it cannot overwrite this
            // value on its next frame.
            _bankRollId++;
            UILbl_Bank.text = money;
        }

        /// <summary>
        /// Counts the bank label from one value to the other in 1 s.
        /// </summary>
        public void GameUISetLblBankRoll(int from, int to)
        {
            // The pre-incremented id marks this roll as current; a later roll or plain set leaves
            // it with an old id and ends it.
            StartCoroutine(RollBank(++_bankRollId, from, to));
        }

        public void GameUISetLblWin(int win)
        {
            _winRollId++;
            UILbl_Win.text = win.ToString();
        }

        public void GameUISetLblWinRoll(int from, int to)
        {
            StartCoroutine(RollWin(++_winRollId, from, to));
        }

        public void GameUISetLblBetLine(int lineCount)
        {
            UILbl_BetLine.text = lineCount.ToString();
        }

        public void GameUISetLblBetScroe(int bet)
        {
            UILbl_BetScore.text = bet.ToString();
        }

        public void GameUISetLblBetAll(int betAll)
        {
            UILbl_BetAll.text = betAll.ToString();
        }

        private IEnumerator RollBank(int id, int from, int to)
        {
            float start = Time.time;
            // t is 0 on the first pass, so the label shows from at once, and t is recomputed from
            // elapsed time each frame while the id still matches.
            for (float t = 0; id == _bankRollId; t = (Time.time - start) / RollTime)
            {
                UILbl_Bank.text = RollValue(from, to, t).ToString();
                // On reaching 1 the exact target has already been written, so the loop ends there
                // instead of waiting another frame.
                if (t >= 1)
                    break;
                yield return null;
            }
        }

        /// <summary>
        /// Same scheme as RollBank, but tied to the win label and _winRollId.
        /// </summary>
        private IEnumerator RollWin(int id, int from, int to)
        {
            float start = Time.time;
            for (float t = 0; id == _winRollId; t = (Time.time - start) / RollTime)
            {
                UILbl_Win.text = RollValue(from, to, t).ToString();
                if (t >= 1)
                    break;
                yield return null;
            }
        }

        //滚动数字的时间
        private const float RollTime = 1f;

        private static long RollValue(int from, int to, float t)
        {
            // The long arithmetic keeps to - from from overflowing int. For example, from 100 and
            // to 300 at t 0.25 give 100 + (long)(200 × 0.25) = 150, and t ≥ 1 returns to exactly.
            return t >= 1 ? to : from + (long)((to - (long)from) * t);
        }

        public void GameUIShowTip(string tip1, string tip2)
        {
            UILbl_Tip1.text = tip1;
            UILbl_Tip2.text = tip2;
        }

        /// <summary>
        /// Money warning, shown for 3 s.
        /// </summary>
        public void GameUIShowTipMoney(string msg)
        {
            UILbl_TipMoney.text = msg;
            UILbl_TipMoney.gameObject.SetActiveStatus(true);
            // The null check skips hiding when the label was destroyed before the 3 s passed.
            vp_Timer.In(3f, () =>
            {
                if (UILbl_TipMoney != null)
                {
                    UILbl_TipMoney.gameObject.SetActiveStatus(false);
                }
            }, _handleTipMoney);
        }

        public void GameUIShowScore(int score)
        {
            UILbl_Score.text = score.ToString();
            Obj_Score.SetActiveStatus(true);
        }

        public void GameUIHideScore()
        {
            Obj_Score.SetActiveStatus(false);
        }
        #endregion

        #region 滚轮
        /// <summary>
        /// Shows the grid (client order); isShowFrame marks every cell.
        /// </summary>
        public void SetAllResult(bool isShowFrame, byte[] result)
        {
            // Bounded by both lengths; a shorter result leaves the remaining cells as they were.
            for (int i = 0; i < ItemCount && i < result.Length; i++)
            {
                SetItem(i, result[i]);
                _frames[i].SetActiveStatus(isShowFrame);
            }
        }

        private void SetItem(int index, byte data)
        {
            // The sprite name is built from the icon, for example icon 7 gives "Item_7", so the
            // atlas needs a sprite per icon value used.
            _items[index].spriteName = "Item_" + data;
        }

        public void GameUIHideLines()
        {
            for (int i = 0; i < _lines.Length; i++)
            {
                _lines[i].SetActiveStatus(false);
            }
            for (int i = 0; i < ItemCount; i++)
            {
                _frames[i].SetActiveStatus(false);
            }
        }

        /// <summary>
        /// The 5 cells a line takes, one per column, with the given icons.
        /// </summary>
        public ItemData[] GameUIGetItemData(byte lineIndex, byte[] data)
        {
            // One row per column from the line table; for example, rows[2] = 2 gives cell 2 × 3 +
            // 2 = 8. A lineIndex outside the table throws.
            byte[] rows = LineDefine_12300100.LineRows[lineIndex];
            var items = new ItemData[rows.Length];
            for (int col = 0; col < rows.Length; col++)
            {
                items[col] = new ItemData
                {
                    Index = col * 3 + rows[col],
                    Data = col < data.Length ? data[col] : (byte)0
                };
            }
            return items;
        }

        /// <summary>
        /// Turns the reels and stops them column by column, then shows the result. Returns the
        /// seconds until the whole show is over. tag 1: the Mary bonus follows.
        /// </summary>
        public float GameUIGamePlay(int tag, int money, int win, int totalBet, byte[] result, BetterList<int> lineScores, BetLine[] lines)
        {
            // A new id ends any older spin or result show before this one starts.
            int id = ++_playId;
            _gameStatus = 1;
            GameUIHideLines();
            GameUIShowTip(string.Empty, string.Empty);
            StartCoroutine(PlayReels(id, tag, money, win, result, lineScores.ToArray(), lines));
            // For example, a win on 3 lines gives 2.2 + 0.6 × 3 + 0.5 = 4.5 s, and no win gives
            // 2.2 + 0.3 = 2.5 s.
            return ReelTime + ResultTime(win, lines);
        }

        /// <summary>
        /// Stops the reels at once and shows the result; returns the seconds the result show takes.
        /// </summary>
        public float GameUIGameResult(int tag, int money, int win, int totalBet, byte[] result, BetterList<int> lineScores, BetLine[] lines)
        {
            int id = ++_playId;
            _gameStatus = 1;
            // The final icons appear at once with frames off; the new id stops the spinning
            // PlayReels at its next 0.05 s check.
            SetAllResult(false, result);
            StartCoroutine(ShowResult(id, tag, money, win, lineScores.ToArray(), lines, true));
            return ResultTime(win, lines);
        }

        //最后一列停下的时间
        private const float ReelTime = 1.0f + 0.3f * 4;
        //每条中奖线显示的时间
        private const float LineTime = 0.6f;

        /// <summary>
        /// ShowResult itself waits only LineTime per line when there is a win. The extra 0.5 s, and
        /// the 0.3 s for no win, are margins that the caller waits on top.
        /// </summary>
        private float ResultTime(int win, BetLine[] lines)
        {
            return win > 0 ? LineTime * lines.Length + 0.5f : 0.3f;
        }

        private IEnumerator PlayReels(int id, int tag, int money, int win, byte[] result, int[] lineScores, BetLine[] lines)
        {
            // Every 0.05 s this checks the id, spins the columns that have not stopped and stops
            // those whose time has come.
            float start = Time.time;
            int stopped = 0;
            while (stopped < 5)
            {
                yield return new WaitForSeconds(0.05f);
                if (id != _playId)
                    yield break;
                float time = Time.time - start;
                for (int col = stopped; col < 5; col++)
                {
                    for (int row = 0; row < 3; row++)
                    {
                        // Int Random.Range excludes its upper bound, so spinning cells show icons
                        // 1..9.
                        SetItem(col * 3 + row, (byte)Random.Range(1, 10));
                    }
                }
                // Column c stops at 1.0 + 0.3 * c seconds.
                while (stopped < 5 && time >= 1.0f + 0.3f * stopped)
                {
                    // The inner while can stop several columns in one tick after a slow frame. For
                    // example, at 1.35 s columns 0 (1.0 s) and 1 (1.3 s) are stopped and column 2
                    // waits until 1.6 s.
                    for (int row = 0; row < 3; row++)
                    {
                        int index = stopped * 3 + row;
                        // A result shorter than 15 leaves that cell on its last random icon.
                        if (index < result.Length)
                        {
                            SetItem(index, result[index]);
                        }
                    }
                    // The ding goes through EventManager, so the manager decides whether and how
                    // it plays.
                    EventManager.Instance.Excute((uint)EGameUIEvent.SoundDing);
                    stopped++;
                }
            }
            // Waits for the result show under the same id, so a newer show cancels both; isStop
            // false leaves the button locks untouched after a full spin.
            yield return StartCoroutine(ShowResult(id, tag, money, win, lineScores, lines, false));
        }

        /// <summary>
        /// Lights the winning lines one by one (the win label counts the running total), then all
        /// together, and sets the buttons for what comes next: collect / gamble, or a new spin.
        /// After a stop (isStop) it also unlocks Start, Score and Rate, which the manager locked for
        /// the spin, unless the Mary bonus follows.
        /// </summary>
        private IEnumerator ShowResult(int id, int tag, int money, int win, int[] lineScores, BetLine[] lines, bool isStop)
        {
            GameUIHideAutoChoose();
            GameUIHideBtnAllStop();
            // Runs only when there is a win. Each pass shows one line alone; if lineScores is
            // shorter than lines, the full win is shown instead.
            for (int i = 0; i < lines.Length && win > 0; i++)
            {
                GameUIHideLines();
                ShowLine(lines[i]);
                GameUISetLblWin(i < lineScores.Length ? lineScores[i] : win);
                GameUIPlayCommonSound(EGameCommonSound.defen);
                yield return new WaitForSeconds(LineTime);
                // Checked after each wait, so a reset or a new show ends the sequence before it
                // touches the buttons.
                if (id != _playId)
                    yield break;
            }
            // All lines then light together; no wait follows, so this part finishes in the same
            // frame.
            for (int i = 0; i < lines.Length; i++)
            {
                ShowLine(lines[i]);
            }
            // Setting the final win also bumps _winRollId, which ends any win count still running.
            GameUISetLblWin(win);
            if (win > 0)
            {
                // A pending win hides Start and shows Score; the tip offers the Mary bonus when
                // tag > 0, otherwise gamble or collect.
                _gameStatus = 2;
                GameUIShowScore(win);
                GameUIShowTip(tag > 0 ? "玛丽" : "比倍", tag > 0 ? string.Empty : "取分");
                GameUIHideBtnStart();
                GameUIShowBtnScore();
            }
            else
            {
                _gameStatus = 0;
                GameUIShowTip("请按【开始】键", string.Empty);
                GameUIShowBtnStart();
                GameUIHideBtnScore();
            }
            // The same rules as the manager's button update: a rate only when money covers win × rate.
            GameUISetBtnRate0_5Status(win > 0 && money >= win * 0.5f);
            GameUISetBtnRate1_0Status(win > 0 && money >= win * 1f);
            GameUISetBtnRate2_0Status(win > 0 && money >= win * 2f);
            // Bet changes are allowed only when no win is pending.
            GameUISetBetLineMinusStatus(win <= 0);
            GameUISetBetLineAddStatus(win <= 0);
            GameUISetBetScoreMinusStatus(win <= 0);
            GameUISetBetScoreAddStatus(win <= 0);
            // After a stop, the locks set for the spin are released here; when the Mary bonus
            // follows they stay locked.
            if (isStop && tag <= 0)
            {
                GameUIEnableBtnStart();
                GameUIEnableBtnScore();
                GameUIEnableBtnRate();
            }
        }

        private void ShowLine(BetLine line)
        {
            // Out-of-range line indexes are ignored instead of throwing.
            if (line.LineIndex < _lines.Length)
            {
                _lines[line.LineIndex].SetActiveStatus(true);
            }
            if (line.ResultIndexs == null)
                return;
            for (int i = 0; i < line.ResultIndexs.Length; i++)
            {
                // Cell indexes of ItemCount or more mean "no cell" and are skipped, so shorter
                // lines can pad their index list.
                if (line.ResultIndexs[i] < ItemCount)
                {
                    _frames[line.ResultIndexs[i]].SetActiveStatus(true);
                }
            }
        }
        #endregion

        #region 界面
        public GameObject GameUIGetGameHelp()
        {
            return CreatePanel(Pre_GameHelp);
        }

        public GameObject GameUIGetGameBank()
        {
            return CreatePanel(Pre_GameBank);
        }

        public GameObject GameUIGetGameSet()
        {
            return CreatePanel(Pre_GameSet);
        }

        public GameObject GameUIGetGameDaxiao()
        {
            return CreatePanel(Pre_GameDaxiao);
        }

        public GameObject GameUIGetGameMary()
        {
            return CreatePanel(Pre_GameMary);
        }

        public GameObject GameUIGetGameLoading()
        {
            return CreatePanel(Pre_GameLoading);
        }

        /// <summary>
        /// The scene-change effect shown before the gamble or the bonus; the caller destroys it.
        /// </summary>
        public GameObject GameUIGetEffectSceneFlag()
        {
            return CreatePanel(Pre_EffectSceneFlag);
        }

        private GameObject CreatePanel(GameObject prefab)
        {
            // A missing prefab yields null, which callers must check before using the panel.
            if (prefab == null)
                return null;
            GameObject go = Instantiate(prefab) as GameObject;
            // Setting parent keeps the world transform, so the local position and scale are reset
            // to place the panel at the parent's origin at its own size.
            go.transform.parent = Obj_PanelParent != null ? Obj_PanelParent : transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetActiveStatus(true);
            return go;
        }
        #endregion

        #region 声音
        public void GameUIPlayCommonSound(EGameCommonSound sound)
        {
            PlayEffect(Clip_Common, (int)sound);
        }

        /// <summary>
        /// _dian takes the dice sum as argument ("2".."12").
        /// </summary>
        public void GameUIPlayEffectSound(EGameEffectSound sound, string arg = null)
        {
            if (sound == EGameEffectSound._dian)
            {
                int point;
                // A null or non-numeric argument plays nothing. For example, "7" plays
                // Clip_Point[7], since the array is indexed directly by the sum and needs 13
                // entries to cover 12.
                if (int.TryParse(arg, out point))
                {
                    PlayEffect(Clip_Point, point);
                }
            }
            else
            {
                PlayEffect(Clip_Effect, (int)sound);
            }
        }

        public void PlaySoundIcon(byte icon)
        {
            // The icon value is used directly as the index into Clip_Icon.
            PlayEffect(Clip_Icon, icon);
        }

        public void GameUIPlayBackgroundSound(EGameBackgroundSound sound)
        {
            if (Clip_Background == null || (int)sound >= Clip_Background.Length)
                return;
            Audio_Background.clip = Clip_Background[(int)sound];
            Audio_Background.loop = true;
            // The volume is read only when the clip starts; later changes to GameSet.BGMusicVolume
            // do not reach this source through this method.
            Audio_Background.volume = GameSet.BGMusicVolume;
            Audio_Background.Play();
        }

        public void GameUIStopBackgroundSound()
        {
            Audio_Background.Stop();
        }

        private void PlayEffect(AudioClip[] clips, int index)
        {
            // Out-of-range indexes and empty slots are silently skipped; the effect volume scales
            // each shot, so a volume of 0 plays it silently.
            if (clips == null || index < 0 || index >= clips.Length || clips[index] == null)
                return;
            Audio_Effect.PlayOneShot(clips[index], GameSet.GameMusicVolume);
        }
        #endregion
    }
}
