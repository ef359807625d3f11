/*
 * Receives platform SDK callbacks as JSON strings with code, msg and data fields, and forwards
 * them as signed or plain HTTP GET requests to the game web service through coroutines. A login
 * success sends the SDK data to SDKLogin, stores the returned account in HallManager and connects
 * to the zone server. A payment success notifies SDKOrderNotify. getDataCallBack relays web data
 * back to the SDK through JavaManager. GetSDKInitData fetches SDK configuration from SDKInit and
 * passes it to JavaManager.Instance.Login. For callbacks, code 1000 means success, -1001 failure
 * and -1003 cancel; a server reply of -1011 shows a timeout message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using Britetro.ServiceSDK.Common;
using Britetro.ServiceSDK.Data;
using LitJson;

/// <summary>
/// Instance looks this component up in the scene, so one must exist before any call through
/// Instance; otherwise Instance returns null.
/// </summary>
public class JJGameSDKCallBack : MonoBehaviour
{
    //单例对象
    private static JJGameSDKCallBack myInstance = null;
	void Start()
    {
	}

    //激活程序时候的回调
    void OnApplicationFocus(bool focusStatus)
    {
    }

    //登陆成功后的回调消息。
    public void LoginResultCallback(string dataStr)
    {
        Debug.Log("LoginResultCallback:" + dataStr);
        //result = 1000 当前用户登录成功，-1001  登录失败， -1003  登录取消 data json
        JsonData jsonData = JsonMapper.ToObject(dataStr);
        // The code is compared as a string, so it must print exactly as "1000", "-1001" or
        // "-1003". Any other value falls through every branch and nothing happens.
        string resultCode = jsonData["code"].ToString();
        //获取根节点的标记
        string rootValue = jsonData["msg"].ToString();

        if (resultCode.Equals("1000"))
        {
            //User Service SDK login result succeeded
            string resultData = jsonData["data"].ToJson();
            // The data object is serialised back to JSON text and passed on as is;
            // IELoginToGameServer Base64-encodes it before sending.
            StartCoroutine(IELoginToGameServer(resultData));

        }
        else if (resultCode.Equals("-1001"))
        {
            //User Service SDK login result failed
            Debug.LogWarning("登录失败:" + rootValue);
        }
        else if (resultCode.Equals("-1003"))
        {
            Debug.LogWarning("登录取消:" + rootValue); 
            // Cancelling login closes the application, while a -1001 failure only logs a warning
            // and takes no further action.
            Application.Quit(); 
        }

    }

    //切换账户回调方法。
    public void SwitchAccountResultCallback(string dataStr)
    {
        Debug.Log("LoginResultCallback:" + dataStr);
        JsonData jsonData = JsonMapper.ToObject(dataStr);
        string resultCode = jsonData["code"].ToString();
        //获取根节点的标记
        string rootValue = jsonData["msg"].ToString();

        // A successful switch takes no action here, and the two failure codes only log a warning.
        if (resultCode.Equals("1000"))
        {
            //切换账号成功

        }
        else if (resultCode.Equals("-1001"))
        {
            //切换账号失败
            Debug.LogWarning("切换账号失败:" + rootValue);
        }
        else if (resultCode.Equals("-1003"))
        {
            //切换账号失败
            Debug.LogWarning("切换账号失败:" + rootValue);
        }
    }

    //充值结果回调
    public void PayResultCallback(string dataStr)
    {
        Debug.Log("LoginResultCallback:" + dataStr);
        JsonData jsonData = JsonMapper.ToObject(dataStr);
        string resultCode = jsonData["code"].ToString();
        //获取根节点的标记
        string rootValue = jsonData["msg"].ToString();
        // data is read before the code is checked, so this line also runs for failure results.
        string resultData = jsonData["data"].ToJson();
        if (resultCode.Equals("1000"))
        {
            Debug.LogWarning("下单成功:" + rootValue);
            // Only a 1000 result notifies the server; both failure codes just log.
            StartCoroutine(IEPostPayDataToServer(resultData));

        }
        else if (resultCode.Equals("-1001"))
        {
            Debug.LogWarning("下单失败:" + rootValue);
        }
        else if (resultCode.Equals("-1003"))
        {
            Debug.LogWarning("下单失败:" + rootValue);
        }
    }

    //接受后台传输的数据
    public void getDataCallBack(string dataStr)
    {
        Debug.Log("getDataCallBack:" + dataStr);
        // The raw SDK string is handed to IEGetDataFromWeb, which signs it, sends it, and returns
        // the server's data to the SDK.
        StartCoroutine(IEGetDataFromWeb(dataStr));
    }

    #region 退出程序回调
    //退出程序回调方法
    public void ExitGameCallback()
    {
        Debug.Log("ExitGameCallback()");
        // Quits without saving or notifying anything first.
        Application.Quit();
    }
    #endregion

    //登出游戏
    private void LogoutCallback(string msg)
    {
        Debug.Log("LogoutCallback:" + msg);
    }

    /// <summary>
    /// Requests SDK configuration for the current SDK type, area and agency. On code 1000 it passes
    /// the data JSON to JavaManager.Instance.Login. The loading message is hidden at the end of
    /// every path, including network errors.
    /// </summary>
    public IEnumerator GetSDKInitData()
    {
        List<Parameter> param = new List<Parameter>();
        param.Add(new Parameter("sdkType", JavaManager.Instance.GetSDKType()));
        param.Add(new Parameter("areaId", ConfigInfo.AreaID.ToString()));
        param.Add(new Parameter("agencyId", ConfigInfo.WBFlag.ToString()));
        string webUrl = ConfigInfo.WEB_SERVICE_URL + "/" +
            "SDKInit.britetro" + "?" + Britetro.ServiceSDK.Common.ParameterUtils.GetParamesQuery(param);

        // Spaces are removed after the query is built, so any spaces inside parameter values are
        // removed as well.
        webUrl = webUrl.Replace(" ", string.Empty);
        Debug.Log("获取游戏配置url:" + webUrl);
        // WWW issues a GET request, and yielding it suspends the coroutine until the response or
        // an error arrives.
        WWW www = new WWW(webUrl);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Loading.Instance.ShowNoteMsg("获取游戏配置信息失败！");
            Debug.LogError("获取游戏配置信息失败  error:" + www.error);
        }
        else
        {
            string dataStr = www.text;
            Debug.Log("  @@@@@@@@@ dataStr:" + dataStr);
            JsonData jd = JsonMapper.ToObject(dataStr);
            string code = jd["code"].ToString();
            string msg = jd["msg"].ToString();
            if (code.Equals("1000"))
            {
                Debug.Log("获取游戏配置信息成功!");

                Debug.Log("json data is " + jd["data"].ToJson());
                JavaManager.Instance.Login(jd["data"].ToJson());

            }
            else if (code.Equals("-1011"))
            {
                Debug.LogError("-1011");
                Loading.Instance.ShowLoadingMsg("获取游戏配置信息中", "获取超时！");
            }
            else
            {
                Debug.Log("获取游戏配置信息失败!" + msg);
            }
        }
        Loading.Instance.HideLoadingMsg();
    }

    /// <summary>
    /// Sends the SDK login result to SDKLogin. On success it stores the returned userName and
    /// userPwd in HallManager for quick login (Login_Way 4) and connects to the zone server when no
    /// connection exists.
    /// </summary>
    public IEnumerator IELoginToGameServer(string data)
    {
        List<Parameter> param = new List<Parameter>();
        param.Add(new Parameter("sdkType", JavaManager.Instance.GetSDKType()));
        param.Add(new Parameter("areaId", ConfigInfo.AreaID.ToString()));
        param.Add(new Parameter("agencyId", ConfigInfo.WBFlag.ToString()));

        //编码传入的数据生成签名，字符串
        byte[] bt = Encoding.UTF8.GetBytes(data);
        // Order matters here. The signature is computed while data holds plain Base64 text, and
        // only then is the value replaced with CommonManager.Base64Encode's result. The sign
        // parameter is added afterwards, so it is never part of its own input.
        Parameter dataParam = new Parameter("data", Convert.ToBase64String(bt));
        param.Add(dataParam); 
        string sign = Britetro.ServiceSDK.Common.ParameterUtils.CreateSign(param);
        //将传入待编码参数转换为base64 url编码
        dataParam.Value = CommonManager.Base64Encode(data);
        param.Add(new Parameter("sign", sign));
        string webUrl = ConfigInfo.WEB_SERVICE_URL + "/" +
            "SDKLogin.britetro" + "?" + Britetro.ServiceSDK.Common.ParameterUtils.GetParamesQueryWidthoutSign(param);

        Debug.Log("webUrl:" + webUrl);
        webUrl = webUrl.Replace(" ", string.Empty);
        WWW www = new WWW(webUrl);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Loading.Instance.ShowNoteMsg("初始化配置数据失败！");
            Debug.LogError(" 初始化数据提交服务器失败  error:" + www.error);
        }
        else
        {
            string dataStr = www.text;
            Debug.Log("  @@@@@@@@@ dataStr length:" + dataStr.Length);
            JsonData jd = JsonMapper.ToObject(dataStr);
            string code = jd["code"].ToString();
            string msg = jd["msg"].ToString();
            if (code.Equals("1000"))
            {
                Debug.Log("成功!");
                Loading.Instance.ShowLoadingMsg("登录中", "登陆超时！");
                HallManager.LoginName = jd["data"]["userName"].ToString();
                HallManager.Password = jd["data"]["userPwd"].ToString();        
                HallManager.Login_Way = 4;   //4 为快速登录方式
                Debug.LogWarning("LoginName:" + HallManager.LoginName);
 

                // Connects only when the socket is not already connected; otherwise the
                // credentials are stored and nothing more is done here.
                if (!NetZServer.Instance.ZServerSocket.IsConnect)
                {
                    NetZServer.Instance.ConnnectZServer(true);
                }
               
            
            }
            else if (code.Equals("-1011"))
            {
                Debug.LogError("-1011");
                Loading.Instance.ShowLoadingMsg("登录中", "登陆超时！");
                // On -1011 this coroutine waits for NetZServer's disconnect-and-reconnect
                // coroutine to finish before it continues.
                yield return StartCoroutine(NetZServer.Instance.DisAndConnectZServer());
            }
            else
            {
                Debug.Log("登录失败!" + msg);
            }
            // Runs for every server response, but not after a network error.
            Loading.Instance.HideBoxMsg();
        }
        
    }
    
    /// <summary>
    /// Notifies SDKOrderNotify of an order placed through the SDK, sending the user ID, selected
    /// money item, SDK type and current order number. firstpay is always "0". Unlike the login
    /// request, data is sent as is and no sign parameter is added.
    /// </summary>
    public IEnumerator IEPostPayDataToServer(string data)
    {
        List<Parameter> param = new List<Parameter>();
        param.Add(new Parameter("uId", CommonBase._MyUserInfo.uiUserID.ToString()));
        param.Add(new Parameter("mId", UICZItem.SmoneyValueID.ToString()));
        param.Add(new Parameter("sdkType", JavaManager.Instance.GetSDKType()));
        param.Add(new Parameter("orderNo", PayConfigInfo.Current_orderId));
        param.Add(new Parameter("firstpay", "0"));
        param.Add(new Parameter("data", data));
        string webUrl = ConfigInfo.WEB_SERVICE_URL + "/" +
            "SDKOrderNotify.britetro" + "?" + Britetro.ServiceSDK.Common.ParameterUtils.GetParamesQuery(param);


        Debug.Log("发送请求下单 " + webUrl);
        // On success this message is replaced by a query message. No hide call is made anywhere in
        // this coroutine, whatever the outcome.
        Loading.Instance.ShowLoadingMsg("正在请求下单", "下单超时");
        webUrl = webUrl.Replace(" ", string.Empty);
        WWW www = new WWW(webUrl);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Loading.Instance.ShowNoteMsg("SDK支付数据提交服务器失败！");
            Debug.LogError("SDK支付数据提交服务器失败  error:" + www.error);
        }
        else
        {
            string dataStr = www.text;
            Debug.Log("  @@@@@@@@@ dataStr:" + dataStr);
            JsonData jd = JsonMapper.ToObject(dataStr);
            string code = jd["code"].ToString();
            string msg = jd["msg"].ToString();
            if (code.Equals("1000"))
            {
                Debug.Log("SDK支付数据提交服务器成功!");
                Loading.Instance.ShowLoadingMsg("正在查询充值信息...", "查询超时！");
            }
            else if (code.Equals("-1011"))
            {
                Debug.LogError("-1011");
                Loading.Instance.ShowNoteMsg("查询失败:" + msg);
            }
            else
            {
                Debug.Log("SDK支付数据提交服务器失败!" + msg);
            }

        }
    }

    /// <summary>
    /// Follows the same sign-then-replace sequence as IELoginToGameServer, but the replacement uses
    /// this class's own Base64Encode and the query is built with GetParamesQuery.
    /// </summary>
    public IEnumerator IEGetDataFromWeb(string data)
    {
        List<Parameter> param = new List<Parameter>();
        param.Add(new Parameter("uId", CommonBase._MyUserInfo.uiUserID.ToString()));

        byte[] bt = Encoding.UTF8.GetBytes(data);
        Parameter dataParam = new Parameter("data", Convert.ToBase64String(bt));
        param.Add(dataParam);
        string sign = Britetro.ServiceSDK.Common.ParameterUtils.CreateSign(param);

        dataParam.Value = Base64Encode(data); 
        param.Add(new Parameter("sign", sign));
        string webUrl = ConfigInfo.WEB_SERVICE_URL + "/" +
            "SDKData.britetro" + "?" + Britetro.ServiceSDK.Common.ParameterUtils.GetParamesQuery(param);

        webUrl = webUrl.Replace(" ", string.Empty);
        Debug.Log("获取游戏配置url:" + webUrl);
        WWW www = new WWW(webUrl);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Loading.Instance.ShowNoteMsg("获取游戏配置信息失败！");
            Debug.LogError("获取游戏配置信息失败  error:" + www.error);
        }
        else
        {
            string dataStr = www.text;
            Debug.Log("  @@@@@@@@@ dataStr:" + dataStr);
            JsonData jd = JsonMapper.ToObject(dataStr);
            string code = jd["code"].ToString();
            string msg = jd["msg"].ToString();
            if (code.Equals("1000"))
            {
                Debug.Log("网站数据获取成功!");

                // A string data field is passed as its text and any other JSON value is
                // serialised, so the SDK always receives a string.
                JavaManager.Instance.SendDataToSDK(jd["data"].IsString ? jd["data"].ToString() : jd["data"].ToJson());

            }
            else if (code.Equals("-1011"))
            {
                Debug.LogError("-1011");
                Loading.Instance.ShowLoadingMsg("游戏数据获取中", "获取超时！");
            }
            else
            {
                Debug.Log("获取游戏配置信息失败!" + msg);
            }
        }
        // Runs on every path, so the -1011 loading message shown above is hidden straight away.
        Loading.Instance.HideLoadingMsg();
    }
    /// <summary>
    /// Returns standard Base64 of the UTF-8 bytes with + and = percent-escaped, leaving /
    /// unchanged. For example, "?" becomes "Pw==", which is returned as "Pw%3d%3d".
    /// </summary>
    public string Base64Encode(string s)
    {
        byte[] encbuff = System.Text.Encoding.UTF8.GetBytes(s);
        return Convert.ToBase64String(encbuff).Replace("+", "%2b").Replace("=", "%3d");

    }
    /// <summary>
    /// Lazily finds an active JJGameSDKCallBack in the loaded scenes. A null result leaves the
    /// cache empty, so the next call searches again.
    /// </summary>
    public static JJGameSDKCallBack Instance
    {
        get
        {
            if (myInstance == null)
            {
                myInstance = FindObjectOfType(typeof(JJGameSDKCallBack)) as JJGameSDKCallBack;
            }
            return myInstance;
        }
    }
}
