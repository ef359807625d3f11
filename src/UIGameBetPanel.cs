/*
 * Drives the betting panel. It owns the UIBetIterm areas, gives each its index, and wires the
 * continue, cancel, auto, cancel-auto and chip-cycle buttons to GameUIManager_10905800.Instance.
 * Area presses come back through OnUserBet, which turns the area index into a stake of the
 * selected chip value for the manager. Display methods copy the manager's per-area arrays into the
 * areas by index, so those arrays must not be longer than mBetIterm. BtnFlash lights the winning
 * areas from an OpenPrise result.
 */
using UnityEngine;

public class UIGameBetPanel : MonoBehaviour
{
    public UIButton UIBtn_ContinueBet;
    public UIButton UIBtn_CancelBet;
    public UIButton UIBtn_Auto;
    public UIButton UIBtn_CancelAuto;
    public UIButton UIBtn_BetChange;

    public UIBetIterm[] mBetIterm;

    /// <summary>
    /// Index into the manager's ChipsInfo for the chip currently chosen; OnChipPress changes it.
    /// </summary>
    private int mCheckIndex = 0;

    private GameUIManager_10905800 mUIManager;

    void Start()
    {
        mUIManager = GameUIManager_10905800.Instance;
        for (int i = 0; i < mBetIterm.Length; i++)
        {
            mBetIterm[i].Init(i);
        }

        EventDelegate.Set(UIBtn_ContinueBet.onClick, OnContinueBetBtnPress);
        EventDelegate.Set(UIBtn_CancelBet.onClick, OnCancelBetBtnPress);
        EventDelegate.Set(UIBtn_Auto.onClick, OnAutoBetPress);
        EventDelegate.Set(UIBtn_CancelAuto.onClick, OnCancelAutoPress);

        // Only one of the auto and cancel-auto buttons is shown at a time, picked by the manager's
        // mAuto.
        UIBtn_Auto.gameObject.SetActive(!mUIManager.mAuto);
        UIBtn_CancelAuto.gameObject.SetActive(mUIManager.mAuto);

        EventDelegate.Set(UIBtn_BetChange.onClick, OnChipPress);

        UpdateUIUserBet();

        UpdateBase();
    }

    public void Init()
    {
        // Relies on mUIManager, which Start sets, so this must run after Start.
        long[] lBet = mUIManager.CurMyBet;
        long[] lTotalBet = mUIManager.CurTotalBet;
        int[] nPriceCount = mUIManager.m_PrizesCount;

        byte[] chBet = mUIManager.Base;
        for (int i = 0; i < mBetIterm.Length; i++)
        {
            mBetIterm[i].mBase = chBet[i];
            mBetIterm[i].mBet = lBet[i];
            mBetIterm[i].mTatolBet = lTotalBet[i];

            mBetIterm[i].mEnable = true;

            mBetIterm[i].mFlash = false;
        }

        // m_PrizesCount is looped by its own length and may be shorter than the area array.
        for (int i = 0; i < nPriceCount.Length; i++)
        {
            mBetIterm[i].mGL = nPriceCount[i];
        }
    }

    /// <summary>
    /// 区域按钮控制
    /// </summary>
    public void UpdateBetBtnStatus(bool bEnable)
    {
        for (int i = 0; i < mBetIterm.Length; i++)
        {
            mBetIterm[i].mEnable = bEnable;
        }

        UIBtn_ContinueBet.isEnabled = bEnable;
        UIBtn_CancelBet.isEnabled = bEnable;
        UIBtn_Auto.isEnabled = bEnable;
    }
    
    #region 注码按钮相关
    /// <summary>
    /// 更新注码按钮
    /// </summary>
    public void UpdateChipBtnStatus()
    {
        // Sprite names use a 1-based chip number; for example, mCheckIndex 0 gives
        // "UI_Game_CM_1_C" and "UI_Game_CM_1_N".
        UIBtn_BetChange.normalSprite = "UI_Game_CM_" + (mCheckIndex + 1) + "_C";
        UIBtn_BetChange.disabledSprite = "UI_Game_CM_" + (mCheckIndex + 1) + "_N";

        // May run before Start, so the manager is fetched here if it is not cached yet.
        if (null == mUIManager)
        {
            mUIManager = GameUIManager_10905800.Instance;
        }
        int[] chipInfo = mUIManager.ChipsInfo;
        if (chipInfo == null)
        {
            return;
        }
        UIBtn_BetChange.gameObject.GetComponentInChildren<UILabel>().text = chipInfo[mCheckIndex].ToString();
    }

    void OnChipPress()
    {
        var chipInfo = mUIManager.ChipsInfo;
        if (chipInfo == null)
        {
            return;
        }
        
        mUIManager.PlayGameSound("jetton");

        // Cycles through the chips; with 4 chips, index 3 wraps back to 0.
        mCheckIndex = (++mCheckIndex) % chipInfo.Length;
        UpdateChipBtnStatus();
    }
    #endregion

