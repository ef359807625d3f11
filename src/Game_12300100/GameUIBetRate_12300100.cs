/*
 * Runs one round of a small, tie or big dice bet as a chain of timed steps. ResetUI binds the
 * buttons, locks the bet buttons, hides the dice, parks the gold coin off screen and draws the
 * history flags. PlayAnimReady then plays the ready and wait animations before it opens betting
 * again. A bet click moves the coin and raises Event_BetRate with the bet code. ShowSaiZi locks
 * input and uses timers to show the dice faces, then the points, then the win or lose sequence.
 * Every delayed step runs on one of nine timer handles, and OnDestroy cancels all of them.
 */
using UnityEngine;
using System.Linq;
using TorriZa;

namespace Game_12300100
{
    /// <summary>
    /// Event argument sent with Event_BetRate by the bet buttons; Rate holds the chosen EBetValue
    /// cast to a byte.
    /// </summary>
    public class BetRateParam : System.EventArgs
    {
        public byte Rate = 0;
    }

    /// <summary>
    /// 游戏猜数的UI
    /// </summary>
    public class GameUIBetRate_12300100 : MonoBehaviour
    {
        #region 成员
        /// <summary>
        /// 小按键
        /// </summary>
        public UIButton Bet3;

        /// <summary>
        /// 和按键
        /// </summary>
        public UIButton Bet2;

        /// <summary>
        /// 大按键
        /// </summary>
        public UIButton Bet1;

        /// <summary>
        /// 确定按键
        /// </summary>
        public UIButton BetSocre;

        /// <summary>
        /// 分数
        /// </summary>
        public UILabel LblScore;

        /// <summary>
        /// 投注金币
        /// </summary>
        public UISprite BetGold;

        /// <summary>
        /// 庄家准备
        /// </summary>
        public UISpriteAnimation BossReady;

        /// <summary>
        /// 庄家等待
        /// </summary>
        public UISpriteAnimation BossWait;

        /// <summary>
        /// 庄家开奖
        /// </summary>
        public UISpriteAnimation BossOpen;

        /// <summary>
        /// 庄家赢
        /// </summary>
        public UISpriteAnimation BossWin;

        /// <summary>
        /// 庄家输
        /// </summary>
        public UISpriteAnimation BossLose;

        /// <summary>
        /// 人民等待
        /// </summary>
        public UISpriteAnimation[] PeopleWait = new UISpriteAnimation[0];

        /// <summary>
        /// 人民输
        /// </summary>
        public UISpriteAnimation[] PeopleSad = new UISpriteAnimation[0];

        /// <summary>
        /// 人民赢
        /// </summary>
        public UISpriteAnimation[] PeopleHappy1 = new UISpriteAnimation[0];

        /// <summary>
        /// 人民（无输赢）
        /// </summary>
        public UISpriteAnimation[] PeopleHappy2 = new UISpriteAnimation[0];

        /// <summary>
        /// 标签
        /// </summary>
        public UISprite[] Flags = new UISprite[0];

        /// <summary>
        /// 筛子
        /// </summary>
        public UISprite[] SaiZi = new UISprite[0];

        /// <summary>
        /// 分数父节点
        /// </summary>
        public GameObject BetScoreFather;

        /// <summary>
        /// 按钮停止下注标记
        /// </summary>
        public GameObject Tag;

        /// <summary>
        /// 返回Callback
        /// </summary>
        private EventDelegate.Callback _onReturnCallback;

        /// <summary>
        /// 临时的分数
        /// </summary>
        private int _tempScore;

        /// <summary>
        /// 定时器1
        /// </summary>
        private vp_Timer.Handle _handle0 = new vp_Timer.Handle();

        /// <summary>
        /// 定时器2
        /// </summary>
        private vp_Timer.Handle _handle1 = new vp_Timer.Handle();

        /// <summary>
        /// 定时器3
        /// </summary>
        private vp_Timer.Handle _handle2 = new vp_Timer.Handle();

        /// <summary>
        /// 定时器4
        /// </summary>
        private vp_Timer.Handle _handle3 = new vp_Timer.Handle();

        /// <summary>
        /// 定时器5
        /// </summary>
        private vp_Timer.Handle _handle4 = new vp_Timer.Handle();

        /// <summary>
        /// 定时器6
        /// </summary>
        private vp_Timer.Handle _handle5 = new vp_Timer.Handle();

