/*
 * Handles the buy button of one recharge entry. On click it picks an order-creation coroutine by
 * the static PayConfigInfo.SelectPayWay and sends a GET request with the user ID and the entry's
 * ID. On a response whose code is "1000", the Alipay, WeChat, FanWei, JTPay and SDK paths store
 * the returned order number in PayConfigInfo.Current_orderId and set PayConfigInfo.isChange2Pay;
 * all of them except SDK also hand the payment data to JavaManager. When the application later
 * regains focus, OnApplicationFocus sees that flag, clears it and checks the order once with
 * SendRequiredQueryOrder. UICZList fills ID, Money, GoodsName or ValueItemInfo on each instance
 * before the player can click.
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

public class UICZItem : MonoBehaviour 
{
	/// <summary>
	/// Price of the entry, copied from PayItem.Value by the list. FanWei and JTPay send it as text
	/// with ".00" appended, so 30 becomes "30.00".
	/// </summary>
	[System.NonSerialized]
	public int Money;

	/// <summary>
	/// Sent as mId in every order request except the App Store one, which uses ValueItemInfo.ID
	/// instead.
	/// </summary>
	public int ID;
	/// <summary>
	/// Read only in the SDK path, where it is compared with PayConfigInfo.FirstPayValue to set
	/// Sfirstpay.
	/// </summary>
	[HideInInspector]
	public int MoneyValue;

	/// <summary>
	/// Optional: Start wires the click only when this is assigned.
	/// </summary>
	public UIButton UIBtn_OnPay;

	/// <summary>
	/// Display name from the list row's name label, forwarded to PayByJTPay.
	/// </summary>
	[System.NonSerialized]
	public string GoodsName;

	/// <summary>
	/// Set only for App Store rows. SendApplePay reads its ID, so it must be assigned before that
	/// path runs.
	/// </summary>
	[System.NonSerialized]
	public PayMoneyValueInfo ValueItemInfo;

	/// <summary>
	/// These statics are shared by every item and written only by the SDK path, so they hold the
	/// values from the last SDK click.
	/// </summary>
	public static int SmoneyValueID;
	
	public static int SMoneyValue;
	
	/// <summary>
	/// "1" when the clicked entry's MoneyValue equals FirstPayValue, otherwise "0".
	/// </summary>
	public static string Sfirstpay;

	void Start()
	{
		if(UIBtn_OnPay != null)
		{
			// EventDelegate.Set replaces any delegates already on the button rather than adding to
			// them.
			EventDelegate.Set(UIBtn_OnPay.onClick, OnClickPay);
		}
	}
	
	/// <summary>
	/// The coroutine runs on this MonoBehaviour, so Unity stops it if the object is destroyed or
	/// deactivated mid-request. A way with no case here does nothing.
	/// </summary>
	void OnClickPay()
	{
		switch(PayConfigInfo.SelectPayWay)
		{
			case PAYBYWAY.ALIPAY:
				StartCoroutine(SendRequiredCreateOrderByAlipay());
				break;
			case PAYBYWAY.WEIXIN:
				StartCoroutine(SendRequiredCreateOrderByWX());
				break;
		case PAYBYWAY.APPSTOREPAY:
				StartCoroutine(SendApplePay());
				break;
		case PAYBYWAY.FanWei:
				StartCoroutine(SendRequiredCreateOrderByFW());
				break;
		case PAYBYWAY.JTPay:
				StartCoroutine(SendRequiredCreateOrderByJTPay());
				break;
		case PAYBYWAY.SDK:
				StartCoroutine(SendRequiredCreateOrderBySDK());
				break;
			default:
				break;
		}
	}



	/// <summary>
	/// Besides uId and mId, this also sends area, agency and SDK type. Its success branch only
	/// records the order number from data.orderNo and sets the flag; no JavaManager pay call is
	/// made here.
	/// </summary>
	IEnumerator SendRequiredCreateOrderBySDK()
	{
		SmoneyValueID=this.ID;
		
		Sfirstpay=this.MoneyValue==PayConfigInfo.FirstPayValue?"1":"0";
		
		List<Parameter> param = new List<Parameter>();
		param.Add(new Parameter("uId", CommonBase._MyUserInfo.uiUserID.ToString()));
		param.Add(new Parameter("mId", ID.ToString()));
		param.Add(new Parameter("areaId", ConfigInfo.AreaID.ToString()));
		param.Add(new Parameter("agencyId", ConfigInfo.WBFlag.ToString()));
		param.Add(new Parameter("sdkType", JavaManager.Instance.GetSDKType () ) );
		string webUrl = ConfigInfo.WEB_SERVICE_URL + "/SDKCreateOrder.britetro?" + ParameterUtils.GetParamesQuery(param);
		Debug.Log("发送请求下单 " + webUrl);
		Loading.Instance.ShowLoadingMsg("正在请求下单", "下单超时");
		// Spaces are removed after the query is built, so spaces inside parameter values are
		// dropped as well.
		webUrl = webUrl.Replace(" ", string.Empty);
		WWW www = new WWW(webUrl);
		// The coroutine resumes here once the request finishes. The loading message is hidden
		// before the result is checked, on success and failure alike.
		yield return www;
		Loading.Instance.HideLoadingMsg();
		if(!string.IsNullOrEmpty(www.error) )
		{
			Loading.Instance.ShowNoteMsg("请求下单失败！");
			
		}
		else
		{
			string dataStr = www.text;
			// LitJson throws if the body is not JSON or lacks "code" or "msg". That ends the
			// coroutine, with the loading message already hidden.
			JsonData jd = JsonMapper.ToObject(dataStr);
			string code = jd["code"].ToString();
			string msg = jd["msg"].ToString();
			Debug.Log("  @@@@@@@@@ dataStr:" + dataStr + "code == " + code);
			// Only "1000" counts as success; any other code shows the server's msg.
			if(code.Equals("1000"))
			{
				string data = jd["data"].ToJson();
			    string orderNo =  jd["data"]["orderNo"].ToString();
				PayConfigInfo.Current_orderId = orderNo;
				// OnApplicationFocus waits for this flag before it queries the order.
				PayConfigInfo.isChange2Pay = true;
			}
			else
			{
				Loading.Instance.ShowNoteMsg("发送请求下单错误:" + msg);
			}
		}
	}

	IEnumerator SendRequiredCreateOrderByAlipay()
	{
	  
		List<Parameter> param = new List<Parameter>();
		param.Add(new Parameter("uId", CommonBase._MyUserInfo.uiUserID.ToString()));
		param.Add(new Parameter("mId", ID.ToString()));

		string webUrl = ConfigInfo.WEB_SERVICE_URL + "/AliPay_CreateOrder.britetro?" + ParameterUtils.GetParamesQuery(param);
		Debug.Log("发送请求下单 " + webUrl);
		Loading.Instance.ShowLoadingMsg("正在请求下单", "下单超时");
		webUrl = webUrl.Replace(" ", string.Empty);
		WWW www = new WWW(webUrl);
		yield return www;
		Loading.Instance.HideLoadingMsg();
		if(!string.IsNullOrEmpty(www.error) )
		{
		    Loading.Instance.ShowNoteMsg("请求下单失败！");
			
		}
		else
		{
			string dataStr = www.text;
			JsonData jd = JsonMapper.ToObject(dataStr);
			string code = jd["code"].ToString();
			string msg = jd["msg"].ToString();
			Debug.Log("  @@@@@@@@@ dataStr:" + dataStr + "code == " + code);
			if(code.Equals("1000"))
			{
				// Alipay returns data as one string split on '|'. For "A1|xyz", the order ID is
				// "A1" and "xyz" goes to the SDK. Parts after the second are ignored, and a string
				// without '|' makes data[1] throw.
				string[] data = jd["data"].ToString().Split('|'); //返回 :"orderId|orderInfo"
				PayConfigInfo.Current_orderId = data[0];
			    string orderInfo = data[1];
				JavaManager.Instance.PayByAlipayFromWeb(orderInfo);
				PayConfigInfo.isChange2Pay = true;
			}
			else
			{
				Loading.Instance.ShowNoteMsg("发送请求下单错误:" + msg);
			}
		}
	}

	IEnumerator SendRequiredCreateOrderByWX()
	{
		List<Parameter> param = new List<Parameter>();
		param.Add(new Parameter("uId", CommonBase._MyUserInfo.uiUserID.ToString()));
		param.Add(new Parameter("mId", ID.ToString()));
		
		string webUrl = ConfigInfo.WEB_SERVICE_URL + "/WechatPay_CreateOrder.britetro?" + ParameterUtils.GetParamesQuery(param);
		Debug.Log("发送请求下单 " + webUrl);
		Loading.Instance.ShowLoadingMsg("正在请求下单", "下单超时");
		webUrl = webUrl.Replace(" ", string.Empty);
		WWW www = new WWW(webUrl);
		yield return www;
		Loading.Instance.HideLoadingMsg();
		if(!string.IsNullOrEmpty(www.error) )
		{
			Loading.Instance.ShowNoteMsg("请求下单失败！");
			
		}
		else
		{
			string dataStr = www.text;
			JsonData jd = JsonMapper.ToObject(dataStr);
			string code = jd["code"].ToString();
			string msg = jd["msg"].ToString();
			Debug.Log("  @@@@@@@@@ dataStr:" + dataStr + "code == " + code);
			if(code.Equals("1000"))
			{
				string data = jd["data"].ToString();
				// The seven WeChat fields and the order number are forwarded to PayByWeixin in
				// this order.
				string appid = jd["data"]["appid"].ToString();
				string noncestr = jd["data"]["noncestr"].ToString();
				string package = jd["data"]["package"].ToString();
				string partnerid = jd["data"]["partnerid"].ToString();
				string prepayid = jd["data"]["prepayid"].ToString();
				string timestamp = jd["data"]["timestamp"].ToString();
				string sign = jd["data"]["sign"].ToString();
				string orderNo = jd["data"]["orderNo"].ToString();
				PayConfigInfo.Current_orderId = orderNo;
				JavaManager.Instance.PayByWeixin(appid, noncestr, package, partnerid, prepayid, timestamp, sign, orderNo);
				PayConfigInfo.isChange2Pay = true;
			}
			else
			{
				Loading.Instance.ShowNoteMsg("发送请求下单错误:" + msg);
			}
		}
	}
	
	IEnumerator SendRequiredCreateOrderByFW()
	{
		List<Parameter> param = new List<Parameter>();
		param.Add(new Parameter("uId", CommonBase._MyUserInfo.uiUserID.ToString()));
		param.Add(new Parameter("mId", ID.ToString()));
		
		string webUrl = ConfigInfo.WEB_SERVICE_URL + "/JuBaoYunPay_CreateOrder.britetro?" + ParameterUtils.GetParamesQuery(param);
		Debug.Log("发送请求下单 " + webUrl);
		Loading.Instance.ShowLoadingMsg("正在请求下单", "下单超时");
		webUrl = webUrl.Replace(" ", string.Empty);
		WWW www = new WWW(webUrl);
		yield return www;
		Loading.Instance.HideLoadingMsg();
		if(!string.IsNullOrEmpty(www.error) )
		{
			Loading.Instance.ShowNoteMsg("请求下单失败！");
			
		}
		else
		{
			string dataStr = www.text;
			JsonData jd = JsonMapper.ToObject(dataStr);
			string code = jd["code"].ToString();
			string msg = jd["msg"].ToString();
			Debug.Log("  @@@@@@@@@ dataStr:" + dataStr + "code == " + code);
			if(code.Equals("1000"))
			{
				// Here data is the order number itself, not an object.
				string orderNo = jd["data"].ToString();
				PayConfigInfo.Current_orderId = orderNo;
				Debug.Log("凡伟单号： " + orderNo);
				string money = Money.ToString() + ".00";
				JavaManager.Instance.PayByFW(money, CommonBase._MyUserInfo.uiUserID.ToString(), orderNo);
				PayConfigInfo.isChange2Pay = true;
			}
			else
			{
				Loading.Instance.ShowNoteMsg("发送请求下单错误:" + msg);
			}
		}
	}
	
	IEnumerator SendRequiredCreateOrderByJTPay()
	{
		List<Parameter> param = new List<Parameter>();
		param.Add(new Parameter("uId", CommonBase._MyUserInfo.uiUserID.ToString()));
		param.Add(new Parameter("mId", ID.ToString()));
		
		string webUrl = ConfigInfo.WEB_SERVICE_URL + "/JtPay_CreateOrder.britetro?" + ParameterUtils.GetParamesQuery(param);
		Debug.Log("发送请求下单 " + webUrl);
		Loading.Instance.ShowLoadingMsg("正在请求下单", "下单超时");
		webUrl = webUrl.Replace(" ", string.Empty);
		WWW www = new WWW(webUrl);
		yield return www;
		Loading.Instance.HideLoadingMsg();
		if(!string.IsNullOrEmpty(www.error) )
		{
			Loading.Instance.ShowNoteMsg("请求下单失败！");
			
		}
		else
		{
			string dataStr = www.text;
			JsonData jd = JsonMapper.ToObject(dataStr);
			string code = jd["code"].ToString();
			string msg = jd["msg"].ToString();
			Debug.Log("  @@@@@@@@@ dataStr:" + dataStr + "code == " + code);
			if(code.Equals("1000"))
			{
				// The token, not the order number, is what PayByJTPay receives, together with
				// GoodsName and the ".00" amount.
				string orderNo = jd["data"]["orderNo"].ToString();
				string orderToken = jd["data"]["token"].ToString();
				PayConfigInfo.Current_orderId = orderNo;
				Debug.Log("竣付通订单号： " + orderNo);
				string money = Money.ToString() + ".00";
				JavaManager.Instance.PayByJTPay(orderToken, GoodsName, money);
				PayConfigInfo.isChange2Pay = true;
			}
			else
			{
				Loading.Instance.ShowNoteMsg("发送请求下单错误:" + msg);
			}
		}
	}
	
	/// <summary>
	/// Uses ValueItemInfo.ID as mId. It adds a dt timestamp down to ten-thousandths of a second, so
	/// each request URL differs. This path shows no loading message before the request and sets no
	/// isChange2Pay flag.
	/// </summary>
	IEnumerator SendApplePay()
	{
		List<Parameter> param = new List<Parameter>();
		param.Add(new Parameter("uId", CommonBase._MyUserInfo.uiUserID.ToString()));
		param.Add(new Parameter("mId", ValueItemInfo.ID.ToString()));
		param.Add(new Parameter("dt", System.DateTime.Now.ToString("yyyyMMddHHmmssffff")));
		
		string webUrl = ConfigInfo.WEB_SERVICE_URL + "/ApplePay_CreateOrder.britetro?" + ParameterUtils.GetParamesQuery(param);
		Debug.Log("  请求充值面值列表 webUrl:" + webUrl);
		WWW www = new WWW(webUrl);
		yield return www;
		Loading.Instance.HideLoadingMsg();
		if(!string.IsNullOrEmpty(www.error) )
		{
			Loading.Instance.ShowNoteMsg("请求失败，请确认网络连接是否正常！");
		}
		else
		{
			string dataStr = www.text;
			Debug.Log("  @@@@@@@@@ dataStr:" + dataStr);
			JsonData jd = JsonMapper.ToObject(dataStr);
			string code = jd["code"].ToString();
			string msg = jd["msg"].ToString();
			if(code.Equals("1000"))
			{
				string orderID = jd["data"].ToString();
				string postUrl = ConfigInfo.WEB_SERVICE_URL + "/ApplePay_Receipt.britetro";
			}
			else
			{
				// The server's msg is shown as is, without the prefix used by the other paths.
				Loading.Instance.ShowNoteMsg(msg);
			}
		}
	}
	
	
	IEnumerator SendRequiredQueryOrder()
	{
		// Runs only from OnApplicationFocus, one second after focus returns.
		yield return new WaitForSeconds(1f);
		List<Parameter> param = new List<Parameter>();
		// Queries whatever order was stored last in the static Current_orderId, whichever item or
		// pay way created it.
		param.Add(new Parameter("orderno", PayConfigInfo.Current_orderId));
		string webUrl = ConfigInfo.WEB_SERVICE_URL + "/Pay_QueryOrder.britetro?" + ParameterUtils.GetParamesQuery(param);
		Debug.Log("发送请求验证订单 " + webUrl);
		Loading.Instance.ShowLoadingMsg("正在验证支付", "验证超时，请检查您的网络");
		webUrl = webUrl.Replace(" ", string.Empty);
		WWW www = new WWW(webUrl);
		yield return www;
		if(!string.IsNullOrEmpty(www.error) )
		{
			Loading.Instance.ShowNoteMsg("验证订单失败！");
			
		}
		else
		{
			string dataStr = www.text;
			JsonData jd = JsonMapper.ToObject(dataStr);
			string code = jd["code"].ToString();
			string msg = jd["msg"].ToString();
			Debug.Log("  @@@@@@@@@ dataStr:" + dataStr + "code == " + code);
			if(code.Equals("1000"))
			{
				string data = jd["data"].ToString();
				// data.IsDone must be a JSON boolean; the explicit cast throws for any other type.
				bool IsDone = (bool)jd["data"]["IsDone"];
				if(IsDone)
				{
					Loading.Instance.ShowNoteMsg("支付成功");
				}
				else
				{
					Loading.Instance.ShowNoteMsg("支付未完成");
				}
			}
			else
			{
				Loading.Instance.ShowNoteMsg("发送请求验证订单错误:" + msg);
			}
		}
		// Unlike the order methods, this hides the loading message last, after the result note is
		// shown.
		Loading.Instance.HideLoadingMsg();
	}
	
	void Update()
	{
	}

	/// <summary>
	/// Unity calls this on every active UICZItem. The first one clears the static flag before
	/// starting the query, so the others see false and only one query runs per return.
	/// </summary>
	void OnApplicationFocus(bool focusStatus)
	{
		if(focusStatus)
		{
			if(PayConfigInfo.isChange2Pay)
			{
				
				NGUIDebug.Log("focusStatus :" + focusStatus + "   发送刷新用户数据");
				PayConfigInfo.isChange2Pay = false;
				StartCoroutine(SendRequiredQueryOrder());
			}
		}
	}
}
