/*
 * Drives the login screen's panels. On start it counts which entry options the config enables: the
 * account login button is always there, and guest and WeChat are optional. It then places the
 * welcome buttons for the active skin, loads saved name/password pairs from player prefs into
 * HallManager's dictionaries, prefills both login forms and binds every button. Button handlers
 * switch between the welcome, ID, phone and two registration panels through SetTeamDisable, which
 * hides them all first. Account and phone logins store the credentials on HallManager and restart
 * the ZServer connection. Guest login first gets an account from the web service over HTTP, and
 * may register it, before connecting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using Britetro.ServiceSDK;
using Britetro.ServiceSDK.Data;
using Britetro.ServiceSDK.Common;

public class UIHallLogin : MonoBehaviour 
{
	public UIInput Input_ID_LoginName;
	public UIInput Input_ID_Pass;
    public UIInput Input_Phone_LoginName;
    public UIInput Input_Phone_Pass;
	public UIButton UIBtn_Welcome_Login;//游客登陆
	public UIButton UIBtn_Welcome_YoukeLogin;//其他账号登陆
	public UIButton UIBtn_Wechat_Login;//微信登陆
	public UIButton UIBtn_ID_Login;//ID登陆
	public UIButton UIBtn_IDLogin_Close;//关闭ID登陆界面
	public UIButton UIBtn_ID_PhoneLogin;//手机登陆
	public UIButton UIBtn_ID_Regist;//ID注册
	public UIButton UIBtn_ID_ForgetPass;//找回密码
	public UIButton UIBtn_ID_UserNameList;//账号列表
	public UIButton UIBtn_Phone_ForgetPass;//找回密码
	public UIButton UIBtn_Phone_Login;//手机登陆
	public UIButton UIBtn_Phone_IDLogin;//账号登陆
	public UIButton UIBtn_Phone_Regist;//手机注册
	public UIButton UIBtn_Phone_UserNameList;//账号列表
	/// <summary>
	/// Not set from the inspector; OnBtn_ID_PhoneLogin looks it up by path, so it is null until the
	/// phone panel has been opened once.
	/// </summary>
	UIButton UIBtn_PhoneLogin_Close;//关闭手机登陆登陆界面
	
	public GameObject Team_Welcome;
	public GameObject Team_IDLogin;
	public GameObject Team_PhoneLogin;
	public GameObject Team_Regist;
	public GameObject Team_PhoneRegist;
    public UISprite UISprite_Login;
    public UIToggle UIToggle_ID_RememberPass;//记住密码
    public UIToggle UIToggle_Phone_RememberPass;//记住密码
    
    /// <summary>
    /// Seconds left before Enter can trigger a login again; each login button sets it to 5 and
    /// Update counts it down. It starts at 0, so Enter works at once.
    /// </summary>
    float LeftTime = 0;

	public Transform Parent_ID_UserNameList;
	public Transform Parent_Phone_UserNameList;
	public GameObject Obj_ID_UserNameList;
	public GameObject Obj_Phone_UserNameList;
	public GameObject Pre_ID_UserNameItem;
	public GameObject Pre_Phone_UserNameItem;
	/// <summary>
	/// Item objects made for the saved-account dropdowns. The ID and phone lists share this list,
	/// so rebuilding either list destroys the other's items too.
	/// </summary>
	List<GameObject> UserNameItemList = new List<GameObject>();
	/// <summary>
	/// Open state of the dropdown, shared by both panels and reset to false whenever SetTeamDisable
	/// switches panels.
	/// </summary>
	bool IsShowUserNameList = false;
    public UISpriteAnimation SpriteAni_Coin;

    /// <summary>
    /// Set in Start when neither guest nor WeChat is enabled; the close buttons are then hidden so
    /// the player can't return to the welcome panel.
    /// </summary>
    bool IsOnlyHasIdLogin = false;//是否只有登陆账号这一个选项
	void Awake()
	{
		
	}

    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        // count is the number of entry options: the account login button is always counted, and
        // guest and WeChat add one each, giving 1 to 3.
        int count = 1;
        if (ConfigInfo.IsShowYK)
        {
            count++;
        }
        if (ConfigInfo.IsShowWeChat)
        {
            count++;
        }

        // Skin 0 stacks the buttons. With two options, the one optional button moves to y=130 and
        // the login button to y=0; with one option the login button sits at y=58; with three
        // nothing moves. A disabled optional button is hidden here.
        if (ConfigInfo.CurSkinType == 0)
        {
            if (UIBtn_Wechat_Login)
            {
                if (ConfigInfo.IsShowWeChat)
                {
                    if (count == 2)
                    {
                        Transform trans = UIBtn_Wechat_Login.gameObject.transform;
                        trans.localPosition = new Vector3(trans.localPosition.x, 130, trans.localPosition.z);
                    }
                }
                else
                {
                    UIBtn_Wechat_Login.gameObject.SetActive(false);
                }

            }
            
            if (UIBtn_Welcome_YoukeLogin)
            {
                if (ConfigInfo.IsShowYK)
                {
                    if (count == 2)
                    {
                        Transform trans = UIBtn_Welcome_YoukeLogin.gameObject.transform;
                        trans.localPosition = new Vector3(trans.localPosition.x, 130, trans.localPosition.z);
                    }
                }
                else
                {
                    UIBtn_Welcome_YoukeLogin.gameObject.SetActive(false);
                }
            }
            
            if (UIBtn_Welcome_Login)
            {
                if (count == 1)
                {
                    Transform trans = UIBtn_Welcome_Login.gameObject.transform;
                    trans.localPosition = new Vector3(trans.localPosition.x, 58, trans.localPosition.z);
                }
                else if (count == 2)
                {
                    Transform trans = UIBtn_Welcome_Login.gameObject.transform;
                    trans.localPosition = new Vector3(trans.localPosition.x, 0f, trans.localPosition.z);
                }
            }
        }
        else if (ConfigInfo.CurSkinType == 1)
        {
            // Skin 1 puts the buttons in a row at y=-90. Alone, the login button sits at x=-240.
            // With two options, login goes to -140 and both optional buttons share x=140, with
            // only the enabled one shown. With three, guest, login and WeChat sit at -240, 0 and
            // 240.
            if (count == 1)
            {
                Transform trans = UIBtn_Welcome_Login.gameObject.transform;
                trans.localPosition = new Vector3(-240f, -90, trans.localPosition.z);
            }

            if (count == 2)
            {
                Transform trans = UIBtn_Welcome_Login.gameObject.transform;
                trans.localPosition = new Vector3(-140, -90, trans.localPosition.z);

                trans = UIBtn_Welcome_YoukeLogin.gameObject.transform;
                trans.localPosition = new Vector3(140, -90, trans.localPosition.z);

                trans = UIBtn_Wechat_Login.gameObject.transform;
                trans.localPosition = new Vector3(140, -90, trans.localPosition.z);

                UIBtn_Welcome_YoukeLogin.gameObject.SetActive(ConfigInfo.IsShowYK);
                UIBtn_Wechat_Login.gameObject.SetActive(ConfigInfo.IsShowWeChat);
            }

            if (count == 3)
            {
                Transform trans = UIBtn_Welcome_Login.gameObject.transform;
                trans.localPosition = new Vector3(0f, -90, trans.localPosition.z);

                trans = UIBtn_Welcome_YoukeLogin.gameObject.transform;
                trans.localPosition = new Vector3(-240, -90, trans.localPosition.z);

                trans = UIBtn_Wechat_Login.gameObject.transform;
                trans.localPosition = new Vector3(240, -90, trans.localPosition.z);

                UIBtn_Welcome_YoukeLogin.gameObject.SetActive(ConfigInfo.IsShowYK);
                UIBtn_Wechat_Login.gameObject.SetActive(ConfigInfo.IsShowWeChat);
            }
        }

		// Saved accounts are one string of name&password entries separated by '|', e.g. "a&1|b&2"
		// gives {a:1, b:2}. Empty entries are skipped, a repeated name keeps its first password,
		// and each non-empty entry needs an '&' or indexing [1] throws.
		HallManager.DicUserNamePwd.Clear ();
		string userNamePwdList = CommonManager.GetStringPlayerPrefs (HallManager.Key_UserNamePWDList, string.Empty);
		if (!string.IsNullOrEmpty (userNamePwdList)) {
			string[] userNamePwds = userNamePwdList.Split ('|');
			for (int i = 0;i < userNamePwds.Length ; i ++) {
				if (!string.IsNullOrEmpty (userNamePwds[i])) {
					string[] userNamePwd = userNamePwds[i].Split ('&');
					if (!HallManager.DicUserNamePwd.ContainsKey (userNamePwd[0])) {
						HallManager.DicUserNamePwd.Add (userNamePwd[0],userNamePwd[1]);
					} else {
						Debug.Log ("DicUserNamePwd.ContainsKey("+userNamePwd[0]+")");
					}
				}
			}
		}

        // Phone numbers use the same format under their own key; a repeated number is dropped
        // without a log line.
        HallManager.DicPhonePwd.Clear();
        string phonePwdList = CommonManager.GetStringPlayerPrefs(HallManager.Key_PhonePWDList, string.Empty);
        if (!string.IsNullOrEmpty(phonePwdList))
        {
            string[] phoneNamePwds = phonePwdList.Split('|');
            for (int i = 0; i < phoneNamePwds.Length; i++)
            {
                if (!string.IsNullOrEmpty(phoneNamePwds[i]))
                {
                    string[] phonePwd = phoneNamePwds[i].Split('&');
                    if (!HallManager.DicPhonePwd.ContainsKey(phonePwd[0]))
                    {
                        HallManager.DicPhonePwd.Add(phonePwd[0], phonePwd[1]);
                    }
                }
            }
        }

		// Prefills each form with the last key the dictionary enumerates and its saved password;
		// nothing is filled when no pairs were saved.
		List<string> userNameList = new List<string> (HallManager.DicUserNamePwd.Keys);
		if (userNameList.Count > 0) {
			SetIDAcount(userNameList[userNameList.Count - 1]);
		}

        List<string> phoneNameList = new List<string>(HallManager.DicPhonePwd.Keys);
        if (phoneNameList.Count > 0)
        {
            SetPhoneAccout(phoneNameList[phoneNameList.Count - 1]);
        }
       
        UIToggle_ID_RememberPass.value = HallManager.IsRememberPass;
        UIToggle_Phone_RememberPass.value = HallManager.IsRememberPass;

		// EventDelegate.Set replaces any handlers already on the button, so running this again
		// does not stack callbacks.
		EventDelegate.Set (UIBtn_Welcome_Login.onClick, OnBtn_Welcome_Login);
		
		EventDelegate.Set(UIBtn_Welcome_YoukeLogin.onClick, OnBtn_Welcome_YouKeLogin);
		
		EventDelegate.Set(UIBtn_Wechat_Login.onClick, WechatPlatformLogin);
		
		EventDelegate.Set(UIBtn_ID_Login.onClick, OnBtn_ID_Login);
		EventDelegate.Set(UIBtn_IDLogin_Close.onClick, OnBtn_ID_LoginClose);
		EventDelegate.Set(UIBtn_ID_PhoneLogin.onClick, OnBtn_ID_PhoneLogin);
		
		EventDelegate.Set (UIBtn_ID_Regist.onClick, OnBtn_ID_Regist);
		EventDelegate.Set (UIBtn_ID_ForgetPass.onClick, OnBtnForgetPass);
		
		EventDelegate.Set (UIBtn_Phone_Login.onClick, OnBtn_Phone_Login);
		EventDelegate.Set (UIBtn_Phone_IDLogin.onClick, OnBtn_Phone_IDLogin);
		EventDelegate.Set (UIBtn_Phone_Regist.onClick, OnBtn_Phone_Regist);
		EventDelegate.Set (UIBtn_Phone_ForgetPass.onClick, OnBtnForgetPass);
		
		// The dropdown buttons get their handlers here but are then hidden.
		if (UIBtn_ID_UserNameList)
		{
			EventDelegate.Set (UIBtn_ID_UserNameList.onClick, OnBtnShowUserNameList);
			UIBtn_ID_UserNameList.gameObject.SetActive(false);
		}

		if (UIBtn_Phone_UserNameList)
		{
			EventDelegate.Set (UIBtn_Phone_UserNameList.onClick, OnBtnShowPhoneList);
            UIBtn_Phone_UserNameList.gameObject.SetActive(false);
		}

        // The coin animation stays hidden until PlayInsertCoinAni shows it.
        SpriteAni_Coin.gameObject.SetActive(false);
        
        ShowOrHideForgetPass(ConfigInfo.IsShowFogotPass);
        ShowOrHideRememberPass(ConfigInfo.IsShowRememberPass);

		// Registers this screen on HallManager's instance as the current login screen.
		HallManager.Instance.m_UIHallLogin = this;
        // With only account login available, the welcome panel is skipped: the ID panel opens at
        // once and its close buttons are hidden so the player stays on it.
        if (count == 1 )
        {
            IsOnlyHasIdLogin = true;
            if (UIBtn_Wechat_Login)
            {
                UIBtn_Wechat_Login.gameObject.SetActive(false);
            }
            if (UIBtn_IDLogin_Close)
            {
                UIBtn_IDLogin_Close.gameObject.SetActive(false);
            }
            if (UIBtn_PhoneLogin_Close)
            {
                UIBtn_PhoneLogin_Close.gameObject.SetActive(false);
            }
           
			OnBtn_Welcome_Login();
        }

        // Registration buttons are hidden when user registration is off. The next step then sets
        // the ID button's visibility from IsShowNormalRegist alone, so for that button the later
        // flag decides.
        if (!ConfigInfo.HasUserRegist)
        {
            if (UIBtn_ID_Regist)
            {
                UIBtn_ID_Regist.gameObject.SetActive(false);
            }
            if (UIBtn_Phone_Regist)
            {
                UIBtn_Phone_Regist.gameObject.SetActive(false);
            }
        }
        if (UIBtn_ID_Regist)
        {
            UIBtn_ID_Regist.gameObject.SetActive(ConfigInfo.IsShowNormalRegist);
        }
    }
    #region 第三方平台登录

    /**
     * 腾讯QQ授权登陆
     */
    public void QQPlatformLogin()
    {
        ThirdPartyLogin.Instance.QQPlatformLogin();
    }

    /**
     * 微信授权登录
     */
    public void WechatPlatformLogin()
    {
        ThirdPartyLogin.Instance.WechatPlatformLogin();
    }
    #endregion

    //*************************欢迎界面**********************
    public void OnBtn_Welcome_Login()
	{
		// Login_Way 1 is set by both routes into the ID panel; the phone panel sets 2 and guest
		// login sets 3.
		SetTeamDisable ();
		Team_IDLogin.SetActive (true);
		HallManager.Login_Way = 1;
	}
	
	void OnBtn_Welcome_YouKeLogin()
	{
		StartCoroutine(IEOnBtnRegistPress());
	}
	
	/// <summary>
	/// Guest login: asks the web service's QuickRegUser endpoint for an account tied to the device
	/// identifier. Code 1000 returns a new "name#password" pair that AutoRegUser then registers.
	/// Code -1011 means the device already has an account, so it logs in with the returned pair
	/// directly. Any other code shows the server's msg.
	/// </summary>
	IEnumerator IEOnBtnRegistPress() 
	{
		Loading.Instance.ShowLoadingMsg("正在加载中", "加载超时！");
		
		List<Parameter> param = new List<Parameter>();
		param.Add(new Parameter("token", "GUID_" + CommonManager.GetDeviceUniqueIdentifier()));
		param.Add(new Parameter("areaId", ConfigInfo.AreaID.ToString()));
		param.Add(new Parameter("agencyId", ConfigInfo.WBFlag.ToString()));
		// The time is 18 digits with no separators, so the space stripping below leaves it intact.
		param.Add(new Parameter("dt", DateTime.Now.ToString("yyyyMMddHHmmssffff")));
		
		string webUrl = ConfigInfo.WEB_SERVICE_URL + "/QuickRegUser.britetro?" + ParameterUtils.GetParamesQuery(param);

		Debug.Log("  请求自动注册账号 webUrl:" + webUrl);
		// Every space is removed from the finished URL, including any inside parameter values.
		webUrl = webUrl.Replace(" ", string.Empty);
		WWW www = new WWW (webUrl);
		yield return www;

		Loading.Instance.HideLoadingMsg();
		// A transport error only shows a note; the JSON body is read only when the request itself
		// succeeded.
		if (!string.IsNullOrEmpty (www.error)) {
			Loading.Instance.ShowNoteMsg("获取失败！");
		} else {
			
			
			string dataStr = www.text;

            JsonData jd = JsonMapper.ToObject(dataStr);
            string code = jd["code"].ToString();
            string msg = jd["msg"].ToString();
            Debug.Log("  @@@@@@@@@ code:" + code + " msg:" + msg);
            if (code.Equals("1000"))
            {
                // data must split into exactly two parts on '#'; otherwise nothing further happens
                // and the loading message stays hidden.
                string[] datas = jd["data"].ToString().Split('#');
                if (datas.Length == 2)
                {
                    StartCoroutine(AutoRegUser(datas[0], datas[1]));
                }
            }
			else if (code.Equals("-1011")) 
			{
				//表示一机一号，已经自动创建账号，直接登录账号
				
				string[] datas = jd["data"].ToString().Split('#');
				if (datas.Length == 2)
				{
					Loading.Instance.ShowLoadingMsg("正在登录中", "登陆超时！");
					HallManager.LoginName = datas[0];
					HallManager.Password = datas[1];
					HallManager.Login_Way = 3;
					StartCoroutine(NetZServer.Instance.DisAndConnectZServer());
				}

				// RegisterPrevious is set to 1 on every -1011 reply, even when data doesn't hold a
				// valid pair.
				HallManager.RegisterPrevious = 1;
			}
			else
			{
				Loading.Instance.ShowNoteMsg( jd["msg"].ToString() );
			}
		}
	}
	
	/// <summary>
	/// Registers the guest name and password with RegUser, using the first five characters of the
	/// name as nickname, so loginName needs at least five characters or Substring throws. On 1000
	/// it logs in with the same pair, on -1011 with the pair the server returns, and otherwise it
	/// shows the server's message.
	/// </summary>
	IEnumerator AutoRegUser(string loginName, string loginPwd) 
	{
		Loading.Instance.ShowLoadingMsg("正在登录中", "登陆超时！");
		
		List<Parameter> param = new List<Parameter>();
		param.Add(new Parameter("token", "GUID_" + CommonManager.GetDeviceUniqueIdentifier()));
		param.Add(new Parameter("userName", loginName));
		param.Add(new Parameter("userPwd", loginPwd));
		param.Add(new Parameter("nickName", loginName.Substring(0,5)));
		param.Add(new Parameter("areaId", ConfigInfo.AreaID.ToString()));
		param.Add(new Parameter("agencyId", ConfigInfo.WBFlag.ToString()));
		
		string webUrl = ConfigInfo.WEB_SERVICE_URL + "/RegUser.britetro?" + ParameterUtils.GetParamesQuery(param);
		// Only the endpoint is logged, not the query that carries the name and password.
		Debug.Log("  请求自动注册 webUrl:" + ConfigInfo.WEB_SERVICE_URL + "/RegUser.britetro");
		webUrl = webUrl.Replace(" ", string.Empty);
		WWW www = new WWW (webUrl);
		yield return www;
		
		Loading.Instance.HideLoadingMsg();
		
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.LogError("  获取失败！  error:" + www.error);
			Loading.Instance.ShowNoteMsg("获取失败！");
		} else {
			
			string dataStr = www.text;

            JsonData jd = JsonMapper.ToObject(dataStr);
			string code = jd["code"].ToString();
			string msg = jd["msg"].ToString();
            Debug.Log("  @@@@@@@@@ code:" + code + " msg:" + msg);
			if (code.Equals("1000")) 
			{
				Loading.Instance.ShowLoadingMsg("正在登录中", "登陆超时！");
				HallManager.LoginName = loginName;
				HallManager.Password = loginPwd;
				HallManager.Login_Way = 3;
				
				StartCoroutine(NetZServer.Instance.DisAndConnectZServer());
			}
			else if (code.Equals("-1011")) 
			{
				string[] datas = jd["data"].ToString().Split('#');
				if (datas.Length == 2)
				{
					Loading.Instance.ShowLoadingMsg("正在登录中", "登陆超时！");
					HallManager.LoginName = datas[0];
					HallManager.Password = datas[1];
					HallManager.Login_Way = 3;
					StartCoroutine(NetZServer.Instance.DisAndConnectZServer());
				}
			}
			else
			{
				Loading.Instance.ShowNoteMsg( jd["msg"].ToString() );
			}
		}
	}
	
	
	
	//***************************ID登陆界面***************************
	void OnBtn_ID_Login()
	{
		// Does nothing unless HallManager's CheckIsLoginBServer check passes.
		if (!HallManager.Instance.CheckIsLoginBServer ()) {
			return;
		}
		
		// The name is trimmed but the password is used exactly as typed; if either is empty, a
		// note is shown and the login stops.
		string name = Input_ID_LoginName.value.Trim ();
		string pwd = Input_ID_Pass.value;
		
		if (string.IsNullOrEmpty (name)) {
			Loading.Instance.ShowNoteMsg("请输入登陆名");
			return;
		}
		
		if (string.IsNullOrEmpty (pwd)) {
			Loading.Instance.ShowNoteMsg("请输入密码");
			return;
		}
		HallManager.LoginName=name;
		HallManager.Password=pwd;

        //等待5秒  玩家可能点击回车  找回密码
            LeftTime = 5;
		
		// Credentials are stored on HallManager before the reconnect coroutine starts; this
		// handler doesn't wait for its result.
		StartCoroutine(NetController.Instance.ZServerManager.DisAndConnectZServer());
		
		Loading.Instance.ShowLoadingMsg ("正在登录中", "登陆超时！");
	}

	void OnBtn_ID_LoginClose()
	{
		SetTeamDisable ();
		Team_Welcome.SetActive (true);
	}
	
	public void OnBtn_ID_PhoneLogin()
	{
		SetTeamDisable ();
		Team_PhoneLogin.SetActive (true);
		// The close button is looked up by child path on every open and its handler is reset, so
		// it must exist at JT/Login_PhoneLogin/Button_Close under this object.
		UIBtn_PhoneLogin_Close = transform.FindChild ("JT/Login_PhoneLogin/Button_Close").GetComponent<UIButton>();
		EventDelegate.Set(UIBtn_PhoneLogin_Close.onClick, OnBtn_Phone_LoginClose);
		HallManager.Login_Way = 2;
		// In account-only mode the close button is hidden here as well, since Start ran before
		// this field was set.
		if (IsOnlyHasIdLogin)
		{
			if (UIBtn_PhoneLogin_Close != null)
			{
				UIBtn_PhoneLogin_Close.gameObject.SetActive(false);
			}
		}
	}
	
	void OnBtn_Phone_LoginClose()
	{
		SetTeamDisable ();
		Team_Welcome.SetActive (true);
	}
	
	void OnBtn_ID_Regist()
	{
		SetTeamDisable ();
		Team_Regist.SetActive (true);
		// Gives the registration panel a reference back to this screen.
		Team_Regist.GetComponent<UIRegist> ().UILoginManager = this;
	}
	
	//*************手机登陆界面
	void OnBtn_Phone_Login()
	{
		// Same flow as OnBtn_ID_Login, with the trimmed phone number stored as the login name.
		if (!HallManager.Instance.CheckIsLoginBServer ()) {
			return;
		}
		
		string phone = Input_Phone_LoginName.value.Trim ();
		string pwd = Input_Phone_Pass.value;
		
		if (string.IsNullOrEmpty (phone)) {
			Loading.Instance.ShowNoteMsg ("请输入手机号");
			return;
		}
		
		if (string.IsNullOrEmpty (pwd)) {
			Loading.Instance.ShowNoteMsg ("请输入密码");
			return;
		}
        HallManager.LoginName = phone;
		HallManager.Password = pwd;

        //等待5秒  玩家可能点击回车  找回密码
        LeftTime = 5;
		
		StartCoroutine(NetController.Instance.ZServerManager.DisAndConnectZServer());
		
		Loading.Instance.ShowLoadingMsg ("正在登录中", "登陆超时！");
	}
	
	void OnBtn_Phone_IDLogin()
	{
		SetTeamDisable ();
		Team_IDLogin.SetActive (true);
		HallManager.Login_Way = 1;
	}
	
	void OnBtn_Phone_Regist()
	{
		SetTeamDisable ();
		Team_PhoneRegist.SetActive (true);
		// Gives the phone registration panel a reference back to this screen.
		Team_PhoneRegist.GetComponent<UIRegist_Phone> ().UILoginManager = this;
	}
	
	/// <summary>
	/// Hides all five panels and marks the dropdown closed; each panel switch calls this first and
	/// then activates one panel.
	/// </summary>
	void SetTeamDisable()
	{
		Team_IDLogin.SetActive (false);
		Team_PhoneLogin.SetActive (false);
		Team_PhoneRegist.SetActive (false);
		Team_Regist.SetActive (false);
		Team_Welcome.SetActive (false);
		IsShowUserNameList = false;
	}
	
	/// <summary>
	/// Refills the password when the typed name matches a saved account and clears it otherwise;
	/// nothing in this file binds it.
	/// </summary>
	void OnInput_ID_LogingNameChange()
	{
		SetIDAcount (Input_ID_LoginName.value);
	}
	
	/// <summary>
	/// Each button is skipped when not assigned, so a layout without one of them still works.
	/// </summary>
	public void ShowOrHideForgetPass(bool isShow)
	{
        if (UIBtn_ID_ForgetPass != null)
        {
            UIBtn_ID_ForgetPass.gameObject.SetActive(isShow);
        }

        if (UIBtn_Phone_ForgetPass != null)
        {
            UIBtn_Phone_ForgetPass.gameObject.SetActive(isShow);
        }
	}
    public void ShowOrHideRememberPass(bool isShow)
    {
        if (UIToggle_ID_RememberPass != null)
        {
            UIToggle_ID_RememberPass.gameObject.SetActive(isShow);
        }

        if (UIToggle_Phone_RememberPass != null)
        {
            UIToggle_Phone_RememberPass.gameObject.SetActive(isShow);
        }
       
    }
	/// <summary>
	/// Toggles the ID dropdown: showing it enables its background sprite and rebuilds the items,
	/// while hiding it deactivates the item parent and disables the sprite.
	/// </summary>
	public void OnBtnShowUserNameList()
	{
		IsShowUserNameList = !IsShowUserNameList;
		if (IsShowUserNameList) {
			Obj_ID_UserNameList.GetComponent<UISprite>().enabled = true;
			Parent_ID_UserNameList.gameObject.SetActive(true);
			ShowUserNameList ();
		}else
		{
			Parent_ID_UserNameList.gameObject.SetActive(false);
			Obj_ID_UserNameList.GetComponent<UISprite>().enabled = false;
		}
	}

	/// <summary>
	/// Same toggle for the phone dropdown, sharing the open flag with the ID dropdown.
	/// </summary>
	public void OnBtnShowPhoneList()
	{
		IsShowUserNameList = !IsShowUserNameList;
		if (IsShowUserNameList) {
			Obj_Phone_UserNameList.GetComponent<UISprite>().enabled = true;
			Parent_Phone_UserNameList.gameObject.SetActive(true);
			ShowPhoneList ();
		}else
		{
			Parent_Phone_UserNameList.gameObject.SetActive(false);
			Obj_Phone_UserNameList.GetComponent<UISprite>().enabled = false;
		}
	}
	
	/// <summary>
	/// Rebuilds the ID dropdown from the saved names. Earlier items are destroyed, and the
	/// background is sized at 30 units per name (3 names give 90). Items are created from the last
	/// key to the first, reversing the order before UIGrid lays them out. With no saved names it
	/// stops after the destroy step.
	/// </summary>
	public void ShowUserNameList()
	{
		for (int i = 0; i < UserNameItemList.Count; i ++) {
			Destroy(UserNameItemList[i]);
		}
		List<string> userNameList = new List<string> (HallManager.DicUserNamePwd.Keys);
		if (userNameList.Count <= 0) {
			return;
		}
		Obj_ID_UserNameList.GetComponent<UISprite>().height = 30 * userNameList.Count;
		for (int i = userNameList.Count - 1; i >= 0; i--) {
			GameObject obj = Instantiate(Pre_ID_UserNameItem) as GameObject;
			// Each item is parented, then reset to zero position and unit scale, so UIGrid starts
			// from a plain local transform.
			obj.transform.parent = Parent_ID_UserNameList;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
            obj.SetActive(true);
			// Each item holds a reference to this screen and shows one saved name.
			obj.GetComponent<UIUserNameItem>().HallLoginManager = this;
			obj.GetComponent<UIUserNameItem>().UILbl_UserName.text = userNameList[i];
			UserNameItemList.Add(obj);
		}
		Parent_ID_UserNameList.GetComponent<UIGrid> ().repositionNow = true;
	}

	/// <summary>
	/// Same as ShowUserNameList for saved phone numbers, using the phone prefab, parent and
	/// background.
	/// </summary>
	public void ShowPhoneList()
	{
		for (int i = 0; i < UserNameItemList.Count; i ++) {
			Destroy(UserNameItemList[i]);
		}
		List<string> userNameList = new List<string> (HallManager.DicPhonePwd.Keys);
		if (userNameList.Count <= 0) {
			return;
		}
		Obj_Phone_UserNameList.GetComponent<UISprite>().height = 30 * userNameList.Count;
		for (int i = userNameList.Count - 1; i >= 0; i--) {
			GameObject obj = Instantiate(Pre_Phone_UserNameItem) as GameObject;
			obj.transform.parent = Parent_Phone_UserNameList;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
            obj.SetActive(true);
			obj.GetComponent<UIUserNameItem>().HallLoginManager = this;
			obj.GetComponent<UIUserNameItem>().UILbl_UserName.text = userNameList[i];
			UserNameItemList.Add(obj);
            
		}
		Parent_Phone_UserNameList.GetComponent<UIGrid> ().repositionNow = true;
	}
	
	/// <summary>
	/// Puts a name in the ID form with its saved password, or an empty password when the name isn't
	/// saved.
	/// </summary>
	public void SetIDAcount(string loginName)
	{
		Input_ID_LoginName.value = loginName;
		if (HallManager.DicUserNamePwd.ContainsKey (loginName)) {
			Input_ID_Pass.value = HallManager.DicUserNamePwd[loginName];
		} else {
			Input_ID_Pass.value = string.Empty;
		}
	}

	/// <summary>
	/// Same as SetIDAcount for the phone form and the saved phone pairs.
	/// </summary>
	public void SetPhoneAccout(string phoneName)
	{
		Input_Phone_LoginName.value = phoneName;
		if (HallManager.DicPhonePwd.ContainsKey (phoneName)) {
			Input_Phone_Pass.value = HallManager.DicPhonePwd[phoneName];
		} else {
			Input_Phone_Pass.value = string.Empty;
		}
    }

    //投币动画和投币音效
    
    public IEnumerator PlayInsertCoinAni()
    {
        // Shows the coin animation from its first frame and plays its sound at the halfway point:
        // 12 frames at 24 fps take 0.5 s, so the sound starts after 0.25 s. At the end it hides
        // the panel container, asks HallManager for server info and destroys this screen.
        SpriteAni_Coin.gameObject.SetActive(true);
        SpriteAni_Coin.ResetToBeginning();
        float time = (float)SpriteAni_Coin.frames / SpriteAni_Coin.framesPerSecond;
        yield return new WaitForSeconds(time / 2);
        SpriteAni_Coin.gameObject.audio.Play();
        yield return new WaitForSeconds(time / 2);
       
        Team_Welcome.transform.parent.gameObject.SetActive(false);
        HallManager.Instance.OnRequestServerInfo();//连接BServer;
        OnBtnClosePress();
    }

	void Update()
	{
	    // LeftTime counts down per frame and may go below zero; Enter is read only once it is at
	    // or below zero.
	    if (LeftTime > 0)
	    {
			LeftTime -= Time.deltaTime;
	    }

        if (LeftTime <= 0)
        {
            //倒数结束后点击回车
			if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown("enter")) {
				// No Enter login while any active UIRegist exists. Otherwise the phone form is
				// used if its panel is active, and the ID form in every other case, including on
				// the welcome panel.
				UIRegist regist = FindObjectOfType (typeof(UIRegist)) as UIRegist;
				if (regist == null) {
					if (Team_PhoneLogin.activeInHierarchy) {
						OnBtn_Phone_Login ();
					} else {
						OnBtn_ID_Login ();
					}
				}
			}
        }
	}
	
	void OnBtnRegistPress()
	{
		
		if (!HallManager.Instance.CheckIsLoginBServer ()) {
			return;
		}
	}

	void OnBtnForgetPass()
	{
		// Both forget-password buttons open the same configured URL.
		Application.OpenURL(ConfigInfo.URL_GETPASS);
	}

	public void OnBtnClosePress()
	{
		// The screen is destroyed through Loading rather than by calling Destroy directly.
		Loading.Instance.DestroyGameObject (this.gameObject);
		
	}
	
}