        /// <summary>
        /// 定时器7
        /// </summary>
        private vp_Timer.Handle _handle6 = new vp_Timer.Handle();

        /// <summary>
        /// 定时器8
        /// </summary>
        private vp_Timer.Handle _handle7 = new vp_Timer.Handle();

        /// <summary>
        /// 定时器9
        /// </summary>
        private vp_Timer.Handle _handle8 = new vp_Timer.Handle();
        #endregion

        #region 方法
        /// <summary>
        /// 销毁定时器
        /// </summary>
        private void DisposeTimer()
        {
            // Each delayed step is tied to one of these handles, so cancelling all nine stops any
            // pending callback from running after destruction.
            _handle0.Cancel();
            _handle1.Cancel();
            _handle2.Cancel();
            _handle3.Cancel();
            _handle4.Cancel();
            _handle5.Cancel();
            _handle6.Cancel();
            _handle7.Cancel();
            _handle8.Cancel();
        }

        /// <summary>
        /// 重置界面方法
        /// </summary>
        /// <param name="score">分数</param>
        /// <param name="historyDatas">历史数据</param>
        /// <param name="onReturnCallback">返回Callback</param>
        public void ResetUI(int score, byte[] historyDatas, EventDelegate.Callback onReturnCallback)
        {
            // EventDelegate.Set replaces the click list instead of adding to it, so calling
            // ResetUI every round does not stack duplicate handlers.
            EventDelegate.Set(Bet3.onClick, OnBet3);
            EventDelegate.Set(Bet2.onClick, OnBet2);
            EventDelegate.Set(Bet1.onClick, OnBet1);

            EventDelegate.Set(BetSocre.onClick, OnBetSocre);

            //设置按钮状态
            SetBtnEnableStatus(UIButtonColor.State.Disabled, Bet1, Bet2, Bet3);
            // Only the confirm button stays clickable while the three bet buttons are shown as
            // disabled.
            UICommonHelp.SetClickStatus(true, BetSocre.gameObject);
            
            UICommonHelp.SetIconActiveStatus(false, SaiZi);

            UICommonHelp.SetActiveStatus(false, BetScoreFather, Tag);
            
            // Passing None leaves the coin at the default position (0, -500), away from the three
            // bet columns.
            SetBet(EBetValue.None);
            SetBetGold(true);
            SetScore(score);
            // The history array is reversed in place inside UpdateFlags, so the caller's array
            // comes back in the opposite order.
            UpdateFlags(historyDatas);

            // The callback is kept for the confirm button, the end of the score scroll and the win
            // timer, which all finish the round through it.
            _onReturnCallback = onReturnCallback;
        }

        /// <summary>
        /// 更新标记
        /// </summary>
        /// <param name="datas">标记ID</param>
        public void UpdateFlags(byte[] datas)
        {
            // After the in-place reverse, the last entry fills the first flag. For example,
            // {1,3,2} becomes {2,3,1}, giving flag 0 He, flag 1 Xiao and flag 2 Da.
            System.Array.Reverse(datas, 0, datas.Length);

            int index = 0;

            for(int i = 0; i < datas.Length; i++)
            {
                byte tType = datas[i];
                // Entries beyond the number of Flags are dropped. Values other than 1, 2 or 3 are
                // skipped without using a slot, so {0,1} shows a single Da flag at index 0.
                if(index < Flags.Length)
                {
                    if(tType == 1 || tType == 2 || tType == 3)
                    {
                        if(tType == 1)
                        {
                            UICommonHelp.SetIcon(Flags[index], "UI_LD_Da", true);
                        }
                        else if(tType == 2)
                        {
                            UICommonHelp.SetIcon(Flags[index], "UI_LD_He", true);
                        }
                        else if(tType == 3)
                        {
                            UICommonHelp.SetIcon(Flags[index], "UI_LD_Xiao", true);
                        }

                        UICommonHelp.SetIconActiveStatus(true, Flags[index]);
                        ++index;
                    }
                }
            }
        }

