/*
 * Drives the registration form. Start wires buttons and input filters, adapts the referral-code
 * field and sex toggles to ConfigInfo, then fetches the user agreement text. OnBtnOKPress
 * validates the fields, stores name and password on HallManager, and either sends the register
 * message at once or asks the ZServer connection to connect first, after which SendRegisterMsg
 * must be called to send it. SendRegisterMsg rereads the inputs rather than reusing the validated
 * values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Britetro.ServiceSDK.Common;
using LitJson;
using System;
using System.Text.RegularExpressions;
using Britetro.ServiceSDK.Data;

public class UIRegist : MonoBehaviour {
	
	public UIButton UIBtn_Close;
	public UIButton UIBtn_BackClose;
	
	public UIButton UI_Btn_LabProto;
	public UIButton UIBtn_OK;
	public UIInput UIInput_NewLoginName;
	public UIInput UIInput_NewPassword;	
	public UIInput UIInput_NickName;	
	public UIInput UIInput_Agency;	
	public UILabel Label_UserAgreement;
	public GameObject Obj_SexTeam;
	public GameObject Obj_Regist ;
	
	/// <summary>
	/// Last accepted values of the name and password inputs, restored when an edit adds a
	/// disallowed character.
	/// </summary>
	private string OldLoginName = string.Empty ;
	private string OldPass = string.Empty ;
	
	[System.NonSerialized]
	public UIHallLogin UILoginManager ;
	public UIToggle Toggle_Male, Toggle_Female, Toggle_Agree;
	
	public GameObject UserAgreement;
	
	// Use this for initialization
	IEnumerator Start () 
	{
		EventDelegate.Set(UIBtn_Close.onClick , OnBtnClosePress);
		EventDelegate.Set(UI_Btn_LabProto.onClick , ShowUserAgreement);
		EventDelegate.Set(UIBtn_OK.onClick , OnBtnOKPress);
		EventDelegate.Set(UIInput_NewLoginName.onChange , OnInputUserNameChange);
		EventDelegate.Set(UIInput_NewPassword.onChange , OnInputPassWordChange);

		if(ConfigInfo.IsShowRegistAgency)
		{
			// Only the text of the field's Label child changes here; the required rule itself is
			// enforced in OnBtnOKPress.
			if(ConfigInfo.IsMustRegistAgency)
			{
				UIInput_Agency.transform.FindChild("Label").GetComponent<UILabel>().text = "推荐码为正整数（必填）";
			}
			else
			{
				UIInput_Agency.transform.FindChild("Label").GetComponent<UILabel>().text = "推荐码为正整数（非必填）";
			}
		}
		else
		{
			UIInput_Agency.gameObject.SetActive(false);
		}
		

		if(!ConfigInfo.IsNeedRegistSex)
		{
			Obj_SexTeam.SetActive (false);
		}
		yield return StartCoroutine(LoadUserAgreementText());
	}
	
	void OnInputUserNameChange()
	{
		// Clearing the field is allowed and leaves OldLoginName as it was; with OldLoginName abc,
		// typing abc! reverts the field to abc.
		if(!string.IsNullOrEmpty(UIInput_NewLoginName.value))
		{
			if(RegexName(UIInput_NewLoginName.value))
			{
				OldLoginName = UIInput_NewLoginName.value ;
			}
			else
			{
				UIInput_NewLoginName.value = OldLoginName ;
			}
		}
	}
	
	void OnInputPassWordChange()
	{
		if(!string.IsNullOrEmpty(UIInput_NewPassword.value))
		{
			if(RegexName(UIInput_NewPassword.value))
			{
				OldPass = UIInput_NewPassword.value ;
			}
			else
			{
				UIInput_NewPassword.value = OldPass ;
			}
		}
	}
	
	public bool RegexName(string str)
	{
		// Accepts one or more ASCII letters, digits, underscores or hyphens; empty strings and
		// spaces fail.
		return Regex.IsMatch(str ,@"^[A-Za-z0-9_-]+$");
	}
	
	void OnBtnClosePress()
	{	
		UILoginManager.UISprite_Login.spriteName = "UI_Login_Teg" ;
		UILoginManager.OnBtn_Welcome_Login();
	}
	
	public void DestroyRegisterObject()
	{
		Loading.Instance.DestroyGameObject(this.gameObject) ;
	}
	
	public void OnBtnOKPress()
	{
		string loginName = UIInput_NewLoginName.value.Trim();
		string loginNickName = UIInput_NickName.value.Trim();
		string password = UIInput_NewPassword.value.Trim();

		string strWBFlag = string.Empty;
		if(UIInput_Agency != null)
		{
			strWBFlag =  UIInput_Agency.value.Trim();
		}
		
		
		if(string.IsNullOrEmpty(loginName))
		{
			Loading.Instance.ShowNoteMsg("账号不能为空！") ;
			return;
		}
		
		// Length limits are inclusive: name 6 to 15, nickname 2 to 12, password 6 to 16
		// characters; the nickname has no character filter.
		if(loginName.Length < 6 || loginName.Length > 15)
		{
			Loading.Instance.ShowNoteMsg("账号长度不正确，不能小于6位或者大于15位！") ;
			return;
		}
		
		if(loginNickName.Length < 2 || loginNickName.Length > 12)
		{		
			Loading.Instance.ShowNoteMsg("昵称长度不正确，不能小于2位或者大于12位！") ;
			return;
		}
		
		if(string.IsNullOrEmpty(password))
		{
			Loading.Instance.ShowNoteMsg("密码不能为空！") ;
			return;
		}
		
		if(password.Length < 6 || password.Length > 16)
		{
			Loading.Instance.ShowNoteMsg("密码长度不正确，不能小于6位或者大于16位！") ;
			return;
		}
		
		// Case-sensitive comparison.
		if(loginName.Equals(password))
		{
			Loading.Instance.ShowNoteMsg("用户名和密码不能一致,请重新输入！") ;
			return ;
		}

		if(! Toggle_Agree.value)
		{
			Loading.Instance.ShowNoteMsg("请您先同意条款") ;
			return;
		}

		// An empty code leaves ibWbFlag at 0; a non-empty one must parse as an int above zero, so
		// 0, -5 or 12a are rejected.
		int ibWbFlag = 0;
		if(!string.IsNullOrEmpty(strWBFlag))
		{
			if(!int.TryParse(strWBFlag, out ibWbFlag))
			{
				Loading.Instance.ShowNoteMsg("请输入正确的推荐码（大于0的整数）！") ;
				return;
			}
			if(ibWbFlag <= 0)
			{
				Loading.Instance.ShowNoteMsg("推荐码要大于0！") ;
				return;
			}
		}

		// Only reached with a valid or empty code, so this check rejects just the empty case when
		// the code is required.
		if(ConfigInfo.IsShowRegistAgency && ConfigInfo.IsMustRegistAgency)
		{
			if(string.IsNullOrEmpty(strWBFlag) || ibWbFlag <= 0)
			{
				Loading.Instance.ShowNoteMsg("推荐码不能为空，请填写大于0的整数！") ;
				return;
			}
		}

		
		HallManager.LoginName = loginName ;
		HallManager.Password = password ;
		
		Loading.Instance.ShowLoadingMsg ("正在注册中", "注册超时！");
		// Either branch leaves the loading message showing; this method never hides it.
		if(NetController .Instance .ZServerManager.ZServerSocket .IsConnect )
		{
			SendRegisterMsg();
		}
		else
		{
			NetController .Instance .ZServerManager.ConnnectZServer(true);
		}
	}
	
	public void SendRegisterMsg()
	{
		string loginName = UIInput_NewLoginName.value.Trim();
		string loginNickName = UIInput_NickName.value.Trim();
		string password = UIInput_NewPassword.value.Trim();

		string strWBFlag = string.Empty;
		if(UIInput_Agency != null)
		{
			strWBFlag =  UIInput_Agency.value.Trim();
		}

		int ibWbFlag = 0;
		// A failed or absent parse leaves 0, which selects ConfigInfo.WBFlag below.
		int.TryParse(strWBFlag, out ibWbFlag);

		// Fixed field widths used for this message: 20 bytes for name and nickname, 50 for the
		// hashed password and 128 for the token.
		byte[] nameBytes = CommonManager.StringToByteArray(loginName ,20);
		byte[] nickNameBytes = CommonManager.StringToByteArray(loginNickName ,20);
		
		string md5Pwd = string.Empty ;
		byte[] pwdBytes = CommonManager.EncryptPwd(password) ;
		
		// Hex-encodes at most the first 16 bytes of the encrypted password, two lowercase digits
		// per byte, so 16 bytes give a 32-character string.
		for(int i = 0 ;i < 16 && i < pwdBytes.Length; ++i)
		{
			md5Pwd += pwdBytes[i].ToString("x2");
		}
		
		// The device identifier joined with the platform name becomes the token.
		string identify = CommonManager.GetDeviceUniqueIdentifier() + "_" + ConfigInfo.Name_Platform ;
		Debug.Log("唯一标识   identify:" + identify);	
		
		MSG_C_REG_QUICK msg = new MSG_C_REG_QUICK(0);
		
		// When sex is asked for, an unchecked male toggle sends 0 regardless of the female toggle.
		byte bBoy = 1;//默认为男 1：为男
		if(ConfigInfo.IsNeedRegistSex)
			bBoy = (byte)(Toggle_Male.value ? 1 : 0);
		
		msg.bBoy = bBoy;
		
		msg.szName = nameBytes;
		msg.nickName = nickNameBytes;
		msg.szMD5Pass = CommonManager.StringToByteArray(md5Pwd ,50) ;
		msg.szToken = CommonManager.StringToByteArray(identify ,128);
		msg.iAreaID = ConfigInfo.AreaID ;
		if(ibWbFlag > 0)	//玩家输入了推荐码
		{
			msg.iWBFlag = ibWbFlag;
		}
		else
		{
			// Without a valid player code, the configured ConfigInfo.WBFlag is sent.
			msg.iWBFlag = ConfigInfo.WBFlag;
		}
		NetController.Instance.ZServerManager.ZServerSocket.SendData<MSG_C_REG_QUICK>(msg ,100 ,11);
	}

	void ShowUserAgreement()
	{
		Debug.Log("ShowUserAgreement");
		UserAgreement.SetActive(true) ;
		Obj_Regist.SetActive(false);
	}

	public void HideUserAgreement()
	{
		Debug.Log("HideUserAgreement");
		// Does nothing while the form is visible; otherwise swaps back from the agreement to the
		// form, reversing ShowUserAgreement.
		if(Obj_Regist.activeInHierarchy)
		{
		}
		else
		{
			UserAgreement.SetActive(false) ;
			Obj_Regist.SetActive(true);
		}
	}

	IEnumerator LoadUserAgreementText()
	{
		List<Parameter> param = new List<Parameter> 
		{
			new Parameter("areaId", ConfigInfo.AreaID.ToString())	,
		}; 		
		
		string webUrl = ConfigInfo.WEB_SERVICE_URL + "/Treaty.britetro?" + ParameterUtils.GetParamesQuery(param); 
		Debug.Log("  请求用户协议的详细内容 webUrl:" + webUrl);
		webUrl = webUrl.Replace(" " , string.Empty);
		WWW www = new WWW(webUrl);
		yield return www;
		
		if (!string.IsNullOrEmpty (www.error)) 
		{
			Loading.Instance.ShowNoteMsg("获取用户协议失败！");
		}
		else
		{
			string dataStr = www.text;
			
			JsonData jd = JsonMapper.ToObject(dataStr) as JsonData;
			string code = jd["code"].ToString() ;
			string msg = jd["msg"].ToString() ;
			
			if(code.Equals("1000"))
			{
				// Unlike the notice detail, data here is the text itself rather than an object
				// with a Content field.
				string content = jd["data"].ToString();
				
				string pattern = "</?[^>]*>" ;
				content = Regex.Replace(content , pattern , string.Empty);
				// Here &nbsp; is removed rather than turned into a space as in the notice detail.
				// Runs of two or three CRLFs are reduced, three first and then two.
				content = Regex.Replace(content , "&nbsp;" , string.Empty).Replace("&mdash;" , "—").Replace("&ldquo;" , "“").Replace("&rdquo;" , "”").Replace("\r\n\r\n\r\n","\r\n").Replace("\r\n\r\n","\r\n");
				// Leading spaces indent the first line of the label.
				content = "                                          " + content;
				Debug.Log("content:"+content);
				Label_UserAgreement.text = content;
			}
		}
	}
}
