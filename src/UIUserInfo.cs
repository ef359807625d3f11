/*
 * Drives the hall's user-info panel. Awake looks up several optional children by path, and each
 * field stays null when its child is missing. Start then wires the buttons and picks the bank
 * button sprite and the caption texts from ConfigInfo.IsBank and the login type. ShowInfo fills
 * the labels from an SUserDetailInfo. Head and Info play the out and in clips on the legacy
 * Animation component. DuiHuan and Bank load second-level prefabs under HallManager's
 * Parent_SecondUI, and the copy button puts the account text on the clipboard.
 */
using UnityEngine;
using System;

public class UIUserInfo : MonoBehaviour
{

    public UIButton UIBtn_DuiHuan;
    public UIButton UIBtn_Bank;
    public UIButton UIBtn_Head;
    public UIButton UIBtn_Info;
    UIButton UIBtn_CopyID;
    public UILabel UILbl_NickName;
    public UILabel UILbl_YuanBao;
    public UILabel UILbl_Money;
    public UILabel UILbl_GuanJue;
    public UILabel UILbl_ZengBi;
    public UILabel UILbl_Bank;
    UILabel UILbl_UserID;
    UILabel UILbel_UserInfoLabel;
    UILabel UILbl_BankNote;
    public GameObject Obj_UserInfo;
    public AnimationClip AniClip_In;
    public AnimationClip AniClip_Out;
    public UITexture UITexture_Head;
    // Use this for initialization

    void Awake()
    {
        // The paths are relative to this object. Awake runs before Start, so these lookups are
        // done by the time Start and ShowInfo check the fields for null.
        Transform t = transform.FindChild("InfoBox/Info/Label_ID");
        if (t)
        {
            UILbl_UserID = t.GetComponent<UILabel>();
        }

        Transform UILbel_UserInfo = transform.FindChild("InfoBox/Info/Label_Teg_ID");
        if (UILbel_UserInfo)
        {
            UILbel_UserInfoLabel = UILbel_UserInfo.GetComponent<UILabel>();
        }

        // This local UILbl_Bank hides the field of the same name inside Awake, so the public
        // UILbl_Bank field is not changed here.
        Transform UILbl_Bank = transform.FindChild("InfoBox/Info/Label_Teg_Bank");
        if (UILbl_Bank)
        {
            UILbl_BankNote = UILbl_Bank.GetComponent<UILabel>();
        }

        Transform CopyID = transform.FindChild("InfoBox/Info/Button_Copy");
        if (CopyID)
        {
            UIBtn_CopyID = CopyID.GetComponent<UIButton>();
        }
    }

    void Start()
    {
        EventDelegate.Set(UIBtn_DuiHuan.onClick, OnBtnDuiHuan);
        EventDelegate.Set(UIBtn_Bank.onClick, OnBtnBank);
        EventDelegate.Set(UIBtn_Head.onClick, OnBtnHead);
        EventDelegate.Set(UIBtn_Info.onClick, OnBtnInfo);
        // A Unity object tests false when the reference is null or the object has been destroyed,
        // so the copy handler is only wired when the button was found.
        if (UIBtn_CopyID)
        {
            EventDelegate.Set(UIBtn_CopyID.onClick, OnBtnCopyPress);
        }

        if (ConfigInfo.IsBank)
        {
            UIBtn_Bank.tweenTarget.GetComponent<UISprite>().spriteName = "UI_BT_Bank_A";
            UIBtn_Bank.normalSprite = "UI_BT_Bank_A";

        }
        else
        {
            UIBtn_Bank.tweenTarget.GetComponent<UISprite>().spriteName = "UI_BT_Bank";
            UIBtn_Bank.normalSprite = "UI_BT_Bank";
        }
        // MakePixelPerfect resizes the sprite to the size of the sprite name just set.
        UIBtn_Bank.tweenTarget.GetComponent<UISprite>().MakePixelPerfect();
        if (UILbel_UserInfoLabel)
        {
            if (HallManager.Instance.IsAccountLogin)
            {
                UILbel_UserInfoLabel.text = "账  号:";
            }
            else
            {
                UILbel_UserInfoLabel.text = "  I    D ：";
            }
        }
        if (UILbl_BankNote)
        {
            if (ConfigInfo.IsBank)
            {
                UILbl_BankNote.text = "银 行：";
            }
            else
            {
                UILbl_BankNote.text = "余 额：";
            }
        }
    }

    public void ShowInfo(SUserDetailInfo user)
    {

        UILbl_NickName.text = user.szNickName;
        UILbl_YuanBao.text = user.iTreasure.ToString();
        UILbl_Money.text = user.iMoney.ToString();
        UILbl_Bank.text = user.iBank.ToString();
        if (UILbl_UserID)
        {
            UILbl_UserID.text = GetAccount();
        }
        if (UILbl_ZengBi)
        {
            UILbl_ZengBi.text = user.iTotalGiveMoney.ToString();

        }
        // The head image depends only on bBoy: "Image/Head/0_1" when true and "Image/Head/0_0"
        // when false. The as-cast gives null if the resource is not a Texture.
        UITexture_Head.mainTexture = Resources.Load("Image/Head/0_" + (user.bBoy ? "1" : "0")) as Texture;
    }

    void OnBtnHead()
    {
        Debug.Log(" 点击了头部按钮");
        // A click is ignored while any clip is playing, so repeated presses cannot stack
        // animations.
        if (!animation.isPlaying)
        {
            animation.clip = AniClip_Out;
            animation.PlayQueued(animation.clip.name);
        }
    }

    void OnBtnInfo()
    {
        // Returns early when the object has no Animation component.
        if (GetComponent<Animation>() == null)
        {
            return;
        }
        if (!animation.isPlaying)
        {
            animation.clip = AniClip_In;
            animation.PlayQueued(animation.clip.name);
        }
    }

    void OnBtnDuiHuan()
    {
        StartCoroutine(CommonManager.LoadMainGameObject(0, true, "/Prefab/Hall/Hall_DH.u3d", HallManager.Instance.Parent_SecondUI));
    }

    void OnBtnBank()
    {
        StartCoroutine(CommonManager.LoadMainGameObject(0, true, "/Prefab/Hall/Hall_Bank.u3d", HallManager.Instance.Parent_SecondUI));
    }

    string GetAccount()
    {
        // An account login shows the login name. Any other login shows the numeric user id.
        if (HallManager.Instance.IsAccountLogin)
        {
            return HallManager.LoginName;
        }
        else
        {
            return CommonBase._MyUserInfo.uiUserID.ToString();
        }
    }


    void OnBtnCopyPress()
    {
        // Any exception from the clipboard call is logged, and a failure note is shown in place of
        // the success note.
        try
        {
            String userName = GetAccount();
            JavaManager.Instance.ClipDataToClipboard(userName);
            Loading.Instance.ShowNoteMsg("复制成功");
        }
        catch (Exception e)
        {
            Debug.LogError("    ex:" + e.ToString());
            Loading.Instance.ShowNoteMsg("复制失败");
        }
    }
}
