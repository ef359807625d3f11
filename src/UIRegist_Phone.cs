/*
 * Registers a new account by phone number with an SMS verification code. Start wires the buttons
 * and inputs, shows or hides the referral-code and sex fields according to ConfigInfo, and then
 * waits for the user agreement text loaded from the web service. The OK button checks the inputs
 * locally, stores the name and password in HallManager and starts CheckCodeRight, which asks the
 * web service to verify the code. On success CheckCodeRight either sends the registration message
 * over the already connected server socket or calls ConnnectZServer. The agreement buttons swap
 * the registration panel and the agreement panel.
 */
using System;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using Britetro.ServiceSDK.Data;
using LitJson;
using ICSharpCode.SharpZipLib.Zip;
using Britetro.ServiceSDK.Common;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;
using System.Security.Cryptography;

public class UIRegist_Phone : MonoBehaviour
{
    #region Public Variable
    public UIButton UIBtn_Close;
    public UIButton UIBtn_BackClose;
    public UIButton UI_Btn_LabProto;
    public UIButton UIBtn_GetCode;
    public UIButton UIBtn_OK;

    public UIInput UIInput_NewLoginName;
    public UIInput UIInput_NewPassword;
    public UIInput UIInput_ConfirmPassword;
	 public UIInput UIInput_Code;
    public UIInput UIInput_Agency;
    public UILabel Label_UserAgreement;

	 public GameObject Obj_SexTeam;
    public GameObject Obj_Regist;
   [System.NonSerialized]
    public UIHallLogin UILoginManager;

    public UIToggle Toggle_Male;
    public UIToggle Toggle_Female;
	 public UIToggle Toggle_Agree;
    public GameObject UserAgreement;
	#endregion
    /// <summary>
    /// Holds the last user name that passed RegexName, so a rejected edit can put the field back to
    /// it; OldPass does the same for the password field.
    /// </summary>
    string OldLoginName = string.Empty; //上一次用户名框的值
    string OldPass = string.Empty; //上一次密码框的值

    /// <summary>
    /// Returning IEnumerator makes Unity run Start as a coroutine, so the final yield keeps Start
    /// open until the agreement request has finished.
    /// </summary>
    private IEnumerator Start()
    {
        EventDelegate.Set(UIBtn_Close.onClick, OnBtnClosePress);
        EventDelegate.Set(UI_Btn_LabProto.onClick, ShowUserAgreement);
        EventDelegate.Set(UIBtn_OK.onClick, OnBtnOKPress);
        EventDelegate.Set(UIBtn_GetCode.onClick, OnBtnGetCodePress);
        EventDelegate.Set(UIInput_NewLoginName.onChange, OnInputUserNameChange);
        EventDelegate.Set(UIInput_NewPassword.onChange, OnInputPassWordChange);
        #region 是否需要邀请码
        // When the referral field is shown, its placeholder label says whether the code is
        // required; OnBtnOKPress enforces the required case separately.
        if (ConfigInfo.IsShowRegistAgency)
        {
            if (ConfigInfo.IsMustRegistAgency)//必填
			{
                UIInput_Agency.transform.FindChild("Label").GetComponent<UILabel>().text = "推荐码为正整数（必填）";
            }
			else//非必填
			{
				UIInput_Agency.transform.FindChild("Label").GetComponent<UILabel>().text = "推荐码为正整数（非必填）";
			}
        }
        else
        {
            UIInput_Agency.gameObject.SetActive(false);
        }
        #endregion

        #region 是否需要性别
        // With the sex group hidden, SendRegisterMsg does not read the toggles and always sends
        // bBoy as 1.
        if (!ConfigInfo.IsNeedRegistSex)
        {
            Obj_SexTeam.SetActive(false);
        }
        #endregion
        yield return StartCoroutine(LoadUserAgreementText());
    }

    #region 输入的判断
    /// <summary>
    /// 输入用户名的判断
    /// </summary>
    void OnInputUserNameChange()
    {
        // An empty field is let through without touching OldLoginName, so the restore point
        // survives a clear: after "ab" is accepted and the field is cleared, typing "#" puts "ab"
        // back.
        if (!string.IsNullOrEmpty(UIInput_NewLoginName.value))
        {
            if (RegexName(UIInput_NewLoginName.value))
                OldLoginName = UIInput_NewLoginName.value;
            else
                UIInput_NewLoginName.value = OldLoginName;
        }
    }


