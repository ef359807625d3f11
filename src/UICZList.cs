/*
 * Builds the recharge list screen for the pay way in PayConfigInfo.SelectPayWay. Start shows the
 * current money and fetches that way's entries only when its static cache list is empty. It then
 * instantiates one row per entry under Grid. Fetched entries are added to PayConfigInfo lists, so
 * later openings of the screen reuse them without a request. Each row's Button_Buy carries a
 * UICZItem filled with the entry data, and that component creates the order. App Store entries
 * come from their own endpoint as PayMoneyValueInfo objects and are sorted before display.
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

public class UICZList : MonoBehaviour 
{
	public UILabel UILb_MyMoney;

	public UIButton UIBtn_Close;
	public Transform Grid;

	public GameObject ITemPrefab;

	List<PayItem> PayItemList;

	/// <summary>
	/// Points at the most recently awakened list. It is set in Awake, so it exists before any Start
	/// runs.
	/// </summary>
	public static UICZList Instance;
	void Awake()
	{
		Instance = this;
	}
	/// <summary>
	/// Unity runs an IEnumerator Start as a coroutine. Each yield on a fetch waits for it to finish
	/// before rows are built, so the rows always come from a filled or still-empty list.
	/// </summary>
	IEnumerator Start()
	{
		EventDelegate.Set(UIBtn_Close.onClick, OnClick_Close);
		UpdateMyMoney();
		Loading.Instance.ShowLoadingMsg("正在请求面额列表", "连接超时");

		switch(PayConfigInfo.SelectPayWay)
		{
			case PAYBYWAY.ALIPAY:
				// A failed fetch, or one that returns no entries, leaves the cache empty, so the
				// next opening requests again.
				if(PayConfigInfo.PayItemListByAlipay.Count == 0)
				{
					yield return StartCoroutine(SendRequiredPayMoneyList(PayConfigInfo.PayItemListByAlipay,"4"));                      
				}
				InitPayItem(PayConfigInfo.PayItemListByAlipay);
				break;
			case PAYBYWAY.WEIXIN:
				if(PayConfigInfo.PayItemListByWX.Count == 0)
				{
					yield return StartCoroutine(SendRequiredPayMoneyList(PayConfigInfo.PayItemListByWX, "17"));                      
				}
				InitPayItem(PayConfigInfo.PayItemListByWX);
				break;
			case PAYBYWAY.APPSTOREPAY:
				if(PayConfigInfo.PayMoneyValueInfoList.Count == 0)
				{
					// GetIOSMoneyValueList hides the loading message itself; the hide at the end
					// of Start then runs a second time.
					yield return StartCoroutine(GetIOSMoneyValueList());  						
				}
				ShowPayProductList();
				break;

			case PAYBYWAY.SDK:
				if(PayConfigInfo.PayItemListBySDK.Count == 0)
				{
					// The way code for SDK comes from JavaManager at runtime instead of a fixed
					// string.
					yield return StartCoroutine(SendRequiredPayMoneyList(PayConfigInfo.PayItemListBySDK, JavaManager.Instance.GetListType()));                      
				}
				InitPayItem(PayConfigInfo.PayItemListBySDK);
				break;
			case PAYBYWAY.FanWei:
				if(PayConfigInfo.PayItemListByFW.Count == 0)
				{
					yield return StartCoroutine(SendRequiredPayMoneyList(PayConfigInfo.PayItemListByFW, "56"));   //凡伟ID56                   
				}
				InitPayItem(PayConfigInfo.PayItemListByFW);
				break;
		case PAYBYWAY.JTPay:
				if(PayConfigInfo.PayItemListByJTPay.Count == 0)
				{
					yield return StartCoroutine(SendRequiredPayMoneyList(PayConfigInfo.PayItemListByJTPay, "75"));   //竣付通ID75                   
				}
				InitPayItem(PayConfigInfo.PayItemListByJTPay);
				break;
			// A way with no case here builds no rows, but the loading message is still hidden
			// below.
			default:
				break;
		}

		Loading.Instance.HideLoadingMsg();
	}

	public void UpdateMyMoney()
	{
		UILb_MyMoney.text = CommonBase._MyUserInfo.iMoney.ToString();
	}

	/// <summary>
	/// When the pay-way screen exists, it is shown again and this list destroys itself; otherwise
	/// Loading does the destroying.
	/// </summary>
	void OnClick_Close()
	{
		if(UIPayByInterface.Instance != null)
		{
			UIPayByInterface.Instance.gameObject.SetActive(true);
			Destroy(this.gameObject);
		}
		else
		{
			Loading.Instance.DestroyGameObject(this.gameObject);
		}
	}


	/// <summary>
	/// Each clone is parented to Grid with its local position and scale reset. The grid is laid out
	/// once after all rows exist. The name label shows Wallet times MoneyRate plus the money name:
	/// Wallet 10 with a rate of 100 gives "1000" followed by the name.
	/// </summary>
	void InitPayItem(List<PayItem> listRef)
	{
		for(int i = 0; i < listRef.Count; i ++)
		{
			GameObject tempGO = Instantiate(ITemPrefab) as GameObject;
			tempGO.gameObject.SetActive(true);
			tempGO.transform.parent = Grid;
			tempGO.transform.localPosition = Vector3.zero;
			tempGO.transform.localScale = Vector3.one;
			
			UILabel m_Name = tempGO.transform.FindChild("Label_Name").GetComponent<UILabel>();
			UILabel m_Value = tempGO.transform.FindChild("Label_Value").GetComponent<UILabel>();
			
			m_Name.text = (listRef[i].Wallet * ConfigInfo.MoneyRate).ToString() + CommonManager.GetMoneyName();
			m_Value.text = listRef[i].Value.ToString();
			
			// The buy button's UICZItem gets the entry ID, the price as Money and the name label
			// text as GoodsName.
			UICZItem cItem = tempGO.transform.FindChild("Button_Buy").GetComponent<UICZItem>();
			cItem.ID = listRef[i].ID;
            cItem.Money = listRef[i].Value;
			cItem.GoodsName = m_Name.text;
		}
		
		UIGrid itemGrid = Grid.GetComponent<UIGrid>();
		itemGrid.Reposition();
	}

	/// <summary>
	/// The dt timestamp makes each request URL unique. On a code other than "1000", nothing is
	/// shown and the list stays empty.
	/// </summary>
	IEnumerator GetIOSMoneyValueList ()
	{
		List<Parameter> param = new List<Parameter>();
		param.Add(new Parameter("areaId", ConfigInfo.AreaID.ToString()));
		param.Add(new Parameter("dt", System.DateTime.Now.ToString("yyyyMMddHHmmssffff")));
		
		string webUrl = ConfigInfo.WEB_SERVICE_URL + "/ApplePay_Money.britetro?" + ParameterUtils.GetParamesQuery(param);
		Debug.Log("  请求充值面值列表 webUrl:" + webUrl);
		WWW www = new WWW(webUrl);
		yield return www;
		Loading.Instance.HideLoadingMsg();
		if(!string.IsNullOrEmpty(www.error) )
		{
			Loading.Instance.ShowNoteMsg("请求失败！error:" + www.error);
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
				string data = jd["data"].ToString();
				Debug.Log("  data:" + data);
				for(int i = 0;i < jd["data"].Count; i++)
				{          
					PayMoneyValueInfo payInfo = new PayMoneyValueInfo();
					// Values are parsed from their ToString output, so the server may send numbers
					// or numeric strings. For example, ID 3 gets ProductID "com.lorvetro.jieji3".
					payInfo.ID = int.Parse(jd["data"][i]["ID"].ToString());
					payInfo.ProductID = "com.lorvetro.jieji" + payInfo.ID;
					int walletMoney = int.Parse(jd["data"][i]["Wallet"].ToString());
					payInfo.ProductName = (walletMoney * ConfigInfo.MoneyRate).ToString() + CommonManager.GetMoneyName();
					int value = int.Parse(jd["data"][i]["Value"].ToString());
					payInfo.Wallet = walletMoney;
					payInfo.MoneyValue = int.Parse(value.ToString());
					PayConfigInfo.PayMoneyValueInfoList.Add(payInfo);
				}				
			}
		}
	}

		
	/// <summary>
	/// List.Sort with no comparer relies on PayMoneyValueInfo's own ordering and throws
	/// InvalidOperationException if the type has none. Each row is named item_ plus its index.
	/// </summary>
	void ShowPayProductList()
	{
		
		PayConfigInfo.PayMoneyValueInfoList.Sort();
		UnityEngine.Debug.LogError("PayMoneyValueInfoList.Count " + PayConfigInfo.PayMoneyValueInfoList.Count);
		for(int i = 0; i < PayConfigInfo.PayMoneyValueInfoList.Count; i ++)
		{
			GameObject tempGO = Instantiate(ITemPrefab) as GameObject;
			tempGO.transform.parent = Grid;
			tempGO.name = "item_" + i;
			tempGO.transform.localPosition = Vector3.zero;
			tempGO.transform.localScale = Vector3.one;
			tempGO.SetActive(true);
			UILabel m_Name = tempGO.transform.FindChild("Label_Name").GetComponent<UILabel>();
			UILabel m_Value = tempGO.transform.FindChild("Label_Value").GetComponent<UILabel>();
			m_Name.text = (PayConfigInfo.PayMoneyValueInfoList[i].Wallet * ConfigInfo.MoneyRate).ToString() + CommonManager.GetMoneyName();
			m_Value.text = PayConfigInfo.PayMoneyValueInfoList[i].MoneyValue.ToString();
			UICZItem cItem = tempGO.transform.FindChild("Button_Buy").GetComponent<UICZItem>();
			// App Store rows set only ValueItemInfo and ID, which are what SendApplePay reads;
			// Money and GoodsName stay unset.
			cItem.ValueItemInfo = PayConfigInfo.PayMoneyValueInfoList[i];
			cItem.ID = PayConfigInfo.PayMoneyValueInfoList[i].ID;
		}
		
		UIGrid itemGrid = Grid.GetComponent<UIGrid>();
		itemGrid.Reposition();
		
	}

	/// <summary>
	/// Appends entries to the cache list passed in, which is one of the PayConfigInfo lists, so the
	/// results outlive this screen.
	/// </summary>
	IEnumerator SendRequiredPayMoneyList(List<PayItem> listRef, string payWay )
	{
		List<Parameter> param = new List<Parameter>();
		param.Add(new Parameter("areaid", ConfigInfo.AreaID.ToString()));
		param.Add(new Parameter("way", payWay));	
		string webUrl = ConfigInfo.WEB_SERVICE_URL + "/Pay_Money.britetro?" + ParameterUtils.GetParamesQuery(param);
		Debug.Log("发送请求充值面额 webUrl:" + webUrl);
		webUrl = webUrl.Replace(" ", string.Empty);
		WWW www = new WWW(webUrl);
		yield return www;
		if(!string.IsNullOrEmpty(www.error) )
		{            
			Loading.Instance.ShowNoteMsg("请求充值面额失败！");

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
				for(int i = 0;i < jd["data"].Count; i++)
				{               
					PayItem item = new PayItem();
					// LitJson's explicit int casts throw unless the JSON values are integers,
					// which stops the fetch partway through the list.
					item.ID = (int)jd["data"][i]["ID"];
					item.Value = (int)jd["data"][i]["Value"];
					item.Wallet = (int)jd["data"][i]["Wallet"];
					listRef.Add(item);
					
					Debug.Log("PayItem:  ID:" + item.ID + "  Value:" + item.Value + "  Wallet:" + item.Wallet);
				}
			}
			else
			{
				Loading.Instance.ShowNoteMsg("请求充值面额错误:" + msg);
			}
		}
	}
}