        /// <summary>
        /// 显示筛子方法
        /// </summary>
        /// <param name="score">分数</param>
        /// <param name="datas">数据</param>
        public void ShowSaiZi(int score, byte[] datas)
        {
            // Betting and confirm are locked for the whole reveal. They open again later through
            // the win path's return callback or the lose path's timers.
            SetBtnEnableStatus(UIButtonColor.State.Disabled, Bet1, Bet2, Bet3);
            UICommonHelp.SetClickStatus(false, BetSocre.gameObject);

            // The score is held until the lose sequence shows it or confirm counts it down.
            _tempScore = score;

            PlayAnimOpen();

            // datas holds the two dice values at [0] and [1] and an outcome flag at [2]. Both
            // timers start now: dice faces appear at 0.6 s, point icons 0.2 s after that (0.8 s),
            // and the win or lose animation at 1.5 s.
            vp_Timer.In(1.5f, OnAnimOpenResult, datas, _handle0);
            vp_Timer.In(0.6f, OnShowResult1, datas, _handle1);
        }

        /// <summary>
        /// 当按动确定按键方法
        /// </summary>
        void OnBetSocre()
        {
            // Pressing confirm hides the stop-betting tag before it settles the score.
            UICommonHelp.SetActiveStatus(false, Tag);

            // Only a positive pending score is scrolled on the label, ending in OnFinishScroll.
            // Zero or a negative score goes straight to the return callback.
            if(_tempScore > 0)
            {
                UICommonHelp.SetTimeScrollNum(LblScore, 3, _tempScore, 0, 18, 60, OnFinishScroll);
            }
            else
            {
                if (_onReturnCallback != null)
                {
                    _onReturnCallback();
                }
            }
        }

        /// <summary>
        /// 当完成滚动方法
        /// </summary>
        void OnFinishScroll()
        {
            // The score is cleared first, so a later confirm press skips the scroll and only calls
            // the callback.
            _tempScore = 0;
            if(_onReturnCallback != null)
            {
                _onReturnCallback();
            }
        }

        /// <summary>
        /// 当完成开奖方法
        /// </summary>
        /// <param name="args">参数</param>
        private void OnAnimOpenResult(object args)
        {
            byte[] datas = (byte[])args;

            // An outcome byte of exactly 1 selects PlayAnimWin; any other value selects
            // PlayAnimLose.
            if(datas[2] == 1)
                PlayAnimWin();
            else
                PlayAnimLose();
        }

        /// <summary>
        /// 显示筛子结果方法
        /// </summary>
        /// <param name="args">参数</param>
        private void OnShowResult1(object args)
        {
            // Unity's overloaded null check makes this a no-op if the object was destroyed before
            // the timer fired.
            if(gameObject != null)
            {
                byte[] datas = (byte[])args;

                // SaiZi needs at least four entries: 0 and 1 show the dice faces, and 2 and 3 show
                // the point icons.
                UICommonHelp.SetIconActiveStatus(true, SaiZi[0], SaiZi[1]);
                UICommonHelp.SetIconActiveStatus(false, SaiZi[2], SaiZi[3]);

                // The sprite name is built from the die value, so a 4 gives "SZ_4".
                UICommonHelp.SetIcon(SaiZi[0], string.Format("SZ_{0}", datas[0]), true);
                UICommonHelp.SetIcon(SaiZi[1], string.Format("SZ_{0}", datas[1]), true);

                // This step is chained, so the point icons replace the faces 0.2 s after they
                // appear.
                vp_Timer.In(0.2f, OnShowResult2, datas, _handle2);
            }
        }

        /// <summary>
        /// 显示点数结果方法
        /// </summary>
        /// <param name="args">参数</param>
        private void OnShowResult2(object args)
        {
            if(gameObject != null)
            {
                byte[] datas = (byte[])args;

                UICommonHelp.SetIconActiveStatus(false, SaiZi[0], SaiZi[1]);
                UICommonHelp.SetIconActiveStatus(true, SaiZi[2], SaiZi[3]);

                // A value of 6 gives the sprite "Point_6"; the faces are hidden in the same step,
                // so only the points stay visible.
                UICommonHelp.SetIcon(SaiZi[2], string.Format("Point_{0}", datas[0]), true);
                UICommonHelp.SetIcon(SaiZi[3], string.Format("Point_{0}", datas[1]), true);

                // The coin icon follows the same outcome byte that OnAnimOpenResult uses to pick
                // the animation.
                SetBetGold(datas[2] == 1);
            }
        }

        /// <summary>
        /// 设置分数
        /// </summary>
        /// <param name="score">分数</param>
        void SetScore(int score)
        {
            UICommonHelp.SetText(LblScore, score);
        }