    /// <summary>
    /// 密码输入框的值改变是的判断
    /// </summary>
    void OnInputPassWordChange()
    {
        if (!string.IsNullOrEmpty(UIInput_NewPassword.value))
        {
            // The password field is filtered with the same character rule as the user name.
            if (RegexName(UIInput_NewPassword.value))
                OldPass = UIInput_NewPassword.value;
            else
                UIInput_NewPassword.value = OldPass;
        }
    }

    /// <summary>
    /// 判断密码是不是含有非法字符
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public bool RegexName(string str)
    {
        // The whole string must be one or more ASCII letters, digits, underscores or hyphens:
        // "abc_1-2" matches, while "ab c" or any non-ASCII text fails.
        bool flag = Regex.IsMatch(str, @"^[A-Za-z0-9_-]+$");
        return flag;
    }

	/// <summary>
	/// Example: "13812345678" (11 digits) matches, while "12812345678" and a 10-digit number do
	/// not.
	/// </summary>
	public bool RegexPhone(string str)
	{
		// One three-digit prefix 13x, 14x, 15x, 17x or 18x, then exactly eight digits.
		bool flag = Regex.IsMatch(str, @"^(((13[0-9]{1})|(15[0-9]{1})|(17[0-9]{1})|(14[0-9]{1})|(18[0-9]{1}))\d{8})$");
		return flag;
	}

    #endregion

    /// <summary>
    /// UILoginManager is not serialized, so it is never filled from the Inspector and has to be
    /// assigned from code before this runs.
    /// </summary>
    void OnBtnClosePress()
    {
        UILoginManager.UISprite_Login.spriteName = "UI_Login_Teg";
        UILoginManager.OnBtn_ID_PhoneLogin();
    }

    /// <summary>
    /// 注册界面请求验证码
    /// </summary>
    void OnBtnGetCodePress()
    {
        StartCoroutine(GetCodeClick());
    }

    /// <summary>
    /// Requests an SMS code for the phone number in the name field; an invalid number only shows a
    /// note and sends nothing.
    /// </summary>
    IEnumerator GetCodeClick()
    {
        string phone = UIInput_NewLoginName.value;
        if (RegexPhone(phone))
        {
            List<Parameter> param = new List<Parameter>();
            param.Add(new Parameter("phone", phone));
            param.Add(new Parameter("codeType", "9"));
            param.Add(new Parameter("msgType", "7"));
            param.Add(new Parameter("areaId", ConfigInfo.AreaID.ToString()));
            // Custom format with five f digits gives the local time down to hundred-thousandths of
            // a second.
            param.Add(new Parameter("dt", System.DateTime.Now.ToString("yyyyMMddHHmmssfffff")));

            string webUrl = ConfigInfo.WEB_SERVICE_URL + "/PhoneSendCode.britetro?" + ParameterUtils.GetParamesQuery(param);
            Debug.Log("手机发送验证码 webUrl:" + webUrl);
            // Removes every space from the URL, including any inside parameter values; the log
            // line above still shows the URL before this step.
            webUrl = webUrl.Replace(" ", string.Empty);
            WWW www = new WWW(webUrl);
            Loading.Instance.ShowLoadingMsg("正在操作，请稍候", "操作超时！");
            yield return www;
            Loading.Instance.HideLoadingMsg();
            if (!string.IsNullOrEmpty(www.error))
            {
                Loading.Instance.ShowNoteMsg("获取失败！");
            }
            else
            {
                string dataStr = www.text;
                // The reply is JSON with code, msg and data fields; "1000" means success, and on
                // any other code the data text is shown to the user.
                JsonData jd = JsonMapper.ToObject(dataStr);
                string code = jd["code"].ToString();
                string msg = jd["msg"].ToString();
                Debug.Log("  @@@@@@@@@ dataStr:" + dataStr + "code == " + code);
                if (code.Equals("1000"))
                {
                    Loading.Instance.ShowNoteMsg("验证码已经通过短信发送到您的手机,请注意查收");
                }
                else
                {
                    Loading.Instance.ShowNoteMsg("发送失败：" + jd["data"].ToString());
                }
            }
        }
        else
        {
            Loading.Instance.ShowNoteMsg("请输入正确的手机号码");
        }
    }

