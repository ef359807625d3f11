using System.Collections.Generic;

/// <summary>
/// Recharge state: the chosen way, the amount lists fetched per way, the running order.
/// </summary>
public static class PayConfigInfo
{
    public static PAYBYWAY SelectPayWay;
    public static List<PayItem> PayItemListByAlipay = new List<PayItem>();
    public static List<PayItem> PayItemListByWX = new List<PayItem>();
    public static List<PayItem> PayItemListBySDK = new List<PayItem>();
    public static List<PayItem> PayItemListByFW = new List<PayItem>();
    public static List<PayItem> PayItemListByJTPay = new List<PayItem>();
    public static List<PayMoneyValueInfo> PayMoneyValueInfoList = new List<PayMoneyValueInfo>();
    public static string Current_orderId = string.Empty;
    public static bool isChange2Pay = false;
    public static int FirstPayValue = 0;
}
