/*
 * Shows the account panel. Start binds the close and switch buttons, then fills in the nickname,
 * the ID and a head image chosen by bBoy. SetUserAccount then relabels the ID row.
 * UIGame.IsCanMove and UIRoom.IsCanMove stay false while the panel exists. OnDestroy sets them
 * back, so closing through OnBtnClose, which destroys the object, restores movement.
 */
using UnityEngine;

public class UIAccount : MonoBehaviour
{
    public UIButton UIBtn_BackClose;
    public UIButton UIBtn_ChangeID;
    /// <summary>
    /// 账号昵称
    /// </summary>
    public UILabel UILbl_NickName;
    /// <summary>
    /// 账号ID
    /// </summary>
    public UILabel UILbl_ID;
    /// <summary>
    /// 账号头像
    /// </summary>
    public UITexture UITexture_Head;
    /// <summary>
    /// 用户 信息 标签
    /// </summary>
    UILabel UILbel_UserInfoLabel;

    void Start()
    {
        EventDelegate.Set(UIBtn_BackClose.onClick, OnBtnClose);
        EventDelegate.Set(UIBtn_ChangeID.onClick, OnBtnChagneID);

        UILbl_NickName.text = CommonBase._MyUserInfo.szNickName;
        UILbl_ID.text = CommonBase._MyUserInfo.uiUserID.ToString();
        UITexture_Head.mainTexture = Resources.Load("Image/Head/0_" + (CommonBase._MyUserInfo.bBoy ? "1" : "0")) as Texture;
        UIGame.IsCanMove = false;
        UIRoom.IsCanMove = false;
        // SetUserAccount runs last, so for an account login its text replaces the user ID written
        // above.
        SetUserAccount();
    }

    /// <summary>
    /// 设置用户账号信息
    /// </summary>
    void SetUserAccount()
    {
        // The caption child is optional: if it is missing, the caption keeps its text and only the
        // ID value changes.
        Transform mTrans = transform.FindChild("IDBox/Label_IDFont");
        if (mTrans)
        {
            UILbel_UserInfoLabel = mTrans.GetComponent<UILabel>();
        }
        if (HallManager.Instance.IsAccountLogin)
        {
            if (UILbel_UserInfoLabel)
            {
                UILbel_UserInfoLabel.text = "账 号 :";
            }
            UILbl_ID.text = HallManager.LoginName;
        }
        else
        {
            if (UILbel_UserInfoLabel)
            {
                UILbel_UserInfoLabel.text = "  I    D ：";
            }
            UILbl_ID.text = CommonBase._MyUserInfo.uiUserID.ToString();
        }
    }

    void OnDestroy()
    {
        UIGame.IsCanMove = true;
        UIRoom.IsCanMove = true;
    }

    /// <summary>
    /// 切换账号
    /// </summary>
    void OnBtnChagneID()
    {
        // The coroutine runs on this component, so Unity stops it if the panel is destroyed before
        // it finishes.
        StartCoroutine(HallManager.Instance.OnLoadLoginScene());
    }

    /// <summary>
    /// 关闭账号对话框
    /// </summary>
    public void OnBtnClose()
    {
        Loading.Instance.DestroyGameObject(this.gameObject);
    }
}
