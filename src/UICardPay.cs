/*
 * Card recharge form. Both account fields start with the login ID. OnClickOk checks, in order,
 * that both accounts are filled, that they match, and that the card number and password are
 * filled; the first failure shows a note and stops. It then POSTs all values to the CardPay
 * endpoint, and the result appears only as a note.
 */
using UnityEngine;
using System.Collections;
using ICSharpCode.SharpZipLib.Checksum;
using LitJson;
using System;
using System.Collections.Generic;
using Britetro.ServiceSDK;
using Britetro.ServiceSDK.Common;
using Britetro.ServiceSDK.Data;

public class UICardPay : MonoBehaviour 
{
	public UILabel UILb_MyMoney;
	public UILabel UILb_InputUser;
	
	public UIInput Input_ID;
	public UIInput Input_ReID;
	public UIInput Input_CardID;
	public UIInput Input_CardPW;

	public UIButton UIBtn_Close;
	public UIButton UIBtn_OK;
	public UIButton UIBtn_Cancel;

	public static UICardPay Instance;
	void Awake()
	{
		Instance = this;
	}
	void Start () 
	{
		UpdateMyMoney();
	
		EventDelegate.Set(UIBtn_Close.onClick, OnClickClose);
		EventDelegate.Set(UIBtn_Cancel.onClick, OnClickClose);
		EventDelegate.Set(UIBtn_OK.onClick, OnClickOk);
		// Both fields start with the same login ID, so the match check passes unless the player
		// edits one of them.
		Input_ID.value = CommonBase._MyUserInfo.szLoginID;
		Input_ReID.value = CommonBase._MyUserInfo.szLoginID;
	}
	
	public void UpdateMyMoney()
	{
		UILb_MyMoney.text = CommonBase._MyUserInfo.iMoney.ToString();
	}
	
	void OnClickClose()
	{
		// Reactivates the Hall_ZF panel under HallManager's second UI parent and clears Instance
		// before the form destroys itself.
		GameObject temp = HallManager.Instance.Parent_SecondUI.FindChild("Hall_ZF").gameObject;
		temp.SetActive(true);
		Instance = null;
		Destroy(gameObject);
	}
	
	void OnClickOk()
	{		
		string iUserID = Input_ID.value.Trim();		
		string iConfirmUserID = Input_ReID.value.Trim();
		string cardNo = Input_CardID.value.Trim();
		// The password is not trimmed. Even so, the encoded query has all its spaces removed
		// before sending, so spaces in any field are dropped.
		string cardPwd = Input_CardPW.value;

		if(string.IsNullOrEmpty(iUserID))
		{
			Loading.Instance.ShowNoteMsg("请输入帐号");
			return;
		}
		
		if(string.IsNullOrEmpty(iConfirmUserID))
		{
			Loading.Instance.ShowNoteMsg("请输入确认帐号");
			return;
		}
		
		// String.Equals here is ordinal and case-sensitive.
		if( !iUserID.Equals(iConfirmUserID))
		{
			Loading.Instance.ShowNoteMsg("两次输入的帐号不一致");
			return;
		}
		
		if(string.IsNullOrEmpty(cardNo))
		{
			Loading.Instance.ShowNoteMsg("请输入充值卡帐号");
			return;
		}
		
		if(string.IsNullOrEmpty(cardPwd))
		{
			Loading.Instance.ShowNoteMsg("请输入充值卡密码");
			return;
		}
		
		StartCoroutine( SendRequiredCardPay(iUserID, cardNo, cardPwd, ConfigInfo.AreaID.ToString()));
	}

	/// <summary>
	/// Passing a byte body to WWW makes this a POST with the query as form data, and exchange is
	/// always "1". The loading message is hidden last, after the result note.
	/// </summary>
	IEnumerator SendRequiredCardPay(string userName, string cardNo, string cardPwd, string areaId)
	{
		
		List<Parameter> param = new List<Parameter>();
		param.Add(new Parameter("userName", userName));	
		param.Add(new Parameter("cardNo", cardNo));	
		param.Add(new Parameter("cardPwd", cardPwd));	
		param.Add(new Parameter("areaId", areaId));	
		param.Add(new Parameter("exchange", "1"));		
		
		string webUrl = ConfigInfo.WEB_SERVICE_URL + "/CardPay.britetro";
		Debug.Log("点卡充值 userName:" + userName + " areaId:" + areaId);
		Loading.Instance.ShowLoadingMsg("正在请求点卡充值", "支付超时,请确认您的网络是否畅通");
		string query = ParameterUtils.GetParamesQuery(param).Replace(" ", string.Empty);
		WWW www = new WWW(webUrl, System.Text.Encoding.UTF8.GetBytes(query));
		yield return www;
		if(!string.IsNullOrEmpty(www.error) )
		{            
			Loading.Instance.ShowNoteMsg("请求点卡充值失败！");
			
		}
		else
		{
			string dataStr = www.text;
			JsonData jd = JsonMapper.ToObject(dataStr);
			string code = jd["code"].ToString();
			string msg = jd["msg"].ToString();
			Debug.Log("  @@@@@@@@@ dataStr:" + dataStr + "code == " + code+ "  list==");
			if(code.Equals("1000"))
			{
				Loading.Instance.ShowNoteMsg("点卡充值成功！");
			}
			else
			{
				Loading.Instance.ShowNoteMsg("请求点卡充值错误:" + msg);
			}
		}

		Loading.Instance.HideLoadingMsg();
	}
}
