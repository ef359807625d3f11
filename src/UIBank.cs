/*
 * Drives a bank panel where the player moves coins between pocket and bank, gives bank coins to
 * another player by account name or numeric ID, withdraws unlocked gift coins, and changes the
 * bank password. Awake looks up the password-reset widgets by child path, and Start binds the
 * remaining button, toggle and input callbacks, sets password hints and fills the balance labels.
 * Each money operation checks its input against CommonBase._MyUserInfo, shows a loading message
 * and sends a struct under MDM_GR_BANK with its own sub-command. The password change instead posts
 * to a web service from a coroutine. Amount inputs are filtered as the user types by restoring the
 * last valid text kept in the Old* fields.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using LitJson;
using Britetro.ServiceSDK.Common;
using System.Collections.Generic;
using Britetro.ServiceSDK.Data;

public class UIBank : MonoBehaviour {


	/// <summary>
	/// Set in Awake and cleared in OnBtnClosePress, so it is null once the panel has been closed.
	/// </summary>
	public static UIBank Instance;

    public UIToggle UIToggle_PutIn;         //存款的toggleButton；
    public UIToggle UIToggle_PutOut;        //取款的toggleButton；
    public UIToggle UIToggle_ZengSong;      //赠送的toggleButton；
    public UIToggle UIToggle_ZengBi;        //赠币的toggleButton；

    public UILabel UILbl_Money;             //身上金币的Lable；
    public UILabel UILbl_BankMoney;         //银行里面的金币；
    public UILabel UILbl_TotalZB;           //赠币总数；
    public UILabel UILbl_UnLockZB;          //可用赠币数；

    public UIButton UIBtn_Close;
    public UIButton UIBtn_BackClose;
    public UIButton UIBtn_PutOutAll;
    public UIButton UIBtn_PutOutOK;
    public UIButton UIBtn_PutInAll;
    public UIButton UIBtn_PutInOK;
    public UIButton UIBtn_ZZAll;
    public UIButton UIBtn_ZZConfirm;
    public UIButton UIBtn_ZBAll;
    public UIButton UIBtn_ZBConfirm;
    /// <summary>
    /// These reset-password references are private and filled in Awake by child path; any of them
    /// stays null if its child is missing.
    /// </summary>
    UIButton UIBtn_ResetBankClose;
    UIButton UIBtn_ResetBankConfirm;
    UIButton UIBtn_ZZResetBank;
    UIButton UIBtn_PutOutResetBank;

    public UIInput UIInput_InMoney;                 //存款金额；
    public UIInput UIInput_PutOutMoney;             //取款金额；
    public UIInput UIInput_PutOutPass;              //取款密码；
    public UIInput UIInput_ZZAcount;                //赠送账号；
    public UIInput UIInput_ZZReAcount;              //确认赠送账号；
    public UIInput UIInput_ZZMoney;                 //赠送金额；
    public UIInput UIInput_ZZPass;                  //赠送密码；
    public UIInput UIInput_ZBNum;                   //取出赠币；
    UIInput UIInput_ResetBankPassOld;               //原密码
    UIInput UIInput_ResetBankPassNew;               //新密码
    UIInput UIInput_ResetBankPassConfirm;              //确认新密码

    public GameObject Obj_PutInTeam;            //存款界面的Team；
    public GameObject Obj_PutOutTeam;           //取款界面的Team；
    public GameObject Obj_ZengSongTeam;         //赠送界面的Team；
    public GameObject Obj_ZBTeam;               //赠币界面的Team；
    GameObject Obj_ResetBank;                      //重置密码
   
    UILabel Label_ID_Font;                          //ID账号
    UILabel Label_ReID_Font;                        //重复账号
    UILabel UILbl_BankNote;                         //银行类型Label
    UISprite UISprite_BankNote;                     //银行类型Sprite

    /// <summary>
    /// Last text that passed the digit check for each input; an invalid edit is replaced by this
    /// value so the box never keeps a bad character.
    /// </summary>
    string OldInMoney = string.Empty;               //用来记录上一次输入的存款数量
    string OldOutMoney = string.Empty;              //用来记录上一次输入的取款数量
    string OldZZMoney = string.Empty;               //用来记录上一次输入的赠送金额
    string OldResetBankNewPass = string.Empty;      //用来记录上一次输入的新密码

    /// <summary>
    /// Awake runs before Start, so the reset widgets and the transfer-input setup are ready before
    /// InitEvent binds the other callbacks.
    /// </summary>
    void Awake()
    {
        Instance = this;
        // Each lookup is guarded, so a missing child leaves its field null. Later handlers such as
        // OnBtnResetBank still use these fields without checking them.
        Transform trans = this.transform.FindChild("Bank_Team/RePWBox");
        if (trans)
        {
            Obj_ResetBank = trans.gameObject;
        }

        trans = this.transform.FindChild("Bank_Team/RePWBox/Button_Close");
        if (trans)
        {
            UIBtn_ResetBankClose = trans.GetComponent<UIButton>();
            EventDelegate.Set(UIBtn_ResetBankClose.onClick, OnBtnResetBankClose);
        }

        trans = this.transform.FindChild("Bank_Team/RePWBox/Button_OK");
        if (trans)
        {
            UIBtn_ResetBankConfirm = trans.GetComponent<UIButton>();
            EventDelegate.Set(UIBtn_ResetBankConfirm.onClick, OnBtnResetBankConfirm);
        }

        // The withdraw tab and the transfer tab each have a reset button, and both open the same
        // reset box.
        trans = this.transform.FindChild("Bank_Team/Out_Team/Button_RePW");
        if (trans)
        {
            UIBtn_PutOutResetBank = trans.GetComponent<UIButton>();
            EventDelegate.Set(UIBtn_PutOutResetBank.onClick, OnBtnResetBank);
        }

        trans = this.transform.FindChild("Bank_Team/ZZ_Team/Button_RePW");
        if (trans)
        {
            UIBtn_ZZResetBank = trans.GetComponent<UIButton>();
            EventDelegate.Set(UIBtn_ZZResetBank.onClick, OnBtnResetBank);
        }

        trans = this.transform.FindChild("Bank_Team/RePWBox/Input_Old");
        if (trans)
        {
            UIInput_ResetBankPassOld = trans.GetComponent<UIInput>();
        }
        trans = this.transform.FindChild("Bank_Team/RePWBox/Input_New");
        if (trans)
        {
            UIInput_ResetBankPassNew = trans.GetComponent<UIInput>();
            // Only the new-password box gets a change filter. The old and confirm boxes take any
            // text and are checked only when the user confirms.
            EventDelegate.Set(UIInput_ResetBankPassNew.onChange, OnResetBankInputNewPassChange);
            
        }
        trans = this.transform.FindChild("Bank_Team/RePWBox/Input_ReNew");
        if (trans)
        {
            UIInput_ResetBankPassConfirm = trans.GetComponent<UIInput>();
        }
        trans = this.transform.FindChild("Bank_Team/BankBG/Sprite_Title");
        if (trans)
        {
            UISprite_BankNote = trans.GetComponent<UISprite>();
        }
        trans = this.transform.FindChild("Bank_Team/Label_Bank_Font");
        if (trans)
        {
            UILbl_BankNote = trans.GetComponent<UILabel>();
        }

        // The labels are read from the ZZ_Team children here rather than in Start, so the transfer
        // inputs are set up during Awake.
        SetUIInfo();
    }

    /// <summary>
    /// The transfer target is an account name when the player logged in by account, and a numeric
    /// user ID otherwise. Hints, character limits, validation and keyboard type are switched to
    /// match, and ValidateAccountOrId uses the same switch.
    /// </summary>
    void SetUIInfo()
    {
        Transform trans = this.transform.FindChild("Bank_Team/ZZ_Team/Label_ID_Font");
        if (trans)
        {
            Label_ID_Font = trans.GetComponent<UILabel>();
        }
        trans = this.transform.FindChild("Bank_Team/ZZ_Team/Label_ReID_Font");
        if (trans)
        {
            Label_ReID_Font = trans.GetComponent<UILabel>();
        }
        if (HallManager.Instance.IsAccountLogin)
        {
            UIInput_ZZAcount.defaultText = "请输入赠送账号";
            UIInput_ZZReAcount.defaultText = "请再次确认账号";
            UIInput_ZZAcount.validation = UIInput.Validation.None;
            UIInput_ZZReAcount.validation = UIInput.Validation.None;
            UIInput_ZZAcount.keyboardType = UIInput.KeyboardType.NamePhonePad;
            UIInput_ZZReAcount.keyboardType = UIInput.KeyboardType.NamePhonePad;
            UIInput_ZZAcount.characterLimit = 20;
            UIInput_ZZReAcount.characterLimit = 20;
            if (Label_ID_Font) { Label_ID_Font.text = "赠送账号"; }
            if (Label_ReID_Font) { Label_ReID_Font.text = "确认账号"; }
        }
        else
        {
            // In ID mode the Integer validation and the 10-character limit hold the box to digits.
            // IdValidate still parses the text into a uint.
            UIInput_ZZAcount.defaultText = "请输入赠送ID";
            UIInput_ZZReAcount.defaultText = "请再次确认ID";
            UIInput_ZZAcount.characterLimit = 10;
            UIInput_ZZReAcount.characterLimit = 10;
            UIInput_ZZAcount.validation = UIInput.Validation.Integer;
            UIInput_ZZReAcount.validation = UIInput.Validation.Integer;
            UIInput_ZZAcount.keyboardType = UIInput.KeyboardType.NumberPad;
            UIInput_ZZReAcount.keyboardType = UIInput.KeyboardType.NumberPad;
            if (Label_ID_Font) { Label_ID_Font.text = "赠送ID"; }
            if (Label_ReID_Font) { Label_ReID_Font.text = "确认ID"; }
        }
    }

    /// <summary>
    /// The gift-coin tab and its team are hidden every time here, so OnToggleZengBiChange runs only
    /// if another component enables that toggle.
    /// </summary>
    void Start()
    {
        InitEvent();
        UIToggle_ZengBi.gameObject.SetActive(false);
        Obj_ZBTeam.gameObject.SetActive(false);
        // A stored int of 1 under the user-ID key means the bank password has been changed;
        // ResetBankConfirm writes that 1 on success. Until then a default-password hint is shown,
        // chosen by HallManager.Login_Way.
        bool playerPassFirstChange = CommonManager.GetIntPlayerPrefs(CommonBase._MyUserInfo.uiUserID.ToString(), 0) == 1;
		string defaultPassNote = "请输入密码";
		if(!playerPassFirstChange)
		{
			if(HallManager.Login_Way == 3)
			{
				defaultPassNote = "默认密码为12345678";
			}
			else if(HallManager.Login_Way == 4)
			{
				defaultPassNote = "默认密码为112233";
			}
			else
			{
				defaultPassNote = "默认密码为登录密码";
			}
		}
        // ConfigInfo.IsBank picks between the "bank" and "balance" title sprite and label. The
        // same flag picks the wording of the over-limit messages for withdraw and transfer.
        if (ConfigInfo.IsBank)
        {
            if (UISprite_BankNote) { UISprite_BankNote.spriteName = "UI_Bank_Teg_A"; }
            if (UILbl_BankNote) { UILbl_BankNote.text = "银 行:"; }
        }
        else
        {
            if (UISprite_BankNote) { UISprite_BankNote.spriteName = "UI_Bank_Teg"; }
            if (UILbl_BankNote) { UILbl_BankNote.text = "余 额:"; }
        }

        // The sprite is resized to its native pixel size because the two title sprites may differ
        // in size.
        if (UISprite_BankNote) { UISprite_BankNote.MakePixelPerfect(); }
		if(UIInput_PutOutPass)
		{
			// The hint is written straight to each input's label text rather than to defaultText,
			// so it shows in the empty box.
			UIInput_PutOutPass.label.text = defaultPassNote;
		}
		if(UIInput_ZZPass)
		{
			UIInput_ZZPass.label.text = defaultPassNote;
		}
		if(UIInput_ResetBankPassOld)
		{
			UIInput_ResetBankPassOld.label.text = defaultPassNote;
		}
		// Balances are filled only after the toggles are set up, because ShowBankMoneyInfo may
		// hide the transfer tab.
		ShowBankMoneyInfo();
    }

    /// <summary>
    /// Public so other code can refresh the labels after a bank reply. The coin labels add the
    /// money name; the two gift-coin labels are bare numbers, which OnBtnZBConfirm later parses.
    /// </summary>
    public void ShowBankMoneyInfo()
    {
        UILbl_Money.text = CommonBase._MyUserInfo.iMoney.ToString() + " " + CommonManager.GetMoneyName();
        UILbl_BankMoney.text = CommonBase._MyUserInfo.iBank.ToString() + " " + CommonManager.GetMoneyName();
        UILbl_TotalZB.text = CommonBase._MyUserInfo.iTotalGiveMoney.ToString();
        UILbl_UnLockZB.text = CommonBase._MyUserInfo.iUnlockGiveMoney.ToString();
        // The transfer tab is hidden when the server config's iTransFlag is 0 or the client config
        // turns transfers off. This method only hides the tab and never shows it again.
        if (HallManager.MONEY_TRANS_CONFIG.iTransFlag == 0 || !ConfigInfo.IsOpenTransfer)
        {
            UIToggle_ZengSong.gameObject.SetActive(false);
            Obj_ZengSongTeam.SetActive(false);
        }
    }

    /// <summary>
    /// Close, back and the withdraw buttons are bound without a null check, so these four must be
    /// assigned. Every other binding is skipped when its field is null.
    /// </summary>
    void InitEvent()
    {
        EventDelegate.Set(UIBtn_Close.onClick, OnBtnClosePress);
        EventDelegate.Set(UIBtn_BackClose.onClick, OnBtnClosePress);
        EventDelegate.Set(UIBtn_PutOutAll.onClick, OnBtnPutOutAllPress);
        EventDelegate.Set(UIBtn_PutOutOK.onClick, OnBtnPutOutPress);
        if (UIBtn_PutInAll != null)
        {
            EventDelegate.Set(UIBtn_PutInAll.onClick, OnBtnPutInAllPress);
        }
        if (UIBtn_PutInOK != null)
        {
            EventDelegate.Set(UIBtn_PutInOK.onClick, OnBtnPutInPress);
        }
        if (UIToggle_PutIn != null)
        {
            EventDelegate.Set(UIToggle_PutIn.onChange, OnTogglePutInChange);
        }
        if (UIToggle_PutOut != null)
        {
            EventDelegate.Set(UIToggle_PutOut.onChange, OnTogglePutOutChange);
        }
        if (UIToggle_ZengSong != null)
        {
            EventDelegate.Set(UIToggle_ZengSong.onChange, OnToggleZengSongChange);
        }
        if (UIToggle_ZengBi != null)
        {
            EventDelegate.Set(UIToggle_ZengBi.onChange, OnToggleZengBiChange);
        }
        if (UIBtn_ZZAll != null)
        {
            EventDelegate.Set(UIBtn_ZZAll.onClick, OnBtnZZAllPress);
        }
        if (UIBtn_ZZConfirm != null)
        {
            EventDelegate.Set(UIBtn_ZZConfirm.onClick, OnBtnZZConfirmPress);
            
        }
        if (UIBtn_ZBConfirm != null)
        {
            EventDelegate.Set(UIBtn_ZBConfirm.onClick, OnBtnZBConfirm);
        }
        if (UIBtn_ZBAll != null)
        {
            EventDelegate.Set(UIBtn_ZBAll.onClick, OnBtnZBAll);
        }
        if (UIInput_InMoney != null)
        {
            EventDelegate.Set(UIInput_InMoney.onChange, OnInputInMoneyChange);
        }
        if (UIInput_PutOutMoney != null)
        {
            EventDelegate.Set(UIInput_PutOutMoney.onChange, OnInputOutMoneyChange);
        }
        if (UIInput_ZZMoney != null)
        {
            EventDelegate.Set(UIInput_ZZMoney.onChange, OnInputZZMoneyChange);
        }
        
    }

    #region 各种Toggle改变的影响

    /// <summary>
    /// Each toggle shows or hides its own team object to match its value. Switching tabs in NGUI
    /// fires one toggle off and another on, so one team ends up visible.
    /// </summary>
    void OnTogglePutInChange()
    {
        if (UIToggle_PutIn.value)
        {
            Obj_PutInTeam.SetActive(true);
        }
        else
        {
            Obj_PutInTeam.SetActive(false);
        }
    }

    void OnTogglePutOutChange()
    {
        if (UIToggle_PutOut.value)
        {
            Obj_PutOutTeam.SetActive(true);
        }
        else
        {
            Obj_PutOutTeam.SetActive(false);
        }
    }
    void OnToggleZengBiChange()
    {
        if (UIToggle_ZengBi.value)
        {
            Obj_ZBTeam.SetActive(true);
        }
        else
        {
            Obj_ZBTeam.SetActive(false);
        }
    }
    /// <summary>
    /// When the transfer tab opens, the minimum transfer is written into the amount box's label as
    /// a short figure. For example an iTransMin of 25000 gives 2.5 and 万, 1500 gives 1.5 and 千,
    /// 10000 gives 10 and 千 (the test is strictly greater than), and 800 stays 800.
    /// </summary>
    void OnToggleZengSongChange()
    {
        if (UIToggle_ZengSong.value)
        {
            Obj_ZengSongTeam.SetActive(true);
            string showrestmoney = string.Empty;
            if (HallManager.MONEY_TRANS_CONFIG.iTransMin > 10000)
            {
                showrestmoney = HallManager.MONEY_TRANS_CONFIG.iTransMin / 10000.0 + "万";
            }
            else if (HallManager.MONEY_TRANS_CONFIG.iTransMin > 1000)
            {
                showrestmoney = HallManager.MONEY_TRANS_CONFIG.iTransMin / 1000.0 + "千";
            }
            else
            {
                showrestmoney = HallManager.MONEY_TRANS_CONFIG.iTransMin.ToString();
            }
            UIInput_ZZMoney.label.text = "转账最低限制" + showrestmoney;
        }
        else
        {
            Obj_ZengSongTeam.SetActive(false);
        }
    }
    #endregion

    #region 关于里面按钮的一些调用
    /// <summary>
    /// Accepts one or more ASCII digits only, so signs, spaces and decimal points fail.
    /// </summary>
    public bool RegexNum(string str)
    {
        return Regex.IsMatch(str, @"^[0-9]+$");
    }
    /// <summary>
    /// Accepts one or more ASCII letters, digits, underscores or hyphens. It is used both for
    /// account names and for new bank passwords.
    /// </summary>
    public bool RegexName(string str)
    {         
        return Regex.IsMatch(str,@"^[A-Za-z0-9_-]+$");
    }
    /// <summary>
    /// Keeps the deposit box digits-only. With OldInMoney at "12", typing "12a" fails the regex and
    /// the box goes back to "12", while typing "123" is kept and stored.
    /// </summary>
    void OnInputInMoneyChange()
    {
        if (!string.IsNullOrEmpty(UIInput_InMoney.value))
        {
            if (RegexNum(UIInput_InMoney.value))
            {
                OldInMoney = UIInput_InMoney.value;
            }
            else
            {
                UIInput_InMoney.value = OldInMoney;
            }
        }
        else
        {
            // Clearing the box also clears the stored value, so the next invalid edit falls back
            // to empty rather than to an old number.
            OldInMoney = string.Empty;
            UIInput_InMoney.value = OldInMoney;
        }

    }
    void OnInputOutMoneyChange()
    {
        if (!string.IsNullOrEmpty(UIInput_PutOutMoney.value))
        {
            if (RegexNum(UIInput_PutOutMoney.value))
            {
                OldOutMoney = UIInput_PutOutMoney.value;
            }
            else
            {
                UIInput_PutOutMoney.value = OldOutMoney;
            }

        }
        else
        {
            OldOutMoney = string.Empty;
            UIInput_PutOutMoney.value = OldOutMoney;
        }
    }
    void OnInputZZMoneyChange()
    {
        if (!string.IsNullOrEmpty(UIInput_ZZMoney.value))
        {
            if (RegexNum(UIInput_ZZMoney.value))
            {
                OldZZMoney = UIInput_ZZMoney.value;
            }
            else
            {
                UIInput_ZZMoney.value = OldZZMoney;
            }
        }
        else
        {
            OldZZMoney = string.Empty;
            UIInput_ZZMoney.value = OldZZMoney;
        }
    }

    /// <summary>
    /// The new password may only be letters, digits, underscore or hyphen, and at most 16
    /// characters; any other edit goes back to the last valid text. The minimum length of 6 is
    /// checked only in ResetBankConfirm.
    /// </summary>
    void OnResetBankInputNewPassChange()
    {
        if (!string.IsNullOrEmpty(UIInput_ResetBankPassNew.value))
        {
            if (RegexName(UIInput_ResetBankPassNew.value) && UIInput_ResetBankPassNew.value.Length <= 16)
            {
                OldResetBankNewPass = UIInput_ResetBankPassNew.value;
            }
            else
            {
                UIInput_ResetBankPassNew.value = OldResetBankNewPass;
            }
        }
        else
        {
            // This branch only resets the stored copy and does not write the box back, unlike the
            // amount filters.
            OldResetBankNewPass = string.Empty;
        }
    }

    /// <summary>
    /// Fills in the whole bank balance. Setting value fires OnInputOutMoneyChange, which accepts it
    /// because it is all digits.
    /// </summary>
    void OnBtnPutOutAllPress()
    {
        UIInput_PutOutMoney.value = CommonBase._MyUserInfo.iBank.ToString();

    }
    /// <summary>
    /// Trim, then uint.TryParse, rejects empty, negative and too-large text. The money &lt;= 0 test
    /// therefore only catches 0. The amount must not exceed iBank before the password step in
    /// PutOutMoney.
    /// </summary>
    void OnBtnPutOutPress()
    {
        string inputMoney = UIInput_PutOutMoney.value.Trim();
        uint money = 0;
        if (!uint.TryParse(inputMoney, out money) || money <= 0)
        {
            Loading.Instance.ShowNoteMsg("请输入正确的取出数量！");
            return;
        }
        if (money > CommonBase._MyUserInfo.iBank)
        {
			Loading.Instance.ShowNoteMsg("输入的取出数量不能大于" + (ConfigInfo.IsBank?"银行":"余额") + "中的" + CommonManager.GetMoneyName() + "！");
            return;
        }
        PutOutMoney(money);
    }

    /// <summary>
    /// The password is never sent as typed. The first 16 bytes from CommonManager.EncryptPwd become
    /// two-digit lowercase hex, for example byte 0x0A becomes "0a", so 16 bytes give 32 characters,
    /// which are packed into a 50-byte field.
    /// </summary>
    void PutOutMoney(uint money)
    {
        string passWord = UIInput_PutOutPass.value;
        if (string.IsNullOrEmpty(passWord))
        {
            Loading.Instance.ShowNoteMsg("请输入安全口令！");
            return;
        }
        string md5pwd = string.Empty;
        byte[] btpwd = CommonManager.EncryptPwd(passWord);
        for (int i = 0; i < 16 && i < btpwd.Length; ++i)
        {
            md5pwd += btpwd[i].ToString("x2");
        }
        Loading.Instance.ShowLoadingMsg("正在取出！", "操作超时！");
        // The reply is not handled here. The loading message stays up until other code hides it or
        // its timeout text is shown.
        MSG_GR_S_CheckMoneyWithPwd_t msg_t = new MSG_GR_S_CheckMoneyWithPwd_t(0);
        msg_t.uCount = money;
        msg_t.UserID = CommonBase._MyUserInfo.uiUserID;
        msg_t.szMD5Pass = CommonManager.StringToByteArray(md5pwd, 50);
        NetController.Instance.ZServerManager.ZServerSocket.SendData<MSG_GR_S_CheckMoneyWithPwd_t>(msg_t, (int)MAIN_CMD.MDM_GR_BANK, (int)SUB_CMD.SUB_GR_TAKE_MONEY);
    }

    void OnBtnPutInAllPress()
    {
        UIInput_InMoney.value = CommonBase._MyUserInfo.iMoney.ToString();
    }
    /// <summary>
    /// Deposits send no password. The amount must be a positive uint no larger than the coins on
    /// hand (iMoney).
    /// </summary>
    void OnBtnPutInPress()
    {
        Debug.Log("存钱");
        string inputMoney = UIInput_InMoney.value.Trim();
        uint money = 0;
        if (!uint.TryParse(inputMoney, out money) || money <= 0)
        {
            Loading.Instance.ShowNoteMsg("请输入正确的存入数量！");
            return;
        }
        if (money > CommonBase._MyUserInfo.iMoney)
        {
            Loading.Instance.ShowNoteMsg("输入的存入数量不能大于身上的" + CommonManager.GetMoneyName() + "！");
            return;
        }
        PutInMoney(money);
    }

    /// <summary>
    /// Fills in the bank balance, since gifts are taken from the bank, not from pocket coins.
    /// </summary>
    void OnBtnZZAllPress()
    {
        UIInput_ZZMoney.value = CommonBase._MyUserInfo.iBank.ToString();
    }
    /// <summary>
    /// Checks run in this order: target and confirmation, amount, amount against bank balance,
    /// password present, then minimum transfer. The first failure shows a note and stops, so no box
    /// or message appears.
    /// </summary>
    void OnBtnZZConfirmPress()
    {
        string account = UIInput_ZZAcount.value.Trim();
        string reAccount = UIInput_ZZReAcount.value.Trim();
        string money = UIInput_ZZMoney.value.Trim();
        string passWord = UIInput_ZZPass.value;
        bool isValidate = ValidateAccountOrId(account, reAccount);
        if (!isValidate)
        {
            return;
        }

        uint inMoney = 0;
        if (!uint.TryParse(money, out inMoney) || inMoney <= 0)
        {
            Loading.Instance.ShowNoteMsg("请输入正确的赠送数量！");
            return;
        }
        if (inMoney > CommonBase._MyUserInfo.iBank)
        {
			Loading.Instance.ShowNoteMsg("输入的赠送数量不能大于" + (ConfigInfo.IsBank?"银行":"余额") + "中的" + CommonManager.GetMoneyName() + "！");
            return;
        }
        if (string.IsNullOrEmpty(passWord))
        {
            Loading.Instance.ShowNoteMsg("请输入密码！");
            return;
        }
        string password = string.Empty;
        // Same hex encoding of the first 16 EncryptPwd bytes as in PutOutMoney.
        byte[] btPwd = CommonManager.EncryptPwd(passWord);
        for (int i = 0; i < 16 && i < btPwd.Length; ++i)
        {
            password += btPwd[i].ToString("x2");
        }

        // The minimum is shown with the same 万/千 shortening as in OnToggleZengSongChange; for
        // example an iTransMin of 20000 and an amount of 5000 reports 2 and 万.
        if (inMoney < HallManager.MONEY_TRANS_CONFIG.iTransMin)
        {
            string showrestmoney = string.Empty;
            if (HallManager.MONEY_TRANS_CONFIG.iTransMin > 10000)
            {
                showrestmoney = HallManager.MONEY_TRANS_CONFIG.iTransMin / 10000.0 + "万";
            }
            else if (HallManager.MONEY_TRANS_CONFIG.iTransMin > 1000)
            {
                showrestmoney = HallManager.MONEY_TRANS_CONFIG.iTransMin / 1000.0 + "千";
            }
            else
            {
                showrestmoney = HallManager.MONEY_TRANS_CONFIG.iTransMin.ToString();
            }
            Loading.Instance.ShowNoteMsg("赠送的数量不能少于" + showrestmoney);
            return;
        }

        // Nothing is sent until the player accepts this box. The box shows the trimmed amount text
        // rather than the parsed number.
        Loading.Instance.ShowBoxMsg("您确定要赠送给" + account + "这个玩家" + money + CommonManager.GetMoneyName() + "吗？", () =>
        {
            Loading.Instance.ShowLoadingMsg("正在赠送！", "操作超时！");
            if (HallManager.Instance.IsAccountLogin)
            {
                // The login mode is read again inside the callback. In ID mode, uint.Parse relies
                // on IdValidate having already parsed the same text. Both paths send an empty
                // 50-byte certify code.
                ZZViaAccount(account, inMoney, password, new byte[50]);
            }
            else
            {
                ZZViaId(uint.Parse(account), inMoney, password, new byte[50]);
            }
        });
    }

    /// <summary>
    /// Picks the account-name or numeric-ID checks using the same IsAccountLogin flag that set up
    /// the inputs in SetUIInfo.
    /// </summary>
    bool ValidateAccountOrId(string account, string reAccount)
    {
        return HallManager.Instance.IsAccountLogin?
            AccountValidate(account, reAccount) : IdValidate(account, reAccount);
    }

    /// <summary>
    /// Returns false after showing the first failing check: empty, not matching RegexName, equal to
    /// the player's own szLoginID, empty confirmation, or the two entries differing.
    /// </summary>
    bool AccountValidate(string account, string reAccount) 
    {
        if (string.IsNullOrEmpty(account))
        {
            Loading.Instance.ShowNoteMsg("好友账号不能为空！");
            return false;
        }
        if (!RegexName(account))
        {
            Loading.Instance.ShowNoteMsg("请输入正确的好友账号");
            return false;
        }
        if (account == CommonBase._MyUserInfo.szLoginID)
        {
            Loading.Instance.ShowNoteMsg("赠送的账号不能是自己的账号！");
            return false;
        }
        if (string.IsNullOrEmpty(reAccount))
        {
            Loading.Instance.ShowNoteMsg("确认账号不能为空！");
            return false;
        }
        // The comparison is exact and case-sensitive.
        if (!account.Equals(reAccount))
        {
            Loading.Instance.ShowNoteMsg("两次输入的转入账号不相同！");
            return false;
        }
        return true;
    }

    /// <summary>
    /// The ID must parse as a uint above 0 and differ from the player's own uiUserID. The
    /// confirmation is compared as text, so "007" and "7" count as different even though both parse
    /// to 7.
    /// </summary>
    bool IdValidate(string account, string reAccount) 
    {
        if (string.IsNullOrEmpty(account))
        {
            Loading.Instance.ShowNoteMsg("好友ID不能为空！");
            return false;
        }
        uint id;
        if (!uint.TryParse(account, out id) || id <= 0 )
        {
            Loading.Instance.ShowNoteMsg("请输入正确的好友ID号（不能小于等于0且须为整数）！");
            return false;
        }
        if (id == CommonBase._MyUserInfo.uiUserID)
        {
            Loading.Instance.ShowNoteMsg("赠送的ID号不能是自己的ID号！");
            return false;
        }
        if (string.IsNullOrEmpty(reAccount))
        {
            Loading.Instance.ShowNoteMsg("确认ID不能为空！");
            return false;
        }
        if (!account.Equals(reAccount))
        {
            Loading.Instance.ShowNoteMsg("两次输入的转入ID号不相同！");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Sends a transfer by account name. The name goes into a 61-byte field and the hex password
    /// into a 50-byte field, as StringToByteArray lays them out.
    /// </summary>
    void ZZViaAccount(string accountName, uint uMoney, string password, byte[] szCertifyCode) {
        MSG_TRANS_MONEY msg = new MSG_TRANS_MONEY();
        msg.szDestName = CommonManager.StringToByteArray(accountName, 61);
        msg.uMoney = uMoney;
        msg.szMD5Pass = CommonManager.StringToByteArray(password, 50);
        msg.szCertifyCode = szCertifyCode;
        NetController.Instance.ZServerManager.ZServerSocket.SendData(msg, (int)MAIN_CMD.MDM_GR_BANK, (int)SUB_CMD.SUB_GR_ACCOUNT_TRANS);
    }
    /// <summary>
    /// Same as ZZViaAccount but aimed at a numeric user ID, with its own sub-command.
    /// </summary>
    void ZZViaId(uint accountId, uint uMoney, string password, byte[] szCertifyCode) {
        MSG_TRANS_MONEY_BYUSERID msg = new MSG_TRANS_MONEY_BYUSERID();
        msg.uDestUserID = accountId;
        msg.uMoney = uMoney;
        msg.szMD5Pass = CommonManager.StringToByteArray(password, 50);
        msg.szCertifyCode = szCertifyCode;
        NetController.Instance.ZServerManager.ZServerSocket.SendData(msg, (int)MAIN_CMD.MDM_GR_BANK, (int)SUB_CMD.SUB_GR_USERID_TRANS);
    }

    /// <summary>
    /// Copies the label text rather than the user field, so it uses whatever ShowBankMoneyInfo last
    /// wrote.
    /// </summary>
    void OnBtnZBAll()
    {
        UIInput_ZBNum.value = UILbl_UnLockZB.text;
    }
    /// <summary>
    /// Gift coins use int, not uint. The upper limit is read back by parsing the unlocked-gift
    /// label, so that label must hold a plain integer, as ShowBankMoneyInfo writes it.
    /// </summary>
    void OnBtnZBConfirm()
    {
        string inputMoney = UIInput_ZBNum.value.Trim();
        int money = 0;
        if (!int.TryParse(inputMoney, out money) || money <= 0)
        {
            Loading.Instance.ShowNoteMsg("请输入正确的取出数量！");
            return;
        }
        if (money > int.Parse(UILbl_UnLockZB.text))
        {
            Loading.Instance.ShowNoteMsg("输入的取出数量不能大于可提取的赠币！");
            return;
        }

        Loading.Instance.ShowLoadingMsg("正在提取！", "操作超时！");
        MSG_C_UNLOCK_GIVE_MONEY msg = new MSG_C_UNLOCK_GIVE_MONEY();
        msg.iUserID = CommonBase._MyUserInfo.uiUserID;
        msg.iUnlockMoneyCnt = money;

        NetController.Instance.ZServerManager.ZServerSocket.SendData(msg, (int)MAIN_CMD.MDM_GR_BANK, (int)SUB_CMD.SUB_GR_UNLOCK_GIVE_MONEY);
    }
    #endregion

    /// <summary>
    /// Sends the deposit with no password; the amount was already checked against pocket coins in
    /// OnBtnPutInPress.
    /// </summary>
    void PutInMoney(uint money)
    {
        Loading.Instance.ShowLoadingMsg("正在存入！", "操作超时！");
        MSG_GR_S_CheckMoney msg = new MSG_GR_S_CheckMoney();
        msg.uCount = money;
        msg.UserID = CommonBase._MyUserInfo.uiUserID;
        NetController.Instance.ZServerManager.ZServerSocket.SendData(msg, (int)MAIN_CMD.MDM_GR_BANK, (int)SUB_CMD.SUB_GR_SAVE_MONEY);
    }
    
    #region 关闭面板与更重置密码的相关接口
    /// <summary>
    /// Clears the static Instance before the panel is destroyed, so other code can test Instance to
    /// see whether the panel is open.
    /// </summary>
    public void OnBtnClosePress()
    {
		Instance = null;
        Loading.Instance.DestroyGameObject(gameObject);
    }

    /// <summary>
    /// Shows the reset box over whichever tab opened it; the current tab stays as it was.
    /// </summary>
    void OnBtnResetBank()
    {
        Obj_ResetBank.gameObject.SetActive(true);
    }
    /// <summary>
    /// Clears all three password boxes before hiding the box, so earlier input does not show the
    /// next time it opens.
    /// </summary>
    void OnBtnResetBankClose()
    {
        UIInput_ResetBankPassOld.value = string.Empty;
        UIInput_ResetBankPassNew.value = string.Empty;
        UIInput_ResetBankPassConfirm.value = string.Empty;
        Obj_ResetBank.gameObject.SetActive(false);
    }
    /// <summary>
    /// Runs as a coroutine because the request must yield while the web call is in flight.
    /// </summary>
    void OnBtnResetBankConfirm()
    {
        StartCoroutine(ResetBankConfirm());
    }

    /// <summary>
    /// Checks that the old and new passwords are present, the new one is 6 to 16 characters long
    /// and the confirmation matches. It then posts uId, pType and both passwords as a form query,
    /// encoded as UTF-8, to EditUserPwd.britetro.
    /// </summary>
    IEnumerator ResetBankConfirm()
    {
        string oldPass = UIInput_ResetBankPassOld.value;
        string newPass = UIInput_ResetBankPassNew.value;
        string confirmPass = UIInput_ResetBankPassConfirm.value;
        if (string.IsNullOrEmpty(oldPass))
        {
            Loading.Instance.ShowNoteMsg("原密码不能为空！");
            yield break;
        }
        if (string.IsNullOrEmpty(newPass))
        {
            Loading.Instance.ShowNoteMsg("新密码不能为空！");
            yield break;
        }
        if (newPass.Length < 6 || newPass.Length > 16)
        {
            Loading.Instance.ShowNoteMsg("新密码长度不正确，不能小于6位或者大于16位！");
            yield break;
        }
        if (!confirmPass.Equals(newPass))
        {
            Loading.Instance.ShowNoteMsg("两次输入的密码不一致！");
            yield break;
        }
        Loading.Instance.ShowLoadingMsg("正在加载中", "加载超时！");
        List<Parameter> param = new List<Parameter>();
        param.Add(new Parameter("uId", CommonBase._MyUserInfo.uiUserID.ToString()));
        param.Add(new Parameter("pType", "2"));
        param.Add(new Parameter("oldPwd", oldPass));
        param.Add(new Parameter("newPwd", newPass));
        string webUrl = ConfigInfo.WEB_SERVICE_URL + "/EditUserPwd.britetro";
        Debug.Log("  请求修改银行密码功能 webUrl:" + ConfigInfo.WEB_SERVICE_URL + "/EditUserPwd.britetro");
        // All spaces are removed from the built query string. Because the password filter allows
        // no spaces in the new password, that value is unaffected.
        string query = ParameterUtils.GetParamesQuery(param).Replace(" ", string.Empty);
        WWW www = new WWW(webUrl, System.Text.Encoding.UTF8.GetBytes(query));
        // Resumes after the request finishes; the loading message is hidden whether or not it
        // failed.
        yield return www;
        Loading.Instance.HideLoadingMsg();
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("修改银行密码失败 @@@@@@ error:" + www.error);
            Loading.Instance.ShowNoteMsg("修改失败！");
        }
        else
        {
            string dataStr = www.text;
            Debug.Log("  @@@@@@@@@ dataStr:" + dataStr);
            // The reply is read as JSON with code and msg fields. Only a code equal to the string
            // "1000" counts as success; any other code shows the server's msg.
            JsonData jd = JsonMapper.ToObject(dataStr);
            string code = jd["code"].ToString();
            string msg = jd["msg"].ToString();
            if (code.Equals("1000"))
            {
                Loading.Instance.ShowNoteMsg("修改密码成功！");
                // Storing 1 under the user-ID key makes Start show the plain password hint instead
                // of a default-password hint from then on.
                PlayerPrefs.SetInt(CommonBase._MyUserInfo.uiUserID.ToString(), 1);
            }
            else
            {
                Loading.Instance.ShowNoteMsg(jd["msg"].ToString());
            }
        }
    }
    #endregion
}