        /// <summary>
        /// 设置投注金币图标
        /// </summary>
        /// <param name="isWin"></param>
        void SetBetGold(bool isWin)
        {
            // true selects "Xiazhu_Small" and false selects "Xiazhu_Win". ResetUI and every bet
            // click pass true, so only a revealed outcome other than 1 shows the second icon.
            if (isWin)
            {
                UICommonHelp.SetIcon(BetGold, "Xiazhu_Small");
            }
            else
            {
                UICommonHelp.SetIcon(BetGold, "Xiazhu_Win");
            }
        }

        /// <summary>
        /// 设置投注方法
        /// </summary>
        /// <param name="bet"></param>
        void SetBet(EBetValue bet)
        {
            // None and any value not listed keep (0, -500). The three bets place the coin at x =
            // -400, 0 or 400, all at y = -200.
            Vector3 tPos = new Vector3(0, -500f);

            switch (bet)
            {
                case EBetValue.BetXiao: //小
                    tPos.x = -400f;
                    tPos.y = -200f;
                    break;
                case EBetValue.BetHe: //和
                    tPos.x = 0f;
                    tPos.y = -200f;
                    break;
                case EBetValue.BetDa: //大
                    tPos.x = 400f;
                    tPos.y = -200f;
                    break;
                default:
                    break;
            }

            BetGold.transform.localPosition = tPos;
        }

        /// <summary>
        /// 播放动画等待方法
        /// </summary>
        void OnPlayAnimBossWait()
        {
            if(gameObject != null)
            {
                PlayAnimWait();
                
                // The score holder shows during the wait animation and is hidden after 2 s, when
                // the confirm and bet buttons are enabled again.
                UICommonHelp.SetActiveStatus(true, BetScoreFather);

                vp_Timer.In(2f, delegate()
                    {
                        UICommonHelp.SetClickStatus(true, BetSocre.gameObject);
                        OnHideBetScoreFather();
                    }, _handle3);
            }
        }

        void OnHideBetScoreFather()
        {
            if(gameObject != null)
            {
                UICommonHelp.SetActiveStatus(false, BetScoreFather);

                //设置按钮状态
                SetBtnEnableStatus(UIButtonColor.State.Normal, Bet1, Bet2, Bet3);
            }
        }

        /// <summary>
        /// 剧本准备动画
        /// </summary>
        public void PlayAnimReady()
        {
            // Each boss method leaves exactly one of the five boss animations active and restarts
            // it from its first frame.
            SetActiveStatus(false, BossOpen, BossWin, BossWait, BossLose);
            SetActiveStatus(true, BossReady);

            UISpriteAnimation anim = BossReady;

            if(BossLose != null)
            {
                anim.enabled = true;
                anim.ResetToBeginning();
            }

            PlayPeopleAnimHappy2();

            // Confirm stays locked until the 2 s step after the wait animation starts.
            UICommonHelp.SetClickStatus(false, BetSocre.gameObject);

            // The ready chain takes 1.4 s to the wait animation plus 2 s to unlock, so betting
            // opens 3.4 s after this call.
            vp_Timer.In(1.4f, OnPlayAnimBossWait, _handle4);
        }

        /// <summary>
        /// 剧本开奖动画
        /// </summary>
        void PlayAnimOpen()
        {
            SetActiveStatus(false, BossReady, BossWin, BossWait, BossLose);
            SetActiveStatus(true, BossOpen);

            UISpriteAnimation anim = BossOpen;

            if(BossLose != null)
            {
                anim.enabled = true;
                anim.ResetToBeginning();
            }
        }

        /// <summary>
        /// 剧本等待动画
        /// </summary>
        void PlayAnimWait()
        {
            SetActiveStatus(false, BossReady, BossWin, BossOpen, BossLose);
            SetActiveStatus(true, BossWait);

            UISpriteAnimation anim = BossWait;

            if(BossLose != null)
            {
                anim.enabled = true;
                anim.ResetToBeginning();
            }

            PlayPeopleAnimWait();
        }

