/*
 * One betting area's button. It shows its base value, the player's stake, the table total, an
 * optional extra count and a win highlight, all through write-only setters. Start finds the child
 * labels by name, zeroes them and finds the enclosing UIGameBetPanel. The panel must call Init
 * with this area's index before any press. Releasing a press places one bet, and holding places
 * another every 0.22 s; each bet goes to the panel as the index and mFlag.
 */
using UnityEngine;

/// <summary>
/// 下注单个子项
/// </summary>
public class UIBetIterm : MonoBehaviour
{
    public UILabel Label_Base;  //单注注码
    public UILabel Label_Bet;   //用户下注注码
    public UILabel Label_TatolBet; //桌面注码

    public UILabel Label_GL;

    public GameObject Obj_Win;

    public int mBase
    {
        set
        {
            if (null != Label_Base)
            {
                Label_Base.text = value.ToString();
            }
        }
    }

    public long mBet
    {
        set
        {
            if (null != Label_Bet)
            {
                Label_Bet.text = value.ToString();
            }
        }
    }

    public long mTatolBet
    {
        set
        {
            if (null != Label_TatolBet)
            {
                Label_TatolBet.text = value.ToString();
            }
        }
    }

    public int mGL
    {
        set
        {
            if (null != Label_GL)
            {
                Label_GL.text = value.ToString();
            }
        }
    }

    public bool mFlash
    {
        set
        {
            if (null != Obj_Win)
            {
                Obj_Win.SetActive(value);
            }
        }
    }

    /// <summary>
    /// Needs a UIButton on this same object, because the setter fetches it on every write.
    /// </summary>
    public bool mEnable
    {
        set 
        {
            this.gameObject.GetComponent<UIButton>().isEnabled = value;
        }
    }

    private int mIndex = 0;

    private UIGameBetPanel mGameBet;

    void Start()
    {
        Label_Base = this.transform.FindChild("Label_Base").gameObject.GetComponent<UILabel>();
        Label_Base.text = "0";

        Label_Bet = this.transform.FindChild("Label_Num").gameObject.GetComponent<UILabel>();
        Label_Bet.text = "0";

        Label_TatolBet = this.transform.FindChild("Label_Num_ZY").gameObject.GetComponent<UILabel>();
        Label_TatolBet.text = "0";

        // The Label_Num_GL child is optional; without it Label_GL stays null and mGL writes are
        // skipped.
        if (null != this.transform.FindChild("Label_Num_GL"))
        {
            Label_GL = this.transform.FindChild("Label_Num_GL").gameObject.GetComponent<UILabel>();
            Label_GL.text = "0";
        }

        Obj_Win = this.transform.FindChild("Win").gameObject;

        mGameBet = NGUITools.FindInParents<UIGameBetPanel>(this.gameObject);
        mEnable = true;
    }

    #region 用户控制下注
    private float mCurTime = 0f;
    private float mPressTime = 0.22f;
    private int mFlag = 1;
    private bool mPress = false;
    /// <summary>
    /// Only runs the repeat timer while a press is held, so nothing is sent between presses.
    /// </summary>
    void Update()
    {
        if (mPress)
        {
            mCurTime += Time.deltaTime;
            // Holding for 1 s fires at about 0.22, 0.44, 0.66 and 0.88 s, then once more on
            // release, which makes five bets.
            if (mPressTime <= mCurTime)
            {
                mGameBet.OnUserBet(mIndex, mFlag);
                mCurTime = 0f;
            }
        }
    }
    public void Init(int nIndex)
    {
        mIndex = nIndex;
    }

    void OnPress(bool bPress)
    {
        mPress = bPress;

        if (mPress)
        {
            // Restarts the timer so the first repeat comes a full 0.22 s after the press begins.
            mCurTime = 0f;
        }
        else
        {
            mCurTime = 0f;
            // Release always places a bet, so a quick tap gives exactly one.
            mGameBet.OnUserBet(mIndex, mFlag);
        }
    }
    #endregion
}
