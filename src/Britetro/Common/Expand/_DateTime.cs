/*
 * Extension methods on DateTime: one maps a date to a Chinese star sign name by month and day, the
 * other counts seconds since the Unix epoch.
 */
using System;

namespace Britetro.Common.Expand
{
    /// <summary>  
    /// 扩展DataTime相关的方法  
    /// </summary>  
    public static class _DateTime
    {
        /// <summary>  
        /// 根据当前的时间 转换成相应的星座  
        /// </summary>  
        /// <param name="dt"></param>  
        /// <returns></returns>  
        public static string ToConstellAtion(this DateTime dt)
        {
            string[] stringArray = { "水瓶座", "双鱼座", "白羊座", "金牛座", "双子座", "巨蟹座", "狮子座", "处女座", "天秤座", "天蝎座", "射手座", "摩羯座" };
            int[] intArray = { 20, 19, 21, 20, 21, 22, 23, 23, 23, 24, 23, 22 };
            // Each month's number is the first day of the sign at that index; earlier days take
            // the previous index, e.g. 10 January: 10 < 20, and index -1 wraps to 11.
            if (dt.Day >= intArray[dt.Month - 1])
            {
                return stringArray[dt.Month - 1];
            }
            else
            {
                return stringArray[(dt.Month - 2 < 0) ? 11 : dt.Month - 2];
            }
        }

        /// <summary>  
        /// 将时间转换成Unix时间戳  
        /// </summary>  
        /// <param name="dt"></param>  
        /// <returns></returns>  
        public static long ToUnixTimeStamp(this DateTime dt)
        {
            // 1970-01-01 is treated as UTC and converted to local time, so dt is read as local
            // time; fractional seconds are truncated by the cast.
            DateTime dt1 = System.TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            return (long)(dt - dt1).TotalSeconds;
        }
    }
}