    #region 注码加减
    /// <summary>
    /// 下注组显示
    /// </summary>
    public void ShowBetGroup()
    {
        TweenPosition tp = this.GetComponent<TweenPosition>();
        tp.enabled = true;
        tp.PlayForward();
    }

    /// <summary>
    /// 下注组隐藏
    /// </summary>
    public void HideBetGroup()
    {
        TweenPosition tp = this.GetComponent<TweenPosition>();
        tp.enabled = true;
        tp.PlayReverse();
    }

    /// <summary>
    /// 玩家选择下注
    /// </summary>
    public void OnUserBet(int nIndex, int flag)
    {
        if (mCheckIndex < 0)
        {
            return;
        }
        // The stake is flag times the chosen chip value; with flag 1 and ChipsInfo {10, 100} at
        // index 1, the manager gets 100 for area nIndex.
        mUIManager.OnUserBet(nIndex, flag * mUIManager.ChipsInfo[mCheckIndex]);
    }
    #endregion

    /// <summary>
    /// 更新下注信息
    /// </summary>
    public void UpdateUIUserBet()
    {
        //更新下注
        long[] lBet = mUIManager.CurMyBet;
        long[] lTotalBet = mUIManager.CurTotalBet;
        int[] nPriceCount = mUIManager.m_PrizesCount;

        // Looped by lBet's length and indexes lTotalBet the same way, so both arrays must be at
        // least that long.
        for (int i = 0; i < lBet.Length; i++)
        {
            mBetIterm[i].mBet = lBet[i];
            mBetIterm[i].mTatolBet = lTotalBet[i];
        }

        for (int i = 0; i < nPriceCount.Length; i++)
        {
            mBetIterm[i].mGL = nPriceCount[i];
        }
    }

    public void UpdateBase()
    {
        byte[] chBet = mUIManager.Base;

        for (int i = 0; i < chBet.Length; i++)
        {
            mBetIterm[i].mBase = chBet[i];
        }
    }

    /// <summary>
    /// 开奖区域闪烁
    /// </summary>
    public void BtnFlash(OpenPrise mCurPrize)
    {
        // 255 means no prize index, so the highlights are left as they are.
        if (mCurPrize.chPriseIndex == 255)
        {
            return;
        }

        int[] nFlag = new int[15];
        System.Array.Clear(nFlag, 0, nFlag.Length);

        // Areas 0–11 form a grid where index/3 picks a group of three and index%3 a column. For
        // example, prize 7 with nAnimalLight set lights 6, 7 and 8.
        if (0 <= mCurPrize.nAnimalLight)
        {
            int nType = mCurPrize.chPriseIndex / 3;
            for (int i = 0; i < 12; i++)
            {
                if (i / 3 == nType)
                {
                    nFlag[i] = 1;
                }
            }
        }
        // Lights every area with the same index%3. For example, prize 7 with nColorLight set
        // lights 1, 4, 7 and 10; with both lights set, both sets are lit.
        if (0 <= mCurPrize.nColorLight)
        {
            int nType = mCurPrize.chPriseIndex % 3;
            for (int i = 0; i < 12; i++)
            {
                if (i % 3 == nType)
                {
                    nFlag[i] = 1;
                }
            }
        }

        // With neither light set, only the exact prize area lights.
        if (mCurPrize.nAnimalLight < 0 && mCurPrize.nColorLight < 0)
        {
            nFlag[mCurPrize.chPriseIndex] = 1;
        }

        // Areas 12–14 hold the three extra bets, so chZXHIndex must be 0–2.
        nFlag[12 + mCurPrize.chZXHIndex] = 1;

        for (int i = 0; i < mBetIterm.Length; i++)
        {
            mBetIterm[i].mFlash = (0 < nFlag[i]);
        }
    }

    public void OnCancelAutoPress()
    {
        Debug.LogError("取消自动");
        mUIManager.mAuto = false;

        UIBtn_Auto.gameObject.SetActive(!mUIManager.mAuto);
        UIBtn_CancelAuto.gameObject.SetActive(mUIManager.mAuto);
    }

    public void OnContinueBetBtnPress()
    {
        Debug.LogError("续押");
        mUIManager.OnContinueBetBtnPress();

        mUIManager.PlayGameSound("Continue");
    }

    public void OnAutoBetPress()
    {
        Debug.LogError("自动");

        mUIManager.PlayGameSound("Continue");
        // mAuto is set before the manager's OnAutoBetPress is called, so the manager sees auto
        // mode on.
        mUIManager.mAuto = true;

        UIBtn_Auto.gameObject.SetActive(!mUIManager.mAuto);
        UIBtn_CancelAuto.gameObject.SetActive(mUIManager.mAuto);

        mUIManager.OnAutoBetPress();
    }

    void OnCancelBetBtnPress()
    {
        Debug.LogError("取消");
        mUIManager.OnCancelBetBtnPress();
    }
}