        /// <summary>
        /// 剧本玩家赢动画
        /// </summary>
        void PlayAnimWin()
        {
            SetActiveStatus(false, BossReady, BossWait, BossOpen, BossLose);
            SetActiveStatus(true, BossWin);

            UISpriteAnimation anim = BossWin;

            if(BossLose != null)
            {
                anim.enabled = true;
                anim.ResetToBeginning();

                // 1.5 s after this branch, the score is set to 0 and the return callback runs, so
                // the round ends without a confirm press.
                vp_Timer.In(1.5f, delegate()
                    {
                        if(gameObject != null)
                        {
                            _tempScore = 0;
                            SetScore(_tempScore);

                            if(_onReturnCallback != null)
                            {
                                _onReturnCallback();
                            }
                        }
                    }, _handle5);
            }

            // The people play their sad animation alongside this boss animation.
            PlayPeopleAnimSad();
        }

        /// <summary>
        /// 剧本玩家输动画
        /// </summary>
        void PlayAnimLose()
        {
            SetActiveStatus(false, BossReady, BossWait, BossOpen, BossWin);
            SetActiveStatus(true, BossLose);

            UISpriteAnimation anim = BossLose;

            if(BossLose != null)
            {
                anim.enabled = true;
                anim.ResetToBeginning();

                // 1.3 s after this branch, the dice are hidden and the held score is shown,
                // confirm is enabled and the ready chain starts again. 1.5 s later (2.8 s in
                // total) the tag is hidden, the coin is parked and the bet buttons are enabled.
                vp_Timer.In(1.3f, delegate()
                    {
                        if(gameObject != null)
                        {
                            UICommonHelp.SetIconActiveStatus(false, SaiZi);
                            
                            SetScore(_tempScore);
                            PlayPeopleAnimHappy1();
                            
                            UICommonHelp.SetActiveStatus(true, Tag);
                            UICommonHelp.SetClickStatus(true, BetSocre.gameObject);

                            PlayAnimReady();

                            vp_Timer.In(1.5f,
                                        delegate()
                                        {
                                            UICommonHelp.SetActiveStatus(false, Tag);
                                            SetBet(EBetValue.None);
                                            SetBtnEnableStatus(UIButtonColor.State.Normal, Bet1, Bet2, Bet3);
                                        }, _handle6);
                        }
                    }, _handle7);
            }

            // Happy1 starts right away and is started again in the 1.3 s step.
            PlayPeopleAnimHappy1();
        }

        /// <summary>
        /// 当点击按键Bet方法
        /// </summary>
        void OnBet1()
        {
            UICommonHelp.SetActiveStatus(false, Tag);

            UICommonHelp.SetActiveStatus(false, BetScoreFather);
            SetBetGold(true);

            // The enum value is sent as a byte in BetRateParam.Rate after the coin has moved to
            // the matching column.
            EBetValue bet = EBetValue.BetDa;
            SetBet(bet);
            // Listeners of Event_BetRate get this component as the sender and the bet code in the
            // argument.
            EventManager.Instance.Excute((uint)EEvent.Event_BetRate, this, new BetRateParam{ Rate = (byte)bet });

        }

        void OnBet2()
        {
            // Every bet button hides the tag and the score holder and resets the coin icon before
            // it reports its bet.
            UICommonHelp.SetActiveStatus(false, Tag);
            
            UICommonHelp.SetActiveStatus(false, BetScoreFather);
            SetBetGold(true);

            EBetValue bet = EBetValue.BetHe;
            SetBet(bet);
            EventManager.Instance.Excute((uint)EEvent.Event_BetRate, this, new BetRateParam{ Rate = (byte)bet });

        }

        void OnBet3()
        {
            UICommonHelp.SetActiveStatus(false, Tag);
            
            UICommonHelp.SetActiveStatus(false, BetScoreFather);
            SetBetGold(true);
            
            EBetValue bet = EBetValue.BetXiao;
            SetBet(bet);
            EventManager.Instance.Excute((uint)EEvent.Event_BetRate, this, new BetRateParam{ Rate = (byte)bet });
        }

        /// <summary>
        /// 人忧伤动画方法
        /// </summary>
        void PlayPeopleAnimSad()
        {
            // Each people method activates one of the four groups, deactivates the other three and
            // restarts every animation in the active group.
            SetActiveStatus(false, PeopleWait);
            SetActiveStatus(true, PeopleSad);
            SetActiveStatus(false, PeopleHappy1);
            SetActiveStatus(false, PeopleHappy2);

            for(int i = 0; i < PeopleSad.Length; ++i)
            {
                UISpriteAnimation anim = PeopleSad[i];

                if(anim != null)
                {
                    anim.enabled = true;
                    anim.ResetToBeginning();
                }
            }
        }