    /// <summary>
    /// 确认验证码是否正确
    /// </summary>
    /// <returns></returns>
    IEnumerator CheckCodeRight()
    {
        // The loading overlay shown by OnBtnOKPress is shown again here. On code "1000" it stays
        // up while registration continues; on a wrong code it is hidden before the note appears.
        string phone = UIInput_NewLoginName.value;
        if (RegexPhone(phone))
        {
            List<Parameter> param = new List<Parameter>();
            param.Add(new Parameter("phone", phone));
            param.Add(new Parameter("codeType", "9"));

            param.Add(new Parameter("phoneCode", UIInput_Code.value));

            string webUrl = ConfigInfo.WEB_SERVICE_URL + "/PhoneVailCode.britetro?" + ParameterUtils.GetParamesQuery(param);
            Debug.Log("验证手机验证码是否正确 webUrl:" + ConfigInfo.WEB_SERVICE_URL + "/PhoneVailCode.britetro");
            webUrl = webUrl.Replace(" ", string.Empty);
            WWW www = new WWW(webUrl);
            Loading.Instance.ShowLoadingMsg("正在操作，请稍候", "操作超时！");

            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Loading.Instance.ShowNoteMsg("获取失败！");
            }
            else
            {
                string dataStr = www.text;
                JsonData jd = JsonMapper.ToObject(dataStr);
                string code = jd["code"].ToString();
                string msg = jd["msg"].ToString();
                Debug.Log("  @@@@@@@@@ dataStr:" + dataStr + "code == " + code);
                if (code.Equals("1000"))
                {
                    // Only the connected branch sends the registration message from here; the
                    // other branch only starts a connection.
                    if (NetZServer.Instance.ZServerSocket.IsConnect)
                    {
                        SendRegisterMsg();
                    }
                    else
                    {
                        NetZServer.Instance.ConnnectZServer(true);
                    }

                    Debug.Log("正在请求手机注册");
                }
                else
                {
					Loading.Instance.HideLoadingMsg();
                    Loading.Instance.ShowNoteMsg("验证码错误");
                }
            }
        }
        else
        {
            Loading.Instance.ShowNoteMsg("请输入正确的手机号码");
        }
    }

    public void DestroyRegisterObject()
    {
        Loading.Instance.DestroyGameObject(gameObject);
    }

    /// <summary>
    /// Runs the checks in a fixed order, and the first failure shows a note and returns. The name
    /// and password are trimmed first, so a password of spaces counts as empty.
    /// </summary>
    public void OnBtnOKPress()
    {
        string loginName = UIInput_NewLoginName.value.Trim();
        string password = UIInput_NewPassword.value.Trim();
        string agencyStr = string.Empty;
        if (UIInput_Agency != null)
        {
            agencyStr = UIInput_Agency.value.Trim();
        }
        if (string.IsNullOrEmpty(loginName))
        {
            Loading.Instance.ShowNoteMsg("手机号不能为空！");
            return;
        }

        if (string.IsNullOrEmpty(password))
        {
            Loading.Instance.ShowNoteMsg("密码不能为空！");
            return;
        }

        // Counts the trimmed length: "abc12" (5) is rejected, "abc123" (6) passes, and 17
        // characters are rejected.
        if (password.Length < 6 || password.Length > 16)
        {
            Loading.Instance.ShowNoteMsg("密码长度不正确，不能小于6位或者大于16位！");
            return;
        }

        // An ordinal, case-sensitive comparison, so "Abc123" and "abc123" count as different.
        if (loginName.Equals(password))
        {
            Loading.Instance.ShowNoteMsg("用户名和密码不能一致,请重新输入！");
            return;
        }

        if (!Toggle_Agree.value)
        {
            Loading.Instance.ShowNoteMsg("请您先同意条款");
            return;
        }

        int agency = 0;
        if (!string.IsNullOrEmpty(agencyStr))
        {
            // TryParse accepts a leading sign, so "+5" becomes 5; "abc" and values beyond int
            // range fail, and "0" or "-3" are caught by the next check.
            if (!int.TryParse(agencyStr, out agency))
            {
                Loading.Instance.ShowNoteMsg("请输入正确的推荐码（大于0的整数）！");
                return;
            }
            if (agency <= 0)
            {
                Loading.Instance.ShowNoteMsg("推荐码要大于0！");
                return;
            }
        }

        // A non-empty but invalid code has already returned above, so in practice this only
        // catches an empty field when the code is required.
        if (ConfigInfo.IsShowRegistAgency && ConfigInfo.IsMustRegistAgency)
        {
            if (string.IsNullOrEmpty(agencyStr) || agency <= 0)
            {
                Loading.Instance.ShowNoteMsg("推荐码不能为空，请填写大于0的整数！");
                return;
            }
        }
        // The credentials are stored before the SMS code is verified.
        HallManager.LoginName = loginName;
        HallManager.Password = password;

        Loading.Instance.ShowLoadingMsg("正在注册中", "注册超时！");
        StartCoroutine(CheckCodeRight());
    }
	
	
    /// <summary>
    /// 发送注册游戏的消息
    /// </summary>
    public void SendRegisterMsg()
    {
        // Reads the inputs again instead of the HallManager copies. An agency text that fails to
        // parse leaves agency at 0, which falls back to ConfigInfo.WBFlag below.
        string loginName = UIInput_NewLoginName.value.Trim();
        string password = UIInput_NewPassword.value.Trim();
		string agencyStr = string.Empty;
		if (UIInput_Agency != null)
		{
			agencyStr = UIInput_Agency.value.Trim();
		}
		int agency = 0;
		int.TryParse(agencyStr, out agency);
        // The login name fills both the account name and the nickname, each written into a 20-byte
        // field.
        byte[] dealname = CommonManager.StringToByteArray(loginName, 20);
        byte[] nickname = CommonManager.StringToByteArray(loginName, 20);
        byte[] bypass = CommonManager.EncryptPwd(password);
        string str = string.Empty;
        // Hex-encodes at most the first 16 bytes of the encrypted password, two lowercase digits
        // per byte (bytes 0x0A, 0xFF give "0aff"), for at most 32 characters in a 50-byte field.
        for (int i = 0; i < 16 && i < bypass.Length; i++)
        {
            str += bypass[i].ToString("x2");
        }
        string identify = CommonManager.GetDeviceUniqueIdentifier() + "_" + ConfigInfo.Name_Platform;
        Debug.Log("唯一标识   identify:" + identify);
        MSG_C_REG_QUICK reg = new MSG_C_REG_QUICK(0);

        // With the sex choice enabled, a checked male toggle gives 1 and anything else gives 0.
        byte bBoy = 1;
        if (ConfigInfo.IsNeedRegistSex)
        {
            bBoy = (byte)(Toggle_Male.value ? 1 : 0);
        }
        reg.bBoy = bBoy;
        reg.szName = dealname;
        reg.nickName = nickname;
        reg.szMD5Pass = CommonManager.StringToByteArray(str, 50);
        reg.szToken = CommonManager.StringToByteArray(identify, 128);
        reg.iAreaID = ConfigInfo.AreaID;
		// A positive referral code typed by the user replaces the configured WBFlag.
		if (agency > 0)
		{
			reg.iWBFlag = agency;
		}
		else
		{
			reg.iWBFlag = ConfigInfo.WBFlag;
		}
        NetController.Instance.ZServerManager.ZServerSocket.SendData(reg, 100, 11);
    }

	void ShowUserAgreement()
	{
        UserAgreement.SetActive(true);
		Obj_Regist.SetActive(false);
	}

	public void HideUserAgreement()
	{
        // Returns early when the registration panel is already active, so an extra call does not
        // toggle the panels again.
        if(Obj_Regist.activeInHierarchy)
        {
            return;
        }

		UserAgreement.SetActive(false);
		Obj_Regist.SetActive(true);
	}

    /// <summary>
    /// 加载用户协议
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadUserAgreementText()
    {
        // Fetches the agreement for the configured area. Any reply code other than "1000" leaves
        // the label unchanged without a note; only a network error shows one.
        List<Parameter> param = new List<Parameter>();
        param.Add(new Parameter("areaId", ConfigInfo.AreaID.ToString()));
        string webUrl = ConfigInfo.WEB_SERVICE_URL + "/Treaty.britetro?" + ParameterUtils.GetParamesQuery(param);
        Debug.Log("  请求用户协议的详细内容 webUrl:" + webUrl);
        webUrl = webUrl.Replace(" ", string.Empty);
        WWW www = new WWW(webUrl);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Loading.Instance.ShowNoteMsg("获取用户协议失败！");
        }
        else
        {
            string dataStr = www.text;
            JsonData jd = JsonMapper.ToObject(dataStr);
            string code = jd["code"].ToString();
            string msg = jd["msg"].ToString();
            if (code.Equals("1000"))
            {
                string content = jd["data"].ToString();
                // Removes every HTML tag; &nbsp; is dropped instead of becoming a space, and only
                // three other entities are translated.
                string pattern = "</?[^>]*>";
                content = Regex.Replace(content, pattern, string.Empty);
                // Blank lines are collapsed by two passes, triple line breaks first: five CRLFs
                // become three after the first Replace and two after the second.
                content = Regex.Replace(content, "&nbsp;", string.Empty).Replace("&mdash;","—").Replace("&ldquo;", "“").Replace("&rdquo;","”").Replace("\r\n\r\n\r\n","\r\n").Replace("\r\n\r\n","\r\n");
                // The leading run of spaces indents the first line of the label text.
                content = "                                          " + content;
                Debug.Log("content:" + content);
                Label_UserAgreement.text = content;
            }
        }
    }
}
