/*
 * Wraps the Android side of the app for Unity code. Start fetches the activity hosting the player,
 * and most public methods then call a Java method of the same or a similar name on it by string,
 * passing arguments through and returning the Java result. The methods taking one string result
 * code or flag turn it into a note message, a log line, or a start or stop of background downloads
 * through Loading. Any call made before Start has run finds JO still null and throws.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using LitJson;


public class JavaManager : MonoBehaviour {
	private AndroidJavaClass JC; //Android Jar类
 	private AndroidJavaObject JO; //Android Jar类中的对象

	private static JavaManager myInstance;
	/// <summary>
	/// Lazy lookup: the first read searches the scene for a JavaManager and caches it. If none
	/// exists the result is null and the search repeats on the next read.
	/// </summary>
	public static JavaManager Instance {
		get {
			if (myInstance == null){
				myInstance = FindObjectOfType (typeof(JavaManager)) as JavaManager;
			}
			return myInstance;
		}
	}
	
	
	//角标数量
	private static Dictionary<string,int> iconNumsDictionary_JingDian;
	private static Dictionary<string,int> iconNumsDictionary_ShenMa;
	private static Dictionary<string,int> iconNumsDictionary_XLEB;
	
	private string Extras = String.Empty;//插件发送给我的额外数据
	
	void Start () { 
		// Keeps this object, and with it JO, alive across scene loads.
		GameObject.DontDestroyOnLoad(gameObject);

		// Each JO.Call below invokes a Java method on this activity by name, so that method must
		// exist there with matching argument types.
		JC = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		JO = JC.GetStatic<AndroidJavaObject>("currentActivity");
	}
	
	//===================================
	public void StartWebView(string url)//网页跳转...限制
	{
		JO.Call("StartWebView",url );
	}
	
	//=============游戏启动接口开始========
	//安装游戏APK包
	public void InstallApk(string packageName, string apkPath){
		JO.Call("InstallApk",packageName,apkPath);
	}
	//===============================(脱离X)================
	//获取安卓游戏包信息
	public string GetVersionInfo(string packageName){
		return JO.Call<string>("GetVersionInfo",packageName);
	}
	//启动游戏
	public void StartApk(string packageName,string packageInfo){
		JO.Call("StartApk",packageName,packageInfo);
	}
    /// <summary>
    /// The StartApk overloads differ only in argument count (one, two or five strings), and each
    /// forwards to the Java StartApk with the same count.
    /// </summary>
    public void StartApk(string packageName,string unpwd,string zServerIPs,string roomLevel,string reconnect)
	{
    	JO.Call("StartApk",packageName,unpwd,zServerIPs,roomLevel,reconnect);
	}
	//String action,String packagename,String classname,Bundle params
	public void StartOtherApk(string actionname, string packagename, string classname, string paramsInfo)
	{
    	JO.Call("StartOtherApk",actionname, packagename, classname, paramsInfo);
	}
	//无参启动游戏
	public void StartApk(string packageName){
		JO.Call("StartApk",packageName);
	}
	//获取自己的包名
	public string GetMyPackagerName(){
		return JO.Call<string>("GetPackagerName");
	}
	//剪贴板
	public void ClipDataToClipboard(string texts){
		JO.Call("ClipDataToClipboard",texts);
	}
	//启动微信
    public void StartWeiXin()
    {
		JO.Call("StartWeiXin");
	}
	//启动QQ
    public void StartQQ(string qq)
    {
		JO.Call("StartQQ",qq);
	}
	
	//微信支付
	//appid,noncestr,package同客户端发起调起微信支付请求EncryptParam,prepayid,timestamp,sign同服务器响应数据
	public void PayByWeixin(string appid,string noncestr,string WXpackage,string partnerid,string prepayid,string timestamp,string sign,string orderNo) {
		JO.Call("PayByWeixin",appid,noncestr,WXpackage,partnerid,prepayid,timestamp,sign,orderNo);
	}
	//支付宝web网页支付
	public void PayByAlipayFromWeb(string ResUrl) {
		JO.Call("PayByAlipayFromWeb",ResUrl );
	}
	
	 public void OnPayByWXReq(string msg) {
		// Maps the WeChat pay result code to a note: "0" success, "-1" unknown error, "-2"
		// cancelled. Any other code is shown with the code appended, e.g. "-5" gives
		// 支付失败，未知错误:#-5.
		switch (msg) {
		case "0":
			Loading.Instance.ShowNoteMsg("支付成功");
			break;
		case "-1":
			Loading.Instance.ShowNoteMsg("支付失败，未知错误");
			break;
		case "-2":
			Loading.Instance.ShowNoteMsg("取消支付");
			break;
		default:
			Loading.Instance.ShowNoteMsg("支付失败，未知错误:#"+msg);
			break;
		}

	}
	 //竣付通支付
	public void PayByJTPay(string token, string goodsName, string goodsPrice){
		Debug.Log("启动竣付通支付"+goodsPrice);
		// Unlike the other calls, this one goes to a static Pay on a separate Java class and
		// passes the activity first. A new AndroidJavaClass handle is made on each call.
		AndroidJavaClass cs = new AndroidJavaClass("com.zqgame.jtpaysdk.JTPayInterface");
 		cs.CallStatic("Pay",JO,token,goodsName,goodsPrice);
	}
	
	
	//凡伟支付
	public void PayByFW(string Money,string palyerid,string OrderNo)
	{
		Debug.Log("启动凡伟支付"+Money);
		JO.Call("FWPay",Money,palyerid ,OrderNo);
	}

	 public void OnPayByFWReq(string msg) {
		Debug.Log("凡伟支付返回"+msg);
		// Same mapping as OnPayByWXReq but with this provider's codes: "0" success, "1" failure,
		// "2" cancelled, anything else shown with the code.
		switch (msg) {
		case "0":
			Loading.Instance.ShowNoteMsg("支付成功");
			break;
		case "1":
			Loading.Instance.ShowNoteMsg("支付失败，未知错误");
			break;
		case "2":
			Loading.Instance.ShowNoteMsg("取消支付");
			break;
		default:
			Loading.Instance.ShowNoteMsg("支付失败，未知错误:#"+msg);
			break;
		}
	}
	
	//支付宝返回 9000    8000    其它为失败
	// 返回码含义
//	9000	订单支付成功
//	8000	正在处理中	用户点击完成按钮后，如果无法立即收到后台通知，会弹出该提示。提示用户订单支付结果稍后会推送到商户的通知URL地址上。
//	4000	订单支付失败
//	5000	重复请求	订单已处理完成，无须商户再次发起交易
//	6001	支付中断	用户中途取消支付操作
//	6002	网络连接出错	网络连接出错
	public void OnAliPay_ResultStatus(string resultStatus){
		// Only logs and never shows a note. 8000 counts as still being confirmed, and every code
		// other than 9000 and 8000 is logged as a failure.
		switch (resultStatus) {
			case "9000":
				Debug.LogWarning("支付宝支付结果回调:支付成功");
				break;
			case "8000":
				Debug.LogWarning("支付确认中，支付成功后直接到账");
				break;
			default:
				Debug.LogWarning("支付失败，未知错误:" + resultStatus);
				break;
		}
	}
	//===============1.2.6新增功能===========
	public void OnPause() {
	}
	
	//判断是否为WiFi连接
	public bool GetWiFiConnect(){
		int i = JO.Call<int>("GetWiFiConnect");
		// True only when Java returns exactly 1; any other value counts as not on Wi-Fi.
		if(i == 1)
		{
			return true;
			}
		else
		{
			return false;
		}
	}
	
	//网络状态变化
	public void WiFiChange(string isConnect) {
		// "1" resumes background game downloads and any other string stops them. Nothing happens
		// when no Loading instance exists.
		if(Loading.Instance!=null)
		{
			if(isConnect.Equals("1"))
			{
				Loading.Instance.DownLoadGameInBackGround();
			}
			else
			{
				Loading.Instance.StopBackGroundDownLoad();
			}
		}
	}
	
	public void OnResume() {
	}
	
	//判断是否存在Apk游戏
	public bool CheckIsInstallApk(string packageName){
		int i =	JO.Call<int>("CheckIsInstall",packageName);//-1未安装，1已安装
		// Any return other than 1, not only -1, is treated as not installed.
		if(i==1)
		{// 1存在
			return true;
		}
		else
		{
			return false;
		}
	}
	
	//得到插件给我传来的值
	public string GetExtrasValue(){
		return JO.Call<string>("GetExtrasValue");
	}
	
	//刷新文件管理器
	public void ScanMyFile(string filePath) {
		JO.Call("ScanMyFile",filePath );
	}
	
	//获取手机IMEI
	public string GetPhoneIMEI(){
		return JO.Call<string>("GetPhoneIMEI");
	}
	public string GetMetaData(string dataName){
		return JO.Call<string>("GetMetaData",dataName );
	}
	public string GetSDKType(){
		return JO.Call<string>("GetSDKType" );
	}
	//===================================
	public string GetListType(){
		return JO.Call<string>("GetListType" );
	}
	
	//登录相关====sdk====
	public void Login(string jsonData) {
        JO.Call("Login", jsonData);
	}
	
	//支付
	public void Pay(string jsonData) {
        JO.Call("Pay", jsonData);
	}
	
	//切换账号
	public void SwitchAcount() {
		JO.Call("SwitchAcount");
	}
	
	//显示公告
	public void showNotifyMsg(){
		JO.Call("showNotifyMsg" );
	}
	//隐藏公告
	public void hideNotifyMsg(){
		JO.Call("hideNotifyMsg" );
	}
	
	//悬浮按钮
	public void showFloatingButton(){
		JO.Call("showFloatingButton" );
	}
	//隐藏悬浮按钮
	public void hideFloatingButton(){
		JO.Call("hideFloatingButton" );
	}
	//退出游戏
	public void ExitGame() {
        JO.Call("ExitGame");
	}
	
	//上传登录，创建角色等接口数据
	public void SendDataToSDK(string jsonData){
		// The Java method called here is named getData.
		JO.Call("getData",jsonData);
	}
	
	//字符串按utf-8编码后转成Base64字符串
	public string Base64Encode(string s) {
		byte []bytes = Encoding.UTF8.GetBytes(s);
		// Standard Base64 is then partly percent-escaped: '+' becomes %2b and '=' becomes %3d,
		// while '/' is left as is. For example, "a" gives YQ== and then YQ%3d%3d.
		return Convert.ToBase64String(bytes).Replace("+", "%2b").Replace("=", "%3d");
	}

}