        /// <summary>
        /// 播放人等待动画方法
        /// </summary>
        void PlayPeopleAnimWait()
        {
            SetActiveStatus(true, PeopleWait);
            SetActiveStatus(false, PeopleSad);
            SetActiveStatus(false, PeopleHappy1);
            SetActiveStatus(false, PeopleHappy2);

            for(int i = 0; i < PeopleWait.Length; i++)
            {
                UISpriteAnimation anim = PeopleWait[i];

                if(anim != null)
                {
                    anim.enabled = true;
                    anim.ResetToBeginning();
                }
            }
        }

        /// <summary>
        /// 人开心动画方法1
        /// </summary>
        void PlayPeopleAnimHappy1()
        {
            SetActiveStatus(false, PeopleWait);
            SetActiveStatus(false, PeopleSad);
            SetActiveStatus(true, PeopleHappy1);
            SetActiveStatus(false, PeopleHappy2);

            for(int i = 0; i < PeopleHappy1.Length; i++)
            {
                UISpriteAnimation anim = PeopleHappy1[i];

                if(anim != null)
                {
                    // Only Happy1 forces looping; the other groups keep their own loop setting.
                    anim.loop = true;
                    anim.enabled = true;
                    anim.ResetToBeginning();
                }
            }
        }

        /// <summary>
        /// 播放人开心动画方法2
        /// </summary>
        void PlayPeopleAnimHappy2()
        {
            SetActiveStatus(false, PeopleWait);
            SetActiveStatus(false, PeopleSad);
            SetActiveStatus(false, PeopleHappy1);
            SetActiveStatus(true, PeopleHappy2);

            for(int i = 0; i < PeopleHappy2.Length; i++)
            {
                UISpriteAnimation anim = PeopleHappy2[i];

                if(anim != null)
                {
                    anim.enabled = true;
                    anim.ResetToBeginning();
                }
            }
        }

        /// <summary>
        /// 设置活动状态
        /// </summary>
        /// <param name="isActive">是否活动状态</param>
        /// <param name="gos">游戏体</param>
        void SetActiveStatus(bool isActive, params UISpriteAnimation[] gos)
        {
            // Null entries are skipped, and an object is toggled only when its activeInHierarchy
            // differs from the wanted state.
            if(gos != null && gos.Length > 0)
            {
                for(int i = 0; i < gos.Length; i++)
                {
                    if(null != gos[i])
                    {
                        if(isActive)
                        {
                            if(!gos[i].gameObject.activeInHierarchy)
                                NGUITools.SetActive(gos[i].gameObject, true);
                        }
                        else
                        {
                            if(gos[i].gameObject.activeInHierarchy)
                                NGUITools.SetActive(gos[i].gameObject, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 设置按钮状态
        /// </summary>
        /// <param name="state">状态   可用状态、禁用状态</param>
        /// <param name="btns">按钮</param>
        void SetBtnEnableStatus(UIButtonColor.State state, params UIButton[] btns)
        {
            // After the NGUI state change, the "Background" sprite name swaps its "_N" and "_U"
            // parts. For example, a hypothetical "Btn_N" becomes "Btn_U" when disabled, and a name
            // without the matching part stays unchanged.
            UICommonHelp.SetBtnState(state, btns);

            for(int i = 0; i < btns.Length; i++)
            {
                UIButton btn = btns[i];

                if(btn != null)
                {
                    // Buttons without a child named "Background" keep only the state change made
                    // above.
                    Transform child = UICommonHelp.GetChildByName(btn.transform, "Background");

                    if(child != null)
                    {
                        UISprite sp = child.GetComponent<UISprite>();

                        string sName = sp.spriteName;

                        switch(state)
                        {
                            case UIButtonColor.State.Disabled:
                                sp.spriteName = sName.Replace("_N", "_U");
                                break;
                            case UIButtonColor.State.Normal:
                                sp.spriteName = sName.Replace("_U", "_N");
                                break;
                        }
                    }
                }
            }
        }

        void OnDestroy()
        {
            // All pending timers are cancelled before unused assets are unloaded.
            DisposeTimer();
            Resources.UnloadUnusedAssets();
        }

        #endregion
    }
}
