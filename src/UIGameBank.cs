/*
 * Runs a bank withdrawal dialog. Start wires the buttons and the amount filter, fills the cash and
 * bank labels from CommonBase._MyUserInfo, and registers this dialog as
 * NetWServer.Instance.UI_GameBank. Confirm validates the amount and password, turns the password
 * into a hex string and sends a withdraw request over the server socket. The dialog never changes
 * balances itself; ShowBankMoneyInfo re-reads them into the labels. Every button handler here
 * ignores right-button releases.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGameBank : MonoBehaviour {

    public UILabel UILbl_Money;
    public UILabel UILbl_BankMoney;
    public UIInput UIInput_PutOutMoney;
    public UIInput UIInput_PutOutPass;

    public UIButton UIBtn_Close;
    public UIButton UIBtn_Confirm;
    public UIButton UIBtn_All;

	// Use this for initialization
	void Start () {
        EventDelegate.Set(UIBtn_Close.onClick, OnBtnClosePress);
        EventDelegate.Set(UIBtn_Confirm.onClick, OnBetConfirmPress);
        EventDelegate.Set(UIBtn_All.onClick, OnBetAllPress);
        EventDelegate.Set(UIInput_PutOutMoney.onChange, OnPassChange1);
        UILbl_Money.text = CommonBase._MyUserInfo.iMoney.ToString();
        UILbl_BankMoney.text = CommonBase._MyUserInfo.iBank.ToString();
        NetWServer.Instance.UI_GameBank = this;
	}
    
    private void OnPassChange1()
    {
        // Keeps only the ASCII digits 0-9 and writes them back, e.g. "1a2-3" becomes "123". An
        // empty value returns early without a write.
        char[] chars = UIInput_PutOutMoney.value.ToCharArray();
        List<char> tempchar = new List<char>();
        if(chars.Length>0)
        {
            for(int i=0;i<chars.Length;i++)
            {
                char c = chars[i];
                if(c<='9' && c>='0')
                {
                    tempchar.Add(chars[i]);
                }
            }
        }
        else
        {
            return;
        }
		string sss = new string(tempchar.ToArray()); ;
        UIInput_PutOutMoney.value = sss;
    }

    private void OnPassChange2()
    {
        char[] chars = UIInput_PutOutPass.value.ToCharArray();
        List<char> tempchar = new List<char>();
        if (chars.Length > 0)
        {
            for (int i = 0; i < chars.Length; i++)
            {
                char c = chars[i];
                if (c <= '9' && c >= '0')
                {
                    tempchar.Add(chars[i]);
                }
            }
        }
        else
        {
            return;
        }
		string sss = new string(tempchar.ToArray()); ;
        UIInput_PutOutPass.value = sss;
    }

    /// <summary>
    /// 银行取钱
    /// </summary>
    public void OnBetConfirmPress()
    {
        if(Input.GetMouseButtonUp(1))
        {
            return;
        }
        AudioManager.PlayEffectAudio("bank2", null);
        // Comparing with false uses Unity's object truth test, so this is also true for a missing
        // or destroyed input.
        if (UIInput_PutOutMoney==false ||UIInput_PutOutMoney.value.Length <= 0)
        {
            //提示输入提取的钱！
            Loading.Instance.ShowNoteMsg("请输入要取的钱！");
            return;
        }
		int count;
        // Checks run in this order: amount present, amount a positive int, amount within the bank
        // balance, password present. TryParse also rejects values above int.MaxValue, so the uint
        // cast below never sees a negative.
        if (!int.TryParse(UIInput_PutOutMoney.value, out count) || count <= 0)
        {
            //提示输入提取的钱！
            Loading.Instance.ShowNoteMsg("请输入要取的钱！");
            return;
        }
        if (count>CommonBase._MyUserInfo.iBank)
        {
            //提示银行的钱不够！
            Loading.Instance.ShowNoteMsg("银行的钱不够，请先存钱！");
            return;
        }
        if (UIInput_PutOutPass.value.Length<=0)
        {
            Loading.Instance.ShowNoteMsg("请输入密码！");
            return;
        }
		MSG_GR_S_CheckMoneyWithPwd_t sendData;
		sendData = new MSG_GR_S_CheckMoneyWithPwd_t();
		sendData.UserID=CommonBase._MyUserInfo.uiUserID;
		sendData.uCount=(uint)count;
        //EncryptPassWord
        string result = string.Empty;
        byte[] pwd = CommonManager.EncryptPwd(UIInput_PutOutPass.value);
        // Takes at most the first 16 bytes of the encrypted password and writes each as two
        // lowercase hex digits, e.g. 0x0A gives "0a". Sixteen bytes give a 32-character string,
        // which is passed to StringToByteArray with a length of 50.
        for (int i = 0; i < 16 && i < pwd.Length; i++)
        {
            result += pwd[i].ToString("x2");
        }
        sendData.szMD5Pass = CommonManager.StringToByteArray(result, 50);
        NetWServer.Instance.WServerSocket.SendData<MSG_GR_S_CheckMoneyWithPwd_t>(sendData, 107, 2);
    }

    /// <summary>
    /// 关闭gameobject
    /// </summary>
    public void OnBtnClosePress()
    {
        if (Input.GetMouseButtonUp(1))
        {
            return;
        }
        CommonMonoMgr.Instance.DestroyGameObject(this.gameObject);
    }

    /// <summary>
    /// 取出银行全部存款
    /// </summary>
    public void OnBetAllPress()
	{
        if (Input.GetMouseButtonUp(1))
        {
            return;
        }
        // Only fills the amount box with the whole bank balance; the withdrawal still needs
        // Confirm.
        UIInput_PutOutMoney.value = CommonBase._MyUserInfo.iBank.ToString();
	}

    /// <summary>
    /// 显示金额
    /// </summary>
    public void ShowBankMoneyInfo()
    {
        UILbl_Money.text = CommonBase._MyUserInfo.iMoney.ToString();
        UILbl_BankMoney.text = CommonBase._MyUserInfo.iBank.ToString();
    }
}
